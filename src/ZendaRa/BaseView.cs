using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A view on the UI stack: shown on enter, hidden on exit, not interactive while paused.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        /// <summary> Runs once each time the view is built from its prefab. </summary>
        public virtual void InitOnce(BaseContext context)
        {
        }

        public virtual void OnEnter(BaseContext context)
        {
            gameObject.SetActive(true);
        }

        public virtual void OnExit(BaseContext context)
        {
            gameObject.SetActive(false);
        }

        public virtual void OnPause(BaseContext context)
        {
            CanvasGroup.interactable = false;
        }

        public virtual void OnResume(BaseContext context)
        {
            CanvasGroup.interactable = true;
        }

        private CanvasGroup CanvasGroup
        {
            get
            {
                CanvasGroup group = GetComponent<CanvasGroup>();
                if (group == null)
                {
                    group = gameObject.AddComponent<CanvasGroup>();
                }
                return group;
            }
        }
    }
}
