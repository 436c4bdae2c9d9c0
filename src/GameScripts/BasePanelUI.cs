/*
 * Base component for UI panels whose show, hide and transition-complete methods are all empty
 * virtual hooks, so a derived panel overrides only what it needs.
 */
using UnityEngine;

namespace GameScripts
{
    public class BasePanelUI : MonoBehaviour
    {
        public virtual void Show() { }
        public virtual void Hide() { }

        public virtual void OnShow() { }
        public virtual void OnHide() { }

        public virtual void OnShowComplete() { }
        public virtual void OnHideComplete() { }

    }

}
