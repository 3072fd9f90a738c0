/*
 * The tutorial level's guide. It shows the hint popup for the current step; the level's scripts
 * move currentState on and read the held inputs. goBackToMenu tells whether the tutorial was
 * chosen from the main menu (true) or is a first-time player's start (false, who then goes on to
 * the mission selection). LerpTimescale eases the time scale in real time, so it also works while
 * the game is nearly frozen, and gives up when a pause stops time.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public enum eTutorialState
    {
        TakeOff1,
        Land1,
        TakeOff2,
        PickUp,
        Land2,
        Rescue,
        Restore
    }

    public static bool goBackToMenu;
    public static bool isInputEnabled;

    public eTutorialState currentState = eTutorialState.TakeOff1;

    public bool leftInputHeld;
    public bool rightInputHeld;

    void Start()
    {
        isInputEnabled = true;
        CGame.popupLayer.ShowTutorialGUI();
    }

    /// <summary>
    /// Moves Time.timeScale from its current value to target over the given unscaled seconds.
    /// </summary>
    public IEnumerator LerpTimescale(float target, float seconds)
    {
        float from = Time.timeScale;
        float t = 0f;
        while (t < seconds)
        {
            t += Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Lerp(from, target, t / seconds);
            yield return null;
            // A pause has stopped time meanwhile (the pause popup's Update runs first): it stays stopped.
            if (Time.timeScale == 0f)
                yield break;
        }
        Time.timeScale = target;
    }
}
