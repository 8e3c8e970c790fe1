using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Builds views under the scene's Canvas, one per prefab, and keeps them while they live.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Transform canvas;
        private readonly Dictionary<string, BaseView> views = new Dictionary<string, BaseView>();

        /// <summary> Call once a scene has loaded: takes its Canvas and forgets the last scene's UI. </summary>
        public void Init()
        {
            canvas = GameObject.Find("Canvas").transform;
            views.Clear();
            ContextManager.Instance.Clear();
        }

        /// <summary> The context's view; built (and InitOnce'd) when it is missing or destroyed itself. </summary>
        public BaseView GetView(BaseContext context)
        {
            UIType type = context.ViewType;
            BaseView view;
            if (!views.TryGetValue(type.Path, out view) || view == null)
            {
                GameObject go = Instantiate(Resources.Load<GameObject>(type.Path));
                go.transform.SetParent(canvas, false);
                go.name = type.Name;
                view = go.GetComponent<BaseView>();
                views[type.Path] = view;
                view.InitOnce(context);
            }
            return view;
        }
    }
}
