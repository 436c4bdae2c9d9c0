/*
 * Chains a lightning bolt across up to three enemies found in a box around the camera, damaging
 * each one as the bolt reaches it. Attack resets the skill, fills listTarget from one physics
 * query and enters Chaining. Update then links one target every 0.1 seconds and moves to End once
 * all found targets or three links are reached. After 0.35 seconds it returns to None, whose entry
 * calls ResetValue. The bolt, the target list and a pool of three hit effects are shared by all
 * these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.LightningBolt;

namespace GameScripts
{
    public class Char2Skill1 : DamageMessage
    {
        public enum LightningState
        {
            None,
            Chaining,
            End
        }
        public LightningBoltScript lightninngBolt;
        public Transform tfStartLightningPoint;
        public Vector2 detectOffet;
        public Transform prefabEfxLightingBolt;

        private int _currentLightningChain;
        private float _currentTimePerChain;
        private float _currentTimeLightningEnd;
        private Transform _targetTransform;
        private Transform m_Cam, m_Transform;
        private Vector3 _detectPos;
        private bool isAttacking;
        private LightningState _currentState;

        public Vector2 detectSize = Vector2.one * 10;
        private int maxLightningChain = 3;
        private float _timePerLightningChain = 0.1f;
        private float _timeLightningEnd = 0.35f;

        /// <summary>
        /// The query buffer, maxLightningChain and arrEfxLightingPoint all have size 3, which keeps
        /// the effect index used in Update in range.
        /// </summary>
        Collider2D[] arrCol = new Collider2D[3];
        List<Transform> listTarget = new List<Transform>();
        private Transform[] arrEfxLightingPoint=new Transform[3];

        /// <summary>
        /// Runs the exit handler and then the entry handler, and only on a real change; ResetValue
        /// writes _currentState directly and skips both.
        /// </summary>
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

        /// <summary>
        /// Entering None calls ResetValue, which clears the bolt and sets None again; entering End
        /// starts the 0.35-second hold before that reset.
        /// </summary>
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
            m_Transform = transform;
            //set shine skill to be in front.
            GetComponent<LineRenderer>().sortingLayerID = -1361175411;
            // One hidden hit effect is created per possible link, parented to the GameController
            // object; after this they are only toggled and moved.
            for (int i = 0; i < arrEfxLightingPoint.Length; i++)
            {
                arrEfxLightingPoint[i] = Instantiate(prefabEfxLightingBolt,GameController.instance.transform);
                arrEfxLightingPoint[i].gameObject.SetActive(false);
            }
        }

        void Start()
        {
            m_Cam = Camera.main.transform;
        }

        void Update()
        {
            // Keeps each shown hit effect on its enemy every frame.
            for (int i = 0; i < _currentLightningChain; i++)
            {
                arrEfxLightingPoint[i].position = listTarget[i].position;
            }
            switch (_currentState)
            {
                case LightningState.Chaining:
                    // Example with two targets: the first frame links target 0 because the timer
                    // starts at 0, target 1 is linked 0.1 seconds later, and on the next frame the
                    // count equals listTarget.Count, so the state moves to End.
                    if (_currentLightningChain == listTarget.Count || _currentLightningChain == maxLightningChain)
                    {
                        currentState = LightningState.End;
                        break;
                    }
                    if (_currentTimePerChain > 0)
                    {
                        _currentTimePerChain -= Time.deltaTime;
                        break;
                    }
                    // Each link adds the enemy after the previous bolt point, deals this skill's
                    // damage through its EnemyHealth and shows the matching pooled effect.
                    if ((_currentLightningChain < maxLightningChain) && (_currentLightningChain < listTarget.Count))
                    {
                        _currentLightningChain += 1;
                        _currentTimePerChain = _timePerLightningChain;
                        lightninngBolt.AddTarget(listTarget[_currentLightningChain - 1]);
                        listTarget[_currentLightningChain - 1].GetComponent<EnemyHealth>().TakenDamage(damage);
                        arrEfxLightingPoint[_currentLightningChain - 1].gameObject.SetActive(true);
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
            ResetValue();
            _detectPos.Set(m_Cam.position.x + detectOffet.x, m_Cam.position.y + detectOffet.y, 0f);
            // Tests only layer 9, in a detectSize box centred on the camera plus detectOffet; with
            // no hit the state stays None.
            int colLenght = Physics2D.OverlapBoxNonAlloc(_detectPos, detectSize, 0, arrCol, 1 << 9);
            if (colLenght > 0)
            {
                for (int i = 0; i < colLenght; i++)
                {
                    listTarget.Add(arrCol[i].transform);
                }
                currentState = LightningState.Chaining;
            }
        }

        /// <summary>
        /// Attack also calls this, so a new cast interrupts a running chain and starts over.
        /// </summary>
        public void ResetValue()
        {
            _currentState = LightningState.None;
            _currentTimePerChain = 0f;
            _currentLightningChain = 0;
            for (int i = 0; i < arrEfxLightingPoint.Length; i++)
            {
                arrEfxLightingPoint[i].gameObject.SetActive(false);
            }
            listTarget.Clear();
            lightninngBolt.autoGen = false;
            lightninngBolt.Clear();
            // The start point is re-added after Clear so every chain begins at
            // tfStartLightningPoint.
            lightninngBolt.AddTarget(tfStartLightningPoint);
        }
    }
}
