using UnityEngine;
using Game.UserInterface;
using System.Collections.Generic;
using Game.Systems;
using Game.UserData;
using Evlenex.Library.Utilities;
using Engine.Systems.LocalAssets;
using Engine.Systems.GUISys;
using Game.UserInterface.SpecialWindows;
using Game.UserInterface.PopUps;
using Game.GameObjects.Controllers;
namespace Game.GameObjects
{
	/// <summary>
	/// This class handles all aspects of the Large Gear
	/// Displays level information and handles goomy animation
	/// </summary>
	public class LargeGear
	{
		/*
		 * How many teeth the gear ( Goomy Window ) has.
		 * Each tooth is 360 / TOTAL_TOOTH_COUNT many degrees.
		 */
		public const int TOTAL_TOOTH_COUNT = 65;

		private static bool m_bPaused = false;
		
		/*
		 * data for the level that's currently loaded
		 */
		private static LevelData m_CurrentLevel;
		
		/*
		 * the parent container for the gear
		 */
		private static GUIWindowOld m_RootWnd;
		
		/*
		 * the container of the rotating gear sprite
		 */
		private static GUIWindowOld m_GearWnd;
		
		/*
		 * the number displayed in the middle of the gear
		 */
		static TextField m_ToothField = null;

		/*
		 * bank for target that have been collected
		 */
		static int m_nPoints = 0;
		static List<TargetData> m_nCollectedItems = new List<TargetData>();
		
		/*
		 * total amount of theeth the gear has rotated
		 */
		private static int m_nCurrentTooth;
		
		/*
		 * direction the gear is rotating
		 */
		private static int m_dir;
		private static float m_nRotation = 0;
		
		/*
		 * the number of moves the player made
		 */
		private static int m_nMoves;
		
		/*
		 * number of stars achieved by the player
		 */
		private static int m_nStarsGained;
		private static float m_nTargetRotation;
		private static float m_nSpeed;
		
		/*
		 * reference to the gear that was turned
		 */
		private static DriveGear m_dg;
		
		/*
		 * private state variables
		 */
		private static string m_szGameState;
		
		/*
		 * wait a bit at end of level
		 */
		private static float m_nAnimWaitTime;
		private static float m_startAngle = 0;
		private static float m_endAngle = 0;
		private static bool m_bDidRotate = false;
		
		/*
		 * the large gear spride
		 */
		private static DisplayObject m_LargeGearImg;

		/*
		 * animations
		 */
		private static CharacterAnimation m_CurAnim = null;
		private static CharacterAnimation[] m_GoomieAnims  = new CharacterAnimation[3];
		private static TargetController m_TargetController;
		private static float m_fAnimTime;

		private static bool m_bCheckTargets;
		
		public delegate void OnResultCB( int stars, int moves, int score );
		public delegate void OnUpdateHud();
		
		private static OnResultCB m_ResultCB = null;
		
		public static event OnUpdateHud onUpdateHud = null;
		
		public static float width {
			get { return m_LargeGearImg.width; }
		}
		
		public static float height {
			get { return m_LargeGearImg.height; }
		}
		
		public static int moves {
			get { return m_nMoves; }
			set { m_nMoves = value; }
		}
		
		public static int points {
			get { return m_nPoints; }
		}
		
		public static TargetData[] collectedItems {
			get { return m_nCollectedItems.ToArray(); }
		}
		
		public static GUIWindowOld Window {
			get { return m_RootWnd; }
		}
		
		public static GUIWindowOld gearWindow {
			get { return m_GearWnd; }
		}
		
		public static TargetController targetController {
			get { return m_TargetController; }
		}
		
		public static LevelData currentLevel {
			get { return m_CurrentLevel; }
		}
		
		public static int currentTooth {
			get { return m_nCurrentTooth; }
		}
		
		public static bool levelCompleteAnimation {
			get { return ( m_szGameState == "EndOfLevelAnimation" || m_szGameState == "DisplayTrophies" ); }
		}
		
		public static bool isRotating {
			get { return ( m_szGameState == "Rotate" ); }
		}
		
