/*
 * Screen size in GUI units: the height is always 720 units and the width follows the screen's
 * aspect ratio.
 */
using UnityEngine;

public class GfxSettings
{
	private static GfxSettings _instance;

	public static GfxSettings Instance()
	{
		if (_instance == null)
			_instance = new GfxSettings();
		return _instance;
	}

	public float GetScreenHeight()
	{
		return 720f;
	}

	public float GetScreenWidth()
	{
		return 720f * Screen.width / Screen.height;
	}
}
