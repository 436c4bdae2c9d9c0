/*
 * Medusa boss with a melee path and a ready-then-laser range attack on top of BossTypeA. Awake
 * swaps in Medusa's own die, ready, range and melee states and puts both laser LineRenderers on
 * one sorting layer. ResetValue hides the lasers on each enable. ChangeLazerSize makes the beam
 * width pulse between 0.35 and 0.45 and is meant to be called each frame. MakeAttack uses the same
 * capped random choice as the horseman.
 */
using UnityEngine;
using CustomPool;
using Spine.Unity;

namespace GameScripts
{
    public class BossMedusa : BossTypeA
    {
        [SpineAnimation(dataField: "skeletonAnimation")] public string readyRangeAttackAnimationName = "ready";

        public float offsetRangeAttackPosY;

        public LineRenderer rangeAttackLazer1;
        public LineRenderer rangeAttackLazer2;

        public float rangeAttackTime = 1.5f;
        public float rangeAttackDelayDmg = 0.25f;
        public float rangeAttackDmg = 0.75f;

        public ParticleSystem efxHitPlayer;

        public SpineBaseState readyRangeAttackState { get; set; }

        float currentTimeChangeLazerSizel;
        float timeChangeLazerSizel = 0.25f;

        int pingPongDirect = 1;


        protected override void Awake()
        {
            base.Awake();

            dieState = new BossMedusaDie(this);
            readyRangeAttackState = new BossMedusaReadyRangeAttack(this);
            rangeAttackState = new BossMedusaRangeAttack(this);
            meleAttackState = new BossTypeAMeleAttack(this);

            // Both lasers are given one fixed sorting layer id.
            rangeAttackLazer1.sortingLayerID = -1361175411;
            rangeAttackLazer2.sortingLayerID = -1361175411;
        }

        public override void ResetValue()
        {
            base.ResetValue();

            // BaseEnemy calls ResetValue from OnEnable, so the lasers start out transparent each
            // time the boss is enabled.
            rangeAttackLazer1.startColor = Color.clear;
            rangeAttackLazer2.startColor = Color.clear;
        }

        void Update()
        {
            fsm.OnUpdate();
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);

            if (gameState != GameState.AwakeBoss) { return; }
            QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossMedusaCount, ModifyType.ADD, 1);
        }

        public override void OnDieState()
        {
            base.OnDieState();

            PoolManager.GetPool(PoolName.PoolEfx).Spawn(PoolKey.Efx_Medusa_Die, m_Transform.position, true);
        }

        public void ChangeLazerSize()
        {
            // The timer ping-pongs between 0 and timeChangeLazerSizel. It runs up by deltaTime
            // until it reaches 0.25, then down until it reaches 0.
            currentTimeChangeLazerSizel += pingPongDirect * Time.deltaTime;

            if (currentTimeChangeLazerSizel >= timeChangeLazerSizel)
            {
                pingPongDirect = -1;
            }
            else if (currentTimeChangeLazerSizel <= 0)
            {
                pingPongDirect = 1;
            }

            // Example: a timer of 0.125 gives half of the range, so width 0.4. Lerp clamps, so a
            // timer past 0.25 stays at 0.45.
            float sizeRate = Mathf.Lerp(0.35f, 0.45f, currentTimeChangeLazerSizel / timeChangeLazerSizel);

            rangeAttackLazer1.widthMultiplier = sizeRate;
            rangeAttackLazer2.widthMultiplier = sizeRate;
        }

        public void GetRangeAttackLocalPos()
        {
            // Same x rule as GetIdlePos, with y fixed at offsetRangeAttackPosY.
            float x = UnityEngine.Random.Range(rangeOffsetIdlePosX.x, rangeOffsetIdlePosX.y) + _camSize.x;

            localIdlePos = new Vector3(x, offsetRangeAttackPosY, 10f);
        }


        public override void MakeAttack()
        {
            base.MakeAttack();

            // Same counting as the horseman: reaching two picks of one type forces the other and
            // resets that counter.
            if (_currentMeleAttackCount >= 2)
            {
                _currentMeleAttackCount = 0;
                _currentAttackType = AttackType.RangeAttack;
            }
            else if (_currentRangeAttackCount >= 2)
            {
                _currentRangeAttackCount = 0;
                _currentAttackType = AttackType.MeleAttack;
            }
            else
            {
                _currentAttackType = (AttackType)UnityEngine.Random.Range(0, 2);
            }

            switch (_currentAttackType)
            {
                case AttackType.MeleAttack:
                    _currentMeleAttackCount++;
                    fsm.ChangeState(idleState, moveForwardState);
                    break;
                case AttackType.RangeAttack:
                    _currentRangeAttackCount++;
                    fsm.ChangeState(idleState, readyRangeAttackState);
                    break;
            }
        }
    }
}