		private static int m_oldMoves = 0;
		private static int m_oldScore = 0;
		/// <summary>
		/// Initialize the specified window, levelData and LevelCompleteCallback.
		/// </summary>
		/// <param name='parentWnd'>
		/// Window.
		/// </param>
		/// <param name='ld'>
		/// Level data.
		/// </param>
		/// <param name='LevelCompletecallBack'>
		/// Level completecall back.
		/// </param>
		public static void Initialize( GUIWindowOld parentWnd, LevelData ld, OnResultCB LevelCompletecallBack )
		{
			//----------------------------------
			//assign callback
			m_ResultCB = LevelCompletecallBack;
			
			//----------------------------------
			//store level for reference
			m_CurrentLevel = ld;
			
			//----------------------------------
			//set default start tooth to zero
			m_nCurrentTooth = 0;
			
			//----------------------------------
			//wait for a fraction of a second before ending the level
			m_nAnimWaitTime = 1.5f;
			
			//----------------------------------
			//flag the level as viewed
			UserProfile.GetUserLevel(m_CurrentLevel).Seen = true;
			UserProfile.Save();
			
			//----------------------------------
			//create a window for all the gear to be contained in
			m_RootWnd = new GUIWindowOld();
			m_RootWnd.isDepthSorted = false;
			m_RootWnd.name = "RootWindow";
			// The root window is centred on screen and scaled to the screen's aspect ratio. Every
			// later window added to it inherits that centre as its origin.
			m_RootWnd.container.gameObject.AddComponent<AspectScaler>().window = m_RootWnd;

			m_RootWnd.x = GameConstants.SCREEN_WIDTH/2;
			m_RootWnd.y = GameConstants.SCREEN_HEIGHT/2;
			
			//add the window, default new windows to be placed into the Gui Camera viewport
			GUISystemOld.AddWindow(m_RootWnd, parentWnd);
			
			//create a window for the background
			GUIWindowOld bgWnd = new GUIWindowOld();
			bgWnd.name = "bg";
			bgWnd.isDepthSorted =  false;
			
			//create the background and center it in the window
			DisplayObject bgImg = LocalResources.CreateCenteredSprite( "Backgrounds", m_CurrentLevel.stage.backgroundAsset );
			bgImg.color = ColorUtility.RGBToColor( 7368816 );
			bgWnd.AddGraphic( bgImg, true );
			
			//add the bg window to the root window
			m_RootWnd.AddWindow( bgWnd );
			
			//center the window based on the background sprite otherwise EvlenexRegistrationPoints 
			//maps the sprite to the bottom corner of the window and will cause rotation issues down the road
			bgWnd.x = bgImg.x;
			bgWnd.y = bgImg.y;
			
			//now move the background sprite back where it belongs
			bgImg.x = 0;
			bgImg.y = 0;
			
			//resize the background to the correct aspect ratio
			bgWnd.container.gameObject.AddComponent<AspectScaler>().Initialize(bgWnd, true);
			
			//----------------------------------
			//put the coaser above the background
			GUIWindowOld casingWnd = new GUIWindowOld();
			casingWnd.isDepthSorted =  false;
			casingWnd.AddGraphic( LocalResources.CreateCenteredSprite( "Casings", m_CurrentLevel.stage.casingAsset ), true );
			m_RootWnd.AddWindow( casingWnd );
			
			//----------------------------------
			//Offset the gear width to push gear a bit lower
			float offset = 0;
			
			//create window for the rotating gear
			m_GearWnd = new GUIWindowOld();
			m_GearWnd.isDepthSorted = false;
			m_GearWnd.y -= offset;
			m_GearWnd.name = "GearWindow";
			
			//create the rotatable sprite and center it
			m_LargeGearImg = LocalResources.CreateCenteredSprite("Gears", m_CurrentLevel.stage.largeGearAsset );
			
			//add rotatable sprite
			m_GearWnd.AddGraphic( m_LargeGearImg, true );
			
			//add rotatable gear window to root window
			m_RootWnd.AddWindow( m_GearWnd );
			
			//----------------------------------
			//add the goomie cage
			GUIWindowOld cageWnd = CreateCage();
			m_RootWnd.AddWindow( cageWnd );
			
			//----------------------------------
			//create window to hold the large gear mark
			GUIWindowOld markerWnd = new GUIWindowOld();
			markerWnd.isDepthSorted = false;
			
			//create mark sprite and center it
			DisplayObject gearMark = LocalResources.CreateCenteredSprite("Gears",m_CurrentLevel.stage.positionAsset );
			
			//add pos sprite to pos window
			markerWnd.AddGraphic( gearMark, true );
			
			//Move arrow off center and onto the gear
			markerWnd.x = -1.49f;
			// The marker sits on the gear's rim above the centre, scaled by Main.ResOffset. It is
			// nudged a further 8 units when ResOffset is not 1.
			markerWnd.y = (-249f) * Main.ResOffset;
			
			//add the pos window to the root window
			m_RootWnd.AddWindow( markerWnd );

			m_ToothField = TextField.Create(GameFonts.fontDriveGear, 1, -21, 25, 25, false, false);
			
			if( Main.ResOffset != 1.0F )
				markerWnd.y += 8;
			
			m_ToothField.name = "LargeGearTF";
			
			m_ToothField.text = m_nCurrentTooth.ToString();
			// The text is shifted left by half its width so the tooth number is centred on the
			// marker.
			m_ToothField.x = m_ToothField.x-(m_ToothField.width/2);
			m_ToothField.color = ColorUtility.RGBToColor( 16777215 );
			
			markerWnd.AddGraphic( m_ToothField, true );
			
			// Reset, which CreateLevel runs, needs m_TargetController and m_ToothField. Both must
			// exist before CreateLevel is called.
			m_TargetController = new TargetController( GameConstants.MAX_TARGET_AMNT );

			//----------------------------------
			//create and initialize the drive gear manager
			GameManager.Initialize();

			//----------------------------------
			//Pass all the level data the the gear
			CreateLevel();
			
			//----------------------------------
			//Set Initial board state to Idle
			m_szGameState = "Idle";
		}
		
