using Game.UserData;

namespace Game.GameObjects.Controllers
{
	/// <summary>
	/// Owns the target slots on the large gear: loads a level's targets into them, drops the ones the
	/// pointer reaches, and edits them for TargetMenu. Slots the level leaves unused stay unset and
	/// hidden, and every member that reads target data skips them.
	/// </summary>
	public class TargetController
	{
		private Target[] m_Targets;

		/// <summary>
		/// Needs LargeGear.gearWindow, which the targets are attached to.
		/// </summary>
		public TargetController(int nMaxTargets)
		{
			m_Targets = new Target[nMaxTargets];
			for (int i = 0; i < nMaxTargets; i++)
			{
				m_Targets[i] = new Target(0, i);
			}
		}

		public int totalTargets
		{
			get { return m_Targets.Length; }
		}

		public void SetTargets(TargetData[] targets)
		{
			for (int i = 0; i < m_Targets.Length; i++)
			{
				if (i < targets.Length)
				{
					m_Targets[i].Modify(targets[i]);
				}
				else
				{
					m_Targets[i].visible = false;
				}
			}
		}

		/// <summary>
		/// Drops every visible target on the tooth that has not dropped yet.
		/// </summary>
		public void CheckTargets(int nCurrentTooth)
		{
			foreach (Target t in m_Targets)
			{
				if (t.isSet && t.CheckTarget(nCurrentTooth))
				{
					t.DropTarget();
				}
			}
		}

		/// <summary>
		/// True once every visible required target has finished dropping.
		/// </summary>
		public bool AllTargetsFound()
		{
			foreach (Target t in m_Targets)
			{
				if (t.isSet && t.visible && t.required && !t.targetFinished)
				{
					return false;
				}
			}
			return true;
		}

		public int TotalRequired()
		{
			int nCount = 0;
			foreach (Target t in m_Targets)
			{
				if (t.isSet && t.visible && t.required)
				{
					nCount++;
				}
			}
			return nCount;
		}

		public void ShowIcons()
		{
			foreach (Target t in m_Targets)
			{
				t.ShowIcon();
			}
		}

		/// <summary>
		/// Shows the tooth numbers in place of the icons.
		/// </summary>
		public void HideIcons()
		{
			foreach (Target t in m_Targets)
			{
				t.HideIcon();
			}
		}

		public void Update(float dt)
		{
			foreach (Target t in m_Targets)
			{
				t.Update(dt);
			}
		}

		/// <summary>
		/// Makes the targets collectable again for a restart.
		/// </summary>
		public void Reset()
		{
			foreach (Target t in m_Targets)
			{
				t.targetDropped = false;
				t.targetFinished = false;
				t.ShowIcon();
			}
		}

		public void Release()
		{
			foreach (Target t in m_Targets)
			{
				t.Release();
			}
		}

		public bool GetTargetVisibility(int index)
		{
			return m_Targets[index].visible;
		}

		public void ToggleTargetVisibility(int index)
		{
			m_Targets[index].visible = !m_Targets[index].visible;
		}

		public int GetTargetTooth(int index)
		{
			return m_Targets[index].isSet ? m_Targets[index].targetTooth : 0;
		}

		/// <summary>
		/// Index of the target's item in GameData.items.
		/// </summary>
		public int GetTargetType(int index)
		{
			return m_Targets[index].isSet ? m_Targets[index].targetType : 0;
		}

		/// <summary>
		/// Moves the target by nDelta teeth (wrapping round the gear) and returns its new tooth.
		/// </summary>
		public int ModifyTargetTooth(int index, int nDelta)
		{
			if (!m_Targets[index].isSet)
			{
				return 0;
			}
			m_Targets[index].targetTooth = m_Targets[index].targetTooth + nDelta;
			return m_Targets[index].targetTooth;
		}

		/// <summary>
		/// Steps the target's item through GameData.items, wrapping at either end and passing over
		/// keys the target may not take.
		/// </summary>
		public void ModifyTargetType(int index, int nDelta)
		{
			Target t = m_Targets[index];
			if (!t.isSet)
			{
				return;
			}
			int nItem = t.targetType;
			do
			{
				nItem = (nItem + nDelta + GameData.items.Length) % GameData.items.Length;
			}
			while (!t.SetTargetType(GameData.items[nItem], true));
		}
	}
}
