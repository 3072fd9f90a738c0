/*
 * The four helicopters: localized name, the mission whose completion unlocks each, and the stats
 * the loadout screen draws as bars (handling up to 3, slots up to 12, health up to 4).
 */
using System.Collections.Generic;

public class HelicopterInfo
{
	public enum eType { Scout, Huey, Chinook, TheCrane }

	private static List<HelicopterInfo> _infos;

	public eType Type { get; private set; }
	public int UnlockLevel { get; private set; }
	public float Handling { get; private set; }
	public int Slots { get; private set; }
	public int Health { get; private set; }

	public string Name
	{
		get { return Localization.Localize("HELICOPTER_name_" + ((int)Type + 1)); }
	}

	private HelicopterInfo(eType type, int unlockLevel, float handling, int slots, int health)
	{
		Type = type;
		UnlockLevel = unlockLevel;
		Handling = handling;
		Slots = slots;
		Health = health;
	}

	private static List<HelicopterInfo> Infos
	{
		get
		{
			if (_infos == null)
			{
				_infos = new List<HelicopterInfo>();
				_infos.Add(new HelicopterInfo(eType.Scout, 0, 3f, 4, 1));
				_infos.Add(new HelicopterInfo(eType.Huey, 3, 2.5f, 8, 2));
				_infos.Add(new HelicopterInfo(eType.Chinook, 9, 1.5f, 12, 3));
				_infos.Add(new HelicopterInfo(eType.TheCrane, 15, 2f, 10, 4));
			}
			return _infos;
		}
	}

	public static HelicopterInfo GetHelicopterInfo(eType type)
	{
		return Infos.Find(info => info.Type == type);
	}

	public static HelicopterInfo GetHelicopterInfoByUnlockLevel(int unlockLevel)
	{
		return Infos.Find(info => info.UnlockLevel == unlockLevel);
	}
}
