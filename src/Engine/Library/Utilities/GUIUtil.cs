/*
 * Static factories that build GUI objects from named sprites in local resource packages: images,
 * buttons and toggle buttons with optional caption text, plain and masked windows, a three-part
 * stretched background with optional dividers, and a star-total panel. Every button factory
 * funnels into Priv_CreateButton, which attaches state graphics, sets name and position, and adds
 * a TextField when text is given. Several positions are multiplied by Main.ResOffset or
 * Main.AspectDifference, so results scale with those values.
 */
using UnityEngine;
using Engine.Core.Graphics;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Engine.Library.GUIElements;
using Game.Systems;

namespace Engine.Library.Utilities 
{
    public class GUIUtil 
    { 
        public GUIUtil() { }

        /// <summary>
        /// Vertical scale factors for the fill piece in CreateBackground; MEDIUM_BACKGROUND is its
        /// default.
        /// </summary>
        public const int XSMALL_BACKGROUND = 5;
        public const int SMALL_BACKGROUND = 10;
        public const int MEDIUM_BACKGROUND = 17;
        public const int LARGE_BACKGROUND = 21;
        public const int XL_BACKGROUND = 33;

        /// <summary>
        /// An omitted imageName sets the sprite's name to an empty string.
        /// </summary>
        public static DisplayObject CreateImage(string szPackageName,
            string szAssetName, float xPos = 0, float yPos = 0, string imageName = "") {
            DisplayObject sprite = LocalResources.CreateSprite(szPackageName, szAssetName);
            sprite.name = imageName;
            sprite.x = xPos;
            sprite.y = yPos;
            return sprite;
        }

        /// <summary>
        /// Passes no text or format, so the button gets graphics only.
        /// </summary>
        public static GUIButtonOld CreateButton(string szBtnName, float nX, float nY, string szPackageName = null, string szUpAsset = null,
                                        string szOverAsset = null, string szDownAsset = null, float xSpriteOffset = 0, float ySpriteOffset = 0, bool bCentered = false)
        {
            return Priv_CreateButton(new GUIButtonOld(), szBtnName, nX, nY, 
                                        szPackageName, szUpAsset, szOverAsset,
                                        szDownAsset, null, null, xSpriteOffset, ySpriteOffset, bCentered); 
        }

        public static GUIButtonOld CreateButtonWithText(string szBtnName, float nX, float nY, string szBtnText, TextFormat textFormat, string szPackageName = null, string szUpAsset = null,
                                        string szOverAsset = null, string szDownAsset = null, float xSpriteOffset = 0, float ySpriteOffset = 0, bool bCentered = false)
        {
            return Priv_CreateButton(new GUIButtonOld(), szBtnName, nX, nY, 
                                        szPackageName, szUpAsset, szOverAsset,
                                        szDownAsset, szBtnText, textFormat, xSpriteOffset, ySpriteOffset, bCentered); 
        }

        /// <summary>
        /// Parameters here run up, down, then over, unlike CreateButton; the call reorders them
        /// into Priv_CreateButton's over-then-down order. The as cast cannot yield null because the
        /// instance passed in is a GUIToggleButtonOld.
        /// </summary>
        public static GUIToggleButtonOld CreateToggleableButton(string szBtnName, float nX, float nY, string szPackageName = null, string szUpAsset = null,
                                                                string szDownAsset = null, string szOverAsset = null, bool bCent = false)
        {
			return Priv_CreateButton(new GUIToggleButtonOld(), szBtnName, nX, nY, szPackageName, szUpAsset,
										szOverAsset, szDownAsset, null, null, 0, 0, bCent) as GUIToggleButtonOld;
        }

        /// <summary>
        /// Package and up asset are required here, and sprite offsets and centring stay at their
        /// defaults.
        /// </summary>
        public static GUIToggleButtonOld CreateToggleableButtonWithText(string szBtnName, float nX, float nY, string szBtnText, TextFormat textFormat, string szPackageName, string szUpAsset,
                                                                string szDownAsset, string szOverAsset = null)
        {
			return Priv_CreateButton(new GUIToggleButtonOld(), szBtnName, nX, nY, szPackageName, szUpAsset,
										szOverAsset, szDownAsset, szBtnText, textFormat) as GUIToggleButtonOld;
        }

