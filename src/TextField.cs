/*
 * Wraps a Unity TextMesh in a DisplayObject so text is laid out in a box given by its top-left
 * corner, width and height. Create builds the GameObject, Initialize attaches the mesh and
 * renderer, then SetTextFormat applies the font, an order needed because SetTextFormat
 * dereferences both. Setting text or a format runs RefreshText; for word-wrapped multiline fields
 * it wraps to the box width and calls ResizeText, which shrinks characterSize until the bounds fit
 * and rewraps. Position setters store the box corner, RefreshTextPos turns it into the anchor
 * point, and RefreshPos keeps background and border quads aligned.
 */
using System;
using UnityEngine;
using Engine.Core;
using Engine.Core.Graphics;

/// <summary>
/// Create a textfield, whether dynamic or input (mobile keyboard).
/// </summary>
public class TextField : DisplayObject
{
    public const int TYPE_DYNAMIC = 0;
    public const int TYPE_INPUT = 1;

    /// <summary>
    /// hitTestPoint modes: HIT_TYPE_BOX tests the layout box, HIT_TYPE_TEXT the rendered text
    /// bounds, and HIT_TYPE_NONE or any other value never hits.
    /// </summary>
    public const int HIT_TYPE_NONE = 0;
    public const int HIT_TYPE_TEXT = 1;
    public const int HIT_TYPE_BOX = 2;

    private TextMesh m_TextMesh = null;
    private MeshRenderer m_TextRenderer = null;
    private GameObject m_Background = null;
    /// <summary>
    /// Four edge quads created and destroyed together: top, left, bottom and right, in the order
    /// RefreshPos places them.
    /// </summary>
    private GameObject[] m_Border = new GameObject[4];
    private bool m_bHasFocus = false;
    private int m_nFieldType;
    private int m_nHitType;

    private string m_szText = string.Empty;
    private TextFormat m_TextFormat = null;
    private float m_fFieldWidth = 0.0f;
    private float m_fFieldHeight = 0.0f;
    /// <summary>
    /// Top-left corner of the layout box as set through x and y; the base m_vPosition holds the
    /// anchor point derived from it.
    /// </summary>
    private Vector3 m_vFieldPosition = Vector3.zero;

    private bool m_bMultiline = false;
    private bool m_bWordWrap = false;

    private int m_nMaxCharacters = 9000;

    public TextField() { }

    /// <summary>
    /// Every shader getter returns the text shader, or its masked variant, so tinted and untinted
    /// text share a shader.
    /// </summary>
    protected override string GetBasicShader()
    {
        return "GUI/3D Text Shader";
    }

    protected override string GetColorShader()
    {
        return "GUI/3D Text Shader";
    }

    protected override string GetBasicMaskedShader()
    {
        return "GUI/3D Text Shader Masked";
    }

    protected override string GetColorMaskedShader()
    {
        return "GUI/3D Text Shader Masked";
    }   

    #region Public Accessors

    public bool hasFocus { get { return m_bHasFocus; }
        set
        {
            m_bHasFocus = value;
            SetFocus( value );
        }
    }

    public TextFormat textFormat
    {
        get { return m_TextFormat; }
        set { SetTextFormat(value); }
    }

    public TextAnchor anchor
    {
        get { return m_TextFormat.anchor; }
        set { SetAnchor(value); }
    }

    public TextAlignment alignment
    {
        get { return m_TextFormat.alignment; }
        set
        {
            m_TextFormat.alignment = value;
            // Updates the stored format and the mesh without recomputing position, since the
            // anchor point does not depend on alignment.
            m_TextMesh.alignment = value;
        }
    }

    public string text
    {
        get { return m_szText; }
        set
        {
            // Every assignment re-runs wrapping and shrinking from pass 0, so characterSize only
            // goes down until a format or colour is set again.
            m_szText = value;
            RefreshText(0);
        }
    }

    public float width
    {
        get { return m_fFieldWidth;}
        set
        {
            m_fFieldWidth = value;
            RefreshTextPos();
        }
    }

    public float height
    {
        get { return m_fFieldHeight; }

        set
        {
            m_fFieldHeight = value;
            RefreshTextPos();
        }
    }

    public int type
    {
        get { return m_nFieldType; }
        set { m_nFieldType = value; }
    }

    public int hitType
    {
        get { return m_nHitType; }
        set { m_nHitType = value; }
    }

    public float textHeight
    {
        // Read from the renderer's world bounds, so it reflects the current characterSize and any
        // wrapped lines.
        get { return m_TextRenderer.bounds.size.y; }
    }

