/*
 * Builds a full-screen overlay with one row per target from LargeGear.targetController, where the
 * user toggles each target's visibility and steps its tooth and type values up or down. The
 * constructor draws a backdrop, calls CreateTargetWindow once per target index, then adds a Close
 * button. Every button goes into m_buttons and sends clicks to the single onButtonClicked handler.
 * Each control's userData carries its target index, which the handler uses to call the controller
 * and to find the matching label through the lookup helpers. Release detaches the click listener
 * from every stored button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.UserInterface;
using Engine.Core.Graphics;
using Engine.Library.Utilities;
using Engine.Systems.EventDispatcherSystem;
using Engine.Systems.GUISys;
using Game.Systems;
using Game.GameObjects;
using Evlenex.Library.Utilities;

namespace Game.Menus
{
	public class TargetMenu : GUIWindowOld
	{
        /// <summary>
        /// Every button the menu creates, Close included, so Release can detach the shared click
        /// listener from each.
        /// </summary>
        private List<GUIButtonOld> m_buttons;
        /// <summary>
        /// The three label lists hold one field per target, and lookups match a field's userData
        /// target index rather than its list position.
        /// </summary>
        private List<TextField> m_OnOffTF;
        private List<TextField> m_typeTF;
        private List<TextField> m_toothTF;

        public TargetMenu()
		{
			// Full-screen backdrop sprite drawn behind every row.
			DisplayObject bg = GraphicsUtility.CreateSprite(0, 0, GameConstants.SCREEN_WIDTH, GameConstants.SCREEN_HEIGHT);
			bg.color = Evlenex.Library.Utilities.ColorUtility.ARGBToColor(0xcd000000);
			AddGraphic(bg);

            m_buttons = new List<GUIButtonOld>();
            m_OnOffTF = new List<TextField>();
            m_typeTF = new List<TextField>();
            m_toothTF = new List<TextField>();

            int offset = 0;
			if (Main.ResOffset != 1f)
			{// 4S
				// The offset becomes each row's x position, so every row shifts 90 to the left.
				offset = 0 - 90;
			}

            // Rows stack 100 apart starting at y 55, so target 0 sits at 55, target 1 at 155 and
            // target 2 at 255.
            for(int i = 0; i < LargeGear.targetController.totalTargets; i++)
            {
                CreateTargetWindow("Target ", i, offset, 100 * i + 55);
            }

            // Close button.
            GUIButtonOld closeButton = GUIUtil.CreateButtonWithText("Close", GameConstants.SCREEN_WIDTH / 2, GameConstants.SCREEN_HEIGHT * Main.ResOffset, "Close", GameFonts.fontButton, "Buttons", "btn");
			// Close is placed at half the screen width and at screen height times ResOffset, then
			// raised by its own height so its bottom edge sits on that line.
			closeButton.y -= closeButton.height;
            // Close has no target, but the handler casts userData to int before its switch, so
            // this must still hold an int.
            closeButton.userData = -1;
			closeButton.addEventListener("mouse_click", onButtonClicked);
			AddWindow(closeButton);
            m_buttons.Add(closeButton);
		}

        /// <summary>
        /// Builds one row in a child window at xPos, yPos: a toggle button labelled btnText plus
        /// the index, an On/Off label, and tooth and type labels, each flanked by down and up arrow
        /// buttons.
        /// </summary>
        private void CreateTargetWindow(string btnText, int targetIndex, float xPos, float yPos)
        {
            GUIWindowOld targetWnd = new GUIWindowOld();
            targetWnd.name = "TargetwWindow" + targetIndex;
            targetWnd.container.gameObject.AddComponent<AspectScaler>().window = targetWnd;
            targetWnd.x = xPos;
            targetWnd.y = yPos;

            // On off toggle button.
            GUIButtonOld onOffbtn = GUIUtil.CreateButtonWithText("onOffBtn", 125, 0, btnText + targetIndex, GameFonts.fontButton, "Buttons", "btn");
            onOffbtn.userData = targetIndex;
            onOffbtn.addEventListener("mouse_click", onButtonClicked);
            targetWnd.AddWindow(onOffbtn);
            m_buttons.Add(onOffbtn);

            // Target enabled visibility label.
            TextFormat onTxt = GameFonts.fontButton;
            onTxt.color = Evlenex.Library.Utilities.ColorUtility.RGBToColor(0xffffff);
            TextField onOffTF = TextField.Create(onTxt, 267, -5, 50, 50);
            onOffTF.userData = targetIndex;
            // The label starts from the controller's state, and SetVisibilityText later only flips
            // it, so the two stay in step only if each toggle changes visibility exactly once.
            onOffTF.text = LargeGear.targetController.GetTargetVisibility(targetIndex) ? "On" : "Off";
            m_OnOffTF.Add(onOffTF);
            targetWnd.AddGraphic(onOffTF);

            // Target tooth label.
            TextField toothTF = TextField.Create(GameFonts.fontDescription, 368, -50, 50, 50);
            toothTF.userData = targetIndex;
            toothTF.text = "Target " + LargeGear.targetController.GetTargetTooth(targetIndex);
            m_toothTF.Add(toothTF);
            targetWnd.AddGraphic(toothTF);

            // Tooth -
            GUIButtonOld toothDBtn = GUIUtil.CreateButton("toothDownBtn", 354, 0, "Buttons", "arrowDown");
            // An invisible sprite twice the arrow's width and height is added to the button, which
            // enlarges its graphic bounds without drawing anything. The same is done for all four
            // arrows.
            toothDBtn.AddGraphic(createHitBox(toothDBtn.width * 2, toothDBtn.height * 2));
            toothDBtn.addEventListener("mouse_click", onButtonClicked);
            toothDBtn.userData = targetIndex;
            targetWnd.AddWindow(toothDBtn);
            m_buttons.Add(toothDBtn);

            // Tooth +
            GUIButtonOld toothUBtn = GUIUtil.CreateButton("toothUpBtn", 432, 0, "Buttons", "arrowUp");
            toothUBtn.AddGraphic(createHitBox(toothUBtn.width * 2, toothUBtn.height * 2));
            toothUBtn.addEventListener("mouse_click", onButtonClicked);
            toothUBtn.userData = targetIndex;
            targetWnd.AddWindow(toothUBtn);
            m_buttons.Add(toothUBtn);

            // Target type label.
            TextField typeTF = TextField.Create(GameFonts.fontDescription, 550, -50, 50, 50);
            typeTF.userData = targetIndex;
            typeTF.text = "Type " + LargeGear.targetController.GetTargetType(targetIndex);
            m_typeTF.Add(typeTF);
            targetWnd.AddGraphic(typeTF);

            // Type -
            GUIButtonOld typeDBtn = GUIUtil.CreateButton("typeDownBtn", 526, 0, "Buttons", "arrowDown");
            typeDBtn.AddGraphic(createHitBox(typeDBtn.width * 2, typeDBtn.height * 2));
            typeDBtn.addEventListener("mouse_click", onButtonClicked);
            typeDBtn.userData = targetIndex;
            targetWnd.AddWindow(typeDBtn);
            m_buttons.Add(typeDBtn);

            // Type +
            GUIButtonOld typeUBtn = GUIUtil.CreateButton("typeUpBtn", 592, 0, "Buttons", "arrowUp");
            typeUBtn.AddGraphic(createHitBox(typeUBtn.width * 2, typeUBtn.height * 2));
            typeUBtn.addEventListener("mouse_click", onButtonClicked);
            typeUBtn.userData = targetIndex;
            targetWnd.AddWindow(typeUBtn);
            m_buttons.Add(typeUBtn);

            AddWindow(targetWnd);
        }

        /// <summary>
        /// Zero alpha keeps the sprite hidden while it still spans w by h from the owner's origin.
        /// </summary>
        private DisplayObject createHitBox(float w, float h)
        {
            DisplayObject hitBox = GraphicsUtility.CreateSprite(0, 0, w, h);
            hitBox.name = "hitBox";
            hitBox.alpha = 0.0f;
            return hitBox;
        }

        #region event callbacks
        /// <summary>
        /// Dispatches on the sender's name, and names outside these cases have no effect.
        /// </summary>
        private void onButtonClicked(Evlenex.Systems.EventHandling.GameEvent ge)
		{
			GUIButtonOld w = ge.sender as GUIButtonOld;
            int targetNum = (int)w.userData;
            int tooth = 0;
			
			switch(w.name)
			{
			case "Close":
				Release();
				break;
            case "onOffBtn":
                LargeGear.targetController.ToggleTargetVisibility(targetNum);
                SetVisibilityText(targetNum);
                break;
            case "toothDownBtn":
                //-1 down 
                tooth = LargeGear.targetController.ModifyTargetTooth(targetNum, -1);
                GetToothFieldByIndex(targetNum).text = "Target " + tooth;
                break;
            case "toothUpBtn":
                //+1 up
                tooth = LargeGear.targetController.ModifyTargetTooth(targetNum, 1);
                GetToothFieldByIndex(targetNum).text = "Target " + tooth;
                break;
            case "typeDownBtn":
                //-1 down 
                LargeGear.targetController.ModifyTargetType(targetNum, -1);
                GetTypeFieldByIndex(targetNum).text = "Type " + LargeGear.targetController.GetTargetType(targetNum);
                break;
            case "typeUpBtn":
                //+1 up
                LargeGear.targetController.ModifyTargetType(targetNum, 1);
                GetTypeFieldByIndex(targetNum).text = "Type " + LargeGear.targetController.GetTargetType(targetNum);
                break;
			}
		}

        /// <summary>
        /// Flips the text of every label whose userData equals tfIndex instead of asking the
        /// controller: "On" becomes "Off" and anything else becomes "On".
        /// </summary>
        private void SetVisibilityText(int tfIndex)
        {
            for (int i = 0; i < m_OnOffTF.Count; i++)
            {
                if ((int)m_OnOffTF[i].userData == tfIndex)
                {
                    if(m_OnOffTF[i].text == "On")
                    {
                        m_OnOffTF[i].text = "Off";
                    }
                    else
                    {
                        m_OnOffTF[i].text = "On";
                    }
                }
            }
        }

        /// <summary>
        /// Linear search returning the first tooth label for the index, or null when none matches;
        /// CreateTargetWindow gives each target index exactly one label.
        /// </summary>
        private TextField GetToothFieldByIndex(int tfIndex)
        {
            for (int i = 0; i < m_toothTF.Count; i++)
            {
                if((int)m_toothTF[i].userData == tfIndex)
                {
                    return m_toothTF[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The same search over the type labels.
        /// </summary>
        private TextField GetTypeFieldByIndex(int tfIndex)
        {
            for (int i = 0; i < m_typeTF.Count; i++)
            {
                if ((int)m_typeTF[i].userData == tfIndex)
                {
                    return m_typeTF[i];
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// The base release runs first, then each stored button loses the listener, so a Close
        /// click detaches its own listener from inside its handler.
        /// </summary>
        public override void Release()
        {
            base.Release();

            foreach(GUIButtonOld b in m_buttons)
            {
                b.removeEventListener("mouse_click", onButtonClicked);
            }
        }
    }
}
