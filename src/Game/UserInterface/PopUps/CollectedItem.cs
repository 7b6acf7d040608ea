/*
 * Shows a popup announcing a collected special item. It pauses the game on construction and draws
 * a starburst behind the gear sprite named by asset, with a caption. The game resumes only when
 * the continue button is clicked.
 */
using Engine.Core.Graphics;
using Engine.Library.Utilities;
using Engine.Systems.EventDispatcherSystem;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Game.Systems;
using Evlenex.Systems.EventHandling;
using UnityEngine;

namespace Game.UserInterface.PopUps
{
    public class CollectedItem : GUIWindowOld
    {
        public CollectedItem(string asset)
        {
            GameManager.Pause();

            Debug.Log("CollectedItem()");
            // The background keeps its own AspectScaler and is placed at half the screen width and
            // 45% of its height, so the offsets below are relative to it.
            GUIWindowOld background = GUIUtil.CreateBackground(17, -1, 35);
            background.container.gameObject.AddComponent<AspectScaler>().window = background;
            background.x = GameConstants.SCREEN_WIDTH / 2;
            background.y = GameConstants.SCREEN_HEIGHT * .45f;
            AddWindow(background);

            GUIWindowOld boxWindow = new GUIWindowOld();
            DisplayObject burst = LocalResources.CreateCenteredSprite("Popups", "popup_starburst");
            burst.y += 15;
            boxWindow.AddGraphic(burst, true);

            DisplayObject rotorBG = LocalResources.CreateCenteredSprite("Gears", asset);
            // Forces the item sprite to 100 by 100 whatever the asset's size, then shifts it onto
            // the starburst.
            rotorBG.setTextureSize(100, 100);
            rotorBG.x -= 21;
            rotorBG.y -= 48;
            boxWindow.AddGraphic(rotorBG, true);

            background.AddWindow(boxWindow);

            TextField tf = TextField.Create(GameFonts.fontBigWhite, 0, -75, 300, 400, true, true);
            tf.x -= tf.width / 2;
            tf.text = "SPECIAL ITEM\nCOLLECTED!";
            background.AddGraphic(tf, true);

            // Continue
            GUIButtonOld retry = GUIUtil.CreateButton("continue", 0, 300 * Main.ResOffset, "Buttons", "btn_large", null, null, -100, -50, true);
            retry.addEventListener(GUIInputControllerOld.EVENT_MOUSE_CLICK, onButtonClicked);

            DisplayObject continueText = LocalResources.CreateCenteredSprite(string.Empty, "settings_continuetext");
            continueText.y -= 9 * Main.ResOffset;
            retry.AddGraphic(continueText, true);
            background.AddWindow(retry);
        }

        private void onButtonClicked(GameEvent ge)
        {
            GUIButtonOld btn = ge.sender as GUIButtonOld;
            switch (btn.name)
            {
                case "continue":
                    // Releases the popup before resuming, so the game restarts only after the
                    // window is gone.
                    Release();
                    GameManager.Resume();
                    break;
            }
        }
    }
}
