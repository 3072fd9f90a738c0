/*
 * Marks a helicopter model with its type. SetAwakeTriggersEnabled switches the trigger colliders
 * under it, so a preview model does not react like one in play.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour
{
	public HelicopterInfo.eType type;

	public HelicopterInfo Info
	{
		get { return HelicopterInfo.GetHelicopterInfo(type); }
	}

	public void SetAwakeTriggersEnabled(bool isEnabled)
	{
		foreach (Collider c in GetComponentsInChildren<Collider>(true))
		{
			if (c.isTrigger)
				c.enabled = isEnabled;
		}
	}
}
