/*
 * Shows a congratulation popup with localized text and plays the end music through FMOD while it
 * is open. On OK it stops the music, closes itself and then calls the optional callback given to
 * Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FMOD.Studio;

public class CongratPopupGUI : GUIPopup {
	public UIButton btn_ok;
	public SpriteText lbl_title;
	public SpriteText lbl_text;
	public SpriteText lbl_text2;
	public SpriteText lbl_text_coming_soon;
	
	/// <summary>
	/// Null when SoundManager returned no event or after DestroyAudioMusicEnd released it.
	/// </summary>
	private EventInstance audio_music_end;
	
	private Action _onOk = null;
	
	public void Init(Action onOk) {
		_onOk = onOk;
		
		InitLabels();
		InitButtons();
		BlackGUIBehind();
		
		
		List<UIButton> btns = new List<UIButton>();
		btns.Add(btn_ok);
		InitOkButtons(btns, OnOk);
	
		audio_music_end = SoundManager.Instance.GetEvent(SoundManager.eSoundType.Music_End);
		
		// The music starts only if SoundManager returned an instance.
		if (audio_music_end != null) {
			audio_music_end.start();
		}
	}
	
	private void InitLabels() {
		lbl_title.borderColor = Color.black;
		lbl_text.borderColor = Color.black;
		lbl_text2.borderColor = Color.black;
		lbl_text_coming_soon.borderColor = Color.black;
		
		lbl_title.SetText(Localization.Localize("CONGRATPOPUP_title").ToUpper());
		lbl_text.SetText(Localization.Localize("CONGRATPOPUP_text").ToUpper());
		lbl_text2.SetText(Localization.Localize("CONGRATPOPUP_text2").ToUpper());
		lbl_text_coming_soon.SetText(Localization.Localize("CONGRATPOPUP_comingsoon").ToUpper());
	}
	
	private void InitButtons() {
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
	}
	
	/// <summary>
	/// Stops the sound immediately, releases it and clears the field, so a second call from
	/// OnDisable or OnOk does nothing.
	/// </summary>
	private void DestroyAudioMusicEnd() {
		if (audio_music_end != null) {
			audio_music_end.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
			audio_music_end.release();
			audio_music_end = null;
		}
	}
	
	void OnDisable() {
		DestroyAudioMusicEnd();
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
		DestroyAudioMusicEnd();
		// The popup is closed before the callback runs, and a null callback is skipped.
		CGame.popupLayer.CloseCongratPopupGUI();
		
		if (_onOk != null) {
		_onOk();
		}
	}
}
