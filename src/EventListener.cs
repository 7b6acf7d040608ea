/*
 * Base component that receives events from EventDispatchers and records which dispatchers hold it,
 * so that destruction can unhook it from every one of them.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlenex.Systems.EventHandling;

public class EventListener : MonoBehaviour
{
    /// <summary>
    /// Set during OnDestroy so that Internal_RemoveDispatcher leaves m_Dispatchers alone while
    /// OnDestroy is still iterating it.
    /// </summary>
    private bool m_bIsDying = false;

    [SerializeField]
    private EventDispatcher[] m_EventDispatchers = new EventDispatcher[0];
    private List<EventDispatcher> m_Dispatchers = new List<EventDispatcher>();

    protected virtual void Start()
    {
        foreach (EventDispatcher eventDispatcher in m_EventDispatchers)
        {
            if (eventDispatcher == null)
            {
                continue;
            }
            // else

            eventDispatcher.AddEventListener(this);
        }
        m_EventDispatchers = null;
    }

    protected virtual void OnDestroy()
    {
        m_bIsDying = true;
        // Each RemoveEventListener calls back into Internal_RemoveDispatcher, which returns early
        // while dying, so the list is cleared once at the end.
        foreach (EventDispatcher dispatcher in m_Dispatchers)
        {
            dispatcher.RemoveEventListener(this);
        }
        m_Dispatchers.Clear();
    }

    /// <summary>
    /// Empty by default; subclasses override it to react to dispatched events.
    /// </summary>
    public virtual void OnReceiveEvent(GameEvent ge)
    {
    }

    public void Internal_AddDispatcher(EventDispatcher dispatcher)
    {
        m_Dispatchers.Add(dispatcher);
    }

    public void Internal_RemoveDispatcher(EventDispatcher dispatcher)
    {
        if (m_bIsDying)
        {	// we're taking care of our own removal, so ignore the message
            return;
        }

        m_Dispatchers.Remove(dispatcher);
    }
}
