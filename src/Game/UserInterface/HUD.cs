/*
 * Builds and runs the in-level heads-up display, parented to one root window centred on screen. A
 * top bar holds one key slot per Key item in the current level plus moves and points text, and a
 * side menu holds settings, level-info and help buttons. Moves and points refresh through
 * LargeGear's static onUpdateHud event, which the constructor subscribes and Release unsubscribes;
 * targetFound lights the key slots one by one in order. For a first-time user starting stage 0,
 * level 0 with no best moves, the constructor also builds a tutorial window and pauses the game.
 * Update then drives the rotation prompt and the tutorial's removal, and otherwise runs an idle
 * timer that replays the intro after 10 seconds without input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.Systems;
using Game.UserInterface.PopUps;
using Game.UserData;
using Engine.Library.Utilities;
using Engine.Library.GUIElements;
using Engine.Systems.GUISys;
using Engine.Systems.EventDispatcherSystem;
using Evlenex.Systems.EventHandling;
using Game.GameObjects;
using Game.Menus;

namespace Game.UserInterface
{
    public class HUD : GUIWindowOld
    {
        /// <summary>
        /// Receives button names from the pause menu through pauseMenuCB; it is supplied by whoever
        /// creates the HUD.
        /// </summary>
        private OnResultCB m_ResultCB;

        public delegate void OnResultCB(string btnName);

        private LevelInfoDialog m_LevelInfoWnd;
        private GUIWindowOld m_RootHudWnd;
        private TextField m_MovesTF;
        private TextField m_PointsTF;
        private List<GUIToggleButtonOld> m_Keys;
        /// <summary>
        /// Number of key slots lit so far, which is also the index of the next slot targetFound
        /// lights.
        /// </summary>
        private int m_TargetsFound;
        private GUIWindowOld m_TargetWnd;
        private GUIWindowOld m_GearWnd;

        /// <summary>
        /// Created only in the first-time tutorial branch of SetUpHUD; Update parents the rotation
        /// prompt to its container.
        /// </summary>
        private GUIWindowOld oldBessie;
        /// <summary>
        /// Static, so the idle timer state is shared past a single HUD; Release clears both values.
        /// </summary>
        public static bool m_bAnimPlayed;
        private static float m_animTime;

        /// <summary>
        /// Shared across HUD instances and set from outside through SetTutorialAnimation; while its
        /// tutorial is playing, button clicks are ignored.
        /// </summary>
        private static TutorialAnimation m_tutorial = null;

        public HUD(LevelInfoDialog infoWnd, OnResultCB levelSelectCB)
        {
            m_LevelInfoWnd = infoWnd;
            m_ResultCB = levelSelectCB;

            m_RootHudWnd = new GUIWindowOld();
            m_RootHudWnd.isDepthSorted = false;
            m_RootHudWnd.name = "RootHudWindow";
            // Places the root at screen centre, with the horizontal position scaled by
            // Main.AspectDifference, so child offsets below are measured from the centre.
            m_RootHudWnd.x = GameConstants.SCREEN_WIDTH / 2 * Main.AspectDifference;
            m_RootHudWnd.y = GameConstants.SCREEN_HEIGHT / 2;
            AddWindow(m_RootHudWnd);
            // The event is static, so this subscription keeps the HUD reachable until Release
            // removes it.
            LargeGear.onUpdateHud += OnUpdateHud;

            SetUpHUD();

        }

        public static void SetTutorialAnimation(TutorialAnimation ta)
        {
            m_tutorial = ta;
        }

        private void SetUpHUD()
        {
            CreateTopBar();
            CreateSideMenu();

            ShowDebugButtons(false);

            // The tutorial only runs for a first-time user on stage 0, level 0 whose record still
            // has BestMoves of 0.
            if (UserProfile.firstTimeUser && LargeGear.currentLevel.LevelID == 0 && LargeGear.currentLevel.stage.stageID == 0 && UserProfile.GetUserLevel(LargeGear.currentLevel).BestMoves == 0)
            {
                GUIWindowOld root = new GUIWindowOld();
                root.name = "TutorialRoot";
                AddWindow(root);
                root.x = 384;
                root.y = 512;
                root.container.gameObject.AddComponent<AspectScaler>().window = root;

                oldBessie = new GUIWindowOld();
                oldBessie.name = "OldBessie";
                root.AddWindow(oldBessie);

                oldBessie.x = -75*Main.ResOffset;
                oldBessie.y = 290*Main.ResOffset;

                if (Main.Platform == "iPhone5")
                {
                    oldBessie.scaleY *= .8541f;
                    oldBessie.scaleX *= .81f;
                }
                
                // The level info dialog plays its animation under oldBessie's container, so the
                // window must exist before this call. The game stays paused until something else
                // resumes it.
                m_LevelInfoWnd.SetParentOfAnimation(oldBessie.container);

                GameManager.Pause();
            }
        }

        /// <summary>
        /// Builds target, gear and reset buttons only when passed true; SetUpHUD passes false, so
        /// normally nothing is added. Their names are the ones onButtonClicked switches on.
        /// </summary>
        private void ShowDebugButtons(bool showButtons)
        {
            if (showButtons)
            {
                GUIButtonOld btnTargets = GUIUtil.CreateButton("targetBtn", 0, GameConstants.SCREEN_HEIGHT * .45f, "Buttons", "menu_btn", null, null, 0, -66);
                btnTargets.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);
                m_RootHudWnd.AddWindow(btnTargets);

                GUIButtonOld btnGears = GUIUtil.CreateButton("gearBtn", 0, GameConstants.SCREEN_HEIGHT * .45f, "Buttons", "menu_btn", null, null, -132, -66);
                btnGears.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);
                m_RootHudWnd.AddWindow(btnGears);

                GUIButtonOld btnReset = GUIUtil.CreateButton("ResetBtn", 236, (btnGears.y - btnTargets.height / 2), null, null, null, null, 0, 0);
                btnReset.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);

                DisplayObject spriteReset = Engine.Core.Graphics.GraphicsUtility.CreateSprite(-75, 0, 80, 30);
                spriteReset.color = Evlenex.Library.Utilities.ColorUtility.ARGBToColor(0xCCFFFFFF);
                btnReset.AddGraphic(spriteReset, true);

                TextField fieldReset = TextField.Create(GameFonts.fontDescription, -60, 7, 200, 40, false, false);
                fieldReset.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0);
                fieldReset.text = "reset";
                btnReset.AddGraphic(fieldReset, true);
                m_RootHudWnd.AddWindow(btnReset);
            }
        }

        private void CreateTopBar()
        {

            GUIWindowOld header = new GUIWindowOld();
            header.AddGraphic(Engine.Systems.LocalAssets.LocalResources.CreateTopAlignedSprite("UI", "header_BG"), true);
            // The header sprite is top-aligned and the root sits at screen centre, so moving up by
            // half the screen height puts the bar at the top edge.
            header.y -= GameConstants.SCREEN_HEIGHT / 2;
            m_RootHudWnd.AddWindow(header);

            GUIWindowOld keyRoot = new GUIWindowOld();
            header.AddWindow(keyRoot);

            // Must exist before CreateKey runs, since CreateKey adds each slot to this list.
            m_Keys = new List<GUIToggleButtonOld>();
            int keyCount = LargeGear.currentLevel.GetItemCountForType(ItemType.Key);
            for (int i = 0; i < keyCount; ++i)
            {
                keyRoot.AddWindow(CreateKey(i, 60f, keyCount));
            }

            keyRoot.x -= 225 * Main.ResOffset;
            if (Main.ResOffset != 1)
            {
                keyRoot.x += 7;
            }
            keyRoot.y += 47 * Main.ResOffset;

            m_MovesTF = TextField.Create(GameFonts.fontHUD, 15 * Main.ResOffset, 35 * Main.ResOffset, 200, 40, false, false);
            m_MovesTF.alignment=TextAlignment.Center;
            m_MovesTF.name = "m_MovesTF";
            // Text starts from LargeGear's current values; OnUpdateHud keeps it current
            // afterwards.
            m_MovesTF.text = LargeGear.moves.ToString();
            header.AddGraphic(m_MovesTF, true);

            m_PointsTF = TextField.Create(GameFonts.fontHUD, 145 * Main.ResOffset, 35 * Main.ResOffset, 200, 40, false, false);
            m_PointsTF.name = "m_PointsTF";
            m_PointsTF.alignment=TextAlignment.Left;
            m_PointsTF.text = LargeGear.points.ToString();
            header.AddGraphic(m_PointsTF, true);

        }

        private void CreateSideMenu()
        {
            // A missing CameraAspect is only logged, and the menu is built regardless.
            CameraAspect ca = Camera.main.GetComponent<CameraAspect>();
            if (ca == null)
            {
                Debug.LogError("CameraAspect missing!");
            }

            GUIWindowOld menu = new GUIWindowOld();
            menu.name = "Side";
            menu.AddGraphic(Engine.Systems.LocalAssets.LocalResources.CreateSprite("UI", "side_menu_BG"), true);
            // Half a screen width left of the centred root, scaled like the root, places the menu
            // at the left edge.
            menu.x = -GameConstants.SCREEN_WIDTH * .5f * Main.AspectDifference;
            menu.y += GameConstants.SCREEN_HEIGHT * .35f;
            m_RootHudWnd.AddWindow(menu);

            GUIButtonOld setting = GUIUtil.CreateButton("pauseBtn", 0, 60, "Buttons", "settings_BTN", null, null, 0, 0, true);
            setting.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);
            // Buttons run left to right: settings is shifted by half its width, star starts after
            // the settings width plus half its own, and help sits one width past star.
            setting.x += (setting.width / 2)*Main.ResOffset;
            menu.AddWindow(setting);

            GUIButtonOld star = GUIUtil.CreateButton("starBtn", 0, 60, "Buttons", "star_menu_BTN", null, null, 0, 0, true);
            star.x += setting.width+star.width*.5f;
            star.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);
            menu.AddWindow(star);

            GUIButtonOld help = GUIUtil.CreateButton("HelpBtn", 0, 60, "Buttons", "help_BTN", null, null, 0, 0, true);
            help.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);
            help.x=star.x+help.width;
            menu.AddWindow(help);
        }

        GUIToggleButtonOld CreateKey(int index, float halfWidth, int nKeyCount)
        {
            GUIToggleButtonOld key = GUIUtil.CreateToggleableButton("key" + index, -halfWidth + 34, 0, "TopBar", "key_shillouette", "key_collected", null, true);
            // Centres the row on 72: slots are 65 apart at ResOffset 1, so with 3 keys the first
            // sits at 72 - 65 = 7 and the slots land at 7, 72 and 137. The x passed to
            // CreateToggleableButton is overwritten here.
            key.x = 72f - (nKeyCount-1) * 32.5f; // re-align the keys as they are added
            key.x += index * 65 * Main.ResOffset;
            key.isCollidable = false;
            if (Main.ResOffset != 1)
            {
                key.x-=4.5f;
            }
            m_Keys.Add(key);

            return key;
        }

        /// <summary>
        /// Clears the counter and turns every slot off, so targetFound starts again from the first
        /// slot; the reset button calls this before LargeGear.Reset.
        /// </summary>
        void resetKeys()
        {
            m_TargetsFound = 0;
            for (int i=0; i < m_Keys.Count; i++)
            {
                m_Keys[i].isOn=false;
            }
        }

        /// <summary>
        /// Lights the next unlit slot and adds a glow to it. Calls beyond the slot count are
        /// ignored, so with 2 keys a third call does nothing.
        /// </summary>
        public void targetFound()
        {

            if (m_TargetsFound < m_Keys.Count)
            {
                m_Keys[m_TargetsFound].isOn = true;
                GlowKey(m_Keys[m_TargetsFound]);
                ++m_TargetsFound;
            }
        }

        private void OnUpdateHud()
        {
            // Update Score
            m_PointsTF.text = LargeGear.points.ToString();
            m_MovesTF.text = LargeGear.moves.ToString();
        }

        void onButtonClicked(GameEvent ge)
        {
            // Uses Unity's object truth test, which is false for a missing or destroyed component,
            // so clicks only block while a live tutorial is playing.
            if( m_tutorial && m_tutorial.tutorial.isPlaying)
            {
                return;
            }

            GUIButtonOld btn = ge.sender as GUIButtonOld;
            // Names must match the ones given to GUIUtil.CreateButton; any other name falls
            // through with no action.
            switch (btn.name)
            {
                case "ResetBtn":
                    resetKeys();
                    LargeGear.Reset();
                    break;
                case "HelpBtn":
                    if (!LargeGear.levelCompleteAnimation)
                    {
                        GUISystemOld.AddModalWindow(new HelpMenu());
                    }
                    break;
                case "starBtn":
                    
                    // Star and pause both close an open gear window first, then open their own
                    // window only when no level-complete animation is running.
                    if( m_GearWnd != null )
                    {
                        m_GearWnd.Release();
                        m_GearWnd = null;
                    }
                    if (!LargeGear.levelCompleteAnimation)
                    {
                        EventTracker.currentState = "LevelInfo";
                        m_LevelInfoWnd.visible = true;
                    }
                    break;
                case "pauseBtn":
                    if (m_GearWnd != null)
                    {
                        m_GearWnd.Release();
                        m_GearWnd = null;
                    }
                    if (!LargeGear.levelCompleteAnimation)
                    {
                        GUISystemOld.AddWindow(new PauseMenu(pauseMenuCB));
                    }
                    break;
                case "targetBtn":
                    if (m_TargetWnd != null)
                    {
                        GUISystemOld.RemoveWindow(m_TargetWnd);
                        m_TargetWnd = null;
                    }
                    m_TargetWnd = new TargetMenu();
                    GUISystemOld.AddWindow(m_TargetWnd);
                    break;
                case "gearBtn":
                    // The gear button toggles: it opens a gear menu when none is open and
                    // LargeGear has a gear window, and closes the open one otherwise.
                    if (m_GearWnd == null)
                    {
                        if (LargeGear.gearWindow != null)
                        {
                            m_GearWnd = new GearMenu();
                            GUISystemOld.AddWindow(m_GearWnd);
                        }
                    }
                    else
                    {
                        m_GearWnd.Release();
                        m_GearWnd = null;
                    }
                    break;
            }
        }

        public void pauseMenuCB(string btnName)
        {
            m_ResultCB(btnName);
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            if (m_tutorial != null)
            {
                // Once the tutorial has faded for a first-time user, the rotation prompt is
                // created under oldBessie at local (0, 366, 300) and the gear window is hidden. A
                // separate prefab is used when Main.Platform is "iPhone5".
                if (m_tutorial.bFaded && UserProfile.firstTimeUser)
                {
                    Vector3 v = new Vector3(0, 366, 300);
                    GameObject rotInstance;
                    if (Main.Platform == "iPhone5")
                    {
                        rotInstance = UnityEngine.Object.Instantiate(Engine.Systems.LocalAssets.LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/Tutorial_Rotation_iphone5") as GameObject) as GameObject;
                    }
                    else
                    {
                        rotInstance = UnityEngine.Object.Instantiate(Engine.Systems.LocalAssets.LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/Tutorial_Rotation") as GameObject) as GameObject;
                    }
                    rotInstance.transform.parent = oldBessie.container;
                    rotInstance.name = "rotate";
                    rotInstance.transform.localPosition = v;
                    TutorialRotation ta = rotInstance.GetComponent<TutorialRotation>();
                    ta.LevelInfoWnd = m_LevelInfoWnd;
                    LargeGear.gearWindow.visible = false;
                }

                // When the level info has started and the tutorial animation has finished, the
                // tutorial is stopped and its object destroyed.
                if (m_LevelInfoWnd.Started && !m_tutorial.tutorial.isPlaying && UserProfile.firstTimeUser)
                {
                    Debug.Log("Play gear animation");
                    m_tutorial.stop();
                    UnityEngine.Object.Destroy(m_tutorial.gameObject);
                }

            }
            else
            {
                if (m_bAnimPlayed)
                {
                    // Any held or new left-mouse press restarts the idle count, so the hint
                    // replays only after 10 seconds untouched and before any key is found; at 60
                    // frames per second that is about 600 frames.
                    if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
                    {
                        m_animTime = 0;
                    }

                    m_animTime += dt;
                    if (m_animTime > 10f && m_TargetsFound == 0)
                    {
                        m_animTime = 0;
                        m_LevelInfoWnd.CreateIntroAnim(true);

                        m_tutorial.playHandAnim();
                    }
                }
            }
        }

        public override void Release()
        {
            // Clears the static idle state so the next HUD starts fresh, and removes the static
            // event handler so LargeGear no longer updates text on this released HUD.
            m_bAnimPlayed = false;
            m_animTime = 0;
            if (m_GearWnd != null)
            {
                m_GearWnd.Release();
                m_GearWnd = null;
            }
            LargeGear.onUpdateHud -= OnUpdateHud;
            base.Release();
        }

        private void GlowKey(GUIToggleButtonOld key)
        {
            // Overlays a second key_collected sprite on the slot at half size scaled by ResOffset,
            // centred by offsetting half its size, and draws it with an alpha-blended particle
            // shader at half grey and half alpha.
            DisplayObjectGlow key2 = Engine.Core.Graphics.GraphicsUtility.CreateSprite(typeof(DisplayObjectGlow)) as DisplayObjectGlow;
            key2.setTexture(Engine.Systems.LocalAssets.LocalResources.CreateAsset("TopBar", "key_collected") as Texture);
            key.AddGraphic(key2, false);
            key2.setTextureSize(key2.width / 2 * Main.ResOffset, key2.height / 2 * Main.ResOffset);
            key2.setTextureOffset(-key2.width / 2, -key2.height / 2);
            key2.setShader("Particles/Alpha Blended");
            key2.x = key2.y = 0;
            key2.color = new Color(0.5f, 0.5f, 0.5f, .5f);
            key2.owner = key;
        }
    }
}
