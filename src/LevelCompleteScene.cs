/*
 * Shows the end-of-level results and saves them. Start reads the stars and the previous best moves
 * and score from the scene arguments, sorts the collected items, writes any improved record to the
 * user profile and hides every result widget except the score label. UpdateWindow then runs a
 * timed state machine that reveals the character, stars, move counters, key points, item points
 * and the high-score comparison in turn. It counts numbers up under one shared looping tally
 * sound. Button clicks stop that sound and load the menu, the next level or the same level again.
 */
using UnityEngine;
using Evlenex.Systems.Audio;
using Engine.Systems.LocalAssets;
using Evlenex.Systems.SceneManagerSystem;
using Evlenex.Systems.EventHandling;
using Game.GameObjects;
using Game.UserData;
using Game.Systems;

public class LevelCompleteScene : GUIWindow
{
	/// <summary>
	/// Seconds any count-up takes to reach its target. The per-second rate is the target divided by
	/// this, so 20 moves count at 50 per second and finish in 0.4 s.
	/// </summary>
	private const float SCORE_CALC_TIME = 0.4f;
	/// <summary>
	/// Default seconds between reveal states; states 6 to 8 replace it with their own durations.
	/// </summary>
	private const float STATE_DELAY = 0.5f;
	private const float SCORE_COMPARISON_DELAY = 1.5f;
	
	
	[SerializeField]
	private GUITextField m_TxtMoves;
	[SerializeField]
	private GUITextField m_TxtBestMoves;
	[SerializeField]
	private GUITextField m_TxtScore;
	[SerializeField]
	private GUITextField m_TxtHighScore;
	[SerializeField]
	private GUIWindow m_BestMoves;
	[SerializeField]
	private GUIWindow m_BestScore;
	[SerializeField]
	private GUIWindow[] m_Stars;
	[SerializeField]
	private Sprite m_Background;
	[SerializeField]
	private GUIWindow m_GoomyWnd;
	[SerializeField]
	private CharacterAnimation m_Goomy;
	[SerializeField]
	private GUITextField m_TxtGoomyFreed;
	
	
	
	[SerializeField]
	private GUIWindow m_FinalScoreText;
	[SerializeField]
	private GUIWindow m_ScoreText;
	[SerializeField]
	private GUIWindow m_HighScoreText;
	[SerializeField]
	private GUIWindow m_ScoreDiv;
	[SerializeField]
	private GUIWindow m_ScoreEquals;
	/// <summary>
	/// One window per collected key. State 6 indexes this array by key count, so it needs at least
	/// as many entries as keys a level can yield.
	/// </summary>
	[SerializeField]
	private GUIWindow[] m_KeyWnds;
	[SerializeField]
	private GUITextField m_TxtItem;
	[SerializeField]
	private GUIWindow m_ItemIcon;
	
	
	[SerializeField]
	private GUIButton m_NextBtn;
	
	
	
	private int m_nStarsGained;
	private int m_nPrevBestMoves;
	private int m_nBestMoves;
	private int m_nMoves;
	private int m_nPrevBestScore;
	private int m_nFinalScore;
	private int m_nKeys;
	private int m_nKeysTotalPoints;
	
	/// <summary>
	/// Float accumulators behind the count-up text, so small per-frame steps add up before being
	/// floored for display.
	/// </summary>
	private float m_fCalcMoves;
	private float m_fCalcBestMoves;
	private float m_fCalcScore;
	/// <summary>
	/// Start and end of the current score tally segment. The tally rate is their difference over
	/// SCORE_CALC_TIME, so each segment takes about the same time whatever its size.
	/// </summary>
	private int m_nSourceScore;
	private int m_nTargetScore;
	private float m_fItemTimer;
	
	private TargetData[] m_ItemsCollected = new TargetData[0];
	/// <summary>
	/// Starts at -1 so the first advance in state 7 lands on item 0.
	/// </summary>
	private int m_nCurItemIndex = -1;
	
	private int m_nState = 0;
	/// <summary>
	/// With the state at 0 and the clock at STATE_DELAY, the first reveal comes half a second after
	/// the scene opens.
	/// </summary>
	private float m_fTime = STATE_DELAY;
	
	private bool m_bRated;
	
