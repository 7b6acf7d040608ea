using System;
using System.IO;
using System.Linq;
using Engine.Core.Graphics;
using Engine.Library.Utilities;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Engine.Systems.SpriteAnimation;
using Evlenex.Systems.EventHandling;
using Evlenex.Systems.SceneManagerSystem;
using Game.Menus;
using Game.Systems;
using UnityEngine;
using Xunit;

/// <summary>
/// The display layer and the old GUI as the menus use them: clicks, modal input, toggles, asset
/// lookup, text boxes and the stage pager.
/// </summary>
public class DisplayLayerTests : GameWorld
{
	/// <summary>
	/// Starts the game, then opens the main menu on the given screen the way the menus pass it on.
	/// </summary>
	private static void OpenMenu(string szScreen, int nStage)
	{
		StartGame();
		SceneManager.arguments = new object[] { szScreen, (szScreen == "LevelSelect") ? (object)Main.stageData[nStage] : nStage };
		Application.LoadLevel("MainMenu");
		Frames(2);
	}

	private static bool IsShown(string szName)
	{
		return StandIn.Objects.Any(go => go.name == szName);
	}

	/// <summary>
	/// World x of the centres of the visible sprites drawn with the named texture.
	/// </summary>
	private static float[] VisibleAt(string szTexture)
	{
		return StandIn.ListVisible().Where(v => v.Content == szTexture).Select(v => (float)Math.Round(v.Position.x)).ToArray();
	}

	[Fact]
	public void LevelButtonClicksOnlyWhenUnlockedAndReleasedOverIt()
	{
		OpenMenu("LevelSelect", 0);

		// The first level button is centred at (150, 325); releasing elsewhere is no click, nor is
		// a click on the locked second level at (265, 325)
		Press(150, 325);
		Release(600, 900);
		Click(265, 325);
		Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Click(150, 325);
		Frames(2);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Same(Main.stageData[0].levelData[0], SceneManager.arguments[0]);
	}

	[Fact]
	public void FirstLevelGlowPulsesInALoop()
	{
		OpenMenu("LevelSelect", 0);
		DisplayObjectGlow glow = StandIn.FindAll<DisplayObjectGlow>().Single();
		Assert.Equal("Particles/Alpha Blended", glow.GetComponentInChildren<Renderer>().material.shader.name);

		float[] alphas = Enumerable.Range(0, 90).Select(n => { Frames(); return glow.alpha; }).ToArray();
		Assert.True(alphas.Max() > 0.45f && alphas.Min() < 0.05f);
		// It pulses again after the first pulse (1.5 s) has ended
		Assert.True(alphas.Skip(55).Max() > 0.45f);
	}

	[Fact]
	public void OnlyTheModalWindowGetsInput()
	{
		OpenMenu("LevelSelect", 0);
		int nClicks = 0;
		GUIButtonOld modal = GUIUtil.CreateButton("ok", 500, 800, "Buttons", "btn_large");
		modal.addEventListener(GUIButtonOld.MOUSE_CLICK, delegate(GameEvent ge) { ++nClicks; });
		GUISystemOld.AddModalWindow(modal);

		Click(150, 325);
		Click(550, 840);
		Frames(2);
		Assert.Equal(1, nClicks);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		modal.Release();
		Click(150, 325);
		Frames(2);
		Assert.Equal("MainGame", Application.loadedLevelName);
	}

	[Fact]
	public void ButtonWithoutAnUpGraphicShowsItsOtherGraphicsAndClicks()
	{
		StartGame();
		int nClicks = 0;
		GUIButtonOld button = GUIUtil.CreateButton("glow", 500, 800, "Buttons", null, "btn_next", "btn_large");
		button.addEventListener(GUIButtonOld.MOUSE_CLICK, delegate(GameEvent ge) { ++nClicks; });
		GUISystemOld.AddModalWindow(button);

		// The over graphic is 110 wide, the down graphic 200 (the welcome screen's buttons use it too)
		MoveTo(550, 840);
		Assert.Equal(new float[] { 555 }, VisibleAt("btn_next"));
		Assert.DoesNotContain(600, VisibleAt("btn_large"));
		Press(550, 840);
		Assert.Contains(600, VisibleAt("btn_large"));
		Assert.Empty(VisibleAt("btn_next"));
		Release(550, 840);

		Assert.Equal(1, nClicks);
	}

