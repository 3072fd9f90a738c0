/*
 * Root of each mission level, the tutorial's included. Start equips the user's helicopter and
 * weapon where the user may use them and opens the loadout screen (the tutorial starts at once).
 * StartGame starts the mission clock in scaled time and the game music. The level's scripts end
 * the mission through MissionCompleted, which records the result and the progress and shows the
 * completed popup, or MissionFailed, which shows the failed popup; a revive goes on with
 * ContinueGame. Calls made while no mission is in progress are ignored.
 */
using UnityEngine;
using FMOD.Studio;

public class GameManager : MonoBehaviour
{
    public enum eState
    {
        inprogress,
        completed,
        failed
    }

    public enum eDeathType
    {
        crash,
        shotDown,
        water,
        tree,
        collideWithJeep,
        collideWithTank,
        hostages
    }

    public static bool disableHUD;

    public HUD hud;

    public Mission mission;

    /// <summary>
    /// The models HeliStartup shows; properties, so that they are no prefab parts. weapon is null
    /// until one is equipped.
    /// </summary>
    public Helicopter helicopter { get; private set; }
    public HeliWeapon weapon { get; private set; }

    private eState state;
    /// <summary>
    /// Set by StartGame; until then the level's calls are ignored.
    /// </summary>
    private bool started;
    private float elapsedTime;
    private int dogTags;

    private EventInstance audio_music_game;

    void Awake()
    {
        CGame.gameManager = this;
        mission = Mission.GetMission((CGame.eApplicationLevel)Application.loadedLevel);
    }

    /// <summary>
    /// An item the user may not use (the same rules as the loadout screen's) falls back to Scout
    /// and M60.
    /// </summary>
    void Start()
    {
        if (!CanUseHelicopter(User.ActHelicopterType))
            User.ActHelicopterType = HelicopterInfo.eType.Scout;
        if (!CanUseWeapon(User.ActWeaponType))
            User.ActWeaponType = WeaponInfo.eType.M60;
        ChangeHelicopter(User.ActHelicopterType);
        ChangeWeapon(User.ActWeaponType);

        if (mission.AppLevel == CGame.eApplicationLevel.tutorial)
        {
            hud.gameObject.SetActive(!disableHUD);
            ChangeState(eState.inprogress);
            StartGame();
        }
        else
        {
            hud.gameObject.SetActive(false);
            CGame.menuLayer.ShowStartGameGUI();
        }
    }

    void Update()
    {
        if (started && state == eState.inprogress)
            elapsedTime += Time.deltaTime;
    }

    void OnDestroy()
    {
        StopMusic();
    }

    /// <summary>
    /// The base items follow the level unlock, the others need a purchase or a video unlock.
    /// </summary>
    private bool CanUseHelicopter(HelicopterInfo.eType type)
    {
        if (type == HelicopterInfo.eType.Scout)
            return User.IsHelicopterUnlocked(type);
        return User.BoughtHelicopter(type) || User.UnlockedHelicopterForVideo(type);
    }

    private bool CanUseWeapon(WeaponInfo.eType type)
    {
        if (type == WeaponInfo.eType.M60)
            return User.IsWeaponUnlocked(type);
        return User.BoughtWeaponForMoney(type) || User.UnlockedWeaponForMoney(type);
    }

    public void ChangeHelicopter(HelicopterInfo.eType type)
    {
        HeliStartup.Instance.heliIndex = (int)type;
        PlayerPrefs.SetInt("HeliIndex", (int)type);
        helicopter = HeliStartup.Instance.GetHelicopter();
    }

    public void ChangeWeapon(WeaponInfo.eType type)
    {
        HeliStartup.Instance.heliWeapon = (int)type;
        PlayerPrefs.SetInt("HeliWeapon", (int)type);
        weapon = HeliStartup.Instance.weaponModels[(int)type].GetComponent<HeliWeapon>();
    }

    public void ChangeState(eState newState)
    {
        state = newState;
    }

    public void StartGame()
    {
        started = true;
        elapsedTime = 0f;
        dogTags = 0;
        RefreshMusic();
    }

    /// <summary>
    /// After a revive the mission goes on, and so does its clock.
    /// </summary>
    public void ContinueGame()
    {
        ChangeState(eState.inprogress);
    }

    /// <summary>
    /// Plays the game music while music is on, and stops and releases it when it is off.
    /// </summary>
    public void RefreshMusic()
    {
        if (!User.IsSoundEnabled)
        {
            StopMusic();
        }
        else if (audio_music_game == null)
        {
            audio_music_game = SoundManager.Instance.GetEvent(SoundManager.eSoundType.Music_Game);
            if (audio_music_game != null)
                audio_music_game.start();
        }
    }

    private void StopMusic()
    {
        if (audio_music_game != null)
        {
            audio_music_game.stop(STOP_MODE.IMMEDIATE);
            audio_music_game.release();
            audio_music_game = null;
        }
    }

    private bool InProgress()
    {
        return started && state == eState.inprogress;
    }

    public void DogTagFound()
    {
        if (InProgress())
            dogTags++;
    }

    /// <summary>
    /// Keeps the better time and the larger dog tag count; finishing the newest mission unlocks
    /// the next one and flags the level-up for the loadout screen.
    /// </summary>
    public void MissionCompleted()
    {
        if (!InProgress())
            return;
        ChangeState(eState.completed);

        float bestTime = Mathf.Min(elapsedTime, User.GetBestTime(mission.Level));
        User.SetBestTime(mission.Level, bestTime);
        User.SetFoundDogtags(mission.Level, Mathf.Max(dogTags, User.GetFoundDogtags(mission.Level)));

        if (mission.Level == User.ActLevel)
        {
            User.ActLevel++;
            User.IsJustLevelUp = true;
        }
        if (mission.AppLevel == CGame.eApplicationLevel.tutorial)
        {
            PlayerPrefs.SetInt("TUTORIAL_PLAYED", 1);
        }
        User.Save();

        // A completed mission has no cause of death; the first value stands in.
        CGame.popupLayer.ShowMissionCompletedGUI(new Result(mission, eDeathType.crash, elapsedTime, bestTime));
    }

    public void MissionFailed(eDeathType deathType)
    {
        if (!InProgress())
            return;
        ChangeState(eState.failed);

        CGame.popupLayer.ShowMissionFailedGUI(new Result(mission, deathType, elapsedTime, User.GetBestTime(mission.Level)));
    }
}