	/// <summary>
	/// Started only when null and always cleared after stopping, so only one tally loop is held at
	/// a time.
	/// </summary>
	private AudioChannel m_SndTally;
	
	private GameObject m_AnimGameObject;
	
	//**
	override protected void Start ()
	{
		base.Start();
		
		Debug.Log("LevelCompleteScene Initialize");
		
		EventTracker.currentState = "LevelComplete";
		
		UserProfile.MarkNextLevelAsSeen(LargeGear.currentLevel);
		
		int i;
		
		// Without arguments the stars stay 0 and both previous values are 0; the second and third
		// arguments are used as the previous best moves and score.
		if(SceneManager.arguments != null) m_nStarsGained = (int)SceneManager.arguments[0];
		int nPrevMoves = SceneManager.arguments != null ? (int)SceneManager.arguments[1] : 0;
		int nPrevPoints = SceneManager.arguments != null ? (int)SceneManager.arguments[2] : 0;
		
		// On the first stage, when no previous best moves were passed, a button animation prefab
		// is attached under the Next button at a fixed local offset.
		if(LargeGear.currentLevel.stage.stageID == 0 && nPrevMoves == 0)
		{
			//add the button stuff
			m_AnimGameObject = Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/ContinueButtonAnimation") as GameObject) as GameObject;
			m_AnimGameObject.name = "ButtonAnimation";
			m_AnimGameObject.transform.parent = m_NextBtn.transform;
			m_AnimGameObject.transform.localPosition = new Vector3(-72,72,4);
		}
	
		m_Background.Start();
		m_Background.SetTexture(LocalResources.CreateAsset(string.Empty, LargeGear.currentLevel.stage.backgroundAsset) as Texture);
		m_Background.GetComponentInChildren<Quad>().transform.localScale = new Vector3(768f, 1024f, 1f);
		m_Background.gameObject.AddComponent<AutoScale2D>();
		
		if(Main.ResOffset != 1f)
			m_Background.scaleX += 0.01f;;
		
        // The body colour number picks which celebration prefab loads. The new instance takes the
        // placeholder's position, the placeholder is destroyed, and m_Goomy then refers to the new
        // animation.
        int bodyColor = GameConstants.CalculateGoomieBody();
        GameObject goomy = Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Goomies/Anim_Celebration_Body" + bodyColor) as GameObject) as GameObject;
		
		
		m_GoomyWnd.AddChild(goomy.transform);
		
		goomy.transform.position = m_Goomy.transform.position;
		Destroy(m_Goomy.gameObject);
		
		m_Goomy = goomy.GetComponent<CharacterAnimation>();
		m_Goomy.SetColor(GameConstants.CalculateGoomieColor(), GameConstants.CalculateGoomieHeadVariation());
		
		for(i=0; i<m_Stars.Length; i++)
			m_Stars[i].visible = false;
		foreach(GUIWindow key in m_KeyWnds)
			key.visible = false;
		
		m_GoomyWnd.visible = false;
		m_TxtGoomyFreed.visible = false;
		m_FinalScoreText.visible = false;
		m_ScoreText.visible = true;
		m_HighScoreText.visible = false;
		m_ScoreDiv.visible = false;
		m_TxtMoves.visible = false;
		m_TxtBestMoves.visible = false;
		m_BestMoves.visible = false;
		m_BestScore.visible = false;
		m_ScoreEquals.visible = false;
		m_TxtScore.visible = false;
		m_TxtHighScore.visible = false;
		m_TxtItem.visible = false;
		m_ItemIcon.visible = false;
		
		// Best moves counts up from 0 in state 4, and state 8 overwrites the high score text.
		m_TxtBestMoves.text = "0";
		m_TxtHighScore.text = "0";
		
		m_nPrevBestMoves = nPrevMoves;
		m_nPrevBestScore = nPrevPoints;
		
		m_nFinalScore = LargeGear.points;
		m_ItemsCollected = LargeGear.collectedItems;
		
		// Keys are only counted and summed for state 6; obstacles are appended and all other items
		// inserted at the front. Collected A, key, obstacle O1, B, obstacle O2 gives one key and
		// the list B, A, O1, O2.
		System.Collections.Generic.List<TargetData> newItems = new System.Collections.Generic.List<TargetData>();
		foreach(TargetData targetData in m_ItemsCollected)
		{
			if(targetData.targetType == ItemType.Key)
			{
				m_nKeys ++;
				m_nKeysTotalPoints += targetData.PointValue;
			}
			else if(targetData.targetType == ItemType.Obstacle)
			{
				newItems.Add(targetData);
			}
			else{
				
				newItems.Insert(0, targetData);
			}
		}	
		
		m_ItemsCollected = newItems.ToArray();
		
		
		m_nMoves = LargeGear.moves;
		
		// A previous best of 0 counts as no record. With a previous best of 12 and 9 moves the
		// best becomes 9; with 15 moves it stays 12.
		bool bSaveBestMove = (m_nMoves < m_nPrevBestMoves) || (m_nPrevBestMoves == 0);
		m_nBestMoves = ((bSaveBestMove)? m_nMoves : m_nPrevBestMoves);
		
		// Points and star progress are only raised, never lowered, and best moves follows the
		// bSaveBestMove rule. The profile is saved once after all three.
		if (UserProfile.GetUserLevel(LargeGear.currentLevel).Points < m_nFinalScore)
		{
			UserProfile.GetUserLevel(LargeGear.currentLevel).Points = m_nFinalScore;
		}
		
		if (UserProfile.GetUserLevel(LargeGear.currentLevel).StarProgress < m_nStarsGained)
		{
			UserProfile.GetUserLevel(LargeGear.currentLevel).StarProgress = m_nStarsGained;
		}
		
		if (m_nPrevBestMoves == 0 || m_nPrevBestMoves > m_nMoves)
		{
			UserProfile.GetUserLevel(LargeGear.currentLevel).BestMoves = m_nMoves;
		}
		
		UserProfile.Save();
		
		
		LoadingGraphic.Hide();
	}
	
	
	
