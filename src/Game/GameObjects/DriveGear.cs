/*
 * Builds and runs one clickable gear widget in a parent window: a gear sprite, a ring of tooth
 * sprites, a tooth-count label, a direction-arrow toggle, a rotation tooltip and glow overlays.
 * Update must be called every frame. It hit-tests mouse presses, then runs two string-keyed state
 * machines, one for input and rotation and one for scaling. While the button is held, dragging
 * around the gear builds up a signed turn count, which is reported through onUserTurned on
 * release. Rotate, called from outside, spins the gear one full revolution and reports
 * onRotationComplete. Changes to teeth only show as sprites after generateTeeth has run.
 */
namespace Game.GameObjects {
    using System;
    using Engine.Systems.EventDispatcherSystem;
    using Engine.Systems.GUISys;
    using Evlenex.Systems.EventHandling;
    using Engine.Library.Utilities;
    using Engine.Core.Graphics;
    using Engine.Library.GUIElements;
    using Engine.Systems.LocalAssets;
    using Evlenex.Systems.Audio;
    using UnityEngine;
    using System.Collections.Generic;
    using Game.Systems;
    
    public class DriveGear : EventDispatcherOld {
        /// <summary>
        /// Gear indices 0 to 3 each get their own resting angle, used as both the starting and the
        /// target rotation; any other index leaves the offset at 0. The gear starts at the minimum
        /// scale with three teeth. The gear and glow sprite names depend on the current stage ID,
        /// so LargeGear.currentLevel must be set before construction. The root, text and tooltip
        /// windows go into the parent; the arrows, glow and teeth live inside the root window.
        /// </summary>
        public DriveGear(GUIWindowOld parentWnd, float xPos, float yPos, int gearIndex) {
            m_nDriveGearID = gearIndex;
            switch (gearIndex) {
                case 0 : DRIVEGEAR_ROTATION_OFFSET = 33f; break;
                case 1 : DRIVEGEAR_ROTATION_OFFSET = 7f; break;
                case 2 : DRIVEGEAR_ROTATION_OFFSET = -23f; break;
                case 3 : DRIVEGEAR_ROTATION_OFFSET = -51f; break;
            }
            
            m_nTargetRotation = DRIVEGEAR_ROTATION_OFFSET;
            m_nRotation = DRIVEGEAR_ROTATION_OFFSET;
            m_Teeth = 3;
            m_RootWnd = new GUIWindowOld();
            m_RootWnd.isDepthSorted = false;
            m_RootWnd.name = "DriveGear";
            m_RootWnd.isDepthSorted = false;
            m_RootWnd.x = xPos;
            m_RootWnd.y = yPos;
            m_RootWnd.scaleY = m_nScaleMin;
            m_RootWnd.scaleX = m_nScaleMin;
            DisplayObject gearImage = LocalResources.CreateCenteredSprite("Gears", "drive_gear_" + LargeGear.currentLevel.stage.stageID);
            // CreateTooth looks this sprite up by name to get the gear height for tooth placement,
            // so the name must stay as it is.
            gearImage.name = "driveImage";
            m_RootWnd.AddGraphic(gearImage, true);
            GUISystemOld.AddWindow(m_RootWnd, parentWnd);
            m_textWind = new GUIWindowOld();
            m_textWind.x = xPos;
            m_textWind.y = yPos;
            m_textWind.name = "GearTxt" + gearIndex;
            m_ToothTF = TextField.Create(GameFonts.fontDriveGear, 0, 0, 25, 25, false, false);
            m_ToothTF.text = m_Teeth.ToString();
            m_ToothTF.x -= 14.5f * Main.ResOffset;
            m_ToothTF.y -= 2.5f * Main.ResOffset;
            m_textWind.AddGraphic(m_ToothTF, true);
            parentWnd.AddWindow(m_textWind);
            m_DirectionArrows = GUIUtil.CreateToggleableButton("arrows", 0f, 0f, "Misc");

            // Generate the left and right arrow elements.
            DisplayObject upArrow = LocalResources.CreateCenteredSprite("Gears", "rotation_arrow");
            upArrow.setTextureOffset(-upArrow.width / 2f, -upArrow.height / 2f);
            upArrow.x += upArrow.width / 2f;
            upArrow.y += upArrow.height / 2f;

            DisplayObject downArrow = LocalResources.CreateCenteredSprite("Gears", "rotation_arrow");
            downArrow.setTextureOffset(-downArrow.width / 2f, -downArrow.height / 2f);
            downArrow.x += downArrow.width / 2f;
            downArrow.y += downArrow.height / 2f;
            // Flipping scaleX mirrors the same arrow texture to make the opposite-direction
            // graphic.
            downArrow.scaleX *= -1;

            ((GUIToggleButtonOld)m_DirectionArrows).AddButtonGraphic(upArrow, 0); // 0 is up
            ((GUIToggleButtonOld)m_DirectionArrows).AddButtonGraphic(downArrow, 1); // 1 is down
            m_RootWnd.AddWindow(m_DirectionArrows);
            // The arrows and tooltip stay hidden until a press puts the gear into the MouseDown
            // state.
            m_DirectionArrows.visible = false;
            m_RotationWnd = new GUIWindowOld();
            m_RotationWnd.visible = false;
            DisplayObject arrowWindowGraphic = LocalResources.CreateCenteredSprite("Gears", "rotation_tooltip");
            m_RotationWnd.AddGraphic(arrowWindowGraphic, true);
            m_LengthMultiplier = TextField.Create(GameFonts.fontRotationWnd, 0, 0, 25, 25, false, false);
            m_LengthMultiplier.x -= m_LengthMultiplier.width / 2;
            m_LengthMultiplier.y -= 16f * Main.ResOffset;
            m_RotationWnd.AddGraphic(m_LengthMultiplier, true);
            m_RotationWnd.x = xPos;
            m_RotationWnd.y = yPos - arrowWindowGraphic.height + 11f;
            parentWnd.AddWindow(m_RotationWnd);
            m_Glow = GraphicsUtility.CreateSprite(typeof(DisplayObjectGlow)) as DisplayObjectGlow;
            m_Glow.name = "base grear glow";
            m_Glow.setTexture(LocalResources.CreateAsset("Gears", "drive_gear_" + LargeGear.currentLevel.stage.stageID) as Texture);
            m_RootWnd.AddGraphic(m_Glow, true);
            // The glow reuses the gear texture at the gear image's size and is centred by a
            // half-size offset, so it overlays the gear. A half-grey, half-alpha colour with the
            // alpha-blended shader gives a faint highlight.
            m_Glow.setTextureSize(gearImage.width, gearImage.height);
            m_Glow.setTextureOffset(-(m_Glow.width/2), -(m_Glow.height/2));
            m_Glow.setShader("Particles/Alpha Blended");
            m_Glow.loop = true;
            m_Glow.color = new Color(.5f,.5f,.5f,.5f);
            m_Glow.owner = m_RootWnd;
            // The glow starts visible only on levels below 5 in stage 0 or lower; otherwise it
            // stays hidden until the idle countdown in Update runs out.
            m_Glow.visible = (LargeGear.currentLevel.LevelID < 5 && LargeGear.currentLevel.stage.stageID < 1);
            m_fGearGlowTimer = GEAR_GLOW_TIMER;
            m_glowTeeth = new List<DisplayObjectGlow>();
            m_bDissableGlow = false;
            m_sGameState = "Idle";
            m_ScaleState = "Idle";
        }
        
