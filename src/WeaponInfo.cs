/*
 * The four weapons: localized name, the mission whose completion unlocks each, and the stats the
 * loadout screen draws as bars (fire rate up to 3, damage up to 300, accuracy up to 3).
 */
using System.Collections.Generic;

public class WeaponInfo
{
	public enum eType { M60, Minigun, Rocket, TOW }

	private static List<WeaponInfo> _infos;

	public eType Type { get; private set; }
	public int UnlockLevel { get; private set; }
	public float FireRate { get; private set; }
	public float Damage { get; private set; }
	public float Accuracy { get; private set; }

	public string Name
	{
		get { return Localization.Localize("WEAPON_name_" + ((int)Type + 1)); }
	}

	private WeaponInfo(eType type, int unlockLevel, float fireRate, float damage, float accuracy)
	{
		Type = type;
		UnlockLevel = unlockLevel;
		FireRate = fireRate;
		Damage = damage;
		Accuracy = accuracy;
	}

	private static List<WeaponInfo> Infos
	{
		get
		{
			if (_infos == null)
			{
				_infos = new List<WeaponInfo>();
				_infos.Add(new WeaponInfo(eType.M60, 0, 1.5f, 60f, 2f));
				_infos.Add(new WeaponInfo(eType.Minigun, 5, 3f, 90f, 1.5f));
				_infos.Add(new WeaponInfo(eType.Rocket, 11, 0.8f, 200f, 2.5f));
				_infos.Add(new WeaponInfo(eType.TOW, 18, 0.5f, 300f, 3f));
			}
			return _infos;
		}
	}

	public static WeaponInfo GetWeaponInfo(eType type)
	{
		return Infos.Find(info => info.Type == type);
	}

	public static WeaponInfo GetWeaponInfoByUnlockLevel(int unlockLevel)
	{
		return Infos.Find(info => info.UnlockLevel == unlockLevel);
	}
}