	private void ShowStars()
	{
		for(int i=0; i<m_Stars.Length; i++)
		{
			m_Stars[i].visible = (i < m_nStarsGained);
		}
	}
	
	protected override void Release()
	{
		base.Release();
		
		stopSound();
	}
	
	public override void OnReceiveEvent (GameEvent ge)
	{
		base.OnReceiveEvent(ge);
		
		if(ge.type == "mouse_click")
		{
			// Buttons are told apart by the dispatcher's object name.
			switch(ge.dispatcher.name)
			{
				case "BtnExit":
					Rate();
					stopSound();
					SceneManager.arguments = new object[] {"LevelSelect", LargeGear.currentLevel.stage};
					SceneManager.LoadScene("MainMenu");
					break;
				case "BtnNext":
					Rate();
					
					int nLevel = LargeGear.currentLevel.LevelID + 1;

					// Past the stage's last level the menu opens stage select on the next stage
					// ID, which MainMenuScene clamps to the last existing stage.
					if(nLevel >= LargeGear.currentLevel.stage.levelData.Length)
					{
						Debug.LogWarning("They have completed all of the levels do something");
						SceneManager.arguments = new object[] {"StageSelect", LargeGear.currentLevel.stage.stageID+1};
						SceneManager.LoadScene("MainMenu");
					}
					else
					{
						SceneManager.arguments = new object[] {LargeGear.currentLevel.stage.levelData[LargeGear.currentLevel.LevelID + 1]};
						SceneManager.LoadScene("MainGame");
					}
					stopSound();
					break;
				case "BtnReplay":
					SceneManager.arguments = new object[] {LargeGear.currentLevel};
					SceneManager.LoadScene("MainGame");
					stopSound();
					Rate();
					break;
					
				
			}	
			
		}
	}
	
	public void Rate()
	{
		// Called from state 9 and from every button, but m_bRated limits it to one
		// RateApp.RateThisApp call per scene instance.
		if(LargeGear.currentLevel.LevelID == 9 && !m_bRated)
		{
			m_bRated = true;
			RateApp.RateThisApp();	
		}
	}
	
	public void stopSound()
	{
		if(m_SndTally != null)
		{
			m_SndTally.Stop();
			m_SndTally = null;	
		}
	}
	
