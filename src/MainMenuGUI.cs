/*
 * Builds and runs the main menu. Init sets the label texts, wires the button handlers and lays the
 * buttons out from the screen size. It also subscribes to alert, more-games and sign-in events,
 * which OnDestroy removes again. Each button handler filters for release or tap, then calls an
 * action that plays a tap sound and asks the menu layer, popup layer, game or social plugin to
 * act. Quitting is gated by canexit and moregamesopen, and by the static shouldPopEscape flag that
 * the alert callbacks reset. Sign-in state is mirrored in which achievement, cloud-save and
 * login/logout widgets are active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;
using ZalderexMoreGames;

/// <summary>
/// Reports this layer as the top layer only while PopupLayer has no open popup.
/// </summary>
public class GUIMenu : GUILayer
{
	protected override bool IsTopLayer()
	{
		return !PopupLayer.HasOpenedPopup();
	}
}

public class MainMenuGUI : GUIMenu
{
	public UIButton btn_start;
	public UIButton btn_options;
	public UIButton btn_controller_help;
	public UIButton btn_tutorial;
	public UIButton btn_quit;
	public UIButton btn_playgames_log;
	public UIButton btn_playgames_ach;
	public UIButton btn_playgames_sav;
	public UIButton btn_more_games;

	public SpriteText lbl_start;
	public SpriteText lbl_options;
	public SpriteText lbl_moregames;
	public SpriteText lbl_tutorial;
	public SpriteText lbl_slogen;
	public SpriteText lbl_quit;
	public SpriteText lbl_playgames_login;
	public SpriteText lbl_playgames_logout;
	public SpriteText lbl_playgames_ach;
	public SpriteText lbl_playgames_sav;
	public SpriteText lbl_controlhint;

	/// <summary>
	/// Set once Unity signals quitting, so that OnDestroy can skip unsubscribing from the
	/// more-games panel during shutdown.
	/// </summary>
	private bool applicationQuit;
	/// <summary>
	/// True while the more-games panel is shown and for a short run of frames after it hides;
	/// OnQuit and the back action refuse to quit meanwhile.
	/// </summary>
	private bool moregamesopen;

	/// <summary>
	/// Static, so its value outlives each menu instance; the alert callbacks set it back to true
	/// and OnQuit's back action clears it after calling quit.
	/// </summary>
	public static bool shouldPopEscape = true;

	/// <summary>
	/// Called once by MenuLayer after instantiation; labels and buttons are set up before
	/// PositionThis moves them.
	/// </summary>
	public void Init()
	{
		InitLabels();
		InitButtons();
		PositionThis();

		// for EtceteraAndroid alert:
		EtceteraAndroidManager.alertButtonClickedEvent += ExitGame;
		EtceteraAndroidManager.alertCancelledEvent += CancelExit;

		Debug.Log( SystemInfo.deviceModel + " " + SystemInfo.deviceName );

		// These buttons are passed to InitOkButtons with a back action that saves and quits only
		// when shouldPopEscape is set, canexit is true and the more-games panel is not open.
		var buttons = new List<UIButton>();
		buttons.Add(btn_start);
		buttons.Add(btn_options);
		buttons.Add(btn_controller_help);
		buttons.Add(btn_tutorial);
		buttons.Add(btn_quit);
		buttons.Add(btn_playgames_ach);
		buttons.Add(btn_playgames_sav);
		buttons.Add(btn_playgames_log);
		buttons.Add(btn_more_games);
		InitOkButtons(buttons, () => {
			if(shouldPopEscape)
			{
				if(!canexit || moregamesopen)
					return;
				User.Save();
				Application.Quit();
			}
		});

		// On Android only, when no controller is connected, a one-button alert is shown;
		// dismissing it reaches ExitGame or CancelExit, which re-arm escape handling without
		// quitting unless the string passed in is "Yes".
		if (!ControlManager.IsControllerConnected)
		{
			if (PlatformChecker.PlatformType == PlatformTypes.Android)
			{
				EtceteraAndroid.showAlert("Gamepad Not Connected", "This game requires a Gamepad. Please connect your gamepad.", "Ok");
			}
		}

		// Quitting stays blocked after Init until canexit becomes true; exittimeout is set to 1.0
		// here and again by the alert callbacks and OnControlHint.
		exittimeout = 1.0f;
		canexit = false;

		// The reward video load starts now; its result is only logged.
		AdvertManager.Instance.LoadRewardVideo((res) => {
			if(res) {
				Debug.Log("AdvertManager ok LoadRewardVideo");
			} else {
				Debug.Log("AdvertManager fail LoadRewardVideo");
			}
		});

		// OnDestroy skips removing these two subscriptions while the application is quitting; the
		// GPG and alert subscriptions are always removed.
		MoreGamesPanelController.Instance.showPanelEvent += ShowPanelEventHandler;
		MoreGamesPanelController.Instance.hidePanelEvent += HidePanelEventHandler;

		// Sign-in outcomes arrive asynchronously and correct the widgets that OnLogInOut already
		// switched.
		GPGManager.authenticationSucceededEvent += ResfreshGPGSButtonsin;
		GPGManager.authenticationFailedEvent += ResfreshGPGSButtonsout;
		GPGManager.userSignedOutEvent += LoggedOut;

		ZalderexPlugin.IsOldInstall();

		Debug.Log("gpgs subscribed to events");
	}

	/// <summary>
	/// Marks the panel open, which blocks OnQuit and the back action, and restores a normal time
	/// scale while the panel is shown.
	/// </summary>
	private void ShowPanelEventHandler()
	{
		moregamesopen = true;
		StopAllCoroutines();
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Hiding drops the time scale to 0.1 and clears moregamesopen only after a delay.
	/// </summary>
	private void HidePanelEventHandler()
	{
		StartCoroutine(CloseMoreGamesOpen());
		Time.timeScale = 0.1f;
	}

	/// <summary>
	/// Subtracts Time.fixedDeltaTime once per rendered frame rather than the real elapsed time, so
	/// the wait is a frame count unaffected by timeScale. With Unity's default fixedDeltaTime of
	/// 0.02, t goes 1, 0.98, … and reaches zero after 50 frames. Until then a quit press is still
	/// ignored.
	/// </summary>
	private IEnumerator CloseMoreGamesOpen() {
		float t = 1f;
		while(t > 0f) {
			t-= Time.fixedDeltaTime;
			yield return null;
		}	
		moregamesopen = false;
	}

	protected void OnApplicationQuit () {
		applicationQuit = true;
	}

	/// <summary>
	/// The base teardown always runs, and the alert and GPG handlers are always detached
	/// afterwards; only the more-games panel unsubscription is skipped during quit.
	/// </summary>
	protected override void OnDestroy()
	{
		if(!applicationQuit) {
			MoreGamesPanelController.Instance.showPanelEvent -= ShowPanelEventHandler;
			MoreGamesPanelController.Instance.hidePanelEvent -= HidePanelEventHandler;
		}

		base.OnDestroy();
		// for EtceteraAndroid alert:
		EtceteraAndroidManager.alertButtonClickedEvent -= ExitGame;
		EtceteraAndroidManager.alertCancelledEvent -= CancelExit;

		GPGManager.authenticationSucceededEvent -= ResfreshGPGSButtonsin;
		GPGManager.authenticationFailedEvent -= ResfreshGPGSButtonsout;
		GPGManager.userSignedOutEvent -= LoggedOut;
	}
	
	/// <summary>
	/// Every label gets a black border before its text is set; the slogan comes from HintSystem in
	/// uppercase, and the rest come from localization keys.
	/// </summary>
	void InitLabels()
	{		
		lbl_start.borderColor = Color.black;
		lbl_slogen.borderColor = Color.black;
		lbl_options.borderColor = Color.black;
		lbl_moregames.borderColor = Color.black;
		lbl_tutorial.borderColor = Color.black;
		lbl_quit.borderColor = Color.black;
		lbl_playgames_ach.borderColor = Color.black;
		lbl_playgames_login.borderColor = Color.black;
		lbl_playgames_logout.borderColor = Color.black;
		lbl_playgames_sav.borderColor = Color.black;
		lbl_controlhint.borderColor = Color.black;

		lbl_slogen.SetText(HintSystem.GetNextSlogen().ToUpper());
		lbl_start.SetText(Localization.Localize("BUTTON_start"));
		lbl_options.SetText(Localization.Localize("BUTTON_options"));
		lbl_moregames.SetText(Localization.Localize("BUTTON_moregames"));
		lbl_tutorial.SetText(Localization.Localize("BUTTON_tutorial"));
		lbl_quit.SetText(Localization.Localize("BUTTON_quit"));
		lbl_playgames_ach.SetText(Localization.Localize("BUTTON_playgames_ach"));
		lbl_playgames_login.SetText(Localization.Localize("BUTTON_playgames_login"));
		lbl_playgames_logout.SetText(Localization.Localize("BUTTON_playgames_logout"));
		lbl_playgames_sav.SetText(Localization.Localize("BUTTON_playgames_cloud"));
		lbl_controlhint.SetText(Localization.Localize("hint_c"));
	}

	/// <summary>
	/// Applies the signed-in layout: the achievements and cloud-save buttons and the logout label
	/// are shown, and the login label is hidden. The string argument is ignored.
	/// </summary>
	public void ResfreshGPGSButtonsin(string str)
	{
		btn_playgames_ach.gameObject.SetActive(true);
		lbl_playgames_logout.gameObject.SetActive(true);
		btn_playgames_sav.gameObject.SetActive(true);
		lbl_playgames_login.gameObject.SetActive(false);
	}

	/// <summary>
	/// A failed sign-in restores the signed-out layout, the exact inverse of the method above.
	/// </summary>
	public void ResfreshGPGSButtonsout(string str)
	{
		btn_playgames_ach.gameObject.SetActive(false);
		lbl_playgames_logout.gameObject.SetActive(false);
		btn_playgames_sav.gameObject.SetActive(false);
		lbl_playgames_login.gameObject.SetActive(true);
	}

	/// <summary>
	/// Applies the same signed-out layout as a failed authentication, here for the sign-out event.
	/// </summary>
	public void LoggedOut()
	{
		btn_playgames_ach.gameObject.SetActive(false);
		lbl_playgames_logout.gameObject.SetActive(false);
		btn_playgames_sav.gameObject.SetActive(false);
		lbl_playgames_login.gameObject.SetActive(true);
	}

	
	/// <summary>
	/// Initial widget visibility follows IsLoggedIn; the login/logout button itself is always
	/// active, and only its two labels swap. The controller-help button is active only on Android.
	/// </summary>
	void InitButtons()
	{
		btn_start.SetInputDelegate(OnBtn_Start_Input);
		btn_options.SetInputDelegate(OnBtn_Options_Input);
		btn_controller_help.SetInputDelegate(OnBtn_ShowControlHint_Input);
		btn_tutorial.SetInputDelegate(OnBtn_Tutorial_Input);
		btn_quit.SetInputDelegate(OnBtn_Quit_Input);
		btn_more_games.SetInputDelegate(OnBtn_MoreGames_Input);
		
		btn_playgames_ach.SetInputDelegate(OnBtn_playgamesach_Input);
		btn_playgames_log.SetInputDelegate(OnBtn_playgameslog_Input);
		btn_playgames_sav.SetInputDelegate(OnBtn_playgamessav_Input);

		btn_playgames_log.gameObject.SetActive(true);
		bool loggedIn = PluginManager.social != null && PluginManager.social.IsLoggedIn();
		btn_playgames_ach.gameObject.SetActive(loggedIn);
		btn_playgames_sav.gameObject.SetActive(loggedIn);
		lbl_playgames_login.gameObject.SetActive(!loggedIn);
		lbl_playgames_logout.gameObject.SetActive(loggedIn);

		btn_controller_help.gameObject.SetActive((PlatformChecker.PlatformType==PlatformTypes.Android));
	}

	// for EtceteraAndroid alert:
	void ExitGame(string s)
	{
		// Runs for any alert button, including the gamepad warning. User data is saved and escape
		// handling re-armed every time, but the app exits only when the string passed in is "Yes".
		User.Save();
		shouldPopEscape = true;
		if(s == "Yes")
		{
			Application.Quit();
		}
		exittimeout = 1.0f;
	}
	// for EtceteraAndroid alert:
	void CancelExit()
	{
		// A cancelled alert re-arms escape handling and resets the exit timeout without saving.
		shouldPopEscape = true;
		exittimeout = 1.0f;
	}

	/// <summary>
	/// Positions are relative to the screen centre, since x_units and y_units are half the width
	/// and height. For a 1280x720 screen, x_units is 640 and y_units is 360, so btn_start lands at
	/// (540, -240) and btn_quit at (-550, -260). The sign-in column climbs through y -120, 30 and
	/// 180, and z is -1 for all buttons.
	/// </summary>
	void PositionThis()
	{
		float x_units = GfxSettings.Instance().GetScreenWidth() / 2f;
		float y_units = GfxSettings.Instance().GetScreenHeight() / 2f;

		btn_start.transform.localPosition          = new Vector3(x_units - 100, -y_units + 120, -1);
		btn_quit.transform.localPosition           = new Vector3(-x_units + 90, -y_units + 100, -1);
		btn_controller_help.transform.localPosition           = new Vector3(-x_units + 90, +y_units - 100, -1);
		btn_playgames_ach.transform.localPosition  = new Vector3(-x_units + 90, -y_units + 240, -1);
		btn_playgames_log.transform.localPosition  = new Vector3(-x_units + 90, -y_units + 540, -1);
		btn_playgames_sav.transform.localPosition  = new Vector3(-x_units + 90, -y_units + 390, -1);
		btn_options.transform.localPosition        = new Vector3(-x_units + 390, -y_units + 100, -1);
		btn_more_games.transform.localPosition     = new Vector3(-x_units + 540, -y_units + 100, -1);
		btn_tutorial.transform.localPosition       = new Vector3(-x_units + 690, -y_units + 100, -1);
	}

	/// <summary>
	/// Acts on release or tap only, and ignores a button whose release is disabled; every button
	/// handler below follows this pattern.
	/// </summary>
	private void OnBtn_Start_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
		
			OnStart();
			break;
		}
	}
	/// <summary>
	/// Closes the main menu first; Unity defers its Destroy to the end of the frame, so the rest of
	/// this method still runs. TUTORIAL_PLAYED reads as 0 when the key is absent, so a first-time
	/// player goes to the tutorial with goBackToMenu false, and anyone else reaches mission
	/// selection.
	/// </summary>
	void OnStart()
	{
		SoundManager.Instance.PlayGUITap();
		CGame.menuLayer.CloseMainMenuGUI();
		if (PlayerPrefs.GetInt("TUTORIAL_PLAYED", 0) == 0)
		{
			Tutorial.goBackToMenu = false;
			CGame.Instance.ChangeApplicationLevel(CGame.eApplicationLevel.tutorial);
		}
		else
		{
			CGame.menuLayer.ShowSelectMissionGUI();
		}
	}

	void OnBtn_Options_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnOptions();
			break;
		}
	}
	/// <summary>
	/// Replaces the menu with the options popup; while that popup is open, GUIMenu no longer
	/// reports itself as the top layer.
	/// </summary>
	void OnOptions()
	{
		SoundManager.Instance.PlayGUITap();
		CGame.menuLayer.CloseMainMenuGUI();
		CGame.popupLayer.ShowOptionsGUI();
	}

	void OnBtn_MoreGames_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}

			OnMoreGames();
			break;
		}
	}

	/// <summary>
	/// Show is called only when the panel is hidden, so repeated presses do not reopen it; the
	/// panel's show event then sets moregamesopen.
	/// </summary>
	void OnMoreGames()
	{
		SoundManager.Instance.PlayGUITap();
		if(!MoreGamesPanelController.Instance.IsShowPanel()) {
			MoreGamesPanelController.Instance.Show();
		}
	}

	void OnBtn_playgamesach_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnAchievements();
			break;
		}
	}
	void OnBtn_playgamessav_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnSaveGames();
			break;
		}
	}
	
	void OnBtn_playgameslog_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnLogInOut();
			break;
		}
	}

	/// <summary>
	/// Toggles sign-in and switches the widgets at once instead of waiting for the result; a later
	/// authentication-failed or signed-out event flips them back. User.UsesSocial records the
	/// choice, and User.Save runs even when no social plugin exists.
	/// </summary>
	void OnLogInOut()
	{
		if (PluginManager.social != null)
		{

			if (PluginManager.social.IsLoggedIn())
			{
				PluginManager.social.Logout();
				User.UsesSocial=false;
				Debug.Log("Logging out");
				btn_playgames_ach.gameObject.SetActive(false);
				lbl_playgames_logout.gameObject.SetActive(false);
				btn_playgames_sav.gameObject.SetActive(false);
				lbl_playgames_login.gameObject.SetActive(true);
			}
			else
			{
				PluginManager.social.Login();
				User.UsesSocial=true;
				Debug.Log("Logging in");
				btn_playgames_ach.gameObject.SetActive(true);
				lbl_playgames_logout.gameObject.SetActive(true);
				btn_playgames_sav.gameObject.SetActive(true);
				lbl_playgames_login.gameObject.SetActive(false);
			}
		}

		User.Save();
	}

	/// <summary>
	/// Opens the cloud save list only when signed in, showing at most 12 snapshots and allowing add
	/// and delete; otherwise it does nothing.
	/// </summary>
	void OnSaveGames()
	{
		if (PluginManager.social != null)
		{
			if (PluginManager.social.IsLoggedIn())
			{
				Debug.Log("gpgs request to open snapshots");
				Prime31.PlayGameServices.showSnapshotList(maxSnapshotsToShow: 12, title: "Backups (max 12)", allowAddButton: true, allowDelete: true);
			}
		}
	}

	/// <summary>
	/// Opens achievements only when signed in, through the Google Play Services adapter.
	/// </summary>
	void OnAchievements()
	{
		if (PluginManager.social != null)
		{
			if (PluginManager.social.IsLoggedIn())
			{
				Debug.Log("gpgs request to open achievements");
				PluginManager.social.ShowAchievements(eSocialAdapter.GooglePlayServices);
			}
		}
	}



	void OnBtn_Tutorial_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnTutorial();
			break;
		}
	}
	void OnBtn_Quit_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnQuit();
			break;
		}
	}
	

	/// <summary>
	/// Unlike OnStart, this sets goBackToMenu to true before switching to the tutorial level, and
	/// it does not close the main menu itself.
	/// </summary>
	void OnTutorial()
	{
		SoundManager.Instance.PlayGUITap();
		Tutorial.goBackToMenu = true;
		CGame.Instance.ChangeApplicationLevel(CGame.eApplicationLevel.tutorial);
	}
	/// <summary>
	/// Does nothing while canexit is false, while the more-games panel is open, or during its
	/// closing delay. The back action is built once and reused; after calling quit it clears
	/// shouldPopEscape, so further presses do nothing until an alert callback sets it back to true.
	/// </summary>
	void OnQuit()
	{
		if(!canexit || moregamesopen)
			return;
		
		SoundManager.Instance.PlayGUITap();
		User.Save();
		if (_onBack == null)
		{
			_onBack = () => {
				if(shouldPopEscape)
				{
					Application.Quit();
					shouldPopEscape = false;
				}
			};
		}
		_onBack();
	}

	void OnBtn_ShowControlHint_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if( (ptr.targetObj as UIButton).IsReleaseEnabled == false ) {
				return;
			}
			
			OnControlHint();
			break;
		}
	}

	/// <summary>
	/// Resets the exit timeout and shows the gamepad canvas, if the game has one.
	/// </summary>
	public void OnControlHint()
	{
		exittimeout = 1.0f;
		if(CGame.Instance.GamepadCanvas!=null)
			CGame.Instance.GamepadCanvas.Visible(true, false);
	}

}
