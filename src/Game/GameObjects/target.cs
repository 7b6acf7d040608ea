/*
 * Places one marker on the large gear's rim and animates its collection. The constructor builds a
 * window chain once: a root window rotated to the target tooth, a position window pushed out to
 * the rim, and under that the highlight, the dot and the tooth-number text. Modify must run before
 * any data-backed member, since it supplies the TargetData they read and write. DropTarget reports
 * the hit and starts the drop, and the owner's Update calls slide the dot until it lands and the
 * item is reported collected.
 */
using UnityEngine;
using Engine.Systems.GUISys;
using Engine.Systems;
using Engine.Systems.EventDispatcherSystem;
using Engine.Library.Utilities;
using Engine.Core.Graphics;
using Engine.Systems.LocalAssets;
using Evlenex.Library.Utilities;
using Game.Systems;

namespace Game.GameObjects
{
	public class Target
	{
// Instance Variables
		private GUIWindowOld  m_RootWindow;
		private GUIWindowOld  m_positionWnd;
		private GUIWindowOld  m_targetDot;
		/// <summary>
		/// Base dot speed; DropTarget sets the animation multiplier to 21, so the dot moves 420
		/// units per unit of dt.
		/// </summary>
		private float   m_nDotSpeed = 20;
		private string   m_szGameState;
		private string   m_szTargetAsset;
		private float   m_nAnimationSpeed;
		
		private float   m_nEndY;
		
		private bool   m_bTargetDropped;
		private bool   m_bTargetCompleted = false;
		
		private float 	m_xOffset = 27;
		private float   m_yOffset = 43;
		
		private TextField m_TargetToothTF;
		private GUIWindowOld m_TargetToothTFWnd;
		
		private DisplayObject m_targetDisp;
		private DisplayObject m_powerUpDisp;
		
		private Game.UserData.TargetData m_TargetData;

		public Target(int targetTooth, int targetIndx) {
			m_RootWindow = new GUIWindowOld();
			m_RootWindow.isDepthSorted = false;
			m_RootWindow.name = "Target" + targetIndx;
			
			m_positionWnd = new GUIWindowOld();
			m_positionWnd.isDepthSorted = false;
			m_positionWnd.name = "Poswnd";
			m_RootWindow.AddWindow(m_positionWnd);

			DisplayObject img = LocalResources.CreateSprite("Gears", "target_Highlight");
			img.x -= m_xOffset * Main.ResOffset;
			img.y -= m_yOffset * Main.ResOffset;
			img.name = "img";
			m_positionWnd.AddGraphic(img);

			// Create the target dot lit up
			m_targetDot = new GUIWindowOld();
			m_positionWnd.AddWindow(m_targetDot);
			
			m_TargetToothTFWnd = new GUIWindowOld();
			m_positionWnd.AddWindow(m_TargetToothTFWnd);
			
			// The text window sits at (1, 47) times ResOffset, the same spot as the power-up
			// sprite, so HideIcon and ShowIcon swap one for the other.
			m_TargetToothTFWnd.x = 1 * Main.ResOffset;
			m_TargetToothTFWnd.y = (46+1) * Main.ResOffset;
			
			m_TargetToothTF = TextField.Create(GameFonts.fontDriveGearCurrentTooth, -20, -16, 40, 40 );
			m_TargetToothTF.visible = false;
			m_TargetToothTF.scaleX = m_TargetToothTF.scaleY = Main.ResOffset;
			m_TargetToothTFWnd.AddGraphic(m_TargetToothTF);
			
			m_nEndY = 20 * Main.ResOffset;
			
			m_targetDot.x = 0;
			m_targetDot.y -= (m_positionWnd.height / 2f)  * img.transform.up.y;
			LargeGear.gearWindow.AddWindow(m_RootWindow);
 			
			m_szGameState = "Idle";
		}
		
		public bool isSet
		{
			// False until Modify is called; the other data-backed properties dereference the data,
			// so check this first.
			get { return m_TargetData != null; }
		}
		
		public int id 
		{
			get { return m_TargetData.Id;}
		}
		
		public int targetType
		{
			get { return m_TargetData.item.index; }
		}
		
		public int targetTooth
		{	
			get
			{
				return m_TargetData.TargetTooth; 
			}
			set 
			{
				// Setting wraps and stores the tooth in the data and moves the marker, so it also
				// needs data from Modify.
				UpdateLocation(value);
			}
       	}
		
		public int pointValue
		{
			get { return m_TargetData.PointValue; }
			set { m_TargetData.PointValue = value; }
		}
		
		public bool visible
		{
			get { return m_RootWindow.visible; }
			set { m_RootWindow.visible = value; }
		}
		
		public bool targetDropped
		{
			get { return m_bTargetDropped; }
			set { m_bTargetDropped = value; }
		}
		
		public bool targetFinished
		{
			get { return m_bTargetCompleted; }
			set { m_bTargetCompleted = value; }
		}
		
		public bool required
		{
			get { return m_TargetData.Required;}	
		}
		
		public void HideIcon()
		{
			if (m_bTargetDropped)
			{
				return;
			}
			
			if (m_TargetToothTF)
			{
				m_TargetToothTF.visible = true;	
			}
			
			if (m_powerUpDisp)
			{
				m_powerUpDisp.visible = false;
			}
			
			m_TargetToothTFWnd.container.rotation = Quaternion.identity;
			
		}
		
