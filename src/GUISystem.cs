using UnityEngine;

public class GUISystem : MonoBehaviour
{
    private const float DEPTH_OFFSET = 3f;
    public const float DEPTH_EPSILON = 3f;
	
    // Singleton instance
    static GUISystem m_Instance = null;

    // Singleton root window
    static GUIRootWindow m_RootWindow;

    // We cache this value when there are modal windows overlay the scene so that other
    //  systems know not to take input
    static bool m_bHasModalWindows = false;
    
	// Track whether the mouse is currently over a window so we can disable other interactions,
	//  such as firing a gun.
    static GUIWindow m_HighlightedWindow = null;

    // track which window has focus
    static GUIWindow m_Focus = null;
    static bool m_bAreDepthsDirty = true;

    // Current depth
    public static float CUR_DEPTH = 0f;



    #region Properties

    /// <summary>
    /// True while a modal window is open or the mouse is over any window, so other systems skip
    /// their own input.
    /// </summary>
    public static bool isConsumingInput { get { return m_bHasModalWindows || m_HighlightedWindow != null; } }
    public static GUIWindow focus { get { return m_Focus; } set { m_Focus = value; } }
    public static GUIRootWindow root { get { return m_RootWindow; } }

    #endregion

    void Awake()
    {
        // A second instance logs an error, disables itself and leaves the existing singleton and
        // root window in place.
        if (m_Instance != null)
        {
            Debug.LogError("There is more than one instance of GUISystem on the scene!");
            enabled = false;
            return;
        }

        m_Instance = this;
        m_RootWindow = transform.GetComponentInChildren<GUIRootWindow>();
        if (m_RootWindow == null)
        {
            m_RootWindow = GUIRootWindow.Create();
            m_RootWindow.transform.parent = transform;
        }
        Debug.Log("GUISystem initialized.");
    }

    void Update()
    {
        // The root is recreated here when Release destroyed it, so the system keeps working after
        // a release.
        if (m_RootWindow == null)
        {
            m_RootWindow = GUIRootWindow.Create();
            m_RootWindow.transform.parent = transform;
        }
        m_bHasModalWindows = m_RootWindow.Internal_HasModalWindows();

        // The mouse is mapped through the main camera, so a scene with no camera tagged MainCamera
        // will fail here every frame.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 mouse2DPos = new Vector2(mousePos.x, mousePos.y);

        GUIWindow wndUnderMouse = FindWindowAtPoint(mouse2DPos);
        if (wndUnderMouse != null)
        {
            // We check whether the highlighted window changed, because in that case we need to call OnMouseOut first
            // to update visuals
            if (m_HighlightedWindow != null && m_HighlightedWindow != wndUnderMouse)
            {
                m_HighlightedWindow.Internal_OnMouseOut(mouse2DPos);
                wndUnderMouse.Internal_OnMouseOver(mouse2DPos);

                m_HighlightedWindow = wndUnderMouse;
            }
            else if (m_HighlightedWindow == null)
            {
                wndUnderMouse.Internal_OnMouseOver(mouse2DPos);
                m_HighlightedWindow = wndUnderMouse;
            }
            // else: If the window under mouse and the highlighted window are the same, we let repeated mouse overs get us down there
            // because we don't want to call OnMouseOut when are just moving within the window itself
        }
        else
        {
            if (m_HighlightedWindow != null)
            {
                m_HighlightedWindow.Internal_OnMouseOut(mouse2DPos);
                m_HighlightedWindow = null;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // A press over empty space sets focus to null, so clicking outside every window clears
            // focus.
            m_Focus = wndUnderMouse;

            // Bring window to front
            if (wndUnderMouse != null)
                GUISystem.BringWindowToFront(wndUnderMouse);

            if ( wndUnderMouse != null )
                wndUnderMouse.Internal_OnMouseDown(mouse2DPos);
        }
        // Window may have been destroyed when this check is executed if the one of the mouse down handlers destroyed it
        else if (Input.GetMouseButtonUp(0) && wndUnderMouse != null)
        {
            wndUnderMouse.Internal_OnMouseUp(mouse2DPos);
        }

        // Windows update before depths refresh, so a bring-to-front requested during this frame's
        // events or updates is applied at the end of the same frame.
        m_RootWindow.UpdateWindow(Time.deltaTime);
        Priv_CheckRefreshDepths();
    }

    void OnDestroy()
    {
        if (m_Instance != this)
            return;
        m_Instance = null;
        m_RootWindow = null;
    }
    
    public static void Release()
    {
        if (m_RootWindow != null)
            Destroy(m_RootWindow.gameObject);
        // Clearing the highlight stops isConsumingInput from staying true through a window that is
        // being destroyed.
        m_HighlightedWindow = null;
    }

    public static bool IsWindowSelected(GUIWindow window, bool includeParents = false)
    {
        if (m_HighlightedWindow == null)
            return false;

        if (!includeParents)
        {
            return window == m_HighlightedWindow;
        }
        else
        {
            return Priv_IsWindowSelected(window, m_HighlightedWindow);
        }
    }

    /// <summary>
    /// Walks from the selected window up through its parents, so a window counts as selected when
    /// any of its descendants is highlighted.
    /// </summary>
    static bool Priv_IsWindowSelected(GUIWindow window, GUIWindow wndSel)
    {
        if (window == wndSel)
            return true;

        if (wndSel.parent != null)
            return Priv_IsWindowSelected(window, wndSel.parent);
        return false;
    }

    public static void BringWindowToFront(GUIWindow window)
    {
        // The root has no siblings to sort against, so it only requests a depth refresh.
        if (window is GUIRootWindow)
        {
            RefreshDepths();
            return;
        }

        // Only depth-sorted windows get their hint reset; the parent then re-caches its children
        // so the new order is used when depths are recomputed.
        if (window.isDepthSorted)
            window.zHint = 0;

        if (window.parent != null)
        {
            window.parent.RecacheChildren();
            // Recursing up the parent chain makes every ancestor come forward too, ending at the
            // root, which marks depths dirty.
            GUISystem.BringWindowToFront(window.parent);
        }
    }

    static GUIWindow BringForwardAtPoint(Vector2 pt)
    {
        GUIWindow window = GUISystem.FindWindowAtPoint(pt);
        if (window != null)
            BringWindowToFront(window);

        return window;
    }

    static GUIWindow FindWindowAtPoint(Vector2 pt)
    {
        // While a modal window is open, hit testing starts from it, so windows outside it never
        // receive hover, press or release events.
        if (m_RootWindow.curModalWindow != null)
            return m_RootWindow.curModalWindow.HitTestPointInChildren(pt);
        return m_RootWindow.HitTestPointInChildren(pt);
    }

    public static void RefreshDepths()
    {
        m_bAreDepthsDirty = true;
    }

    private static void Priv_CheckRefreshDepths()
    {
        if (!m_bAreDepthsDirty)
            return;

        m_bAreDepthsDirty = false;
        // The root walk assigns depths starting from DEPTH_OFFSET and returns the value stored as
        // the current depth.
        CUR_DEPTH = m_RootWindow.Internal_RefreshDepths(DEPTH_OFFSET);
    }
}
