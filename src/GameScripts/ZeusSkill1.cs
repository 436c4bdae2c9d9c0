/*
 * Chains a lightning bolt through enemies detected in a box around the camera. It adds one enemy
 * every 0.1 seconds up to maxLightningChain, then holds the bolt for 0.5 seconds before clearing
 * it. Attack fills listTarget and switches to Chaining. Update draws targets from the end of that
 * list, and End followed by None, through ResetValue, empties the bolt and the list.
 */
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.LightningBolt;

namespace GameScripts
{
    public class ZeusSkill1 : MonoBehaviour
    {
        public enum LightningState
        {
            None,
            Chaining,
            End
        }
        public LightningBoltScript lightninngBolt;

        public LayerMask targetLayer;
        public DamageMessage sendDamage;

        public Vector2 detectSize = Vector2.one * 10;
        public float detectOffetX = 5f;
        /// <summary>
        /// Defaults to 0; until it is set, Chaining ends on its first frame without linking anyone.
        /// </summary>
        public int maxLightningChain { get; set; }
        private float _timePerLightningChain = 0.1f;
        private float _timeLightningEnd = 0.5f;

        private int _currentLightningChain;
        private float _currentTimePerChain;
        private float _currentTimeLightningEnd;
        private Transform _targetTransform;
        private Transform m_Cam, m_Transform;
        Collider2D[] arrCol = new Collider2D[9];
        List<Transform> listTarget = new List<Transform>();
        private Vector3 _detectPos;
        private bool isAttacking;
        /// <summary>
        /// Starting in End with a zero timer makes the first Update move straight to None and
        /// reset.
        /// </summary>
        private LightningState _currentState = LightningState.End;
        public LightningState currentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                {
                    return;
                }
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(LightningState enterState)
        {
            _currentState = enterState;
            switch (_currentState)
            {
                case LightningState.None:
                    ResetValue();
                    break;
                case LightningState.Chaining:
                    lightninngBolt.autoGen = true;
                    break;
                case LightningState.End:
                    _currentTimeLightningEnd = _timeLightningEnd;
                    break;
            }
        }
        private void OnExitState(LightningState exitState)
        {
        }
        void Awake()
        {
            m_Cam = Camera.main.transform;
            m_Transform = transform;
            ResetValue();
        }

        void Update()
        {
            switch (_currentState)
            {
                case LightningState.Chaining:
                    // Example: five targets with maxLightningChain 3 link three, and ResetValue
                    // drops the other two when None is entered.
                    if (listTarget.Count == 0 || _currentLightningChain == maxLightningChain)
                    {
                        currentState = LightningState.End;
                        break;
                    }
                    if (_currentTimePerChain > 0)
                    {
                        _currentTimePerChain -= Time.deltaTime;
                        break;
                    }
                    if (_currentLightningChain < maxLightningChain)
                    {
                        _currentLightningChain += 1;
                        _currentTimePerChain = _timePerLightningChain;
                        // Targets come from the end of the list, so they are linked in reverse of
                        // the order the query returned them.
                        lightninngBolt.AddTarget(listTarget[listTarget.Count - 1]);
                        listTarget.RemoveAt(listTarget.Count - 1);
                    }
                    break;
                case LightningState.End:
                    _currentTimeLightningEnd -= Time.deltaTime;
                    if (_currentTimeLightningEnd <= 0f)
                    {
                        currentState = LightningState.None;
                    }
                    break;
            }
        }

        public void Attack()
        {
            // The box centre x is the camera x plus half the width minus detectOffetX, which puts
            // its left edge detectOffetX left of the camera. With width 10 and offset 5, the box
            // is centred on the camera.
            _detectPos.Set(m_Cam.position.x + detectSize.x / 2 - detectOffetX, m_Cam.position.y, 0f);
            // Up to nine colliders on targetLayer are found, and a call during Chaining appends to
            // the current list rather than replacing it.
            int colLenght = Physics2D.OverlapBoxNonAlloc(_detectPos, detectSize, 0, arrCol, targetLayer);
            if (colLenght > 0)
            {
                for (int i = 0; i < colLenght; i++)
                {
                    listTarget.Add(arrCol[i].transform);
                }
                currentState = LightningState.Chaining;
            }
        }

        private void ResetValue()
        {
            lightninngBolt.autoGen = false;
            lightninngBolt.Clear();
            _currentTimePerChain = 0f;
            _currentLightningChain = 0;
            listTarget.Clear();
        }
    }
}