		/// <summary>
		/// Creates the cage and adds some animations
		/// </summary>
		/// <returns>
		/// The cage.
		/// </returns>
		private static GUIWindowOld CreateCage()
		{
			m_GoomieAnims = new CharacterAnimation[3];
			GUIWindowOld cageWnd = new GUIWindowOld();
			DisplayObject cage = LocalResources.CreateCenteredSprite( "Cages", "cageback_"+m_CurrentLevel.stage.stageID );
			cageWnd.AddGraphic( cage, true );

			Vector3 Position = new Vector3(0,-35.0F * Main.ResOffset,5.0F);
			UnityEngine.Vector2 scale = new UnityEngine.Vector2(0.8F,0.8F);
			int BodyVariation = GameConstants.CalculateGoomieBody();
			
			// Three animation objects share one position and scale. Only the idle one starts
			// active, and PlayAnimation swaps which one is shown.
			GameObject goomieGo = GameObject.Instantiate(LocalResources.CreateAsset(string.Empty,"GameAssets/Goomies/Anim_Idle_Body"+BodyVariation) as GameObject) as GameObject;
			goomieGo.transform.parent = cageWnd.container;
			goomieGo.transform.localPosition = Position;
			goomieGo.transform.localScale = new UnityEngine.Vector3(scale.x * Main.ResOffset,scale.y * Main.ResOffset,1.0F);
			m_GoomieAnims[0] = goomieGo.GetComponent<CharacterAnimation>();
			m_CurAnim = m_GoomieAnims[0];
			
			goomieGo = GameObject.Instantiate(LocalResources.CreateAsset(string.Empty,"GameAssets/Goomies/Anim_Celebration_NoJump_Body"+BodyVariation) as GameObject) as GameObject;
			goomieGo.transform.parent = cageWnd.container;
			goomieGo.transform.localPosition = Position;
			goomieGo.transform.localScale = new UnityEngine.Vector3(scale.x * Main.ResOffset,scale.y * Main.ResOffset,1.0F);
			m_GoomieAnims[1] = goomieGo.GetComponent<CharacterAnimation>();
			m_GoomieAnims[1].characterAnimation.Stop();
			goomieGo.SetActiveRecursively(false);
			
			goomieGo = GameObject.Instantiate(LocalResources.CreateAsset(string.Empty,"GameAssets/Goomies/Anim_Stomp_Body"+BodyVariation) as GameObject) as GameObject;
			goomieGo.transform.parent = cageWnd.container;
			goomieGo.transform.localPosition = Position;
			goomieGo.transform.localScale = new UnityEngine.Vector3(scale.x * Main.ResOffset,scale.y * Main.ResOffset,1.0F);
			m_GoomieAnims[2] = goomieGo.GetComponent<CharacterAnimation>();
			m_GoomieAnims[2].characterAnimation.Stop();
			goomieGo.SetActiveRecursively(false);

			foreach( CharacterAnimation c in m_GoomieAnims )
			{
				// Colour and head are computed per animation. This matches across the three only
				// if the GameConstants calls return the same values each time.
				c.SetColor( GameConstants.CalculateGoomieColor(), GameConstants.CalculateGoomieHeadVariation() );
			}
			
			DisplayObject cage2 = LocalResources.CreateCenteredSprite( "Cages", "cagetop_"+m_CurrentLevel.stage.stageID );
			cageWnd.AddGraphic( cage2, true );
			
			return cageWnd;
		}
		
