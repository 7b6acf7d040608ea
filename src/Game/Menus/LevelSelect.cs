/*
 * Builds four modal menu windows: a per-stage level grid, an in-game pause menu, a prompt to reset
 * progress, and a confirmation of that reset. Each constructor lays out sprites, text fields and
 * buttons, sets EventTracker.currentState, and wires its clickable buttons to a private
 * onButtonClicked handler. LevelSelect and PauseMenu report the clicked button's name through a
 * delegate supplied by the caller and leave navigation to the caller. The two reset windows handle
 * their own buttons: ResetGameMenu leads on to ResetConfirmation or SettingsMenu, and both windows
 * release themselves. PauseMenu pauses GameManager when it is built and resumes it after a button
 * is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.UserInterface;
using Engine.Systems.GUISys;
using Game.Systems;
using Game.UserData;
using Evlenex.Library.Utilities;
using Evlenex.Systems.EventHandling;
using Evlenex.Systems.SceneManagerSystem;
using Engine.Systems.LocalAssets;
using Engine.Library.Utilities;
using Engine.Systems.EventDispatcherSystem;
using Engine.Core.Graphics;

namespace Game.Menus
{
    /// <summary>
    /// Shows one stage's levels as a grid of buttons, five per row, plus a back button. A click
    /// passes the button's name and its LevelData to the callback given to the constructor; for
    /// Back the LevelData is null.
    /// </summary>
    public class LevelSelect : GUIWindowOld
    {
        /// <summary>
        /// Receives the clicked button's name ("LevelBtn" or "Back") and the level attached to it,
        /// which is null when Back was pressed.
        /// </summary>
        public delegate void OnResultCB(string btnName, LevelData level);
        private OnResultCB m_ResultCB;

        /// <summary>
        /// Holds the level buttons in creation order, followed by the back button.
        /// </summary>
        private List<GUIButtonOld> m_buttons;
		
        private StageData m_Stage;

        /// <summary>
        /// Centres the menu on screen and builds its children in this order: background, stage
        /// title, points window, level grid, shadow and back button.
        /// </summary>
        public LevelSelect(StageData stage, OnResultCB resultCB)
            : base()
        {
            Debug.Log("Level Select ");
            EventTracker.currentState = "LevelSelect";
            m_ResultCB = resultCB;
            m_Stage = stage;
            container.gameObject.AddComponent<AspectScaler>().window = this;

            // CreateLevelWindow gives each level window a negative half-screen offset, which
            // counters this centring.
            this.x = GameConstants.SCREEN_WIDTH / 2;
            this.y = GameConstants.SCREEN_HEIGHT / 2;

            m_buttons = new List<GUIButtonOld>();

            GUIWindowOld bg = new GUIWindowOld();
            bg.isDepthSorted = false;
            DisplayObject bgGraphic = LocalResources.CreateCenteredSprite("MainMenu", "Main_Menu_BG");
            bgGraphic.color = ColorUtility.RGBToColor(0x707070);
            bg.AddGraphic(bgGraphic, true);
            AddWindow(bg);

            // Moves the sprite's centring offset onto the bg window and zeroes the sprite. The
            // window then sits where the sprite was, and the AspectScaler added next acts on that
            // window position.
            bg.x = bgGraphic.x;
            bg.y = bgGraphic.y;
            bgGraphic.x = 0;
            bgGraphic.y = 0;

            bg.container.gameObject.AddComponent<AspectScaler>().Initialize(bg, true);

            // The title asset name is built from the stage ID; for example, stage 2 loads
            // "stageName_2".
            DisplayObject stageTitle = LocalResources.CreateCenteredSprite("StageSelect", "stageName_" + stage.stageID);
            stageTitle.x = -194f * Main.ResOffset;
            stageTitle.y = -425f;
            stageTitle.name = "bgbg";
            this.AddGraphic(stageTitle,true);

            // CreateTotalPointsWnd returns, through totalPointsY, the vertical position that the
            // back button reuses below, so this call has to come before the back button is
            // created.
            float totalPointsY;
            GUIUtil.CreateTotalPointsWnd(this, UserProfile.TotalStarsAchieved().ToString(), out totalPointsY);

            // The first level is never locked; each later level stays locked until the profile
            // marks it Seen. For example, with three levels where only index 1 is Seen, indices 0
            // and 1 are open and index 2 is locked.
            for (int i = 0; i < stage.levelData.Length; ++i)
            {
                bool bLocked = false;
                if (i != 0)
                {
                    UserLevelData level = UserProfile.GetUserLevel(stage.levelData[i]);
                    bLocked = !level.Seen;
                }
                CreateLevelWindow(stage.levelData[i],i, bLocked);
            }

            GUIWindowOld shadowWindow = new GUIWindowOld();
            shadowWindow.AddGraphic(LocalResources.CreateCenteredSprite("LevelSelect", "shadow"), false);
            shadowWindow.name = "shadow ";
            shadowWindow.y += 410*Main.ResOffset;
            AddWindow(shadowWindow);
            // ---BACK BTN

            GUIButtonOld backBtn = GUIUtil.CreateButton("Back", -GameConstants.SCREEN_WIDTH*0.5f*Main.AspectDifference, totalPointsY, 
                "Buttons", "backbutton", null, null, 0, 0, false);
            backBtn.soundAsset = "Blip06";
            // The x position comes from the screen width and AspectDifference and is then scaled
            // by ResOffset; y is left unscaled.
            backBtn.x *= Main.ResOffset;
            // The userData value -1 is not a LevelData, so the "as LevelData" cast in
            // onButtonClicked yields null and the callback receives ("Back", null).
            backBtn.userData = -1;
            backBtn.addEventListener("mouse_click", onButtonClicked);
            AddWindow(backBtn);
            m_buttons.Add(backBtn);
        }

        /// <summary>
        /// Read-only access to the stage passed to the constructor.
        /// </summary>
        public StageData stage
        {
            get
            {
                return m_Stage;
            }
        }

        /// <summary>
        /// Adds one level button inside its own child window, placed by index with five buttons per
        /// row. For example, index 7 with ResOffset 1 gives x = 50 + button width + (7 % 5) * 115 =
        /// width + 280 and y = 325 + (7 / 5) * 125 = 450. Unlocked buttons get a click listener, a
        /// number and a star sprite; locked ones get only a lock icon and a different sound.
        /// </summary>
        private void CreateLevelWindow(LevelData levelData,int index, bool bLocked)
        {
            Color textColor = ColorUtility.RGBToColor(0xfec30b);
            // Stage IDs 0 to 2 each pick a number colour. Any other ID keeps the default set
            // above, which is the same value as stage 1.
            switch (levelData.stage.stageID)
            {
                case 0:
                    textColor = ColorUtility.RGBToColor(0x9bda28);
                    break;
                case 1:
                    textColor = ColorUtility.RGBToColor(0xfec30b);
                    break;
                case 2:
                    textColor = ColorUtility.RGBToColor(0xb145be);
                break;
            }
            GUIWindowOld levelWindow = new GUIWindowOld();
            levelWindow.isDepthSorted = false;
            // This negative half-screen offset counters the centring applied to the menu in the
            // constructor.
            levelWindow.x = -GameConstants.SCREEN_WIDTH / 2;
            levelWindow.y = -GameConstants.SCREEN_HEIGHT / 2;

            float xMod,xStep,yStep;
            xMod = 50;
            xStep = 115;
            yStep = 125;

            // Any ResOffset other than 1 switches to a larger left margin and smaller row and
            // column steps.
            if (Main.ResOffset != 1)
            {
                xMod = 90;
                xStep = 100;
                yStep = 100;
            }

            // The y passed here is overwritten just below, where both x and y are set from the
            // grid formula.
            GUIButtonOld levelBtn = GUIUtil.CreateButton("LevelBtn", 0, 100 * (index + 1), "Buttons", "levelbase", null, null, 0, 0, true);
            levelBtn.isDepthSorted = false;
            levelBtn.userData = levelData;
            levelBtn.x = xMod + (levelBtn.width + ((index % 5) * xStep));
            levelBtn.y = 325f + ((index / 5) * yStep);
            levelWindow.AddWindow(levelBtn);

            m_buttons.Add(levelBtn);

            // First-time users get a looping glow on the first level's button only.
            if (UserProfile.firstTimeUser && index == 0)
            {
                DisplayObjectGlow g = GraphicsUtility.CreateSprite(typeof(DisplayObjectGlow)) as DisplayObjectGlow;
                g.name = "glow";

                g.loop = true;
                g.setTexture(LocalResources.CreateAsset("Buttons", "levelbase") as Texture);
                levelBtn.AddGraphic(g, true);
                // The texture is sized at half the sprite's width and height times ResOffset. It
                // is then offset by minus half of the width and height, which are read after the
                // resize.
                g.setTextureSize(g.width/2 * Main.ResOffset, g.height/2 * Main.ResOffset);
                g.setTextureOffset(-g.width/2, -g.height/2);
                g.setShader("Particles/Alpha Blended");

                g.x = 0;
                g.y = 0;
                g.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                g.owner = levelBtn;
            }

            // Locked buttons get no click listener, so they play their own sound asset but never
            // reach onButtonClicked.
            if (bLocked)
            {
                levelBtn.soundAsset = "Blip05";
                DisplayObject lockIcon = LocalResources.CreateCenteredSprite(string.Empty, "levelbase_locked");
                levelBtn.AddGraphic(lockIcon, true);
            }
            else
            {
                levelBtn.addEventListener("mouse_click", onButtonClicked);
                levelBtn.soundAsset = "Blip08";
                
                // The shadow and the coloured number share size and position and show the same
                // one-based number; for example, LevelID 4 shows "5". The shadow is added first.
                TextField numberShadow = TextField.Create(GameFonts.fontLevelSelectShadow,
                    0,0,150f,150f,false,false);
                numberShadow.x -= (numberShadow.width / 2);
                numberShadow.y = -118f ;
                numberShadow.name = "numberShadow";
                numberShadow.text = (levelData.LevelID + 1).ToString(); 
                levelBtn.AddGraphic(numberShadow, true);

                TextField number = TextField.Create(GameFonts.fontLevelSelect,
                    0, 0, 150f, 150f, false, false);
                number.x -= (number.width / 2)  ;
                number.y = -118f ;
                number.color = textColor;

                number.name = "levelnum";
                number.text = (levelData.LevelID + 1).ToString(); 
                levelBtn.AddGraphic(number, true);

                // The star sprite is chosen by the saved StarProgress; for example, a progress of
                // 2 loads "stars_2".
                DisplayObject stars = LocalResources.CreateCenteredSprite(string.Empty,
                                                                        "stars_" + UserProfile.GetUserLevel(levelData
                                                                        ).StarProgress.ToString());
                stars.y += 16;
                
                levelBtn.AddGraphic(stars, true);


            }



            AddWindow(levelWindow);
        }

        // ButtonClicked -- Default callback for a Button Click
        private void onButtonClicked(GameEvent ge)
        {
            // Shared by the level buttons and Back. It forwards the button's name and its userData
            // cast to LevelData, which is null for the back button's -1.
            GUIButtonOld btn = ge.sender as GUIButtonOld;
            m_ResultCB(btn.name, btn.userData as LevelData);
        }
				
    }


    // Pause Menu
    public class PauseMenu : GUIWindowOld
    {
        /// <summary>
        /// Receives the clicked button's name: "continueBtn", "Restart", "LevelSelect" or
        /// "SkipLevel".
        /// </summary>
        public delegate void OnResultCB(string btnName);
        private OnResultCB m_ResultCB;

        /// <summary>
        /// Dims the screen and shows the level number, saved score and best moves for
        /// LargeGear.currentLevel, with continue, restart, level-select and skip buttons.
        /// </summary>
        public PauseMenu(OnResultCB pauseMenuCB)
            : base()
        {
            Debug.Log("Pause Menu");
            EventTracker.currentState = "PauseMenu";
            m_ResultCB = pauseMenuCB;
       
            // A missing CameraAspect is only logged, and construction carries on.
            CameraAspect ca = Camera.main.GetComponent<CameraAspect>();
            if (ca == null)
            {
                Debug.LogError("CameraAspect missing!");
            }

            // Builds a half-transparent overlay whose width is scaled by AspectDifference. The
            // sprite is created around a negative offset of half its size and then moved by that
            // same half size.
            DisplayObject bg = GraphicsUtility.CreateSprite(
                -384*Main.AspectDifference,-512,768*Main.AspectDifference,1024);
            bg.x = 384 * Main.AspectDifference;
            bg.y = 512;
            bg.color = ColorUtility.RGBToColor(0x000000);
            bg.alpha = 0.5f;
            AddGraphic(bg, true);

            GUIWindowOld contentWnd = GUIUtil.CreateBackground(17, -60f, -62f);
            contentWnd.container.gameObject.AddComponent<AspectScaler>().window = contentWnd;
            contentWnd.x = GameConstants.SCREEN_WIDTH / 2;
            contentWnd.y = GameConstants.SCREEN_HEIGHT * 0.4f ;

            AddWindow(contentWnd);

            TextField levelLbl = TextField.Create(GameFonts.fontPauseText, -100f, -130f*Main.ResOffset, 100f, 50f, false, false);
            levelLbl.color = ColorUtility.RGBToColor(0xEDF0DD);
            levelLbl.anchor = TextAnchor.MiddleLeft;


            levelLbl.alignment = TextAlignment.Left;
            levelLbl.x -= (levelLbl.width / 2) ;
            // Stage and level IDs are shown one-based; for example, stage 0 level 2 reads "LEVEL
            // 1-3".
            levelLbl.text = "LEVEL " + (Game.GameObjects.LargeGear.currentLevel.stage.stageID + 1) + "-" + (Game.GameObjects.LargeGear.currentLevel.LevelID + 1);
            contentWnd.AddGraphic(levelLbl, true);

            DisplayObject scoreAndMoves = LocalResources.CreateCenteredSprite("Settings", "settings_score_moves");
            scoreAndMoves.y = -41 * Main.ResOffset;
            contentWnd.AddGraphic(scoreAndMoves, true);

            TextField scoreLbl = TextField.Create(GameFonts.fontPauseText, -160f, 18*Main.ResOffset, 176f, 50f, false, false);
            // Score and moves come from the profile's saved Points and BestMoves for the current
            // level.
            scoreLbl.text = (UserProfile.GetUserLevel(Game.GameObjects.LargeGear.currentLevel).Points).ToString();
            contentWnd.AddGraphic(scoreLbl, true);

            TextField movesLbl = TextField.Create(GameFonts.fontPauseText, 38f,  18*Main.ResOffset, 126f, 50f, false, false);
            movesLbl.text = (UserProfile.GetUserLevel(Game.GameObjects.LargeGear.currentLevel).BestMoves).ToString();
            contentWnd.AddGraphic(movesLbl, true);

            // BTNS
            GUIButtonOld continueBtn = GUIUtil.CreateButton("continueBtn", 0f, 195*Main.ResOffset, "Buttons", "btn_large", null, null, -100, -50, true);
            continueBtn.addEventListener("mouse_click", onButtonClicked);
            DisplayObject continueGraphic = LocalResources.CreateCenteredSprite(string.Empty, "settings_continuetext");
            continueGraphic.y -= 9*Main.ResOffset;
            continueBtn.AddGraphic(continueGraphic, true);
            contentWnd.AddWindow(continueBtn);

            GUIButtonOld replayBtn = GUIUtil.CreateButton("Restart", -121f*Main.ResOffset, 310*Main.ResOffset, "Buttons", "btn_replay", null, null, -100, -50, true);
            replayBtn.addEventListener("mouse_click", onButtonClicked);
            contentWnd.AddWindow(replayBtn);

            GUIButtonOld levelSelectBtn = GUIUtil.CreateButton("LevelSelect", 0f*Main.ResOffset, 310*Main.ResOffset, "Buttons", "btn_exit", null, null, -100, -50, true);
            levelSelectBtn.addEventListener("mouse_click", onButtonClicked);
            contentWnd.AddWindow(levelSelectBtn);

            GUIButtonOld skipLevelBtn = GUIUtil.CreateButton("SkipLevel", 121f, 310*Main.ResOffset, "Buttons", "btn_next", null, null, -100, -50, true);
            skipLevelBtn.addEventListener("mouse_click", onButtonClicked);
            contentWnd.AddWindow(skipLevelBtn);

            AddWindow(contentWnd);
            // The game is paused only after all widgets exist; onButtonClicked resumes it.
            GameManager.Pause();
        }

        // Callback (default) for when a Button is clicked
        private void onButtonClicked(GameEvent ge)
        {
            // The callback runs before the window is released and before GameManager.Resume, so
            // the game is still paused while the callback executes.
            GUIButtonOld btn = ge.sender as GUIButtonOld;
            m_ResultCB(btn.name);
            Release();
            GameManager.Resume();
        }
    }

    public class ResetGameMenu : GUIWindowOld
    {
        /// <summary>
        /// Asks the player to confirm wiping all progress. Continue resets and saves the profile,
        /// then opens ResetConfirmation; the close button returns to SettingsMenu. Both paths
        /// release this window.
        /// </summary>
        public ResetGameMenu()
            : base()
        {
            EventTracker.currentState = "ResetDataMenu";
            // Builds the same dimming overlay as PauseMenu, but without scaling by
            // AspectDifference.
            DisplayObject bg = GraphicsUtility.CreateSprite(
                    -384,-512,768,1024);
            bg.x = 384;
            bg.y = 512;
            bg.color = ColorUtility.RGBToColor(0x000000);
            bg.alpha = 0.5f;
            AddGraphic(bg, true);

            GUIWindowOld contentWnd = GUIUtil.CreateBackground(17, -1, 42);
            contentWnd.container.gameObject.AddComponent<AspectScaler>().window = contentWnd;
            contentWnd.x = GameConstants.SCREEN_WIDTH / 2;
            contentWnd.y = GameConstants.SCREEN_HEIGHT * 0.4f;
            AddWindow(contentWnd);

            TextField txt = TextField.Create(GameFonts.fontBigWhite, 0f, -195f, contentWnd.width-100f, 350f, true, true);
            txt.x -= (txt.width / 2);
            txt.text = "ARE YOU SURE\nYOU WANT TO\nRESET THE GAME?";
            contentWnd.AddGraphic(txt, true);

            TextField subTxt = TextField.Create(GameFonts.fontResetGray, 0f, -40f, contentWnd.width-50f, 300f, true, true);
            subTxt.x -= (subTxt.width / 2);
            subTxt.text = "ALL PROGRESS WILL BE DELETED";
            contentWnd.AddGraphic(subTxt, true);

            // BTNS
            GUIButtonOld continueBtn = GUIUtil.CreateButton("continue", 0f, 300f * Main.ResOffset, "Buttons", "btn_large", null, null, -100, -50, true);
            continueBtn.soundAsset = "Blip08";
            continueBtn.addEventListener("mouse_click", onButtonClicked);
            DisplayObject continueGraphic = LocalResources.CreateCenteredSprite("Settings", "settings_continuetext");
            continueGraphic.y -= 9;
            continueBtn.AddGraphic(continueGraphic, true);

            contentWnd.AddWindow(continueBtn);

            GUIButtonOld cancelBtn = GUIUtil.CreateButton("cancel", 204f * Main.ResOffset, -162f * Main.ResOffset, "Popup", "popup_btn_close", null, null, -100, -50, true);
            cancelBtn.addEventListener("mouse_click", onButtonClicked);
            contentWnd.AddWindow(cancelBtn);

            AddWindow(contentWnd);
        }

        private void onButtonClicked(GameEvent ge)
        {
            GUIButtonOld btn = ge.sender as GUIButtonOld;
            // Buttons are told apart by name; any name other than "cancel" or "continue" does
            // nothing.
            switch (btn.name)
            {
                case "cancel":
                    Release();
                    GUISystemOld.AddModalWindow(new SettingsMenu());
                    break;

                case "continue":
                    {
                        // The profile is reset and saved before the confirmation opens, so the
                        // wipe is already stored whichever button the confirmation later receives.
                        UserProfile.ResetProfile();
                        UserProfile.Save();
                        GUISystemOld.AddModalWindow(new ResetConfirmation());
                        Release();
                        break;
                    }
            }
        }
    }

    public class ResetConfirmation : GUIWindowOld
    {
        /// <summary>
        /// Shows a "GAME RESET" notice with an ok button and a close button.
        /// </summary>
        public ResetConfirmation()
            : base()
        {
            EventTracker.currentState = "ResetDataCompleted";
            DisplayObject bg = GraphicsUtility.CreateSprite(
                    -384, -512, 768, 1024);
            bg.x = 384;
            bg.y = 512;
            bg.color = ColorUtility.RGBToColor(0x000000);
            bg.alpha = 0.5f;
            AddGraphic(bg, true);

            GUIWindowOld contentWnd = GUIUtil.CreateBackground(10, -1, -84);
            contentWnd.container.gameObject.AddComponent<AspectScaler>().window = contentWnd;
            contentWnd.x = GameConstants.SCREEN_WIDTH / 2;
            contentWnd.y = GameConstants.SCREEN_HEIGHT * 0.45f;
            AddWindow(contentWnd);

            DisplayObject checkMark = LocalResources.CreateCenteredSprite("Settings", "settings_resetcheckmark");
            checkMark.y = -138f*Main.ResOffset;
            contentWnd.AddGraphic(checkMark, true);

            TextField txt = TextField.Create(GameFonts.fontBigWhite, 0f, -155, contentWnd.width-100f, 350f, true, true);
            txt.x -= (txt.width / 2);
            txt.text = "GAME RESET";
            contentWnd.AddGraphic(txt, true);

            GUIButtonOld okBtn = GUIUtil.CreateButton("ok", 0f, 164f * Main.ResOffset, "Buttons", "btn_large", null, null, -100, -50, true);
            okBtn.addEventListener("mouse_click", onButtonClicked);
            contentWnd.AddWindow(okBtn);
            DisplayObject okGraphic = LocalResources.CreateCenteredSprite("Settings", "settings_oktext");
            okGraphic.y -= 9;
            okBtn.AddGraphic(okGraphic, true);

            GUIButtonOld cancelBtn = GUIUtil.CreateButton("cancel", 204f * Main.ResOffset, -162f * Main.ResOffset, "Popup", "popup_btn_close", null, null, -100, -50, true);
            cancelBtn.addEventListener("mouse_click", onButtonClicked);
            contentWnd.AddWindow(cancelBtn);
          }

        private void onButtonClicked(GameEvent ge)
        {
            // The handler does not check which button was pressed: ok and close both open
            // SettingsMenu and then release this window.
            GUISystemOld.AddModalWindow(new SettingsMenu());

            Release();
        }
    }
}
