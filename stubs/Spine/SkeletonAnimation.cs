// Stand-in for Spine.Unity's SkeletonAnimation and its inspector attributes (not Esoteric Software's code): a
// component that owns a Skeleton and an AnimationState and moves the state on each frame. The host fills
// `skeletonData` (see SkeletonData.AddAnimation). `skeleton` and `state` are made on first use from private fields,
// so an Instantiate copy gets its own, and each use points the skeleton at the current `skeletonData`.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonData skeletonData = new SkeletonData();
		public float timeScale = 1f;

		Skeleton _skeleton;
		AnimationState _state;

		public Skeleton skeleton
		{
			get
			{
				if (_skeleton == null) _skeleton = new Skeleton(skeletonData);
				_skeleton.data = skeletonData;
				return _skeleton;
			}
		}

		public AnimationState state
		{
			get
			{
				var s = skeleton;
				if (_state == null) _state = new AnimationState(s);
				return _state;
			}
		}

		void Update()
		{
			Update(Time.deltaTime);
		}

		public void Update(float deltaTime)
		{
			state.Update(deltaTime * timeScale);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute
	{
		public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineEvent : Attribute
	{
		public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
	}
}