        /// <summary>
        /// Configures the button passed in and returns that same instance, so callers can pass a
        /// subclass and cast back. Graphics are added only when szPackageName is non-null, and
        /// textFormat must be non-null whenever szText is, because TextField.Create reads its font.
        /// </summary>
        private static GUIButtonOld Priv_CreateButton(GUIButtonOld button, string szBtnName, float nX, float nY, string szPackageName, string szUpAsset,
                                        string szOverAsset, string szDownAsset, string szText, TextFormat textFormat, float xSpriteOffset = 0, float ySpriteOffset = 0, bool bCentered = false)
        {
            // Create button graphics, if any argument is set
            if (szPackageName != null)
            {
                DisplayObject img;
                if (szUpAsset != null)
                {
                    img = LocalResources.CreateSprite(szPackageName, szUpAsset);
                    img.x = xSpriteOffset;
                    img.y = ySpriteOffset;
                    // Centring replaces the offsets rather than adding to them: a 200 by 80 sprite
                    // ends up at (-100, -40) whatever the offsets say.
                    if ( bCentered )
                    {
                        img.x = -img.width/2;
                        img.y = -img.height/2;
                    }
                    button.AddButtonGraphic(img);
                }
                if (szOverAsset != null)
                {
                    DisplayObject img2 = LocalResources.CreateSprite(szPackageName, szOverAsset);
                    img2.x = xSpriteOffset;
                    img2.y = ySpriteOffset;
                    if ( bCentered )
                    {
                        img2.x = -img2.width/2;
                        img2.y = -img2.height/2;
                    }
                    button.AddButtonGraphic(img2, GUIButtonOld.OVER_STATE);
                }
                // Whenever an up asset exists the down slot is filled, from szDownAsset if given,
                // otherwise from the up sprite tinted to 0.7 in each channel.
                if (szDownAsset != null)
                {
                    DisplayObject img3 = LocalResources.CreateSprite(szPackageName, szDownAsset);
                    img3.x = xSpriteOffset;
                    img3.y = ySpriteOffset;
                    if ( bCentered )
                    {
                        img3.x = -img3.width/2;
                        img3.y = -img3.height/2;
                    }
                    button.AddButtonGraphic(img3, GUIButtonOld.DOWN_STATE);
                }
                else if (szUpAsset != null)
                {
                    // Create a faded version of the "up" state to indicate that it's disabled, since no down state was provided
                    img = LocalResources.CreateSprite(szPackageName, szUpAsset);
                    img.color = new Color(0.7f, 0.7f, 0.7f);
                    img.x = xSpriteOffset;
                    img.y = ySpriteOffset;
                    if ( bCentered )
                    {
                        img.x = -img.width/2;
                        img.y = -img.height/2;
                    }
                    button.AddButtonGraphic(img, GUIButtonOld.DOWN_STATE);
                }

                
            }

            // A null name leaves the button's existing name untouched.
            if (szBtnName != null)
            {
                button.name = szBtnName;
            }

            // Set position
            button.x = nX;
            button.y = nY;

            // Add text, if any
            if (szText != null)
            {
                // The caption is created after the graphics, so button.width and button.height are
                // read with the sprites attached; its box is 5 units smaller than the button each
                // way, and its x is -70 plus the sprite x offset, scaled by Main.ResOffset.
                TextField bText = TextField.Create(textFormat,
                    (-70 + xSpriteOffset) * Main.ResOffset, 0, button.width - 5, button.height - 5);
				bText.name = "TextField";
                bText.text = szText;
                // Centres the text in a fixed 40-unit band: with textHeight 20 and ySpriteOffset
                // 0, y is (40 - 20) / 2 = 10.
                bText.y = ((40 - bText.textHeight) / 2) + ySpriteOffset;

                button.AddGraphic(bText, true);
            }

            return button;
        }

        /// <summary>
        /// Like CreateWindow, but also attaches a GUIMaskOld of the given size unless either size
        /// is zero or negative; the assignment yields the new mask, which is cast to GUIWindowOld
        /// and passed to GUISystemOld.AddWindow together with the window.
        /// </summary>
        public static GUIWindowOld CreateMaskedWindow(string szWndName, float wndX, float wndY, string szPackageName, string szAsset,
                                                                                    float maskWidth, float maskHeight)
        {
            GUIWindowOld window = new GUIWindowOld();

            // Set position
            window.x = wndX;
            window.y = wndY;

            // Set name, if applicable
            if (szWndName != null)
            {
                window.name = szWndName;
            }
            

            // Add content/graphics
            if (szPackageName != null && szAsset != null)
            {
                window.AddGraphic(LocalResources.CreateSprite(szPackageName, szAsset), true);
            }

            // Add mask
            if( maskHeight > 0 && maskWidth > 0)
                GUISystemOld.AddWindow((GUIWindowOld)(window.mask = new GUIMaskOld(maskWidth, maskHeight)), window);

            return window;
        }

