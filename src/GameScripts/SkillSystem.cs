/*
 * Handles a player's base attack and two mana-based skills, to be completed by subclasses that
 * override AttackSkill1 and AttackSkill2 and call BaseUpdate each frame. Input buttons call
 * UseBaseAttack, UseSkill1 and UseSkill2. A base attack plays an animation whose eventAttack Spine
 * event either fires any active skill triggered by base attacks or briefly enables the melee
 * collider. BaseUpdate regenerates mana, counts down skill durations, the collider window and the
 * attack cooldown, and ends skills as they expire. Gameplay panel buttons and overlays are kept in
 * step throughout, and game state messages reset, refill or end skills.
 */
using CustomMessage;
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

namespace GameScripts
{
    public abstract class SkillSystem : MonoBehaviour
    {
        [Header("Animation Event")]
        [SpineEvent("", "skeletonAnimation", true, false)] public string eventAttack = "eventAttack";
        [SpineEvent("", "skeletonAnimation", true, false)] public string eventEndAttack = "eventEndAttack";

        public SkillData skillData;
        public PlayerController playerController;
        public GameObject baseAttackCollider;
        public Transform endSkillEfx;
        public PlayerHealth playerHealth;
        public PlayerStatusEffect playerStatus;

        /// <summary>
        /// A duration above zero means that skill is active; OnSkillEnd sets it back to zero.
        /// </summary>
        protected float _skill1Duration;
        protected float _skill2Duration;
        /// <summary>
        /// Mana is not capped, so it keeps growing past manaCost and the overlay ratio can exceed
        /// 1.
        /// </summary>
        protected float _currentSkill1Mana;
        protected float _currentSkill2Mana;

        private Vector2 _velocityWhenAttacking;

        private float _currentBaseAttackCooldown;
        private float _baseAttackCooldown;
        private float _delayDisableMeleAttackCollider;
        private float _manaRegenPerSecond = 2f;
        private float _manaRestorePerHit;
        /// <summary>
        /// Counts active skills that forbid base attacks; the base attack button is re-enabled only
        /// when this is zero and the cooldown is over.
        /// </summary>
        private int _disableBaseAttackBySkillCount;

        protected virtual void Awake()
        {
            InputController.bt0 += UseBaseAttack;
            InputController.bt1 += UseSkill1;
            InputController.bt2 += UseSkill2;

            // Replaces the prefab reference with an instance parented to this object, hidden until
            // a skill ends.
            endSkillEfx = Instantiate(endSkillEfx, transform);
            endSkillEfx.gameObject.SetActive(false);
            endSkillEfx.transform.localPosition = Vector3.zero;

            // Gives the melee hit component its damage and a reference back here for reporting
            // hits.
            baseAttackCollider.GetComponent<PlayerBaseAttackMessage>().damage = skillData.baseAttack.damage;
            baseAttackCollider.GetComponent<PlayerBaseAttackMessage>().skillSystem = this;

            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void Start()
        {
            // Animation events drive the actual attacks, so this subscription is needed for any
            // base attack or base-triggered skill to land.
            playerController.skeletonAnimation.state.Event += HandleEvent;

            ResetValue();
        }

        protected virtual void OnDestroy()
        {
            InputController.bt0 -= UseBaseAttack;
            InputController.bt1 -= UseSkill1;
            InputController.bt2 -= UseSkill2;

            // Removing by method group works because delegates compare equal by target
            // and method.
            playerController.skeletonAnimation.state.Event -= HandleEvent;

            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    ResetValue();
                    break;

                // Adds 1000 to both mana pools, which makes each skill usable again when its cost
                // is no more than that.
                case GameState.PlayerReborn:
                    OnSkillEndEfx();
                    RestoreMana(1000f);
                    break;

                // Ends active skills so the base attack counter and the skill protection they hold
                // are released.
                case GameState.PlayerDie:
                    if (_skill1Duration > 0)
                    {
                        OnSkillEnd(1);
                    }

                    if (_skill2Duration > 0)
                    {
                        OnSkillEnd(2);
                    }
                    break;
            }
        }

        protected virtual void ResetValue()
        {
            _skill1Duration = 0;
            _skill2Duration = 0;
            _disableBaseAttackBySkillCount = 0;

            _baseAttackCooldown = skillData.baseAttack.coolDown;
            // Both skills start with exactly their cost in mana, so they can be used right after a
            // reset.
            _currentSkill1Mana = skillData.skill1.manaCost;
            _currentSkill2Mana = skillData.skill2.manaCost;
            _manaRestorePerHit = skillData.baseAttack.manaRestorePerHit;

            _currentBaseAttackCooldown = 0;
            _delayDisableMeleAttackCollider = 0;
            baseAttackCollider.SetActive(false);
            endSkillEfx.gameObject.SetActive(false);
            endSkillEfx.localScale = Vector3.one;
        }

