/*
 * Delivers messages by event id to one handler per id, and can hold messages sent before a handler
 * exists. Send calls the handler at once. With must set and no handler, the data is queued, and
 * the next Register for that id replays the queue in send order and then drops it. All state is
 * static and shared by every caller.
 */
using System.Collections.Generic;
using System;

namespace GameEvent
{
    public static class EventCenter
    {
        /// <summary>
        /// Registering again for an id replaces the previous handler.
        /// </summary>
        static Dictionary<EventIdType,Action<object>> m_map=new Dictionary<EventIdType, Action<object>>();
        static Dictionary<EventIdType,List<object>> m_list=new Dictionary<EventIdType, List<object>>();

        public static void Register(EventIdType eventName,Action<object> onMessage)
        {
            m_map[eventName] = onMessage;
            if(m_list.ContainsKey(eventName))
            {
                foreach (object item in m_list[eventName])
                {
                    onMessage(item);
                }
                m_list.Remove(eventName);
            }
        }
        public static void UnRegister(EventIdType eventName,Action<object> onMessage)
        {
            if(m_map.ContainsKey(eventName))
            {
                m_map.Remove(eventName);
            }
        }

        /// <summary>
        /// With no handler and must false, the data is discarded.
        /// </summary>
        public static void Send(EventIdType eventName,object data,bool must=false)
        {
            if(m_map.ContainsKey(eventName))
            {
                m_map[eventName](data);
            }
            else if(must)
            {
                if(m_list.ContainsKey(eventName))
                {
                    m_list[eventName].Add(data);
                }
                else
                {
                    m_list.Add(eventName, new List<object>() { data });
                }
                
            }
        }
        /// <summary>
        /// Returns a copy of the pending items without delivering them and drops the queue, or an
        /// empty list when there are none.
        /// </summary>
        public static List<object> Clear(EventIdType eventName)
        {
            List<object> data=new List<object>();
            if(m_list.ContainsKey(eventName))
            {
                foreach (object item in m_list[eventName])
                {
                    data.Add(item);
                }
                m_list.Remove(eventName);
            }
            return data;
        }
    }
}
