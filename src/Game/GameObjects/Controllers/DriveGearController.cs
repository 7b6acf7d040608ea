using System.Collections.Generic;
using UnityEngine;
using Game.UserData;

namespace Game.GameObjects.Controllers
{
	/// <summary>
	/// Owns the level's four drive gears, placed at the stage's drive-gear positions on the large
	/// gear's window, and edits them for GearMenu.
	/// </summary>
	public class DriveGearController
	{
		private List<DriveGear> m_DriveGears = new List<DriveGear>();

		/// <summary>
		/// Needs LargeGear.currentLevel and LargeGear.Window, so it is made during LargeGear.Initialize.
		/// </summary>
		public DriveGearController()
		{
			Vector2[] positions = LargeGear.currentLevel.stage.drivePositions;
			for (int i = 0; i < positions.Length; i++)
			{
				m_DriveGears.Add(new DriveGear(LargeGear.Window, positions[i].x, positions[i].y, i));
			}
		}

		public List<DriveGear> DriveGears
		{
			get { return m_DriveGears; }
		}

		public bool areGearsRotating
		{
			get
			{
				foreach (DriveGear dg in m_DriveGears)
				{
					if (dg.isRotating)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gives the gear with the data's Id its tooth count and the stage's teeth, and shows or hides it.
		/// </summary>
		public void ModifyGear(GearData gd)
		{
			DriveGear dg = m_DriveGears[gd.Id];
			dg.teeth = gd.ToothAmount;
			dg.generateTeeth(LargeGear.currentLevel.stage.gearAsset);
			if (gd.Visible)
			{
				dg.showGear();
			}
			else
			{
				dg.hideGear();
			}
		}

		public void Update(float dt)
		{
			foreach (DriveGear dg in m_DriveGears)
			{
				dg.Update(dt);
			}
		}

		/// <summary>
		/// Lets the gears take input again and shrinks them back to rest.
		/// </summary>
		public void Reset()
		{
			foreach (DriveGear dg in m_DriveGears)
			{
				dg.window.isCollidable = true;
				dg.ScaleDown();
			}
		}

		public void Release()
		{
			foreach (DriveGear dg in m_DriveGears)
			{
				dg.Release();
			}
		}

		/// <summary>
		/// The gears stop taking presses (DriveGear only reacts on a collidable window) and glowing;
		/// turns already under way finish.
		/// </summary>
		public void levelComplete()
		{
			foreach (DriveGear dg in m_DriveGears)
			{
				dg.window.isCollidable = false;
				dg.EndGlowEvent();
			}
		}

		/// <summary>
		/// Shows (1) or hides the large gear that the tutorial hides while it plays.
		/// </summary>
		public void ToggleGearVisibility(int nVisible)
		{
			LargeGear.gearWindow.visible = (nVisible == 1);
		}

		/// <summary>
		/// Position relative to the large gear's centre, which is also GearMenu's origin.
		/// </summary>
		public Vector2 GetGearPosition(int index)
		{
			return new Vector2(m_DriveGears[index].x, m_DriveGears[index].y);
		}

		public int GetToothCount(int index)
		{
			return m_DriveGears[index].teeth;
		}

		public void ShowGear(int index)
		{
			m_DriveGears[index].showGear();
		}

		public void HideGear(int index)
		{
			m_DriveGears[index].hideGear();
		}

		/// <summary>
		/// Keeps the count within the 3 to 20 teeth that the gear art can draw.
		/// </summary>
		public void ModifyTooth(int index, int nDelta)
		{
			int nTeeth = m_DriveGears[index].teeth + nDelta;
			if (nTeeth >= 3 && nTeeth <= 20)
			{
				m_DriveGears[index].teeth = nTeeth;
			}
		}
	}
}
