/*
 * Shows a control hint popup with a button that cycles the control difficulty setting. Each tap
 * saves the new value and redraws its label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ControlHintGUI : GUIPopup {

public UIButton btn_ok;
public SpriteText lbl_text;
public SpriteText lbl_title;
public SpriteText lbl_title_1;
public SpriteText lbl_control_difficulty;
public SpriteText lbl_control_difficulty_val;
public UIButton btn_control_difficulty;

public void Init() {
	InitLabels();
	InitButtons();
	// The label is filled from the stored setting before the user can change it.
	RefreshControlDifficultyButtons();
	BlackGUIBehind();
	
	List<UIButton> btns = new List<UIButton>();
	btns.Add(btn_ok);
	btns.Add(btn_control_difficulty);
	InitOkButtons(btns, OnOk);
}

private void InitLabels() {
	lbl_title.borderColor = Color.black;
	lbl_title_1.borderColor = Color.black;
	lbl_text.borderColor = Color.black;
	lbl_control_difficulty.borderColor = Color.black;
	lbl_control_difficulty_val.borderColor = Color.black;
	
	lbl_title.SetText(Localization.Localize("CONTROLHINT_title"));
	lbl_title_1.SetText(Localization.Localize("INFOPOPUP_title"));
	lbl_text.SetText("* " + Localization.Localize("CONTROLHINT_desc"));
	lbl_control_difficulty.SetText(Localization.Localize("OPTIONS_control_difficulty_title").ToUpper() + ":");
}

/// <summary>
/// Only amateur and pro have text, so any other value leaves the label unchanged.
/// </summary>
private void RefreshControlDifficultyButtons() {
	switch (User.ControlDifficulty) {
		case eControl.amateur:
			lbl_control_difficulty_val.SetText(Localization.Localize("OPTIONS_control_difficulty_amateur"));
		break;
	
		case eControl.pro:
			lbl_control_difficulty_val.SetText(Localization.Localize("OPTIONS_control_difficulty_pro"));
		break;
	}
}

private void InitButtons() {
	btn_ok.SetInputDelegate(OnBtn_Ok_Input);
	btn_control_difficulty.SetInputDelegate(OnBtn_ControlDifficulty_Input);
}

private void OnBtn_Ok_Input(ref POINTER_INFO ptr) {
	switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (((UIButton)ptr.targetObj).IsReleaseEnabled == false) {
				return;
			}
			OnOk();
		break;
	}
}

private void OnOk() {
	exittimeout = 1f;
	SoundManager.Instance.PlayGUITap();
	CGame.popupLayer.CloseControlHintGUI();
}

private void OnBtn_ControlDifficulty_Input(ref POINTER_INFO ptr) {
	switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (((UIButton)ptr.targetObj).IsReleaseEnabled == false) {
				return;
			}
			OnControlDifficulty();
		break;
	}
}

private void OnControlDifficulty() {
	SoundManager.Instance.PlayGUITap();
	
	// Steps to the next enum value and wraps to amateur on reaching max, so taps cycle through
	// every value below max; if pro sits directly before max, the order is amateur, pro, amateur.
	User.ControlDifficulty++;
	if (User.ControlDifficulty == eControl.max) {
	User.ControlDifficulty = eControl.amateur;
	}
	
	// The value is saved on each tap before the label is redrawn.
	User.Save();
	RefreshControlDifficultyButtons();
}
}
