/*
 * Pools UI Text objects that stay active and are hidden with a clear color instead of being
 * disabled. Init preloads hidden copies under the spawn parent. Spawn takes the most recently
 * returned Text and makes it white, or creates one when the pool is empty. Despawn clears the
 * color and puts the Text back. Init must run first, because it creates the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CustomPool
{
    [System.Serializable]
    public class UITextPooling
    {
        public Text m_prefab;
        private List<Text> _listObjects;
        public bool autoInstance = true;
        public int preloadAmount = 1;
        private Color clear = Color.clear;
        private Color white = Color.white;
        private Transform m_spawnParent;

        public int Count
        {
            get
            {
                // Counts only the idle Texts held in the pool, not the ones handed out.
                return _listObjects.Count;
            }
        }

        public List<Text> listObjects() { return _listObjects; }

        public void Init(Transform spawnParent = null)
        {
            m_spawnParent = spawnParent;
            _listObjects = new List<Text>();
            for (int i = 0; i < preloadAmount; i++)
            {
                Text obj = Object.Instantiate(m_prefab, m_spawnParent);
                obj.color = clear;
                obj.gameObject.SetActive(true);
                _listObjects.Add(obj);
            }
        }

        public Text Spawn(bool activeIfInstance = true)
        {
            Text obj = null;
            if (_listObjects.Count > 0)
            {
                obj = _listObjects[_listObjects.Count - 1];
                _listObjects.RemoveAt(_listObjects.Count - 1);
                obj.color = white;
            }
            else if (autoInstance)
            {
                obj = Object.Instantiate(m_prefab, m_spawnParent);
                obj.color = activeIfInstance ? white : clear;
                obj.gameObject.SetActive(true);
            }
            // This is null when the pool is empty and autoInstance is false.
            return obj;
        }

        public void Despawn(Text t)
        {
            t.color = clear;
            _listObjects.Add(t);
        }
        
    }
}
