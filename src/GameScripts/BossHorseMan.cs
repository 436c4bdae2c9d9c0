/*
 * Horseman boss that adds a ready-then-range-attack path and a melee path to BossTypeA. Its states
 * are replaced in Awake after the base states exist, and Update drives the state machine each
 * frame. MakeAttack picks between melee and range attacks at random but caps how many picks of one
 * type can build up. Its helpers place the range-attack spot, spawn the skill object at
 * damageObjectSpawnPoint, and spawn a pooled death effect.
 */
using System;
using UnityEngine;
using CustomPool;

namespace GameScripts
{
    public class BossHorseMan : BossTypeA
    {
        public float offsetRangeAttackPosY;
        public Transform damageObjectSpawnPoint;

        public SpineBaseState readyRangeAttackState { get; set; }


        protected override void Awake()
        {
            // The base Awake must run first, since it creates fsm and the shared states that the
            // new ones sit beside.
            base.Awake();

            readyRangeAttackState = new BossHorseManReadyRangeAttack(this);
            meleAttackState = new BossTypeAMeleAttack(this);
            rangeAttackState = new BossHorseManRangeAttack(this);
        }

        void Update()
        {
            // Nothing advances the state machine but this call, so states only tick while the boss
            // is active.
            fsm.OnUpdate();
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);

            if (gameState != GameState.AwakeBoss) { return; }
            // Counts a horseman-specific wake-up on top of the generic count that the base adds
            // for the same message.
            QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossHorseManCount, ModifyType.ADD, 1);
        }

        public override void OnDieState()
        {
            base.OnDieState();

            PoolGameObjectManager basePool = PoolManager.GetPool(PoolName.PoolEfx);
            // The effect spawns one unit above the boss's pivot.
            basePool.Spawn(PoolKey.Efx_HorseMan_Die, m_Transform.position + Vector3.up, true);
        }

        public void GetRangeAttackLocalPos()
        {
            // Same x rule as GetIdlePos, but y is the fixed offsetRangeAttackPosY rather than a
            // random height.
            float x = UnityEngine.Random.Range(rangeOffsetIdlePosX.x, rangeOffsetIdlePosX.y) + _camSize.x;

            localIdlePos = new Vector3(x, offsetRangeAttackPosY, 10f);
        }

        public override void MakeAttack()
        {
            base.MakeAttack();

            // Counters are only reset when they force a switch, so picks need not be consecutive.
            // Example: melee, range, melee sets the melee count to 2 and forces range, which
            // brings the range count to 2 and forces melee next.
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
                // Random.Range on ints excludes 2, so this casts 0 or 1.
                _currentAttackType = (AttackType)UnityEngine.Random.Range(0, 2);
            }

            switch (_currentAttackType)
            {
                case AttackType.MeleAttack:
                    _currentMeleAttackCount++;
                    // Both branches pass idleState with the chosen follow-up state.
                    fsm.ChangeState(idleState, moveForwardState);
                    break;
                case AttackType.RangeAttack:
                    _currentRangeAttackCount++;
                    fsm.ChangeState(idleState, readyRangeAttackState);
                    break;
            }
        }

        public void AttackSkill1()
        {
            bossSound.SkillSound(0, false);
            PoolGameObjectManager basePool = PoolManager.GetPool(PoolName.PoolEnemy);
            basePool.Spawn(PoolKey.HorseManBossSkill1, damageObjectSpawnPoint.position, true);
        }
    }
}
