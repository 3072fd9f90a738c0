/*
 * Owns the popups. Each Show method clones its prefab under this object, in front of the current
 * top popup (10 units nearer by z), adds it to the ordered list of open popups and calls Init;
 * all but the unlock popups exist once at a time, so showing one again replaces it. Close methods
 * destroy the popup; like Unity's Destroy, it leaves the list at the end of the frame, so the
 * controller press that closed it cannot act on the layer below in the same frame too. The
 * tutorial hint is shown here too, but it is no stacked popup: it stays behind the popups and
 * never hides the HUD from the controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupLayer : MonoBehaviour
{
    public OptionsGUI p_OptionsGUI;
    public BuyPopupGUI p_BuyPopupGUI;
    public ControlHintGUI p_ControlHintGUI;
    public CongratPopupGUI p_CongratPopupGUI;
    public UnlockPopupGUI p_UnlockPopupGUI;
    public MissionCompletedGUI p_MissionCompletedGUI;
    public MissionFailedGUI p_MissionFailedGUI;
    public PauseGUI p_PauseGUI;
    public LoadingGUI p_LoadingGUI;
    public TutorialGUI p_TutorialGUI;

    /// <summary>
    /// Set by BuyPopupGUI.Init and StartGameGUI.Init; properties, so that they are no prefab parts.
    /// </summary>
    public BuyPopupGUI buyPopupGUI { get; set; }
    public StartGameGUI StartGameGUI { get; set; }

    /// <summary>
    /// Open popups, back to front; destroyed ones are dropped when the list is read.
    /// </summary>
    private static List<GUIPopup> popups = new List<GUIPopup>();

    private TutorialGUI tutorialGUI;

    private static List<GUIPopup> OpenPopups()
    {
        popups.RemoveAll(popup => popup == null);
        return popups;
    }

    public static float GetActualPopupZ()
    {
        List<GUIPopup> open = OpenPopups();
        return open.Count == 0 ? 0f : open[open.Count - 1].transform.localPosition.z;
    }

    public static bool HasOpenedPopup()
    {
        return OpenPopups().Count > 0;
    }

    private T Open<T>(T template) where T : GUIPopup
    {
        float z = GetActualPopupZ() - 10f;
        T popup = Instantiate(template) as T;
        popup.transform.parent = transform;
        popup.transform.localPosition = new Vector3(0f, 0f, z);
        OpenPopups().Add(popup);
        return popup;
    }

    private void Close(GUIPopup popup)
    {
        if (popup != null)
            Destroy(popup.gameObject);
    }

    /// <summary>
    /// Closes every open popup of type T.
    /// </summary>
    private void Close<T>() where T : GUIPopup
    {
        foreach (GUIPopup popup in OpenPopups().FindAll(p => p is T))
            Close(popup);
    }

    public void ShowOptionsGUI()
    {
        Close<OptionsGUI>();
        Open(p_OptionsGUI).Init();
    }

    public void CloseOptionsGUI()
    {
        Close<OptionsGUI>();
    }

    public void ShowbuyPopupGUI(string title, HelicopterInfo heliInfo, WeaponInfo weaponInfo)
    {
        ClosebuyPopupGUI();
        Open(p_BuyPopupGUI).Init(title, heliInfo, weaponInfo);
    }

    public void ClosebuyPopupGUI()
    {
        Close(buyPopupGUI);
        buyPopupGUI = null;
    }

    public void ShowControlHintGUI()
    {
        Close<ControlHintGUI>();
        Open(p_ControlHintGUI).Init();
    }

    public void CloseControlHintGUI()
    {
        Close<ControlHintGUI>();
    }

    public void ShowCongratPopupGUI(Action onOk)
    {
        Close<CongratPopupGUI>();
        Open(p_CongratPopupGUI).Init(onOk);
    }

    public void CloseCongratPopupGUI()
    {
        Close<CongratPopupGUI>();
    }

    /// <summary>
    /// Several unlock popups may be open at once, each closing itself.
    /// </summary>
    public void ShowUnlockPopupGUI(string title, HelicopterInfo heliInfo, WeaponInfo weaponInfo)
    {
        Open(p_UnlockPopupGUI).Init(title, heliInfo, weaponInfo);
    }

    public void CloseUnlockPopupGUI(UnlockPopupGUI popup)
    {
        Close(popup);
    }

    public void ShowMissionCompletedGUI(Result result)
    {
        Close<MissionCompletedGUI>();
        Open(p_MissionCompletedGUI).Init(result);
    }

    public void CloseMissionCompletedGUI()
    {
        Close<MissionCompletedGUI>();
    }

    public void ShowMissionFailedGUI(Result result)
    {
        Close<MissionFailedGUI>();
        Open(p_MissionFailedGUI).Init(result);
    }

    public void CloseMissionFailedGUI()
    {
        Close<MissionFailedGUI>();
    }

    public void ShowPauseGUI()
    {
        Close<PauseGUI>();
        Open(p_PauseGUI).Init();
    }

    public void ClosePauseGUI()
    {
        Close<PauseGUI>();
    }

    /// <summary>
    /// A level change leaves nothing of the old level open: every popup and the tutorial hint
    /// close, and the loading popup alone stays until the new level is there.
    /// </summary>
    public void ShowLoadingGUI()
    {
        Close<GUIPopup>();
        CloseTutorialGUI();
        Open(p_LoadingGUI).Init();
    }

    public void CloseLoadingGUI()
    {
        Close<LoadingGUI>();
    }

    /// <summary>
    /// The hint sits at z 0, behind every stacked popup.
    /// </summary>
    public void ShowTutorialGUI()
    {
        CloseTutorialGUI();
        tutorialGUI = Instantiate(p_TutorialGUI) as TutorialGUI;
        tutorialGUI.transform.parent = transform;
        tutorialGUI.transform.localPosition = Vector3.zero;
        tutorialGUI.Init();
    }

    public void CloseTutorialGUI()
    {
        if (tutorialGUI != null)
            Destroy(tutorialGUI.gameObject);
        tutorialGUI = null;
    }
}