		/// <summary>
		/// Creates the level by initializing the teeth and any added gears.
		/// </summary>
		private static void CreateLevel()
		{
			//reset the gear
			Reset();
			
			//intialize the gear
			foreach( GearData gd in m_CurrentLevel.GearsData )
			{
				GameManager.driveGearController.ModifyGear( gd );
			}

			targetController.SetTargets( m_CurrentLevel.TargetsData.ToArray() );
		}
		
		/// <summary>
		/// Rotates the large gear by tooth amount.
		/// </summary>
		/// <param name='toothAmnt'>
		/// Tooth amnt.
		/// </param>
		public static void RotateByToothAmnt( int toothAmnt, float speed, int turnsLeft, DriveGear dg )
		{
			m_dg = dg;
			
			m_bCheckTargets = true;
			m_bDidRotate = false;
			
			//get the angle of the start angle of the drive gear
			Vector2 thisPos = new Vector2( m_GearWnd.container.transform.position.x, m_GearWnd.container.transform.position.y );
			Vector2 dgPos = new Vector2(m_dg.window.container.position.x,m_dg.window.container.position.y);
			Vector2 dgPosition = thisPos - dgPos;
			// Angle in degrees between straight up and the line from the drive gear to this gear's
			// centre. Acos only yields 0..180, so the side is settled below by the drive gear id
			// rather than by the geometry.
			m_startAngle = ( Mathf.Acos( Vector2.Dot( dgPosition.normalized, Vector2.up ) ) ) * GameConstants.RADIAN_TO_DEGREE;

			switch(dg.id)
			{
			case(0):
				m_startAngle += 9;
				break;
			case(1):
				m_startAngle += 10;
				break;
			case(2):
				m_startAngle -= 8;
				break;
			case(3):
				m_startAngle -= 8;
				break;
			}

			// Drive gears with id 2 and 3 mirror the angle, and a negative result is wrapped into
			// 0..360. For example, 30 becomes -30 and then 330.
			if( dg.id > 1)
				m_startAngle = m_startAngle * -1;
			
			if( m_startAngle < 0 )
				m_startAngle += 360;
			
			//calculate the correct end angle (where the drive gear should stop spinning)
			m_endAngle = (Mathf.Abs(toothAmnt) * 18 ) + m_startAngle;
			if( m_endAngle > 360 )
				m_endAngle -= 360;
			
			if( toothAmnt > 0 )
				m_dir = 1;
			else
				m_dir = -1;
			
			// angleLeft is only computed here and is never read later in this method.
			float angleLeft = m_endAngle - m_startAngle;
			
			if( m_endAngle < m_startAngle )
				angleLeft = (( m_endAngle + 360 ) - m_startAngle) ;
			
			if( angleLeft < 5 )
				angleLeft = 360;
			
			m_nSpeed = speed;
			// The tooth index stays in 0..64 by a single wrap, so one call must move fewer than 65
			// teeth. The target rotation is not wrapped and keeps growing across turns. One tooth
			// adds 360/65, about 5.54 degrees.
			m_nCurrentTooth += toothAmnt;
			m_nTargetRotation += (float)toothAmnt * ( 360/(float)TOTAL_TOOTH_COUNT );
			
			if( m_nCurrentTooth >= TOTAL_TOOTH_COUNT )
			{
				m_nCurrentTooth -= TOTAL_TOOTH_COUNT;
			}
			else if( m_nCurrentTooth < 0 )
			{
				m_nCurrentTooth += TOTAL_TOOTH_COUNT;
			}
			
			if( onUpdateHud != null )
				onUpdateHud( );
			
			//Set the board state to rotation
			m_szGameState = "Rotate";
			
			//Sfx
			AudioManager.PlaySound( LocalResources.CreateAsset("Audio","gear_turning") as AudioClip, false, Vector3.zero, null, "Sound", 1.0F, 0.0F );
		}
		
