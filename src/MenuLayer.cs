/*
 * Owns the menu screens. Each Show method destroys any existing instance, clones its prefab under
 * this object at zero local position and calls Init, so at most one main menu, one mission
 * selection and one start-game screen exist at once. Close methods destroy their screen and null
 * its field, and the forwarding methods do nothing when their screen is absent.
 */
using UnityEngine;

public class MenuLayer : MonoBehaviour
{
    public MainMenuGUI p_MainMenuGUI;
    public SelectMissionGUI p_SelectMissionGUI;
    public StartGameGUI p_StartGameGUI;
    
    MainMenuGUI     mainMenuGUI;
    SelectMissionGUI     selectMissionGUI;
    StartGameGUI    startGameGUI;

    public void ShowMainMenuGUI()
    {
        CloseMainMenuGUI();

        mainMenuGUI = Instantiate(p_MainMenuGUI) as MainMenuGUI;
        mainMenuGUI.transform.parent = transform;
        mainMenuGUI.transform.localPosition = Vector3.zero;
        mainMenuGUI.Init();
    }

	/// <summary>
	/// Hides or shows the main menu without destroying it; has no effect if none exists.
	/// </summary>
	public void EnableMainMenu(bool enable)
	{
		if (mainMenuGUI != null)
			mainMenuGUI.gameObject.SetActive(enable);
	}
    
    /// <summary>
    /// The field is cleared at once while Destroy completes at the end of the frame, so later null
    /// checks see no menu even within the same frame.
    /// </summary>
    public void CloseMainMenuGUI()
    {
        if (mainMenuGUI != null)
            Destroy(mainMenuGUI.gameObject);
        mainMenuGUI = null;
    }

    public void ShowSelectMissionGUI()
    {
        CloseSelectMissionGUI();

        selectMissionGUI = Instantiate(p_SelectMissionGUI) as SelectMissionGUI;
        selectMissionGUI.transform.parent = transform;
        selectMissionGUI.transform.localPosition = Vector3.zero;
        selectMissionGUI.Init();
    }
    
    public void SelectMissionGUI_RefreshBuyButton()
    {
        if (selectMissionGUI != null)
			selectMissionGUI.RefreshBuyButton();
    }
    
	public void SelectMissionGUI_SetSelectedMission(SelectMissionItemGUI smig)
	{
		if (selectMissionGUI != null)
			selectMissionGUI.SetSelectedMissionItemGUI(smig);
	}

    public void CloseSelectMissionGUI()
    {
        if (selectMissionGUI != null)
            Destroy(selectMissionGUI.gameObject);
	selectMissionGUI = null;
    }

    public void ShowStartGameGUI()
    {
        CloseStartGameGUI();

        startGameGUI = Instantiate(p_StartGameGUI) as StartGameGUI;
        startGameGUI.transform.parent = transform;
        startGameGUI.transform.localPosition = Vector3.zero;
        startGameGUI.Init();
    }
    
    public void StartGameGUI_Refresh()
    {
        if (startGameGUI != null)
            startGameGUI.Refresh();
    }

    public void CloseStartGameGUI()
    {
        if (startGameGUI != null)
            Destroy(startGameGUI.gameObject);
	startGameGUI = null;
    }
}
