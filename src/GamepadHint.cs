/*
 * Controls the gamepad help overlay. Start registers it with CGame and deactivates it off the
 * Google Play platform or once User.firstStartHint is set. Refresh fills the labels from
 * Localization. Visible either shows the canvas fully opaque or starts the Hide fade, and hiding
 * sets User.firstStartHint for later starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamepadHint : MonoBehaviour
{
	public Canvas canvas;
	public CanvasGroup group;
	public Image panel;
	
	[Space(16)]
	public Text navigation;
	public Text back;
	public Text a;
	public Text b;
	public Text left;
	public Text right;
	[Space(16)]
	public Text dismiss;

	private void Awake()
	{
	}

	// Use this for initialization
	private void Start ()
	{
		CGame.Instance.GamepadCanvas = this;
		group = GetComponent<CanvasGroup>();
		Refresh();
		if(PlatformChecker.PlatformType != PlatformTypes.GooglePlay)
		{
			gameObject.SetActive(false);
		}
		else
		if(User.firstStartHint && Application.loadedLevel == (int)CGame.eApplicationLevel.menu)
		{
			gameObject.SetActive(false);
		}
		else
		if(User.firstStartHint)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Refresh()
	{
		navigation.text = Localization.Localize("hint_navigate");
		back.text = Localization.Localize("hint_back");
		a.text = Localization.Localize("hint_a");
		b.text = Localization.Localize("hint_b");
		left.text = Localization.Localize("hint_left");
		right.text = Localization.Localize("hint_right");
		dismiss.text = Localization.Localize("hint_dismiss");
	}


	public void Visible(bool visible, bool pause = false)
	{
		if(PlatformChecker.PlatformType != PlatformTypes.GooglePlay)
		{
			gameObject.SetActive(false);
			return;
		}


		if(!visible)
		{
			StartCoroutine(Hide());
			User.firstStartHint = true;
		}
		else
		{

			StopAllCoroutines();
			canvas.gameObject.SetActive(visible);
			group.alpha = 1;
		}

		// With pause the backing panel is fully transparent and the dismiss label is hidden;
		// otherwise the panel is black at 75% opacity.
		panel.color = pause ? new Color(0,0,0,0) : new Color(0,0,0,0.75f);
		dismiss.gameObject.SetActive(!pause);
	}

	/// <summary>
	/// Unscaled time keeps the fade running while the game is paused. Alpha drops as fast as t
	/// grows, so it goes from 1 to about 0 in one second, and alpha is set back to 1 only after the
	/// canvas is off.
	/// </summary>
	IEnumerator Hide()
	{
		float t = 0;
		while(t < 1)
		{
			t += Time.unscaledDeltaTime;
			group.alpha -= Time.unscaledDeltaTime;
			yield return null;
		}

		canvas.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		group.alpha = 1;
	}
}
