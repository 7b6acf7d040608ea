/*
 * Editing screen for the drive gears. The constructor centres the window, adds an aspect scaler
 * and places an edit button below each of the first four gear positions, storing the gear index in
 * the button's userData. One handler serves every button by switching on its name: an edit click
 * builds a full-screen options menu for that gear, whose add, remove, remove-gear and close
 * buttons route back to the same handler.
 */
using UnityEngine;
using Game.UserInterface;
using Evlenex.Systems.EventHandling;
using Engine.Systems.GUISys;
using Engine.Systems.EventDispatcherSystem;
using System.Collections.Generic;
using Engine.Core.Graphics;
using Engine.Library.Utilities;
using Game.GameObjects;
using Game.Systems;
using Game.UserData;
using Evlenex.Library.Utilities;

namespace Game.Menus
{
	public class GearMenu : GUIWindowOld
	{
		/// <summary>
		/// Holds the edit buttons only; option-menu buttons are not added to it.
		/// </summary>
		private List<GUIButtonOld> m_buttons;
		private List<Vector2> m_buttonPositions;
		
		/// <summary>
		/// The options menu currently open, replaced on each edit click and released on close.
		/// </summary>
		private GUIWindowOld m_GearOptions;
		
		/// <summary>
		/// Tooth count label of the most recently built options menu; add and remove clicks rewrite
		/// it.
		/// </summary>
		private TextField m_toothCountTF;

		public GearMenu ()
		{
			name = "Gearmenu";
		
			x = GameConstants.SCREEN_WIDTH / 2;
			y = GameConstants.SCREEN_HEIGHT / 2;
			
			// Apply aspect scaler
			container.gameObject.AddComponent<AspectScaler>().window = this;
			
			GameManager.driveGearController.GetGearPosition(0);
			
			
			m_buttons = new List<GUIButtonOld>();
			
			m_buttonPositions = new List<Vector2>();
			m_buttonPositions.Add(GameManager.driveGearController.GetGearPosition(0));
			m_buttonPositions.Add(GameManager.driveGearController.GetGearPosition(1));
			m_buttonPositions.Add(GameManager.driveGearController.GetGearPosition(2));
			m_buttonPositions.Add(GameManager.driveGearController.GetGearPosition(3));
			
			ShowEditButtons();
						
		}
		
		private void ShowEditButtons()
		{
			for (int ii = 0; ii < m_buttonPositions.Count; ii++)
			{
				AddWindow(CreateEditButton(ii, m_buttonPositions[ii]));
			}
		}
		
		private GUIButtonOld CreateEditButton(int targetGear, Vector2 pos)
		{
			GUIButtonOld button = GUIUtil.CreateButton("editBtn", pos.x, pos.y, "Buttons", "btn_edit");
			
			// Places the button 70 units below the gear position it edits.
			button.y += 70;
						
			button.addEventListener("mouse_click", onButtonClicked);
			button.userData = targetGear;
			
			m_buttons.Add(button);
			
			return button;
		}
		
		private void onButtonClicked(GameEvent ge)
		{
			GUIButtonOld button = ge.sender as GUIButtonOld;
			// -1 marks a button without userData, such as close; CreateGearOptionsMenu returns
			// null for it, so no window is added.
			int gearIndx = -1;
			
			if (button.userData != null)
			{
				gearIndx = (int)button.userData;
			}
			
			switch (button.name)
			{
			case "editBtn":
				m_GearOptions = CreateGearOptionsMenu(gearIndx);
				GameManager.driveGearController.ShowGear(gearIndx);
				if (m_GearOptions != null)
				{
					GUISystemOld.AddWindow(m_GearOptions);
				}
				break;
			case "close":
				// Close expects an options menu to be open; it releases it and clears the
				// reference.
				m_GearOptions.Release();
				m_GearOptions = null;
				break;
			case "addTooth":
				// The label is read back from the controller after the change rather than
				// incremented locally, so it shows whatever count the controller holds.
				GameManager.driveGearController.ModifyTooth(gearIndx, 1); 
				m_toothCountTF.text = GameManager.driveGearController.GetToothCount(gearIndx).ToString();
				break;
			case "removeTooth":
				GameManager.driveGearController.ModifyTooth(gearIndx, -1);
				m_toothCountTF.text = GameManager.driveGearController.GetToothCount(gearIndx).ToString();
				break;
			case "removeGear":
				GameManager.driveGearController.HideGear(gearIndx);
				break;
			}
		}
		
