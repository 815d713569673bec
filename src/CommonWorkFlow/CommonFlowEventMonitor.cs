/*
 * Game-wide event hub: listeners register under a key and DispatchDBEvent calls each listener of
 * that key with the key and the event object. The constructor makes the new monitor the shared one.
 */
using System.Collections.Generic;

namespace CommonWorkFlow
{
    public class CommonFlowEventMonitor
    {
        public static CommonFlowEventMonitor _ins;

        private Dictionary<string, List<Callback<string, CEventObj>>> _dbKeyListeners = new Dictionary<string, List<Callback<string, CEventObj>>>();

        public CommonFlowEventMonitor()
        {
            _ins = this;
        }

        public void AddDBKeyEventListener(string key, Callback<string, CEventObj> listener)
        {
            if (!_dbKeyListeners.ContainsKey(key))
            {
                _dbKeyListeners.Add(key, new List<Callback<string, CEventObj>>());
            }
            _dbKeyListeners[key].Add(listener);
        }

        public void DispatchDBEvent(string key, CEventObj obj)
        {
            if (!_dbKeyListeners.ContainsKey(key))
            {
                return;
            }
            List<Callback<string, CEventObj>> listeners = new List<Callback<string, CEventObj>>(_dbKeyListeners[key]);
            for (int i = 0; i < listeners.Count; i++)
            {
                listeners[i](key, obj);
            }
        }
    }
}
