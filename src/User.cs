/*
 * The player's progress and settings, read from PlayerPrefs by Load at start and written back by
 * Save. ActLevel is the newest playable mission (1 at first); an item is unlocked once the mission
 * of its UnlockLevel is done. Dog tags found and the best time are kept per mission.
 */
using UnityEngine;

public enum eQuality { low, mid, high, max }

public enum eControl { amateur, pro, max }

public static class User
{
	/// <summary>
	/// Newest playable mission. IsMissionUnlocked accepts every level up to it, and the item unlock
	/// checks count only the missions below it as done.
	/// </summary>
	public static int ActLevel = 1;
	public static HelicopterInfo.eType ActHelicopterType = HelicopterInfo.eType.Scout;
	public static WeaponInfo.eType ActWeaponType = WeaponInfo.eType.M60;
	public static eControl ControlDifficulty = eControl.amateur;
	public static eQuality Quality = eQuality.high;
	public static bool IsSoundEnabled = true;
	public static bool IsVoiceEnabled = true;
	public static bool HasIAP_Huey;
	public static bool HasIAP_Chinook;
	public static bool HasIAP_TheCrane;
	public static bool hasVideo_Huey;
	public static bool hasVideo_Chinook;
	public static bool hasVideo_Minigun;
	public static bool hasVideo_Rocket;
	public static bool IsJustLevelUp;
	public static bool ControlHintShowed;
	/// <summary>
	/// Load sets this field directly, so loading does not write the value straight back the way the
	/// property's setter would.
	/// </summary>
	private static bool getCongratPopup;
	public static bool UsesSocial;
	public static bool firstStartHint;