        /// <summary>
        /// direction is +1 or -1, and nTurns is the unsigned turn count chosen by the drag, already
        /// capped at the stage's maxDriveGearRotations.
        /// </summary>
        public delegate void OnUserTurnedCB(DriveGear dg, int direction, int nTurns);
        
        public delegate void OnRotationCompleteCB(DriveGear dg);
        
        public delegate void OnStopGearGlow();
        
        public delegate void OnGearTimerReset();
        
        /// <summary>
        /// Degrees in a full turn; used for the 18-degree tooth spacing and for the drag clamp.
        /// </summary>
        private const int m_RotationAmnt = 360;
        
        /// <summary>
        /// Seconds of idle time before StartGlowEvent fires; every glow start, end and reset puts
        /// the countdown back to this value.
        /// </summary>
        private const float GEAR_GLOW_TIMER = 20f;
        
        /// <summary>
        /// Change in dragged degrees needed before the wind-up sound is restarted.
        /// </summary>
        private float m_nInputForSound = 120;
        
        private GUIWindowOld m_RootWnd;
        
        private GUIWindowOld m_RotationWnd;
        
        private GUIWindowOld m_textWind;
        
        private TextField m_ToothTF;
        
        private GUIToggleButtonOld m_DirectionArrows;
        
        private TextField m_LengthMultiplier;
        
