/*
 * Plays the game's FMOD sounds: the GUI one-shots and the military radio only while effects are
 * on (User.IsVoiceEnabled), and hands out new music instances only while music is on
 * (User.IsSoundEnabled). The caller owns, starts and releases a music instance.
 */
using UnityEngine;
using FMOD.Studio;

public class SoundManager : MonoBehaviour {

    public enum eSoundType {
        Music_Menu,
        Music_Game,
        Music_End
    }

    public static SoundManager Instance;

    // Indexed by eSoundType.
    private static readonly string[] musicPaths = { "event:/Music/menu", "event:/Music/game", "event:/Music/end" };
    private const string radioPath = "event:/Radio/military";

    void Awake() {
        Instance = this;
    }

    public void PlayGUITap() {
        PlayGUI("event:/GUI/tap");
    }

    public void PlayGUIBack() {
        PlayGUI("event:/GUI/back");
    }

    public void PlayGUIStart() {
        PlayGUI("event:/GUI/start");
    }

    public void PlayGUIMissionCompleted() {
        PlayGUI("event:/GUI/mission_completed");
    }

    public void PlayGUIMissionFailed() {
        PlayGUI("event:/GUI/mission_failed");
    }

    /// <summary>
    /// Plays the radio event tuned to the given channel. The instance is released at once, so it
    /// frees itself when it has finished playing.
    /// </summary>
    public void PlayMilitaryRadio(Transform t, int channel) {
        if (!User.IsVoiceEnabled)
            return;
        EventInstance radio = FMOD_StudioSystem.instance.GetEvent(radioPath);
        radio.setParameterValue("channel", channel);
        radio.start();
        radio.release();
    }

    /// <summary>
    /// A new, not yet started instance of the music, or null while music is off.
    /// </summary>
    public EventInstance GetEvent(eSoundType type) {
        if (!User.IsSoundEnabled)
            return null;
        return FMOD_StudioSystem.instance.GetEvent(musicPaths[(int)type]);
    }

    private void PlayGUI(string path) {
        if (User.IsVoiceEnabled)
            FMOD_StudioSystem.instance.PlayOneShot(path, transform.position);
    }
}
