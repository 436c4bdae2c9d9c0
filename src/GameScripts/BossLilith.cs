/*
 * Lilith boss that only makes range attacks. Its state machine is driven by Update, and Spine
 * events and completions are forwarded to whatever state is current. MakeAttack chooses between
 * two range attack types with the same cap on repeats used by the other bosses, and always goes
 * through stateReadyRangeAttackType. OnHurt raises the projectile count as health drops.
 * AttackSkill1 and AttackSkill2 spawn the pooled projectiles, and a PlayerReborn message restarts
 * attacks after the longer wait.
 */
using System;
using UnityEngine;
using CustomPool;
using Spine;
using Spine.Unity;
using Event = Spine.Event;

namespace GameScripts
{
    public class BossLilith : BaseBoss
    {
        [Header("Inspector")]
        [SpineAnimation(dataField: "skeletonAnimation")] public string rangeAttackType1_1Name = "rangeAttack1_1";
        [SpineAnimation(dataField: "skeletonAnimation")] public string rangeAttackType1_2Name = "rangeAttack1_2";
        [SpineAnimation(dataField: "skeletonAnimation")] public string rangeAttackType1_3Name = "rangeAttack1_3";
        [SpineAnimation(dataField: "skeletonAnimation")] public string rangeAttackType2Name = "rangeAttack2";

        public Transform damageObjectSpawnPoint;
        public Vector2[] listRangeOffsetXAttackSkill1;

        public int numberProjectileRangeAttackType1 { get; set; }
        public AttackType currentAttackType { get; set; }

        public SpineBaseState stateReadyRangeAttackType { get; set; }
        public SpineBaseState stateRangeAttack1 { get; set; }
        public SpineBaseState stateRangeAttack2 { get; set; }

        int _attackType1Count;
        int _attackType2Count;

        protected override void Awake()
        {
            base.Awake();

            // Replaces the generic die state that the base Awake created.
            dieState = new BossLilithDie(this);
            stateReadyRangeAttackType = new BossLilithReadyRangeAttackType(this);
            stateRangeAttack1 = new BossLilithRangeAttackType1(this);
            stateRangeAttack2 = new BossLilithRangeAttackType2(this);

            // Starting volley size, raised by OnHurt as health falls.
            numberProjectileRangeAttackType1 = 5;
        }

        void Update()
        {
            fsm.OnUpdate();
        }

        /// <summary>
        /// The current state must be a SpineBaseState, since the cast below is unchecked.
        /// </summary>
        protected override void HandleEvent(TrackEntry trackEntry, Event e)
        {
            ((SpineBaseState)fsm.currentState).HandleEvent(trackEntry, e);
        }

        protected override void OnAnimationComplete(TrackEntry entry)
        {
            ((SpineBaseState)fsm.currentState).OnAnimationComplete(entry);
        }

        protected override void OnHurt(int currentHealth, int maxHealth)
        {
            base.OnHurt(currentHealth, maxHealth);

            // Example: 30 of 100 health gives 0.3, which is under 0.4, so volleys use 8
            // projectiles. Values from 0.8 up to full health map back to 5.
            float hpRate = (float)currentHealth / maxHealth;

            if (hpRate < 0.2f)
            {
                numberProjectileRangeAttackType1 = 9;
            }
            else if (hpRate < 0.4f)
            {
                numberProjectileRangeAttackType1 = 8;
            }
            else if (hpRate < 0.6f)
            {
                numberProjectileRangeAttackType1 = 7;
            }
            else if (hpRate < 0.8f)
            {
                numberProjectileRangeAttackType1 = 6;
            }
            else if (hpRate < 1f)
            {
                numberProjectileRangeAttackType1 = 5;
            }
        }

        protected override void OnGameStateChange(GameState gameState)
        {
            base.OnGameStateChange(gameState);

            if (gameState != GameState.PlayerReborn) { return; }
            // The base class put the boss in waitState when the player died; a live boss waits the
            // longer range and then picks a new attack.
            if (isBossAlive)
            {
                GetWaitNextAttackTime();
                MakeAttack();
            }
        }

        public void AttackSkill1(int indexSpawn)
        {
            // listRangeOffsetXAttackSkill1 needs at least one entry. Each pair is the (min, max)
            // height range around the camera.
            int offsetIndex = UnityEngine.Random.Range(0, listRangeOffsetXAttackSkill1.Length);


            // World-space x just past the right edge, moved 0.25 further right for each index.
            // Example: camera x 0, half-width 8.89, random 1.2 and index 4 give 11.09.
            float x = _camTransform.position.x + _camSize.x + UnityEngine.Random.Range(1f, 1.5f) + 0.25f * indexSpawn;
            float y = _camTransform.position.y + UnityEngine.Random.Range(listRangeOffsetXAttackSkill1[offsetIndex].x, listRangeOffsetXAttackSkill1[offsetIndex].y);
            Vector3 spawnPos = new Vector3(x, y, 10);

            PoolGameObjectManager basePool = PoolManager.GetPool(PoolName.PoolEnemy);
            basePool.Spawn(PoolKey.LilithSkill1, spawnPos, true);
        }

        public void AttackSkill2()
        {
            bossSound.SkillSound(1, false);
            PoolGameObjectManager basePool = PoolManager.GetPool(PoolName.PoolEnemy);
            basePool.Spawn(PoolKey.LilithSkill2, damageObjectSpawnPoint.position, true);
        }

        public override void MakeAttack()
        {
            base.MakeAttack();
            // The same cap as the other bosses: once one type reaches two picks, the other is
            // forced and that counter resets.
            if (_attackType1Count >= 2)
            {
                _attackType1Count = 0;
                currentAttackType = AttackType.RangeAttackType2;
            }
            else if (_attackType2Count >= 2)
            {
                _attackType2Count = 0;
                currentAttackType = AttackType.RangeAttackType1;
            }
            else
            {
                currentAttackType = (AttackType)UnityEngine.Random.Range(0, 2);
            }

            switch (currentAttackType)
            {
                case AttackType.RangeAttackType1:
                    _attackType1Count++;
                    break;
                case AttackType.RangeAttackType2:
                    _attackType2Count++;
                    break;
            }

            // Both attack types enter the same ready state; the choice is left in
            // currentAttackType.
            fsm.ChangeState(idleState, stateReadyRangeAttackType);
        }

        /// <summary>
        /// Values 0 and 1 line up with the Random.Range(0, 2) cast in MakeAttack.
        /// </summary>
        public enum AttackType
        {
            RangeAttackType1 = 0,
            RangeAttackType2,
        };
    }
}