        private int m_Teeth;
        
        private string m_szToothAsset;
        
        /// <summary>
        /// Either +1 or -1; set from the drag's sign in MouseDown or by Rotate, and used as the
        /// spin direction in the Rotation state.
        /// </summary>
        private int m_nDir;
        
        private int m_nDriveGearID;
        
        /// <summary>
        /// The turn count being chosen: first unsigned and capped in MouseDown, then signed by
        /// m_nDir. MouseUp reports its absolute value, and zero means no turn.
        /// </summary>
        private int m_ToothModifier;
        
        /// <summary>
        /// Set by a press and cleared in MouseUp, so a button release only counts after a press on
        /// this gear.
        /// </summary>
        private bool m_bRotate;
        
        /// <summary>
        /// Angle in degrees, advanced each frame during Rotation and snapped back to the target
        /// when a revolution completes.
        /// </summary>
        private float m_nRotation;
        
        private string m_sGameState;
        
        /// <summary>
        /// Scale change per second; growing from 0.8 to 1 takes about 0.2 / 3, roughly 0.07 s.
        /// </summary>
        private float m_nFadeSpeed = 3f;
        
        private float m_nScaleMax = 1f;
        
        private float m_nScaleMin = 0.8f;

        private string m_ScaleState;

        /// <summary>
        /// Signed degrees dragged around the gear since the press. Clockwise sweeps add to it and
        /// anticlockwise sweeps subtract.
        /// </summary>
        private float m_InputRot;

        /// <summary>
        /// Value of m_InputRot when the wind-up sound last started; reset to 0 when that sound is
        /// stopped on release.
        /// </summary>
        private float m_LastRot;

        private float m_nTargetRotation;

        /// <summary>
        /// Seconds the pointer has stayed nearly still with zero turns selected; past 0.7 the
        /// tooltip and target icons are hidden.
        /// </summary>
        private float m_nHeldTime;
        
        /// <summary>
        /// Spin speed in degrees per second during Rotation, so a full turn takes 1.2 s. It is also
        /// the basis of the time passed to LargeGear.RotateByToothAmnt.
        /// </summary>
        private float m_nSpeed = 300;
        
        /// <summary>
        /// Set by Rotate. If it is 1 or less at RotationComplete, the gear scales back down.
        /// </summary>
        private int m_nTurnsRemaining;
        
        private bool m_bSoundPlayed;
        
        private AudioChannel m_ac;
        
        /// <summary>
        /// Tooth sprites in creation order, index-aligned with m_glowTeeth. It stays null until
        /// generateTeeth runs, which keeps updateTeeth from acting before then.
        /// </summary>
        private List<DisplayObject> m_toothAssets;
        
        /// <summary>
        /// World position of the pointer on the previous MouseDown frame, starting at the press
        /// point; each frame's angle change is measured from it.
        /// </summary>
        private Vector3 m_StartPos;
        
        private float DRIVEGEAR_ROTATION_OFFSET;
        
        private DisplayObjectGlow m_Glow;
        
        private float m_fGearGlowTimer;
        
        private List<DisplayObjectGlow> m_glowTeeth;
        
        /// <summary>
        /// Set by EndGlowEvent and cleared only by ResetGlowTimer. While it is set, the idle
        /// countdown stops and StartGlowEvent shows nothing.
        /// </summary>
        private bool m_bDissableGlow;
        
        public event OnGearTimerReset onGearTimerReset;

        public int id {
            get {
                return m_nDriveGearID;
            }
        }
        
        public bool visible {
            get {
                return m_RootWnd.visible;
            }
        }
        
        public float x {
            get {
                return m_RootWnd.x;
            }
        }
        
        public float y {
            get {
                return m_RootWnd.y;
            }
        }
        
        public int teeth {
            get {
                return m_Teeth;
            }
            // The label updates at once, but updateTeeth adds or removes at most one tooth sprite
            // per set. For example, going from 3 to 4 teeth adds the tooth at index 3.
            set {
                this.m_Teeth = value;
                this.m_ToothTF.text = this.m_Teeth.ToString();
                updateTeeth();
            }
        }
        
        public string toothAsset {
            get {
                return this.m_szToothAsset;
            }
            // A new value only affects teeth created afterwards; existing sprites keep their
            // texture.
            set {
                this.m_szToothAsset = value;
            }
        }
        
        public float rotation {
            get {
                return this.m_nRotation;
            }
        }
        
