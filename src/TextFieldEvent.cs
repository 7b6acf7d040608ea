/*
 * GameEvent subtype whose two constants name text field events: user submit and text change.
 */
using UnityEngine;
using Evlenex.Systems.EventHandling;

public class TextFieldEvent : GameEvent
{
    public const string USER_SUBMIT = "textfield_user_submit";
    public const string USER_CHANGED_TEXT = "textfield_user_changed_text";

    public TextFieldEvent(string type)
        : base(type)
    {
    }
}
