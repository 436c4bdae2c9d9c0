/*
 * Runs a single camera rig that lasts across scenes, trails the player horizontally and reacts to
 * game-state messages with shakes, vibration, overlay fades and a bonus background. Awake
 * registers OnGameStateChange and Start caches the player, so following works only after both have
 * run. LateUpdate lerps the rig toward the player's x plus currentOffsetX, which ResetValue
 * derives from the screen aspect and which death and rebirth tween. Shakes move the main camera's
 * local position, while following moves this object.
 */
using CustomMessage;
using CustomPool;
using DG.Tweening;
using GameScripts;
using UnityEngine;

namespace GameScripts
{
	public class CameraController : MonoBehaviour
	{
		/// <summary>
		/// Variables
		/// </summary>
		public static CameraController instance
		{
			get;
			set;
		}
	    
	    public SoundPlay soundPlay;
		/// <summary>
		/// Shared by ShakeOnHit and ShakeOnEvent: the shake strength on x and y, the hit-shake
		/// length in seconds, and the vibrato passed to DOShakePosition.
		/// </summary>
		private float strengthShake = 0.25f;
		private float durationShake = 0.5f;
		private int vibratoOnShake = 15;
		public Renderer bonusBG;
		public SpriteRenderer sprRdOverlay;

		private int _efxEvironmentIndex;

		#region PLAYER CENTER POSITION
		private float originOffsetX;
		#endregion

		#region Componenet
		private Transform camTransform;
		private Transform m_Transform;
		private Transform playerTrans;
		#endregion

		#region Private Fields

		private Vector3 target;
		private float currentOffsetX;

		//camera dynamic size when zoom
		private float originOrthographicSize;

	    private Tweener shakeOnHitTweener;
	    private Tweener shakeOnEventTweener;
	    private Tweener offsetChangeTweener;
	    private float _durationShakeEventTime;

	    #endregion

	    #region Methods

