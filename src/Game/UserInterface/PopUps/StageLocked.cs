/*
 * Builds a modal popup saying how many more stars a locked stage needs. It is a small background,
 * centred across the screen at 40% of its height, holding an uppercased message and a close
 * button. The close button releases the whole popup.
 */
using Engine.Library.Utilities;
using Engine.Systems.GUISys;
using Evlenex.Systems.EventHandling;
using Game.Systems;

namespace Game.UserInterface.PopUps
{
	/// <summary>
	/// Modal popup for a locked stage card: how many more stars unlock the stage.
	/// </summary>
	public class StageLocked : GUIWindowOld
	{
		public StageLocked(string szStageName, int nStarsNeeded)
		{
			GUIWindowOld background = GUIUtil.CreateBackground(GUIUtil.SMALL_BACKGROUND, -1, -1);
			background.container.gameObject.AddComponent<AspectScaler>().window = background;
			background.x = GameConstants.SCREEN_WIDTH / 2;
			background.y = GameConstants.SCREEN_HEIGHT * .4f;
			AddWindow(background);

			TextField tf = TextField.Create(GameFonts.fontBigWhite, 0, -60, 400, 200, true, true);
			// Shifting left by half the width centres the text on the background's origin.
			tf.x -= tf.width / 2;
			// For example, 5 stars and "Forest" give "COLLECT 5 MORE STARS\nTO UNLOCK\nFOREST".
			tf.text = ("Collect " + nStarsNeeded + " more stars\nto unlock\n" + szStageName).ToUpper();
			background.AddGraphic(tf, true);

			GUIButtonOld closeBtn = GUIUtil.CreateButton("close", 204 * Main.ResOffset, -170 * Main.ResOffset, "Popup", "popup_btn_close");
			closeBtn.addEventListener(GUIButtonOld.MOUSE_CLICK, onButtonClicked);
			background.AddWindow(closeBtn);
		}

		private void onButtonClicked(GameEvent ge)
		{
			Release();
		}
	}
}