	[Fact]
	public void ClicksFollowRotatedAndScaledWindows()
	{
		StartGame();
		int nClicks = 0;
		GUIWindowOld turned = new GUIWindowOld();
		turned.x = 384;
		turned.y = 512;
		turned.rotation = 90;
		GUISystemOld.AddModalWindow(turned);
		// 200x90 centred, stretched to 400 wide, then turned upright around (384, 512)
		GUIButtonOld button = GUIUtil.CreateButton("turned", 0, 0, "Buttons", "btn_large", null, null, 0, 0, true);
		button.scaleX = 2;
		button.addEventListener(GUIButtonOld.MOUSE_CLICK, delegate(GameEvent ge) { ++nClicks; });
		turned.AddWindow(button);

		Click(550, 512);
		Assert.Equal(0, nClicks);
		Click(384, 700);
		Assert.Equal(1, nClicks);
	}

	[Fact]
	public void SoundToggleFlipsShowsItsThumbAndSetsTheGroupVolume()
	{
		StartGame();
		GUISystemOld.AddModalWindow(new SettingsMenu());
		Frames(2);
		// The sound row sits at (384, 410): its "on" thumb 59 right of the centre, "off" 132
		Func<float[]> soundThumbs = () => StandIn.ListVisible().Where(v => v.Content == "settings_thumb" && Math.Round(v.Position.y) == -410).Select(v => (float)Math.Round(v.Position.x)).ToArray();
		Assert.Equal(new float[] { 443 }, soundThumbs());

		Click(384, 410);
		Assert.Equal(new float[] { 516 }, soundThumbs());
		Assert.Equal(0f, AudioManager.GetGroupVolume("Sound"));

		Click(384, 410);
		Assert.Equal(new float[] { 443 }, soundThumbs());
		Assert.Equal(1f, AudioManager.GetGroupVolume("Sound"));
	}

	[Fact]
	public void LocalResourcesPrefersPlatformThenDefaultThenName()
	{
		string szFolder = Path.Combine(StandIn.PersistentDataPath, "res");
		Directory.CreateDirectory(Path.Combine(szFolder, "hd"));
		File.WriteAllText(Path.Combine(szFolder, "Resources.xml"), "<Resources>"
			+ "<Asset Name='btn' Platform='iPadHD' Path='hd/btn'/>"
			+ "<Asset Name='btn' Platform='iPad' Path='btn_small' SizeX='40' SizeY='30'/>"
			+ "<Asset Name='icon' Platform='iPadHD' Path='hd/icon'/></Resources>");
		WritePng(Path.Combine(szFolder, "hd", "btn.png"), 200, 100);
		WritePng(Path.Combine(szFolder, "btn_small.png"), 80, 60);
		WritePng(Path.Combine(szFolder, "hd", "icon.png"), 16, 12);
		WritePng(Path.Combine(szFolder, "icon.png"), 5, 5);
		WritePng(Path.Combine(szFolder, "plain.png"), 10, 20);
		StandIn.ResourcesPath = szFolder;
		try
		{
			LocalResources.Initialize("Resources", "iPadHD", "iPad");

			DisplayObject btn = LocalResources.CreateCenteredSprite("Buttons", "btn");
			Assert.Equal(new float[] { 40, 30, -20, -15 }, new[] { btn.width, btn.height, btn.x, btn.y });
			DisplayObject icon = LocalResources.CreateSprite("UI", "icon");
			Assert.Equal(new float[] { 16, 12 }, new[] { icon.width, icon.height });
			DisplayObject plain = LocalResources.CreateSprite("UI", "plain");
			Assert.Equal(new float[] { 10, 20 }, new[] { plain.width, plain.height });
			Assert.Equal(0, LocalResources.CreateSprite("UI", "missing").width);
			Assert.Contains(StandIn.Errors, e => e.Contains("'missing' not found"));
		}
		finally
		{
			StandIn.ResourcesPath = null;
		}
	}