	/// <summary>Written to PlayerPrefs as soon as it is set, so the congratulations popup shows once.</summary>
	public static bool GetCongratPopup
	{
		get { return getCongratPopup; }
		set
		{
			getCongratPopup = value;
			SetBool("user_GetCongratPopup", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Each default here equals the matching field initializer, so a first start with empty
	/// PlayerPrefs keeps the same values. Stored ints are cast back to the enums as they are.
	/// </summary>
	public static void Load()
	{
		ActLevel = PlayerPrefs.GetInt("user_ActLevel", 1);
		ActHelicopterType = (HelicopterInfo.eType)PlayerPrefs.GetInt("user_ActHelicopterType", (int)HelicopterInfo.eType.Scout);
		ActWeaponType = (WeaponInfo.eType)PlayerPrefs.GetInt("user_ActWeaponType", (int)WeaponInfo.eType.M60);
		ControlDifficulty = (eControl)PlayerPrefs.GetInt("user_ControlDifficulty", (int)eControl.amateur);
		Quality = (eQuality)PlayerPrefs.GetInt("user_Quality", (int)eQuality.high);
		IsSoundEnabled = GetBool("user_IsSoundEnabled", true);
		IsVoiceEnabled = GetBool("user_IsVoiceEnabled", true);
		HasIAP_Huey = GetBool("user_HasIAP_Huey", false);
		HasIAP_Chinook = GetBool("user_HasIAP_Chinook", false);
		HasIAP_TheCrane = GetBool("user_HasIAP_TheCrane", false);
		hasVideo_Huey = GetBool("user_hasVideo_Huey", false);
		hasVideo_Chinook = GetBool("user_hasVideo_Chinook", false);
		hasVideo_Minigun = GetBool("user_hasVideo_Minigun", false);
		hasVideo_Rocket = GetBool("user_hasVideo_Rocket", false);
		IsJustLevelUp = GetBool("user_IsJustLevelUp", false);
		ControlHintShowed = GetBool("user_ControlHintShowed", false);
		getCongratPopup = GetBool("user_GetCongratPopup", false);
		UsesSocial = GetBool("user_UsesSocial", false);
		firstStartHint = GetBool("user_firstStartHint", false);
	}

	/// <summary>
	/// Writes every value Load reads, under the same keys, then flushes them with PlayerPrefs.Save.
	/// The per-mission dog-tag and best-time keys are written by their own setters, not here.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetInt("user_ActLevel", ActLevel);
		PlayerPrefs.SetInt("user_ActHelicopterType", (int)ActHelicopterType);
		PlayerPrefs.SetInt("user_ActWeaponType", (int)ActWeaponType);
		PlayerPrefs.SetInt("user_ControlDifficulty", (int)ControlDifficulty);
		PlayerPrefs.SetInt("user_Quality", (int)Quality);
		SetBool("user_IsSoundEnabled", IsSoundEnabled);
		SetBool("user_IsVoiceEnabled", IsVoiceEnabled);
		SetBool("user_HasIAP_Huey", HasIAP_Huey);
		SetBool("user_HasIAP_Chinook", HasIAP_Chinook);
		SetBool("user_HasIAP_TheCrane", HasIAP_TheCrane);
		SetBool("user_hasVideo_Huey", hasVideo_Huey);
		SetBool("user_hasVideo_Chinook", hasVideo_Chinook);
		SetBool("user_hasVideo_Minigun", hasVideo_Minigun);
		SetBool("user_hasVideo_Rocket", hasVideo_Rocket);
		SetBool("user_IsJustLevelUp", IsJustLevelUp);
		SetBool("user_ControlHintShowed", ControlHintShowed);
		SetBool("user_GetCongratPopup", GetCongratPopup);
		SetBool("user_UsesSocial", UsesSocial);
		SetBool("user_firstStartHint", firstStartHint);
		PlayerPrefs.Save();
	}

	public static bool IsHelicopterUnlocked(HelicopterInfo.eType type)
	{
		// UnlockLevel is the mission whose completion frees the item, so it must be strictly below
		// ActLevel. With UnlockLevel 5, ActLevel 5 gives false and ActLevel 6 gives true.
		return HelicopterInfo.GetHelicopterInfo(type).UnlockLevel < ActLevel;
	}

	public static bool IsWeaponUnlocked(WeaponInfo.eType type)
	{
		// Same rule, using WeaponInfo's table: M60 (0) is open from ActLevel 1, Minigun (5) from
		// ActLevel 6, Rocket (11) from 12 and TOW (18) from 19.
		return WeaponInfo.GetWeaponInfo(type).UnlockLevel < ActLevel;
	}

	public static bool IsMissionUnlocked(int level)
	{
		// Every level up to and including ActLevel passes. At ActLevel 1 only mission 1 is
		// playable among the numbered ones.
		return level <= ActLevel;
	}

	public static bool IsAllMissionCompleted()
	{
		// ActLevel 25 still gives false; only 26 or more, one past the last mission, gives true.
		return ActLevel > 25;
	}

	public static bool IsPremium()
	{
		// Any one of the three helicopter purchases counts. Video unlocks do not.
		return HasIAP_Huey || HasIAP_Chinook || HasIAP_TheCrane;
	}

	/// <summary>
	/// Store purchases: each helicopter has its own product.
	/// </summary>
	public static bool BoughtHelicopter(HelicopterInfo.eType type)
	{
		switch (type)
		{
			case HelicopterInfo.eType.Huey: return HasIAP_Huey;
			case HelicopterInfo.eType.Chinook: return HasIAP_Chinook;
			case HelicopterInfo.eType.TheCrane: return HasIAP_TheCrane;
			// Scout or any other type has no store product.
			default: return false;
		}
	}

	public static bool UnlockedHelicopterForVideo(HelicopterInfo.eType type)
	{
		switch (type)
		{
			case HelicopterInfo.eType.Huey: return hasVideo_Huey;
			case HelicopterInfo.eType.Chinook: return hasVideo_Chinook;
			// Only Huey and Chinook can be unlocked by a video; TheCrane and the rest give false.
			default: return false;
		}
	}

	/// <summary>
	/// Store purchases: each weapon comes with a helicopter product; the base M60 is always owned.
	/// </summary>
	public static bool BoughtWeaponForMoney(WeaponInfo.eType type)
	{
		switch (type)
		{
			case WeaponInfo.eType.M60: return true;
			case WeaponInfo.eType.Minigun: return HasIAP_Huey;
			case WeaponInfo.eType.Rocket: return HasIAP_Chinook;
			case WeaponInfo.eType.TOW: return HasIAP_TheCrane;
			default: return false;
		}
	}

	/// <summary>
	/// Video unlocks (the name is the callers').
	/// </summary>
	public static bool UnlockedWeaponForMoney(WeaponInfo.eType type)
	{
		switch (type)
		{
			case WeaponInfo.eType.Minigun: return hasVideo_Minigun;
			case WeaponInfo.eType.Rocket: return hasVideo_Rocket;
			// M60 and TOW have no video unlock, so both give false here.
			default: return false;
		}
	}

	public static int GetFoundDogtags(int level)
	{
		// A mission with no saved key gives 0.
		return PlayerPrefs.GetInt("user_dogtags_" + level, 0);
	}

	public static void SetFoundDogtags(int level, int count)
	{
		// Set without PlayerPrefs.Save, so it is flushed by the next Save call here, such as in
		// Save or the GetCongratPopup setter.
		PlayerPrefs.SetInt("user_dogtags_" + level, count);
	}

	public static int GetAllFoundDogtags()
	{
		int sum = 0;
		// Reads the keys for levels 0 through 25, 26 reads in all; a level with no key adds 0.
		for (int level = 0; level <= 25; level++)
			sum += GetFoundDogtags(level);
		return sum;
	}

	public static float GetBestTime(int level)
	{
		// float.MaxValue stands for no time yet, so any real time is smaller than it.
		return PlayerPrefs.GetFloat("user_besttime_" + level, float.MaxValue);
	}

	public static void SetBestTime(int level, float seconds)
	{
		// Overwrites the stored value without comparing it to the old best.
		PlayerPrefs.SetFloat("user_besttime_" + level, seconds);
	}

	private static bool GetBool(string key, bool defaultValue)
	{
		// Bools are kept as ints; any nonzero value reads as true, so a stored 2 also gives true.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	private static void SetBool(string key, bool value)
	{
		// Writes 1 for true and 0 for false, the values GetBool reads back.
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
