/*
 * The start of the game, on the root of level 0, which is kept across levels. Awake publishes the
 * game's layers and loads the user, the language and the quality; Start opens the main menu with
 * the menu music; every frame polls the controller. A level change shows the loading popup, and
 * once the level is there the popup closes and time runs at normal speed again: level 0 opens the
 * main menu again (the mission selection after a first-time tutorial) with its music, any other
 * level stops that music.
 */
using UnityEngine;
using FMOD.Studio;

public class CGame : MonoBehaviour
{
    /// <summary>
    /// The values are the scene indices: mission n is scene n + 1.
    /// </summary>
    public enum eApplicationLevel
    {
        menu = 0,
        tutorial = 1,
        mission_1 = 2,
        mission_2 = 3,
        mission_3 = 4,
        mission_4 = 5,
        mission_5 = 6,
        mission_6 = 7,
        mission_7 = 8,
        mission_8 = 9,
        mission_9 = 10,
        mission_10 = 11,
        mission_11 = 12,
        mission_12 = 13,
        mission_13 = 14,
        mission_14 = 15,
        mission_15 = 16,
        mission_16 = 17,
        mission_17 = 18,
        mission_18 = 19,
        mission_19 = 20,
        mission_20 = 21,
        mission_21 = 22,
        mission_22 = 23,
        mission_23 = 24,
        mission_24 = 25,
        mission_25 = 26
    }

    public static CGame Instance;
    public static MenuLayer menuLayer;
    public static PopupLayer popupLayer;
    public static GameManager gameManager;

    public Camera GUICamera;
    public GamepadHint GamepadCanvas;

    /// <summary>
    /// This is the free build, whose items are bought in the store.
    /// </summary>
    public static bool IsFree
    {
        get { return true; }
    }

    private EventInstance audio_music_menu;
    /// <summary>
    /// The level shown before the last load; level 0 is the first one.
    /// </summary>
    private eApplicationLevel actLevel = eApplicationLevel.menu;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);

        menuLayer = GetComponentInChildren<MenuLayer>();
        popupLayer = GetComponentInChildren<PopupLayer>();

        User.Load();
        Localization.Instance.Load();
        UpdateQualitySettings();
    }

    void Start()
    {
        menuLayer.ShowMainMenuGUI();
        InitMenuMusic();
    }

    /// <summary>
    /// While the gamepad hint is up, OK or BACK dismisses it (remembered for later starts) and the
    /// controller rests until it has faded, so the press does not reach the screen below.
    /// </summary>
    void Update()
    {
        ControlManager.DetectController();
        if (GamepadCanvas != null && GamepadCanvas.canvas.gameObject.activeInHierarchy && ControlManager.sleep <= 0f
            && (ControlManager.GetButton(ControlManager.eControlButton.OK) || ControlManager.GetButton(ControlManager.eControlButton.BACK)))
        {
            GamepadCanvas.Visible(false);
            User.Save();
            ControlManager.sleep = 1f;
            return;
        }
        ControlManager.UpdateInput();
    }

    /// <summary>
    /// The menu screens close and the loading popup replaces every popup; the level itself loads at
    /// the end of the frame.
    /// </summary>
    public void ChangeApplicationLevel(eApplicationLevel level)
    {
        menuLayer.CloseMainMenuGUI();
        menuLayer.CloseSelectMissionGUI();
        menuLayer.CloseStartGameGUI();
        popupLayer.ShowLoadingGUI();
        Application.LoadLevel((int)level);
    }

    void OnLevelWasLoaded(int level)
    {
        eApplicationLevel lastLevel = actLevel;
        actLevel = (eApplicationLevel)level;

        popupLayer.CloseLoadingGUI();
        // Every level starts at normal speed, whatever a pause or the tutorial left behind.
        Time.timeScale = 1f;

        if (actLevel == eApplicationLevel.menu)
        {
            gameManager = null;
            // A first-time player who has just finished the tutorial goes on to choose a mission.
            if (lastLevel == eApplicationLevel.tutorial && !Tutorial.goBackToMenu)
                menuLayer.ShowSelectMissionGUI();
            else
                menuLayer.ShowMainMenuGUI();
            InitMenuMusic();
        }
        else
        {
            DestroyMenuMusic();
        }
    }

    /// <summary>
    /// Starts the menu music unless it is playing already; with music off there is none.
    /// </summary>
    public void InitMenuMusic()
    {
        if (audio_music_menu != null)
            return;

        audio_music_menu = SoundManager.Instance.GetEvent(SoundManager.eSoundType.Music_Menu);
        if (audio_music_menu != null)
            audio_music_menu.start();
    }

    public void DestroyMenuMusic()
    {
        if (audio_music_menu != null)
        {
            audio_music_menu.stop(STOP_MODE.ALLOWFADEOUT);
            audio_music_menu.release();
            audio_music_menu = null;
        }
    }

    public void UpdateQualitySettings()
    {
        QualitySettings.SetQualityLevel((int)User.Quality);
    }
}
