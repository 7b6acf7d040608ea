/*
 * Drives the component GUI headlessly: each test builds windows and widgets in code, adds them
 * under GUISystem.root (or under a window already there), feeds mouse and keyboard input through
 * GameWorld's helpers and StandIn, then checks which state sprites are drawn and which events were
 * raised. Widget builds a widget with one 120x60 sprite child per state and uses Set to write each
 * into the component's own state field. Shown reads back the drawn state names, and Log collects
 * every event as "name:type" in m_Events. The GUISystem and camera are created once per test,
 * after GameWorld has reset the world.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Evlenex.Systems.EventHandling;
using UnityEngine;
using Xunit;

/// <summary>
/// The component GUI through GUISystem and the stand-in's mouse and keyboard. Widgets are built as
/// their prefabs would hold them: a GameObject with the component and one 120x60 sprite child per
/// state field.
/// </summary>
public class NewGuiTests : GameWorld
{
	/// <summary>
	/// Each entry is "dispatcherName:eventType"; xUnit creates a new instance per test, so the list
	/// starts empty in every test.
	/// </summary>
	private readonly List<string> m_Events = new List<string>();

	/// <summary>
	/// The base GameWorld constructor runs first, so the GUISystem and camera made here belong to
	/// the freshly reset world.
	/// </summary>
	public NewGuiTests()
	{
		new GameObject("GUISystem").AddComponent<GUISystem>();
		Scenes.CreateCamera();
	}

	/// <summary>
	/// Writes a field by name, public or not, so tests can fill state fields that are otherwise set
	/// only in a prefab.
	/// </summary>
	private static void Set(object target, string szField, object value)
	{
		// Walks up the base types one at a time because a private field declared on a base class
		// is not returned when asking the derived type.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(szField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
		}
		// An unknown field name fails the test at once instead of leaving a state unset.
		throw new ArgumentException(szField);
	}

	/// <summary>
	/// Each name in states is used twice: as the child GameObject's name, which Shown reports, and
	/// as the component field the child's transform is stored in.
	/// </summary>
	private static T Widget<T>(string szName, GUIWindow parent, float fX, float fY, params string[] states) where T : GUIWindow
	{
		T wnd = new GameObject(szName).AddComponent<T>();
		foreach (string szState in states)
		{
			Sprite sprite = new GameObject(szState).AddComponent<Sprite>();
			sprite.transform.parent = wnd.transform;
			sprite.SetTexture(new Texture2D(120, 60));
			Set(wnd, szState, sprite.transform);
		}
		// The widget joins its parent before being placed, so x and y are set on a window already
		// in the tree.
		parent.AddChild(wnd);
		wnd.x = fX;
		wnd.y = fY;
		return wnd;
	}

	private static GUIWindow Window(string szName, GUIWindow parent)
	{
		GUIWindow wnd = new GameObject(szName).AddComponent<GUIWindow>();
		parent.AddChild(wnd);
		return wnd;
	}

	/// <summary>
	/// Names of the window's sprites that are drawn.
	/// </summary>
	private static string Shown(GUIWindow wnd)
	{
		// Only direct children with a Sprite count, joined in child order; no drawn sprite gives
		// "", as for a window outside the GUI tree.
		return string.Join(",", wnd.transform.Cast<Transform>().Where(t => t.GetComponent<Sprite>() != null && t.GetComponentInChildren<Quad>().renderer.enabled).Select(t => t.name));
	}

	private void Log(EventDispatcher dispatcher)
	{
		// Records events from this dispatcher only; an event listed here names the widget that
		// sent it, not a parent it reached.
		dispatcher.AddEventListener(ge => m_Events.Add(ge.dispatcher.name + ":" + ge.type));
	}

	[Fact]
	public void ButtonClickReachesTheScreenHoldingIt()
	{
		CreditsMenu credits = new GameObject("Credits").AddComponent<CreditsMenu>();
		GUIButton button = Widget<GUIButton>("BtnClose", credits, 100, 200, "m_ButtonUp", "m_ButtonOver", "m_ButtonDown");
		List<GameEvent> events = new List<GameEvent>();
		button.AddEventListener(ge => events.Add(ge));
		Frames();
		Assert.Equal("m_ButtonUp", Shown(button));

		MoveTo(150, 230);
		Assert.Equal("m_ButtonOver", Shown(button));
		Assert.True(GUISystem.isConsumingInput);
		Press(150, 230);
		Assert.Equal("m_ButtonDown", Shown(button));
		Assert.True(button.hasFocus);
		Release(150, 230);

		// A click is raised before mouse_up, so in a full Click the click is the third event of
		// four.
		Assert.Equal(new[] { "mouse_over", "mouse_down", "mouse_click", "mouse_up" }, events.Select(ge => ge.type));
		Assert.All(events, ge => Assert.Same(button, ge.dispatcher));
		// CreditsMenu closes on any click it hears from its children.
		Assert.True(credits == null);
		Assert.Equal("Settings", EventTracker.currentState);
		// The second click finds nothing: the menu is gone and no new events arrive, so the count
		// stays at 4.
		Click(150, 230);
		Assert.Equal(4, events.Count);
		Assert.False(GUISystem.isConsumingInput);
		Assert.Empty(StandIn.ListVisible());
		Assert.Empty(StandIn.Errors);
	}

	[Fact]
	public void PressThatLeavesTheButtonGivesNoClick()
	{
		CreditsMenu credits = new GameObject("Credits").AddComponent<CreditsMenu>();
		GUIButton button = Widget<GUIButton>("BtnClose", credits, 100, 200, "m_ButtonUp", "m_ButtonDown");
		Log(button);
		Frames();

		// Moving off while pressed drops the down state; the button shows its up graphic even
		// though the button is still held.
		Press(150, 230);
		MoveTo(400, 600);
		Assert.Equal("m_ButtonUp", Shown(button));
		Release(400, 600);
		// Coming back before the release does not restore the click either.
		Press(150, 230);
		MoveTo(400, 600);
		MoveTo(150, 230);
		Release(150, 230);

		Assert.DoesNotContain("BtnClose:mouse_click", m_Events);
		Assert.Equal("BtnClose:mouse_up", m_Events.Last());
		Assert.True(credits != null);
	}

	[Fact]
	public void ToggleButtonFlipsAndShowsOnlyItsState()
	{
		// Built in code: each AddState runs Start again.
		GUIToggleButton toggle = GUIToggleButton.Create();
		// One sprite per ButtonState value, each named after the value, so Shown returns names
		// such as "BUTTON_OFF_DOWN".
		foreach (GUIToggleButton.ButtonState state in Enum.GetValues(typeof(GUIToggleButton.ButtonState)))
		{
			Sprite sprite = new GameObject(state.ToString()).AddComponent<Sprite>();
			sprite.SetTexture(new Texture2D(120, 60));
			toggle.AddState(sprite, state);
		}
		GUISystem.root.AddChild(toggle);
		toggle.x = 100;
		toggle.y = 200;
		Frames();
		Assert.Equal("BUTTON_OFF", Shown(toggle));

		MoveTo(150, 230);
		Press(150, 230);
		Assert.Equal("BUTTON_OFF_DOWN", Shown(toggle));
		Release(150, 230);
		Assert.True(toggle.isOn);
		// Right after the release the pointer is still over the button, so the on state shows its
		// over graphic until the pointer leaves.
		Assert.Equal("BUTTON_ON_OVER", Shown(toggle));
		MoveTo(400, 600);
		Assert.Equal("BUTTON_ON", Shown(toggle));

		Click(150, 230);
		Assert.False(toggle.isOn);
		Assert.Equal("BUTTON_OFF_OVER", Shown(toggle));
	}

	[Fact]
	public void RadioButtonTurnsItsSiblingsOff()
	{
		GUIWindow group = Window("Group", GUISystem.root);
		GUIRadioButton first = Widget<GUIRadioButton>("First", group, 100, 200, "m_ButtonOff", "m_ButtonOn");
		GUIRadioButton second = Widget<GUIRadioButton>("Second", group, 300, 200, "m_ButtonOff", "m_ButtonOn");
		Frames();

		Click(150, 230);
		Assert.True(first.isOn);
		// Clicking the selected radio button again leaves it on; it does not toggle off.
		Click(350, 230);
		Click(350, 230);

		Assert.False(first.isOn);
		Assert.True(second.isOn);
		Assert.Equal("m_ButtonOff", Shown(first));
		Assert.Equal("m_ButtonOn", Shown(second));
	}

	[Fact]
	public void ModalWindowTakesAllInputUntilItCloses()
	{
		GUIButton outside = Widget<GUIButton>("Outside", GUISystem.root, 100, 200, "m_ButtonUp");
		GUIWindow dialog = new GameObject("Dialog").AddComponent<GUIWindow>();
		Set(dialog, "m_bIsModal", true);
		GUISystem.root.AddChild(dialog);
		GUIButton ok = Widget<GUIButton>("BtnOK", dialog, 160, 200, "m_ButtonUp");
		Log(outside);
		Log(ok);
		Frames();

		Assert.True(GUISystem.isConsumingInput);
		Click(120, 230);
		Assert.Empty(m_Events);
		Click(190, 230);
		// Index 2 is the click: Click gives mouse_over, mouse_down, mouse_click, mouse_up in that
		// order, and the earlier click at (120, 230) added nothing.
		Assert.Equal("BtnOK:mouse_click", m_Events[2]);

		// Hidden, it takes no input; shown again, it takes all of it.
		dialog.visible = false;
		Click(120, 230);
		// The last event is mouse_up, so the click sits second from the end.
		Assert.Equal("Outside:mouse_click", m_Events[m_Events.Count - 2]);
		dialog.visible = true;
		Click(120, 230);
		// Only the click made while the dialog was hidden reached Outside; once shown again the
		// dialog blocks the click at (120, 230).
		Assert.Single(m_Events, "Outside:mouse_click");

		UnityEngine.Object.Destroy(dialog.gameObject);
		// Destroy takes effect at the end of the frame, so a frame must pass before the dialog
		// stops taking input.
		Frames();
		Click(190, 230);
		Assert.Equal("Outside:mouse_click", m_Events[m_Events.Count - 2]);
	}

	[Fact]
	public void ClickedWindowComesToTheFront()
	{
		GUIButton back = Widget<GUIButton>("Back", GUISystem.root, 100, 200, "m_ButtonUp");
		GUIButton front = Widget<GUIButton>("Front", GUISystem.root, 160, 200, "m_ButtonUp");
		Log(back);
		Log(front);
		Frames();
		// A lower z is drawn in front; the window added last starts in front.
		Assert.True(front.transform.position.z < back.transform.position.z);

		Click(190, 230);
		Click(120, 230);
		// (190, 230) lies where both buttons overlap, and after Back was clicked it is in front,
		// so the third click goes to Back.
		Click(190, 230);

		Assert.Equal(new[] { "Front:mouse_click", "Back:mouse_click", "Back:mouse_click" }, m_Events.Where(e => e.EndsWith("click")));
		Assert.True(back.transform.position.z < front.transform.position.z);
		// A window's sprites lie behind its child windows.
		Assert.True(back.transform.position.z < back.GetComponentInChildren<Sprite>().transform.position.z);
	}

	[Fact]
	public void WindowShowsOnlyInTheTreeAndWhileVisible()
	{
		GUIWindow panel = new GameObject("Panel").AddComponent<GUIWindow>();
		GUIButton button = Widget<GUIButton>("Btn", panel, 100, 200, "m_ButtonUp", "m_ButtonOver");
		Log(button);
		Frames();
		// Nothing shows outside the GUI tree.
		Assert.Equal("", Shown(button));
		GUISystem.root.AddChild(panel);
		Assert.Equal("m_ButtonUp", Shown(button));

		panel.visible = false;
		Assert.False(button.isCurrentlyVisible);
		Assert.Equal("", Shown(button));
		Click(150, 230);
		Assert.Empty(m_Events);

		MoveTo(400, 600);
		panel.visible = true;
		Assert.Equal("m_ButtonUp", Shown(button));
		Click(150, 230);
		Assert.Contains("Btn:mouse_click", m_Events);
	}

	[Fact]
	public void LockedTrophySlotIsGreyWithItsLockShown()
	{
		TrophySlot slot = new GameObject("Slot").AddComponent<TrophySlot>();
		Sprite[] sprites = new[] { "lockIcon", "background", "icon" }.Select(szName =>
		{
			Sprite sprite = new GameObject(szName).AddComponent<Sprite>();
			sprite.transform.parent = slot.transform;
			// Unlike Widget, the sprite component itself is stored, not its transform; sprites[0]
			// is the lock, [1] the background, [2] the icon.
			Set(slot, szName, sprite);
			return sprite;
		}).ToArray();
		GUISystem.root.AddChild(slot);
		Frames();
		Func<Sprite, float[]> tint = sprite =>
		{
			Color c = sprite.GetComponentInChildren<Quad>().renderer.material.color;
			return new[] { c.r, c.g, c.b, c.a };
		};

		slot.SetLocked(true);
		Assert.Equal(new[] { 1f, 1f, 1f, 1f }, tint(sprites[0]));
		Assert.Equal(new[] { 0.3f, 0.3f, 0.3f, 1f }, tint(sprites[2]));
		slot.SetLocked(false);
		// Unlocking hides the lock by zero alpha while keeping its colour white.
		Assert.Equal(new[] { 1f, 1f, 1f, 0f }, tint(sprites[0]));
		Assert.Equal(new[] { 1f, 1f, 1f, 1f }, tint(sprites[1]));
	}

	[Fact]
	public void FocusedInputFieldTakesTypingBackspaceAndReturn()
	{
		StandIn.IsEditor = true;
		GUITextField field = new GameObject("Name").AddComponent<GUITextField>();
		// The field is an input field with a mask sprite as its hit area.
		Set(field, "m_FieldType", GUITextField.FieldType.INPUT);
		Set(field, "m_UseMask", true);
		GUISystem.root.AddChild(field);
		field.x = 100;
		field.y = 200;
		Log(field);
		Frames();

		// The mask sprite (100x40 from the field's corner) is what the click hits.
		Click(150, 220);
		Assert.True(field.hasFocus);
		StandIn.TypeText("Bob");
		Frames();
		StandIn.PressKey(KeyCode.Backspace);
		Frames();
		StandIn.PressKey(KeyCode.Return);
		// Typing and backspace happen in separate frames and give one changed_text each; Return
		// gives the submit, which comes last.
		Frames();

		Assert.Equal("Bo", field.text);
		Assert.Equal("Name:textfield_user_submit", m_Events.Last());
		Assert.Equal(new[] { "Name:textfield_user_changed_text", "Name:textfield_user_changed_text" }, m_Events.Where(e => e.EndsWith("changed_text")));
	}

	[Fact]
	public void InputFieldMadeInCodeShowsItsPreviewAndTakesTyping()
	{
		StandIn.IsEditor = true;
		// Here no mask is used: with HitType.TEXT the click must land on the preview text placed
		// at (100, 200).
		GUITextField field = GUITextField.Create(GUITextField.FieldType.INPUT);
		field.characterSize = 12;
		field.hitType = GUITextField.HitType.TEXT;
		field.previewText = "Your name";
		GUISystem.root.AddChild(field);
		field.x = 100;
		field.y = 200;
		Frames();
		Assert.Equal("Your name", field.GetComponentInChildren<TextMesh>().text);

		// The preview's text is what the click hits.
		Click(130, 210);
		StandIn.TypeText("Bob");
		Frames();

		Assert.Equal("Bob", field.text);
	}

	[Fact]
	public void DestroyedSecondGUISystemLeavesTheFirstWithItsWindows()
	{
		GUIButton button = Widget<GUIButton>("Btn", GUISystem.root, 100, 200, "m_ButtonUp");
		Log(button);
		Frames();

		GameObject second = new GameObject("Second GUISystem");
		second.AddComponent<GUISystem>();
		UnityEngine.Object.Destroy(second);
		Frames();
		// The click is checked after the second system is destroyed, showing the first still
		// routes input to its button.
		Click(150, 230);

		Assert.Contains(StandIn.Errors, e => e.Contains("more than one instance"));
		Assert.Contains("Btn:mouse_click", m_Events);
	}

	[Fact]
	public void LongTextWrapsAtWordWrapWidth()
	{
		GUITextField label = new GameObject("Label").AddComponent<GUITextField>();
		GUISystem.root.AddChild(label);
		Frames();
		string szText = "the quick brown fox jumps over the lazy dog";

		// The wrap width is set before the text, so the text is wrapped when it is assigned.
		label.wordWrapWidth = 12;
		label.text = szText;

		string szShown = label.GetComponentInChildren<TextMesh>().text;
		Assert.Equal(4, szShown.Split('\n').Length);
		// Wrapping only inserts line breaks: with them removed the original string, spaces
		// included, comes back.
		Assert.Equal(szText, szShown.Replace("\n", ""));
		Assert.InRange(label.contentSize.x, 1f, 12f);
	}

	[Fact]
	public void DragOnAPageHitAreaTurnsThePage()
	{
		GUISlidingWindow slider = new GameObject("Slider").AddComponent<GUISlidingWindow>();
		GUISystem.root.AddChild(slider);
		for (int i = 0; i < 3; ++i)
		{
			GUIWindow page = new GameObject("Page").AddComponent<GUIWindow>();
			// Pages sit 768 apart, one screen width each: 0, 768 and 1536.
			slider.AddItem(page);
			page.x = i * 768;
			// Each page's hit-area button forwards its events to the slider, which is how a drag
			// on a page moves the slider.
			Widget<GUIButton>("BtnHitArea", page, 100, 200, "m_ButtonUp").AddEventListener(slider);
		}
		Log(slider);
		Frames();

		Press(150, 230);
		MoveTo(100, 230);
		// While pressed the slider follows the pointer one to one: moving from 150 to 100 puts it
		// at -50.
		Assert.Equal(-50f, slider.x, 0.01f);
		Release(60, 230);
		Wait(1f);
		Assert.Equal(1, slider.selectedIndex);
		// A drag of 90 to the left was enough to turn the page, and the slider settles at -768
		// times the selected index.
		Assert.Equal(-768f, slider.x, 0.5f);

		// A short drag springs back; a drag the other way returns to the first page.
		Press(150, 230);
		Release(140, 230);
		Wait(1f);
		Assert.Equal(1, slider.selectedIndex);
		Press(150, 230);
		Release(250, 230);
		Wait(1f);

		Assert.Equal(0, slider.selectedIndex);
		Assert.Equal(0f, slider.x, 0.5f);
		Assert.Equal(3, slider.numItems);
		// Only page changes raise sliding_selection_changed: the spring back after the 10-unit
		// drag raised none.
		Assert.Equal(new[] { "Slider:sliding_selection_changed", "Slider:sliding_selection_changed" }, m_Events);
	}
}
