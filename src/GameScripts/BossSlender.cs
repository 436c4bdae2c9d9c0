/*
 * Slender boss built on BossTypeA. Awake adds its melee and ranged states, and Update drives the
 * state machine every frame. MakeAttack mixes melee and ranged attacks, capping how often one type
 * is picked before switching. AttackSkill1 spawns the ranged projectile from the pool with a
 * sound, and death spawns an extra effect.
 */
using UnityEngine;

namespace GameScripts
{
    public class BossSlender : BossTypeA
    {
        public Transform damageObjectSpawnPoint;
        [HideInInspector]
        public int numberRangeAttack = 2;

        protected override void Awake()
        {
            base.Awake();

            meleAttackState = new BossTypeAMeleAttack(this);
            rangeAttackState = new BossSlenderRangeAttack(this);
        }

        private void Update() {
            fsm.OnUpdate();
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);

            switch (gameState)
            {
                case GameState.AwakeBoss:
                    // Waking this boss adds 1 to the quest-tracking count.
                    QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossSlenderCount, ModifyType.ADD, 1);
                    break;
            }
        }

        public override void MakeAttack()
        {
            base.MakeAttack();

            // The counters reset only when they force a switch, so they count picks, not streaks.
            // For example, melee, range, melee leaves melee at 2, which forces range (melee 0,
            // range 2), which then forces melee.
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
                // Random.Range(0, 2) gives 0 or 1, meaning MeleAttack or RangeAttack.
                _currentAttackType = (AttackType)Random.Range(0, 2);
            }

            switch (_currentAttackType)
            {
                case AttackType.MeleAttack:
                    _currentMeleAttackCount++;
                    // Both branches pass idleState together with the attack's first state;
                    // BossIdleState ends by calling fsm.GoToNextState.
                    fsm.ChangeState(idleState, moveForwardState);
                    break;
                case AttackType.RangeAttack:
                    _currentRangeAttackCount++;
                    fsm.ChangeState(idleState, rangeAttackState);
                    break;
            }
        }

        public override void OnDieState()
        {
            base.OnDieState();
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEfx).Spawn(CustomPool.PoolKey.Efx_Slender_Die,m_Transform.position,true);
        }

        public void AttackSkill1()
        {
            soundPlay.PlayOneShot(soundPlay.listAudio[1]);
            CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEnemy).Spawn(CustomPool.PoolKey.SlenderBossSkill1, damageObjectSpawnPoint.position, true);
        }
    }
}
