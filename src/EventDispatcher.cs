using System;
using System.Collections.Generic;

// In a namespace of its own: PaymentController imports Reg's members with `using static Reg;`, and
// a type of the same name in the global namespace would hide the Reg.EventDispatcher field there.
namespace EventSystem
{
    /// <summary>
    /// Sends named events to the listeners added for that name. A listener for AppEvent also gets the
    /// events that carry a value; a listener for AppEvent&lt;T&gt; gets only those carrying a T.
    /// </summary>
    public class EventDispatcher
    {
        private Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void AddEventListener<T>(string type, Action<T> listener) where T : AppEvent
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(type, out list))
            {
                list = new List<Delegate>();
                listeners[type] = list;
            }
            list.Add(listener);
        }

        public void RemoveEventListener<T>(string type, Action<T> listener) where T : AppEvent
        {
            List<Delegate> list;
            if (listeners.TryGetValue(type, out list))
            {
                list.Remove(listener);
            }
        }

        public void DispatchEvent(string type)
        {
            Dispatch(new AppEvent(type));
        }

        public void DispatchEventWith<T>(string type, T data)
        {
            Dispatch(new AppEvent<T>(type, data));
        }

        private void Dispatch<E>(E evt) where E : AppEvent
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt.type, out list))
            {
                return;
            }
            // A copy, so listeners may add or remove listeners while the event is sent.
            foreach (Delegate listener in list.ToArray())
            {
                Action<E> action = listener as Action<E>;
                if (action != null)
                {
                    action(evt);
                }
            }
        }
    }
}
