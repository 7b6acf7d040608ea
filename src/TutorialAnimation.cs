using UnityEngine;

/// <summary>
/// First-run "tap and turn" tutorial on the Tutorial prefab. Its Animation plays Loops times and
/// then counts as faded out; the pointing hand can also be replayed on its own as a hint.
/// </summary>
public class TutorialAnimation : MonoBehaviour
{
	[SerializeField]
	private Animation m_HandAnimation;

	private int m_nLoops = 1;
	private int m_nLoopsLeft;

	public int Loops
	{
		set { m_nLoops = value; }
	}

	/// <summary>
	/// True once the last loop has played out (HUD reads it in the frame the animation stops).
	/// </summary>
	public bool bFaded
	{
		get { return m_nLoopsLeft == 1 && !tutorial.isPlaying; }
	}

	public Animation tutorial
	{
		get { return GetComponent<Animation>(); }
	}

	public void play()
	{
		m_nLoopsLeft = m_nLoops;
		tutorial.Play();
	}

	public void stop()
	{
		m_nLoopsLeft = 0;
		tutorial.Stop();
	}

	public void playHandAnim()
	{
		m_HandAnimation.Play();
	}

	private void Update()
	{
		if (m_nLoopsLeft > 1 && !tutorial.isPlaying)
		{
			m_nLoopsLeft--;
			tutorial.Play();
		}
	}
}