		/// <summary>
		/// Plaies a goomy animation
		/// </summary>
		/// <param name='szAnimation'>
		/// Sz animation.
		/// </param>
		public static void PlayAnimation( string szAnimation )
		{
			switch( szAnimation )
			{
			case("Idle"):
				m_CurAnim.gameObject.SetActiveRecursively(false);
				
				m_CurAnim = m_GoomieAnims[0] as CharacterAnimation;
				m_CurAnim.gameObject.SetActiveRecursively(true);
				break;
				
			case("Celebration"):
				m_CurAnim.gameObject.SetActiveRecursively(false);
				m_CurAnim = m_GoomieAnims[1] as CharacterAnimation;
				m_CurAnim.gameObject.SetActiveRecursively(true);
				
				m_CurAnim.characterAnimation.wrapMode = WrapMode.Loop;
				m_CurAnim.characterAnimation.Play();
				break;
				
			case("Stomp"):
				m_CurAnim.gameObject.SetActiveRecursively(false);
				m_CurAnim = m_GoomieAnims[2] as CharacterAnimation;
				m_CurAnim.gameObject.SetActiveRecursively(true);
				m_CurAnim.characterAnimation.Play();
				m_fAnimTime = 2.0F;
				break;
			}
		}
		
		/// <summary>
		/// Updates the animation.
		/// </summary>
		private static void UpdateAnimation()
		{
			if( m_GoomieAnims == null )
				return;
			
			if( m_CurAnim == null )
				return;
			
			// Celebration returns to Idle when its clip stops playing. Stomp returns after a fixed
			// 2 seconds. Idle never changes by itself.
			if( m_CurAnim == m_GoomieAnims[1] )
			{
				if( !m_CurAnim.characterAnimation.isPlaying )
				{	
					PlayAnimation( "Idle" );
				}
			}
			else if( m_CurAnim == m_GoomieAnims[2] )
			{
				m_fAnimTime -= Time.deltaTime;
				
				if( m_fAnimTime <= 0 )
				{
					PlayAnimation( "Idle" );
				}
			}
		}
		
		/// <summary>
		/// Releases the animations.
		/// </summary>
		public static void ReleaseAimations()
		{
			if( m_GoomieAnims == null )
				return;
			
			foreach( CharacterAnimation c in m_GoomieAnims )
			{
				GameObject.Destroy( c.gameObject );
			}
			
			m_GoomieAnims = null;
		}
		
