/*
 * The host's scene builder: what Unity would load from the scene and prefab assets. Level 0 holds
 * the CGame root (kept across levels) with the menu and popup layers, sound, plug-ins, adverts,
 * storage, the gamepad hint and the GUI camera; every other level holds the GameManager root with
 * HeliStartup's models and the HUD, and the tutorial level also the Tutorial. The prefab helper
 * builds each object from its fields; this class adds only the data that prefabs carry, and puts
 * each button's label under its button, as the prefabs hold them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>Dog tags shown by each DogTagGUI.</summary>
    public const int DogTags = 3;

    public static void Build(int level)
    {
        if (level == 0)
            BuildMenu();
        else
            BuildMission(level);
    }

    static void BuildMenu()
    {
        // The root survives level loads, so coming back to level 0 must not build a second one.
        if (CGame.Instance != null)
            return;

        CGame game = Prefab.Create<CGame>("CGame");
        // The gamepad hint is its own canvas: showing the canvas shows the hint's object.
        GamepadHint hint = game.GamepadCanvas;
        Object.Destroy(hint.canvas.gameObject);
        hint.canvas = hint.gameObject.AddComponent<Canvas>();
        hint.gameObject.AddComponent<CanvasGroup>();
        MenuLayer menu = Add<MenuLayer>(game, "MenuLayer");
        PopupLayer popups = Add<PopupLayer>(game, "PopupLayer");
        foreach (Component layer in new Component[] { menu, popups })
            foreach (FieldInfo field in layer.GetType().GetFields())
                if (field.GetValue(layer) is Component screen)
                    LabelsUnderButtons(screen);
        Add<SoundManager>(game, "SoundManager");
        Add<PluginManager>(game, "PluginManager");
        Add<AdvertManager>(game, "AdvertManager");
        Storage storage = Add<Storage>(game, "Storage");

        storage.p_Helicopters = new Helicopter[4];
        storage.p_Weapons = new HeliWeapon[4];
        for (int i = 0; i < 4; i++)
        {
            storage.p_Helicopters[i] = Helicopter((HelicopterInfo.eType)i, true);
            storage.p_Weapons[i] = Weapon((WeaponInfo.eType)i, true);
        }

        OptionsGUI options = popups.p_OptionsGUI;
        Container(options.p_GameCreditsTitle.gameObject).AddComponent<PackedSprite>();
        Container(options.p_GameCreditsName.gameObject).AddComponent<PackedSprite>();
        // Spacers: a screen's height and more before and after the credits, a gap between two credits.
        Container(options.p_GameCreditsStartEmpty).AddComponent<PackedSprite>().SetSize(0f, 800f);
        Container(options.p_GameCreditsEmpty).AddComponent<PackedSprite>().SetSize(0f, 100f);

        Medals(popups.p_MissionCompletedGUI.ps_medal_gold, popups.p_MissionCompletedGUI.ps_medal_silver, popups.p_MissionCompletedGUI.ps_medal_bronze);
        Medals(popups.p_MissionFailedGUI.ps_medal_gold, popups.p_MissionFailedGUI.ps_medal_silver, popups.p_MissionFailedGUI.ps_medal_bronze);
        Tags(popups.p_MissionCompletedGUI.p_DogTagGUI);
        Tags(popups.p_MissionFailedGUI.p_DogTagGUI);
    }

    static void BuildMission(int level)
    {
        GameManager manager = Prefab.Create<GameManager>("GameManager");
        HeliStartup startup = Add<HeliStartup>(manager, "HeliStartup");
        startup.heliModels = new GameObject[4];
        startup.weaponModels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            startup.heliModels[i] = Helicopter((HelicopterInfo.eType)i, false).gameObject;
            startup.heliModels[i].transform.parent = startup.transform;
            startup.weaponModels[i] = Weapon((WeaponInfo.eType)i, false).gameObject;
            startup.weaponModels[i].transform.parent = startup.transform;
        }

        // A zone of the level's scripts: entering it blends the ambient light, and the editor draws
        // its bounds.
        AmbientColorSwitch zone = Add<AmbientColorSwitch>(manager, "AmbientZone");
        zone.color = new Color(0.2f, 0.3f, 0.5f);
        Collider area = zone.gameObject.AddComponent<Collider>();
        area.isTrigger = true;
        area.bounds = new Bounds(new Vector3(0, 30, 200), new Vector3(80, 60, 120));
        zone.gameObject.AddComponent<GizmoDrawer>();
        LabelsUnderButtons(manager);

        if (level == (int)CGame.eApplicationLevel.tutorial)
            Add<Tutorial>(manager, "Tutorial");
    }

    /// <summary>Puts each label lbl_X under its button btn_X (the main menu's lbl_controlhint under btn_controller_help), so that a hidden button hides its label.</summary>
    static void LabelsUnderButtons(Component screen)
    {
        foreach (SpriteText label in screen.GetComponentsInChildren<SpriteText>(true))
        {
            if (!label.name.StartsWith("lbl_"))
                continue;
            Transform button = label.transform.parent.FindChild(label.name == "lbl_controlhint" ? "btn_controller_help" : "btn_" + label.name.Substring(4));
            if (button != null)
                label.transform.parent = button;
        }
    }

    static T Add<T>(Component root, string name) where T : Component
    {
        T component = Prefab.Create<T>(name);
        component.transform.parent = root.transform;
        return component;
    }

    static Helicopter Helicopter(HelicopterInfo.eType type, bool template)
    {
        Helicopter heli = template ? Prefab.Template<Helicopter>(type.ToString()) : Prefab.Create<Helicopter>(type.ToString());
        heli.type = type;
        heli.gameObject.tag = "Player";
        heli.gameObject.AddComponent<Rigidbody>();
        heli.gameObject.AddComponent<Collider>();
        GameObject trigger = template ? Prefab.Template("AwakeTrigger") : Prefab.Create("AwakeTrigger");
        trigger.AddComponent<Collider>().isTrigger = true;
        trigger.transform.parent = heli.transform;
        return heli;
    }

    static HeliWeapon Weapon(WeaponInfo.eType type, bool template)
    {
        HeliWeapon weapon = template ? Prefab.Template<HeliWeapon>(type.ToString()) : Prefab.Create<HeliWeapon>(type.ToString());
        weapon.type = type;
        return weapon;
    }

    static GameObject Container(GameObject item)
    {
        item.AddComponent<UIListItemContainer>();
        return item;
    }

    static void Medals(params PackedSprite[] medals)
    {
        foreach (PackedSprite medal in medals)
            medal.gameObject.AddComponent<Animation>();
    }

    static void Tags(DogTagGUI dogTags)
    {
        dogTags.tags = new List<GameObject>();
        for (int i = 0; i < DogTags; i++)
        {
            GameObject tag = Prefab.Template("tag_" + (i + 1));
            tag.AddComponent<Animation>();
            tag.transform.parent = dogTags.transform;
            dogTags.tags.Add(tag);
        }
    }
}
