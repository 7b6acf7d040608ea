/*
 * Turns left-button mouse input and a shared state label into analytics events. Setting the static
 * currentState closes the ActiveState event for the old state and opens one for the new state. One
 * persistent component polls the button each frame. It opens a Drag event once a press moves more
 * than 10 pixels, closes that event on release, and logs a Click on every release.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventTracker : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; empty means no state is open, so no ActiveState event is ended or
    /// started for it.
    /// </summary>
    static string m_szCurrentState = string.Empty;

    public static string currentState
    {
        get { return m_szCurrentState; }

        // Assigning the same non-empty value still ends and restarts the event; assigning empty
        // only ends the old one.
        set
        {
            if (m_szCurrentState != string.Empty)
            {
                Dictionary<string, string> props = new Dictionary<string, string>();
                props.Add("CurrentState", m_szCurrentState);
                WuzzitAnalytics.EndTimedEvent("ActiveState", props);
            }

            m_szCurrentState = value;

            if (m_szCurrentState != string.Empty)
            {
                Dictionary<string, string> props = new Dictionary<string, string>();
                props.Add("CurrentState", m_szCurrentState);
                WuzzitAnalytics.LogEvent("ActiveState", props, true);
            }
        }
    }

    Vector3 m_vMouseStart;
    /// <summary>
    /// m_bIsDown is set only by a press this component sees, so a button already held when it
    /// starts never becomes a drag; m_bIsDragging keeps Drag from being logged more than once per
    /// press.
    /// </summary>
    bool m_bIsDown = false;
    bool m_bIsDragging = false;

    #region MonoBehaviour Override
    void Start()
    {
        // Keeps this object across scene loads, so tracking goes on after a new scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Mouse Down is the "start" of a mouse action
        if ((Input.GetMouseButtonDown(0)))
        {
            m_vMouseStart = Input.mousePosition;
            m_bIsDown = true;
        }


        // Mouse Drag is when the mouse moves some distance
        // and when the user is holding the mouse down
        if (Input.GetMouseButton(0))
        {
            if ((m_bIsDown) && (!m_bIsDragging))
            {
                Vector3 m_vMouseNow = Input.mousePosition;
                float fDragLen = (m_vMouseNow - m_vMouseStart).magnitude;

                // Example: start (100,100) and now (107,108) give about 10.63, so a drag begins
                // with DragLength 10; (106,108) gives exactly 10 and does not.
                if (fDragLen > 10.0f)
                {
                    m_bIsDragging = true;
                    Dictionary<string, string> props = CreateMouseEventProperties();
                    props.Add("DragLength", Mathf.FloorToInt(fDragLen).ToString());

                    WuzzitAnalytics.LogEvent("Drag", props, true);
                }
            }                
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            // Mouse up ends any drag and always logs a click
            bool bWasDragging = m_bIsDragging;
            m_bIsDown = false;
            m_bIsDragging = false;

            Vector3 m_vMouseNow = Input.mousePosition;
            float fDragLen = (m_vMouseNow - m_vMouseStart).magnitude;

            // Only a press that began a Drag ends one, wherever it is released.
            if (bWasDragging)
            {
                Dictionary<string, string> props = CreateMouseEventProperties();
                props.Add("DragLength", Mathf.FloorToInt(fDragLen).ToString());
                WuzzitAnalytics.EndTimedEvent("Drag", props);                    
            }

            WuzzitAnalytics.LogEvent("Click", CreateMouseEventProperties());
        }        
    }

    /// <summary>
    /// Each call reads the live mouse position, so a Click or drag end reports where the button was
    /// released, next to the press position in StartX and StartY.
    /// </summary>
    Dictionary<string, string> CreateMouseEventProperties()
    {
        Dictionary<string, string> props = new Dictionary<string, string>();
        props.Add("MouseX", Input.mousePosition.x.ToString());
        props.Add("MouseY", Input.mousePosition.y.ToString());

        props.Add("StartX", m_vMouseStart.x.ToString());
        props.Add("StartY", m_vMouseStart.y.ToString());

        props.Add("CurrentState", m_szCurrentState);

        return props;
    }
    #endregion
}
