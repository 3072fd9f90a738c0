/*
 * Marks a weapon model with its type.
 */
using UnityEngine;

public class HeliWeapon : MonoBehaviour
{
	public WeaponInfo.eType type;

	public WeaponInfo Info
	{
		get { return WeaponInfo.GetWeaponInfo(type); }
	}
}
