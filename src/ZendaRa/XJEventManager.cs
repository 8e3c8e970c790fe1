using System;
using System.Collections.Generic;

namespace ZendaRa
{
    public delegate void OnEvent(object sender, EventArgs args);

    /// <summary>
    /// Named events: listeners subscribe by name and hear every post under that name.
    /// </summary>
    public class XJEventManager : Singleton<XJEventManager>
    {
        private readonly Dictionary<string, List<OnEvent>> listeners = new Dictionary<string, List<OnEvent>>();

        public void AddListener(string eventName, OnEvent listener)
        {
            List<OnEvent> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                list = new List<OnEvent>();
                listeners[eventName] = list;
            }
            list.Add(listener);
        }

        public void RemoveListener(string eventName, OnEvent listener)
        {
            List<OnEvent> list;
            if (listeners.TryGetValue(eventName, out list))
            {
                list.Remove(listener);
            }
        }

        public void PostNotification(string eventName, object sender, EventArgs args)
        {
            List<OnEvent> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                return;
            }
            // A copy, since listeners may subscribe, unsubscribe or destroy objects while it runs.
            foreach (OnEvent listener in list.ToArray())
            {
                listener(sender, args);
            }
        }
    }
}