		public void ShowIcon()
		{
			m_TargetToothTF.visible = false;
			if (!m_bTargetDropped)
			{
				if (m_powerUpDisp)
					m_powerUpDisp.visible = true;
			}
		}
		
		public void Modify(Game.UserData.TargetData td)
		{
			// The data is stored first because SetTargetType and UpdateLocation both read and
			// write it.
			m_TargetData = td;
			m_szTargetAsset = "target_marker1";
			UpdateTargetDot(m_szTargetAsset);
			SetTargetType(td.item);
			visible = td.Visible;
			UpdateLocation(td.TargetTooth);
		}
		
		/// <summary>
		/// Returns false with nothing changed when the item is a key and the controller already
		/// counts the maximum keys per level as required; otherwise it stores the item, optionally
		/// copies asset and point value, rebuilds the power-up and tints the number.
		/// </summary>
		public bool SetTargetType(GameItem item, bool bOverride = false)
		{
			// Our guard
			if (item.type == ItemType.Key) {
				if (LargeGear.targetController.TotalRequired() == GameConstants.MAX_KEYS_PER_LEVEL) {
					return false;
				}
			}
			
			m_TargetData.SetItem(item);
		
			if (bOverride)
			{
				m_TargetData.Asset = item.asset;
				m_TargetData.PointValue = item.pointValue;
 			}
			
			AddPowerUpDisp();
			
			m_TargetToothTF.color = ColorUtility.RGBToColor(item.colorCode);
			m_powerUpDisp.rotation = 0;
			return true;
		}
		
		private void AddPowerUpDisp()
		{
			// Any previous sprite is removed and released before a new one is built from the
			// data's current asset, so repeated calls leave a single power-up.
			if (m_powerUpDisp != null)
			{
				m_positionWnd.RemoveGraphic(m_powerUpDisp);
				m_powerUpDisp.release();
				m_powerUpDisp = null;	
			}
			m_powerUpDisp = LocalResources.CreateCenteredSprite("Gears", m_TargetData.Asset);
			m_positionWnd.AddGraphic(m_powerUpDisp);
			m_powerUpDisp.x = 1*Main.ResOffset;
			m_powerUpDisp.y = (46+1) * Main.ResOffset;
			m_powerUpDisp.setTextureOffset(-m_powerUpDisp.width / 2, -m_powerUpDisp.height / 2 );
			m_powerUpDisp.scaleX = m_powerUpDisp.scaleY = 0.75f;
		}
		
		private void UpdateTargetDot(string szAsset)
		{
			if (m_targetDisp!= null)
			{
				// With a sprite already present and the same asset name, the existing sprite is
				// kept.
				if (szAsset == m_szTargetAsset)
				{
					return;	
				}
				m_targetDot.RemoveGraphic(m_targetDisp);
				m_targetDisp.release();
				m_targetDisp = null;	
			}
			m_targetDisp = LocalResources.CreateCenteredSprite("Gears", m_szTargetAsset);
			m_targetDisp.y += m_targetDisp.height;
			m_targetDot.AddGraphic(m_targetDisp);
		}
		
		private void UpdateLocation(int targetTooth)
		{
			// Wraps by one turn of 65 teeth: 67 becomes 2 and -1 becomes 64.
			if (targetTooth >= 65)
            {
				targetTooth -= 65;
            }
			else if (targetTooth < 0)
            {
				targetTooth += 65;
            }
			
			m_TargetData.TargetTooth = targetTooth;
			m_TargetToothTF.text = targetTooth.ToString();
			

			m_positionWnd.x = (float)-1.1 * Main.ResOffset;
			m_positionWnd.y  =  -180* Main.ResOffset;
			// Each tooth is 360/65, about 5.54 degrees, so tooth 13 rotates the root window 72
			// degrees.
			m_RootWindow.rotation = (360.0f / 65) * targetTooth;
			
		}
		
		public bool CheckTarget(int currentTooth)
		{
			if (currentTooth == m_TargetData.TargetTooth && visible && !m_bTargetDropped)
			{
				return true;
			}
			
			return false;
		}

		public void DropTarget()
		{
			m_bTargetDropped = true;
			m_nAnimationSpeed = 21;
			m_powerUpDisp.visible = false;
			// The hit is reported now; collection is reported later by Update when the drop
			// animation ends.
			GameManager.TargetsHit(m_TargetData);
			m_szGameState = "DropTarget";
		}

		public void Update(float dt)
		{
			switch(m_szGameState)
			{
			case "Idle":
				break;
			case "DropTarget":
				// Advances the dot by speed times dt times 21 until it is within 0.1 of m_nEndY;
				// dt 0.02 moves it 8.4 units a frame.
				if ((m_nEndY - 0.1f) > m_targetDot.y)
				{
					m_targetDot.y += m_nDotSpeed * dt * m_nAnimationSpeed;
				}
				else
				{
					// Snapping to the end removes any overshoot, and returning to Idle makes the
					// collection step run once.
					m_targetDot.y = m_nEndY;
					m_bTargetCompleted = true;
					GameManager.ItemCollected(m_TargetData);
					m_szGameState = "Idle";
				}
				break;
			}
		}
		
		public void Release()
		{
			
		}
	}
}
