/*
 * Runs a timed storm cloud that slides in beside the camera, strikes one enemy at a time with a
 * lightning bolt and slides back out. Spawn resets the timers and tweens the cloud in. Update does
 * nothing until that tween completes. It then searches every 0.2 seconds, deals damage 0.1 seconds
 * after each lock, and pauses searching for one second after a lock. When the active time runs
 * out, Despawn settles any pending hit, clears the bolt and tweens the cloud away.
 */
using UnityEngine;
using DG.Tweening;
using DigitalRuby.LightningBolt;

namespace GameScripts
{
    public class Char2Skill2 : DamageMessage
    {
        public LightningBoltScript lightingBolt;
        public Transform tfStartLightningPoint;
        public Vector2 detectSize;
        public Vector2 detectOffset;
        public float durationTime { get; set; }
        public Transform tfCloud1;
        public Transform prefabEfxLightingBolt;
        private float _currentDuration;
        private Transform m_Transform;
        private float _currentDelayAttack;
        private float delayAttack = 1f;
        private float _currentDelayFindEnemy;
        private float delayFindEnemy = 0.2f;
        private float _currentDelayDmg;
        private float delayDmg = 0.1f;
        private bool isCanAttack;


        private Transform tfCurrentEnemy;

        Collider2D[] arrCol = new Collider2D[3];

        private float spawnTime = 0.5f;
        private float despawnTime = 0.5f;
        void Awake()
        {
            m_Transform = transform;
            GetComponent<LineRenderer>().sortingLayerID = -1361175411;
            // The cloud starts 17 units left of its parent; Spawn and Despawn tween its local x
            // between this value and 0.
            tfCloud1.localPosition = Vector3.left * 17f;
            // The field is replaced by one live instance, so a single hit effect is reused for
            // every target.
            prefabEfxLightingBolt = Instantiate(prefabEfxLightingBolt, GameController.instance.transform);
            prefabEfxLightingBolt.gameObject.SetActive(false);
        }

        void Start()
        {
            m_Transform.parent = CameraController.instance.transform;
            m_Transform.localPosition = new Vector3(0.5f, 2.5f, 0f);
        }

        void Update()
        {
            if (!isCanAttack)
            {
                return;
            }

            if (tfCurrentEnemy != null)
            {
                prefabEfxLightingBolt.position = tfCurrentEnemy.position;
            }
            // After a lock the search waits out delayAttack (1 second). Zeroing the find timer
            // then makes the next frame search at once, and after that Attack runs every 0.2
            // seconds.
            if (_currentDelayAttack > 0)
            {
                _currentDelayAttack -= Time.deltaTime;
                if (_currentDelayAttack <= 0)
                {
                    _currentDelayFindEnemy = 0f;
                }
            }
            else
            {
                _currentDelayFindEnemy -= Time.deltaTime;
                if (_currentDelayFindEnemy <= 0)
                {
                    _currentDelayFindEnemy = delayFindEnemy;
                    Attack();
                }
            }

            // Only a new lock sets the damage timer, so each locked enemy is hit once, 0.1 seconds
            // after the bolt reaches it.
            if (_currentDelayDmg > 0f)
            {
                _currentDelayDmg -= Time.deltaTime;
                if (_currentDelayDmg <= 0f)
                {
                    DamageEnemy();
                }
            }
            else
            {
                if (tfCurrentEnemy != null)
                {
                    // When the locked enemy falls more than 5 units left of the cloud, the bolt is
                    // dropped but tfCurrentEnemy stays set, so Attack still skips that enemy.
                    if (tfCurrentEnemy.position.x < m_Transform.position.x - 5f)
                    {
                        ClearLightning();
                    }
                }
            }

            // _currentDuration counts down only while isCanAttack is true.
            if (_currentDuration > 0f)
            {
                _currentDuration -= Time.deltaTime;
                if (_currentDuration <= 0f)
                {
                    Despawn();
                }
            }
        }

        public void Spawn()
        {
            ResetValue();
            tfCloud1.DOLocalMoveX(0f, spawnTime).OnComplete(OnSpawnComplete);
        }
        private void OnSpawnComplete()
        {
            isCanAttack = true;
        }

        void Despawn()
        {
            isCanAttack = false;
            // A hit whose 0.1-second delay has not yet run out is dealt now rather than lost.
            if (_currentDelayDmg > 0f)
            {
                DamageEnemy();
            }
            ClearLightning();
            tfCloud1.DOLocalMoveX(17f, despawnTime);
        }

        void Attack()
        {
            isCanAttack = true;
            // Checks up to three colliders on layer 9 in a box at the cloud plus detectOffset, and
            // locks the first one that is not the current enemy.
            int colLenght = Physics2D.OverlapBoxNonAlloc(m_Transform.position + (Vector3)detectOffset, detectSize, 0, arrCol, 1 << 9);
            if (colLenght > 0)
            {
                for (int i = 0; i < colLenght; i++)
                {
                    // If the only enemy found is the current one, nothing changes and the search
                    // repeats 0.2 seconds later.
                    if (arrCol[i].transform != tfCurrentEnemy)
                    {
                        _currentDelayAttack = delayAttack;
                        _currentDelayDmg = delayDmg;
                        tfCurrentEnemy = arrCol[i].transform;
                        ClearLightning();
                        lightingBolt.AddTarget(tfStartLightningPoint);
                        lightingBolt.AddTarget(tfCurrentEnemy);
                        lightingBolt.autoGen = true;
                        prefabEfxLightingBolt.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }

        private void DamageEnemy()
        {
            if (tfCurrentEnemy != null)
            {
                tfCurrentEnemy.GetComponent<EnemyHealth>().TakenDamage(damage);
            }
        }

        private void ClearLightning()
        {
            prefabEfxLightingBolt.gameObject.SetActive(false);
            lightingBolt.autoGen = false;
            lightingBolt.Clear();
        }

        public void ResetValue()
        {
            isCanAttack = false;
            // Active time leaves out both tweens, so durationTime 5 gives 5 - 0.5 - 0.5 = 4
            // seconds. At 1 or less it starts at or below zero and Update never calls Despawn.
            _currentDuration = durationTime - spawnTime - despawnTime;
            _currentDelayAttack = 0f;
            _currentDelayFindEnemy = 0f;
            _currentDelayDmg = 0f;
            tfCurrentEnemy = null;
            tfCloud1.localPosition = Vector3.left * 17f;
            ClearLightning();
        }
    }
}
