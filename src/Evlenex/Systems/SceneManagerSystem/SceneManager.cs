using UnityEngine;

namespace Evlenex.Systems.SceneManagerSystem
{
	/// <summary>
	/// Loads scenes and carries arguments from one scene to the next.
	/// </summary>
	public class SceneManager
	{
		private static object[] m_Arguments;

		/// <summary>
		/// Handed to the next scene, which reads them in Start.
		/// </summary>
		public static object[] arguments { get { return m_Arguments; } set { m_Arguments = value; } }

		public static void LoadScene(string szScene)
		{
			Application.LoadLevel(szScene);
		}
	}
}
