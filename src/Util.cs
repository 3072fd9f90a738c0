/*
 * Small helpers: a time in seconds as "m:ss", and moving a whole hierarchy to one layer.
 */
using UnityEngine;

public static class Util
{
	public static string TimeToStr(float seconds)
	{
		int total = Mathf.FloorToInt(seconds);
		return string.Format("{0}:{1:00}", total / 60, total % 60);
	}

	public static void SetLayerRecursively(Transform t, int layer)
	{
		t.gameObject.layer = layer;
		foreach (Transform child in t)
			SetLayerRecursively(child, layer);
	}
}