	public override void UpdateWindow (float dt)
	{
		base.UpdateWindow(dt);
		
		// When the clock runs out the state advances and the clock resets to STATE_DELAY, unless
		// the new state sets its own time. State 5 has no case, so it is a half-second pause that
		// ends the move counting. Later states rise with no effect beyond the score tally.
		m_fTime -= dt;
		
		if(m_fTime <= 0)
		{
			m_nState ++;
			m_fTime = STATE_DELAY;
			int i;
			
			switch(m_nState)
			{
				case 1: //Goomy appears
					m_GoomyWnd.visible = true;
					break;
				
				case 2:
					m_TxtGoomyFreed.visible = true;
					break;
				
				case 3:
					ShowStars();
					break;
				
				case 4: //Moves and Best Moves
					m_TxtMoves.visible = true;
					m_TxtBestMoves.visible = true;
					break;
				
				case 6: //Score the points and show how many keys
					m_TxtScore.visible = true;
					m_TxtScore.x = 81f;
					m_nSourceScore = 0;
					m_nTargetScore = m_nKeysTotalPoints;
					m_ScoreEquals.visible = true;
					
					for(i=0; i<m_nKeys; i++)
					{
						m_KeyWnds[i].visible = true;
					}
					
					m_fTime = 1f;
					break;
					
				// Lasts one second per item while items change every 0.5 s. With no items the time
				// is 0, so the next frame moves on to state 8.
				case 7: //Score other items
					if(m_ItemsCollected.Length > 0)
					{
						foreach(GUIWindow key in m_KeyWnds)
						{
							key.visible = false;
						}
					}
					
					m_fTime = 1f * m_ItemsCollected.Length;
					break;
				
				
				case 8: //Show comparison to previous high score
					m_TxtScore.x = -79f;
					m_TxtScore.characterSize = 10.41f;
					m_ScoreText.visible = false;
					m_FinalScoreText.visible = true;
					m_HighScoreText.visible = true;
					m_ScoreDiv.visible = true;
					m_ScoreEquals.visible = false;
					m_TxtHighScore.visible = true;
					m_ItemIcon.visible = false;
					m_TxtItem.visible = false;
					m_TxtHighScore.text = m_nPrevBestScore.ToString();
					m_fTime = SCORE_COMPARISON_DELAY;
					
					foreach(GUIWindow key in m_KeyWnds)
					{
						key.visible = false;
					}
					break;
				
				case 9: //Show if new high score
					m_TxtScore.x = 0f;
					m_TxtScore.characterSize = 11.9f;
					m_HighScoreText.visible = false;
					m_ScoreDiv.visible = false;
					m_TxtHighScore.visible = false;
					m_BestScore.visible = (m_nFinalScore > m_nPrevBestScore);

						if (m_nFinalScore > m_nPrevBestScore)
						{
							UnityEngine.AudioClip m_SndHighScore = LocalResources.CreateAsset("Audio", "PingBleep_APtSFX_25") as AudioClip;
							AudioManager.PlaySound(m_SndHighScore, false, Vector3.zero, null, "Sound");		
						}
					
					Rate();
					break;
			}
		}
		
		if(m_nState == 4)
		{
			// Twenty moves at 60 frames per second add about 0.83 per frame. Overshoot is clamped
			// so the equality check below can pass.
			if(m_fCalcMoves < m_nMoves)
			{
				m_fCalcMoves += m_nMoves/SCORE_CALC_TIME * Time.deltaTime;
				if(m_fCalcMoves > m_nMoves) m_fCalcMoves = m_nMoves;
				m_TxtMoves.text = Mathf.FloorToInt(m_fCalcMoves).ToString();
				
				if(m_SndTally == null)
				{
					m_SndTally = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "CMPTR_Low_Tech_Scro") as AudioClip, true, Vector3.zero, null, "Sound");
				}
				
			}
			
			else if(m_SndTally != null)
			{
				m_SndTally.Stop();
				m_SndTally = null;	
				
			}
			
			if(m_fCalcBestMoves < m_nBestMoves)
			{
				m_fCalcBestMoves += m_nBestMoves/SCORE_CALC_TIME * Time.deltaTime;
				if(m_fCalcBestMoves > m_nBestMoves) m_fCalcBestMoves = m_nBestMoves;
				m_TxtBestMoves.text = Mathf.FloorToInt(m_fCalcBestMoves).ToString();
			}
			
