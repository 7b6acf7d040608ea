/*
 * Fills a popup card with a trophy's description in the name field and its Drop twin, blanks both
 * amount fields, shows the faded background with the locked one hidden, and destroys the card on
 * any click.
 */
using UnityEngine;

public class TrophyPlacard : GUIWindow
{
    [SerializeField]
    private GUIWindow m_LockedBG;

    [SerializeField]
    private GUIWindow m_FadedBG;

    [SerializeField]
    private GUITextField m_TxtItemName;

    [SerializeField]
    private GUITextField m_TxtItemNameDrop;

    [SerializeField]
    private GUITextField m_TxtItemAmount;

    [SerializeField]
    private GUITextField m_TxtItemAmountDrop;

    [SerializeField]
    private Sprite m_ItemSprite;

    public void Initialize(GameTrophy trophy)
    {
        m_LockedBG.visible = false;
        m_FadedBG.visible = true;

        m_TxtItemName.text = trophy.description;
        m_TxtItemNameDrop.text = trophy.description;

        m_TxtItemAmount.text = string.Empty;
        m_TxtItemAmountDrop.text = string.Empty;
    }

    public override void OnReceiveEvent(Evlenex.Systems.EventHandling.GameEvent ge)
    {
        base.OnReceiveEvent(ge);

        if (ge.type == "mouse_click")
        {
            Destroy(gameObject);
        }
    }
}
