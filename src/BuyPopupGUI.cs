/*
 * Shows a purchase popup for one helicopter or one weapon, with a spinning 3D model of it and
 * buttons to go back, buy, or unlock by watching an ad. Init stores the item info, fills the
 * labels, and wires the buttons and shows or hides them by item type. It then spawns the model
 * under t_object_parent and places the buttons, and LateUpdate turns the model each frame. Buy
 * routes to one of three purchase handlers on the start-game screen, while the ad path unlocks
 * only the Huey or the Minigun. Each exit goes through OnBack, which re-applies the user's active
 * helicopter and closes the popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuyPopupGUI : GUIPopup {
	public UIButton btn_back;
	public UIButton btn_buy;
	public UIButton btn_video;
	
	public SpriteText lbl_title;
	public SpriteText lbl_text;
	public SpriteText lbl_back;
	public SpriteText lbl_buy;
	public SpriteText lbl_video;
	
	public Transform t_object_parent;
	
	private string _title;
	/// <summary>
	/// One of _heliInfo and _weaponInfo is expected to be set, because InitButtons, OnBuy and
	/// OnUnlock read _weaponInfo whenever _heliInfo is null.
	/// </summary>
	private HelicopterInfo _heliInfo;
	private WeaponInfo _weaponInfo;
	
	private HeliWeapon weapon;
	private Helicopter helicopter;
	
	/// <summary>
	/// Yaw angle in degrees for the preview model, grown by 20 per second in LateUpdate, so one
	/// full turn takes 18 seconds.
	/// </summary>
	private float actTime = 0;
	
	
	public void Init(string title, HelicopterInfo heliInfo, WeaponInfo weaponInfo) {
		
		CGame.popupLayer.buyPopupGUI = this;
		
		_title = title;
		_heliInfo = heliInfo;
		_weaponInfo = weaponInfo;
		
		InitLabels();
		
		InitButtons();
		
		// Each of these acts only when its info is set, and both move t_object_parent, so the
		// given item picks the model's anchor.
		InitWeapon();
		InitHelicopter();
		
		BlackGUIBehind();
		// Placement runs after InitButtons so it can move the back button to the middle slot for
		// the M60, whose other two buttons InitButtons hid.
		PositionThis();
		
		List<UIButton> btns = new List<UIButton>();
		btns.Add(btn_back);
		btns.Add(btn_buy);
		btns.Add(btn_video);
		InitOkButtons(btns, OnBack);
	}
	
	void LateUpdate() {
		if (weapon != null) {
			// Quaternion.Euler takes degrees, so at 60 fps actTime grows by about 0.33 per frame
			// (20 × 1/60).
			actTime += Time.deltaTime * 20;
			weapon.transform.localRotation = Quaternion.Euler(new Vector3(0, actTime, 0));
		}
		
		
		if (helicopter != null) {
			actTime += Time.deltaTime * 20;
			helicopter.transform.localRotation = Quaternion.Euler(new Vector3(0, actTime, 0));
		}
	}
	
	private void InitLabels() {
		lbl_title.borderColor = Color.black;
		lbl_text.borderColor = Color.black;
		lbl_back.borderColor = Color.black;
		lbl_buy.borderColor = Color.black;
		lbl_video.borderColor = Color.black;
		
		// _title must be non-null because it is upper-cased before the item checks. It stays as
		// the title only when neither info is set, and if both are set the helicopter name wins
		// because it is written last.
		lbl_title.SetText(_title.ToUpper());
		
		if (_weaponInfo != null) {
			lbl_title.SetText(_weaponInfo.Name.ToUpper());
		}
		if (_heliInfo != null) {
			lbl_title.SetText(_heliInfo.Name.ToUpper());
		}
		
		lbl_text.SetText(string.Empty);
		
		lbl_back.SetText(Localization.Localize("BUTTON_back"));
		lbl_buy.SetText(Localization.Localize("STARTGAME_getnow") + "\n" + Localization.Localize("STARTGAME_remove_ads"));
		lbl_video.SetText(Localization.Localize("getforfree"));
	}
	
	private void PositionThis() {
		// Half the screen size: with a 640-high screen, height is 320 and all buttons land at y =
		// -220.
		float width = GfxSettings.Instance().GetScreenWidth() / 2f;
		float height = GfxSettings.Instance().GetScreenHeight() / 2f;
		
		btn_back.transform.localPosition = new Vector3(-200, -height + 100, -1);
		btn_buy.transform.localPosition = new Vector3(200, -height + 100, -1);
		btn_video.transform.localPosition = new Vector3(0, -height + 100, -1);
		
		// The M60 keeps only the back button, so it takes the middle slot at x = 0.
		if (_weaponInfo != null && _weaponInfo.Type == WeaponInfo.eType.M60) {
			btn_back.transform.localPosition = new Vector3(0, -height + 100, -1);
		}
	}
	
	private void InitButtons() {
		btn_back.SetInputDelegate(OnBtn_Back_Input);
		btn_buy.SetInputDelegate(OnBtn_Buy_Input);
		btn_video.SetInputDelegate(OnBtn_Unlock_Input);
		
		// The video button is shown only when User.IsHelicopterUnlocked or User.IsWeaponUnlocked
		// returns true for this item; otherwise it is hidden.
		bool unlockedWithVideo = false;
		
		if (_heliInfo != null) {
			unlockedWithVideo = User.IsHelicopterUnlocked(_heliInfo.Type);
			
			// Chinook and TheCrane are buy-only, and the early return skips the video logic below.
			if (_heliInfo.Type == HelicopterInfo.eType.Chinook || _heliInfo.Type == HelicopterInfo.eType.TheCrane) {
				btn_buy.gameObject.SetActive(true);
				btn_video.gameObject.SetActive(false);
				return;
			}
		} else {
			unlockedWithVideo = User.IsWeaponUnlocked(_weaponInfo.Type);
			
			// The M60 gets neither buy nor video, leaving only back.
			if (_weaponInfo.Type == WeaponInfo.eType.M60) {
				btn_buy.gameObject.SetActive(false);
				btn_video.gameObject.SetActive(false);
				return;
			}
			
			// Rocket and TOW are buy-only, like Chinook.
			if (_weaponInfo.Type == WeaponInfo.eType.Rocket || _weaponInfo.Type == WeaponInfo.eType.TOW) {
				btn_buy.gameObject.SetActive(true);
				btn_video.gameObject.SetActive(false);
				return;
			}
		}
		
		if (!unlockedWithVideo) {
			btn_video.gameObject.SetActive(false);
		} else if (unlockedWithVideo) {
			
			btn_video.gameObject.SetActive(true);
			
			
			// Shown but disabled when neither a reward video nor an AdMob fullscreen ad is ready;
			// OnUnlock checks the same ad state and the control state before playing anything.
			btn_video.SetControlState((AdvertManager.HasVideoAd || PluginManager.ads.IsFullscreenAdAvailable(eAdNetwork.AdMob)) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	private void InitWeapon() {
		if (_weaponInfo != null) {
		
			// Types without a case leave t_object_parent where it already is.
			switch (_weaponInfo.Type) {
				case WeaponInfo.eType.M60:
					t_object_parent.transform.localPosition = new Vector3(35, 66, 0);
				break;
		
				case WeaponInfo.eType.Minigun:
					t_object_parent.transform.localPosition = new Vector3(43, 60, 0);
				break;
		
				case WeaponInfo.eType.Rocket:
					t_object_parent.transform.localPosition = new Vector3(33, 55, 0);
				break;
		
				case WeaponInfo.eType.TOW:
					t_object_parent.transform.localPosition = new Vector3(33, 55, 0);
				break;
			}
		
			// Scale and local position are set after parenting so they are relative to
			// t_object_parent, since assigning transform.parent keeps the world placement.
			weapon = Instantiate(Storage.Instance.GetWeaponPrefab(_weaponInfo.Type)) as HeliWeapon;
			Util.SetLayerRecursively(weapon.transform, LayerMask.NameToLayer("EZGUI"));
			weapon.transform.parent = t_object_parent;
			weapon.transform.localScale = new Vector3(400, 400, 400);
			weapon.transform.localPosition = new Vector3(0, 0, -350);
		}
	}
	
	private void InitHelicopter() {
		if (_heliInfo != null) {
		
			switch (_heliInfo.Type) {
				case HelicopterInfo.eType.Scout:
					t_object_parent.transform.localPosition = Vector3.zero;
				break;
		
				case HelicopterInfo.eType.Huey:
					t_object_parent.transform.localPosition = new Vector3(43, 108, 0);
				break;
		
				case HelicopterInfo.eType.Chinook:
					t_object_parent.transform.localPosition = new Vector3(61, 87, 0);
				break;
		
				case HelicopterInfo.eType.TheCrane:
					t_object_parent.transform.localPosition = new Vector3(61, 87, 0);
				break;
			}
		
			// Same setup as the weapon at a quarter of its scale, and the rigidbody is made
			// kinematic so physics does not move the preview.
			helicopter = Instantiate(Storage.Instance.GetHelicopterPrefab(_heliInfo.Type)) as Helicopter;
			Util.SetLayerRecursively(helicopter.transform, LayerMask.NameToLayer("EZGUI"));
			helicopter.transform.parent = t_object_parent;
			helicopter.transform.localScale = new Vector3(100, 100, 100);
			helicopter.transform.localPosition = new Vector3(0, 0, -350);
			helicopter.rigidbody.isKinematic = true;
			helicopter.SetAwakeTriggersEnabled(false);
		}
	}
	
	/// <summary>
	/// Both TAP and RELEASE trigger the action, except when the button reports IsReleaseEnabled as
	/// false.
	/// </summary>
	private void OnBtn_Back_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (((UIButton)ptr.targetObj).IsReleaseEnabled == false) {
					return;
				}
				
				OnBack();
			break;
		}
	}
	
	private void OnBack() {
		// Re-applies User.ActHelicopterType; after a Huey unlock this is the type just set, so the
		// unlocked helicopter becomes active.
		CGame.gameManager.ChangeHelicopter(User.ActHelicopterType);
		
		exittimeout = 1f;
		SoundManager.Instance.PlayGUITap();
		CGame.popupLayer.ClosebuyPopupGUI();
	}
	
	private void OnBtn_Buy_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (((UIButton)ptr.targetObj).IsReleaseEnabled == false) {
					return;
				}
				
				OnBuy();
			break;
		}
	}
	
	private void OnBuy() {
		SoundManager.Instance.PlayGUITap();
		
		// Huey or Minigun go to OnIAP, Chinook or Rocket to OnIAP2, and anything else to OnIAP3,
		// so for example TheCrane or TOW go to OnIAP3.
		if (_heliInfo != null) {
			if (_heliInfo.Type == HelicopterInfo.eType.Huey) {
				CGame.popupLayer.StartGameGUI.OnIAP();
			} else if (_heliInfo.Type == HelicopterInfo.eType.Chinook) {
				CGame.popupLayer.StartGameGUI.OnIAP2();
			}
			else {
				CGame.popupLayer.StartGameGUI.OnIAP3();
			}
		} else {
			if (_weaponInfo.Type == WeaponInfo.eType.Minigun) {
				CGame.popupLayer.StartGameGUI.OnIAP();
			} else if (_weaponInfo.Type == WeaponInfo.eType.Rocket) {
				CGame.popupLayer.StartGameGUI.OnIAP2();
			} else {
				CGame.popupLayer.StartGameGUI.OnIAP3();
			}
		}
		// The popup closes right after the purchase call returns.
		OnBack();
	}
	
	private void OnBtn_Unlock_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if (((UIButton)ptr.targetObj).IsReleaseEnabled == false) {
					return;
				}
				
				OnUnlock();
			break;
		}
	}
	
	private void OnUnlock() {
		SoundManager.Instance.PlayGUITap();
		
		// The AdMob fullscreen path is taken only when no reward video is ready. It unlocks as
		// soon as the ad is shown, without waiting for it to finish, and only Huey or Minigun set
		// their flags; other items just close.
		if (!AdvertManager.HasVideoAd && PluginManager.ads.IsFullscreenAdAvailable(eAdNetwork.AdMob) && btn_video.controlState != UIButton.CONTROL_STATE.DISABLED) {
			PluginManager.ads.ShowFullscreenAd(eAdNetwork.AdMob);
			
			if (_heliInfo != null) {
				if (_heliInfo.Type == HelicopterInfo.eType.Huey) {
					User.hasVideo_Huey = true;
					User.ActHelicopterType = _heliInfo.Type;
					CGame.gameManager.ChangeHelicopter(_heliInfo.Type);
					Debug.Log("unlocked " + _heliInfo.Type.ToString());
					PluginManager.social.SendEvent("ACHIEVEMENT_ID_HUEY_FULLSCREEN", 1);
				}
			} else {
				if (_weaponInfo.Type == WeaponInfo.eType.Minigun) {
					User.hasVideo_Minigun = true;
					User.ActWeaponType = _weaponInfo.Type;
					CGame.gameManager.ChangeWeapon(_weaponInfo.Type);
					Debug.Log("unlocked " + _weaponInfo.Type.ToString());
					PluginManager.social.SendEvent("ACHIEVEMENT_ID_MINIGUN_FULLSCREEN", 1);
				}
			}
			
			
			// Closes first, then refreshes StartGameGUI so it reflects the new unlock.
			OnBack();
			CGame.popupLayer.StartGameGUI.Refresh();
			return;
		}
		
		
		else if (!AdvertManager.HasVideoAd || btn_video.controlState == UIButton.CONTROL_STATE.DISABLED) {
			
			// With no reward video, or with the button disabled, the tap is ignored.
			return;
		}
		
		// Unlocks only when res is true; in both outcomes the callback then requests another
		// reward video and saves the user.
		AdvertManager.Instance.ShowRewardVideo((bool res) => {
			if (res) {
				
				
				if (_heliInfo != null) {
					if (_heliInfo.Type == HelicopterInfo.eType.Huey) {
						User.hasVideo_Huey = true;
						User.ActHelicopterType = _heliInfo.Type;
						CGame.gameManager.ChangeHelicopter(_heliInfo.Type);
						Debug.Log("unlocked " + _heliInfo.Type.ToString());
						PluginManager.social.SendEvent("ACHIEVEMENT_ID_HUEY_VIDEO", 1);
					}
				} else {
					if (_weaponInfo.Type == WeaponInfo.eType.Minigun) {
						User.hasVideo_Minigun = true;
						User.ActWeaponType = _weaponInfo.Type;
						CGame.gameManager.ChangeWeapon(_weaponInfo.Type);
						Debug.Log("unlocked " + _weaponInfo.Type.ToString());
						PluginManager.social.SendEvent("ACHIEVEMENT_ID_MINIGUN_VIDEO", 1);
					}
				}
				
				OnBack();
				CGame.popupLayer.StartGameGUI.Refresh();
				
				Debug.Log("AdvertManager ok ShowRewardVideo");
			} else {
				Debug.Log("AdvertManager fail ShowRewardVideo");
			}
			
			// Runs after both outcomes, and its result is only logged.
			AdvertManager.Instance.LoadRewardVideo((bool res2) => {
				if (res2) {
					Debug.Log("AdvertManager ok LoadRewardVideo");
				} else {
					Debug.Log("AdvertManager fail LoadRewardVideo");
				}
			});
			
			// Persists any hasVideo flag and active type set above.
			User.Save();
		});
	}
}
