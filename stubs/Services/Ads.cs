// Stand-in for the game's ad services (GGManager, AdmobAds, RocketRewardAds; not the plugins' code): no ad is ever
// shown. An interstitial is never loaded and a rewarded video is not watched to the end, unless a test sets
// AdmobAds.testLoaded or RocketRewardAds.testResult; Engine.Reset sets both back.
using System;
using UnityEngine;
using Valteren.Util;

public static class GGManager
{
	public static void showAD(int placement)
	{
		Debug.Log("GGManager.showAD(" + placement + "): no ad shown");
	}
}

public class AdmobAds
{
	// Tests only.
	public static bool testLoaded;

	static AdmobAds()
	{
		Engine.onReset += () => { testLoaded = false; };
	}

	public bool IsLoaded() { return testLoaded; }

	public void ShowInterstitial()
	{
		Debug.Log(testLoaded ? "AdmobAds: interstitial shown" : "AdmobAds: no interstitial loaded");
	}

	public void RequestInterstitial()
	{
		Debug.Log("AdmobAds: interstitial requested, none loaded");
	}
}

namespace Valteren.Util
{
	public enum ShowResult { Finished, Skipped, Failed }

	public enum VideoReason { try_character, reborn }

	public class RocketRewardAds
	{
		// Tests only.
		public static ShowResult testResult = ShowResult.Skipped;

		static RocketRewardAds()
		{
			Engine.onReset += () => { testResult = ShowResult.Skipped; };
		}

		// Answers at once with how the video ended.
		public void Show(Action<ShowResult> callback, VideoReason reason)
		{
			Debug.Log("RocketRewardAds: rewarded video for " + reason + ": " + testResult);
			callback(testResult);
		}
	}
}
