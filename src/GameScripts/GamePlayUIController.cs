/*
 * Keeps one gameplay UI controller alive across scene loads and exposes it through the static
 * instance. On the first Awake it also walks every active GameObject, including inactive Text
 * children below each one. It swaps any Text whose content exactly matches one of the listed
 * English labels for a fixed replacement string. The panel and quest-info references come from the
 * Inspector. ResetValue reshows and resets the gameplay panel and quest info, and DestroyObject
 * clears the singleton so a later instance can register.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class GamePlayUIController : MonoBehaviour
    {
        public PanelGamePlay pnlGamePlay;
        public PanelPause pnlPause;
        public PanelReborn pnlReborn;
        public PanelGameOver pnlGameOver;

        public UIQuestInfo questInfo;

        public static GamePlayUIController instance { get; set; }

        void Awake()
        {
            // A second copy, such as one loaded again with a scene, is destroyed at once so the
            // existing instance stays the only one and the label pass below does not run again.
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;

            // Kept across scene loads; DestroyObject is the way to remove it and free the instance
            // slot.
            DontDestroyOnLoad(gameObject);

            GGManager.showAD(9);

            // FindObjectsOfType returns only active objects, but GetComponentsInChildren with true
            // also collects inactive Text below them. A Text is reached from its own object and
            // from every active ancestor, so it is checked several times. Once replaced, it
            // matches no label and stays unchanged.
            GameObject[]  objList = FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject item in objList)
            {
                // Logs every object name and, below, every Text's content before any replacement
                // is made.
                Debug.Log("GamePlayUIController name ------------" + item.name);
                Text[] subList = item.GetComponentsInChildren<Text>(true);
                for (int j=0;j < subList.Length; j++)
                {
                    Debug.Log("GamePlayUIController text -------------" + subList[j].text);
                    // Comparisons are exact and case-sensitive, and the first matching label wins.
                    // Text matching none of them is left as is, including labels that differ only
                    // in spacing or punctuation.
                    if (subList[j].text == "Skip")
                    {
                        subList[j].text = "跳过";
                    }
                    else if(subList[j].text == "Village")
                    {
                        subList[j].text = "首页";
                    }else if(subList[j].text == "Restart")
                    {
                        subList[j].text = "重开";
                    }else if (subList[j].text == "Resume")
                    {
                        subList[j].text = "继续";
                    }else if (subList[j].text == "MISSION")
                    {
                        subList[j].text = "任务";
                    }else if (subList[j].text == "TOTAL REWARD")
                    {
                        subList[j].text = "总奖励";
                    }else if (subList[j].text == "YOUR SCORE")
                    {
                        subList[j].text = "你的评分";
                    }else if (subList[j].text == "Try Again")
                    {
                        subList[j].text = "再次尝试";
                    }else if (subList[j].text == "Open chest")
                    {
                        subList[j].text = "开宝箱";
                    }else if (subList[j].text == "Distance Run")
                    {
                        subList[j].text = "行程";
                    }
                    else if (subList[j].text == "combo" || subList[j].text == "Combo")
                    {
                        subList[j].text = "连击";
                    }else if (subList[j].text == "Traps")
                    {
                        subList[j].text = "陷阱";
                    }else if (subList[j].text == "Try free")
                    {
                        subList[j].text = "免费尝试";
                    }else if (subList[j].text == "TRY NEW CHARACTER")
                    {
                        subList[j].text = "尝试新角色";
                    }else if (subList[j].text == "NEW CHARACTER")
                    {
                        subList[j].text = "新角色";
                    }else if (subList[j].text == "Unit")
                    {
                        subList[j].text = "小怪";
                    }else if (subList[j].text == "Boss")
                    {
                        subList[j].text = "首领";
                    }else if (subList[j].text == "More coins !")
                    {
                        subList[j].text = "更多金币!";
                    }else if (subList[j].text == "LIMITED TIME OFFER !")
                    {
                        subList[j].text = "限时优惠!";
                    }else if (subList[j].text == "PERNAMENT X2 COIN REWARD !")
                    {
                        subList[j].text = "X2金币奖励";
                    }else if (subList[j].text == "RAVEN")
                    {
                        subList[j].text = "瑞文";
                    }else if (subList[j].text == "THOR")
                    {
                        subList[j].text = "托尔";
                    }else if (subList[j].text == "WORGEN")
                    {
                        subList[j].text = "狼人 ";
                    }else if (subList[j].text == "EDGER")
                    {
                        subList[j].text = "埃杰尔";
                    }else if (subList[j].text == "KENSHIN")
                    {
                        subList[j].text = "显慎";
                    }else if (subList[j].text == "SAVE ME !")
                    {
                        subList[j].text = "救救我!";
                    }else if (subList[j].text == "Total")
                    {
                        subList[j].text = "总计";
                    }else if (subList[j].text == "Not now")
                    {
                        subList[j].text = "下次";
                    }else if (subList[j].text == "Free")
                    {
                        subList[j].text = "免费";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }
                    else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }else if (subList[j].text == "")
                    {
                        subList[j].text = "";
                    }
                }
                          
            }
        }

        /// <summary>
        /// Reshows the gameplay panel through OnShow before asking it and the quest info to reset
        /// their own values.
        /// </summary>
        public void ResetValue()
        {
            pnlGamePlay.OnShow();
            pnlGamePlay.ResetValue();
            questInfo.ResetValue();
        }

        public void DestroyObject()
        {
            // Clearing the static reference before destroying lets the next Awake register a new
            // instance instead of destroying itself.
            instance = null;
            Destroy(gameObject);
        }
    }
}