        /// <summary>
        /// Not called by this class; a subclass must call it from its own Update, or nothing here
        /// counts down.
        /// </summary>
        protected void BaseUpdate()
        {
            // At 2 per second, a 100-cost skill refills from zero in 50 seconds.
            RestoreMana(_manaRegenPerSecond * Time.deltaTime);

            if (_delayDisableMeleAttackCollider > 0)
            {
                _delayDisableMeleAttackCollider -= Time.deltaTime;
                if (_delayDisableMeleAttackCollider <= 0)
                {
                    baseAttackCollider.SetActive(false);
                }
            }

            if (_skill1Duration > 0)
            {
                _skill1Duration -= Time.deltaTime;
                // OnSkillEnd runs only on the frame the duration crosses zero, keeping its counter
                // and protection changes to one per use.
                if (_skill1Duration <= 0)
                {
                    OnSkillEnd(1);
                }
            }

            if (_skill2Duration > 0)
            {
                _skill2Duration -= Time.deltaTime;
                if (_skill2Duration <= 0)
                {
                    OnSkillEnd(2);
                }
            }

            if (_currentBaseAttackCooldown > 0)
            {
                _currentBaseAttackCooldown -= Time.deltaTime;
                // Fraction of the cooldown elapsed: with a 0.5 second cooldown and 0.2 left, the
                // overlay is 0.6. A zero cooldown never enters this branch, so the division is not
                // reached.
                GamePlayUIController.instance.pnlGamePlay.SetBaseAttackOverlay((_baseAttackCooldown - _currentBaseAttackCooldown) / _baseAttackCooldown);

                if (_currentBaseAttackCooldown <= 0)
                {
                    if (_disableBaseAttackBySkillCount == 0)
                    {
                        GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(true);
                    }
                }
            }
        }

        /// <summary>
        /// When a skill triggered by base attacks is active, the attack event fires that skill
        /// instead of the melee hit; both skills can fire from the same event.
        /// </summary>
        protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            if (String.CompareOrdinal(e.data.name, eventAttack) == 0)
            {
                bool doBaseAttack = true;

                if (_skill1Duration > 0 && skillData.skill1.triggerType == SkillInfo.TriggerType.TriggerByBaseAttack)
                {
                    AttackSkill1();
                    doBaseAttack = false;
                }

                if (_skill2Duration > 0 && skillData.skill2.triggerType == SkillInfo.TriggerType.TriggerByBaseAttack)
                {
                    AttackSkill2();
                    doBaseAttack = false;
                }

                if (doBaseAttack)
                {
                    BaseAttack();
                }
            }
        }

        protected virtual void OnSkillEnd(int skillIndex)
        {
            // The end effect is skipped while dead; PlayerReborn plays it instead.
            if (!playerHealth.isDeath)
            {
                OnSkillEndEfx();
            }

            switch (skillIndex)
            {
                case 1:
                    _skill1Duration = 0;
                    playerController.isCanControlMove = true;
                    if (!skillData.skill1.canUseWithBaseAttack)
                    {
                        _disableBaseAttackBySkillCount--;
                        // Undoes UseSkill1's increment; the button returns only once no blocking
                        // skill remains and the cooldown has finished.
                        if (_disableBaseAttackBySkillCount == 0 && _currentBaseAttackCooldown <= 0)
                        {
                            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(true);
                        }
                    }
                    if (skillData.skill1.invincibleDuringUse)
                    {
                        playerStatus.RemoveEffect(PlayerEffectType.ProtectBySkill);
                    }
                    break;

                case 2:
                    _skill2Duration = 0;
                    playerController.isCanControlMove = true;
                    if (!skillData.skill2.canUseWithBaseAttack)
                    {
                        _disableBaseAttackBySkillCount--;
                        if (_disableBaseAttackBySkillCount == 0 && _currentBaseAttackCooldown <= 0)
                        {
                            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(true);
                        }
                    }
                    if (skillData.skill2.invincibleDuringUse)
                    {
                        playerStatus.RemoveEffect(PlayerEffectType.ProtectBySkill);
                    }
                    break;
            }
        }

        private void OnSkillEndEfx()
        {
            endSkillEfx.localScale = Vector3.one;
            endSkillEfx.gameObject.SetActive(true);
            // Grows the effect from scale 1 to 7 over 0.35 seconds at constant speed, then hides
            // it.
            endSkillEfx.DOScale(7f, 0.35f).SetEase(Ease.Linear).OnComplete(() => 
            {
                endSkillEfx.gameObject.SetActive(false);
            });
        }

        protected virtual void UseBaseAttack()
        {
            if (!IsCanUseBaseAttack())
                return;

            Vector2 velocity = playerController.m_Rigidbody2D.velocity;
            // While falling faster than 0.1 units per second, the fall is replaced by an upward
            // speed of 0.5 and the horizontal speed is kept.
            if (velocity.y < -0.1f)
            {
                _velocityWhenAttacking.Set(playerController.m_Rigidbody2D.velocity.x, 0.5f);
                playerController.m_Rigidbody2D.velocity = _velocityWhenAttacking;
            }

            playerController.playerSound.PlayBaseAttackSound();

            PlayAnimationBaseAttack();

            // The cooldown restarts from the configured value; BaseUpdate counts it down and
            // refills the overlay.
            _currentBaseAttackCooldown = _baseAttackCooldown;
            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(false);
            GamePlayUIController.instance.pnlGamePlay.SetBaseAttackOverlay(0);
        }

