using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Engine.Systems.SpriteAnimation
{
	/// <summary>
	/// Animation data class.
	/// </summary>
	public class SpriteAnimationData
	{
		public string name;
		public int frameRate;
		public Vector2 textureSize;
		public SpriteFrameData[] frames;
		
		/// <summary> 
		/// Class constructor.
		/// </summary>
		/// <param name="szName">The name of the animation</param>
		/// <param name="nFrameRate">The frame rate of the animation</param>
		/// <param name="texSize">The size of the sprite sheet (dimensions)</param>
		/// <param name="frameData">List of data that describes the animation</param>
		public SpriteAnimationData(string szName, int nFrameRate, Vector2 texSize, SpriteFrameData[] frameData)
		{
			// The arrays are stored by reference, not copied.
			this.name = szName;
			this.frameRate = nFrameRate;
			this.textureSize = texSize;
			this.frames = frameData;
		}
		
		/// <summary>
		/// Given a well-formed XML document as a string, generate animation data
		/// </summary>
		/// <param name="szAnimData">An XML document as a string</param>
		/// <returns>An array of sprite animation data</returns>
		public static SpriteAnimationData[] CreateAnimationData(string szAnimData)
		{
			// Expects /Animations/Animation nodes with Name, FrameRate, TextureWidth,
			// TextureHeight, SpriteWidth and SpriteHeight. Any missing attribute, or a non-integer
			// value, throws.
			List<SpriteAnimationData> _resultAnimData = new List<SpriteAnimationData>();
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(szAnimData);
			
			XmlNodeList nodeList = doc.SelectNodes("/Animations/Animation");
			
			foreach (XmlNode animNode in nodeList)
			{
				// Texture and sprite sizes come from the parent Animation node and are repeated
				// for every frame.
				XmlNodeList animNodeList = animNode.SelectNodes("Frame");
				List<SpriteFrameData> _animFrames = new List<SpriteFrameData>();
				
				foreach (XmlNode frameNode in animNodeList)
				{
					_animFrames.Add(new SpriteFrameData(
									frameNode.Attributes["Name"].Value, 
									Convert.ToInt32(frameNode.Attributes["FrameX"].Value), 
									Convert.ToInt32(frameNode.Attributes["FrameY"].Value), 
									Convert.ToInt32(frameNode.Attributes["FrameWidth"].Value), 
									Convert.ToInt32(frameNode.Attributes["FrameHeight"].Value),
									Convert.ToInt32(animNode.Attributes["TextureWidth"].Value),
									Convert.ToInt32(animNode.Attributes["TextureHeight"].Value),
									Convert.ToInt32(animNode.Attributes["SpriteWidth"].Value),
									Convert.ToInt32(animNode.Attributes["SpriteHeight"].Value),
									Convert.ToInt32(frameNode.Attributes["ColorX"].Value),
									Convert.ToInt32(frameNode.Attributes["ColorY"].Value)));
				}
				
				// Output order follows document order, so index 0 is the first Animation, which
				// AnimatedSprite.Initialize plays first.
				SpriteAnimationData _animData = new SpriteAnimationData(animNode.Attributes["Name"].Value,
	                                                                    Convert.ToInt32(animNode.Attributes["FrameRate"].Value),
	                                                                    new Vector2((float)Convert.ToInt32(animNode.Attributes["TextureWidth"].Value), (float)Convert.ToInt32(animNode.Attributes["TextureHeight"].Value)),
	                                                                    _animFrames.ToArray());
				_resultAnimData.Add(_animData);
			}
			
			return _resultAnimData.ToArray();
		}
		
	}
}
