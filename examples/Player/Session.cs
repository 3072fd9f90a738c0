/*
 * The host's part of a run: starts the game from level 0 as Unity would, runs frames at 60 per
 * second, turns one command line into input for the game (or the calls of the level's scripts,
 * Unity's physics and the editor), and describes what the screen shows: in a mission the level's
 * models and ambient light, then the menu screen, the HUD and each open popup, top last, with
 * their active labels, buttons and scroll positions, and the more-games panel over them all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Prime31;
using UnityEngine;
using ZalderexMoreGames;

public class Session
{
    public const float FrameTime = 1f / 60f;

    /// <summary>Frames run after every command, so that the next frame's Start and level loads show.</summary>
    const int SettleFrames = 6;

    /// <summary>Frames a drag takes while the finger is down.</summary>
    const int DragFrames = 10;

    /// <summary>Commands that act on the running mission's level.</summary>
    static readonly string[] MissionCommands = { "tag", "complete", "fail", "radio", "zone", "gizmos" };

    int logShown;

    public bool Ended { get; private set; }

    /// <summary>`before` runs on the empty engine, before level 0 loads (tests set saved progress there).</summary>
    public Session(string prefsPath, PlatformTypes platform, Action before = null)
    {
        Host.Reset();
        PlayerPrefs.Path = prefsPath;
        PlatformChecker.PlatformType = platform;
        // A new run of the app talks to a new store connection.
        Billing.Store.Instance = new Billing.Store();
        if (before != null)
            before();
        Host.SceneBuilder = Scenes.Build;
        Host.Boot(0);
        Run(SettleFrames);
    }

    public void Run(int frames)
    {
        for (int i = 0; i < frames && !Ended; i++)
        {
            Host.Frame(FrameTime);
            if (Application.QuitRequested)
                End();
        }
    }

    void End()
    {
        Host.Send("OnApplicationQuit");
        PlayerPrefs.Save();
        Ended = true;
    }

    /// <summary>Runs one command and returns the log since the last command and the screen.</summary>
    public string Execute(string line)
    {
        string answer = Command(line.Trim());
        if (answer == null)
            Run(SettleFrames);

        StringBuilder text = new StringBuilder();
        for (; logShown < Host.Log.Count; logShown++)
            text.AppendLine("  log: " + Host.Log[logShown]);
        if (answer != null)
            text.AppendLine(answer);
        text.Append(Ended ? "(the game has quit)\n" : Describe());
        return text.ToString();
    }

    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        if (Application.loadedLevel != 0 && HeliStartup.Instance != null)
        {
            text.AppendLine("[Level]");
            text.AppendLine("  models: " + string.Join(", ", HeliStartup.Instance.heliModels.Concat(HeliStartup.Instance.weaponModels).Where(model => model.activeSelf).Select(model => model.name)));
            text.AppendLine("  ambient: " + RenderSettings.ambientLight);
        }
        foreach (Component layer in Layers())
        {
            text.AppendLine("[" + layer.GetType().Name + "]");
            foreach (SpriteText label in layer.GetComponentsInChildren<SpriteText>())
                if (!string.IsNullOrEmpty(label.Text))
                    text.AppendLine("  " + label.name + ": " + label.Text.Replace("\n", " / "));
            foreach (UnityEngine.UI.Text label in layer.GetComponentsInChildren<UnityEngine.UI.Text>())
                text.AppendLine("  " + label.name + ": " + label.text);
            List<string> buttons = new List<string>();
            foreach (UIButton button in layer.GetComponentsInChildren<UIButton>())
                buttons.Add(button.name
                    + (button.controlState == UIButton.CONTROL_STATE.DISABLED ? " (DISABLED)" : "")
                    + (button.transform.FindChild("ControllerGUI(Clone)") != null ? " (focus)" : ""));
            if (buttons.Count > 0)
                text.AppendLine("  buttons: " + string.Join(", ", buttons));
            foreach (UIScrollList list in layer.GetComponentsInChildren<UIScrollList>())
                text.AppendLine("  " + list.name + " scroll: " + list.ScrollPosition.ToString("0.00", CultureInfo.InvariantCulture));
        }
        if (MoreGamesPanelController.Instance.IsShowPanel())
            text.AppendLine("[MoreGamesPanel]");
        return text.ToString();
    }

    /// <summary>What is shown, back to front: the menu screen or the HUD, the gamepad hint, then the popups by z.</summary>
    IEnumerable<Component> Layers()
    {
        List<Component> layers = new List<Component>();
        if (CGame.menuLayer != null)
            layers.AddRange(Shown(CGame.menuLayer.transform));
        if (CGame.gameManager != null && CGame.gameManager.hud.gameObject.activeInHierarchy)
            layers.Add(CGame.gameManager.hud);
        if (CGame.Instance != null && CGame.Instance.GamepadCanvas != null && CGame.Instance.GamepadCanvas.canvas.gameObject.activeInHierarchy)
            layers.Add(CGame.Instance.GamepadCanvas);
        if (CGame.popupLayer != null)
            layers.AddRange(Shown(CGame.popupLayer.transform).OrderByDescending(popup => popup.transform.localPosition.z));
        return layers;
    }

    static IEnumerable<Component> Shown(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            Component layer = (Component)child.GetComponent<GUILayer>() ?? child.GetComponent<TutorialGUI>();
            if (layer != null && child.gameObject.activeInHierarchy)
                yield return layer;
        }
    }

    /// <summary>The widget NAME that a touch reaches, else null and why: none while the more-games panel is open, and while a popup is open only the top popup's.</summary>
    T Touched<T>(string name, string kind, out string refused) where T : Component
    {
        refused = null;
        if (MoreGamesPanelController.Instance.IsShowPanel())
        {
            refused = "the more-games panel covers the screen";
            return null;
        }
        IEnumerable<Component> layers = Layers().Reverse();
        // The top popup's backdrop takes the touches meant for what lies under it.
        if (PopupLayer.HasOpenedPopup())
            layers = layers.OfType<GUIPopup>().Take(1);
        T widget = layers.SelectMany(layer => layer.GetComponentsInChildren<T>()).FirstOrDefault(w => w.name == name);
        if (widget == null)
            refused = Layers().Any(layer => layer.GetComponentsInChildren<T>().Any(w => w.name == name)) ? name + " is under the open popup" : "no " + kind + " '" + name + "' on screen";
        return widget;
    }

    /// <summary>Returns null when the command ran and frames are to follow, else what to print: a one-line answer when it could not run, or what it drew.</summary>
    string Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        GameManager mission = CGame.gameManager;
        if (MissionCommands.Contains(words[0]) && mission == null)
            return "no mission is running";

        switch (words[0])
        {
            case "tap":
                string refused;
                UIButton button = Touched<UIButton>(arg, "button", out refused);
                if (button == null)
                    return refused;
                return button.Tap() ? null : arg + " is disabled";
            case "drag":
                string[] drag = arg.Split(' ');
                float to;
                if (drag.Length != 2 || !float.TryParse(drag[1], NumberStyles.Float, CultureInfo.InvariantCulture, out to) || to < 0f || to > 1f)
                    return "usage: drag NAME POSITION";
                UIScrollList list = Touched<UIScrollList>(drag[0], "scroll list", out refused);
                if (list == null)
                    return refused;
                // The finger goes down on the list, the list follows it to the position, and it lifts.
                Input.SetMouseButton(0, true);
                float from = list.ScrollPosition;
                for (int i = 1; i <= DragFrames; i++)
                {
                    list.ScrollListTo(Mathf.Lerp(from, to, (float)i / DragFrames));
                    Run(1);
                }
                Input.SetMouseButton(0, false);
                return null;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, out key))
                    return "unknown key '" + arg + "'";
                Input.SetKey(key, true);
                Run(1);
                Input.SetKey(key, false);
                return null;
            case "pad":
                if (arg == "none")
                    Input.SetJoystickNames();
                else
                    Input.SetJoystickNames(arg);
                return null;
            case "axis":
                string[] axis = arg.Split(' ');
                float value;
                if (axis.Length != 2 || !float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    return "usage: axis NAME VALUE";
                Input.SetAxis(axis[0], value);
                return null;
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    return "usage: wait SECONDS";
                Run(Mathf.Max(1, (int)Math.Round(seconds / FrameTime)));
                return null;
            case "alert":
                if (!EtceteraAndroidManager.IsAlertShown)
                    return "no alert is shown";
                if (arg == "cancel")
                    EtceteraAndroidManager.RaiseAlertCancelled();
                else
                    EtceteraAndroidManager.RaiseAlertButtonClicked(arg);
                return null;
            case "panel":
                if (arg != "hide")
                    return "usage: panel hide";
                MoreGamesPanelController.Instance.Hide();
                return null;
            case "radio":
                int radio;
                if (!int.TryParse(arg, out radio))
                    return "usage: radio N";
                MilitaryRadio.PlayMilitaryRadio((MilitaryRadio.eType)radio);
                return null;
            case "zone":
                // Unity's physics: the helicopter flies into the level's ambient zone.
                AmbientColorSwitch zone = Resources.FindObjectsOfTypeAll<AmbientColorSwitch>()[0];
                Host.Trigger(zone.gameObject, mission.helicopter.collider);
                return null;
            case "gizmos":
                // The editor's scene view.
                Gizmos.Drawn.Clear();
                Host.Send("OnDrawGizmos");
                return string.Join("\n", Gizmos.Drawn.Select(drawn => "wire cube " + drawn.color + " center " + drawn.center + " size " + drawn.size));
            case "step":
                Tutorial[] tutorial = Resources.FindObjectsOfTypeAll<Tutorial>();
                if (tutorial.Length == 0)
                    return "no tutorial is running";
                if (tutorial[0].currentState == Tutorial.eTutorialState.Restore)
                    return "the tutorial is at its last step";
                tutorial[0].currentState++;
                return null;
            case "tag":
            case "complete":
            case "fail":
                if (words[0] == "tag")
                    mission.DogTagFound();
                else if (words[0] == "complete")
                    mission.MissionCompleted();
                else
                {
                    GameManager.eDeathType death;
                    if (!Enum.TryParse(arg, out death))
                        return "death types: " + string.Join(", ", Enum.GetNames(typeof(GameManager.eDeathType)));
                    mission.MissionFailed(death);
                }
                return null;
            case "quit":
                End();
                return "";
            default:
                return "commands: tap NAME, drag NAME POSITION, key KEYCODE, pad NAME|none, axis NAME VALUE, wait SECONDS, alert BUTTON|cancel, panel hide, tag, complete, fail DEATHTYPE, radio N, zone, step, gizmos, quit";
        }
    }
}
