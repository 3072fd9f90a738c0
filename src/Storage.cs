/*
 * Holds the helicopter and weapon prefabs (filled in the scene) and finds them by type.
 */
using UnityEngine;

public class Storage : MonoBehaviour
{
	public static Storage Instance;

	public Helicopter[] p_Helicopters;
	public HeliWeapon[] p_Weapons;

	void Awake()
	{
		Instance = this;
	}

	public Helicopter GetHelicopterPrefab(HelicopterInfo.eType type)
	{
		foreach (Helicopter helicopter in p_Helicopters)
		{
			if (helicopter.type == type)
				return helicopter;
		}
		return null;
	}

	public HeliWeapon GetWeaponPrefab(WeaponInfo.eType type)
	{
		foreach (HeliWeapon weapon in p_Weapons)
		{
			if (weapon.type == type)
				return weapon;
		}
		return null;
	}
}
