/*
 * Shows the localized loading caption and stops controller input, clearing any button handler and
 * any pressed-button state.
 */
using UnityEngine;

public class LoadingGUI : GUIPopup
{
	public SpriteText lbl_text;


	public void Init()
	{
		ControlManager.ControlManagerUpdateInput = false;
		ControlManager.OnButtonPressed = null;
		ControlManager.ResetButtons();
		
		lbl_text.borderColor = Color.black;
		lbl_text.SetText(Localization.Localize("LOADING_title"));	
	}
}
