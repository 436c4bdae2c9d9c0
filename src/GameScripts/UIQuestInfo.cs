using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    /// <summary>
    /// The tracked quest's sub quests with their progress, one line each, refreshed whenever the
    /// panel holding it shows.
    /// </summary>
    public class UIQuestInfo : MonoBehaviour
    {
        public Text txtQuestInfo;

        void OnEnable()
        {
            if (QuestManager.instance)
            {
                ResetValue();
            }
        }

        public void ResetValue()
        {
            SubQuest[] listSubQuest = QuestManager.instance.currentTrackingQuest.listSubQuest;
            string info = string.Empty;
            for (int i = 0; i < listSubQuest.Length; i++)
            {
                info += (listSubQuest[i].isComplete ? "[x] " : "[ ] ") + listSubQuest[i].GetInfo() + "\n";
            }
            txtQuestInfo.text = info;
        }
    }
}
