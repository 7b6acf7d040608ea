using System.Collections.Generic;
using Evlenex.Systems.EventHandling;

namespace Engine.Systems.EventDispatcherSystem {
	/*
	 * Primitive dispatcher, mimics the event API in Flash/AS3.
	 */
	public class EventDispatcherOld
	{
		private List<EventListenerOld> m_Handlers = new List<EventListenerOld>();

		public EventDispatcherOld() { }

		public bool dispatchEvent(GameEvent e)
		{
			// Stamps the event with this dispatcher as target before any handler runs.
			e.Internal_Initialize(this, null);

			// NOTE: We can't (directly) ForEach on the handler list because it might be modified by other events trickling down ("addEventListener" is a frequent event)
			// Creating a copy of the list isn't fancy, but works around the problem and doesn't force a change in the addEvent/removeEvent API
			EventListenerOld[] retList = m_Handlers.ToArray();
			for(int i = 0; i < retList.Length; i++)
			{
				var o = retList[i];

				// Compare by type
				// Currently, we don't check for bubbling or capture level, so all events are processed at once
				if(o.szType == e.type)
				{
					o.fpCB(e);
				}
			}

			// Always true; no handler can cancel.
			return true;
		}

		public void addEventListener(string type, EventCB listener)
		{
			// Prevent adding a duplicate handler
			for(int i = 0; i < m_Handlers.Count; i++)
			{
				if(m_Handlers[i].szType == type && m_Handlers[i].fpCB == listener)
				{
					return;
				}
			}

			m_Handlers.Add(new EventListenerOld(type, listener));
		}

		public bool hasEventListener(string type)
		{
			for(int i = 0; i < m_Handlers.Count; i++)
			{
				if(m_Handlers[i].szType == type)
				{
					return true;
				}
			}

			return false;
		}

		public void removeEventListener(string type, EventCB listener)                       
		{
			for(int i = 0; i < m_Handlers.Count; i++)
			{
				if(m_Handlers[i].szType == type && m_Handlers[i].fpCB == listener)
				{
					// Removes the first match only; duplicates are prevented on add.
					m_Handlers.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Event callback delegate. This acts exactly like native callbacks in AS3/Flash.
		/// </summary>
		public delegate void EventCB(GameEvent e);
	}
}
