/*
 * Pairs an event type string with the callback EventDispatcherOld invokes when dispatching that
 * type.
 */
namespace Engine.Systems.EventDispatcherSystem
{
	public class EventListenerOld
	{
		public string szType;
		public EventDispatcherOld.EventCB fpCB;

		public EventListenerOld(string type, EventDispatcherOld.EventCB cb)
		{
			szType = type;
			fpCB = cb;
		}
	}
}
