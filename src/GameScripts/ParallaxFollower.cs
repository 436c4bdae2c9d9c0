/*
 * Scrolls a chain of background pieces against a followed transform and recycles them as it
 * advances. Init records the target, the camera half-width and the first piece's position, then
 * ResetPos lays the pieces end to end. Following shifts every piece by the target's x movement
 * since the last call, times parallaxScales. MovePosition places the next piece in the ring right
 * after the current one once the current piece's right edge falls inside the camera's right edge.
 */
using UnityEngine;
using GameUtils;

namespace GameScripts
{
	[System.Serializable]
	public class ParallaxFollower
	{
		[Range(0f, 1f)]
		public float parallaxScales = 1f;

		public float offsetMoveX;

		Vector3 _moveVelocity;
		public ObjectBounds[] backgrounds;
		int _currentIndex;
		Transform followTransform;
		Vector3 lastFollowPos;
		Vector3 _tempPos;
		Vector3 originPos;
		float camSizeX;

		public void Init(Transform track)
		{
			followTransform = track;
			_currentIndex = 0;
			camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
			_tempPos = Vector3.zero;
			originPos = backgrounds[0].transform.localPosition;
			ResetPos();
		}

		public void ResetPos()
		{
			backgrounds[0].transform.localPosition = originPos;
			lastFollowPos = followTransform.position;
			for (int i = 0; i < backgrounds.Length; i++)
			{
				// Each following piece starts at the previous piece's x plus its width plus
				// offsetMoveX.
				Vector3 nextPos = new Vector3(backgrounds[i].m_Transform.position.x + backgrounds[i].size.x + offsetMoveX, backgrounds[i].m_Transform.position.y, backgrounds[i].m_Transform.position.z);
				if (i < backgrounds.Length - 1)
				{
					backgrounds[i + 1].m_Transform.localPosition = nextPos;
				}
			}
		}

		public void Following()
		{
			for (int i = 0; i < backgrounds.Length; i++)
			{
				// E.g. a target moving from 0 to 2 with scale 0.5 gives deltaX -1, so each piece
				// moves 1 right, half as far as the target.
				float deltaX = (lastFollowPos.x - followTransform.position.x) * parallaxScales;
				float posX = backgrounds[i].m_Transform.position.x - deltaX;
				_tempPos.Set(posX, backgrounds[i].m_Transform.position.y, backgrounds[i].m_Transform.position.z);
				// Scale 1 snaps exactly; other scales ease through SmoothDamp with one velocity
				// shared by all pieces.
				if (parallaxScales == 1) {
					backgrounds[i].m_Transform.position = _tempPos;
				} else {
					backgrounds[i].m_Transform.position = Vector3.SmoothDamp(backgrounds[i].m_Transform.position, _tempPos, ref _moveVelocity, 0.001f);
				}
			}
			lastFollowPos = followTransform.position;
		}

		public void MovePosition()
		{
			if (backgrounds.Length > 1)
			{
				if (backgrounds[_currentIndex].m_Transform.position.x + backgrounds[_currentIndex].size.x < followTransform.position.x + camSizeX)
				{
					int nextIndex = _currentIndex + 1;
					if (nextIndex == backgrounds.Length)
					{
						nextIndex = 0;
					}
					_tempPos.Set(backgrounds[_currentIndex].m_Transform.position.x + backgrounds[_currentIndex].size.x + offsetMoveX, backgrounds[_currentIndex].m_Transform.position.y, backgrounds[_currentIndex].m_Transform.position.z);
					backgrounds[nextIndex].m_Transform.position = _tempPos;
					_currentIndex = nextIndex;
				}
			}
		}
	}
}
