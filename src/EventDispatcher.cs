/*
 * Fans a GameEvent out to two kinds of receivers: plain callbacks and EventListener components,
 * each held in a list that ignores duplicate adds through AddEventListener. Listeners named in the
 * inspector are linked both ways at Start, and those links are undone on destroy. Because the
 * class derives from EventListener, a dispatcher can itself listen to other dispatchers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evlenex.Systems.EventHandling;

public class EventDispatcher : EventListener
{
    public delegate void OnReceiveEventCB(GameEvent ge);

    [SerializeField]
    private EventListener[] m_EventListeners = new EventListener[0];
    private List<EventListener> m_Handlers = new List<EventListener>();
    private List<OnReceiveEventCB> m_FunctionHandlers = new List<OnReceiveEventCB>();

    protected override void Start()
    {
        // base.Start runs first, so this object's own inspector dispatchers are linked before its
        // listeners are.
        base.Start();
        foreach (EventListener eventListener in m_EventListeners)
        {
            if (eventListener == null)
            {
                continue;
            }
            // else

            eventListener.Internal_AddDispatcher(this);
            m_Handlers.Add(eventListener);
        }
        // The inspector array is dropped after use; later additions go through AddEventListener.
        m_EventListeners = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        foreach (EventListener handler in m_Handlers)
        {
            handler.Internal_RemoveDispatcher(this);
        }
    }

    public void AddEventListener(EventListener listener)
    {
        if (!m_Handlers.Contains(listener))
        {
            listener.Internal_AddDispatcher(this);
            m_Handlers.Add(listener);
        }
    }

    public void AddEventListener(OnReceiveEventCB fpListener)
    {
        if (!m_FunctionHandlers.Contains(fpListener))
        {
            m_FunctionHandlers.Add(fpListener);
        }
    }

    public void RemoveEventListener(EventListener listener)
    {
        listener.Internal_RemoveDispatcher(this);
        m_Handlers.Remove(listener);
    }

    public void RemoveEventListener(OnReceiveEventCB fpListener)
    {
        m_FunctionHandlers.Remove(fpListener);
    }

    // dispatch control methods
    public void DispatchEvent(GameEvent ge)
    {
        // Without a caller, the dispatcher's own GameObject becomes the event's sender.
        DispatchEvent(ge, gameObject);
    }

    public void DispatchEvent(GameEvent ge, object caller)
    {
        // Stamps sender and dispatcher onto the event before any receiver sees it; callbacks then
        // run before listener components, each in the order added.
        ge.Internal_Initialize(caller, this);
        foreach (OnReceiveEventCB fpReceiver in m_FunctionHandlers)
        {
            fpReceiver(ge);
        }
        foreach (EventListener listener in m_Handlers)
        {
            listener.OnReceiveEvent(ge);
        }
    }
}