        /// <summary>
        /// A null name keeps the window's default name, and the sprite is loaded only when both
        /// package and asset names are non-null.
        /// </summary>
        public static GUIWindowOld CreateWindow(string szWndName, float wndX, float wndY, string szPackageName, string szAsset)
        {
            GUIWindowOld window = new GUIWindowOld();

            // Set position
            window.x = wndX;
            window.y = wndY;

            // Set name, if applicable
            if (szWndName != null)
            {
                window.name = szWndName;
            }

            // Add content/graphics
            if (szPackageName != null && szAsset != null)
            {
                window.AddGraphic(LocalResources.CreateSprite(szPackageName, szAsset), true);
            }

            return window;
        }

        /// <summary>
        /// Stacks three centred sprites from the default package: a top cap shifted by its own
        /// height, a fill starting where the top ends and scaled vertically by dividerScale, and a
        /// bottom cap placed where the fill ends. A divider y of -1 means no divider; any other
        /// value is scaled by Main.ResOffset.
        /// </summary>
        public static GUIWindowOld CreateBackground(int dividerScale = MEDIUM_BACKGROUND, float topDividerY = -1, float botDividerY = -1)
        {
            GUIWindowOld window = new GUIWindowOld();
            DisplayObject background_top = LocalResources.CreateCenteredSprite(string.Empty, "base_top");
            // For example, a top cap 50 high created at y 0 moves to -50, so the fill's y becomes
            // -50 + 50 = 0.
            background_top.y = background_top.y - background_top.height;
            window.AddGraphic(background_top, true);

            DisplayObject background_fill = LocalResources.CreateCenteredSprite(string.Empty, "base_fill");
            background_fill.y = background_top.y + background_top.height;
            background_fill.scaleY = dividerScale;
            window.AddGraphic(background_fill, true);

            DisplayObject background_bottom = LocalResources.CreateCenteredSprite(string.Empty, "base_bottom");
            background_bottom.y = background_fill.y + background_fill.height;
            window.AddGraphic(background_bottom, true);

            if (topDividerY != -1)
            {
                // The top divider uses the faded sprite and the bottom divider the plain one, both
                // from the Popup package and each given a fixed name.
                DisplayObject background_topDivider = LocalResources.CreateCenteredSprite("Popup", "base_divider_faded");
                background_topDivider.name = "TopDivider";
                background_topDivider.y = topDividerY * Main.ResOffset;
                window.AddGraphic(background_topDivider, true);
            }

            if (botDividerY != -1)
            {
                DisplayObject background_botDivider = LocalResources.CreateCenteredSprite("Popup", "base_divider");
                background_botDivider.name = "BotDivider";
                background_botDivider.y = botDividerY * Main.ResOffset;
                window.AddGraphic(background_botDivider, true);
            }

            return window;
        }

        /// <summary>
        /// Adds a star-total panel as a child window of wndParent and returns the panel sprite's y
        /// through yPos.
        /// </summary>
        public static void CreateTotalPointsWnd(GUIWindowOld wndParent, string totalStars, out float yPos)
        {
            GUIWindowOld layPointsWnd = new GUIWindowOld();
            DisplayObject layPointsBg = LocalResources.CreateCenteredSprite("UI", "startotal");

            // With SCREEN_WIDTH 1000, AspectDifference 1 and a sprite 200 wide, x is 500 - 200 =
            // 300.
            layPointsBg.x = GameConstants.SCREEN_WIDTH * 0.5f * Main.AspectDifference - layPointsBg.width;
            layPointsBg.y = -GameConstants.SCREEN_HEIGHT * 0.5f + layPointsBg.height * 0.25f;
            layPointsWnd.AddGraphic(layPointsBg, true);
            wndParent.AddWindow(layPointsWnd);

            yPos = layPointsBg.y;

            // The count uses the HUD font format in a 150 by 150 box, placed 80 units right of the
            // sprite's x with 28 added to its y.
            TextField starsTxt = TextField.Create(GameFonts.fontHUD, layPointsBg.x + 80, //Total Stars Text
                0, 150, 150);

            float textYPos = layPointsBg.y + 28;

            starsTxt.y = textYPos;
            starsTxt.name = "starsCollected";
            starsTxt.text = totalStars;
            
            layPointsWnd.AddGraphic(starsTxt, true);
        }
    }
}
