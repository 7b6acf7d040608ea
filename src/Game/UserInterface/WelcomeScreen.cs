/*
 * Sets EventTracker's state to "MainMenu" and builds a screen-centred window with a background and
 * three buttons. The screen and its background each get an AspectScaler. Every button goes through
 * AddButton to one click handler, which switches on the button's name, so the names given to
 * CreateButton must match its case labels.
 */
using Engine.Library.Utilities;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Evlenex.Systems.EventHandling;
using Evlenex.Systems.SceneManagerSystem;
using Game.Menus;
using Game.Systems;

namespace Game.UserInterface
{
	/// <summary>
	/// Main menu: Play reports "Play" to the callback, the settings button opens SettingsMenu over
	/// it and the trophies button loads the trophy room scene.
	/// </summary>
	public class WelcomeScreen : GUIWindowOld
	{
		public delegate void OnResultCB(string btnName);
		private OnResultCB m_ResultCB;

		public WelcomeScreen(OnResultCB resultCB)
		{
			EventTracker.currentState = "MainMenu";
			m_ResultCB = resultCB;
			// On its first frame the scaler multiplies this window's centred x by
			// Main.AspectDifference.
			container.gameObject.AddComponent<AspectScaler>().window = this;
			isDepthSorted = false;
			x = GameConstants.SCREEN_WIDTH / 2;
			y = GameConstants.SCREEN_HEIGHT / 2;

			// The background's offset moves to its window so the aspect scaler works around the
			// window origin.
			GUIWindowOld bg = new GUIWindowOld();
			bg.isDepthSorted = false;
			DisplayObject bgGraphic = LocalResources.CreateCenteredSprite("MainMenu", "Main_Menu_BG");
			bg.AddGraphic(bgGraphic, true);
			AddWindow(bg);
			bg.x = bgGraphic.x;
			bg.y = bgGraphic.y;
			bgGraphic.x = 0;
			bgGraphic.y = 0;
			// Passing true also multiplies the background's scaleX, so it stretches to the wider
			// screen width.
			bg.container.gameObject.AddComponent<AspectScaler>().Initialize(bg, true);

			AddButton(GUIUtil.CreateButton("Play", 0, 200 * Main.ResOffset, "Buttons", "btn_large", null, null, 0, 0, true), "PLAY");
			AddButton(GUIUtil.CreateButton("Trophies", 0, 320 * Main.ResOffset, "Buttons", "btn_large", null, null, 0, 0, true), "TROPHIES");
			// The x offset is scaled by the aspect, not the resolution, so it spreads with the
			// screen width. The null text means no label is added.
			AddButton(GUIUtil.CreateButton("Settings", -300 * Main.AspectDifference, 440 * Main.ResOffset, "Buttons", "settings_BTN", null, null, 0, 0, true), null);
		}

		private void AddButton(GUIButtonOld button, string szText)
		{
			if (szText != null)
			{
				// The 200 by 40 label at (-100, -20) is centred on the button's origin.
				TextField tf = TextField.Create(GameFonts.fontButton, -100, -20, 200, 40, false, false);
				tf.text = szText;
				button.AddGraphic(tf, true);
			}
			button.addEventListener(GUIButtonOld.MOUSE_CLICK, onButtonClicked);
			AddWindow(button);
		}

		private void onButtonClicked(GameEvent ge)
		{
			GUIButtonOld btn = ge.sender as GUIButtonOld;
			// A name that matches no case is ignored.
			switch (btn.name)
			{
				case "Play":
					m_ResultCB(btn.name);
					break;
				case "Settings":
					// Settings opens over the menu, and the menu stays in place.
					GUISystemOld.AddModalWindow(new SettingsMenu());
					break;
				case "Trophies":
					SceneManager.LoadScene("TrophyRoom");
					break;
			}
		}
	}
}
