using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using Engine.Core.Graphics;
using Engine.Systems;

namespace Engine.Systems.LocalAssets
{
	/// <summary>
	/// LocalResources class
	/// </summary>
	public class LocalResources 
	{
		/// <summary>
		/// Initializes the LocalResources manager.
		/// </summary>
		/// <param name="configPath">Full path to the XML configuration file</param>
		/// <param name="szDefaultPlatform">The default platform name to use</param>
		/// <param name="platform">The platform to use</param>
		public static void Initialize(string configPath, string szDefaultPlatform, string platform)
		{
			// Both tables are rebuilt on every call, so a second Initialize drops everything
			// loaded before it.
			m_DefaultResources = new Dictionary<string, AssetMetaData>();
			m_Resources = new Dictionary<string, AssetMetaData>();
			
			// configPath is a Resources-relative path without extension, as Resources.Load
			// expects; a missing file leaves assetDoc null and the next line throws.
			TextAsset assetDoc = Resources.Load(configPath, typeof(TextAsset)) as TextAsset;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(assetDoc.text);
			
			XmlNodeList nodeList = doc.SelectNodes("/Resources/Asset");

			// Every Asset node needs Path, Platform and Name attributes; SizeX and SizeY are
			// optional and stay 0 when absent.
			foreach (XmlNode node in nodeList)
			{
				AssetMetaData metaData = new AssetMetaData();
				metaData.path = node.Attributes["Path"].Value;
				metaData.size = new Vector2(0.0f, 0.0f);
				
				if (node.Attributes["SizeX"] != null)
					metaData.size.x = float.Parse(node.Attributes["SizeX"].Value, CultureInfo.InvariantCulture);
				
				if (node.Attributes["SizeY"] != null)
					metaData.size.y = float.Parse(node.Attributes["SizeY"].Value, CultureInfo.InvariantCulture);
					
				// These two checks are independent, so when platform equals szDefaultPlatform one
				// entry lands in both tables. A repeated Name overwrites, so the last matching
				// node wins.
				if (node.Attributes["Platform"].Value == platform)
					m_Resources[node.Attributes["Name"].Value] = metaData;
					
				if (node.Attributes["Platform"].Value == szDefaultPlatform)
					m_DefaultResources[node.Attributes["Name"].Value] = metaData;
			}
		}

        /// <summary>
        /// Creates a sprite from the specified texture asset
        /// </summary>
        /// <param name="szPackageName">The asset package name</param>
        /// <param name="szAssetName">The name of the asset to find</param>
        /// <returns>A new sprite</returns>
		public static DisplayObject CreateSprite(string szPackageName, string szAssetName)
		{
			// Fills in meta data even when the load fails, because GetAssetMetaData never returns
			// null.
			AssetMetaData _metaData;
			Texture _texture = CreateAsset(szPackageName, szAssetName, out _metaData) as Texture;
			
			// One of these is required
			if (_texture == null)
				return GraphicsUtility.CreateSprite();
			
			// A zero size in the meta data means "keep whatever size the texture gives"; a single
			// nonzero axis still triggers the override, with 0 on the other axis.
			DisplayObject _sprite = GraphicsUtility.CreateSprite();
			_sprite.setTexture(_texture);
			
			// Set the asset texture size, if it has one
			if (_metaData.size.sqrMagnitude > 0.0f)
				_sprite.setTextureSize(_metaData.size.x, _metaData.size.y);

			return _sprite;
		}

        /// <summary>
        /// Gets an asset from the package
        /// </summary>
        /// <param name="szPackageName">The name of the package to get the asset from</param>
        /// <param name="szAssetName">The asset name to get</param>
        /// <returns>An asset object</returns>
		public static object CreateAsset(string szPackageName, string szAssetName)
		{
			AssetMetaData _metaData;
			return CreateAsset(szPackageName, szAssetName, out _metaData);
		}
		
