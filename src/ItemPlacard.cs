/*
 * Fills a popup card for one collectable with its texture, name, stage and level, and the quantity
 * collected taken from the user profile, and destroys the card on any click. Each text is written
 * to a field and to its Drop twin, so both always show the same string.
 */
using UnityEngine;

public class ItemPlacard : GUIWindow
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
    private GUITextField m_TxtItemDesc;

    [SerializeField]
    private GUITextField m_TxtItemDescDrop;

    [SerializeField]
    private GUITextField m_TxtItemAmount;

    [SerializeField]
    private GUITextField m_TxtItemAmountDrop;

    [SerializeField]
    private Sprite m_ItemSprite;

    public void Initialize(GameItem item)
    {
        int amount = Game.UserData.UserProfile.GetItemCollectedQuantity(item.id);
        m_LockedBG.visible = false;
        m_FadedBG.visible = true;
        m_ItemSprite.SetTexture(Engine.Systems.LocalAssets.LocalResources.CreateAsset(string.Empty, "trophyroom_"+item.asset) as Texture);

        string stage, level;
        // GetItemLevel returns both strings through out parameters, and they appear only in the
        // description text.
        Main.GetItemLevel(item.id, out stage, out level);

        m_TxtItemName.text = item.name;
        m_TxtItemNameDrop.text = item.name;
        m_TxtItemDesc.text = "Stage: " + stage + "\nLevel: " + level;
        m_TxtItemDescDrop.text = "Stage: " + stage + "\nLevel: " + level;
        m_TxtItemAmount.text = amount.ToString();
        m_TxtItemAmountDrop.text = amount.ToString();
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
