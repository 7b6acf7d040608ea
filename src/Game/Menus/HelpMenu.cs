/*
 * Builds four modal windows on the old GUI window system: a tutorial replay prompt, a paused help
 * screen, a settings panel and a swipeable stage picker. Each constructor lays out sprites, text
 * fields and buttons as child windows, with most offsets multiplied by Main.ResOffset and some
 * widths or positions by Main.AspectDifference. In each class, the button clicks it subscribes to
 * go to one private handler, which branches on the sender's name or userData. Handlers change
 * shared state such as the user profile, audio group volumes, pause state and
 * EventTracker.currentState, and many paths end with Release. StageSelect does not act on a choice
 * itself but passes it to a callback supplied by its caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine.Core.Graphics;
using Game.Systems;
using Engine.Systems.GUISys;
using Evlenex.Systems.EventHandling;
using Evlenex.Library.Utilities;
using Engine.Systems.EventDispatcherSystem;
using Engine.Library.Utilities;
using Engine.Library.GUIElements;
using Game.UserInterface.SpecialWindows;

namespace Game.Menus
{
    /// <summary>
    /// Two-button prompt that either replays the intro animation through the LevelInfoDialog or
    /// ends the tutorial. Either choice then shows the drive gear, destroys the supplied GameObject
    /// and closes the window.
    /// </summary>
    public class ReplayTutorial : GUIWindowOld
    {
        /// <summary>
        /// Dialog whose CreateIntroAnim(false) runs when "replay" is clicked.
        /// </summary>
        LevelInfoDialog m_lid;
        /// <summary>
        /// Object owned by this prompt and destroyed on any button click, whichever button it was.
        /// </summary>
        GameObject m_rotatinGO;

        public ReplayTutorial(LevelInfoDialog lid, GameObject go)
        {
            Debug.Log("ReplayTutorial");
            m_rotatinGO = go;
            m_lid = lid;

            EventTracker.currentState = "ReplayTutorial";
            // The sprite's corner starts half a screen up and left of its origin, and the origin
            // is then moved to the screen centre, so the half-alpha sprite covers the whole screen
            // behind the window.
            DisplayObject bgDim = Engine.Core.Graphics.GraphicsUtility.CreateSprite(-GameConstants.SCREEN_WIDTH / 2, -GameConstants.SCREEN_HEIGHT / 2, GameConstants.SCREEN_WIDTH, GameConstants.SCREEN_HEIGHT);
            bgDim.x = GameConstants.SCREEN_WIDTH / 2;
            bgDim.y = GameConstants.SCREEN_HEIGHT / 2;
            bgDim.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0x000000);
            bgDim.alpha = 0.5f;
            this.AddGraphic(bgDim, true);
            var ledgerWindow = Engine.Library.Utilities.GUIUtil.CreateBackground(5, -1, -1);
            ledgerWindow.container.gameObject.AddComponent<Game.UserInterface.AspectScaler>().window = ledgerWindow;
            ledgerWindow.x = GameConstants.SCREEN_WIDTH / 2;

            // At any resolution other than the base one (ResOffset 1), the window is nudged one
            // unit right.
            if (Main.ResOffset != 1f)
            {
                ledgerWindow.x += 1;
            }

            ledgerWindow.y = GameConstants.SCREEN_HEIGHT * 0.55f;
            this.AddWindow(ledgerWindow);

            GUIButtonOld replayBtn;
            // The replay button sits 60 units above the window origin and the try-it button 50
            // below, both scaled by ResOffset, so at ResOffset 1 their origins are 110 units
            // apart.
            replayBtn = Engine.Library.Utilities.GUIUtil.CreateButton("replay", 0, -60 * Main.ResOffset, "Buttons", "btn_large");
            replayBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);
            ledgerWindow.AddWindow(replayBtn);

            DisplayObject MiniText = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "tutorial_watch");
            // Raises the centred label 9 units inside the button; the try-it label gets the same
            // shift.
            MiniText.y -= 9;
            replayBtn.AddGraphic(MiniText, true);

            GUIButtonOld tryitBtn;
            tryitBtn = Engine.Library.Utilities.GUIUtil.CreateButton("tryIt", 0, 50 * Main.ResOffset, "Buttons", "btn_large");
            tryitBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);
            ledgerWindow.AddWindow(tryitBtn);

            DisplayObject MiniText1 = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "tutorial_tryit");
            MiniText1.y -= 9;
            tryitBtn.AddGraphic(MiniText1, true);
        }

        /// <summary>
        /// The switch only covers the choice-specific work. The gear toggle, the Destroy and the
        /// Release after it run for every click, even one from an unmatched name.
        /// </summary>
        void onButtonClicked(GameEvent ge)
        {
            GUIButtonOld btn = ge.sender as GUIButtonOld;

            switch (btn.name)
            {
                case "replay":
                    Debug.Log("replay");
                    m_lid.CreateIntroAnim(false);
                    break;
                case "tryIt":
                    Debug.Log("tryit");
                    // Clearing firstTimeUser and saving it means StageSelect no longer adds the
                    // glow and tap animation to stage 0.
                    UserData.UserProfile.firstTimeUser = false;
                    UserData.UserProfile.Save();
                    Game.UserInterface.HUD.m_bAnimPlayed = true;
                    break;
            }
            // Runs after either branch, so the gear reappears whether the intro replays or the
            // tutorial is skipped.
            GameManager.driveGearController.ToggleGearVisibility(1);
            GameObject.Destroy(m_rotatinGO);
            this.Release();

        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }


    }

    /// <summary>
    /// Full-screen help image with a single close button. The constructor pauses the game, and the
    /// click handler resumes it and releases the window.
    /// </summary>
    public class HelpMenu: GUIWindowOld
    {
        LevelInfoDialog m_lid;
        
		public HelpMenu()
		{
            Debug.Log("Help Menu");
            // Paused here and resumed only in onButtonClicked, so the game stays paused for as
            // long as this window is open.
            GameManager.Pause();
			
			GUIWindowOld aux = new GUIWindowOld();
            // Chooses the background asset by platform: the two iPhone variants get their own
            // images and every other platform uses the default.
            String aux2 = "help_bg";
            if(Main.Platform == "iPhone")
            {
                aux2 = "help_bg_i";
            }
            else if(Main.Platform == "iPhoneHD")
            {
                aux2 = "help_bg_hd";
            }
            Debug.Log("Platform --- " + Main.Platform);
			DisplayObject bg = Engine.Systems.LocalAssets.LocalResources.CreateSprite("Backgrounds", aux2);
			aux.AddGraphic(bg,true);
			// After the sprite is added, its position is moved onto the wrapper window and the
			// sprite reset to 0,0. This way the AspectScaler below scales the window around the
			// sprite's original placement.
			AddWindow(aux);
			aux.x = bg.x;
			aux.y = bg.y;
			bg.x = 0f;
			bg.y = 0f;
			container.gameObject.AddComponent<Game.UserInterface.AspectScaler>().Initialize(aux, true);
			// The close button's position depends on resolution: 715,56 at base resolution and
			// 533.5,46 otherwise.
			float xx = 715f;
			float yy = 56f;
			if(Main.ResOffset != 1f)
			{
				xx = 533.5f;
				yy = 46f;
			}
			GUIButtonOld closeButton1;
			closeButton1 = Engine.Library.Utilities.GUIUtil.CreateButton("cancel", xx, yy, "Popup", "popup_btn_close");
			closeButton1.addEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);
            aux.AddWindow(closeButton1);

            // On iPhone platforms the help window is stretched horizontally by AspectDifference.
            // The close button's resolution-based position is replaced with a fixed one and
            // widened slightly.
            if(Main.Platform == "iPhone" || Main.Platform == "iPhoneHD")
            {
                aux.scaleX *= Main.AspectDifference;
                closeButton1.x = 698f;
                closeButton1.y = 57f;
                closeButton1.scaleX = 1.1f;
            }
		}
		
		/// <summary>
		/// The only button is close, so every click resumes the game and releases the window.
		/// </summary>
		void onButtonClicked(GameEvent ge)
		{
			GameManager.Resume();
			Release();
		}
    }

   
        /// <summary>
        /// Settings panel with sound and music toggles plus credits, feedback, reset and close
        /// buttons. Clicks are routed through a single name-based handler.
        /// </summary>
        public class SettingsMenu : GUIWindowOld
        {
            /// <summary>
            /// Kept as fields because the click handler reads their isOn state to set the group
            /// volumes.
            /// </summary>
            GUIToggleButtonOld musicRow,soundRow;


            public SettingsMenu()
            {
                Debug.Log("StettingsMenu()");
                // Set to "Settings" while open; the close branch sets it back to "MainMenu".
                EventTracker.currentState = "Settings";

                // The overlay width is multiplied by AspectDifference so that it reaches across
                // wider screens, matching the ledger window's x placement below.
                DisplayObject bgDim = Engine.Core.Graphics.GraphicsUtility.CreateSprite(-GameConstants.SCREEN_WIDTH * 0.5f, -GameConstants.SCREEN_HEIGHT * 0.5f, GameConstants.SCREEN_WIDTH * Main.AspectDifference, GameConstants.SCREEN_HEIGHT);
                bgDim.x = GameConstants.SCREEN_WIDTH * 0.5f;
                bgDim.y = GameConstants.SCREEN_HEIGHT * 0.5f;
                bgDim.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0x000000);
                bgDim.alpha = 0.5f;
                AddGraphic(bgDim, true);

                var ledgerWindow = Engine.Library.Utilities.GUIUtil.CreateBackground(22, -60 * Main.ResOffset, -43 * Main.ResOffset);
                ledgerWindow.x = GameConstants.SCREEN_WIDTH / 2 * Main.AspectDifference;
                ledgerWindow.y = GameConstants.SCREEN_HEIGHT * 0.4f;
                this.AddWindow(ledgerWindow);

                // The title is shifted left by half its width so that the text is centred on the
                // window's x origin.
                TextField settingsText = TextField.Create(GameFonts.fontTitle, 0, -155 * Main.ResOffset, 100, 100, false, false);
                settingsText.x -= settingsText.width / 2;
                settingsText.text = "SETTINGS";
                ledgerWindow.AddGraphic(settingsText, true);

                // The sound row is placed at the window origin, and the music row is placed one
                // sound-row height below it.
                soundRow = Engine.Library.Utilities.GUIUtil.CreateToggleableButton("sound",0,0);
                soundRow.soundAsset = "Beep21";
                soundRow.addEventListener(GUIToggleButtonOld.MOUSE_CLICK, onButtonClicked);

                DisplayObject soundRowBG = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite(string.Empty, "settings_sliderbase");
                soundRow.AddGraphic(soundRowBG, true);

                // The toggle starts from the current audio state: on when the "Sound" group volume
                // is above zero, off at zero.
                soundRow.isOn = AudioManager.GetGroupVolume("Sound") > 0;


                ledgerWindow.AddWindow(soundRow);

                // At any resolution other than the base one, the row labels use the small white
                // font instead of the big one.
                var font = GameFonts.fontBigWhite;
                if(Main.ResOffset != 1f)
                {
                    font = GameFonts.fontSmallWhite;
                }
                var soundsText =  TextField.Create(font, -120 * Main.ResOffset, -45 * Main.ResOffset, 100, 100, false, false);
                soundsText.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0xEDCCAD);
                soundsText.text = "SOUNDS";
                soundRow.AddGraphic(soundsText, true);


                // Two copies of the thumb are registered as per-state graphics: the TOGGLE_ON copy
                // at +59 and the TOGGLE_OFF copy at +132, both times ResOffset. At ResOffset 1 the
                // thumb therefore moves 73 units when toggled.
                DisplayObject soundRowOnThumb = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_thumb");
                soundRowOnThumb.x += 59 * Main.ResOffset;
                DisplayObject soundRowOffThumb = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_thumb");
                soundRowOffThumb.x += 132*Main.ResOffset;
                soundRow.AddButtonGraphic(soundRowOnThumb, (uint)GUIToggleButtonOld.ButtonStates.TOGGLE_ON);
                soundRow.AddButtonGraphic(soundRowOffThumb, (uint)GUIToggleButtonOld.ButtonStates.TOGGLE_OFF);

                musicRow = Engine.Library.Utilities.GUIUtil.CreateToggleableButton("music", 0, soundRow.height);
                musicRow.soundAsset = "Beep21";
                musicRow.addEventListener(GUIToggleButtonOld.MOUSE_CLICK, onButtonClicked);

                DisplayObject musicRowBG = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite(string.Empty, "settings_sliderbase");
                musicRow.AddGraphic(musicRowBG, true);

                musicRow.isOn = AudioManager.GetGroupVolume("Music") > 0;


                ledgerWindow.AddWindow(musicRow);

                var musicText =  TextField.Create(font, -126 * Main.ResOffset, -44f, 100, 100, false, false);
                musicText.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0xEDCCAD);
                musicText.text = "MUSIC";
               
                musicRow.AddGraphic(musicText, true);

                // Extra upward shift for the labels on the smaller font, 5 units for sounds and 2
                // for music.
                if (Main.ResOffset != 1f)
                {
                    soundsText.y -= 5;
                    musicText.y -= 2;
                }

                DisplayObject musicRowOnThumb = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_thumb");
                musicRowOnThumb.x += 59 * Main.ResOffset;
                DisplayObject musicRowOffThumb = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_thumb");
                musicRowOffThumb.x += 132*Main.ResOffset;

                musicRow.AddButtonGraphic(musicRowOnThumb, (uint)GUIToggleButtonOld.ButtonStates.TOGGLE_ON);
                musicRow.AddButtonGraphic(musicRowOffThumb, (uint)GUIToggleButtonOld.ButtonStates.TOGGLE_OFF);



                // Credits, feedback and reset are stacked at y 200, 300 and 400 times ResOffset,
                // 100 scaled units apart.
                GUIButtonOld creditsBtn;
                creditsBtn = Engine.Library.Utilities.GUIUtil.CreateButton("credits", 0, 200 * Main.ResOffset, "Buttons", "btn_large");
                creditsBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, onButtonClicked);
                creditsBtn.soundAsset = "02233_Knock7";
                ledgerWindow.AddWindow(creditsBtn);

                DisplayObject creditsBtnText = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_creditstext");
                creditsBtnText.y -= 8;
                creditsBtn.AddGraphic(creditsBtnText, true);


                GUIButtonOld feedbackBtn;
                feedbackBtn = Engine.Library.Utilities.GUIUtil.CreateButton("feedback", 0, 300 * Main.ResOffset, "Buttons", "btn_large");
                feedbackBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, onButtonClicked);
                ledgerWindow.AddWindow(feedbackBtn);

                DisplayObject feedbackBtnText = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_feedbacktext");
                feedbackBtnText.y -= 9;
                feedbackBtn.AddGraphic(feedbackBtnText, true);


                GUIButtonOld resetBtn;
                resetBtn = Engine.Library.Utilities.GUIUtil.CreateButton("reset", 0, 400 * Main.ResOffset, "Buttons", "btn_large");
                resetBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, onButtonClicked);
                resetBtn.soundAsset = "02233_Knock7";
                ledgerWindow.AddWindow(resetBtn);

                DisplayObject resetBtnText = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("Settings", "settings_resetgametext");
                resetBtnText.y -= 9;
                resetBtn.AddGraphic(resetBtnText, true);
                // The reset button is drawn at three quarters of the size of the other large
                // buttons.
                resetBtn.scaleX = 0.75f;
                resetBtn.scaleY = 0.75f;

                GUIButtonOld closeBtn;
                // Close is placed at 204,-162 times ResOffset relative to the panel origin.
                closeBtn = Engine.Library.Utilities.GUIUtil.CreateButton("close", 204 * Main.ResOffset, -162 * Main.ResOffset, "Popup", "popup_btn_close");
                closeBtn.soundAsset = "pop1a";
                closeBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);
                ledgerWindow.AddWindow(closeBtn);

            }

            /// <summary>
            /// Every button and toggle here reaches this handler. It branches on the name given at
            /// creation, and names it doesn't match do nothing.
            /// </summary>
            void onButtonClicked(GameEvent ge)
            {
                GUIButtonOld source = ge.sender as GUIButtonOld;
               

                switch (source.name)
                {
                    // Sets the group volume to 1 or 0 from the toggle's isOn state when the event
                    // is handled.
                    case "sound":
                        AudioManager.SetGroupVolume("SOUND", soundRow.isOn ? 1 : 0);
                        break;
                    case "music":
                        AudioManager.SetGroupVolume("MUSIC", musicRow.isOn ? 1 : 0);
                        break;
                    // Releases the window, saves the profile and restores the tracked state, in
                    // that order.
                    case "close":
                        Release();
                        Game.UserData.UserProfile.Save();
                        EventTracker.currentState = "MainMenu";
                        break;
                    // The reset confirmation is opened as a modal window before this panel
                    // releases itself, so the settings panel is gone while it is shown.
                    case "reset":
                        Debug.Log("reset");
                        GUISystemOld.AddModalWindow(new ResetGameMenu());
                        Release();
                        break;

               
                    // Spawns the credits prefab in the scene and leaves the settings panel open.
                    case "credits":
                        Debug.Log("credits");
                        GameObject.Instantiate(Engine.Systems.LocalAssets.LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/CreditsPrefab") as GameObject);
                        break;
                    // Hands the page to Application.OpenURL, which opens it outside the game; the
                    // panel stays open.
                    case "feedback":
                        Application.OpenURL("http://www.studio-site.example/about.html");
                        break;

                }

            }


        }

        /// <summary>
        /// Horizontally sliding page per stage, with paging dots and a back button. Choosing an
        /// unlocked stage or Back reports the button name and StageData to the caller's callback
        /// and releases the window. Choosing a locked stage opens a popup instead.
        /// </summary>
        public class StageSelect : GUIWindowOld
        {
            /// <summary>
            /// Called with the clicked button's name and its StageData. For Back the data is null,
            /// because that button's userData is an int.
            /// </summary>
            public delegate void OnResultCB (string btnName,StageData sStage);
            OnResultCB m_ResultCB;


            SlidingWindow m_slidingWindow;
            /// <summary>
            /// Holds the buttons whose click listener Release removes. Only the back button is
            /// added; stage buttons are not.
            /// </summary>
            List<GUIButtonOld> m_buttons;
            /// <summary>
            /// One toggle dot per sliding-window page, kept in page order so that a dot's index
            /// equals its page index.
            /// </summary>
            List<GUIToggleButtonOld> m_Dots;

            /// <summary>
            /// destStageID picks the page shown first and indexes m_Dots, so it must lie in 0 to
            /// stageData.Length-1 or the dot lookup throws.
            /// </summary>
            public StageSelect(int destStageID, OnResultCB resultCB)
            {
                Debug.Log("Stage Select");
                EventTracker.currentState = "StageSelect";
                m_ResultCB = resultCB;

                container.gameObject.AddComponent<Game.UserInterface.AspectScaler>().window = this;
                
                this.isDepthSorted = false;
                
                this.x = GameConstants.SCREEN_WIDTH/2;
                this.y = GameConstants.SCREEN_HEIGHT/2;

                m_buttons = new List<GUIButtonOld>();
                m_Dots = new List<GUIToggleButtonOld>();

                //create the MAIN MENU background image
                GUIWindowOld bg_win = new GUIWindowOld();
                bg_win.isDepthSorted = false;
                DisplayObject bg = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("MainMenu", "Main_Menu_BG");
                bg.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0x707070);
                bg_win.AddGraphic(bg, true);
                AddWindow(bg_win);
                bg_win.x = bg.x;
                bg_win.y = bg.y ;
                bg.x = 0;
                bg.y= 0;
                bg_win.container.gameObject.AddComponent<Game.UserInterface.AspectScaler>().Initialize(bg_win, true);
				float pointsYOffset = 0;
                // Draws the total-stars window and returns through pointsYOffset the y used to
                // line up the back button.
                Engine.Library.Utilities.GUIUtil.CreateTotalPointsWnd(this, UserData.UserProfile.TotalStarsAchieved().ToString(),out pointsYOffset);

                m_slidingWindow = new SlidingWindow();
                m_slidingWindow.isDepthSorted = false;

              
                // Subscribed before pages are added so that later selection changes keep the dots
                // in sync; Release removes this listener.
                m_slidingWindow.addEventListener(SlidingWindow.EVENT_SELECTION_CHANGED, this.UpdatePaging);

                this.AddWindow(m_slidingWindow);


                // Adds one page per entry in Main.stageData, in array order, so page index matches
                // array index.
                for (int i = 0; i < Main.stageData.Length; i++)
                {
                    m_slidingWindow.AddItem(CreateStageWindows(Main.stageData[i]));
                }
                     
                // The dots must exist before the starting dot is switched on. Setting
                // selectedIndex afterwards moves the slider to that page.
                CreatePagingDots(m_slidingWindow.numItems);
                m_Dots[destStageID].isOn = true;
                m_slidingWindow.selectedIndex = destStageID;

                // The back button's x starts at the left edge of the aspect-widened screen and is
                // then multiplied by ResOffset; its y comes from the points window.
                GUIButtonOld backBtn = Engine.Library.Utilities.GUIUtil.CreateButton("Back", -GameConstants.SCREEN_WIDTH * 0.5f * Main.AspectDifference, pointsYOffset, "Buttons", "backbutton");
                backBtn.soundAsset = "Blip06";
                backBtn.isDepthSorted = false;
                // An int here makes the `as StageData` cast in onButtonClicked return null, which
                // sends Back through the callback with no stage data.
                backBtn.userData = -1; // which the "back" Btn
                backBtn.x *= Main.ResOffset;
                backBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);
              
                AddWindow(backBtn);
                m_buttons.Add(backBtn);

                LoadingGraphic.Hide();
            }

            /// <summary>
            /// Switches on only the dot whose index equals the slider's selected index and switches
            /// off all the others.
            /// </summary>
            private void UpdatePaging(GameEvent ge)
            {
                for (int i = 0; i < m_Dots.Count; i++)
                {
                    if (i == m_slidingWindow.selectedIndex)
                    {
                        m_Dots[i].isOn = true;
                    }
                    else
                    {
                        m_Dots[i].isOn = false;
                    }
                }
            }

            /// <summary>
            /// Dots are spaced by their width plus 3 and shifted left by half of (amnt-1) widths.
            /// For example, width 20 and three dots give x positions -20, 3 and 26, all at y 440.
            /// </summary>
            private void CreatePagingDots(int amnt)
            {

                for (int i = 0; i < amnt; i++)
                {
                    GUIToggleButtonOld tempDot = Engine.Library.Utilities.GUIUtil.CreateToggleableButton("dot",0,0,"UI","pagingdot_off","pagingdot_on");
                    tempDot.x = ((i*(tempDot.width+3) - (tempDot.width*(amnt-1))/2));
                    tempDot.y = 440;

                    this.AddWindow(tempDot);
                    m_Dots.Add(tempDot);
                }
            }

            /// <summary>
            /// Builds one page: an invisible full-screen button with no sound that holds the
            /// clickable stage card. The page is offset by stage ID, and a lock overlay is added if
            /// the player has too few stars.
            /// </summary>
            private GUIWindowOld CreateStageWindows(StageData stagedata)
            {
                
                GUIButtonOld clickP = new GUIButtonOld();
                clickP.playSound = false;
                
                // A sprite the size of the screen, moved back by half a screen so that it centres
                // on the page origin. Alpha 0 makes it invisible.
                DisplayObject clickbg = Engine.Core.Graphics.GraphicsUtility.CreateSprite(0, 0, GameConstants.SCREEN_WIDTH, GameConstants.SCREEN_HEIGHT);
                clickbg.x -=   GameConstants.SCREEN_WIDTH/2;
                clickbg.y -= GameConstants.SCREEN_HEIGHT/2;
                clickbg.alpha = 0f;
                clickP.AddGraphic(clickbg, true);
                 

                GUIButtonOld btn = new GUIButtonOld();
                btn.soundAsset = "Blip08";
                btn.name = "StageBtn";
                // The StageData stored here is what onButtonClicked reads back to check the lock
                // and to pass to the callback.
                btn.userData = stagedata;
                btn.addEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);

                DisplayObject stageCard = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("StageSelect", "stagecard_" + stagedata.stageID);
                stageCard.y = -207 * Main.ResOffset;
                stageCard.name = "bgbg";
                btn.AddGraphic(stageCard, true);
                
                // Per-stage offsets for the star counter and points text. Only stage IDs 0 to 2
                // are listed; any other ID keeps xx and yy at 0, yy2 at 0 and x2 at -30.
                float xx = 0, x2 = -30;
                float yy = 0, yy2 = 0;
                switch (stagedata.stageID)
                {
                    case 0:
                        xx = -13;
                        yy = 50 * Main.ResOffset;
                        yy2 = 150 * Main.ResOffset;
                        break;
                    case 1:
                        xx = -15;
                        yy = 75 * Main.ResOffset;
                        yy2 = 175 * Main.ResOffset;
                        break;
                    case 2:
                        xx = -17;
                        yy = 75 * Main.ResOffset;
                        yy2 = 175 * Main.ResOffset;
                        break;
                }

                DisplayObject stageName = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("StageSelect", "stageName_" + stagedata.stageID);
                TextField starCounter = TextField.Create(GameFonts.fontStageSelect, xx, yy, 100, 100, false, false);
                starCounter.name = "starCount";
                // Earned stars over the most stars possible, three per level; for example, 10
                // levels show "n / 30".
                starCounter.text = UserData.UserProfile.TotalStarsAchievedOnStage(stagedata.stageID) + " / " + (stagedata.levelData.Length * 3);

                TextField pointsTf = TextField.Create(GameFonts.fontStageSelect, x2, yy2, 100, 150, false, false);
                pointsTf.name = "pointsTf";
                pointsTf.text = UserData.UserProfile.TotalPoints(stagedata.stageID).ToString();
               
                // Each page sits 924 × ResOffset units to the right of the previous one, by stage
                // ID.
                clickP.x = stagedata.stageID * (924f*Main.ResOffset);

                // Only on stage 0 and only while firstTimeUser is set, which ReplayTutorial's
                // try-it choice clears, the card gets a glow copy and a tap-animation prefab.
                if (UserData.UserProfile.firstTimeUser
                    && stagedata.stageID == 0)
                {
                    DisplayObjectGlow glow = Engine.Core.Graphics.GraphicsUtility.CreateSprite(typeof(DisplayObjectGlow)) as DisplayObjectGlow;
                    glow.name = "glow";
                    Engine.Systems.LocalAssets.LocalResources.AssetMetaData data = null;
                   
                    // The out data gives the card's texture size, which is read two lines down to
                    // size and centre the glow.
                    glow.setTexture(Engine.Systems.LocalAssets.LocalResources.CreateAsset("StageSelect", "stagecard_" + stagedata.stageID, out data) as Texture);
                    btn.AddGraphic(glow, true);
                    glow.setTextureSize(data.size.x, data.size.y);
                    glow.setTextureOffset(-glow.width / 2, -glow.height / 2);
                    glow.setShader("Particles/Alpha Blended");
                    glow.x = 0;
                    glow.y = 69 * Main.ResOffset;
                    glow.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    glow.owner = btn;

                    GameObject anim = GameObject.Instantiate(Engine.Systems.LocalAssets.LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/TapAnimation") as GameObject) as GameObject;
                    anim.name = "TapAnimation";
                    // The animation is parented to the page container so that it slides with its
                    // page.
                    anim.transform.parent = clickP.container;

                    anim.transform.localPosition = new Vector3(-82, -34 * Main.ResOffset, 2);



                }

				btn.AddGraphic(stageName, true);
                btn.AddGraphic(starCounter, true);
                btn.AddGraphic(pointsTf, true);                
                clickP.AddWindow(btn);

                // A stage is locked while its unlockRequirements is above the player's total
                // stars. Locked cards are recoloured, the points are hidden, the counter is faded
                // and a lock overlay shows the required star count.
                if (stagedata.unlockRequirements > UserData.UserProfile.TotalStarsAchieved())
                {
                    btn.soundAsset = "Blip05";
                    stageCard.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0x303030);
                    stageName.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0x303030);
                    pointsTf.visible = false;
                    starCounter.alpha = 0.19f;
                    btn.isDepthSorted = false;

                    GUIWindowOld lockWindow = new GUIWindowOld();
                    lockWindow.isCollidable = false;
                    lockWindow.isDepthSorted = false;
                    DisplayObject lock_icon = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("StageSelect", "lockicon");
                    // Places the lock overlay half an icon height below the stage button's y.
                    lockWindow.y = btn.y + lock_icon.height / 2;
                    lockWindow.AddGraphic(lock_icon, true);
                    DisplayObject lockTextTf = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("StageSelect", "lockedtext");
                    lockTextTf.y = 68;
                    lockWindow.AddGraphic(lockTextTf, true);


                    DisplayObject star = Engine.Systems.LocalAssets.LocalResources.CreateCenteredSprite("StageSelect", "smallstar");
                    star.x -= star.width;
                    star.y = 150;

                    lockWindow.AddGraphic(star, true);

                    // The required-star number is drawn 20 units right of the small star icon.
                    TextField lockTextTf1 = TextField.Create(GameFonts.fontRotationWnd, star.x + 20, 128, 100, 100, false, false);
                    lockTextTf1.text = stagedata.unlockRequirements + "";
                    lockWindow.AddGraphic(lockTextTf1, true);

                    clickP.AddWindow(lockWindow);
                }

                return clickP;
            }


            /// <summary>
            /// After the base release, this removes the slider listener and the click listeners of
            /// the buttons in m_buttons.
            /// </summary>
            public override void Release()
            {
                base.Release();

                m_slidingWindow.removeEventListener(SlidingWindow.EVENT_SELECTION_CHANGED,this.UpdatePaging);

                foreach (GUIButtonOld b in m_buttons)
                {
                    b.removeEventListener(GUIButtonOld.MOUSE_CLICK, this.onButtonClicked);
                }
            }

            /// <summary>
            /// Clicks that arrive while the slider is still moving are dropped, so a swipe doesn't
            /// also select a stage.
            /// </summary>
            void onButtonClicked(GameEvent ge)
            {
                GUIButtonOld clickedBtn = ge.sender as GUIButtonOld;
                StageData sdata = clickedBtn.userData as StageData;

                if (m_slidingWindow.isMoving == true)
                {
                    return;
                }

                // Back has null data and skips this check. A locked stage opens a popup with the
                // shortfall and leaves this window open; for example, a requirement of 12 with 7
                // stars shows 5.
                if (sdata != null && sdata.unlockRequirements > UserData.UserProfile.TotalStarsAchieved())
                {
                    GUISystemOld.AddModalWindow(new Game.UserInterface.PopUps.StageLocked(sdata.stageName, (sdata.unlockRequirements - UserData.UserProfile.TotalStarsAchieved())));
                }
                else
                {

					// The callback runs before Release, so the caller receives the choice while
					// this window still exists.
					m_ResultCB(clickedBtn.name, sdata);

					Debug.Log("Btn that was pressed " + clickedBtn.name);

                    this.Release();
                }


            }

        }

    }
