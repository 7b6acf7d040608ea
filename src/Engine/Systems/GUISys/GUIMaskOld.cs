/*
 * Window holding one collidable mask graphic of the given size, exposed through internalMask so
 * GUIWindowOld.mask can assign it.
 */
using Engine.Core.Graphics;
using Engine.Systems.GUISys;

namespace Engine.Systems.GUISys
{
	public class GUIMaskOld : GUIWindowOld
	{
		private DisplayObject m_Mask;
		
		public GUIMaskOld(float fWidth, float fHeight) : base()
		{
			m_Mask = GraphicsUtility.CreateMask(fWidth, fHeight);
			AddGraphic(m_Mask, true);
		}
		
		public DisplayObject internalMask { get { return m_Mask; } }
	}
}
