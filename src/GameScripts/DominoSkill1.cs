/*
 * Controls a temporary clone that runs beside the player, lands melee hits from animation events
 * and fires three skill projectiles in a fan. Spawn places it on the player, hidden and without
 * physics, plays the spawn effect and enters Spawn. After 0.05 seconds it switches to FastMove,
 * and leaving Spawn makes it visible and physical. It then swaps between FastMove and NormalMove
 * to hold about three units ahead of the player until duration runs out. Despawn then hides it and
 * deactivates the object once the effect stops.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
namespace GameScripts
{
    public class DominoSkill1 : CharacterController
    {
        #region Enum
        public enum NinjutsuState
        {
            Spawn,
            FastMove,
            NormalMove,
            Despawn
        }
        #endregion
        [SpineAnimation("", "skeletonAnimation")]
        public string[] baseAttackAnimationName;
        private string getBaseAttackAnimationName
        {
            get
            {
                // Random.Range with ints excludes the upper bound, so any entry can be picked; the
                // array needs at least one entry.
                int rand = Random.Range(0, baseAttackAnimationName.Length);
                return baseAttackAnimationName[rand];
            }
        }
        [HeaderAttribute("Inspector value")]
        public HelpPlayerItemCollect itemCollect;
        public ParticleSystem efxSpawnAndDeathPrefab;
        public SkillData skillData;
        public GameObject baseAttackCollider;
        public Transform spawnSkill2Point;
        public DominoSkill2 prefabSkill2;

        public float fastRunSpeed
        {
            // Twice the game speed, used while catching up to the lead position.
            get { return GameController.instance.gameSpeed * 2f; }
        }
        public Transform player { get; set; }
        private DominoSkill2[] _arrSkill2;
        private Rigidbody2D _Rigidbody2D;
        private float _currentBaseAttackTime;
        private float _currentDuration;
        public float duration { get; set; }
        private float _efxDelay;

        #region Animation
        [SpineAnimation("", "playerController.skeletonAnimation")]
        public string animationAttackSkill2 = "attackSkill1";
        #endregion

        #region Animation Event
        [HeaderAttribute("Animation Event")]
        [SpineEvent("", "skeletonAnimation")]
        public string eventAttack = "eventAttack";
        [SpineEvent("", "skeletonAnimation")]
        public string eventAttackSkill2 = "eventAttackSkill2";
        #endregion
        private float _baseAttackTime = 0.1f;
        private float offsetX = 3f;
        private float dartsAttackDegree = 90f;
        private NinjutsuState _currentNinjutsuState = NinjutsuState.FastMove;
        public NinjutsuState currentNinjutsuState
        {
            get { return _currentNinjutsuState; }
            set
            {
                if (_currentNinjutsuState == value)
                {
                    return;
                }
                OnExitNinjutsuState(_currentNinjutsuState);
                OnEnterNinjutsuState(value);
            }
        }
        /// <summary>
        /// Entering Despawn hides the clone and stops physics at once; the object stays active
        /// until the Despawn update sees the effect finish.
        /// </summary>
        private void OnEnterNinjutsuState(NinjutsuState enterState)
        {
            _currentNinjutsuState = enterState;
            switch (enterState)
            {
                case NinjutsuState.Spawn:
                    _efxDelay = 0.05f;
                    break;
                case NinjutsuState.Despawn:
                    OnDespawn();
                    break;
            }
        }
        /// <summary>
        /// The clone becomes visible and simulated when it leaves Spawn, whatever state comes next.
        /// </summary>
        private void OnExitNinjutsuState(NinjutsuState exitState)
        {
            switch (exitState)
            {
                case NinjutsuState.Spawn:
                    OnSpawn();
                    break;
            }
        }
        private void OnUpdateNinjutsuState()
        {
            switch (_currentNinjutsuState)
            {
                case NinjutsuState.Spawn:
                    m_Transform.position = player.position;
                    if (_efxDelay > 0)
                    {
                        _efxDelay -= Time.deltaTime;
                        if (_efxDelay <= 0f)
                        {
                            currentNinjutsuState = NinjutsuState.FastMove;
                        }
                    }
                    break;
                case NinjutsuState.Despawn:
                    if (!efxSpawnAndDeathPrefab.isPlaying)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                case NinjutsuState.FastMove:
                    if (_currentDuration <= 0f)
                    {
                        currentNinjutsuState = NinjutsuState.Despawn;
                        break;
                    }
                    // FastMove changes to NormalMove once the clone is more than offsetX (3) units
                    // ahead, and NormalMove changes back below 2.9. The 0.1 gap keeps it from
                    // flipping every frame near the threshold.
                    if ((m_Transform.position.x - player.position.x) > offsetX)
                    {
                        currentNinjutsuState = NinjutsuState.NormalMove;
                    }
                    currentSpeed = fastRunSpeed;
                    break;
                case NinjutsuState.NormalMove:
                    if (_currentDuration <= 0f)
                    {
                        currentNinjutsuState = NinjutsuState.Despawn;
                        break;
                    }
                    if ((m_Transform.position.x - player.position.x) < offsetX - 0.1f)
                    {
                        currentNinjutsuState = NinjutsuState.FastMove;
                    }
                    currentSpeed = GameController.instance.gameSpeed;
                    break;
            }
        }
        protected override void Awake()
        {
            base.Awake();
            _Rigidbody2D = GetComponent<Rigidbody2D>();
            // The base hit collider's DamageMessage takes its damage from skillData.
            baseAttackCollider.GetComponent<DamageMessage>().damage = skillData.baseAttack.damage;
            InitSkill2();
        }
        protected override void Start()
        {
            base.Start();
            // The handler is added in Start and removed in OnDestroy, so animation events reach
            // HandleEvent only while the clone exists.
            skeletonAnimation.state.Event += HandleEvent;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            skeletonAnimation.state.Event -= HandleEvent;
        }
        protected override void Update()
        {
            // _currentDuration keeps falling past zero; every use of it only tests <= 0.
            _currentDuration -= Time.deltaTime;
            if (_currentBaseAttackTime > 0f)
            {
                // Each attack event opens the hit collider for _baseAttackTime (0.1 seconds), and
                // this countdown closes it.
                _currentBaseAttackTime -= Time.deltaTime;
                if (_currentBaseAttackTime <= 0f)
                {
                    baseAttackCollider.SetActive(false);
                }
            }
            // The jump flag is read straight from touch-began input.
            isJump = InputController.isTouchBegan;
            OnUpdateNinjutsuState();
            // Own state runs first, so currentSpeed is already set when base.Update runs.
            base.Update();
        }
        protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            // Events after the duration ends are ignored, so a despawning clone neither hits nor
            // fires projectiles.
            if (_currentDuration <= 0f)
            {
                return;
            }
            if (string.CompareOrdinal(e.data.name, eventAttack) == 0)
            {
                baseAttackCollider.SetActive(true);
                _currentBaseAttackTime = _baseAttackTime;
            }
            if (string.CompareOrdinal(e.data.name, eventAttackSkill2) == 0)
            {
                AttackSkill2();
            }
        }

        private void InitSkill2()
        {
            // Creates three inactive projectiles, each with a direction from one fan. With
            // dartsAttackDegree 90 each slice is 30 degrees and the origin is 90 - 30 = 60
            // degrees. Even indexes step up from the origin and odd ones step down, so i = 0, 1, 2
            // get 60, 30 and 90 degrees.
            _arrSkill2 = new DominoSkill2[3];
            var sliceAngleDegree = dartsAttackDegree / _arrSkill2.Length;
            var sliceAngleRadian = sliceAngleDegree * Mathf.Deg2Rad;
            var originDegree = Mathf.PI * Mathf.Rad2Deg / 2 - (dartsAttackDegree / 3f);
            // An even count would use half a slice below 90 degrees as the origin; with three
            // projectiles this branch is skipped.
            if (_arrSkill2.Length % 2 == 0)
            {
                originDegree = Mathf.PI * Mathf.Rad2Deg / 2 - (sliceAngleDegree / 2f);
            }
            var originAngleRadian = originDegree * Mathf.Deg2Rad;
            var originAngle = originAngleRadian;
            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                _arrSkill2[i] = Instantiate(prefabSkill2, GameController.instance.transform);
                _arrSkill2[i].gameObject.SetActive(false);
                _arrSkill2[i].durationTime = skillData.skill2.duration;
                _arrSkill2[i].damageMessage.damage = skillData.skill2.damage;
                if (i % 2 == 0)
                {
                    originAngle = originAngleRadian + sliceAngleRadian * (i / 2);
                }
                else
                {
                    originAngle = originAngleRadian - sliceAngleRadian * ((i + 1) / 2);
                }
                // Sine gives x and cosine gives y, so the angle is measured from straight up
                // toward +x. Thus 60, 30 and 90 degrees point 30, 60 and 0 degrees above the
                // rightward horizontal.
                _arrSkill2[i].originAttackDirection = new Vector2(Mathf.Sin(originAngle), Mathf.Cos(originAngle));
            }
        }

        protected override void ResetValue()
        {
            base.ResetValue();
            m_Transform.position = player.position;
            // The clone starts hidden and without physics; OnSpawn turns both back on when Spawn
            // ends.
            _Rigidbody2D.simulated = false;
            skeletonAnimation.skeleton.a = 0f;
            _currentDuration = duration;
        }

        public void UseBaseAttack()
        {
            if (_currentDuration <= 0f)
            {
                return;
            }
            skeletonAnimation.state.SetAnimation(1, getBaseAttackAnimationName, false);
            // The queued empty animation lets the attack play once on track 1 and then clears the
            // track; UseSkill2 does the same on track 2.
            skeletonAnimation.state.AddEmptyAnimation(1, 0, 0);
        }
        public void UseSkill2()
        {
            if (_currentDuration <= 0f)
            {
                return;
            }
            skeletonAnimation.state.SetAnimation(2, animationAttackSkill2, false);
            skeletonAnimation.state.AddEmptyAnimation(2, 0, 0);
        }
        private void AttackSkill2()
        {
            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                // All three projectiles start from spawnSkill2Point in the directions fixed by
                // InitSkill2.
                _arrSkill2[i].Spawn(spawnSkill2Point.position);
            }
        }
        public void Spawn(Vector3 pos)
        {
            ResetValue();
            gameObject.SetActive(true);
            efxSpawnAndDeathPrefab.Play();
            // This is called directly, not through the setter, so Spawn is entered even if it is
            // already the state, and no exit handler of the previous state runs.
            OnEnterNinjutsuState(NinjutsuState.Spawn);
        }

        void OnSpawn()
        {
            isAutoMove = true;
            m_Transform.position = player.position;
            _Rigidbody2D.simulated = true;
            skeletonAnimation.skeleton.a = 1f;
        }
        void OnDespawn()
        {
            isAutoMove = false;
            efxSpawnAndDeathPrefab.Play();
            _Rigidbody2D.simulated = false;
            skeletonAnimation.skeleton.a = 0f;
            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                _arrSkill2[i].currentDuration = 0f;
            }
        }
    }
}
