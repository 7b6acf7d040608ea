using UnityEngine;

namespace Game.GameObjects
{
	/// <summary>
	/// Goomie on one of the character animation prefabs: its Animation, and the body colour and head
	/// that tell one level's goomie from the next.
	/// </summary>
	public class CharacterAnimation : MonoBehaviour
	{
		/// <summary>
		/// Body tints by GameConstants.CalculateGoomieColor (0 to 4).
		/// </summary>
		private static readonly Color[] BODY_COLORS =
		{
			new Color(0.45f, 0.8f, 0.3f), new Color(0.3f, 0.6f, 0.95f), new Color(0.95f, 0.55f, 0.2f),
			new Color(0.75f, 0.4f, 0.9f), new Color(0.95f, 0.8f, 0.25f)
		};

		/// <summary>
		/// Renderers tinted with the body colour.
		/// </summary>
		[SerializeField]
		private Renderer[] m_BodyRenderers = new Renderer[0];

		/// <summary>
		/// One renderer per head variation (0 to 5); only the chosen one is drawn.
		/// </summary>
		[SerializeField]
		private Renderer[] m_HeadRenderers = new Renderer[0];

		public Animation characterAnimation
		{
			get { return GetComponent<Animation>(); }
		}

		public void SetColor(int nColor, int nHeadVariation)
		{
			foreach (Renderer r in m_BodyRenderers)
			{
				r.material.color = BODY_COLORS[nColor];
			}
			for (int i = 0; i < m_HeadRenderers.Length; i++)
			{
				m_HeadRenderers[i].enabled = (i == nHeadVariation);
			}
		}
	}
}