		/// <summary>
        /// Gets an asset from the package (alternate version)
        /// </summary>
        /// <param name="szPackageName">The name of the package to get the asset from</param>
        /// <param name="szAssetName">The asset name to get</param>
        /// <param name="metaData">Associated asset meta data</param>
        /// <returns>An object</returns>
		public static object CreateAsset(string szPackageName, string szAssetName, out AssetMetaData metaData)
		{
			// get the meta data from the asset
			AssetMetaData _metaData = GetAssetMetaData(szAssetName);
			// The out value is assigned before loading so callers get a path to report even if the
			// load returns null.
			metaData = _metaData;
			
			// NOTE: The package name is currently not used
			object _object = Resources.Load(_metaData.path);
			
			// A failed load only logs and returns null; callers such as CreateSprite must handle
			// null.
			if (_object == null)
				Debug.LogError("LocalResources::CreateAsset() - Asset name '" + _metaData.path + "' not found!");
			
			return _object;
		}
		
		/// <summary>
		/// Creates a centered sprite, similar to LocalResources.createSprite(), however,
		/// the image is automatically centered, with no pivot
		/// </summary>
        /// <param name="szPackageName">The asset package name</param>
        /// <param name="szAssetName">The name of the asset to find</param>
        /// <returns>A new sprite</returns>
		public static DisplayObject CreateCenteredSprite(string szPackageName, string szAssetName)
		{
			// Moving by half the size puts the sprite's midpoint at its parent's origin, e.g. a
			// 64x32 sprite goes to (-32, -16).
			DisplayObject _sprite = CreateSprite(szPackageName, szAssetName);
			
			_sprite.x = -_sprite.width / 2.0f;
			_sprite.y = -_sprite.height / 2.0f;
			
			return _sprite;
		}
		
		/// <summary>
		/// Creates a top aligned sprite, similar to LocalResources.createSprite(), however,
		/// the sprite is automatically centered along the top
		/// </summary>
        /// <param name="szPackageName">The asset package name</param>
        /// <param name="szAssetName">The name of the asset to find</param>
        /// <returns>A new sprite</returns>
		public static DisplayObject CreateTopAlignedSprite(string szPackageName, string szAssetName)
		{
			// Only x is centred, so the top edge stays at the parent's origin.
			DisplayObject _sprite = CreateSprite(szPackageName, szAssetName);
			_sprite.x = -_sprite.width / 2.0f;
			
			return _sprite;
		}
		
		/// <summary>
		/// Creates a bottom aligned sprite, similar to LocalResources.createSprite(), however,
		/// the sprite is automatically centered along the bottom
		/// </summary>
        /// <param name="szPackageName">The asset package name</param>
        /// <param name="szAssetName">The name of the asset to find</param>
        /// <returns>A new sprite</returns>
		public static DisplayObject CreateBottomAlignedSprite(string szPackageName, string szAssetName)
		{
			DisplayObject _sprite = CreateSprite(szPackageName, szAssetName);
			_sprite.x = -_sprite.width / 2.0f;
			// A full negative height lifts the sprite so its bottom edge sits on the parent's
			// origin, e.g. height 32 gives y = -32.
			_sprite.y = -_sprite.height;
			
			return _sprite;
		}
		
		/// <summary>
		/// Gets the asset meta data, given an asset name
		/// </summary>
		/// <param name="szAssetName">The asset string to find</param>
		/// <returns>Asset meta data</returns>
		private static AssetMetaData GetAssetMetaData(string szAssetName)
		{
			// Lookup order is the current platform first, then the default platform, then the raw
			// name used as a path.
			AssetMetaData _metaData;
			
			if (!m_Resources.TryGetValue(szAssetName, out _metaData) && !m_DefaultResources.TryGetValue(szAssetName, out _metaData))
			{
				// don't quit, just return the original string in the object
				_metaData = new AssetMetaData();
				// With no entry found, size stays the zero vector, so CreateSprite keeps the
				// texture's own size.
				_metaData.path = szAssetName;
			}
			
			return _metaData;
		}
		
		
 		/// <summary>
 		/// Both tables are null until Initialize runs, so any lookup before then throws.
 		/// </summary>
 		private static Dictionary<string, AssetMetaData> m_DefaultResources = null;
		private static Dictionary<string, AssetMetaData> m_Resources;
		
		/// <summary>
		/// Asset meta data class
		/// </summary>
		public class AssetMetaData
		{
			public string path;
			public Vector2 size;
		}
	}
}
