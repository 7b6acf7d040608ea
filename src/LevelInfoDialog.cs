/*
 * Fills a level briefing dialog from the LevelData passed as the first scene argument: the level
 * name, good and bad target icons with their point values, one icon per key, and the move limits
 * for two and three stars. Start hides every symbol slot and fills slots from the level's visible
 * targets, dropping repeats of the same asset. It then recentres the icon groups according to how
 * many slots were filled. First-time users see a hint animation on the OK button. Pressing OK
 * hides the dialog and, if no tutorial exists yet, creates one through CreateIntroAnim, which also
 * registers it with the HUD.
 */
using UnityEngine;
using Engine.Systems.GUISys;
using Engine.Library.Utilities;
using Evlenex.Library.Utilities;
using Evlenex.Systems.EventHandling;
using Evlenex.Systems.SceneManagerSystem;
using Engine.Systems.LocalAssets;
using Engine.Systems.EventDispatcherSystem;

/// <summary>
/// Its fields are assigned in the inspector; Start reads the level once and configures them.
/// </summary>
public class LevelInfoDialog : GUIWindow
{
    [SerializeField]
    private GUITextField m_TxtLevelName;
    [SerializeField]
    private GUIWindow m_StarDisplayWnd;
    [SerializeField]
    private GUIWindow m_GoodWnd;
    [SerializeField]
    private GUIWindow m_BadWnd;
    [SerializeField]
    private GUITextField m_TxtNoGoodBad;

    /// <summary>
    /// One window per key icon; windows beyond the level's key count are hidden.
    /// </summary>
    [SerializeField]
    private GUIWindow[] m_KeyWnds;

    [SerializeField]
    private GUITextField m_TxtStars2Req;
    [SerializeField]
    private GUITextField m_TxtStars3Req;

    [SerializeField]
    private GUITextField m_TxtStars2ReqOrLess;
    [SerializeField]
    private GUITextField m_TxtStars3ReqOrLess;

    /// <summary>
    /// Parallel arrays: good slot i uses m_GoodSymbolWnds[i], m_GoodSymbols[i] and
    /// m_TxtGoodSymbols[i], and the bad arrays work the same way.
    /// </summary>
    [SerializeField]
    private GUIWindow[] m_GoodSymbolWnds;
    [SerializeField]
    private Sprite[] m_GoodSymbols;
    [SerializeField]
    private GUITextField[] m_TxtGoodSymbols;

    [SerializeField]
    private GUIWindow[] m_BadSymbolWnds;
    [SerializeField]
    private Sprite[] m_BadSymbols;
    [SerializeField]
    private GUITextField[] m_TxtBadSymbols;
    [SerializeField]
    private Sprite m_BadBGLarge;
    [SerializeField]
    private Sprite m_BadBGSmall;
    [SerializeField]
    private Sprite m_alphaBackground;
    [SerializeField]
    private GUIWindow m_BadSymbolWnd;
    [SerializeField]
    private Sprite m_BadSymbol;
    [SerializeField]
    private GUITextField m_TxtBadSymbol;

    [SerializeField]
    private GUIButton m_OkBtn;

    /// <summary>
    /// Set to true once CreateIntroAnim has built a tutorial.
    /// </summary>
    public bool Started = false;
    /// <summary>
    /// Static, so a tutorial created by one dialog instance is also seen by every later instance;
    /// OnReceiveEvent creates a new one only while this is null.
    /// </summary>
    public static TutorialAnimation m_tutorialAnim = null;

    private GameObject m_AnimGameObject = null;
    private Transform m_parent = null;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        EventTracker.currentState = "LevelInfo";
        Game.UserData.LevelData level = null;
        if (SceneManager.arguments != null && SceneManager.arguments.Length > 0)
        {
            level = SceneManager.arguments[0] as Game.UserData.LevelData;
        }

        // Shown one-based; for example, stage 1 level 0 reads "LEVEL 2-1".
        m_TxtLevelName.text = "LEVEL " + (level.stage.stageID + 1) + "-" + (level.LevelID + 1);

