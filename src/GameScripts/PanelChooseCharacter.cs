using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    /// <summary>
    /// The hero toggles: toggle i is the hero (PlayerName)i. The toggles work as one group, and an
    /// unlocked hero that is chosen becomes the saved hero the next run plays.
    /// </summary>
    public class PanelChooseCharacter : BasePanelUI
    {
        public Toggle[] listTgChooseHero;

        public PlayerName currentChoosedPlayer { get; private set; }

        void Awake()
        {
            currentChoosedPlayer = PlayerPrefManager.GetChoosedPlayer();

            for (int i = 0; i < listTgChooseHero.Length; i++)
            {
                int index = i;
                listTgChooseHero[i].onValueChanged.AddListener((value) => { OnHeroChoosed(value, index); });
            }
        }

        void OnHeroChoosed(bool value, int index)
        {
            if (!value) return;

            currentChoosedPlayer = (PlayerName)index;
            for (int i = 0; i < listTgChooseHero.Length; i++)
            {
                if (i != index) listTgChooseHero[i].isOn = false;
            }

            // A locked hero can be looked at but not played.
            if (PlayerPrefManager.CheckUnlockedPlayer(currentChoosedPlayer))
            {
                PlayerPrefManager.SetChoosedPlayer(currentChoosedPlayer);
            }
        }
    }
}