    /// <summary>
    /// Hides the base x and y: these read and write the box corner, not the anchor point the mesh
    /// is drawn from.
    /// </summary>
    public new float x
    {
        get { return m_vFieldPosition.x; }
        set { SetPositionX(value); }
    }

    public new float y
    {
        get { return m_vFieldPosition.y; }
        set { SetPositionY(value); }
    }

    public Color textColor
    {
        get { return m_TextFormat.color; }
        // Reapplying the whole format also resets characterSize to 12 plus sizeOffset and re-runs
        // wrapping.
        set
        {
            m_TextFormat.color = value;
            SetTextFormat(m_TextFormat);
        }
    }

    public int maxCharacters
    {
        get { return m_nMaxCharacters; }
        set { m_nMaxCharacters = value; }
    }

    public bool background
    {
        get { return m_Background != null; }
        set { SetBackground(value); }
    }

    public bool border
    {
        // Borders are created and destroyed as a set, so the first slot stands for all four.
        get { return m_Border[0] != null; }
        set { SetBorder(value); }
    }

    #endregion

    /// <summary>
    /// The format is set before x and y because RefreshTextPos reads m_TextFormat.anchor, and the
    /// size fields are written before positioning so the anchor offset uses the final box; the
    /// width and height setters then refresh the position again.
    /// </summary>
    public static TextField Create(TextFormat format, float fX, float fY, float fWidth, float fHeight, bool bMultiline = false, bool bWordWrap = false)
    {
        // Create and initialize new textfield
        GameObject go = new GameObject("TextField");
        TextField tfield = (TextField)go.AddComponent(typeof(TextField));

        tfield.Initialize();
        tfield.SetTextFormat(format);

        tfield.m_fFieldWidth = fWidth;
        tfield.m_fFieldHeight = fHeight;
        tfield.m_bMultiline = bMultiline;
        tfield.m_bWordWrap = bWordWrap;

        tfield.x = fX;
        tfield.y = fY;

        tfield.width = fWidth;
        tfield.height = fHeight;

        return tfield;
    }

    internal void SetTextFormat(TextFormat format)
    {
        m_TextFormat = format;

        m_TextMesh.font = format.font;
        // Base size is 12 plus sizeOffset, so sizeOffset -2 gives 10; ResizeText can only lower it
        // from there.
        m_TextMesh.characterSize = 12.0f + format.sizeOffset;

        m_TextMesh.anchor = format.anchor;
        m_TextMesh.alignment = format.alignment;

        // Apply font material
        m_TextRenderer.material = m_TextMesh.font.material;
        m_TextRenderer.material.shader = Shader.Find("GUI/3D Text Shader");
        color = format.color;
        // The text is wrapped and shrunk again from the new base size.
        RefreshText(0);
    }

