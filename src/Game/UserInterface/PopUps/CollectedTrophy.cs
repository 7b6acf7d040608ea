using Engine.Library.Utilities;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Evlenex.Systems.EventHandling;
using Game.GameObjects;
using Game.Systems;

namespace Game.UserInterface.PopUps
{
	/// <summary>
	/// Modal popup for a trophy awarded at the end of a level. The popups of one level are stacked,
	/// so the first one made is the last one closed; closing it lets the level finish.
	/// </summary>
	public class CollectedTrophy : GUIWindowOld
	{
		private bool m_bFirst;

		public CollectedTrophy(string szDescription, bool bFirst)
		{
			m_bFirst = bFirst;
			GUIWindowOld background = GUIUtil.CreateBackground(GUIUtil.MEDIUM_BACKGROUND, -1, 35);
			background.container.gameObject.AddComponent<AspectScaler>().window = background;
			background.x = GameConstants.SCREEN_WIDTH / 2;
			background.y = GameConstants.SCREEN_HEIGHT * .45f;
			AddWindow(background);

			DisplayObject burst = LocalResources.CreateCenteredSprite("Popups", "popup_starburst");
			burst.y += 15;
			background.AddGraphic(burst, true);

			TextField title = TextField.Create(GameFonts.fontBigWhite, 0, -75, 300, 400, true, true);
			title.x -= title.width / 2;
			title.text = "TROPHY\nCOLLECTED!";
			background.AddGraphic(title, true);

			TextField description = TextField.Create(GameFonts.fontDescription, 0, 130, 400, 120, true, true);
			description.x -= description.width / 2;
			description.text = szDescription;
			background.AddGraphic(description, true);

			GUIButtonOld button = GUIUtil.CreateButton("continue", 0, 300 * Main.ResOffset, "Buttons", "btn_large", null, null, 0, 0, true);
			button.addEventListener(GUIButtonOld.MOUSE_CLICK, onButtonClicked);
			DisplayObject continueText = LocalResources.CreateCenteredSprite("Settings", "settings_continuetext");
			continueText.y -= 9 * Main.ResOffset;
			button.AddGraphic(continueText, true);
			background.AddWindow(button);
		}

		private void onButtonClicked(GameEvent ge)
		{
			Release();
			if (m_bFirst)
			{
				LargeGear.TrophiesFound();
			}
		}
	}
}
