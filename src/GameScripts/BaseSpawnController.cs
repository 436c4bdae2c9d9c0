/*
 * Base class for spawners. Each time an instance is enabled it resets its trigger flag, its
 * countdowns and its remaining count from the public settings. When a subclass calls OnSpawnEnd,
 * the spawner stops itself and arms every controller in listTriggerWhenSpawnEnd, so spawners can
 * be chained. Subclasses drive the tmp_ counters, and an objectNumber of zero marks spawning as
 * unlimited.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameScripts
{
    public abstract class BaseSpawnController : MonoBehaviour
    {
        public bool isAutoTrigger = true;
        public float delayTriggerTime;
        public float delaySpawnTimeMin;
        public float delaySpawnTimeMax = 5f;
        public int objectNumber;

        public List<BaseSpawnController> listTriggerWhenSpawnEnd = new List<BaseSpawnController>();

        public bool isTriggered { get; set; }
        public bool isSpawnEnd { get; set; }
        public float tmp_delayTriggerTime { get; protected set; }
        public float tmp_delaySpawnTime { get; protected set; }
        public int tmp_objectNumber { get; protected set; }

        protected Transform m_Transform;
        protected bool infiniteSpawn;

        protected virtual void Awake()
        {
            m_Transform = transform;
            // This is checked only once in Awake, so changing objectNumber afterwards does not
            // change infiniteSpawn.
            if (objectNumber == 0)
            {
                infiniteSpawn = true;
            }
        }

        protected virtual void OnEnable()
        {
            Reset();
        }

        /// <summary>
        /// OnEnable calls this, so re-enabled spawners start fresh. A spawner with isAutoTrigger
        /// off stays idle until another controller's OnSpawnEnd arms it.
        /// </summary>
        public virtual void Reset()
        {
            isTriggered = isAutoTrigger;
            isSpawnEnd = false;
            tmp_delayTriggerTime = delayTriggerTime;
            tmp_delaySpawnTime = 0f;
            tmp_objectNumber = objectNumber;
        }

        protected virtual void OnSpawnEnd()
        {
            isTriggered = false;
            isSpawnEnd = true;
            for (int i = 0; i < listTriggerWhenSpawnEnd.Count; i++)
            {
                listTriggerWhenSpawnEnd[i].isTriggered = true;
            }
        }
    }
}