	    /// <summary>
	    /// Awake is called when the script instance is being loaded.
	    /// </summary>
	    void Awake()
		{
			// A later copy destroys itself at once, so the first rig stays the only listener.
			if (instance)
			{
				DestroyImmediate(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);

			m_Transform = transform;
			camTransform = Camera.main.transform;

			MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
		}

		void Start()
		{
			ResetValue();
			// GameController.instance.player must exist by Start; until it does, LateUpdate skips
			// following because playerTrans is null.
			playerTrans = GameController.instance.player.transform;
		}

	    private bool isFollowing;

	    private void LateUpdate()
		{
			// Counts down even when the rig is not following, so ContinueVibrationShakeEvent knows
			// how much of the event shake is left.
			if (_durationShakeEventTime > 0)
			{
				_durationShakeEventTime -= Time.deltaTime;
			}
			
			if (!isFollowing || !playerTrans) return;
			
			target.x = playerTrans.position.x + currentOffsetX;

			target.y = m_Transform.position.y;

			target.z = m_Transform.position.z;

			// Only x chases the player. The step is gameSpeed times deltaTime, so with a gameSpeed
			// of 5 at 0.02 s per frame the rig closes a tenth of the gap each frame.
			m_Transform.position = Vector3.Lerp(m_Transform.position, target, GameController.instance.gameSpeed * Time.deltaTime);
		}

		public void DestroyObject()
		{
			MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
			instance = null;
			Destroy(gameObject);
		}

		private void OnGameStateChange(GameState gameState)
		{
			Debug.Log("OnGameStateChange0--------------" + gameState.ToString());
			switch (gameState)
			{
				case GameState.GameStart:
					Debug.Log("OnGameStateChange1--------------");
					isFollowing = true;
					if (m_Transform != null && playerTrans != null)
					{
						m_Transform.position = new Vector3(playerTrans.position.x, m_Transform.position.y, m_Transform.position.z);
						m_Transform.localEulerAngles = Vector3.zero;
					}
					break;
				case GameState.GameRestart:
					Debug.Log("OnGameStateChange2--------------");
					isFollowing = true;
					m_Transform.position = new Vector3(playerTrans.position.x, m_Transform.position.y, m_Transform.position.z);
					ResetValue();
					break;
				
				case GameState.StartBossBattle:
					Debug.Log("OnGameStateChange3--------------");
					StopShakeOnEvent();
					break;
				
				case GameState.AwakeBoss:
					Debug.Log("OnGameStateChange4--------------");
					ShakeOnEvent(10f);
					break;

				case GameState.PlayerDie:
					Debug.Log("OnGameStateChange5--------------");
					if (shakeOnHitTweener != null)
					{
						shakeOnHitTweener.Kill();
					}
					
					m_Transform.localEulerAngles = Vector3.zero;
					

					// Tweens the lead to 2 over one second, then stops following so the rig halts
					// after the dead player.
					offsetChangeTweener = DOTween.To(
						() => { return currentOffsetX; },
						(v) => { currentOffsetX = v; }, 2, 1).OnComplete(delegate
					{
						isFollowing = false;
					});
					break;
				
				case GameState.PlayerReborn: 
					Debug.Log("OnGameStateChange6--------------");
					isFollowing = true;
					offsetChangeTweener = DOTween.To(
						() => { return currentOffsetX; },
						(v) => { currentOffsetX = v; }, originOffsetX, 1);

					break;
				
				case GameState.KilledBoss: 
					break;
				
				case GameState.ComeInPortal: 
					Debug.Log("OnGameStateChange7--------------");
					sprRdOverlay.color = Color.black;
					sprRdOverlay.DOFade(0, 1);

					bonusBG.sharedMaterial.color = Color.white;
					bonusBG.transform.localScale = new Vector3(20, 10, 1);
					bonusBG.gameObject.SetActive(true);

					isFollowing = true;
					m_Transform.position = new Vector3(playerTrans.position.x, m_Transform.position.y, m_Transform.position.z);
					m_Transform.localEulerAngles = Vector3.zero;
					break;
				
				case GameState.ComeOutPortal: 
					Debug.Log("OnGameStateChange8--------------");
					bonusBG.transform.DOScaleY(0, 0.5f).OnComplete(delegate
					{
						bonusBG.gameObject.SetActive(false);
					});

					// This changes the shared material, so every renderer using it fades too: from
					// 70% white to clear in half a second while the background shrinks vertically
					// and is then hidden.
					bonusBG.sharedMaterial.color = new Color(1, 1, 1, 0.7f);
					bonusBG.sharedMaterial.DOFade(0, 0.5f);
					break;

				case GameState.SwitchStage: 
					Debug.Log("OnGameStateChange9--------------");
					sprRdOverlay.color = Color.clear;
					sprRdOverlay.DOColor(Color.black, 0.25f);
					break;
				
				
				case GameState.BossExplose: 
					Debug.Log("OnGameStateChange10--------------");
					sprRdOverlay.color = Color.white;
					sprRdOverlay.DOFade(0, 1);
					break;
				
				case GameState.ClearStage: 
					Debug.Log("OnGameStateChange11--------------");
					isFollowing = false;
					break;
			}
		}

		private void ResetValue()
		{
			if (offsetChangeTweener != null)
			{
				offsetChangeTweener.Kill();
			}

			if (shakeOnHitTweener != null)
			{
				shakeOnHitTweener.Kill();
				m_Transform.localEulerAngles = Vector3.zero;
			}

			StopShakeOnEvent();

			// The half screen width is size times aspect, and the lead leaves the player a margin
			// from the left edge. At 16:9 the half-width is about 8 and the lead 6, leaving 2; at
			// 4:3 they are 6 and 4.5, leaving 1.5.
			originOrthographicSize = 4.5f;
			Camera.main.orthographicSize = originOrthographicSize;

			if (Camera.main.aspect <= 1.5f)
			{
				originOffsetX = originOrthographicSize * Camera.main.aspect - 1.5f;
			}
			else
			{
				originOffsetX = originOrthographicSize * Camera.main.aspect - 2;
			}

			currentOffsetX = originOffsetX;
			m_Transform.localEulerAngles = Vector3.zero;
			sprRdOverlay.color = Color.clear;
			bonusBG.gameObject.SetActive(false);
		}

		public void ShakeOnHit()
		{
			if (shakeOnHitTweener != null)
			{
				shakeOnHitTweener.Kill();
				// Returns the camera to its local rest point (0, 0, -10) before a new shake, so a
				// killed shake leaves no offset for the next one to build on.
				camTransform.localPosition = Vector3.back * 10;
			}

			shakeOnHitTweener = camTransform.DOShakePosition(durationShake, Vector2.one * strengthShake, vibratoOnShake);
			Vibration.Vibrate(200);
		}

		public void ShakeOnEvent(float duration)
		{
			// Ends any running event shake, its looping sound and its vibration first, so two
			// event shakes never overlap.
			StopShakeOnEvent();
			_durationShakeEventTime = duration;
		    soundPlay.Play(0, true);
			shakeOnEventTweener = camTransform.DOShakePosition(duration, Vector2.one * strengthShake, vibratoOnShake);

			// Durations over one second become one 1000 entry per whole second, so 10 s gives ten
			// entries and 2.7 s gives two. Shorter durations vibrate once for duration times 1000
			// ms, so 0.5 s gives 500.
			if (duration > 1)
			{
				int second = (int)duration;
				var patern = new long[second];
				for (int i = 0; i < patern.Length; i++)
				{
					patern[i] = 1000;
				}
				Vibration.Vibrate(patern,-1);
			}
			else
			{
				float milliseconds = duration * 1000;
				Vibration.Vibrate((long)milliseconds);
			}
		}

		public void StopShakeOnEvent()
		{
			_durationShakeEventTime = 0;
			if (shakeOnEventTweener != null)
			{
				shakeOnEventTweener.Kill();
				camTransform.localPosition = Vector3.back * 10;
			}
			soundPlay.StopSound();
			Vibration.Cancel();
		}

		public void PauseVibrationShakeEvent()
		{
			Vibration.Cancel();
		}

		public void ContinueVibrationShakeEvent()
		{
			// Rebuilds the vibration from the remaining time by the same rule as ShakeOnEvent;
			// nothing happens once the countdown has run out.
			if (_durationShakeEventTime <= 0f) return;
			if (_durationShakeEventTime > 1)
			{
				int second = (int)_durationShakeEventTime;
				var patern = new long[second];
				for (int i = 0; i < patern.Length; i++)
				{
					patern[i] = 1000;
				}
				Vibration.Vibrate(patern, -1);
			}
			else
			{
				float milliseconds = _durationShakeEventTime * 1000;
				Vibration.Vibrate((long)milliseconds);
			}
		}
		#endregion
	}
}