	/// <summary>
	/// The part of a PNG the asset loader reads: signature and IHDR size.
	/// </summary>
	private static void WritePng(string szPath, int nWidth, int nHeight)
	{
		byte[] data = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
			0, 0, (byte)(nWidth >> 8), (byte)nWidth, 0, 0, (byte)(nHeight >> 8), (byte)nHeight };
		File.WriteAllBytes(szPath, data);
	}

	[Fact]
	public void TextFieldWrapsAndShrinksToItsBox()
	{
		StartGame();
		TextField field = TextField.Create(GameFonts.fontBigWhite, 0, 0, 200, 20, true, true);
		field.text = "ONE TWO THREE FOUR FIVE SIX SEVEN EIGHT NINE TEN";

		Bounds bounds = field.GetComponent<Renderer>().bounds;
		Assert.Contains("\n", field.GetComponent<TextMesh>().text);
		Assert.True(bounds.size.x <= 200 && bounds.size.y <= 20);
		Assert.True(field.GetComponent<TextMesh>().characterSize < 12 + GameFonts.fontBigWhite.sizeOffset);

		// A new colour keeps the text in its box.
		field.textColor = new Color(1f, 0f, 0f, 1f);
		bounds = field.GetComponent<Renderer>().bounds;
		Assert.True(bounds.size.x <= 200 && bounds.size.y <= 20);
	}

	[Fact]
	public void AnimationFramesAndTextBoxesCoverTheirRectangles()
	{
		StartGame();
		// Frames of 40x30 drawn 5 right and 6 down of the sprite's corner, then of 20x10 at the corner
		AnimatedSprite sprite = (AnimatedSprite)GraphicsUtility.CreateSprite(typeof(AnimatedSprite));
		sprite.Initialize(null, SpriteAnimationData.CreateAnimationData("<Animations><Animation Name='a' FrameRate='10' TextureWidth='64' TextureHeight='64' SpriteWidth='40' SpriteHeight='30'>"
			+ "<Frame Name='1' FrameX='0' FrameY='0' FrameWidth='40' FrameHeight='30' ColorX='5' ColorY='6'/>"
			+ "<Frame Name='2' FrameX='40' FrameY='0' FrameWidth='20' FrameHeight='10' ColorX='0' ColorY='0'/></Animation></Animations>"));
		sprite.x = 100;
		sprite.y = 200;
		Assert.Equal("(125, -221) 40x30", Box(sprite.GetComponentInChildren<Renderer>().bounds));
		Assert.Equal(new float[] { 40, 30 }, new[] { sprite.width, sprite.height });
		Assert.True(sprite.hitTestPoint(new Vector2(106, -207)));
		Assert.False(sprite.hitTestPoint(new Vector2(104, -207)));
		sprite.gotoAndStop(2);
		Assert.Equal(new float[] { 20, 10 }, new[] { sprite.width, sprite.height });

		// A 200x40 box at (10, 20): the background fills it, the border lines run along its edges
		TextField field = TextField.Create(GameFonts.fontBigWhite, 10, 20, 200, 40);
		field.background = true;
		field.border = true;
		string[] quads = StandIn.ListVisible().Where(v => v.Path == "Quad").Select(v => Box(new Bounds(v.Position, v.Size))).ToArray();
		Assert.Equal(new[] { "(110, -40) 200x40", "(110, -20.5) 200x1", "(10.5, -40) 1x40", "(110, -60.5) 200x1", "(210.5, -40) 1x40" }, quads);
	}

	/// <summary>
	/// "(x, y) WxH" of a drawn rectangle.
	/// </summary>
	private static string Box(Bounds bounds)
	{
		return "(" + bounds.center.x + ", " + bounds.center.y + ") " + bounds.size.x + "x" + bounds.size.y;
	}

	[Fact]
	public void LevelButtonsAreDrawnInFrontOfTheBackground()
	{
		OpenMenu("LevelSelect", 0);
		float fBackground = StandIn.ListVisible().Single(v => v.Content == "Main_Menu_BG").Position.z;
		Assert.All(StandIn.ListVisible().Where(v => v.Content == "levelbase"), v => Assert.True(v.Position.z < fBackground));
	}

	/// <summary>
	/// Presses on the stage card, drags it by fBy GUI units (150 is an ordinary swipe, well short
	/// of half a page) and waits for the slide.
	/// </summary>
	private static void Swipe(float fBy)
	{
		Press(384, 545);
		MoveTo(384 + fBy, 545);
		Release(384 + fBy, 545);
		Wait(1);
	}

	[Fact]
	public void StagePagerTurnsOnePagePerDragWithinItsPages()
	{
		OpenMenu("StageSelect", 1);
		// Opening on a stage jumps to its page and lights its dot (dots at 374, 397, 420)
		Assert.Equal(new float[] { 384 }, VisibleAt("stageName_1"));
		Assert.Equal(new float[] { 397 }, VisibleAt("pagingdot_on"));

		Swipe(150);
		Assert.Equal(new float[] { 384 }, VisibleAt("stageName_0"));
		Assert.Equal(new float[] { 374 }, VisibleAt("pagingdot_on"));

		// On the first stage the card follows the pointer, then slides back, and the click the drag
		// ends with is ignored
		Press(384, 545);
		MoveTo(534, 545);
		Assert.Equal(new float[] { 534 }, VisibleAt("stageName_0"));
		Release(534, 545);
		Wait(1);
		Assert.Equal(new float[] { 384 }, VisibleAt("stageName_0"));
		Assert.False(IsShown("LevelBtn"));
		Assert.False(IsShown("Loading"));

		Swipe(-150);
		Assert.Equal(new float[] { 384 }, VisibleAt("stageName_1"));
		Assert.Equal(new float[] { 397 }, VisibleAt("pagingdot_on"));
	}
}
