/*
 * The mission selection screen. Init lays out one item per mission, 1 to 25, five a row, and
 * selects the newest unlocked one; the chosen mission's name, description and best time show
 * beside them. Play loads the chosen mission's level, back returns to the main menu, and the
 * buy button, shown while the user has bought nothing, starts the Huey purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectMissionGUI : GUIMenu
{
    public UIButton btn_play;
    public UIButton btn_back;
    public UIButton btn_buy;

    public SpriteText lbl_title;
    public SpriteText lbl_play;
    public SpriteText lbl_back;
    public SpriteText lbl_buy;

    public SpriteText lbl_mission_name;
    public SpriteText lbl_mission_desc;
    public SpriteText lbl_besttime;

    public Transform t_missions;
    public SelectMissionItemGUI p_SelectMissionItemGUI;

    /// <summary>
    /// One item for each of levels 1 to 25, in level order; Init copies this order into the
    /// controller's button order, so item 1 comes right after play.
    /// </summary>
    private List<SelectMissionItemGUI> items = new List<SelectMissionItemGUI>();
    /// <summary>
    /// The item that OnPlay starts. SetSelectedMissionItemGUI sets it, and InitItems calls that
    /// method before any button can be pressed.
    /// </summary>
    private SelectMissionItemGUI selected;

    public void Init()
    {
        InitLabels();
        // Each button's delegate is set here. The controller list is built only after InitItems,
        // because before that call items is still empty.
        InitButtons();
        InitItems();
        RefreshBuyButton();
        PositionThis();

        // The items sit between play and the buy and back buttons in the controller's order.
        List<UIButton> buttons = new List<UIButton>();
        buttons.Add(btn_play);
        foreach (SelectMissionItemGUI item in items)
            buttons.Add(item.btn_mission);
        buttons.Add(btn_buy);
        buttons.Add(btn_back);
        InitOkButtons(buttons, OnBack);
    }

    void InitLabels()
    {
        lbl_title.borderColor = Color.black;
        lbl_play.borderColor = Color.black;
        lbl_back.borderColor = Color.black;
        lbl_buy.borderColor = Color.black;
        lbl_mission_name.borderColor = Color.black;
        lbl_mission_desc.borderColor = Color.black;
        lbl_besttime.borderColor = Color.black;

        lbl_title.SetText(Localization.Localize("SELECTMISSION_title").ToUpper());
        lbl_play.SetText(Localization.Localize("BUTTON_play"));
        lbl_back.SetText(Localization.Localize("BUTTON_back"));
        lbl_buy.SetText(Localization.Localize("STARTGAME_getnow") + "\n" + Localization.Localize("STARTGAME_remove_ads"));
    }

    void InitButtons()
    {
        btn_play.SetInputDelegate(OnBtn_Play_Input);
        btn_back.SetInputDelegate(OnBtn_Back_Input);
        btn_buy.SetInputDelegate(OnBtn_Buy_Input);
    }

    void InitItems()
    {
        SelectMissionItemGUI newest = null;
        for (int level = 1; level <= 25; level++)
        {
            SelectMissionItemGUI item = Instantiate(p_SelectMissionItemGUI) as SelectMissionItemGUI;
            item.transform.parent = t_missions;
            // Five columns 110 units apart, each row 110 units lower. For level 7, (7 - 1) % 5 = 1
            // and (7 - 1) / 5 = 1, so the item lands at (110, -110): the second row, second
            // column.
            item.transform.localPosition = new Vector3(((level - 1) % 5) * 110f, -((level - 1) / 5) * 110f, -1f);
            item.Init(Mission.GetMission(level));
            items.Add(item);

            // Overwriting on each unlocked level leaves the highest unlocked level selected. A
            // lower locked level between them does not change this.
            if (User.IsMissionUnlocked(level))
                newest = item;
        }
        SetSelectedMissionItemGUI(newest);
    }

    void PositionThis()
    {
        // On a 16:9 screen the width is 1280 units, so x_units is 640 and y_units is 360. The
        // grid's first item then sits at (-540, 210), its last column at x -100 and its last row
        // at y -230. Back is placed at (-550, -260), buy at (0, -260) and play at (540, -240).
        float x_units = GfxSettings.Instance().GetScreenWidth() / 2f;
        float y_units = GfxSettings.Instance().GetScreenHeight() / 2f;

        t_missions.localPosition = new Vector3(-x_units + 100, y_units - 150, -1);
        btn_back.transform.localPosition = new Vector3(-x_units + 90, -y_units + 100, -1);
        btn_buy.transform.localPosition = new Vector3(0, -y_units + 100, -1);
        btn_play.transform.localPosition = new Vector3(x_units - 100, -y_units + 120, -1);
    }

    /// <summary>
    /// Shows the chosen mission with its best time, if it has one.
    /// </summary>
    public void SetSelectedMissionItemGUI(SelectMissionItemGUI item)
    {
        selected = item;
        Mission mission = item.mission;

        lbl_mission_name.SetText(mission.Level + ". " + mission.Name.ToUpper());
        lbl_mission_desc.SetText(mission.Desc.ToUpper());

        // float.MaxValue stands for a mission that was never completed, so no time is shown.
        // GameManager's Mathf.Min replaces that value on the first completion.
        float bestTime = User.GetBestTime(mission.Level);
        lbl_besttime.SetText(bestTime == float.MaxValue ? string.Empty : Localization.Localize("MISSIONCOMPLETE_besttime") + " " + Util.TimeToStr(bestTime));
    }

    public void RefreshBuyButton()
    {
        // PluginManager calls this again through the menu layer after each successful purchase or
        // restored product, so the button hides itself without reopening the screen.
        btn_buy.gameObject.SetActive(!User.IsPremium());
    }

    void OnBtn_Play_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                // Both TAP and RELEASE are handled, but a press whose release the button does not
                // accept does nothing.
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnPlay();
                break;
            default:
                break;
        }
    }

    void OnPlay()
    {
        SoundManager.Instance.PlayGUIStart();
        CGame.menuLayer.CloseSelectMissionGUI();
        // The menu is closed before the level changes. AppLevel is the level number plus one, so
        // mission 7 loads application level 8.
        CGame.Instance.ChangeApplicationLevel(selected.mission.AppLevel);
    }

    void OnBtn_Back_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnBack();
                break;
            default:
                break;
        }
    }

    void OnBack()
    {
        exittimeout = 1f;
        SoundManager.Instance.PlayGUIBack();
        CGame.menuLayer.CloseSelectMissionGUI();
        CGame.menuLayer.ShowMainMenuGUI();
    }

    void OnBtn_Buy_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnBuy();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The store answers later; a success refreshes this button through the menu layer.
    /// </summary>
    void OnBuy()
    {
        SoundManager.Instance.PlayGUITap();
        // iap is null until PluginManager's Awake has run; if it has not, the tap only plays the
        // sound.
        if (PluginManager.iap != null)
        {
            // A success sets HasIAP_Huey in User and saves it.
            PluginManager.iap.PurchaseProduct(eIAP.Huey);
        }
    }
}