			// Once both counters equal their targets this check passes again on every frame while
			// state 4 lasts; the chime plays only on the frame the badge appears.
			if(m_fCalcMoves == m_nMoves && m_fCalcBestMoves == m_nBestMoves)
			{
				bool bSaveBestMove = (m_nMoves < m_nPrevBestMoves) || (m_nPrevBestMoves == 0);
				if(bSaveBestMove && !m_BestMoves.visible)
				{
				
					UnityEngine.AudioClip m_SndHighScore = LocalResources.CreateAsset("Audio", "PingBleep_APtSFX_25") as AudioClip;
					AudioManager.PlaySound(m_SndHighScore, false, Vector3.zero, null, "Sound");					
				}
				m_BestMoves.visible = bSaveBestMove;	
			}
		}
		else if(m_nState == 7 && m_ItemsCollected.Length > 0)
		{
			
			// The timer starts at 0, so the first item shows on the first frame of state 7. Once
			// the index passes the end, the last item stays visible until state 8 hides it.
			if(m_fItemTimer <= 0)
			{
				m_fItemTimer = 0.5f;
				m_nCurItemIndex ++;
				
				if(m_nCurItemIndex < m_ItemsCollected.Length)
				{
					TargetData targetData = m_ItemsCollected[m_nCurItemIndex];
					m_ItemIcon.visible = true;
					m_TxtItem.visible = true;
				
					if(targetData.PointValue > 0)
					{
						
						UnityEngine.AudioClip m_SndScore = LocalResources.CreateAsset("Audio", "PingBleep_APtSFX_25") as AudioClip;
						AudioManager.PlaySound(m_SndScore, false, Vector3.zero, null, "Sound");
					}
					
					Sprite sprite = m_ItemIcon.GetComponentInChildren<Sprite>();
					
					sprite.SetTexture(LocalResources.CreateAsset(string.Empty, targetData.Asset) as Texture);
					
					// Each item opens a new segment from the previous target. With 300 key points
					// and an item worth -50, the tally counts from 300 down to 250 at 125 per
					// second.
					m_nSourceScore = m_nTargetScore;
					m_nTargetScore += (targetData.PointValue);
					
					string strPlus = "+";
					
					m_TxtItem.textColor = new Color(1f, 1f, 1f, 1f);
					
					// Negative values show in red with no plus, since the number carries its own
					// minus sign.
					if(targetData.PointValue < 0)
					{
						m_TxtItem.textColor = new Color(1f, 0f, 0f, 1f);
						strPlus = string.Empty;
					}
					
				
					m_TxtItem.text = strPlus + targetData.PointValue;
				}
			}
			else
				m_fItemTimer -= Time.deltaTime;
		}
		
		// From state 6 on, the score moves toward the target in whichever direction the segment
		// goes and is clamped there. When neither branch applies, the shared loop stops.
		if(m_nState >= 6)
		{
			if(m_nSourceScore < m_nTargetScore && m_fCalcScore < m_nTargetScore)
			{
				m_fCalcScore += ((float)m_nTargetScore-m_nSourceScore)/SCORE_CALC_TIME * Time.deltaTime;
				if(m_fCalcScore > m_nTargetScore) m_fCalcScore = m_nTargetScore;
				m_TxtScore.text = Mathf.FloorToInt(m_fCalcScore).ToString();
				
				if(m_SndTally == null)
				{
					m_SndTally = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "CMPTR_Low_Tech_Scro") as AudioClip, true, Vector3.zero, null, "Sound");
				}
			}
			else if(m_nSourceScore > m_nTargetScore && m_fCalcScore > m_nTargetScore)
			{
				m_fCalcScore += ((float)m_nTargetScore-m_nSourceScore)/SCORE_CALC_TIME * Time.deltaTime;
				if(m_fCalcScore < m_nTargetScore) m_fCalcScore = m_nTargetScore;
				m_TxtScore.text = Mathf.FloorToInt(m_fCalcScore).ToString();
				
				
				if(m_SndTally == null)
				{
					m_SndTally = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "CMPTR_Low_Tech_Scro") as AudioClip, true, Vector3.zero, null, "Sound");
				}
				
			}
			else 	if(m_SndTally != null)
			{
				m_SndTally.Stop();
				m_SndTally = null;	
				
			}
			
		}
	}
}