		/// <summary>
		/// Update the specified dt.
		/// </summary>
		/// <param name='dt'>
		/// Dt.
		/// </param>
		public static void Update( float dt )
		{
			//if paused return out of update
			if( m_bPaused )
				return;

			//----------------------------------
			//update goomy animation
			UpdateAnimation();
			m_TargetController.Update( dt );

			//----------------------------------
			//check the states
			switch( m_szGameState )
			{
				//----------------------------------
				//Gear is not rotating
				//Ready to turn the gear
				case("Idle"):
				{	
					//nothing is happening...waiting for something...
					break;
				}
				
				//----------------------------------
				//Gear is rotating as requested...waiting for it to finish
				case("Rotate"):
				{
					float rot = m_dg.window.rotation;
					if( rot < 0 )
						rot += 360;
					
					// The Rotate state watches the drive gear's own angle. While that angle lies
					// in the start..end arc, the large gear advances at m_nSpeed. Once it leaves
					// the arc after having moved, the large gear snaps to the target. When end <
					// start the arc wraps past 0, so either side of it counts. Arcs of 4 degrees
					// or less also use the wrapped test.
					if( m_startAngle < m_endAngle && (m_endAngle - m_startAngle) > 4.0F )
					{
						if( rot >= m_startAngle && rot <= m_endAngle )
						{
							m_nRotation += m_nSpeed * dt * m_dir;
							m_bDidRotate = true;
						}
						else if( m_bDidRotate )
						{	
							m_nRotation = m_nTargetRotation;
						}
					}
					else
					{
						if( rot > m_startAngle || rot < m_endAngle )
						{
							m_nRotation += m_nSpeed * dt * m_dir;
							m_bDidRotate = true;
						}
						else if( m_bDidRotate )
						{	
							m_nRotation = m_nTargetRotation;
						}
					}
					
					// Either a passed target, checked in the current direction, or a drive gear
					// that has stopped ends the turn. Both cases force the exact target, so the
					// speed only shapes the animation and never the end pose.
					if( (m_dir > 0 && m_nRotation >= m_nTargetRotation)
					   || !m_dg.isRotating )
					{
						m_nRotation = m_nTargetRotation;
						m_szGameState = "RotateComplete";
					}
					else if( (m_dir < 0 && m_nRotation <= m_nTargetRotation)
						|| !m_dg.isRotating )
					{
						m_nRotation = m_nTargetRotation;
						m_szGameState = "RotateComplete";
					}
					
					// The window's rotation runs opposite to m_nRotation, so a positive tooth
					// count turns the sprite with a negative angle.
					m_GearWnd.rotation = -m_nRotation;
					break;
				}
				
				//----------------------------------
				//Gear finished rotating...update the tooth and check the targets
				case("RotateComplete"):
				{
					Debug.Log("LargeGear RotateComplete");
					
					m_ToothField.text = m_nCurrentTooth.ToString();
					
					// Targets are checked once per turn. RotateByToothAmnt sets this flag and the
					// first RotateComplete clears it.
					if( m_bCheckTargets )
					{
						m_TargetController.CheckTargets( m_nCurrentTooth );
					}
					
					m_bCheckTargets = false;
					
					//back to waiting...
					m_szGameState = "Idle";
					break;
				}
				
				//----------------------------------
				//Wait a little bit after all the targets have been destroyed to end the level
				case("EndOfLevelAnimation"):
				{
					// The profile's best moves and points are read before ProcessTrophies
					// overwrites them. The result callback therefore reports the previous record,
					// not the record just set.
					if( m_nAnimWaitTime <= 0 )
					{
						m_oldMoves = UserProfile.GetUserLevel(
								m_CurrentLevel).BestMoves;
						
						m_oldScore = UserProfile.GetUserLevel(
								m_CurrentLevel).Points;
						
						// When trophies were awarded, the state waits in DisplayTrophies until
						// TrophiesFound moves it on. Otherwise it goes straight to completion.
						if( ProcessTrophies() )
						{
							m_szGameState = "DisplayTrophies";
						}
						else
						{
							m_szGameState = "EndOfLevelAnimationComplete";
						}
					}
					else
					{
						m_nAnimWaitTime -= dt;
					}
					break;
				}
				
				//----------------------------------
				//Waiting for the player to acknoldege the trophies...
				case("DisplayTrophies"):
				{
					break;
				}
				
				//----------------------------------
				//Callback for level complete
				case("EndOfLevelAnimationComplete"):
				{
					Debug.Log("EndOfLevelAnimationComplete");
					
					AudioManager.PlaySound( LocalResources.CreateAsset("Audio","goomie_freed") as AudioClip, false, Vector3.zero, null, "Sound", 1.0F, 0.0F );
					// The state is not changed here, so the sound and the callback repeat on every
					// Update until the caller pauses, releases or re-initialises the gear.
					m_ResultCB( m_nStarsGained, m_oldMoves, m_oldScore );
					break;
				}
			}
		}

