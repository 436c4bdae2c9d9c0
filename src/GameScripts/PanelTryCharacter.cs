/*
 * Offers the player a trial run with a locked character. Show gathers the characters that are
 * neither unlocked nor in development and returns false if there are none. Otherwise OnShow picks
 * one at random, fills in its translated name and description, enables its image and drops the
 * panel in with a bounce tween. Try plays a rewarded video, and a Finished result stores the trial
 * character on GameManager and starts a new game. Not Now hides this panel and the game-over panel
 * at once and restarts; Exit and Escape slide the panel out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Valteren.Util;

namespace GameScripts
{
	public class PanelTryCharacter : MonoBehaviour {

		public RectTransform m_AnimTransform;

		public Button btTry;
		public Button btNotNow;
		public Button btExit;
		public Text txtCharacterName;
		public Text txtDescription;
		[Header("Upgrade Info")]
		public PlayerUpgradeInfo[] listPlayerInfo;
		public GameObject[] listImgPlayer;
		/// <summary>
		/// The hero picked by OnShow, kept until the ad callback reads it.
		/// </summary>
		PlayerName tryCharacter;

		List<PlayerUpgradeInfo> listTry = new List<PlayerUpgradeInfo>();

		/// <summary>
		/// Set true by OnShow and false by OnHide; it gates the Escape check in Update.
		/// </summary>
		public bool isShowing{ get; set; }

		void Awake(){
			btExit.onClick.AddListener (OnClickExit);
			btNotNow.onClick.AddListener (OnClickNotNow);
			btTry.onClick.AddListener (OnClickTry);

		}
		void Update()
		{
			if (isShowing && Input.GetKeyDown (KeyCode.Escape)) {
				OnHide ();
			}
		}

		public bool Show(){
			// Cleared on each call so candidates do not pile up across repeated shows.
			listTry.Clear ();

			// Every image is disabled first so that only the picked hero's image ends up active.
			for (int i = 0; i < listImgPlayer.Length; i++) {
				listImgPlayer [i].SetActive (false);
			}

			for (int i = 0; i < listPlayerInfo.Length; i++){
				if(listPlayerInfo[i].isDeveloping){
					continue;	
				}
				if (!listPlayerInfo [i].isUnlocked) {
					listTry.Add (listPlayerInfo [i]);
				}
			}

			if (listTry.Count == 0) {
				return false;
			}

			OnShow ();

			return true;
		}

		public void OnShow(){
			isShowing = true;

			// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count −
			// 1.
			int rnd = Random.Range (0, listTry.Count);
			PlayerUpgradeInfo playerInfo = listTry [rnd];
			tryCharacter = playerInfo.heroName;
			txtCharacterName.text = translate(playerInfo.heroName.ToString().ToUpper()); 
			txtDescription.text = translate(playerInfo.heroDescription);
			// The image index is the hero enum value minus one, so listImgPlayer must be ordered
			// by enum value starting at 1; for example, value 3 enables element 2.
			listImgPlayer [ (int) playerInfo.heroName - 1].SetActive (true);

			// Starts 800 units above its anchor, then slides down to zero.
			m_AnimTransform.anchoredPosition = Vector3.up * 800;
			gameObject.SetActive (true);
			// Killing running tweens stops a pending slide-out from deactivating the panel after
			// it has been shown again.
			m_AnimTransform.DOKill ();
			m_AnimTransform.DOAnchorPos (Vector2.zero, 0.5f).SetEase (Ease.OutBounce);
		}

		public void OnHide(){

			isShowing = false;
			m_AnimTransform.DOKill();
			// The object is deactivated only when the slide-out finishes.
			m_AnimTransform.DOAnchorPos(Vector2.up * 800, 0.5f).SetEase (Ease.OutBounce).OnComplete (()=>{

				gameObject.SetActive (false);

			});
		}
		/// <summary>
		/// Hides the panel without a tween; Not Now calls it before restarting the game.
		/// </summary>
		void ImmediatelyHide()
		{
			m_AnimTransform.anchoredPosition = Vector3.up * 800;
			gameObject.SetActive (false);
		}

		void OnClickTry(){
			AudioController.SoundClickButton ();
			// The outcome arrives in HandleShowRewardAdsResult.
			Singleton<RocketRewardAds>.Instance.Show(HandleShowRewardAdsResult, VideoReason.try_character);
		}

		void OnClickNotNow(){
			AudioController.SoundClickButton ();
			ImmediatelyHide ();
			GamePlayUIController.instance.pnlGameOver.ImmediatelyHide ();
			GameController.instance.RestartGame ();
		}

		void OnClickExit(){
			AudioController.SoundClickButton ();
			OnHide ();
		}

		private void HandleShowRewardAdsResult(ShowResult result)
		{
			switch (result)
			{
			case ShowResult.Finished:
				{
					GameManager.instance.tryCharacter = tryCharacter;
					GameController.instance.InitNewGame ();
					break;
				}
			case ShowResult.Skipped:
				{
					PopupController.ShowPopup ("Please wait video end to get your reward !");
					break;
				}
			case ShowResult.Failed:
				{
					PopupController.ShowPopup ("No ads available !");
					break;
				}
			}
		}
		/// <summary>
		/// Matches exact strings only: the upper-cased hero names and the quoted descriptions get
		/// fixed replacements, and any other text is returned unchanged.
		/// </summary>
		public string translate(string text) 
		{
			if(text == "RAVEN")
			{
				return "瑞文";
			}
			if(text == "THOR")
			{
				return "托尔";
			}
			if(text == "WORGEN")
			{
				return "狼人 ";
			}
			if(text == "EDGER")
			{
				return "埃杰尔";
			}
			if(text == "KENSHIN")
			{
				return "显慎";
			}
			if(text == "\"I free you from life!\"")
            {
                return "\"我把你从生活中解放出来\"";
            }
			if(text == "\"Did you hear the voice from high?\"")
            {
                return "\"你听到从高处传来的声音了吗?\"";
            }
			if(text == "\"Shhhhhhh.....!\"")
            {
                return "\"嘶嘶嘶嘶嘶嘶嘶.....!\"";
            }
			if(text == "\"I am blade's master!\"")
			{
				return "\"我是刀锋的主人!\"";
			}
            return text;
		}
	}
}
