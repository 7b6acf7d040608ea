/*
 * Keeps static per-level play state and connects drive gears, collected items and analytics.
 * Initialize creates the DriveGearController and subscribes to each drive gear's events. A user
 * turn is logged as a move and split into one queue entry per turn. Rotations start one at a time,
 * each waiting for the previous rotation-complete callback plus a short pause counted down in this
 * component's Update. Item hits and collections update counters, animate icons, play sounds and
 * check the win condition, and level events carry a snapshot of moves, points and resets.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine.Systems;
using Engine.Systems.LocalAssets;
using Engine.Systems.GUISys;

using Game.Systems;
using Game.UserData;
using Game.UserInterface;
using Game.GameObjects;
using Game.UserInterface.SpecialWindows;
using Game.UserInterface.PopUps;
using Game.GameObjects.Controllers;

/// <summary>
/// One queued rotation step: the gear, its signed direction and how many turns were left in the
/// user's action when it was queued.
/// </summary>
public class DriveQueueData
{
    public Game.GameObjects.DriveGear driveGear;
    public int direction;
    public int turnsRemaining;

    public DriveQueueData(Game.GameObjects.DriveGear dg, int dir, int turnsRemain)
    {
        driveGear = dg;
        direction = dir;
        turnsRemaining = turnsRemain;
    }
}

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait after a rotation completes before the next queued one starts.
    /// </summary>
    const float DRIVEGEAR_PAUSE = 0.25f;
   
    public static List<DriveQueueData> m_DriveQueue = new List<DriveQueueData>();
    public static DriveGearController m_DriveController;
    /// <summary>
    /// True from when ProcessQueue starts a rotation until OnRotationComplete, so this class starts
    /// no second rotation while one runs.
    /// </summary>
    static bool m_isRotating = false;

    static Game.UserInterface.HUD m_hud;
    static bool m_bPause = false;
    /// <summary>
    /// Countdown before the queue may advance; ProcessQueue goes ahead only when it is zero or
    /// below.
    /// </summary>
    static float m_fWaitTime = 0.0f;
    static int m_keys, m_powerups, m_collectables, m_obStacles;
    /// <summary>
    /// m_keyAmnt is the level's key count read in Initialize and sets where key icons land;
    /// m_nLevelResetCount survives Reset and is cleared only by ResetLevelResetCount.
    /// </summary>
    static int m_keyAmnt = 0, m_nLevelResetCount = 0;
    /// <summary>
    /// Horizontal scale from the main camera's CameraAspect, applied to icon x positions.
    /// </summary>
    static float m_nDif;
    /// <summary>
    /// Comma-separated signed tooth totals of every move since Initialize; Reset leaves it intact.
    /// </summary>
    static string m_MovesCSV = string.Empty;

    #region Properties
    public static int keys
    {
        get { return m_keys; }
        set { m_keys = value; }
    }

    public static int powerups
    {
        get { return m_powerups; }
        set { m_powerups = value; }
    }

    public static int collectables
    {
        get { return m_collectables; }
        set { m_collectables = value; }
    }

    public static int obstacles
    {
        get { return m_obStacles; }
        set { m_obStacles = value; }
    }

    public static Game.UserInterface.HUD hud
    {
        get { return m_hud; }
        set { m_hud = value; }
    }

    public static DriveGearController driveGearController
    {
        get { return m_DriveController; }
    }
    #endregion

    #region Static API
    /// <summary>
    /// Pausing first makes Update return before it can start another queued rotation.
    /// </summary>
    public static void LevelComplete()
    {
        m_bPause = true;
        m_DriveController.levelComplete();
    }

    public static bool Paused
    {
        get { return m_bPause; }
    }

    /// <summary>
    /// Must run before this component's Update or OnDestroy, which use m_DriveController without a
    /// null check; it also needs a main camera with CameraAspect.
    /// </summary>
    public static void Initialize()
    {
        Debug.Log("GameManager Init ");
        m_bPause = false;
        m_isRotating = false;
        m_MovesCSV = string.Empty;

        // Initialize the driveGear Controller
        m_DriveController = new DriveGearController();

        // listen to drive gears
        foreach (DriveGear dg in m_DriveController.DriveGears)
        {
            dg.onRotationComplete += OnRotationComplete;
            dg.onUserTurned += OnUserTurned;

            //Keyframe Events
            dg.onStopGearGlow += OnStopGearGlow;
            dg.onGearTimerReset += OnGearTimerReset;
        }

        CameraAspect cam = Camera.main.GetComponent<CameraAspect>();
        m_nDif = cam.GetAspectDifference();

        m_keyAmnt = LargeGear.currentLevel.GetItemCountForType(ItemType.Key);
    }

    void Update()
    {
        // The controller keeps updating while paused; only first-time users skip it.
        if (!Game.UserData.UserProfile.firstTimeUser)
            m_DriveController.Update(Time.deltaTime);

        if (m_bPause) return;

        // Once the countdown passes zero, ProcessQueue is tried on every unpaused frame, and the
        // wait is pinned at -1 so it stays non-positive until OnRotationComplete sets a new pause.
        m_fWaitTime -= Time.deltaTime;
        if (m_fWaitTime < 0.0f)
        {
            ProcessQueue();
            m_fWaitTime = -1.0f;
        }
    }
   
    void OnDestroy()
    {
        // The handlers are static, so they are removed here before the controller is released;
        // otherwise the gears would keep calling into this class.
        foreach (DriveGear dg in m_DriveController.DriveGears)
        {
            dg.onRotationComplete -= OnRotationComplete;
            dg.onUserTurned -= OnUserTurned;
            //Keyframe Events
            dg.onStopGearGlow -= OnStopGearGlow;
            dg.onGearTimerReset -= OnGearTimerReset;
        }

        m_DriveController.Release();
    }

    public static void Pause()
    {
        m_bPause = true;
        LargeGear.Pause();
    }

    public static void Resume()
    {
        m_bPause = false;
        LargeGear.Resume();
    }

    /// <summary>
    /// Clears counters, the wait and pending queue entries, but keeps m_MovesCSV, m_keyAmnt and the
    /// reset count.
    /// </summary>
    public static void Reset()
    {
        if (m_DriveController != null)
            m_DriveController.Reset();

        m_bPause = false;
        m_isRotating = false;

        m_fWaitTime = 0.0f;
       
        m_keys = 0;
        m_powerups = 0;
        m_collectables = 0;
        m_obStacles = 0;

        while (m_DriveQueue.Count > 0) m_DriveQueue.RemoveAt(0);
    }

    public static void TargetsHit(TargetData td)
    {
        Vector2 vStart = Vector2.zero;
        Vector2 vEnd = Vector2.zero;
               
        switch (td.targetType)
        {
            case ItemType.Key:

                // Key icons fly to slots 64 apart, starting further left the more keys the level
                // has (232 unless it has 2, 3 or 4). m_keys is read before the increment, so the
                // first key takes slot 0. Example: with 3 keys, the second key found ends at ((166
                // + 64) * m_nDif, 46).
                int _x = m_keys * 64;
                int _console_x = 232,
                    _console_y = 46;

                if (m_keyAmnt == 2)
                    _console_x = 199;
                else if (m_keyAmnt == 3)
                    _console_x = 166;
                else if (m_keyAmnt == 4)
                    _console_x = 131;

                vStart = new Vector2(394 * m_nDif, 371);
                vEnd = new Vector2((_console_x+_x) * m_nDif, _console_y);
                m_keys++;
                break;
            case ItemType.Powerup:
                vStart = new Vector2(394 * m_nDif, 371);
                vEnd = new Vector2(394 * m_nDif, 548);
                m_powerups++;
                break;
            // Collectables and obstacles are only counted; both vectors stay zero, so no icon
            // window is made.
            case ItemType.Collectable:
                m_collectables++;
                break;
            case ItemType.Obstacle:

                m_obStacles++;
                break;
            default: break;
        }

        //move display object to window and fade it
        if (vStart != Vector2.zero && vEnd != Vector2.zero)
        {
            DisplayObject fIcon = LocalResources.CreateCenteredSprite("Gears", td.Asset);
            MoveAndFadeWindow mWnd = new MoveAndFadeWindow(0, vStart, vEnd, 0.75f, fIcon);
            // The TargetData rides on the window, so OnAnimationComplete can cast userData back
            // and branch on its type when the icon lands.
            mWnd.userData = td;
            mWnd.addEventListener("mfwnd_animation_complete", OnAnimationComplete);
            GUISystemOld.AddWindow(mWnd);
        }

        // Points are added for every hit type, including those without an icon.
        LargeGear.AddPoints(td);

        // LargeGear:: add the targetData
    }

    static void OnAnimationComplete(Evlenex.Systems.EventHandling.GameEvent ge)
    {
        var targetData = (ge.sender as MoveAndFadeWindow).userData as TargetData;
        switch (targetData.targetType)
        {
            case ItemType.Key:
                hud.targetFound();
                break;
            case ItemType.Powerup:
                LargeGear.PlayAnimation("Celebration");
                break;
            case ItemType.Collectable:
                LargeGear.PlayAnimation("Celebration");
                break;
            case ItemType.Obstacle:
                break;
            default:
                break;
        }
    }

    public static void ItemCollected(TargetData td)
    {
        Dictionary<string, string> props = new Dictionary<string, string>();
        props.Add("ItemName", td.item.name);            
        WuzzitAnalytics.LogEvent("ItemCollected", props);

        switch (td.targetType)
        {
            case ItemType.Key:
                AudioManager.PlaySound(LocalResources.CreateAsset("Audio",
                                                 "key_collected_snd") as AudioClip);
                break;
            case ItemType.Powerup:
                AudioManager.PlaySound(LocalResources.CreateAsset("Audio",
                                                 "slot_machine_win_22") as AudioClip);
                break;
            case ItemType.Collectable:

                Dictionary<string, string> props2 = new Dictionary<string, string>();
                props2.Add("ItemName", td.item.name);
                WuzzitAnalytics.LogEvent("CollectibleEarned", props2);

                AudioManager.PlaySound(LocalResources.CreateAsset("Audio",
                                                 "slot_machine_win_22") as AudioClip);                
                GUISystemOld.AddModalWindow(new CollectedItem(td.Asset));
                UserProfile.AddCollectedItem(td.itemId); 
                break;
            case ItemType.Obstacle:
                AudioManager.PlaySound(LocalResources.CreateAsset("Audio",
                                                 "obstacle") as AudioClip);
                LargeGear.PlayAnimation("Stomp");
                break;
            default: break;
        }
        
        // Checked after every collection, obstacles included.
        WinCondition();
    }
        
    public static void WinCondition()
    {
        if (LargeGear.targetController.AllTargetsFound())
        {
            LargeGear.TargetsMet();
        }
    }
    #endregion

    #region Events
    static void OnUserTurned(DriveGear dg, int direction, int nTurns)
    {
        // Example: an 8-tooth gear turned in direction -1 for 3 turns logs rotations -3 and a
        // total of -24.
        AddMove(dg.teeth, direction*nTurns, direction*nTurns*(dg.teeth));

        // Queues one entry per turn with turnsRemaining counting down, so 3 turns queue 3, 2, 1.
        // The move counter rises once per user action rather than per turn, and not at all when
        // nTurns is 0.
        for (int i = 0; i < nTurns; i++)
        {
            if (i == 0)
                LargeGear.moves++;

            m_DriveQueue.Add(new DriveQueueData(dg, direction, nTurns - i));
        }

        ProcessQueue();
    }

    static void OnStopGearGlow()
    {
        foreach( DriveGear gear in driveGearController.DriveGears )
        {
            gear.EndGlowEvent();
        }
    }

    static void OnGearTimerReset()
    {
        foreach( DriveGear gear in driveGearController.DriveGears )
        {
            gear.ResetGlowTimer();
        }
    }

    static void OnRotationComplete(DriveGear dg)
    {
        Debug.Log("GameManager: onRot Complete");
        m_isRotating = false;
        // The pause is set only when more entries wait, so the ProcessQueue call below then
        // returns and Update starts the next entry after DRIVEGEAR_PAUSE.
        if (m_DriveQueue.Count > 0)
            m_fWaitTime =  DRIVEGEAR_PAUSE;
        ProcessQueue();
    }

    static void ProcessQueue()
    {
        // Any of three gates stops it: a rotation in progress, an empty queue or a pending pause.
        // Otherwise the oldest entry is taken first-in first-out and started.
        if (m_isRotating ||
            m_DriveQueue.Count == 0 ||
            m_fWaitTime > 0.0f)
        {
            return;
        }

        DriveQueueData nextDrive = m_DriveQueue[0];
        m_DriveQueue.RemoveAt(0);
        m_isRotating = true;
        nextDrive.driveGear.Rotate(nextDrive.direction, nextDrive.turnsRemaining);
    }
    #endregion   

    #region Calculations
    /// <summary>
    /// Counted for the TimesLevelReset property, which Reset does not clear.
    /// </summary>
    public static void LevelReset()
    {
        m_nLevelResetCount++;
    }
    public static void ResetLevelResetCount()
    {
        m_nLevelResetCount = 0;
    }

    public static void AddMove(int nGearTeeth,
                               int nRotations,
                               int nTotalRotation)
    {
        if (m_MovesCSV != string.Empty)
        {
            m_MovesCSV += ",";
        }

        m_MovesCSV += nTotalRotation.ToString();

        // The target is the current tooth plus the signed total, wrapped into 0..64: tooth 60 plus
        // 12 gives 72 and then 7; tooth 3 minus 24 gives -21 and then 44.
        int nTargetNumber = (LargeGear.currentTooth + nTotalRotation);
        while (nTargetNumber >= 65)
        {
            nTargetNumber -= 65;
        }
        while (nTargetNumber < 0)
        {
            nTargetNumber += 65;
        }


        Dictionary<string, string> props = new Dictionary<string, string>();
        props.Add("StageID", LargeGear.currentLevel.stage.stageID.ToString());
        props.Add("LevelID", LargeGear.currentLevel.LevelID.ToString());
        props.Add("GearTeeth", nGearTeeth.ToString());
        props.Add("Rotations", nRotations.ToString());
        props.Add("TotalRotation", nTotalRotation.ToString());
        props.Add("SourceNumber", LargeGear.currentTooth.ToString());
        props.Add("TargetNumber", nTargetNumber.ToString());

        WuzzitAnalytics.LogEvent("Move", props);            
    }    

    /// <summary>
    /// Snapshot of the level so far; Moves holds the whole CSV gathered since Initialize.
    /// </summary>
    private static Dictionary<string, string> CreateEventProperties()
    {
        Dictionary<string, string> props = new Dictionary<string, string>();
        props.Add("StageID", LargeGear.currentLevel.stage.stageID.ToString());
        props.Add("LevelID", LargeGear.currentLevel.LevelID.ToString());
        props.Add("Moves", m_MovesCSV);
        props.Add("MoveCount", LargeGear.moves.ToString());
        props.Add("PointsEarned", LargeGear.points.ToString());
        props.Add("StarsEarned", LargeGear.CalculateStars().ToString());        
        props.Add("TimesLevelReset", m_nLevelResetCount.ToString());
        props.Add("BonusItemsGrabbed", LargeGear.collectedItems.Length.ToString());

        return props;
    }

    public static void LogLevelEvent(string szEvent)
    {        
        WuzzitAnalytics.LogEvent(szEvent, CreateEventProperties());
    }

    /// <summary>
    /// Differs from LogLevelEvent only by passing true as LogEvent's third argument.
    /// </summary>
    public static void EndLevelEvent(string szEvent)
    {
        WuzzitAnalytics.LogEvent(szEvent, CreateEventProperties(), true);
    }
    #endregion
}
