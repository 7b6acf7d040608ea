/*
 * Builds the trophy room screen: totals from the user profile, pages instantiated from a prefab
 * inside a sliding window, and a row of paging dots. Start sorts each page's slots into trophy and
 * collectable lists, then fills them in order from GameData and locks those the user has not
 * collected. OnReceiveEvent keeps the dots in step with the sliding window, returns to the main
 * menu, and opens an item or trophy placard when a slot is tapped without dragging. TrophySlot is
 * the slot button that holds the item or trophy and draws its locked state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine.Systems.EventDispatcherSystem;
using Evlenex.Library.Utilities;
using Evlenex.Systems.SceneManagerSystem;
using Engine.Systems.GUISys;
using Engine.Systems.LocalAssets;
using Game.Systems;
using Game.UserData;
using Game.GameObjects;
using Engine.Library.Utilities;
using Engine.Core.Graphics;
using Engine.Library;

public class TrophyRoom : GUIWindow
{
    [SerializeField]
    private Sprite m_Background;

    [SerializeField]
    private GUITextField m_txtStarTotal;

    [SerializeField]
    private GUITextField m_txtPointsTotal;

    [SerializeField]
    private GUISlidingWindow m_slidingWnd;

    private List<TrophySlot> m_Collectables;
    private List<TrophySlot> m_Trophies;

    private GUIToggleButton[] m_Dots;

    /// <summary>
    /// Screen position at the last mouse_down, compared with the position at click time to tell a
    /// tap from a drag.
    /// </summary>
    private Vector3 m_DownPos = Vector3.zero;

    protected override void Start()
    {
        GUISystemOld.RefreshRootDepths();
        base.Start();
        GUISystem.root.AddChild(this);
        EventTracker.currentState = "TrophyRoom";

        m_Background.SetTexture(LocalResources.CreateAsset(string.Empty, "trophyroom_BG") as Texture);

        m_Background.GetComponentInChildren<Quad>().transform.localScale = new Vector3(768, 1024, 1);

        m_txtStarTotal.text = UserProfile.TotalStarsAchieved().ToString();
        m_txtPointsTotal.text = UserProfile.TotalPoints().ToString();

        int numItems = GameData.collectables.Length * 2;

        // A part page counts as a page: 7 collectables give 14 / 6 = 3 pages.
        int pages = Mathf.CeilToInt(numItems / 6f);
        GUIWindow[] pagedWindows = new GUIWindow[pages];

        m_Collectables = new List<TrophySlot>();
        m_Trophies = new List<TrophySlot>();

        for (int i = 0; i < pages; i++)
        {
            GameObject go = Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/TrophyPageWindow") as GameObject) as GameObject;

            pagedWindows[i] = go.GetComponent<GUIWindow>();

            m_slidingWnd.AddItem(pagedWindows[i]);
            
            pagedWindows[i].y = 0;
            // Pages sit side by side one aspect-scaled screen width apart, so page 2 starts at
            // twice that width.
            pagedWindows[i].x = i * GameConstants.SCREEN_WIDTH* Main.AspectDifference;

            foreach(Transform t in go.transform)
            {
                int offset = i*6;

                // The slot number is the digit at index 4 of the child's name plus six per page;
                // for example, a child on page 1 with 4 at that index gets 10.
                int val = offset + Int32.Parse(t.name[4] + "");

                TrophySlot tr = t.GetComponent<TrophySlot>();

                tr.hitArea.userData = tr;
                tr.hitArea.AddEventListener(this);
                // The sliding window also receives each slot's events.
                tr.hitArea.AddEventListener(m_slidingWnd);

                // Because offset is a multiple of 6, val % 6 is the name digit: digits 0 to 2 are
                // trophy slots and 3 to 5 are collectable slots. The lists fill in child order,
                // page by page.
                if (val % 6 <= 2)
                    m_Trophies.Add(tr);
                else
                    m_Collectables.Add(tr);

            }
        }

        Debug.Log("TROPHY ROOM Amnt " + m_slidingWnd.numItems);
        // One dot per item in the sliding window, with the first dot lit.
        CreatePagingDots(m_slidingWnd.numItems);
        m_Dots[0].isOn = true;

        for (int i = 0; i < m_Collectables.Count; i++)
        {
            // Collectable slots beyond the data stay empty.
            if (i >= GameData.collectables.Length)
                break;

            if (m_Collectables[i] != null)
            {
                GameItem item = GameData.collectables[i];

                m_Collectables[i].item = item;
                m_Collectables[i].icon.SetTexture(Engine.Systems.LocalAssets.LocalResources.CreateAsset(string.Empty, "trophyroom_" + item.asset) as Texture);
                m_Collectables[i].SetLocked(!UserProfile.HasCollectedItem(item.id));
            }
        }
        for (int i = 0; i < m_Trophies.Count; i++)
        {
            if (m_Trophies[i] != null)
            {
                // Trophy slots take GameData.trophies entries by the same list position.
                m_Trophies[i].trophy = GameData.trophies[i];
                m_Trophies[i].iconTF.text = GameData.trophies[i].description;
                m_Trophies[i].SetLocked(!UserProfile.HasCollectedTrophy(GameData.trophies[i].id));
            }
        }

        LoadingGraphic.Hide();
    }

    private void CreatePagingDots(int amnt)
    {
        m_Dots = new GUIToggleButton[amnt];
        for(int i = 0; i < amnt; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/DotPrefab") as GameObject);
            GUIToggleButton btn = go.GetComponent<GUIToggleButton>();
            this.AddChild(btn);
            // Dots are 30 apart and centred, so a row of 3 begins at -30 plus the aspect-scaled
            // 381.
            btn.x = i * 30 - (30 * (amnt - 1) / 2f) + 381 * Main.AspectDifference;
            btn.y = 426 + 14;

            m_Dots[i] = btn;
        }
    }

    /// <summary>
    /// Lights only the dot whose index equals the sliding window's selectedIndex and leaves the
    /// rest off; the event argument is not read.
    /// </summary>
    private void UpdatePaging(Evlenex.Systems.EventHandling.GameEvent ge)
    {
        for(int i = 0; i < m_Dots.Length; i++)
        {
            if (i == m_slidingWnd.selectedIndex)
            {
                m_Dots[i].isOn = true;
            }
            else
                m_Dots[i].isOn = false;
        }
    }

    public override void OnReceiveEvent(Evlenex.Systems.EventHandling.GameEvent ge)
    {
        base.OnReceiveEvent(ge);

        if (ge.type == "sliding_selection_changed")
        {
            UpdatePaging(ge);
        }

        if (ge.type == "mouse_down")
        {
            m_DownPos = Input.mousePosition;
        }
        else if (ge.type == "mouse_click")
        {
            if (ge.dispatcher.name == "back")
            {
                // Arguments are cleared before MainMenu loads.
                SceneManager.arguments = null;
                SceneManager.LoadScene("MainMenu");
            }

            else if(ge.dispatcher.name == "BtnHitArea")
            {
                GUIButton btn = ge.dispatcher as GUIButton;
                TrophySlot trophy = btn.userData as TrophySlot;

                Vector3 p = m_DownPos;

                // A click counts as a tap only if the pointer moved under 25 pixels since
                // mouse_down, so a swipe that ends on a slot opens nothing.
                if ((p - Input.mousePosition).magnitude < 25f)
                {
                    AudioManager.PlaySound(LocalResources.CreateAsset("Audio", "pop1a") as AudioClip);

                    if (trophy.item != null)
                    {
                        GameObject itemPlacard = (GameObject)GameObject.Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/TrophyRoomItemPlacard") as GameObject);
                        ItemPlacard placard = itemPlacard.GetComponent<ItemPlacard>();

                        placard.Initialize(trophy.item);

                        GUISystem.root.AddChild(placard);
                    }

                    // This is not else-if, so a slot holding both an item and a trophy opens both
                    // placards.
                    if (trophy.trophy != null)
                    {
                        GameObject trophyPlacard = (GameObject)GameObject.Instantiate(LocalResources.CreateAsset(string.Empty, "GameAssets/Prefabs/TrophyRoomPlacard") as GameObject);
                        TrophyPlacard placard = trophyPlacard.GetComponent<TrophyPlacard>();

                        placard.Initialize(trophy.trophy);

                        GUISystem.root.AddChild(placard);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Slot button whose item or trophy TrophyRoom.Start assigns; its hitArea carries the slot as
/// userData for the click handler.
/// </summary>
public class TrophySlot : GUIButton
{
    public GameItem item;
    public GameTrophy trophy;
    public GUITextField iconTF;
    [SerializeField]
	private Sprite lockIcon;

    [SerializeField]
    private Sprite background;

    public Sprite icon;

    public GUIButton hitArea;

	/// <summary>
	/// Locking shows the lock icon and tints the background and icon to 30% grey, while unlocking
	/// hides the lock and restores white.
	/// </summary>
	public void SetLocked(bool isLocked)
	{
		if (isLocked)
		{
			lockIcon.alpha = 1;
			background.color = new Color(0.3f, 0.3f, 0.3f);
			icon.color = new Color(0.3f, 0.3f, 0.3f);
		}
		else
		{
			lockIcon.alpha = 0;
			background.color = new Color(1,1,1);
			icon.color = new Color(1, 1, 1);
		}
	}
}