        // Every slot starts hidden; the target loop below reveals only the slots it fills.
        for (int i = 0; i < m_GoodSymbolWnds.Length; ++i)
        {
            m_GoodSymbolWnds[i].visible = false;
        }

        for (int i = 0; i < m_BadSymbolWnds.Length; ++i)
        {
            m_BadSymbolWnds[i].visible = false;
        }
        m_BadSymbolWnd.visible = false;

        // First-time users get a hint animation parented under the OK button at a fixed local
        // offset; it is destroyed when OK is pressed.
        if (Game.UserData.UserProfile.firstTimeUser)
        {
            m_AnimGameObject = Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/ButtonAnimation")
                    as GameObject) as GameObject;
            m_AnimGameObject.name = "ButtonAnimation";
            m_AnimGameObject.transform.parent = m_OkBtn.transform;
            m_AnimGameObject.transform.localPosition = new Vector3(-173.5f, 57, 4);
        }

        bool showGood = false;
        bool showBad = false;
        int currGood = 0;
        int currBad = 0;

        for (int i = 0; i < level.TargetsData.Count; ++i)
        {
            Game.UserData.TargetData target = level.TargetsData[i];

            if (target.Visible == false)
                continue;

            // A target is skipped if an earlier visible target uses the same Asset, so each asset
            // is shown once. For example, visible targets A, B, A fill two slots, not three.
            bool bAlreadyFoundData = false;
            for (int j = 0; j < i; ++j)
            {
                if (level.TargetsData[j].Visible == true && level.TargetsData[j].Asset == target.Asset)
                {
                    bAlreadyFoundData = true;
                    break;
                }
            }
            if (bAlreadyFoundData == true)
                continue;

            // Powerups and collectables share the good slots and show "+points"; obstacles fill
            // the bad slots with the bare value; other types are ignored. Once the slots run out,
            // further targets are dropped.
            switch (target.targetType)
            {
                case ItemType.Powerup:
                    {
                        if (currGood >= m_GoodSymbols.Length)
                            break;

                        m_GoodSymbols[currGood].SetTexture(
                            LocalResources.CreateAsset(string.Empty, target.Asset) as Texture);
                        m_TxtGoodSymbols[currGood].text = "+" + target.PointValue.ToString();
                        m_GoodSymbolWnds[currGood].visible = true;

                        showGood = true;
                        currGood++;

                        break;
                    }
                case ItemType.Collectable:
                    {
                        if (currGood >= m_GoodSymbols.Length)
                            break;


                        m_GoodSymbols[currGood].SetTexture(
                            LocalResources.CreateAsset(string.Empty, target.Asset) as Texture);
                        m_TxtGoodSymbols[currGood].text = "+" + target.PointValue.ToString();
                        m_GoodSymbolWnds[currGood].visible = true;

                        showGood = true;
                        currGood++;
                        break;
                    }
                case ItemType.Obstacle:
                    {
                        if (currBad >= m_BadSymbolWnds.Length)
                            break;


                        m_BadSymbols[currBad].SetTexture(
                            LocalResources.CreateAsset(string.Empty, target.Asset) as Texture);
                        m_TxtBadSymbols[currBad].text = target.PointValue.ToString();
                        m_BadSymbolWnds[currBad].visible = true;

                        showBad = true;
                        currBad++;
                        break;
                    }
            }
        }

        // Stage ID 0 gets the gear instructions and every later stage gets the patterns hint. This
        // text is visible only when neither icon group is shown.
        if (level.stage.stageID + 1 == 1)
        {
            m_TxtNoGoodBad.text = ("Tap & Turn the small gears\nto move the keys\nto the pointer").ToUpper();
        }
        else
        {
            m_TxtNoGoodBad.text = ("Look\nfor\npatterns").ToUpper();
        }

        // Two good icons are spread to x = -42 and 42; any other count keeps the inspector
        // positions.
        if (currGood == 2)
        {
            m_GoodSymbolWnds[0].x = -42;
            m_GoodSymbolWnds[1].x = 42;
        }

        // With exactly two bad icons the small background is hidden; any other count hides the
        // large one instead.
        if (currBad == 2)
        {
            m_BadSymbolWnds[0].x = -42;
            m_BadSymbolWnds[1].x = 42;
            m_BadBGSmall.alpha = 0;
        }
        else
        {
            m_BadBGLarge.alpha = 0;
        }

        m_GoodWnd.visible = showGood;
        m_BadWnd.visible = showBad;
        m_TxtNoGoodBad.visible = !showGood && !showBad;

        // When only one group is shown, it is moved to x = 0 so it sits centred.
        if (showBad == false)
            m_GoodWnd.x = 0;
        if (showGood == false)
            m_BadWnd.x = 0;



        int numKeys = level.GetItemCountForType(ItemType.Key);

        for (int i = numKeys; i < m_KeyWnds.Length; ++i)
        {
            m_KeyWnds[i].visible = false;
        }

        for (int i = 0; i < numKeys; ++i)
        {
            // Keys are spaced 36 apart and centred on -122; for example, 3 keys sit at -158, -122
            // and -86.
            m_KeyWnds[i].x = -122 + (i * 36) - (18 * (numKeys - 1));
        }

        // With four keys, the star display moves to x = 18, and the requirement texts and key
        // icons all shift 14 to the left.
        if (numKeys == 4)
        {
            m_StarDisplayWnd.x = 18;

            m_TxtStars2Req.x -= 14;
            m_TxtStars3Req.x -= 14;

            m_TxtStars2ReqOrLess.x -= 14;
            m_TxtStars3ReqOrLess.x -= 14;

            for (int i = 0; i < numKeys; ++i)
            {
                m_KeyWnds[i].x -= 14;
            }
        }

        m_TxtStars2Req.text = level.TwoStarMax.ToString();
        m_TxtStars3Req.text = level.ThreeStarMax.ToString();
    }

    /// <summary>
    /// Must be called before CreateIntroAnim so the tutorial is placed under the given transform.
    /// </summary>
    public void SetParentOfAnimation(Transform parent)
    {
        m_parent = parent;
    }

    /// <summary>
    /// Picks the tutorial prefab by platform and parents it under m_parent. It loops once per stage
    /// number (stage ID 1 gives 2 loops) and hands it to the HUD. When bReplayHand is true, the
    /// animation is created but not played.
    /// </summary>
    public void CreateIntroAnim(bool bReplayHand = false)
    {
        Vector3 offset = new Vector3(-69.5f, 69.5f, 4);
                
        GameObject o;
        if (Main.Platform == "iPhone5")
        {
            o = Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/Tutorial_iphone5")
                    as GameObject) as GameObject;
        }
        else
        {
            o = Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/Tutorial")
                    as GameObject) as GameObject;
        }

        o.name = "tut";
        o.transform.parent = m_parent;
        o.transform.localPosition = offset;

        m_tutorialAnim = o.GetComponent<TutorialAnimation>();
        m_tutorialAnim.Loops = Game.GameObjects.LargeGear.currentLevel.stage.stageID + 1;

        Started = true;
        if (bReplayHand == false)
            m_tutorialAnim.play();

        Game.UserInterface.HUD.SetTutorialAnimation(m_tutorialAnim);
    }

    public override void OnReceiveEvent(GameEvent ge)
    {
        // The base handler runs first; after it, only mouse clicks from a dispatcher named "BtnOK"
        // are acted on.
        base.OnReceiveEvent(ge);

        if (ge.type == "mouse_click")
        {
            switch (ge.dispatcher.name)
            {
                case "BtnOK":
                    {
                        if (m_AnimGameObject != null)
                        {
                            DestroyObject(m_AnimGameObject);
                            m_AnimGameObject = null;
                        }

                        visible = false;

                        EventTracker.currentState = "PlayingGame";
                        // A tutorial is created only for first-time users, and only while no
                        // tutorial exists in the shared static field.
                        if (m_tutorialAnim == null && Game.UserData.UserProfile.firstTimeUser)
                        {

                            CreateIntroAnim(false);
                        }

                        break;
                    }
            }
        }
    }
}