        public event OnUserTurnedCB onUserTurned;
        
        public event OnRotationCompleteCB onRotationComplete;
        
        public event OnStopGearGlow onStopGearGlow;
        
        /// <summary>
        /// True only while spinning; the RotationComplete state already counts as not rotating.
        /// </summary>
        public bool isRotating {
            get {
                return (m_sGameState == "Rotation");
            }
        }
        
        public GUIWindowOld window {
            get {
                return m_RootWnd;
            }
        }
        
        /// <summary>
        /// Sprites are only removed while the count is above 2 and only added while it is below 21.
        /// When teeth changes one step at a time, the ring stays between 3 and 20 sprites.
        /// </summary>
        private void updateTeeth() {
            if (m_toothAssets == null) {
                return;
            }
            
            // If we have too many, remove one
            if (m_Teeth > 2 && m_toothAssets.Count > m_Teeth) {
                // The last tooth and the glow at the same index are both removed from the window
                // and from their lists, which keeps the two lists aligned.
                int removeTooth = this.m_toothAssets.Count - 1;
                m_RootWnd.RemoveGraphic(this.m_toothAssets[removeTooth]);
                this.m_toothAssets[removeTooth].release();
                this.m_toothAssets.RemoveAt(removeTooth);
                m_RootWnd.RemoveGraphic(m_glowTeeth[removeTooth]);
                m_glowTeeth[removeTooth].release();
                m_glowTeeth.RemoveAt(removeTooth);
            }
            else if (m_Teeth < 21 && m_toothAssets.Count < m_Teeth) {
                // Need to reset our gear rotation temporarily so our teeth lineup correctly
                m_RootWnd.rotation = 0f;
                // The new tooth gets index m_Teeth - 1, so it sits at 18 * (m_Teeth - 1) degrees;
                // at 4 teeth that is 54 degrees.
                CreateTooth(m_Teeth - 1);
                // Set our gear rotation back
                m_RootWnd.rotation = DRIVEGEAR_ROTATION_OFFSET;
            }
        }
        
        /// <summary>
        /// Starts a fresh tooth list, builds teeth at indices 0 to m_Teeth - 1, then applies the
        /// resting angle to the whole gear. m_glowTeeth is not cleared here, so the two lists only
        /// stay aligned if this runs once per gear.
        /// </summary>
        public void generateTeeth(string asset) {
            this.m_szToothAsset = asset;
            this.m_toothAssets = new List<DisplayObject>();
            for (int i = 0; i < this.m_Teeth; i++) {
                CreateTooth(i);
            }
            
            m_RootWnd.rotation = DRIVEGEAR_ROTATION_OFFSET;
        }
        
        /// <summary>
        /// Teeth are spaced 18 degrees apart as if the ring held 20, so a gear with fewer teeth
        /// leaves an open arc rather than spreading them evenly; index 5 sits at 90 degrees.
        /// </summary>
        private void CreateTooth(int index) {
            DisplayObject tooth = LocalResources.CreateSprite("Teeth", this.m_szToothAsset);
            // This offset puts the pivot at the tooth's bottom centre, so rotating swings the
            // tooth around its base.
            tooth.setTextureOffset(-(tooth.width / 2f), -(tooth.height));
            // 20 teeth makes 18 degrees, so we rotate by that every time
            float toRotation = ((float)m_RotationAmnt / 20f) * (float)index;
            tooth.rotation = toRotation;
            
            DisplayObject baseImage = m_RootWnd.GetGraphicByName("driveImage");
            // The tooth is pushed out from the centre along its rotated down direction by 0.45 of
            // the gear image height. The rotation is then negated to give the final angle.
            Vector2 toothOffset = (-tooth.transform.up * (baseImage.height * 0.45f));
            tooth.x += toothOffset.x;
            tooth.y += toothOffset.y;
            tooth.rotation *= -1;
            
            // The tooth goes in at position 0 of the window's graphics while its glow is appended,
            // and the glow lands in m_glowTeeth at the same index as the tooth.
            m_RootWnd.AddGraphicAt(tooth, 0, true);
            this.m_toothAssets.Add(tooth);
            
            DisplayObjectGlow toothGlow = GraphicsUtility.CreateSprite(typeof(DisplayObjectGlow)) as DisplayObjectGlow;
            toothGlow.name = "tooth glow";
            toothGlow.setTexture(LocalResources.CreateAsset("Teeth", this.m_szToothAsset) as Texture);
            m_RootWnd.AddGraphic(toothGlow, true);
            toothGlow.setTextureSize(tooth.width, tooth.height);
            toothGlow.setTextureOffset(-(toothGlow.width/2), -toothGlow.height);
            toothGlow.rotation = toRotation;
            toothGlow.setShader("Particles/Alpha Blended");
            toothGlow.loop = true;
            toothGlow.x += toothOffset.x;
            toothGlow.y += toothOffset.y;
            toothGlow.rotation *= -1;
            toothGlow.color = new Color(.5f,.5f,.5f,.5f);
            toothGlow.owner = m_RootWnd;
            // Same visibility rule as the gear glow in the constructor.
            toothGlow.visible = (LargeGear.currentLevel.LevelID < 5 && LargeGear.currentLevel.stage.stageID < 1);
            m_glowTeeth.Add(toothGlow);
        }
        