		private GUIWindowOld CreateGearOptionsMenu(int gearIndx)
		{
			if (gearIndx == -1)
			{
				return null;
			}
			
			GUIWindowOld menu = new GUIWindowOld();
			menu.name = "GearMenu" + gearIndx;
			
			DisplayObject bg =  GraphicsUtility.CreateSprite(0, 0, GameConstants.SCREEN_WIDTH, GameConstants.SCREEN_HEIGHT);
			// Alpha 0xcc is 204 of 255, about 80% opacity, so the overlay dims the screen behind
			// it.
			bg.color = ColorUtility.ARGBToColor(0xccffffff);
			menu.AddGraphic(bg);
			
			GUIWindowOld displayTool = new GUIWindowOld();
			displayTool.container.gameObject.AddComponent<AspectScaler>().window = displayTool;
			DisplayObject gearImg = GUIUtil.CreateImage("Gears", "drive_gear_" + LargeGear.currentLevel.stage.stageID, 0, 0, "gearImg");
			gearImg.x = -gearImg.width / 2;
			gearImg.y =  -gearImg.width / 2;
			displayTool.AddGraphic(gearImg);
			displayTool.x = GameConstants.SCREEN_WIDTH / 2;
			displayTool.y = 90;
			
			menu.AddWindow(displayTool);
			
			// Shifted by half its width and height to centre on the display tool's origin, and
			// kept in the field so later clicks can update it.
			m_toothCountTF = TextField.Create(GameFonts.fontDriveGear, 0,0,50,50);
            m_toothCountTF.x = -m_toothCountTF.width / 2;
            m_toothCountTF.y = -m_toothCountTF.height / 2;
			m_toothCountTF.text = GameManager.driveGearController.GetToothCount(gearIndx).ToString();
			
			displayTool.AddGraphic(m_toothCountTF);
			
			// The four option buttons are centred horizontally and stacked 128 units apart at y
			// 222, 350, 478 and 606.
			GUIButtonOld addButton = GUIUtil.CreateButtonWithText(
				"addTooth",
				GameConstants.SCREEN_WIDTH / 2,
				222f,
				"Add tooth",
				GameFonts.fontButton,
				"Buttons",
				"btn_large");
			addButton.container.gameObject.AddComponent<AspectScaler>().window = addButton;
			
			
			// Each gear-specific button carries the index so the shared handler knows which gear
			// to change.
			addButton.userData = gearIndx;
			addButton.addEventListener("mouse_click", onButtonClicked);
			menu.AddWindow(addButton);
			
			GUIButtonOld removeButton = GUIUtil.CreateButtonWithText(
				"removeTooth",
				GameConstants.SCREEN_WIDTH / 2,
				350f,
				"Remove tooth",
				GameFonts.fontButton,
				"Buttons",
				"btn_large");
			removeButton.container.gameObject.AddComponent<AspectScaler>().window = removeButton;

			
			removeButton.userData = gearIndx;
			removeButton.addEventListener("mouse_click", onButtonClicked);
			
			menu.AddWindow(removeButton);
			
			GUIButtonOld removeGear = GUIUtil.CreateButtonWithText(
				"removeGear",
				GameConstants.SCREEN_WIDTH / 2,
				478f,
				"Remove gear",
				GameFonts.fontButton,
				"Buttons",
				"btn_large");
			removeGear.container.gameObject.AddComponent<AspectScaler>().window = removeGear;
			removeGear.userData = gearIndx;
			removeGear.addEventListener("mouse_click", onButtonClicked);
			menu.AddWindow(removeGear);
			
			GUIButtonOld closeButton = GUIUtil.CreateButtonWithText(
				"close",
				GameConstants.SCREEN_WIDTH / 2,
				606f,
				"Close",
				GameFonts.fontButton,
				"Buttons",
				"btn_large");
			closeButton.container.gameObject.AddComponent<AspectScaler>().window = closeButton;

			// Close gets no userData, so the handler sees index -1 and runs only the close case.
			closeButton.addEventListener("mouse_click", onButtonClicked);
			
			menu.AddWindow(closeButton);
			
			return menu;
		}
}
}
