using UnityEngine;

namespace Evlenex.Library.Utilities
{
	/// <summary>
	/// Hex colour helpers.
	/// </summary>
	public class ColorUtility
	{
		/// <summary>
		/// 0xRRGGBB to an opaque colour.
		/// </summary>
		public static Color RGBToColor(uint rgb)
		{
			return ARGBToColor(0xFF000000 | rgb);
		}

		/// <summary>
		/// 0xAARRGGBB to a colour with alpha.
		/// </summary>
		public static Color ARGBToColor(uint argb)
		{
			return new Color(((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f, (argb & 0xFF) / 255f, ((argb >> 24) & 0xFF) / 255f);
		}
	}
}