        protected virtual void PlayAnimationBaseAttack()
        {
            playerController.skeletonAnimation.state.SetAnimation(1, playerController.getBaseAttackAnimationName, false);
            // An empty animation queued after the attack clears track 1, so the animation below
            // shows again.
            playerController.skeletonAnimation.state.AddEmptyAnimation(1, 0f, 0f);
        }

        protected virtual void UseSkill1()
        {
            if (!IsCanUseSkill1())
                return;

            QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.ADD, 1);

            GamePlayUIController.instance.pnlGamePlay.SetSkill1Interactable(false);
            GamePlayUIController.instance.pnlGamePlay.SetSkill1Overlay(0);

            _skill1Duration = skillData.skill1.duration;
            // Spends all accumulated mana, not just the cost.
            _currentSkill1Mana = 0;
            // A skill with isControlMove set takes movement control away from the player until it
            // ends.
            playerController.isCanControlMove = !skillData.skill1.isControlMove;
            if (!skillData.skill1.canUseWithBaseAttack)
            {
                _disableBaseAttackBySkillCount++;
                GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(false);
            }
            if (skillData.skill1.invincibleDuringUse)
            {
                playerStatus.ApplyEffect(PlayerEffectType.ProtectBySkill);
            }

            // Other trigger types wait for the attack animation event or for subclass code.
            if (skillData.skill1.triggerType == SkillInfo.TriggerType.TriggerOnUse)
            {
                AttackSkill1();
            }
        }

        protected virtual void UseSkill2()
        {
            if (!IsCanUseSkill2())
                return;

            QuestManager.modifyPropertyValue(TrackingPropertyName.UsingSkillCount, ModifyType.ADD, 1);

            GamePlayUIController.instance.pnlGamePlay.SetSkill2Interactable(false);
            GamePlayUIController.instance.pnlGamePlay.SetSkill2Overlay(0);

            _skill2Duration = skillData.skill2.duration;
            _currentSkill2Mana = 0;
            playerController.isCanControlMove = !skillData.skill2.isControlMove;
            if (!skillData.skill2.canUseWithBaseAttack)
            {
                _disableBaseAttackBySkillCount++;
                GamePlayUIController.instance.pnlGamePlay.SetBaseAttackInteractable(false);
            }
            if (skillData.skill2.invincibleDuringUse)
            {
                playerStatus.ApplyEffect(PlayerEffectType.ProtectBySkill);
            }

            if (skillData.skill2.triggerType == SkillInfo.TriggerType.TriggerOnUse)
            {
                AttackSkill2();
            }
        }

        protected virtual void BaseAttack()
        {
            if (playerHealth.isDeath)
                return;

            // The melee collider stays active for 0.1 seconds before BaseUpdate turns it off.
            _delayDisableMeleAttackCollider = 0.1f;
            baseAttackCollider.SetActive(true);
        }

        /// <summary>
        /// Hooks for subclasses; they do nothing here.
        /// </summary>
        protected virtual void AttackSkill1()
        {
        }

        protected virtual void AttackSkill2()
        {
        }

        /// <summary>
        /// Each reported melee hit adds manaRestorePerHit to both skills' mana.
        /// </summary>
        public virtual void BaseAttackHit()
        {
            RestoreMana(_manaRestorePerHit);
        }

        protected bool IsCanUseBaseAttack()
        {
            if (playerHealth.isDeath)
                return false;

            if (_currentBaseAttackCooldown > 0)
                return false;

            return true;
        }

        protected bool IsCanUseSkill1()
        {
            if (playerHealth.isDeath)
                return false;

            // Usable only when the skill is not already active and its mana has reached the cost.
            return _skill1Duration <= 0 && _currentSkill1Mana >= skillData.skill1.manaCost;
        }
        protected bool IsCanUseSkill2()
        {
            if (playerHealth.isDeath)
                return false;

            return _skill2Duration <= 0 && _currentSkill2Mana >= skillData.skill2.manaCost;
        }

        /// <summary>
        /// Adds the amount to both skills and only ever enables buttons here; UseSkill1 and
        /// UseSkill2 disable them. With cost 100 and mana 50, the overlay shows 0.5.
        /// </summary>
        private void RestoreMana(float amount)
        {
            _currentSkill1Mana += amount;
            _currentSkill2Mana += amount;

            if (_currentSkill1Mana >= skillData.skill1.manaCost)
            {
                GamePlayUIController.instance.pnlGamePlay.SetSkill1Interactable(true);
            }

            if (_currentSkill2Mana >= skillData.skill2.manaCost)
            {
                GamePlayUIController.instance.pnlGamePlay.SetSkill2Interactable(true);
            }

            GamePlayUIController.instance.pnlGamePlay.SetSkill1Overlay(_currentSkill1Mana / skillData.skill1.manaCost);
            GamePlayUIController.instance.pnlGamePlay.SetSkill2Overlay(_currentSkill2Mana / skillData.skill2.manaCost);
        }
    }
}