    internal void Initialize()
    {
        m_TextMesh = (TextMesh)gameObject.AddComponent(typeof(TextMesh));
        // The renderer fetched here also becomes the base m_Renderer, so measurement and base
        // rendering share it.
        m_TextRenderer = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));

        m_TextMesh.lineSpacing = 1.0f;

        m_Renderer = m_TextRenderer;
    }

    public override void release()
    {
        base.release();

        // The background and border quads are separate GameObjects parented beside the text, so
        // they are destroyed explicitly.
        background = false;
        border = false;
    }

    public override bool hitTestPoint(Vector2 pt)
    {
        switch (m_nHitType)
        {
            case HIT_TYPE_BOX:
            {
                // With the corner at (10, 100), width 50 and height 20, points with x from 10 to
                // 60 and y from 80 to 100 hit.
                Vector3 rect_pos = m_vFieldPosition;

                // Check whether we have a parent, if so, consider scrolling
                if (transform.parent != null)
                {
                    // With a parent, the corner is converted from the parent's local space to
                    // world space, so moved or scrolled parents are accounted for.
                    rect_pos = transform.parent.TransformPoint(m_vFieldPosition);
                }

                return (   ( pt.x >= rect_pos.x )
                        && ( pt.x <= rect_pos.x + m_fFieldWidth )
                        && ( pt.y <= rect_pos.y )
                        && ( pt.y >= rect_pos.y - m_fFieldHeight ));  
            }
            case HIT_TYPE_TEXT:
            {
                if (GetRenderer() == null)
                {
                    return false;
                }

                Bounds bounds = m_Renderer.bounds;
                return bounds.Contains(new Vector3(pt.x, pt.y, m_Renderer.bounds.center.z));
            }
            default:
                return false;
        }
    }

    #region Private Methods

    private void ResizeText(int nPasses)
    {
        bool bReWrap = false;
        int nLocalPasses = 0;
        // Drops characterSize by one while either rendered dimension exceeds the box; after 41
        // decrements it returns without rewrapping.
        while ((m_TextRenderer.bounds.size.x > m_fFieldWidth || m_TextRenderer.bounds.size.y > m_fFieldHeight))
        {
            Debug.LogWarning("TextField::ResizeText() - Warning: Text was resized! Broken bounds calculation may cause over-shrinkage!");
            
            m_TextMesh.characterSize--;
            bReWrap = true;
            nLocalPasses++;

            if (nLocalPasses > 40)
            {
                Debug.LogWarning("TextField::ResizeText() - Warning: Maximum Resize passes reached!");
                return;
            }
        }

        // Shrinking changes word widths, so the text is rewrapped at the new size, passing the
        // count on so the recursion stops after ten wrap passes.
        if (bReWrap)
        {
            RefreshText(nPasses);
        }
    }

    private void RefreshText(int nPasses)
    {
        // Single-line mode strips newlines and multiline without wrap keeps text as is; only
        // word-wrapped multiline text goes on to shrink to fit.
        if (!m_bMultiline)
        {
            m_TextMesh.text = m_szText.Replace("\n", string.Empty);
        }
        else if (!m_bWordWrap)
        {
            m_TextMesh.text = m_szText;
        }
        else
        {
            // ======== Word wrapping ========

            string[] aWords = m_szText.Split(' ');
            string szWrapBuffer = string.Empty;
            string szTextBuffer = string.Empty;

            // Splitting on spaces yields at least one element, so empty text becomes one empty
            // word.
            if (aWords.Length > 0)
            {
                szTextBuffer = aWords[0];
                szWrapBuffer = szTextBuffer;
                m_TextMesh.text = szTextBuffer;
            }

            // Go through words
            for (int i = 1; i < aWords.Length; ++i)
            {
                string szCurWord = aWords[i];

                // Append word
                szTextBuffer = szTextBuffer + " " + szCurWord;
                m_TextMesh.text = szTextBuffer;

                // Check if word exceeds width
                if (m_TextRenderer.bounds.size.x > m_fFieldWidth)
                {
                    // Wrap
                    szTextBuffer = szWrapBuffer + "\n" + szCurWord;
                    // With "aa bb" fitting and "aa bb cc" too wide, the text becomes "aa bb\ncc";
                    // later widths are taken from the whole mesh, and a single word wider than the
                    // box still stays unbroken on its own line.
                    m_TextMesh.text = szTextBuffer;
                }

                // Update wrap buffer
                szWrapBuffer = szTextBuffer;
            }         

            // Each wrap counts as a pass; at the tenth the text stays as last wrapped and only a
            // warning is logged.
            ++nPasses;
            if (nPasses < 10)
            {
                ResizeText(nPasses);
            }
            else
            {
                Debug.LogWarning("TextField::RefreshText() - Warning: Maximum wrap passes reached!");
            }                
            
        }
    }

    private void SetPositionX(float fX)
    {
        m_vFieldPosition.x = fX;
        RefreshTextPos();
    }

    private void SetPositionY(float fY)
    {
        m_vFieldPosition.y = fY;
        RefreshTextPos();
    }

    private void SetAnchor(TextAnchor anch)
    {
        m_TextFormat.anchor = anch;
        m_TextMesh.anchor = anch;
        RefreshTextPos();
    }

    /// <summary>
    /// Center adds half the width to x and Right the full width; Middle adds half the height to y
    /// and Lower the full height. A 100 by 40 box at (0, 0) with MiddleCenter anchors at (50, 20).
    /// </summary>
    private void RefreshTextPos()
    {
        // Refresh field position
        switch (m_TextFormat.anchor)
        {
            case TextAnchor.UpperCenter:
            {
                m_vPosition.x = m_vFieldPosition.x + (width / 2.0f);
                m_vPosition.y = m_vFieldPosition.y;    
            } 
            break;

            case TextAnchor.MiddleCenter:
            {
                m_vPosition.x = m_vFieldPosition.x + (width / 2.0f);
                m_vPosition.y = m_vFieldPosition.y + (height / 2.0f);
            }
            break;

            case TextAnchor.LowerCenter:
            {
                m_vPosition.x = m_vFieldPosition.x + (width / 2.0f);
                m_vPosition.y = m_vFieldPosition.y + height;
            }
            break;

            case TextAnchor.UpperRight:
            {
                m_vPosition.x = m_vFieldPosition.x + width;
                m_vPosition.y = m_vFieldPosition.y;
            }
            break;

            case TextAnchor.MiddleRight:
            {
                m_vPosition.x = m_vFieldPosition.x + width;
                m_vPosition.y = m_vFieldPosition.y + (height / 2.0f);
            }
            break;

            case TextAnchor.LowerRight:
            {
                m_vPosition.x = m_vFieldPosition.x + width;
                m_vPosition.y = m_vFieldPosition.y + height;
            }
            break;

            case TextAnchor.UpperLeft:
            {
                m_vPosition.x = m_vFieldPosition.x;
                m_vPosition.y = m_vFieldPosition.y;
            }
            break;

            case TextAnchor.MiddleLeft:
            {
                m_vPosition.x = m_vFieldPosition.x;
                m_vPosition.y = m_vFieldPosition.y + (height / 2.0f);
            }
            break;

            case TextAnchor.LowerLeft:
            {
                m_vPosition.x = m_vFieldPosition.x;
                m_vPosition.y = m_vFieldPosition.y + height;
            } 
            break;
        }

        RefreshPos();
    }

    protected override void RefreshPos()
    {
        base.RefreshPos();

        if (m_Background != null)
        {
            // Quads are reparented to the text's current parent on each refresh, with y negated
            // for local space and z offset from the text by 0.02 for the background and 0.01 for
            // borders.
            m_Background.transform.parent = this.transform.parent;
            m_Background.transform.localPosition = new Vector3(m_vFieldPosition.x, -m_vFieldPosition.y, this.transform.localPosition.z + 0.02f);
            m_Background.transform.localScale = new Vector3(width, height, 1.0f);   
        }

        if (m_Border[0] != null)
        {
            // Set border parents
            m_Border[0].transform.parent = this.transform.parent;
            m_Border[1].transform.parent = this.transform.parent;
            m_Border[2].transform.parent = this.transform.parent;
            m_Border[3].transform.parent = this.transform.parent;

            // Set border local positions
            m_Border[0].transform.localPosition = new Vector3(m_vFieldPosition.x, -m_vFieldPosition.y, this.transform.localPosition.z + 0.01f);
            m_Border[1].transform.localPosition = new Vector3(m_vFieldPosition.x, -m_vFieldPosition.y, this.transform.localPosition.z + 0.01f);
            // Bottom and right edges are shifted by the box height and width; each edge is scaled
            // to one unit thick across its short side.
            m_Border[2].transform.localPosition = new Vector3(m_vFieldPosition.x, -(m_vFieldPosition.y + height), this.transform.localPosition.z + 0.01f);
            m_Border[3].transform.localPosition = new Vector3(m_vFieldPosition.x + width, -m_vFieldPosition.y, this.transform.localPosition.z + 0.01f);

            // Set border scales
            m_Border[0].transform.localScale = new Vector3(width, 1.0f, 1.0f);
            m_Border[1].transform.localScale = new Vector3(1.0f, height, 1.0f);
            m_Border[2].transform.localScale = new Vector3(width, 1.0f, 1.0f);
            m_Border[3].transform.localScale = new Vector3(1.0f, height, 1.0f);
        }
    }

    private void SetBackground(bool bVisible)
    {
        if (bVisible)
        {
            // Repeated true calls do nothing while a background exists; false destroys it and
            // clears the field.
            if (m_Background != null)
                return;

            m_Background = GraphicsUtility.CreateQuad();
            m_Background.renderer.material.color = new Color(1, 1, 1, 1);

            RefreshPos();
        }
        else
        {
            if (m_Background != null)
            {
                UnityEngine.Object.Destroy(m_Background);
                m_Background = null;
            }
        }
    }

    private void SetBorder(bool bVisible)
    {
        if (bVisible)
        {
            if (m_Border[0] != null)
                return;

            for (int i = 0; i < m_Border.Length; i++)
            {
                m_Border[i] = GraphicsUtility.CreateQuad();
                // Borders use the base class's colour shader, not this class's text shader
                // override, and are drawn black.
                m_Border[i].renderer.material.shader = Shader.Find(base.GetColorShader());
                m_Border[i].renderer.material.color = new Color(0, 0, 0, 1);
            }

            RefreshPos();
        }
        else
        {
            for (int i = 0; i < m_Border.Length; i++)
            {
                if (m_Border[i] != null)
                {
                    UnityEngine.Object.Destroy(m_Border[i]);
                    m_Border[i] = null;
                }
            }
        }
    }

    private void SetFocus(bool bHasFocus)
    {
        // Only focusing an input field does anything here, and that only logs an error.
        if (bHasFocus == true && m_nFieldType == TYPE_INPUT)
        {
            Debug.LogError("Input Textfield not implemented for PC/Mac standalone applications!");
        }
    }

    #endregion
}
