using UnityEngine;

namespace Engine.Systems.SpriteAnimation
{
	/// <summary>
	/// Model for storing individual frame information
	/// </summary>
	public class SpriteFrameData
	{
		public string name;
		public Vector2 uvOffset;
		public Vector2 uvScale;
		public Vector2 frameSize;
		public Vector2 spriteColorRect;
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		public SpriteFrameData(string szName, int nX, int nY, int nWidth, int nHeight, int nTextureWidth, int nTextureHeight, int nSpriteWidth, int nSpriteHeight, int nSpriteColorX, int nSpriteColorY)
		{
			// All pixel values are integers. A texture width, height or sprite dimension of 0
			// yields infinite or NaN values rather than an exception.
			this.name = szName;
			
			// Use a function to translate pixel data into UV coords (0 - 1.0f)
			uvOffset = PixelCoordToUVCoord(new Vector2((float)nX, (float)nY), new Vector2((float)nWidth, (float)nHeight), new Vector2((float)nTextureWidth, nTextureHeight));
			// E.g. a 64x32 frame on a 256x128 sheet gives a scale of (0.25, 0.25).
			uvScale = PixelSizeToUVSize(new Vector2((float)nWidth, (float)nHeight), new Vector2((float)nTextureWidth, (float)nTextureHeight));
			
			// keep track of the sprite size
			frameSize = new Vector2(((float)nWidth / (float)nSpriteWidth) * nSpriteWidth, ((float)nHeight / (float)nSpriteHeight) * (float)nSpriteHeight);
			
			// store the sprite color rect
			spriteColorRect = new Vector2((float)nSpriteColorX, (float)nSpriteColorY);
		}
		
		/// <summary>
		/// Translates a pixel set into UV coordinates for a quad.
		/// </summary>
		/// <param name="pt">The starting point of the quad in pixels (usually sprite sheet offset)</param>
		/// <param name="size">The size of the sprite in pixels</param>
		/// <param name="texSize">The size of the sprite sheet (dimensions)</param>
		/// <returns>Pixel data translated into UV coordinates</returns>
		private static Vector2 PixelCoordToUVCoord(Vector2 pt, Vector2 size, Vector2 texSize)
		{
			// Pixel y counts down from the top, UV y counts up from the bottom. E.g. y=32, h=32 on
			// a 128-high sheet gives 1 - (0.25 + 0.25) = 0.5.
			Vector2 _UVCoord = new Vector2(pt.x / texSize.x, pt.y / texSize.y);
			Vector2 _UVSize = PixelSizeToUVSize(size, texSize);

			// Flip the Y coord
			_UVCoord.y = 1.0f - (_UVSize.y + _UVCoord.y);

			return _UVCoord;
		}
		
		/// <summary>
		/// Translates pixel data for a quad into UV coordinates.
		/// </summary>
		/// <param name="size">The size of the sprite in pixels</param>
		/// <param name="texSize">The size of the sprite sheet (dimensions)</param>
		/// <returns>Pixel data translated into UV coordinates</returns>
		private static Vector2 PixelSizeToUVSize(Vector2 size, Vector2 texSize)
		{
			Vector2 _UVSize = new Vector2(size.x / texSize.x, size.y / texSize.y);
			return _UVSize;
		}
	}
}