		private static bool ProcessTrophies()
		{			
			// Update score for player if new score > old score
			if( UserProfile.GetUserLevel(m_CurrentLevel).Points < m_nPoints )
			{
				UserProfile.GetUserLevel(m_CurrentLevel).Points = m_nPoints;
			}
			
			// Update stars for player if new stars > old stars
			m_nStarsGained = CalculateStars();
			if( UserProfile.GetUserLevel(m_CurrentLevel).StarProgress < m_nStarsGained )
			{
				UserProfile.GetUserLevel(m_CurrentLevel).StarProgress = m_nStarsGained;
			}
			
			// Update moves for player if they are new, or lower
			int oldMoves = UserProfile.GetUserLevel(m_CurrentLevel).BestMoves;
			if( oldMoves == 0 || oldMoves > m_nMoves )
			{
				UserProfile.GetUserLevel(m_CurrentLevel).BestMoves = m_nMoves;
			}
			
			List<GameTrophy> newTrophies = new List<GameTrophy>( );

			foreach( GameTrophy gt in GameData.trophies )
			{
				// Trophies already owned are skipped. Each condition string is checked against the
				// profile after this level's results have been written, so stars from this level
				// already count.
				if( UserProfile.HasCollectedTrophy( gt.id ) )
					continue;
				
				switch( gt.condition )
				{
					// This trophy is granted on the first level completion of any kind.
					case("SaveGoomy_1"):
						{
		                    UserProfile.AddCollectedTrophy(gt.id);
		                    newTrophies.Add( gt );
	                    break;
					}
					
					case("GetStars_25"):
					{
						if( UserProfile.TotalStarsAchieved() >= 25 )
						{
							newTrophies.Add( gt );
		                    UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}
					
					case("StageComplete_1"):
					{
						// Each stage trophy is tied to one stage id and needs 25 completed levels
						// in that stage.
						if( currentLevel.stage.stageID != 0) 
							break;
						
						if( UserProfile.GetUserStage(m_CurrentLevel.stage).GetLevelsComplete() >= 25 )
						{
							newTrophies.Add( gt );
		                    UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}
					
					case("StageComplete_2"):
					{
						if( currentLevel.stage.stageID != 1) 
							break;
						
						if( UserProfile.GetUserStage(m_CurrentLevel.stage).GetLevelsComplete() >= 25 )
						{
							newTrophies.Add( gt );
		                    UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}
					
					case("StageComplete_3"):
					{
						if( currentLevel.stage.stageID != 2) 
							break;
						
						if( (UserProfile.GetUserStage(m_CurrentLevel.stage).GetLevelsComplete() >= 25) )
						{
							newTrophies.Add( gt );
		                    UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}
						
					case("GetStars_50"):
					{
						if( UserProfile.TotalStarsAchieved() >= 50)
						{
							newTrophies.Add( gt );
		                    UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}

					case("GetStars_75"):
					{
						if( UserProfile.TotalStarsAchieved() >= 75)
						{
							newTrophies.Add( gt );
                        	UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}
					
					case("GetCollectible_1"):
						{
							if( GameManager.collectables > 0 )
							{
								newTrophies.Add( gt );
								UserProfile.AddCollectedTrophy(gt.id);
							}
							break;
						}
					
					case("LevelComplete_75"):
					{
						int totalComplete = 0;
						foreach( UserStageData ud in UserProfile.userStageData )
							totalComplete += ud.GetLevelsComplete( );
						
						if( totalComplete >= 75 )
						{
							newTrophies.Add( gt );
                         	UserProfile.AddCollectedTrophy(gt.id);
						}
						break;
					}
				}
			}
			
			Debug.Log("Trophies found " + newTrophies.Count );
			
			if( newTrophies.Count > 0 )
			{
				AudioManager.PlaySound( LocalResources.CreateAsset("Audio","slot_machine_win_22") as AudioClip, false, Vector3.zero, null, "Sound", 1.0F, 0.0F );
			}
			
			// Only the first popup gets true for its second argument. The profile is saved once,
			// after all awards.
			for( int i = 0; i < newTrophies.Count; ++i )
			{
				//when complete tell the user that they found a trophy
				GUISystemOld.AddModalWindow(

					//create the alert box
					new CollectedTrophy( 
						newTrophies[i].description, i == 0 )

				);
			}
			
			UserProfile.Save( );
			
			return newTrophies.Count > 0;
		}
		
		/// <summary>
		/// Calculates the stars.
		/// </summary>
		/// <returns>
		/// The stars.
		/// </returns>
		public static int CalculateStars()
		{
			// Fewer moves give more stars. If ThreeStarMax is at most TwoStarMax, 3 stars need
			// moves <= ThreeStarMax, 2 stars need moves <= TwoStarMax, and anything more still
			// earns 1. For example, with 5 and 8: 4 moves give 3 stars, 7 give 2, 9 give 1.
			int stars = 1;
			
			if( m_nMoves <= m_CurrentLevel.ThreeStarMax )
			{
                stars = 3;
			}
			else if( m_nMoves <= m_CurrentLevel.TwoStarMax )
			{		
			    stars = 2;
			}
			
			return stars;
		}
		
		/// <summary>
		/// Adds the points.
		/// </summary>
		/// <param name='td'>
		/// Td.
		/// </param>
		public static void AddPoints( TargetData td )
		{
			MoveAndFadeWindow mf = new MoveAndFadeWindow( td.PointValue, new Vector2(-61,-310),new Vector2(-61,-460) );
			m_RootWnd.AddWindow( mf );
			
			m_nCollectedItems.Add( td );
			// Adds the target's value to the level score and records the target. Both are cleared
			// only by Reset.
			m_nPoints += td.PointValue;
			
			if( onUpdateHud != null )
				onUpdateHud( );
		}
		
		/// <summary>
		/// Trophiess the found.
		/// </summary>
		public static void TrophiesFound()
		{
			m_szGameState = "EndOfLevelAnimationComplete";
		}
		
		/// <summary>
		/// Targetss the met.
		/// </summary>
		public static void TargetsMet()
		{
			// Starts the 1.5 second wait handled in the EndOfLevelAnimation state. Initialize sets
			// that timer once, so a second end of level without re-initialising ends at once.
			GameManager.LevelComplete();
			m_szGameState = "EndOfLevelAnimation";
		}
		
		/// <summary>
		/// Pause this gear and all of its childern.
		/// </summary>
		public static void Pause()
		{
			m_bPaused = true;
		}
		
		/// <summary>
		/// Resume this gear and all of its childern.
		/// </summary>
		public static void Resume()
		{
			m_bPaused = false;
		}
		
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public static void Reset()
		{
			// Reset uses m_TargetController, m_ToothField and m_GearWnd, so it only works after
			// Initialize has created them. CreateLevel calls it at the end of Initialize for that
			// reason.
			GameManager.Reset();
			m_TargetController.Reset();
			
			m_nPoints = 0;
			
			m_nTargetRotation = 0;
			m_nMoves = 0;
			m_nRotation = 0;
			
			m_ToothField.text = "0";
			m_nCurrentTooth = 0;
			
			m_GearWnd.rotation = 0;
			
			m_nCollectedItems.Clear();
		}
		
		/// <summary>
		/// Release this instance.
		/// </summary>
		public static void Release()
		{	
			// Only the gear window is nulled. Calling Reset or Update in the Rotate state
			// afterwards would use a null window.
			m_TargetController.Release();
			m_GearWnd.Release();
			m_GearWnd = null;
		}
	}
}
