/*
 * One mission on the mission selection screen: its number on a button named after the mission.
 * A locked mission's button is disabled and refuses; tapping an unlocked one selects it.
 */
using UnityEngine;

public class SelectMissionItemGUI : MonoBehaviour
{
    public UIButton btn_mission;
    public SpriteText lbl_level;

    private Mission _mission;

    public Mission mission
    {
        get { return _mission; }
    }

    public void Init(Mission mission)
    {
        _mission = mission;

        btn_mission.gameObject.name = "btn_mission_" + mission.Level;
        btn_mission.SetInputDelegate(OnBtn_Mission_Input);
        btn_mission.SetControlState(User.IsMissionUnlocked(mission.Level) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);

        lbl_level.borderColor = Color.black;
        lbl_level.SetText(mission.Level.ToString());
    }

    void OnBtn_Mission_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                {
                    return;
                }
                OnMission();
                break;
            default:
                break;
        }
    }

    void OnMission()
    {
        SoundManager.Instance.PlayGUITap();
        CGame.menuLayer.SelectMissionGUI_SetSelectedMission(this);
    }
}
