/*
 * Drives the screen shown before a mission. It names and describes the mission, lets the player
 * pick one of four helicopters and one of four weapons, fills stat bars for the current pair, and
 * then starts the mission or returns to the menu. Init has to run first: it registers the screen
 * with the popup layer, writes labels, binds button delegates, lays out widgets and applies a
 * pending level-up unlock, then calls Refresh and subscribes to purchase events. Refresh derives
 * each slot's visibility and enabled state from User flags and CGame.IsFree, and runs again after
 * every selection and purchase callback. OnPlay and OnBack remove the purchase subscriptions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartGameGUI : GUIMenu
{
    /// <summary>
    /// Play starts the mission through OnPlay. Back returns to the menu through OnBack, which Init
    /// also hands to InitOkButtons.
    /// </summary>
    [Space(4)]
    public UIButton btn_play;
    public UIButton btn_back;
    [Space(4)]
    public SpriteText lbl_back;
    [Space(4)]
    public SpriteText lbl_copter_name;
    public SpriteText lbl_copter_slots_title;
    public SpriteText lbl_copter_handling_title;
    public SpriteText lbl_copter_health_title;
    [Space(4)]
    public SpriteText lbl_weapon_name;
    public SpriteText lbl_weapon_firerate_title;
    public SpriteText lbl_weapon_damage_title;
    public SpriteText lbl_weapon_accuracy_title;
    /// <summary>
    /// Plain selection buttons for the helicopter slots, in the order Scout, Huey, Chinook,
    /// TheCrane, which is how InitLabels and Refresh index them.
    /// </summary>
    [Space(4)]
    public UIButton btn_heli_1;
    public UIButton btn_heli_2;
    public UIButton btn_heli_3;
    public UIButton btn_heli_4;
    /// <summary>
    /// Each equip button sits at the same position as its plain slot button (see PositionThis) and
    /// uses the same input handler. Refresh turns on the equip button only for the active
    /// helicopter and the plain one otherwise, so each pair reads as a selected/unselected toggle.
    /// </summary>
    [Space(4)]
    public UIButton btn_heli_1_equip;
    public UIButton btn_heli_2_equip;
    public UIButton btn_heli_3_equip;
	public UIButton btn_heli_4_equip;
    /// <summary>
    /// Purchase shortcuts exist only for helicopter slots 2 to 4. OnCopter1 checks nothing but the
    /// level unlock, so slot 1 has no buy path.
    /// </summary>
    [Space(4)]
    public UIButton btn_heli_2_get_now;
	public UIButton btn_heli_3_get_now;
	public UIButton btn_heli_4_get_now;
    /// <summary>
    /// Weapon slots in the order M60, Minigun, Rocket, TOW.
    /// </summary>
    [Space(4)]
    public UIButton btn_weapon_1;
    public UIButton btn_weapon_2;
    public UIButton btn_weapon_3;
	public UIButton btn_weapon_4;
    /// <summary>
    /// These use the same overlay scheme as the helicopter equip buttons, keyed on
    /// User.ActWeaponType instead.
    /// </summary>
    [Space(4)]
    public UIButton btn_weapon_1_equip;
    public UIButton btn_weapon_2_equip;
    public UIButton btn_weapon_3_equip;
	public UIButton btn_weapon_4_equip;
    /// <summary>
    /// Unlike the helicopters, weapon slot 1 has a get-now button, and Refresh shows it only while
    /// the M60 is still locked.
    /// </summary>
    [Space(4)]
    public UIButton btn_weapon_1_get_now;
    public UIButton btn_weapon_2_get_now;
    public UIButton btn_weapon_3_get_now;
	public UIButton btn_weapon_4_get_now;
    /// <summary>
    /// These show the unlock-level text for each helicopter slot. InitLabels may replace the text
    /// for slots 2 to 4 with an empty string or purchase text, and Refresh hides them once a slot
    /// is usable.
    /// </summary>
    [Space(4)]
    public SpriteText lbl_heli_1_level;
    public SpriteText lbl_heli_2_level;
    public SpriteText lbl_heli_3_level;
	public SpriteText lbl_heli_4_level;
    /// <summary>
    /// Text beside the helicopter get-now buttons. InitLabels fills it only in the free build, when
    /// a slot is level-unlocked but neither bought nor unlocked by video.
    /// </summary>
    [Space(4)]
    public SpriteText lbl_heli_2_getnow;
    public SpriteText lbl_heli_3_getnow;
	public SpriteText lbl_heli_4_getnow;
    /// <summary>
    /// The weapon level texts follow the same rules as the helicopter ones, but each is keyed on
    /// the purchase flag of the helicopter that purchaseSuccess equips together with that weapon.
    /// </summary>
    [Space(4)]
    public SpriteText lbl_weapon_1_level;
    public SpriteText lbl_weapon_2_level;
    public SpriteText lbl_weapon_3_level;
	public SpriteText lbl_weapon_4_level;
    [Space(4)]
    public SpriteText lbl_weapon_2_getnow;
    public SpriteText lbl_weapon_3_getnow;
	public SpriteText lbl_weapon_4_getnow;
    /// <summary>
    /// Stat panels that PositionThis anchors to the lower left and lower right corners.
    /// </summary>
    [Space(4)]
    public GameObject WeaponsInfoHolder;
    public GameObject HelicoptersInfoHolder;
    /// <summary>
    /// Refresh fills these as fractions of fixed maxima: slots over 12, handling over 3, health
    /// over 4.
    /// </summary>
    [Space(4)]
    public UIProgressBar pb_copter_slots;
    public UIProgressBar pb_copter_handling;
    public UIProgressBar pb_copter_health;
    /// <summary>
    /// Fire rate is divided by 3, damage by 300 and accuracy by 3. All three bars are zero when no
    /// weapon is equipped.
    /// </summary>
    [Space(4)]
    public UIProgressBar pb_weapon_firerate;
    public UIProgressBar pb_weapon_damage;
    public UIProgressBar pb_weapon_accuracy;
    /// <summary>
    /// Written once in InitLabels from the current mission; Refresh never touches them.
    /// </summary>
    [Space(4)]
    public SpriteText lbl_mission_name;
    public SpriteText lbl_mission_desc;

    #region Base methods

    /// <summary>
    /// Sets the screen up each time it opens. The steps are ordered so that any level-up auto-equip
    /// happens before the first Refresh. The purchase subscriptions added near the end are removed
    /// only in OnPlay or OnBack.
    /// </summary>
    public void Init()
    {
		// Publishes this instance on the popup layer so code outside this class can reach the open
		// screen.
		CGame.popupLayer.StartGameGUI = this;
        InitLabels();
        InitButtons();
        PositionThis();

        // Looks up items whose unlock level equals User.ActLevel - 1; with ActLevel 5, for
        // example, that means whatever unlocks at level 4. Each found item that the User reports
        // as unlocked gets an unlock popup with a localized title.
        if (User.IsJustLevelUp)
        {
            HelicopterInfo heliinfo = HelicopterInfo.GetHelicopterInfoByUnlockLevel(User.ActLevel-1);
            if (heliinfo != null && User.IsHelicopterUnlocked(heliinfo.Type))
            {
                CGame.popupLayer.ShowUnlockPopupGUI(Localization.Localize("UNLOCKPOPUP_heli_title"), heliinfo, null);
            	// For the Scout only the popup is shown. Any other helicopter is also made active
            	// in both User and GameManager, but only when the User records it as bought or
            	// unlocked by video.
            	if (heliinfo.Type != HelicopterInfo.eType.Scout)
				{
					if (User.BoughtHelicopter(heliinfo.Type) || User.UnlockedHelicopterForVideo(heliinfo.Type))
					{
						User.ActHelicopterType = heliinfo.Type;
						CGame.gameManager.ChangeHelicopter(heliinfo.Type);
					}
				}
            }
            
            WeaponInfo weaponinfo = WeaponInfo.GetWeaponInfoByUnlockLevel(User.ActLevel - 1);
            if (weaponinfo != null && User.IsWeaponUnlocked(weaponinfo.Type))
            {
                CGame.popupLayer.ShowUnlockPopupGUI(Localization.Localize("UNLOCKPOPUP_weapon_title"), null, weaponinfo);
            	// Weapons are auto-equipped based on the money-related bought/unlocked flags, and
            	// no weapon type is excluded the way the Scout is above.
            	if (User.BoughtWeaponForMoney(weaponinfo.Type) || User.UnlockedWeaponForMoney(weaponinfo.Type))
				{
					User.ActWeaponType = weaponinfo.Type;
					CGame.gameManager.ChangeWeapon(weaponinfo.Type);
				}
            }

            // Clearing the flag and saving right away keeps the unlock popups and auto-equip from
            // repeating the next time Init runs.
            User.IsJustLevelUp = false;
            User.Save();
        }

        // Every interactive button goes into one list, and the list is passed to the base-class
        // InitOkButtons call together with OnBack.
        List<UIButton> buttons = new List<UIButton>();
        buttons.Add(btn_play);
        buttons.Add(btn_heli_1);
        buttons.Add(btn_heli_1_equip);
        buttons.Add(btn_heli_2);
        buttons.Add(btn_heli_2_equip);
        buttons.Add(btn_heli_2_get_now);
        buttons.Add(btn_heli_3);
        buttons.Add(btn_heli_3_equip);
        buttons.Add(btn_heli_3_get_now);
        buttons.Add(btn_heli_4);
        buttons.Add(btn_heli_4_equip);
        buttons.Add(btn_heli_4_get_now);
        buttons.Add(btn_back);
        buttons.Add(btn_weapon_1);
        buttons.Add(btn_weapon_1_equip);
        buttons.Add(btn_weapon_2);
        buttons.Add(btn_weapon_2_equip);
        buttons.Add(btn_weapon_2_get_now);
        buttons.Add(btn_weapon_3);
        buttons.Add(btn_weapon_3_equip);
        buttons.Add(btn_weapon_3_get_now);
        buttons.Add(btn_weapon_4);
        buttons.Add(btn_weapon_4_equip);
        buttons.Add(btn_weapon_4_get_now);
        // The list order mirrors the layout: play first, then each helicopter slot's plain, equip
        // and get-now buttons, then back, then the weapon slots. btn_weapon_1_get_now is not in
        // the list.
        InitOkButtons(buttons, OnBack);

		// The control hint appears once, on mission level 2. The flag is saved before the popup
		// opens, so the hint stays shown-once even if the session ends while it is up.
		if (CGame.gameManager.mission.Level == 2 && !User.ControlHintShowed)
		{
			User.ControlHintShowed = true;
			User.Save();
			CGame.popupLayer.ShowControlHintGUI();
		}
        // Runs after the level-up block so that a helicopter or weapon equipped there already
        // shows as active.
        Refresh();

		// Each Init attaches one more copy of the three handlers. Leaving through OnPlay or OnBack
		// detaches them, which keeps one set attached per open screen.
		if (PluginManager.iap != null)
		{
			PluginManager.iap.OnPurchaseSuccess += purchaseSuccess;
			PluginManager.iap.OnPurchaseFailed += purchaseFailed;
			PluginManager.iap.OnPurchaseCancelled += purchaseCancel;
		}

		// For non-premium users, a fullscreen ad from the named network is cached whenever none is
		// ready yet. Premium users skip this step.
		if (!User.IsPremium() && !PluginManager.ads.IsFullscreenAdAvailable(eAdNetwork.AdMob)) 
		{
			PluginManager.ads.CacheFullscreenAd(eAdNetwork.AdMob);
		}
		// Reset on every opening of this screen.
		AdvertManager.WatchedAdInThisSession = false;
    }

    /// <summary>
    /// Applies border styling and localized text. The text for slots 2 to 4 comes from ordered
    /// if/else chains, where the first matching condition wins, so reordering branches changes
    /// which text a given User state gets.
    /// </summary>
    void InitLabels()
    {
		// Titles and mission labels get black borders. Slot level and get-now labels get a size-1
		// pale green border.
		lbl_back.borderColor = Color.black;
		lbl_copter_handling_title.borderColor = Color.black;
		lbl_copter_health_title.borderColor = Color.black;
		lbl_copter_name.borderColor = Color.black;
		lbl_copter_slots_title.borderColor = Color.black;
		lbl_heli_1_level.borderSize = 1;
		lbl_heli_2_level.borderSize = 1;
		lbl_heli_3_level.borderSize = 1;
		lbl_heli_4_level.borderSize = 1;
		lbl_heli_3_getnow.borderSize = 1;
		lbl_heli_4_getnow.borderSize = 1;
		lbl_heli_1_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_heli_2_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_heli_3_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_heli_4_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_heli_3_getnow.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_heli_2_getnow.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_heli_4_getnow.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_mission_desc.borderColor = Color.black;
		lbl_mission_name.borderColor = Color.black;
		lbl_weapon_1_level.borderSize = 1;
		lbl_weapon_2_level.borderSize = 1;
		lbl_weapon_3_level.borderSize = 1;
		lbl_weapon_4_level.borderSize = 1;
		lbl_weapon_3_getnow.borderSize = 1;
		lbl_weapon_4_getnow.borderSize = 1;
		lbl_weapon_1_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_2_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_3_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_4_level.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_4_getnow.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_3_getnow.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_2_getnow.borderColor = new Color(0.7f, 1f, 0.7f);
		lbl_weapon_accuracy_title.borderColor = Color.black;
		lbl_weapon_damage_title.borderColor = Color.black;
		lbl_weapon_firerate_title.borderColor = Color.black;
		lbl_weapon_name.borderColor = Color.black;
        // Fixed UI strings are resolved through Localization, so they follow the current language
        // each time the screen opens.
        lbl_back.SetText(Localization.Localize("BUTTON_back"));
        lbl_copter_slots_title.SetText(Localization.Localize("STARTGAME_heli_title_1"));
        lbl_copter_handling_title.SetText(Localization.Localize("STARTGAME_heli_title_2"));
        lbl_copter_health_title.SetText(Localization.Localize("STARTGAME_heli_title_3"));
        lbl_weapon_firerate_title.SetText(Localization.Localize("STARTGAME_weapon_title_1"));
        lbl_weapon_damage_title.SetText(Localization.Localize("STARTGAME_weapon_title_2"));
        lbl_weapon_accuracy_title.SetText(Localization.Localize("STARTGAME_weapon_title_3"));
        // The STARTGAME_mission_level text is a format string that receives the item's UnlockLevel
        // as its argument. Slots 2 to 4 may be overwritten by the chains below.
        lbl_heli_1_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Scout).UnlockLevel));
        lbl_heli_2_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Huey).UnlockLevel));
        lbl_heli_3_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Chinook).UnlockLevel));
        lbl_heli_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.TheCrane).UnlockLevel));
        // Huey chain, traced: in the free build with the Huey IAP or video, both texts are empty
        // whether or not the level unlock happened. In the paid build the level text shows while
        // locked and nothing shows once unlocked. In the free build, level-unlocked with neither
        // IAP nor video, it shows get-now plus remove-ads. In the free build, locked with neither,
        // the final else shows the level text.
        if (!User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Huey))
        {
            lbl_heli_2_level.SetText("");
            lbl_heli_2_getnow.SetText("");
        }
		else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Huey))
		{
			lbl_heli_2_level.SetText("");
			lbl_heli_2_getnow.SetText("");
		}
        else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && !CGame.IsFree)
        {
            lbl_heli_2_level.SetText("");
            lbl_heli_2_getnow.SetText("");
        }
        else if (!CGame.IsFree)
        {
            lbl_heli_2_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Huey).UnlockLevel));
            lbl_heli_2_getnow.SetText("");
        }
        else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && User.hasVideo_Huey && !User.HasIAP_Huey)
        {
            lbl_heli_2_level.SetText("");
            lbl_heli_2_getnow.SetText("");
        }
        else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && !User.HasIAP_Huey)
        {
            // The getnow label carries the call to action, and the level label is reused for the
            // remove-ads line instead of a level number.
            lbl_heli_2_getnow.SetText(Localization.Localize("STARTGAME_getnow"));
            lbl_heli_2_level.SetText(Localization.Localize("STARTGAME_remove_ads"));
        }
        else
        {
            lbl_heli_2_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Huey).UnlockLevel));
            lbl_heli_2_getnow.SetText("");
		}
		// The Chinook chain has the same order and outcomes as the Huey chain, keyed on the
		// Chinook IAP and video flags.
		if (!User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Chinook)) 
		{
			lbl_heli_3_level.SetText ("");
			lbl_heli_3_getnow.SetText ("");
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && (User.HasIAP_Chinook||User.hasVideo_Chinook)) 
		{
			lbl_heli_3_level.SetText ("");
			lbl_heli_3_getnow.SetText ("");
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && !CGame.IsFree) 
		{
			lbl_heli_3_level.SetText ("");
			lbl_heli_3_getnow.SetText ("");
		} 
		else if (!CGame.IsFree) 
		{
			lbl_heli_3_level.SetText (string.Format (Localization.Localize ("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo (HelicopterInfo.eType.Chinook).UnlockLevel));
			lbl_heli_3_getnow.SetText ("");
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && User.hasVideo_Chinook && !User.HasIAP_Chinook) 
		{
			lbl_heli_3_level.SetText ("");
			lbl_heli_3_getnow.SetText ("");
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && !User.HasIAP_Chinook) 
		{
			lbl_heli_3_getnow.SetText (Localization.Localize ("STARTGAME_getnow"));
			lbl_heli_3_level.SetText (Localization.Localize ("STARTGAME_remove_ads"));
		} 
		else 
		{
			lbl_heli_3_level.SetText (string.Format (Localization.Localize ("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo (HelicopterInfo.eType.Chinook).UnlockLevel));
			lbl_heli_3_getnow.SetText ("");
		} 

		// The TheCrane chain has no video flag. In the paid build it shows the level text while
		// locked and nothing once unlocked. In the free build, unlocked without the TheCrane IAP,
		// it shows only the get-now text. Every other free-build case, including having the
		// TheCrane IAP, falls to the final else with the level text.
		if (!User.IsHelicopterUnlocked(HelicopterInfo.eType.TheCrane) && !CGame.IsFree)
		{
			lbl_heli_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.TheCrane).UnlockLevel));
			lbl_heli_4_getnow.SetText("");
		}
		else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.TheCrane) && !CGame.IsFree) 
		{
			lbl_heli_4_level.SetText ("");
			lbl_heli_4_getnow.SetText ("");
		}
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.TheCrane) && CGame.IsFree && !User.HasIAP_TheCrane) 
		{
			lbl_heli_4_getnow.SetText (Localization.Localize ("STARTGAME_getnow"));
			lbl_heli_4_level.SetText ("");
		}
		else if (!CGame.IsFree)
		{
			lbl_heli_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.TheCrane).UnlockLevel));
			lbl_heli_4_getnow.SetText("");
		}
        else
        {
            lbl_heli_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.TheCrane).UnlockLevel));
            lbl_heli_4_getnow.SetText("");
        }

        // Sets the default level text for all four weapon slots. Slots 2 to 4 are then overwritten
        // by chains that mirror the helicopter ones.
        lbl_weapon_1_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.M60).UnlockLevel));
        lbl_weapon_2_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Minigun).UnlockLevel));
        lbl_weapon_3_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Rocket).UnlockLevel));
        lbl_weapon_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.TOW).UnlockLevel));

		// The Minigun chain is keyed on HasIAP_Huey and hasVideo_Minigun, since the Huey purchase
		// also equips the Minigun in purchaseSuccess.
		if (!User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Minigun))
        {
            lbl_weapon_2_level.SetText("");
            lbl_weapon_2_getnow.SetText("");
        }
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Minigun))
		{
			lbl_weapon_2_level.SetText("");
			lbl_weapon_2_getnow.SetText("");
		}
        else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && !CGame.IsFree)
        {
            lbl_weapon_2_level.SetText("");
            lbl_weapon_2_getnow.SetText("");
        }
        else if (!CGame.IsFree)
        {
            lbl_weapon_2_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Minigun).UnlockLevel));
            lbl_weapon_2_getnow.SetText("");
        }
        else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && User.hasVideo_Minigun && !User.HasIAP_Huey)
        {
            lbl_weapon_2_level.SetText("");
            lbl_weapon_2_getnow.SetText("");
        }
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && !User.HasIAP_Huey)
		{
			lbl_weapon_2_getnow.SetText(Localization.Localize("STARTGAME_getnow"));
			lbl_weapon_2_level.SetText(Localization.Localize("STARTGAME_remove_ads"));
		}
        else
        {
            lbl_weapon_2_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Minigun).UnlockLevel));
            lbl_weapon_2_getnow.SetText("");
		}
		// The Rocket chain uses HasIAP_Chinook with hasVideo_Rocket, matching the pair that
		// purchaseSuccess equips for the Chinook product.
		if (!User.IsWeaponUnlocked(WeaponInfo.eType.Rocket) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Rocket))
		{
			lbl_weapon_3_level.SetText("");
			lbl_weapon_3_getnow.SetText("");
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.Rocket) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Rocket))
		{
			lbl_weapon_3_level.SetText("");
			lbl_weapon_3_getnow.SetText("");
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.Rocket) && !CGame.IsFree)
		{
			lbl_weapon_3_level.SetText("");
			lbl_weapon_3_getnow.SetText("");
		}
		else if (!CGame.IsFree)
		{
			lbl_weapon_3_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Rocket).UnlockLevel));
			lbl_weapon_3_getnow.SetText("");
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.Rocket) && CGame.IsFree && User.hasVideo_Rocket && !User.HasIAP_Chinook)
		{
			lbl_weapon_3_level.SetText("");
			lbl_weapon_3_getnow.SetText("");
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.Rocket) && CGame.IsFree  && !User.HasIAP_Chinook)
		{
			lbl_weapon_3_getnow.SetText(Localization.Localize("STARTGAME_getnow"));
			lbl_weapon_3_level.SetText(Localization.Localize("STARTGAME_remove_ads"));
		}
		else
		{
			lbl_weapon_3_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Rocket).UnlockLevel));
			lbl_weapon_3_getnow.SetText("");
		}

		// The TOW chain mirrors the TheCrane chain and is keyed on HasIAP_TheCrane, with no video
		// flag.
		if (!User.IsWeaponUnlocked(WeaponInfo.eType.TOW) && !CGame.IsFree)
		{
			lbl_weapon_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.TOW).UnlockLevel));
			lbl_weapon_4_getnow.SetText("");
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.TOW) && !CGame.IsFree)
		{
			lbl_weapon_4_level.SetText("");
			lbl_weapon_4_getnow.SetText("");
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.TOW) && CGame.IsFree && !User.HasIAP_TheCrane)
		{
			lbl_weapon_4_getnow.SetText(Localization.Localize("STARTGAME_getnow"));
			lbl_weapon_4_level.SetText("");
		}
		else if (!CGame.IsFree)
		{
			lbl_weapon_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.TOW).UnlockLevel));
			lbl_weapon_4_getnow.SetText("");
		}
		else
		{
			lbl_weapon_4_level.SetText(string.Format(Localization.Localize("STARTGAME_mission_level"), WeaponInfo.GetWeaponInfo(WeaponInfo.eType.TOW).UnlockLevel));
			lbl_weapon_4_getnow.SetText("");
		}

        // For example, mission level 3 named "Harbor" displays as "3. HARBOR". The description is
        // upper-cased the same way.
        lbl_mission_name.SetText(CGame.gameManager.mission.Level + ". " + CGame.gameManager.mission.Name.ToUpper());
        lbl_mission_desc.SetText(CGame.gameManager.mission.Desc.ToUpper());
    }

    /// <summary>
    /// A slot's plain and equip buttons share one handler, so tapping either one selects the slot.
    /// Get-now buttons open buy popups. The slot 4 get-now buttons go through OnCopter42 and
    /// OnWeapon42, which also play the tap sound that the slot 2 and 3 get-now handlers skip.
    /// </summary>
    void InitButtons()
    {
        btn_play.SetInputDelegate(OnBtn_Play_Input);
        btn_back.SetInputDelegate(OnBtn_Back_Input);
        btn_heli_1.SetInputDelegate(OnBtn_Copter1_Input);
        btn_heli_2.SetInputDelegate(OnBtn_Copter2_Input);
        btn_heli_3.SetInputDelegate(OnBtn_Copter3_Input);
        btn_heli_4.SetInputDelegate(OnBtn_Copter4_Input);
        btn_heli_1_equip.SetInputDelegate(OnBtn_Copter1_Input);
        btn_heli_2_equip.SetInputDelegate(OnBtn_Copter2_Input);
        btn_heli_3_equip.SetInputDelegate(OnBtn_Copter3_Input);
        btn_heli_4_equip.SetInputDelegate(OnBtn_Copter4_Input);
        btn_heli_2_get_now.SetInputDelegate(OnBtn_Huey_Input);
		btn_heli_3_get_now.SetInputDelegate(OnBtn_Chinook_Input2);
        btn_heli_4_get_now.SetInputDelegate(OnBtn_TheCrane_Input2);
        btn_weapon_1.SetInputDelegate(OnBtn_Weapon1_Input);
        btn_weapon_2.SetInputDelegate(OnBtn_Weapon2_Input);
        btn_weapon_3.SetInputDelegate(OnBtn_Weapon3_Input);
        btn_weapon_4.SetInputDelegate(OnBtn_Weapon4_Input);
        btn_weapon_1_equip.SetInputDelegate(OnBtn_Weapon1_Input);
        btn_weapon_2_equip.SetInputDelegate(OnBtn_Weapon2_Input);
        btn_weapon_3_equip.SetInputDelegate(OnBtn_Weapon3_Input);
        btn_weapon_4_equip.SetInputDelegate(OnBtn_Weapon4_Input);
        btn_weapon_1_get_now.SetInputDelegate(OnBtn_M60_Input);
        btn_weapon_2_get_now.SetInputDelegate(OnBtn_Minigun_Input);
        btn_weapon_3_get_now.SetInputDelegate(OnBtn_Rocket_Input2);
		btn_weapon_4_get_now.SetInputDelegate(OnBtn_TOW_Input2);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Re-derives names, stat bars and every slot's widgets from current User and GameManager
    /// state. It only assigns values, so calling it repeatedly is harmless, and the selection
    /// handlers, purchase callbacks and RefreshAfterBuy all depend on that.
    /// </summary>
    public void Refresh()
    {
        // The helicopter is read without a null check, so GameManager must already hold one before
        // Refresh runs.
        lbl_copter_name.SetText(CGame.gameManager.helicopter.Info.Name.ToUpper());

        // A missing weapon shows the select-weapon prompt and empty bars instead of stats.
        if (CGame.gameManager.weapon != null)
        {
            lbl_weapon_name.SetText(CGame.gameManager.weapon.Info.Name.ToUpper());
            // For example, FireRate 1.5 fills half the bar (1.5 / 3 = 0.5), and Damage 150 also
            // gives 0.5 (150 / 300).
            pb_weapon_firerate.Value = CGame.gameManager.weapon.Info.FireRate / 3f;
            pb_weapon_damage.Value = CGame.gameManager.weapon.Info.Damage / 300f;
            pb_weapon_accuracy.Value = CGame.gameManager.weapon.Info.Accuracy / 3f;
        }
        else
        {
            lbl_weapon_name.SetText(Localization.Localize("STARTGAME_select_weapon"));
            pb_weapon_firerate.Value = 0f;
            pb_weapon_damage.Value = 0f;
            pb_weapon_accuracy.Value = 0f;
        }
        // For example, a helicopter with 6 slots fills half the slots bar (6 / 12), and health 2
        // fills half the health bar (2 / 4).
        pb_copter_handling.Value = CGame.gameManager.helicopter.Info.Handling /3f;
        pb_copter_slots.Value = CGame.gameManager.helicopter.Info.Slots /12f;
        pb_copter_health.Value = CGame.gameManager.helicopter.Info.Health / 4f;

        // The M60 get-now button depends on the level lock alone.
        if (!User.IsWeaponUnlocked(WeaponInfo.eType.M60))
            btn_weapon_1_get_now.gameObject.SetActive(true);
        else
            btn_weapon_1_get_now.gameObject.SetActive(false);

        // The Huey slot becomes selectable, with its level and get-now widgets hidden, when it is
        // owned in the free build (IAP or video, even before the level unlock) or unlocked in the
        // paid build. The plain/equip pair then follows ActHelicopterType.
        if (!User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Huey))
        {
            lbl_heli_2_level.gameObject.SetActive(false);
			btn_heli_2.gameObject.SetActive (User.ActHelicopterType != HelicopterInfo.eType.Huey);
			btn_heli_2_equip.gameObject.SetActive (User.ActHelicopterType == HelicopterInfo.eType.Huey);
			btn_heli_2.SetControlState (UIButton.CONTROL_STATE.NORMAL);
            btn_heli_2_get_now.gameObject.SetActive(false);
            lbl_heli_2_getnow.gameObject.SetActive(false);
        }
		else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Huey))
		{
			lbl_heli_2_level.gameObject.SetActive(false);
			btn_heli_2.gameObject.SetActive (User.ActHelicopterType != HelicopterInfo.eType.Huey);
			btn_heli_2_equip.gameObject.SetActive (User.ActHelicopterType == HelicopterInfo.eType.Huey);
			btn_heli_2.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			btn_heli_2_get_now.gameObject.SetActive(false);
			lbl_heli_2_getnow.gameObject.SetActive(false);
		}
        else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && !CGame.IsFree)
        {
            lbl_heli_2_level.gameObject.SetActive(false);
			btn_heli_2.gameObject.SetActive (User.ActHelicopterType != HelicopterInfo.eType.Huey);
			btn_heli_2_equip.gameObject.SetActive (User.ActHelicopterType == HelicopterInfo.eType.Huey);
			btn_heli_2.SetControlState (UIButton.CONTROL_STATE.NORMAL);
            btn_heli_2_get_now.gameObject.SetActive(false);
            lbl_heli_2_getnow.gameObject.SetActive(false);
        }
        else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Huey) && CGame.IsFree && !User.HasIAP_Huey && !User.hasVideo_Huey)
        {
            // Free build, level-unlocked, but neither bought nor video-unlocked: the button is
            // enabled yet the get-now offer stays visible, and a tap reaches OnCopter2, which
            // opens the buy popup instead of equipping.
            lbl_heli_2_level.gameObject.SetActive(false);
            btn_heli_2.gameObject.SetActive(true);
            btn_heli_2_equip.gameObject.SetActive(false);
            btn_heli_2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            btn_heli_2_get_now.gameObject.SetActive(true);
            lbl_heli_2_getnow.gameObject.SetActive(true);
        }
        else
        {
            // Any remaining state, such as a locked Huey in the paid build or an unowned locked
            // Huey in the free build, shows a disabled button with its level text and get-now
            // offer.
            lbl_heli_2_level.gameObject.SetActive(true);
            btn_heli_2.gameObject.SetActive(true);
            btn_heli_2_equip.gameObject.SetActive(false);
            btn_heli_2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            btn_heli_2_get_now.gameObject.SetActive(true);
            lbl_heli_2_getnow.gameObject.SetActive(true);
		}

		// The Chinook slot goes through the same five states as the Huey slot, using the Chinook
		// IAP and video flags.
		if (!User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Chinook)) 
		{
			lbl_heli_3_level.gameObject.SetActive (false);
			btn_heli_3.gameObject.SetActive (User.ActHelicopterType != HelicopterInfo.eType.Chinook);
			btn_heli_3_equip.gameObject.SetActive (User.ActHelicopterType == HelicopterInfo.eType.Chinook);
			btn_heli_3.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			btn_heli_3_get_now.gameObject.SetActive (false);
			lbl_heli_3_getnow.gameObject.SetActive (false);
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Chinook)) {
			lbl_heli_3_level.gameObject.SetActive (false);
			btn_heli_3.gameObject.SetActive (User.ActHelicopterType != HelicopterInfo.eType.Chinook);
			btn_heli_3_equip.gameObject.SetActive (User.ActHelicopterType == HelicopterInfo.eType.Chinook);
			btn_heli_3.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			btn_heli_3_get_now.gameObject.SetActive (false);
			lbl_heli_3_getnow.gameObject.SetActive (false);
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && !CGame.IsFree) 
		{
			lbl_heli_3_level.gameObject.SetActive (false);
			btn_heli_3.gameObject.SetActive (User.ActHelicopterType != HelicopterInfo.eType.Chinook);
			btn_heli_3_equip.gameObject.SetActive (User.ActHelicopterType == HelicopterInfo.eType.Chinook);
			btn_heli_3.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			btn_heli_3_get_now.gameObject.SetActive (false);
			lbl_heli_3_getnow.gameObject.SetActive (false);
		} 
		else if (User.IsHelicopterUnlocked (HelicopterInfo.eType.Chinook) && CGame.IsFree && !User.HasIAP_Chinook && !User.hasVideo_Chinook) 
		{
			lbl_heli_3_level.gameObject.SetActive (false);
			btn_heli_3.gameObject.SetActive (true);
			btn_heli_3_equip.gameObject.SetActive (false);
			btn_heli_3.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			btn_heli_3_get_now.gameObject.SetActive (true);
			lbl_heli_3_getnow.gameObject.SetActive (true);
		} 
		else 
		{
			lbl_heli_3_level.gameObject.SetActive (true);
			btn_heli_3.gameObject.SetActive (true);
			btn_heli_3_equip.gameObject.SetActive (false);
			btn_heli_3.SetControlState (UIButton.CONTROL_STATE.DISABLED);
			btn_heli_3_get_now.gameObject.SetActive (true);
			lbl_heli_3_getnow.gameObject.SetActive (true);
		}
		// Paid build, TheCrane locked and no Chinook IAP: the button stays enabled with level text
		// and get-now visible. A tap goes through OnCopter4, which equips only with
		// HasIAP_TheCrane and otherwise opens the buy popup.
		if (!User.IsHelicopterUnlocked(HelicopterInfo.eType.TheCrane) && !CGame.IsFree && !User.HasIAP_Chinook)
		{
			lbl_heli_4_level.gameObject.SetActive(true);
			btn_heli_4.gameObject.SetActive(User.ActHelicopterType != HelicopterInfo.eType.TheCrane);
			btn_heli_4_equip.gameObject.SetActive(User.ActHelicopterType == HelicopterInfo.eType.TheCrane);
			btn_heli_4.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_heli_4_get_now.gameObject.SetActive(true);
			lbl_heli_4_getnow.gameObject.SetActive(true);
		}
		else if (User.IsHelicopterUnlocked(HelicopterInfo.eType.TheCrane) && (!CGame.IsFree || User.HasIAP_TheCrane))
		{
			// Unlocked, and either the paid build or the TheCrane IAP: selectable, with all
			// purchase widgets hidden.
			lbl_heli_4_level.gameObject.SetActive(false);
			btn_heli_4.gameObject.SetActive(User.ActHelicopterType != HelicopterInfo.eType.TheCrane);
			btn_heli_4_equip.gameObject.SetActive(User.ActHelicopterType == HelicopterInfo.eType.TheCrane);
			btn_heli_4.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_heli_4_get_now.gameObject.SetActive(false);
			lbl_heli_4_getnow.gameObject.SetActive(false);
		}
		else
		{
			// Everything else lands here, including any free-build state that is not both unlocked
			// and bought: a disabled button with level text and get-now.
			lbl_heli_4_level.gameObject.SetActive(true);
			btn_heli_4.gameObject.SetActive(true);
			btn_heli_4_equip.gameObject.SetActive(false);
			btn_heli_4.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			btn_heli_4_get_now.gameObject.SetActive(true);
			lbl_heli_4_getnow.gameObject.SetActive(true);
		}

		// The Minigun slot is keyed on HasIAP_Huey and hasVideo_Minigun. The paid-and-unlocked
		// case is checked second here, but it produces the same widget state as the other owned
		// cases.
		if (!User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Minigun))
        {
            lbl_weapon_2_level.gameObject.SetActive(false);
            btn_weapon_2.gameObject.SetActive(User.ActWeaponType != WeaponInfo.eType.Minigun);
            btn_weapon_2_equip.gameObject.SetActive(User.ActWeaponType == WeaponInfo.eType.Minigun);
            btn_weapon_2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            btn_weapon_2_get_now.gameObject.SetActive(false);
            lbl_weapon_2_getnow.gameObject.SetActive(false);
        }
        else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && !CGame.IsFree)
        {
            lbl_weapon_2_level.gameObject.SetActive(false);
            btn_weapon_2.gameObject.SetActive(User.ActWeaponType != WeaponInfo.eType.Minigun);
            btn_weapon_2_equip.gameObject.SetActive(User.ActWeaponType == WeaponInfo.eType.Minigun);
            btn_weapon_2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            btn_weapon_2_get_now.gameObject.SetActive(false);
            lbl_weapon_2_getnow.gameObject.SetActive(false);
        }
        else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && (User.HasIAP_Huey || User.hasVideo_Minigun))
        {
            lbl_weapon_2_level.gameObject.SetActive(false);
            btn_weapon_2.gameObject.SetActive(User.ActWeaponType != WeaponInfo.eType.Minigun);
            btn_weapon_2_equip.gameObject.SetActive(User.ActWeaponType == WeaponInfo.eType.Minigun);
            btn_weapon_2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            btn_weapon_2_get_now.gameObject.SetActive(false);
            lbl_weapon_2_getnow.gameObject.SetActive(false);
        }
        else if (User.IsWeaponUnlocked(WeaponInfo.eType.Minigun) && CGame.IsFree && !User.HasIAP_Huey && !User.hasVideo_Minigun)
        {
            lbl_weapon_2_level.gameObject.SetActive(false);
            btn_weapon_2.gameObject.SetActive(true);
            btn_weapon_2_equip.gameObject.SetActive(false);
            btn_weapon_2.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            btn_weapon_2_get_now.gameObject.SetActive(true);
            lbl_weapon_2_getnow.gameObject.SetActive(true);
        }
        else
        {
            lbl_weapon_2_level.gameObject.SetActive(true);
            btn_weapon_2.gameObject.SetActive(true);
            btn_weapon_2_equip.gameObject.SetActive(false);
            btn_weapon_2.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            btn_weapon_2_get_now.gameObject.SetActive(true);
            lbl_weapon_2_getnow.gameObject.SetActive(true);
		}
		// The Rocket slot follows the same pattern, keyed on HasIAP_Chinook and hasVideo_Rocket.
		if (!User.IsWeaponUnlocked(WeaponInfo.eType.Rocket) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Rocket)) 
		{
			lbl_weapon_3_level.gameObject.SetActive (false);
			btn_weapon_3.gameObject.SetActive (User.ActWeaponType != WeaponInfo.eType.Rocket);
			btn_weapon_3_equip.gameObject.SetActive (User.ActWeaponType == WeaponInfo.eType.Rocket);
			btn_weapon_3.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_weapon_3_get_now.gameObject.SetActive (false);
			lbl_weapon_3_getnow.gameObject.SetActive (false);
		} 
		else if (User.IsWeaponUnlocked (WeaponInfo.eType.Rocket) && !CGame.IsFree) 
		{
			lbl_weapon_3_level.gameObject.SetActive (false);
			btn_weapon_3.gameObject.SetActive (User.ActWeaponType != WeaponInfo.eType.Rocket);
			btn_weapon_3_equip.gameObject.SetActive (User.ActWeaponType == WeaponInfo.eType.Rocket);
			btn_weapon_3.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_weapon_3_get_now.gameObject.SetActive (false);
			lbl_weapon_3_getnow.gameObject.SetActive (false);
		} 
		else if (User.IsWeaponUnlocked (WeaponInfo.eType.Rocket) && CGame.IsFree && (User.HasIAP_Chinook || User.hasVideo_Rocket)) 
		{
			lbl_weapon_3_level.gameObject.SetActive (false);
			btn_weapon_3.gameObject.SetActive (User.ActWeaponType != WeaponInfo.eType.Rocket);
			btn_weapon_3_equip.gameObject.SetActive (User.ActWeaponType == WeaponInfo.eType.Rocket);
			btn_weapon_3.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_weapon_3_get_now.gameObject.SetActive (false);
			lbl_weapon_3_getnow.gameObject.SetActive (false);
		} 
		else if (User.IsWeaponUnlocked (WeaponInfo.eType.Rocket) && CGame.IsFree && !User.HasIAP_Chinook  && !User.hasVideo_Rocket) 
		{
			lbl_weapon_3_level.gameObject.SetActive (false);
			btn_weapon_3.gameObject.SetActive (true);
			btn_weapon_3_equip.gameObject.SetActive (false);
			btn_weapon_3.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_weapon_3_get_now.gameObject.SetActive (true);
			lbl_weapon_3_getnow.gameObject.SetActive (true);
		} 
		else 
		{
			lbl_weapon_3_level.gameObject.SetActive (true);
			btn_weapon_3.gameObject.SetActive (true);
			btn_weapon_3_equip.gameObject.SetActive (false);
			btn_weapon_3.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			btn_weapon_3_get_now.gameObject.SetActive (true);
			lbl_weapon_3_getnow.gameObject.SetActive (true);
		}

		// Free build, TOW locked, no TheCrane IAP: the button is enabled and the level text and
		// get-now button are visible, but the get-now label is hidden. A tap reaches OnWeapon4,
		// which opens the buy popup.
		if (!User.IsWeaponUnlocked(WeaponInfo.eType.TOW) && CGame.IsFree && !User.HasIAP_TheCrane)
		{
			lbl_weapon_4_level.gameObject.SetActive(true);
			btn_weapon_4.gameObject.SetActive(User.ActWeaponType != WeaponInfo.eType.TOW);
			btn_weapon_4_equip.gameObject.SetActive(User.ActWeaponType == WeaponInfo.eType.TOW);
			btn_weapon_4.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_weapon_4_get_now.gameObject.SetActive(true);
			lbl_weapon_4_getnow.gameObject.SetActive(false);
		}
		else if (User.IsWeaponUnlocked(WeaponInfo.eType.TOW) && (User.HasIAP_TheCrane || !CGame.IsFree))
		{
			// Unlocked with the TheCrane IAP, or unlocked in the paid build: selectable, with the
			// purchase widgets hidden.
			lbl_weapon_4_level.gameObject.SetActive(false);
			btn_weapon_4.gameObject.SetActive(User.ActWeaponType != WeaponInfo.eType.TOW);
			btn_weapon_4_equip.gameObject.SetActive(User.ActWeaponType == WeaponInfo.eType.TOW);
			btn_weapon_4.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			btn_weapon_4_get_now.gameObject.SetActive(false);
			lbl_weapon_4_getnow.gameObject.SetActive(false);
		}
        else
        {
            // Any other state, for example a locked TOW in the paid build, shows a disabled button
            // with level text and get-now.
            lbl_weapon_4_level.gameObject.SetActive(true);
            btn_weapon_4.gameObject.SetActive(true);
			btn_weapon_4_equip.gameObject.SetActive(false);
			btn_weapon_4.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			btn_weapon_4_get_now.gameObject.SetActive(true);
			lbl_weapon_4_getnow.gameObject.SetActive(true);
		}

        // Slot 1 depends only on the level unlock. Its level label disappears once unlocked, and
        // the button stays disabled until then.
        lbl_heli_1_level.gameObject.SetActive(!User.IsHelicopterUnlocked(HelicopterInfo.eType.Scout));
        btn_heli_1.gameObject.SetActive(User.ActHelicopterType != HelicopterInfo.eType.Scout);
        btn_heli_1_equip.gameObject.SetActive(User.ActHelicopterType == HelicopterInfo.eType.Scout);
        btn_heli_1.SetControlState(User.IsHelicopterUnlocked(HelicopterInfo.eType.Scout) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);

        // The M60 is handled the same way, except that its get-now button was set near the top of
        // this method.
        lbl_weapon_1_level.gameObject.SetActive(!User.IsWeaponUnlocked(WeaponInfo.eType.M60));
        btn_weapon_1.gameObject.SetActive(User.ActWeaponType != WeaponInfo.eType.M60);
        btn_weapon_1_equip.gameObject.SetActive(User.ActWeaponType == WeaponInfo.eType.M60);
        btn_weapon_1.SetControlState(User.IsWeaponUnlocked(WeaponInfo.eType.M60) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
    }

    /// <summary>
    /// Lays widgets out around the screen centre, using half the screen size from GfxSettings.
    /// Example for 1280×720: halfW 640 and halfH 360 put the helicopter column at x -560 and the
    /// weapon column at x 560, with rows at y 190, 90, -10 and -110. Play lands at (0, -260), back
    /// at (-570, 290) and the info holders at (∓430, -260). Row heights are fixed and do not scale.
    /// </summary>
    void PositionThis()
    {
        float halfW = GfxSettings.Instance().GetScreenWidth() / 2f;
        float halfH = GfxSettings.Instance().GetScreenHeight() / 2f;
        WeaponsInfoHolder.transform.localPosition = new Vector3(halfW - 210f, -halfH + 100f, -1f);
        HelicoptersInfoHolder.transform.localPosition = new Vector3(-halfW +210f, -halfH+ 100f, -1f);
        btn_play.transform.localPosition = new Vector3(0, -halfH + 100f, -1f);
        btn_back.transform.localPosition = new Vector3(-halfW + 70f, halfH - 70, -1f);
        btn_weapon_1.transform.localPosition = new Vector3(halfW - 80f, 190f, -1f);
        // Each equip button takes exactly the same position as its plain partner, so Refresh can
        // swap between them without any visible movement.
        btn_weapon_1_equip.transform.localPosition = new Vector3(halfW - 80f, 190f, -1f);
        btn_weapon_2.transform.localPosition = new Vector3(halfW - 80f, 90f, -1f);
        btn_weapon_2_equip.transform.localPosition = new Vector3(halfW - 80f, 90f, -1f);
        btn_weapon_3.transform.localPosition = new Vector3(halfW - 80f, -10f, -1f);
        btn_weapon_3_equip.transform.localPosition = new Vector3(halfW - 80f, -10f, -1f);
        btn_weapon_4.transform.localPosition = new Vector3(halfW - 80f, -110f, -1f);
        btn_weapon_4_equip.transform.localPosition = new Vector3(halfW - 80f, -110f, -1f);
        btn_heli_1.transform.localPosition = new Vector3(-halfW + 80f, 190f, -1f);
        btn_heli_1_equip.transform.localPosition = new Vector3(-halfW + 80f, 190f, -1f);
        btn_heli_2.transform.localPosition = new Vector3(-halfW + 80f, 90f, -1f);
        btn_heli_2_equip.transform.localPosition = new Vector3(-halfW + 80f, 90f, -1f);
        btn_heli_3.transform.localPosition = new Vector3(-halfW + 80f, -10f, -1f);
		btn_heli_3_equip.transform.localPosition = new Vector3(-halfW + 80f, -10f, -1f);
		btn_heli_4.transform.localPosition = new Vector3(-halfW + 80f, -110f, -1f);
		btn_heli_4_equip.transform.localPosition = new Vector3(-halfW + 80f, -110f, -1f);
    }
    #endregion

    #region Input methods
    /// <summary>
    /// TAP and RELEASE fall into one case, and the action runs only when the sending button reports
    /// IsReleaseEnabled. Every input handler below follows this pattern.
    /// </summary>
    void OnBtn_Play_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnPlay();
                break;
        }
    }

    /// <summary>
    /// Closes the screen and shows the HUD unless GameManager.disableHUD is set. It then switches
    /// the game state to inprogress before StartGame, and finally detaches the purchase handlers so
    /// callbacks no longer reach a closed screen.
    /// </summary>
    private void OnPlay()
    {
        SoundManager.Instance.PlayGUIStart();
        CGame.menuLayer.CloseStartGameGUI();
        CGame.gameManager.hud.gameObject.SetActive(!GameManager.disableHUD);
        CGame.gameManager.ChangeState(GameManager.eState.inprogress);
        CGame.gameManager.StartGame();
		if (PluginManager.iap != null)
		{
			PluginManager.iap.OnPurchaseSuccess -= purchaseSuccess;
			PluginManager.iap.OnPurchaseFailed -= purchaseFailed;
			PluginManager.iap.OnPurchaseCancelled -= purchaseCancel;
		}
    }

    void OnBtn_Back_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnBack();
                break;
        }
    }

    /// <summary>
    /// Detaches the purchase handlers first, then plays the back sound, closes the screen and
    /// switches the application level back to the menu.
    /// </summary>
    private void OnBack()
    {
        exittimeout = 1f;
		if (PluginManager.iap != null)
		{
			PluginManager.iap.OnPurchaseSuccess -= purchaseSuccess;
			PluginManager.iap.OnPurchaseFailed -= purchaseFailed;
			PluginManager.iap.OnPurchaseCancelled -= purchaseCancel;
		}
        SoundManager.Instance.PlayGUIBack();
        CGame.menuLayer.CloseStartGameGUI();
        CGame.Instance.ChangeApplicationLevel(CGame.eApplicationLevel.menu);
    }

    void OnBtn_Copter1_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnCopter1();
                break;
        }
    }

    /// <summary>
    /// Does nothing while the Scout is level-locked. Otherwise it changes the helicopter in
    /// GameManager, records it as active, saves, and calls Refresh so the equip overlay moves to
    /// slot 1.
    /// </summary>
    private void OnCopter1()
    {
        if (User.IsHelicopterUnlocked(HelicopterInfo.eType.Scout))
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.Scout);
            User.ActHelicopterType = HelicopterInfo.eType.Scout;
            User.Save();
            Refresh();
			Debug.Log ("oncopter1");
        }
    }

    void OnBtn_Copter2_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnCopter2();
                break;
        }
    }

    /// <summary>
    /// Here owning the Huey means having the IAP or the video unlock; the level unlock alone is not
    /// enough, so an unbought, level-unlocked Huey opens the buy popup. The popup receives the
    /// localization key itself rather than the output of Localize.
    /// </summary>
    private void OnCopter2()
    {
		if (User.HasIAP_Huey||User.hasVideo_Huey)
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.Huey);
            User.ActHelicopterType = HelicopterInfo.eType.Huey;
            User.Save();
            Refresh();
        }
		else
		{
			CGame.popupLayer.ShowbuyPopupGUI("HELICOPTER_name_2", HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Huey), null);
		}
		Debug.Log ("oncopter2");
    }

	void OnBtn_Copter3_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				break;
			OnCopter3();
			break;
		}
	}

	/// <summary>
	/// Same flow as OnCopter2, using the Chinook flags and key.
	/// </summary>
	private void OnCopter3()
	{
		if (User.HasIAP_Chinook || User.hasVideo_Chinook)
		{
			SoundManager.Instance.PlayGUITap();
			CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.Chinook);
			User.ActHelicopterType = HelicopterInfo.eType.Chinook;
			User.Save();
			Refresh();
		}
		else
		{
			CGame.popupLayer.ShowbuyPopupGUI("HELICOPTER_name_3", HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Chinook), null);
		}
		Debug.Log ("oncopter3");
	}

    void OnBtn_Weapon1_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnWeapon1();
                break;
        }
    }

    /// <summary>
    /// Mirrors OnCopter1 for the M60. A locked M60 does nothing here; it can only be bought through
    /// its get-now button.
    /// </summary>
    private void OnWeapon1()
    {
        if (User.IsWeaponUnlocked(WeaponInfo.eType.M60))
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeWeapon(WeaponInfo.eType.M60);
            User.ActWeaponType = WeaponInfo.eType.M60;
            User.Save();
            Refresh();
        }
        Debug.Log("OnWeapon1");
    }

    void OnBtn_Weapon2_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnWeapon2();
                break;
        }
    }

    /// <summary>
    /// The Minigun counts as owned with the Huey IAP or the Minigun video flag. Otherwise its buy
    /// popup opens.
    /// </summary>
    private void OnWeapon2()
    {
		if (User.HasIAP_Huey || User.hasVideo_Minigun)
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeWeapon(WeaponInfo.eType.Minigun);
            User.ActWeaponType = WeaponInfo.eType.Minigun;
            User.Save();
            Refresh();
        }
		else
		{
			CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_2", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Minigun));
		}
		Debug.Log("OnWeapon2");
    }

    void OnBtn_Weapon3_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnWeapon3();
                break;
        }
    }

    /// <summary>
    /// The Rocket counts as owned with the Chinook IAP or the Rocket video flag.
    /// </summary>
    private void OnWeapon3()
    {
        if (User.HasIAP_Chinook || User.hasVideo_Rocket)
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeWeapon(WeaponInfo.eType.Rocket);
            User.ActWeaponType = WeaponInfo.eType.Rocket;
            User.Save();
            Refresh();
        }
		else
		{
			CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_3", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Rocket));
		}
		Debug.Log("OnWeapon3");
    }

    /// <summary>
    /// Get-now handlers open the buy popup straight away, with no ownership check and no sound.
    /// </summary>
    void OnBtn_Huey_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                CGame.popupLayer.ShowbuyPopupGUI("HELICOPTER_name_2", HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.Huey), null);
                break;
        }
    }

	void OnBtn_Chinook_Input2(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				break;
			CGame.popupLayer.ShowbuyPopupGUI ("HELICOPTER_name_3", HelicopterInfo.GetHelicopterInfo (HelicopterInfo.eType.Chinook), null);
			break;
		}
	}

    /// <summary>
    /// This is reachable only while the M60 is locked, because Refresh hides its button otherwise.
    /// </summary>
    void OnBtn_M60_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_1", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.M60));
                break;
        }
    }

    void OnBtn_Minigun_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_2", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.Minigun));
                break;
        }
    }

    void OnBtn_Rocket_Input2(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
				CGame.popupLayer.ShowbuyPopupGUI ("WEAPON_name_3", null, WeaponInfo.GetWeaponInfo (WeaponInfo.eType.Rocket));
                break;
        }
    }

    void OnBtn_IAP_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnIAP();
                break;
        }
    }

	void OnBtn_IAP_Input2(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				break;
			OnIAP2();
			break;
		}
	}

    /// <summary>
    /// Only starts the Huey purchase. The result comes back through purchaseSuccess, purchaseFailed
    /// or purchaseCancel, and only while the subscriptions from Init are attached.
    /// </summary>
    public void OnIAP()
    {
		if (PluginManager.iap != null)
		{
			PluginManager.iap.PurchaseProduct(eIAP.Huey);
		}
		else
		{
			Debug.Log("PluginManager.iap null!");
		}
		Debug.Log("OnIAP");
    }

	/// <summary>
	/// Same as OnIAP for the Chinook product, but without a log line when the plugin is missing.
	/// </summary>
	public void OnIAP2()
	{
		if (PluginManager.iap != null)
		{
			PluginManager.iap.PurchaseProduct(eIAP.Chinook);
		}
		Debug.Log("OnIAP2");
	}

	/// <summary>
	/// Same as OnIAP for the TheCrane product.
	/// </summary>
	public void OnIAP3()
	{
		if (PluginManager.iap != null)
		{
			PluginManager.iap.PurchaseProduct(eIAP.TheCrane);
		}
		Debug.Log("OnIAP3");
	}

	/// <summary>
	/// Refreshes at once and starts RefreshAfterBuy for two later refreshes. The immediate Refresh
	/// runs before ActHelicopterType and ActWeaponType change below, so the delayed refreshes are
	/// the ones that show the new pair as equipped.
	/// </summary>
	public void purchaseSuccess(eIAP p) 
	{
		Debug.Log ("purchase successful" + p.ToString());
		Refresh ();
		StopCoroutine (RefreshAfterBuy ());
		StartCoroutine (RefreshAfterBuy ());

		// Each product equips a helicopter and weapon pair and reports one social event with a
		// count of 1. Huey comes with the Minigun and Chinook with the Rocket; any other product
		// reaches the final else and gets TheCrane with TOW.
		if (p == eIAP.Huey) 
		{
			User.ActHelicopterType = HelicopterInfo.eType.Huey;
			User.ActWeaponType = WeaponInfo.eType.Minigun;

			CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.Huey);
			CGame.gameManager.ChangeWeapon(WeaponInfo.eType.Minigun);
			PluginManager.social.SendEvent ("GPGS_EVENT_ID_PLACEHOLDER_1", 1);
		} 
		else if (p == eIAP.Chinook) 
		{
			User.ActHelicopterType = HelicopterInfo.eType.Chinook;
			User.ActWeaponType = WeaponInfo.eType.Rocket;

			CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.Chinook);
			CGame.gameManager.ChangeWeapon(WeaponInfo.eType.Rocket);
			PluginManager.social.SendEvent ("GPGS_EVENT_ID_PLACEHOLDER_2", 1);
		}
		else
		{
			User.ActHelicopterType = HelicopterInfo.eType.TheCrane;
			User.ActWeaponType = WeaponInfo.eType.TOW;

			CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.TheCrane);
			CGame.gameManager.ChangeWeapon(WeaponInfo.eType.TOW);
			PluginManager.social.SendEvent ("GPGS_EVENT_ID_PLACEHOLDER_3", 1);
		}
	}

	/// <summary>
	/// Failure and cancel only log and refresh; the current selection stays as it was.
	/// </summary>
	public void purchaseFailed(eIAP p, string s) 
	{
		Debug.Log ("purchase failed: " + p.ToString () + " " + s);
		Refresh ();
	}

	public void purchaseCancel(eIAP p) 
	{
		Debug.Log ("purchase canceled" + p.ToString());
		Refresh ();
	}
    /// <summary>
    /// Counts down one second of unscaled time, refreshing once when half has passed and again at
    /// the end. Because it uses unscaled time, it keeps counting when Time.timeScale is 0. At 60
    /// fps each frame subtracts about 0.0167, so the first refresh comes after roughly 30 frames
    /// and the second after roughly 60.
    /// </summary>
    IEnumerator RefreshAfterBuy()
    {
        var i = 1f;
        while (i > 0.5f)
        {
            i -= Time.unscaledDeltaTime;
            yield return null;
        }
        Refresh();
        while (i > 0f)
        {
            i -= Time.unscaledDeltaTime;
            yield return null;
        }
        Refresh();
    }

    void OnBtn_Copter4_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnCopter4();
                break;
        }
    }

    /// <summary>
    /// Routes to OnCopter42, which opens the buy popup even when TheCrane is already owned.
    /// </summary>
    void OnBtn_TheCrane_Input2(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnCopter42();
                break;
        }
    }

    void OnBtn_Weapon4_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnWeapon4();
                break;
        }
    }

    void OnBtn_TOW_Input2(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
                    break;
                OnWeapon42();
                break;
        }
    }

    /// <summary>
    /// TheCrane counts as owned only through its IAP; no video or level flag is checked.
    /// </summary>
    private void OnCopter4()
    {
		if (User.HasIAP_TheCrane)
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeHelicopter(HelicopterInfo.eType.TheCrane);
            User.ActHelicopterType = HelicopterInfo.eType.TheCrane;
            User.Save();
            Refresh();
        }
		else
		{
			CGame.popupLayer.ShowbuyPopupGUI("HELICOPTER_name_4", HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.TheCrane), null);
		}
		Debug.Log("oncopter4");
    }

    /// <summary>
    /// Always opens the TheCrane buy popup with the tap sound, regardless of ownership.
    /// </summary>
    private void OnCopter42()
    {
        SoundManager.Instance.PlayGUITap();
        CGame.popupLayer.ShowbuyPopupGUI("HELICOPTER_name_4", HelicopterInfo.GetHelicopterInfo(HelicopterInfo.eType.TheCrane), null);
        Debug.Log("oncopter42");
    }

    /// <summary>
    /// TOW counts as owned only through the TheCrane IAP, matching the pair that purchaseSuccess
    /// equips.
    /// </summary>
    private void OnWeapon4()
    {
		if (User.HasIAP_TheCrane)
        {
            SoundManager.Instance.PlayGUITap();
            CGame.gameManager.ChangeWeapon(WeaponInfo.eType.TOW);
            User.ActWeaponType = WeaponInfo.eType.TOW;
            User.Save();
            Refresh();
        }
		else
		{
			CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_4", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.TOW));
		}
		Debug.Log("OnWeapon4");
    }

    /// <summary>
    /// Always opens the TOW buy popup with the tap sound, regardless of ownership.
    /// </summary>
    private void OnWeapon42()
    {
        SoundManager.Instance.PlayGUITap();
        CGame.popupLayer.ShowbuyPopupGUI("WEAPON_name_4", null, WeaponInfo.GetWeaponInfo(WeaponInfo.eType.TOW));
        Debug.Log("OnWeapon42");
    }
    #endregion
}
