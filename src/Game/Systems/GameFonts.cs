/*
 * Builds a fixed set of named text formats from one font package and hands out copies of them.
 * Initialize must run before any getter, because the backing fields stay null until it assigns
 * them. Each getter then passes its template through CloneFormat and returns that result instead
 * of the stored field. Calling Initialize again replaces each assigned template with a newly built
 * one.
 */
using UnityEngine;
using Engine.Core.Graphics;
using Engine.Systems.LocalAssets;
using Evlenex.Library.Utilities;
using ColorUtility = Evlenex.Library.Utilities.ColorUtility;

namespace Game.Systems
{
    public class GameFonts
    {         
        /// <summary>
        /// Each field backs exactly one public getter below, and nothing else in this class writes
        /// them apart from Initialize.
        /// </summary>
        static TextFormat m_FontButton, m_DriveGear, m_ResetGray, m_Title, m_LevelSelect, m_LevelSelectShadow, m_LevelInfo, m_PauseText, m_CurrentTooth, m_FadeMove, m_StageSelect, m_FontHUD, m_RotationWnd, m_Credits, m_BigWhite, m_SmallWhite;
        static TextFormat m_FontDesc = null;

        /// <summary>
        /// Every getter follows this shape, so a getter read before Initialize hands a null
        /// template to CloneFormat.
        /// </summary>
        public static TextFormat fontDescription
        {
            get
            {
                return CloneFormat(m_FontDesc);
            }
        }

        public static TextFormat fontButton
        {
            get
            {
                return CloneFormat(m_FontButton);
            }
        }

        public static TextFormat fontDriveGear
        {
            get
            {
                return CloneFormat(m_DriveGear);
            }
        }

        public static TextFormat fontTitle
        {
            get
            {
                return CloneFormat(m_Title);
            }
        }

        public static TextFormat fontLevelSelect
        {
            get
            {
                return CloneFormat(m_LevelSelect);
            }
        }

        public static TextFormat fontLevelSelectShadow
        {
            get
            {
                return CloneFormat(m_LevelSelectShadow);
            }
        }

        public static TextFormat fontStageSelect
        {
            get
            {
                return CloneFormat(m_StageSelect);
            }
        }

        public static TextFormat fontLevelInfo
        {
            get
            {
                return CloneFormat(m_LevelInfo);
            }
        }

        public static TextFormat fontPauseText
        {
            get
            {
                return CloneFormat(m_PauseText);
            }
        }

        public static TextFormat fontDriveGearCurrentTooth
        {
            get
            {
                return CloneFormat(m_CurrentTooth);
            }
        }

        public static TextFormat fontFade
        {
            get
            {
                return CloneFormat(m_FadeMove);
            }
        }

        public static TextFormat fontHUD
        {
            get
            {
                return CloneFormat(m_FontHUD);
            }
        }

        public static TextFormat fontRotationWnd
        {
            get
            {
                return CloneFormat(m_RotationWnd);
            }
        }

        public static TextFormat fontCredits
        {
            get
            {
                return CloneFormat(m_Credits);
            }
        }

        public static TextFormat fontBigWhite
        {
            get
            {
                return CloneFormat(m_BigWhite);
            }
        }

        public static TextFormat fontSmallWhite
        {
            get
            {
                return CloneFormat(m_SmallWhite);
            }
        }

        public static TextFormat fontResetGray
        {
            get
            {
                return CloneFormat(m_ResetGray);
            }
        }

