/*
 * Carries an event's type string, fixed at construction, plus the sender and dispatcher, which
 * stay null until Internal_Initialize runs at dispatch.
 */
using System;

namespace Evlenex.Systems.EventHandling
{
    public class GameEvent
    {
        private object m_Sender;
        private EventDispatcher m_Dispatcher;
        private string m_szType = String.Empty;

        public GameEvent(string type)
        {
            m_szType = type;
        }

        public string type
        {
            get { return m_szType; }
        }

        public object sender
        {
            get { return m_Sender; }
        }

        public EventDispatcher dispatcher
        {
            get { return m_Dispatcher; }
        }

        /// <summary>
        /// Overwrites both fields, so an event dispatched again reports only its latest sender and
        /// dispatcher.
        /// </summary>
        public void Internal_Initialize(object sender, EventDispatcher dispatch)
        {
            m_Sender = sender;
            m_Dispatcher = dispatch;
        }
    }
}
