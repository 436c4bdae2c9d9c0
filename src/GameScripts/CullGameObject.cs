/*
 * Hides an object when its chosen cull flags are met: entering any 2D trigger, a delay running
 * out, or moving past the left or right edge of the main camera's view. Every path calls the
 * virtual Despawn, which subclasses replace to return the object to a pool.
 */
using System;
using UnityEngine;

namespace GameScripts
{
	public class CullGameObject : MonoBehaviour
	{
		[Flags]
		public enum CullType : int
		{
			DespawnOnTrigger = 1,
			DespawnByTime = 2,
			DespawnOnOutOfTopScreen = 4,
			DespawnOnOutOfBottomScreen = 8,
			DespawnOnOutOfLeftScreen = 16,
			DespawnOnOutOfRightScreen = 32
		}

		[EnumFlag]
		public CullType cullType;

		public float cullOffsetX = 1;

		public float delayDespawnTime = 0;
		protected float _currentDelayDespawnTime = 0;

		protected Transform m_Cam;
		protected Transform m_Transform;
		protected Vector2 _camSize;

		void Awake()
		{
			m_Transform = transform;
		}

		void Start()
		{
			m_Cam = Camera.main.transform;
			_camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
		}

		void OnEnable()
		{
			_currentDelayDespawnTime = delayDespawnTime;
		}

		void Update()
		{
			// cullType == (cullType | flag) is true only when that flag's bit is set.
			if (cullType == (cullType | CullType.DespawnByTime))
			{
				// The timer restarts on each enable; a delay of 0 never despawns the object by
				// time.
				if (_currentDelayDespawnTime > 0)
				{
					_currentDelayDespawnTime -= Time.deltaTime;
					if (_currentDelayDespawnTime <= 0) Despawn();
				}
			}
			if (cullType == (cullType | CullType.DespawnOnOutOfLeftScreen))
			{
				if (m_Transform.position.x < m_Cam.position.x)
				{
					// Despawns once the object is more than cullOffsetX past the edge: with the
					// camera at x 10, a half-width of 8 and an offset of 1, x 0.5 is culled but x
					// 1.5 is not.
					if (m_Transform.position.x + cullOffsetX < m_Cam.position.x - _camSize.x)
					{
						Despawn();
					}
				}
			}
			if (cullType == (cullType | CullType.DespawnOnOutOfRightScreen))
			{
				if (m_Transform.position.x > m_Cam.position.x)
				{
					if (m_Transform.position.x - cullOffsetX > m_Cam.position.x + _camSize.x)
					{
						Despawn();
					}
				}
			}
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if (cullType == (cullType | CullType.DespawnOnTrigger))
				Despawn();
		}

		public virtual void Despawn()
		{
			gameObject.SetActive(false);
		}
	}
}
