/*
 * Drives a runner character as a small state machine of run, jump, double jump, fall and death.
 * Each Update calls OnUpdateState, which syncs speed with the game controller, box-casts down for
 * ground, builds a velocity and changes state from the jump request, vertical speed and grounding.
 * Run then moves the transform by that velocity while auto-move is on. Setting currentState runs
 * OnExitState and then OnEnterState, which handle animations, effects and jump impulses. Speed
 * changes also arrive as GameSpeedChange messages, which rescale the run animation.
 */
using UnityEngine;
using Spine.Unity;
using CustomPool;

namespace GameScripts
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class BaseCharacterController : MonoBehaviour
	{

		public enum CharacterState {
			Run,
			Jump,
			DoubleJump,
			Fall,
			Death,
		}
		#region Animation variable
		[SpineAnimation("", "skeletonAnimation")]
		public string runAnimationName = "Run";
		[SpineAnimation("", "skeletonAnimation")]
		public string jumpAnimationName = "Jump";
		[SpineAnimation("", "skeletonAnimation")]
		public string doubleJumpAnimationName = "DoubleJump";
		[SpineAnimation("", "skeletonAnimation")]
		public string fallAnimationName = "Fall";

		[Header("Animation")]
		public SkeletonAnimation skeletonAnimation;
		/// <summary>
		/// Spine track for the double jump, kept apart from track 0 so it plays over the run, jump
		/// or fall animation; OnExitState empties it.
		/// </summary>
		public int doubleJumpAnimLayer = 5;
		#endregion

		#region Physic
		[Header("Particle")]
		public ParticleSystem ptcDustRun;
		protected RaycastHit2D hit;

		[Header("Physic")]
		public LayerMask groundLayerMask;
		public float jumpVelocity;
		public float doubleJumpVelocity;
		#endregion

		public Rigidbody2D m_Rigidbody2D {
			get;
			protected set;
		}

		protected Transform m_Transform;

		#region Variables Control State
		public bool isOnGround {
			get;
			protected set;
		}
		public bool isAutoMove {
			get;
			set;
		}
		public bool isCanControlMove {
			get;
			set;
		}
		public bool isCanControlAnimation {
			get;
			set;
		}
		/// <summary>
		/// Jump request read by OnUpdateState. It is consumed whenever a jump or double jump is
		/// possible, even if isCanControlMove blocks the move, so a blocked press is not replayed
		/// later.
		/// </summary>
		protected bool isJump {
			get;
			set;
		}
		#endregion

		#region Variable state
		public float currentSpeed {
			get ;
			set;
		}
		public float originSpeed {
			get;
			set;
		}

		float runSpeed;
		protected Vector2 _currentVelocity;

		protected bool _isCanDoubleJump;

		#endregion

		protected float _currentBulletTime;

		protected float _bulletTimeOnDeath = 2;
		/// <summary>
		/// Run animation time scale, set to currentSpeed divided by 5, e.g. speed 7.5 plays the run
		/// at 1.5 times.
		/// </summary>
		protected float _runSpeedScale = 1f;

		protected CharacterState _currentState;
		public CharacterState currentState {
			get {
				return _currentState;
			}
			// Equal values are ignored. Otherwise the old state's exit runs before the new state's
			// enter, and OnEnterState is what stores the new value.
			set {
				if(_currentState == value) {
					return;
				}
				OnExitState(_currentState);
				OnEnterState(value);
			}
		}

		/// <summary>
		/// Overrides must call this base, because it stores _currentState first. Death has no case
		/// here; its countdown is in OnUpdateState.
		/// </summary>
		protected virtual void OnEnterState(CharacterState enterState) {
			_currentState = enterState;
			switch(enterState) {
				case CharacterState.Jump:
					if(isCanControlAnimation) {
						skeletonAnimation.state.SetAnimation(0,jumpAnimationName,false);
					}
					// Sets the whole velocity, so any horizontal rigidbody speed is dropped;
					// forward motion comes from Run's translate.
					m_Rigidbody2D.velocity = Vector2.up * jumpVelocity;
					break;
				case CharacterState.DoubleJump:
					// Spent before jumping, so only one double jump happens until entering Run
					// sets it true again.
					_isCanDoubleJump = false;
					if(isCanControlAnimation) {
						skeletonAnimation.state.SetAnimation(doubleJumpAnimLayer,doubleJumpAnimationName,true);
					}
					PoolManager.GetPool(PoolName.PoolAllScene).Spawn(PoolKey.Efx_Player_DoubleJump, m_Transform.position 
						+ Vector3.right * 0.8f + Vector3.up * 0.75f, true);

					m_Rigidbody2D.velocity = Vector2.up * doubleJumpVelocity;
					QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 1);
					break;
				case CharacterState.Fall:
					if(isCanControlAnimation) {
						skeletonAnimation.state.SetAnimation(0, fallAnimationName, false);
					}
					break;
				case CharacterState.Run:
					PoolManager.GetPool(PoolName.PoolAllScene).Spawn(PoolKey.Efx_Player_ColGround, m_Transform.position 
						+ Vector3.right, true);
					ptcDustRun.Play();
					_isCanDoubleJump = true;
					if(isCanControlAnimation) {
						var anim = skeletonAnimation.state.SetAnimation(0,runAnimationName,true);
						anim.TimeScale = _runSpeedScale;
					}
					break;
			}
		}

		protected virtual void OnExitState(CharacterState exitState) {
			switch(exitState) {
				case CharacterState.Run:
					ptcDustRun.Stop();
					break;
				case CharacterState.DoubleJump:
					skeletonAnimation.state.SetEmptyAnimation(doubleJumpAnimLayer,0);
					break;
			}
		}

		protected void OnUpdateState() {
			UpdateGameSpeed();
			// A 0.1 box cast 0.15 units down from the pivot; any hit on groundLayerMask counts as
			// ground.
			hit = Physics2D.BoxCast(m_Transform.position, Vector2.one * 0.1f, 0, Vector2.down, 0.15f, groundLayerMask);
			isOnGround = hit.transform != null;

			if(isOnGround) {
				// The horizontal part is always currentSpeed; the vertical part is zero on ground
				// and the rigidbody's y speed in the air.
				_currentVelocity.Set(currentSpeed, 0);
			} else {
				_currentVelocity.Set(currentSpeed, m_Rigidbody2D.velocity.y);
			}
			switch(_currentState) {
				case CharacterState.Run:
					if(isJump) {
						isJump = false;
						if(isCanControlMove) {
							currentState = CharacterState.Jump;
						}
					} else if(!isOnGround) {
						currentState = CharacterState.Fall;
					}
					break;

				case CharacterState.Jump:
					if(_isCanDoubleJump && isJump) {
						isJump = false;
						if(isCanControlMove) {
							currentState = CharacterState.DoubleJump;
						}
					} else {
						// Leaves Jump only once upward motion stops: to Run if grounded, else to
						// Fall.
						if(m_Rigidbody2D.velocity.y <= 0) {
							if(isOnGround) {
								currentState = CharacterState.Run;
							} else {
								currentState = CharacterState.Fall;
							}
						}
					}
					break;
				case CharacterState.DoubleJump:
					if(m_Rigidbody2D.velocity.y <= 0) {
						if(isOnGround) {
							currentState = CharacterState.Run;
						} else {
							currentState = CharacterState.Fall;
						}
					}
					break;
				case CharacterState.Fall:
					if(_isCanDoubleJump && isJump) {
						isJump = false;
						if(isCanControlMove) {
							currentState = CharacterState.DoubleJump;
						}
					} else if(isOnGround) {
						currentState = CharacterState.Run;
					}
					break;
				case CharacterState.Death:
					//update death animation bullet time
					if(_currentBulletTime > 0) {
						// Crossing zero restores normal time scale, stops auto-move and halts the
						// body.
						_currentBulletTime -= Time.deltaTime;
						if(_currentBulletTime <= 0) {	
							Time.timeScale = 1;
							isAutoMove = false;	
							m_Rigidbody2D.velocity = Vector2.zero;
						}
					}
					break;
			}
		}
	
		protected virtual void Awake()
		{
			m_Transform = transform;
			m_Rigidbody2D = GetComponent<Rigidbody2D>();
			CustomMessage.MessageManager.AddListener<float,bool>(CustomMessage.MessageName.GameSpeedChange, OnGameSpeedChange);
		}

		protected virtual void Start()
		{
			ResetValue();
		}

		protected virtual void OnDestroy() {
			CustomMessage.MessageManager.RemoveListener<float,bool>(CustomMessage.MessageName.GameSpeedChange, OnGameSpeedChange);
		}

		protected virtual void Update()
		{
			OnUpdateState();
			if(isAutoMove) {
				Run();
			}
		}

		public void Death() {
			currentState = CharacterState.Death;
		}
		/// <summary>
		/// Enters Fall through OnEnterState directly, which skips the setter's equality check and
		/// any exit handler for the previous state.
		/// </summary>
		protected virtual void ResetValue() {
			isAutoMove = true;
			isCanControlMove = true;
			isCanControlAnimation = true;
			m_Rigidbody2D.velocity = Vector2.zero;
			_runSpeedScale = 1;
			originSpeed = 5;
			runSpeed = originSpeed;
			currentSpeed = runSpeed;
			skeletonAnimation.state.ClearTracks();
			OnEnterState(CharacterState.Fall);
		}
		/// <summary>
		/// With baseSpeed true, factor times the controller's gameSpeed becomes the new base; with
		/// false, factor scales the current base. E.g. gameSpeed 6 and factor 1.5 as base gives 9
		/// and scale 1.8; a later non-base factor 2 gives 18.
		/// </summary>
		private void OnGameSpeedChange(float factor, bool baseSpeed)
		{
			if(baseSpeed) {
				runSpeed = GameController.instance.gameSpeed * factor;
				currentSpeed = runSpeed;
			} else {
				currentSpeed = runSpeed * factor;
			}
			_runSpeedScale = currentSpeed/5;
			if(_currentState == CharacterState.Run) {
				// Only a running animation is retimed here; entering Run later applies
				// _runSpeedScale itself.
				var anim = skeletonAnimation.state.GetCurrent(0);
				anim.TimeScale = _runSpeedScale;	
			}
		}

		private void UpdateGameSpeed()
		{
			// Follows the controller's gameSpeed only while no factor is active, meaning
			// currentSpeed equals originSpeed. After a 1.5 base factor, gameSpeed changes are
			// ignored.
			if(currentSpeed != originSpeed) {
				return;
			}
			if(originSpeed == GameController.instance.gameSpeed) {
				return;
			}
			originSpeed = GameController.instance.gameSpeed;
			runSpeed = originSpeed;
			currentSpeed = runSpeed;
			_runSpeedScale = currentSpeed/5;
			if(_currentState == CharacterState.Run) {
				var anim = skeletonAnimation.state.GetCurrent(0);
				anim.TimeScale = _runSpeedScale;	
			}
		}

		protected void Run()
		{
			m_Transform.Translate(new Vector3(_currentVelocity.x * Time.deltaTime,_currentVelocity.y * Time.deltaTime,0));
		}
	}
}