        /// <summary>
        /// Only the gear and its label are toggled; the tooltip and arrows follow the state
        /// machines.
        /// </summary>
        public void showGear() {
            m_RootWnd.visible = true;
            m_textWind.visible = true;
        }
        
        public void hideGear() {
            m_RootWnd.visible = false;
            m_textWind.visible = false;
        }

        /// <summary>
        /// Update's own hit test calls this with a null event. It always plays the click beep,
        /// records the pointer's world position and clears the accumulated drag. The state only
        /// becomes MouseDown when the GUI system is not consuming input and the gear is not
        /// mid-spin.
        /// </summary>
        public void OnMouseDown(GameEvent ge) {
            AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "Beep07") as AudioClip, false, new Vector3(), null, "Sound", 1f, 0f);
            m_bRotate = true;
            m_StartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_InputRot = 0f;
            if (!GUISystem.isConsumingInput && m_bRotate) {
                if (m_sGameState == "Rotation") {
                    return;
                }
                else {
                    m_sGameState = "MouseDown";
                }
            }
        }

        /// <summary>
        /// Starts shrinking back to 0.8 and hides the tooltip and arrows immediately.
        /// </summary>
        public void ScaleDown() {
            m_ScaleState = "ScaleDown";
            m_RotationWnd.visible = false;
            m_DirectionArrows.visible = false;
        }
        
        /// <summary>
        /// Expects dt in seconds. Mouse handling runs first, then the game state, then the scale
        /// state, so a MouseUp set here is handled in the same call.
        /// </summary>
        public void Update(float dt) {
            if (Input.GetMouseButtonDown(0) && this.m_RootWnd.visible && this.m_RootWnd.isCollidable && !GameManager.Paused) {
                Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                worldPos.z = this.m_RootWnd.container.transform.position.z;
                float dist = Vector3.Distance(worldPos, this.m_RootWnd.container.transform.position);
                // Presses within 70 world units of the gear centre, measured in the gear's z
                // plane, count as a press on this gear.
                if (dist < 70) {
                    this.OnMouseDown(null);
                }
            }
            // A release during a spin is ignored: the state stays Rotation and m_bRotate stays
            // set.
            if (Input.GetMouseButtonUp(0) && !GUISystem.isConsumingInput && this.m_bRotate && !GameManager.Paused) {
                if (this.m_sGameState == "Rotation") {
                } else {
                m_sGameState = "MouseUp";
            }
            }else if(GameManager.Paused){
                EndGlowEvent();
            }
            switch (m_sGameState) {
                case "Idle":
                    // The countdown only runs while the glow is hidden and not disabled; when it
                    // drops below zero, StartGlowEvent shows the glow and restarts it.
                    if (!m_Glow.visible && !m_bDissableGlow && !GameManager.Paused) {
                        m_fGearGlowTimer -= dt;
                        if(m_fGearGlowTimer < 0){
                            StartGlowEvent();
                        }
                    }
                    break;
                case "Rotation":
                    // At 300 degrees per second, a frame with dt 0.02 moves the angle by 6 degrees
                    // in direction m_nDir.
                    this.m_nRotation += (this.m_nSpeed * dt) * this.m_nDir;
                    // The spin ends once the angle passes one full revolution beyond the target.
                    // With target 33 and direction +1 that is above 393; the gear then snaps to
                    // exactly 33, which drops the last frame's overshoot.
                    if (this.m_nDir > 0 && this.m_nRotation > (m_nTargetRotation + 360)) {
                        m_RootWnd.rotation = this.m_nTargetRotation;
                        this.m_nRotation = this.m_nTargetRotation;
                        this.m_sGameState = "RotationComplete";
                        if(onRotationComplete != null) {
                            onRotationComplete(this);
                        }
                    }
                    else if (this.m_nDir < 0 && this.m_nRotation < (m_nTargetRotation - 360)) {
                        m_RootWnd.rotation = this.m_nTargetRotation;
                        this.m_nRotation = this.m_nTargetRotation;
                        this.m_sGameState = "RotationComplete";
                        if(onRotationComplete != null) {
                            onRotationComplete(this);
                        }
                    }
                    else {
                        this.m_RootWnd.rotation = this.m_nRotation;
                    }
                    break;
                case "MouseDown":
                    //stop glow for gear when MouseDown
                    if(m_Glow.visible && onStopGearGlow != null){
                        onStopGearGlow();
                    }
                    
                    this.m_ScaleState = "ScaleUp";
                    this.m_RotationWnd.visible = true;
                    this.m_DirectionArrows.visible = true;

                    float dragDistance = 0f;
                    int nTurns = 0;
                    
                    // Make sure we have no more than allowed moves, radially
                    Vector3 currentMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Both points are taken relative to the gear centre in the xy plane, so the
                    // angles are measured around the gear.
                    Vector3 startToGearPos = (m_StartPos - this.m_RootWnd.container.position);
                    Vector3 mouseToGearPos = (currentMousePos - this.m_RootWnd.container.position);
                    
                    startToGearPos.z = 0;
                    mouseToGearPos.z = 0;
                    float upDotStart = Vector3.Dot(Vector3.up, startToGearPos.normalized);
                    float upDotMouse = Vector3.Dot(Vector3.up, mouseToGearPos.normalized);
                    float rightDotMouse = Vector3.Dot(Vector3.right, mouseToGearPos.normalized);
                    // Only the horizontal side matters: the right half gives +1 and the left half
                    // -1. A point exactly on the vertical line gives 0, so that frame adds
                    // nothing.
                    if (rightDotMouse > 0) {
                        rightDotMouse = 1f;
                    }
                    else if (rightDotMouse < 0) {
                        rightDotMouse = -1f;
                    }
                    
                    // Acos of the clamped dot product gives each point's unsigned angle from
                    // straight up, 0 to 180 degrees. Multiplying the frame's change by the side
                    // sign makes it a signed sweep: moving down the right half adds degrees,
                    // moving down the left half subtracts.
                    float fDegPerFrameStart = Mathf.Acos(Mathf.Clamp(upDotStart, -1f, 1f)) * GameConstants.RADIAN_TO_DEGREE;
                    float fDegPerFrameCurrent = Mathf.Acos(Mathf.Clamp(upDotMouse, -1f, 1f)) * GameConstants.RADIAN_TO_DEGREE;
                    dragDistance = Vector3.Distance(currentMousePos, this.m_StartPos);
                    this.m_InputRot += (((fDegPerFrameCurrent - fDegPerFrameStart) * rightDotMouse));

                    // Advancing the start point every frame makes m_InputRot a sum of small steps,
                    // so several laps can add up.
                    this.m_StartPos = currentMousePos;

                    // Clamp our input degress
                    if (this.m_InputRot > (((float)LargeGear.currentLevel.stage.maxDriveGearRotations) * (float)m_RotationAmnt) + 360f) {
                        this.m_InputRot = (((float)LargeGear.currentLevel.stage.maxDriveGearRotations) * (float)m_RotationAmnt) + 360f;
                    }
                    if (this.m_InputRot < (((float)-LargeGear.currentLevel.stage.maxDriveGearRotations) * (float)m_RotationAmnt) - 360f) {
                        this.m_InputRot = (((float)-LargeGear.currentLevel.stage.maxDriveGearRotations) * (float)m_RotationAmnt) - 360f;
                    }

                    // Figure out how many turns we've done

                    float inputDeg = this.m_InputRot;

                    // The first turn needs 225 degrees and each further turn a full 360. For 600:
                    // one turn leaves 375, then two turns leave 15. At the 1080 clamp with a
                    // maximum of 2, this counts 3 turns, which the cap below trims to 2. Negative
                    // input counts down the same way.
                    nTurns = 0;
                    if (inputDeg >= 225f) {
                        nTurns++;
                        inputDeg -= 225f;
                    }

                    while (inputDeg >= 360f) {
                        nTurns++;
                        inputDeg -= 360f;
                    }
                    
                    if (inputDeg <= -225f) {
                        nTurns--;
                        inputDeg += 225f;
                    }

                    while (inputDeg <= -360f) {
                        nTurns--;
                        inputDeg += 360f;
                    }

                    m_ToothModifier = Mathf.Abs(nTurns);
                    // Zero turns keep direction +1.
                    m_nDir = 1;
                    if (nTurns < 0) {
                        m_nDir = -1;
                    }

                    if (this.m_ToothModifier > LargeGear.currentLevel.stage.maxDriveGearRotations) {
                        this.m_ToothModifier = LargeGear.currentLevel.stage.maxDriveGearRotations;
                    }

                    // With no turn selected, holding the pointer nearly still for more than 0.7 s
                    // hides the tooltip and target icons and plays a cue once per hold. Moving
                    // faster than 100 world units per second, or other gears already rotating,
                    // restarts the wait.
                    if (m_ToothModifier == 0) {
                        this.m_DirectionArrows.visible = false;
                        this.m_nHeldTime += dt;
                        if (Time.deltaTime > 0 && dragDistance/Time.deltaTime > 100) {
                            this.m_nHeldTime = 0;
                        }
                        
                        //If the gears are already rotating manually, don't show the arrows
                        if (GameManager.driveGearController.areGearsRotating) {
                            this.m_nHeldTime = 0;
                        }

                        if (this.m_nHeldTime > 0.7f) {

                            if (!m_bSoundPlayed){
                                m_bSoundPlayed = true;
                                AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "ELEC-BEEP-TWO-UP1-LOW") as AudioClip, false, new Vector3(), null, "Sound", 1f, 0f);
                            }
                            this.m_RotationWnd.visible = false;
                            LargeGear.targetController.HideIcons();
                        }
                        else {
                            m_bSoundPlayed = false;
                            this.m_RotationWnd.visible = true;
                            LargeGear.targetController.ShowIcons();
                        }
                    }
                    else {
                        this.m_RotationWnd.visible = true;
                        this.m_nHeldTime = 0f;
                        LargeGear.targetController.ShowIcons();
                    }

                    // From here m_ToothModifier is signed, so the label shows, for example, -2 for
                    // two anticlockwise turns.
                    m_ToothModifier *= m_nDir;
                    this.m_DirectionArrows.isOn = (m_nDir > 0);
                    this.m_LengthMultiplier.text = m_ToothModifier.ToString( );
                    
                    // Whenever the drag moves more than 120 degrees from where the wind-up sound
                    // last started, the sound starts again from the beginning, stopping any copy
                    // still playing.
                    float diffRot = m_LastRot - m_InputRot;
                    if (Mathf.Abs(diffRot) > m_nInputForSound){
                        if (this.m_ac == null) {
                            this.m_ac = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "SnowGlobeWindUp_S08FO_23557") as AudioClip, false, new Vector3(), null, "Sound", 1f, 0f);
                            this.m_LastRot = m_InputRot;
                        } else {
                            if(m_ac.isPlaying){
                                this.m_ac.Stop();
                                this.m_ac = null;
                            }
                            this.m_ac = AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "SnowGlobeWindUp_S08FO_23557") as AudioClip, false, new Vector3(), null, "Sound", 1f, 0f);
                            this.m_LastRot = m_InputRot;
                        }
                    }
                    break;
                case "MouseUp":
                    // m_LastRot is only reset if the sound is still playing; otherwise the next
                    // drag compares against the old value.
                    if (this.m_ac != null && m_ac.isPlaying == true) {
                        m_LastRot = 0;
                        this.m_ac.Stop();
                    }
                    
                    // Reset our values
                    this.m_RotationWnd.visible = true;
                    this.m_nHeldTime = 0f;
                    LargeGear.targetController.ShowIcons();

                    // A non-zero choice goes to onUserTurned with the direction and unsigned
                    // count; the gear stays enlarged, and spinning waits for Rotate. Zero turns
                    // instead shrink the gear and fire onGearTimerReset.
                    if (m_ToothModifier != 0) {
                        m_sGameState = "Idle";
                        if(onUserTurned != null) {
                            onUserTurned(this, m_nDir, Mathf.Abs(m_ToothModifier));
                        }
                    }
                    else {
                        this.ScaleDown();
                        m_sGameState = "Idle";
                        if(onGearTimerReset != null) {
                            onGearTimerReset();
                        }
                    }
                    // Clearing m_bRotate means later releases are ignored until another press on
                    // the gear.
                    this.m_bRotate = false;
                    break;
                case "RotationComplete":
                    // Scaling down is held off until the last remaining turn, so the gear stays
                    // enlarged across a chain of Rotate calls.
                    if (m_nTurnsRemaining <= 1) {
                        this.ScaleDown();
                    }
                    if(onGearTimerReset != null) {
                        onGearTimerReset();
                    }
                    m_sGameState = "Idle";
                    break;
            }
            switch (m_ScaleState) {
                case "Idle":
                    break;
                // The scale is clamped to exactly m_nScaleMax, so the equality test below can end
                // the state.
                case "ScaleUp":
                    this.m_RootWnd.scaleX += this.m_nFadeSpeed * dt;
                    this.m_RootWnd.scaleY += this.m_nFadeSpeed * dt;

                    if(this.m_RootWnd.scaleX > this.m_nScaleMax){
                        this.m_RootWnd.scaleY = this.m_nScaleMax;
                        this.m_RootWnd.scaleX = this.m_nScaleMax;
                    }

                    if (this.m_RootWnd.scaleX == this.m_nScaleMax) {
                        m_ScaleState = "Idle";
                    }

                    break;
                // The scale is clamped to exactly m_nScaleMin so the equality test ends the
                // shrink.
                case "ScaleDown":
                    this.m_RootWnd.scaleX -= this.m_nFadeSpeed * dt;
                    this.m_RootWnd.scaleY -= this.m_nFadeSpeed * dt;

                    if (this.m_RootWnd.scaleX < this.m_nScaleMin) {
                        this.m_RootWnd.scaleY = this.m_nScaleMin;
                        this.m_RootWnd.scaleX = this.m_nScaleMin;
                    }

                    if (this.m_RootWnd.scaleX == this.m_nScaleMin){
                        this.m_ScaleState = "Idle";
                    }

                    break;
            }
        }
        
        /// <summary>
        /// Starts one full spin in the given direction (+1 or -1). It asks
        /// LargeGear.RotateByToothAmnt to move by m_Teeth signed teeth, with time m_nSpeed / 3.25
        /// (about 92.3) and the remaining turn count. For example, 5 teeth and direction -1 passes
        /// -5. The label shows the signed remaining turns.
        /// </summary>
        public void Rotate(int direction, int turnsRemaining) {
            UnityEngine.Debug.Log("drivegear Rotate");
            m_nTurnsRemaining = turnsRemaining;
            m_LengthMultiplier.text = (turnsRemaining * direction).ToString( );
            m_ToothModifier = 1 * direction;
            m_nDir = direction;
            float totalTime = (this.m_nSpeed / 3.25f);
            LargeGear.RotateByToothAmnt(m_Teeth * m_ToothModifier, totalTime, m_nTurnsRemaining, this);
            m_sGameState = "Rotation";
        }
        
        /// <summary>
        /// Hides only the rotation tooltip; the gear, label and arrows are left as they are.
        /// </summary>
        public void Hide() {
            m_RotationWnd.visible = false;
        }
        
        public void Release() {
        }
        
        /// <summary>
        /// Shows the gear glow and tooth glows unless glow is disabled, and restarts the 20 s
        /// countdown.
        /// </summary>
        public void StartGlowEvent() {
            m_Glow.visible = (true && !m_bDissableGlow);
            for (int i = 0; i < m_glowTeeth.Count; i++) {
                m_glowTeeth[i].visible = (true && !m_bDissableGlow);
            }
            m_fGearGlowTimer = GEAR_GLOW_TIMER;
        }
        
        /// <summary>
        /// Hides every glow and disables the idle countdown until ResetGlowTimer; Update calls this
        /// on every paused frame.
        /// </summary>
        public void EndGlowEvent() {
            m_bDissableGlow = true;
            m_Glow.visible = false;
            for (int i = 0; i < m_glowTeeth.Count; i++) {
                m_glowTeeth[i].visible = false;
            }
            m_fGearGlowTimer = GEAR_GLOW_TIMER;
        }
        
        /// <summary>
        /// Re-enables the idle countdown from a full 20 s; it does not hide a glow that is already
        /// showing.
        /// </summary>
        public void ResetGlowTimer() {
            m_fGearGlowTimer = GEAR_GLOW_TIMER;
            m_bDissableGlow = false;
        }
    }
}
