/*
 * Shows the terms as two text fields that scroll together by mouse drag with momentum, and records
 * acceptance in the user profile. UpdateWindow moves both fields each frame; it clamps hard while
 * the button is held and calls CheckBounds to spring back after release. Accept and Decline stay
 * hidden until m_Terms2 scrolls past -5930. Accept, Decline and Close set the EventTracker state
 * and destroy the window.
 */
using UnityEngine;

public class TermsOfService : GUIWindow
{
    [SerializeField]
    GUITextField m_Terms;
    [SerializeField]
    GUITextField m_Terms2;
    [SerializeField]
    GUIButton m_Accept;
    [SerializeField]
    GUIButton m_Decline;

    /// <summary>
    /// Pointer position from the last held frame; on release, the velocity is computed from the
    /// movement since then.
    /// </summary>
    Vector3 m_held = Vector3.zero;
    Vector3? m_lastMousePos;
    float m_scrollVelocity;

    protected override void Start()
    {
        Engine.Systems.GUISys.GUISystemOld.RefreshRootDepths();
        base.Start();
        EventTracker.currentState = "TermsOfService";
        m_Terms2.contentOffsetY = 7735;
        m_Accept.visible = false;
        m_Decline.visible = false;

        GUISystem.root.AddChild(this);
    }

    public override void OnReceiveEvent(Evlenex.Systems.EventHandling.GameEvent ge)
    {
        base.OnReceiveEvent(ge);

        if (ge.type == "mouse_click")
        {
            switch (ge.dispatcher.name)
            {
                case "AcceptBtn":
                    Game.UserData.UserProfile.acceptedTOS = true;
                    Game.UserData.UserProfile.Save();
                    EventTracker.currentState = "FeedBack";
                    Destroy(gameObject);
                    break;
                case "CloseBtn":
                case "DeclineBtn":
                    EventTracker.currentState = "Settings";
                    Destroy(gameObject);
                    break;
                case "Terms":
                    break;
            }
        }
    }

    public override void UpdateWindow(float dt)
    {
        base.UpdateWindow(dt);

        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonUp(0))
        {
            // GetMouseButton is false on the release frame, so the else branch below applies this
            // velocity in that same frame. For example, a last move of 5 upward over 0.02 s gives
            // -250.
            m_scrollVelocity = -(mousePos.y - m_held.y) / dt;
            m_scrollVelocity = Mathf.Clamp(m_scrollVelocity, -10000, 10000);
        }

        if (Input.GetMouseButton(0))
        {
            m_scrollVelocity = 0;

            if (m_lastMousePos != null)
            {
                Vector3 delta = mousePos - (Vector3)m_lastMousePos;
                m_Terms.contentOffsetY -= delta.y;
                m_Terms2.contentOffsetY -= delta.y;
            }

            // Both clamp pairs, 212 with 7948 and -13936 with -6200, keep m_Terms2 7736 above
            // m_Terms.
            if (m_Terms.contentOffsetY > 212)
            {
                m_Terms.contentOffsetY = 212;
                m_Terms2.contentOffsetY = 7948;
            }

            if (m_Terms2.contentOffsetY < -6200)
            {
                m_Terms.contentOffsetY = -13936;
                m_Terms2.contentOffsetY = -6200;
            }

            // Once shown, the buttons are never hidden again.
            if (m_Terms2.contentOffsetY < -5930)
            {
                m_Accept.visible = true;
                m_Decline.visible = true;
            }

            m_lastMousePos = mousePos;
            m_held = mousePos;
        }
        else
        {
            // Coasting loses 5% per frame: -250 becomes -237.5, which moves both fields about
            // -4.75 at dt 0.02.
            m_scrollVelocity *= 0.95f;
            m_Terms.contentOffsetY += m_scrollVelocity * dt;
            m_Terms2.contentOffsetY += m_scrollVelocity * dt;

            CheckBounds();

            m_lastMousePos = null;
        }
    }

    /// <summary>
    /// Soft bounds at 12 and -6000 sit inside the hard drag limits. Past either bound, a release
    /// sets a velocity back toward it; for example, offset 72 at dt 0.02 gives (12-72)/0.02/15 =
    /// -200. Velocity still heading outward is reversed and quartered, so 100 becomes -25.
    /// </summary>
    public void CheckBounds()
    {
        if (m_Terms.contentOffsetY > 12)
        {
            if (Input.GetMouseButtonUp(0))
            {
                m_scrollVelocity = (12 - m_Terms.contentOffsetY) / Time.deltaTime / 15;
            }

            if (m_scrollVelocity > 0)
            {
                m_scrollVelocity *= -0.25f;
            }
        }

        else if (m_Terms2.contentOffsetY < -6000)
        {
            if (Input.GetMouseButtonUp(0))
            {
                m_scrollVelocity = (-6000 - m_Terms2.contentOffsetY) / Time.deltaTime / 15;
            }

            if (m_scrollVelocity < 0)
            {
                m_scrollVelocity *= -0.25f;
            }
        }

        if (m_Terms2.contentOffsetY < -5930)
        {
            m_Accept.visible = true;
            m_Decline.visible = true;
        }
    }
}