        /// <summary>
        /// Fonts are looked up by asset name in szFontPackage and cast with as, so an asset that is
        /// not a Font leaves the font field null rather than failing at the cast.
        /// </summary>
        public static void Initialize(string szFontPackage)
        {
            m_FontHUD = new TextFormat();
            m_FontHUD.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_FontHUD.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_FontHUD.size = 18;
            // sizeOffset is set next to size on some templates; those that skip it keep whatever
            // value TextFormat starts with.
            m_FontHUD.sizeOffset = -6.46f;
            // The description format sets only font, color and size, leaving anchor, alignment and
            // sizeOffset at their initial values; the HUD format above also leaves anchor and
            // alignment unset.
            m_FontDesc = new TextFormat();
            m_FontDesc.font = LocalResources.CreateAsset(szFontPackage, "HelveticaNeueLTStd-BdCn") as Font;
            m_FontDesc.color = ColorUtility.RGBToColor( 0xEDF0DD );
            m_FontDesc.size = 16;

            // Title, stage select, pause text, level select and its shadow all use the same asset
            // name with centered anchor and alignment, differing only in color, size and
            // sizeOffset.
            m_Title = new TextFormat();
            m_Title.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_Title.anchor = TextAnchor.MiddleCenter;
            m_Title.alignment = TextAlignment.Center;
            m_Title.color = ColorUtility.RGBToColor( 0xEDF0DD );
            m_Title.size = 39;
            m_Title.sizeOffset = -3.38f;

            m_StageSelect = new TextFormat();
            m_StageSelect.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_StageSelect.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_StageSelect.anchor = TextAnchor.MiddleCenter;
            m_StageSelect.alignment = TextAlignment.Center;
            m_StageSelect.size = 32;
            m_StageSelect.sizeOffset = -3.38f;

            m_PauseText = new TextFormat();
            m_PauseText.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_PauseText.anchor = TextAnchor.MiddleCenter;
            m_PauseText.alignment = TextAlignment.Center;
            m_PauseText.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_PauseText.size = 24;
            m_PauseText.sizeOffset = -4.62f;

            m_LevelSelect = new TextFormat();
            m_LevelSelect.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_LevelSelect.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_LevelSelect.anchor = TextAnchor.MiddleCenter;
            m_LevelSelect.alignment = TextAlignment.Center;
            m_LevelSelect.size = 32;
            m_LevelSelect.sizeOffset = -4.0f;

            // The shadow uses size 34 against 32 for the level select text, with its own offset,
            // so the two are sized independently.
            m_LevelSelectShadow = new TextFormat();
            m_LevelSelectShadow.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_LevelSelectShadow.color = ColorUtility.RGBToColor( 0x000000 );
            m_LevelSelectShadow.anchor = TextAnchor.MiddleCenter;
            m_LevelSelectShadow.alignment = TextAlignment.Center;
            m_LevelSelectShadow.size = 34;
            m_LevelSelectShadow.sizeOffset = -3.38f;

            // Button and description use the same asset name and size 16; the button adds centered
            // anchor and alignment.
            m_FontButton = new TextFormat();
            m_FontButton.font = LocalResources.CreateAsset(szFontPackage, "HelveticaNeueLTStd-BdCn") as Font;
            m_FontButton.anchor = TextAnchor.MiddleCenter;
            m_FontButton.alignment = TextAlignment.Center;
            m_FontButton.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_FontButton.size = 16;

            m_DriveGear = new TextFormat();
            // The suffixed asset names used here and for the rotation window are separate lookups
            // from the unsuffixed name, paired with sizes 24 and 32.
            m_DriveGear.font = LocalResources.CreateAsset(szFontPackage, "HelveticaNeueLTStd-BdCn_24") as Font;
            m_DriveGear.anchor = TextAnchor.MiddleCenter;
            m_DriveGear.alignment = TextAlignment.Center;
            m_DriveGear.color = ColorUtility.RGBToColor( 0x000000 );
            m_DriveGear.size = 24;

            m_CurrentTooth = new TextFormat();
            m_CurrentTooth.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_CurrentTooth.anchor = TextAnchor.MiddleCenter;
            m_CurrentTooth.alignment = TextAlignment.Center;
            m_CurrentTooth.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_CurrentTooth.size = 21;
            // The two steps leave a net offset of -2 - 3.85 = -5.85.
            m_CurrentTooth.sizeOffset = -2;
            m_CurrentTooth.sizeOffset = m_CurrentTooth.sizeOffset - 3.85f;
            
            m_ResetGray = new TextFormat();
            m_ResetGray.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_ResetGray.anchor = TextAnchor.MiddleCenter;
            m_ResetGray.alignment = TextAlignment.Center;
            m_ResetGray.color = ColorUtility.RGBToColor( 0x343B35 );
            m_ResetGray.size = 16;
            m_ResetGray.sizeOffset = -6.46f;

            m_RotationWnd = new TextFormat();
            m_RotationWnd.font = LocalResources.CreateAsset(szFontPackage, "HelveticaNeueLTStd-BdCn_32") as Font;
            m_RotationWnd.anchor = TextAnchor.MiddleCenter;
            m_RotationWnd.alignment = TextAlignment.Center;
            m_RotationWnd.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_RotationWnd.size = 32;

            m_BigWhite = new TextFormat();
            m_BigWhite.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_BigWhite.anchor = TextAnchor.MiddleCenter;
            m_BigWhite.alignment = TextAlignment.Center;
            m_BigWhite.color = ColorUtility.RGBToColor( 0xEDF0DD );
            m_BigWhite.size = 26;
            m_BigWhite.sizeOffset = -4.0f;

            m_SmallWhite = new TextFormat();
            m_SmallWhite.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            m_SmallWhite.anchor = TextAnchor.MiddleCenter;
            m_SmallWhite.alignment = TextAlignment.Center;
            m_SmallWhite.color = ColorUtility.RGBToColor( 0xEDF0DD );
            m_SmallWhite.size = 20;
            m_SmallWhite.sizeOffset = -4.62f;

            m_LevelInfo = new TextFormat();
            m_LevelInfo.font = LocalResources.CreateAsset(szFontPackage, "HelveticaNeueLTStd-BdCn") as Font;
            m_LevelInfo.anchor = TextAnchor.MiddleCenter;
            m_LevelInfo.alignment = TextAlignment.Center;
            m_LevelInfo.color = ColorUtility.RGBToColor( 0xCDCDCD );
            m_LevelInfo.size = 24;

            m_FadeMove = new TextFormat();
            m_FadeMove.font = LocalResources.CreateAsset(szFontPackage, "ObelixPro-cyr_39") as Font;
            // The only template anchored and aligned left; the others that set these are centered.
            m_FadeMove.anchor = TextAnchor.MiddleLeft;
            m_FadeMove.alignment = TextAlignment.Left;
            m_FadeMove.color = ColorUtility.RGBToColor( 0xFEC30B );
            m_FadeMove.size = 26;
            m_FadeMove.sizeOffset = -4.0f;
                        
            // Reached only after every CreateAsset call above returns, so an exception from any of
            // them leaves the later templates unassigned.
            Debug.Log("Fonts initialized.");
        }
               
        /// <summary>
        /// Every getter copies through this one method, so how formats are duplicated can be
        /// changed here alone.
        /// </summary>
        static TextFormat CloneFormat(TextFormat font)
        {
            return font.Clone();
        }
    }
}
