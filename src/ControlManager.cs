/*
 * Maps the attached controller to a button profile and turns its input into discrete button
 * events. DetectController matches Input.GetJoystickNames against each profile's controllerNames
 * and sets the current profile and connection state. UpdateInput, run once per frame, then fires
 * OnButtonPressed once per new press and once per stick push, while GetButton and GetAxis answer
 * polling queries. Every mapping array is indexed by eControlButton value, so the enum order and
 * each array's order must agree.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ControlManager
{
    /// <summary>
    /// The numeric values index every profile's mapping array, so adding or reordering members
    /// needs the same change in every mapping.
    /// </summary>
    public enum eControlButton
    {
        OK,
        BACK,
        LEFT,
        RIGHT,
        UP,
        DOWN,
        FIRE1,
        FIRE2,
        PAUSE,
        BACK2
    }

    /// <summary>
    /// Order matters: DetectController takes the first profile with a matching name, and
    /// profiles[0] is the start and fallback profile.
    /// </summary>
    public static List<IControlProfile> profiles;

    /// <summary>
    /// Raised by UpdateInput for each new button press or stick push.
    /// </summary>
    public static Action<eControlButton> OnButtonPressed;
    /// <summary>
    /// Raised by DetectController when it finds a controller while none was connected, and when it
    /// finds none while one was.
    /// </summary>
    public static Action<bool> OnControllerConnected;


    private static bool _IsControllerConnected;
    public static bool IsControllerConnected
    {
        get
        {
            return _IsControllerConnected;
        }
        set
        {
            _IsControllerConnected = value;
        }
    }

    private static IControlProfile currentProfile;

    /// <summary>
    /// True only while UpdateInput is scanning and dispatching; it is cleared again on every path
    /// that reached the scan.
    /// </summary>
    public static bool ControlManagerUpdateInput = false;
    /// <summary>
    /// Last button reported. The cast value -1 means none, which lets the next press of any button
    /// fire.
    /// </summary>
    static eControlButton lastKey = eControlButton.UP;
    /// <summary>
    /// Seconds during which UpdateInput ignores all input; counts down in unscaled time.
    /// </summary>
    public static float sleep = 0;
    /// <summary>
    /// Set while a stick is past the threshold, so a held stick fires one event instead of one per
    /// frame.
    /// </summary>
    private static bool block;

    static ControlManager()
    {
        profiles = new List<IControlProfile>();

        profiles.Add(new PAndroidTVRemote());
        profiles.Add(new PNexusPlayerGamepad());
        profiles.Add(new PNexusPlayerRemote());
        profiles.Add(new PMogaProAndroid());
        profiles.Add(new PAndroidTVGamepad());
        profiles.Add(new PGenericAndroidGamepad());
        profiles.Add(new PNVidiaShieldController());
        profiles.Add(new PPlayStation3Android());
        profiles.Add(new PSamsungGP20());
        profiles.Add(new PPlayStation4Android());
        profiles.Add(new PXbox360Android());

        // Before any detection the first profile, PAndroidTVRemote, is in use.
        currentProfile = profiles[0];
    }

    /// <summary>
    /// Controllers are tried in the order Unity reports them, then profiles in list order; the
    /// first match wins and returns at once. When nothing matches and a controller had been
    /// connected, the profile falls back to profiles[0] and the connected state is cleared.
    /// </summary>
    public static void DetectController()
    {
        string[] controllers = Input.GetJoystickNames();

        foreach (string controller in controllers)
        {
            foreach (var profile in profiles)
            {
                foreach (string name in profile.controllerNames)
                {
                    bool ok = false;

                    // On Google Play, empty names and profiles whose ToString text contains Remote
                    // never match by name. Any non-remote profile also matches a controller whose
                    // name contains NVIDIA, so such a controller gets the first non-remote profile
                    // in list order.
                    if (PlatformChecker.PlatformType == PlatformTypes.GooglePlay)
                    {
                        bool remote = profile.ToString().Contains("Remote");

                        ok = name == controller && !name.Equals(string.Empty) && !remote;
                        if (!ok && !remote)
                        {
                            ok = controller.Contains("NVIDIA");
                        }
                    }
                    else
                    {
                        // Elsewhere a plain exact match is required, and an empty name counts as a
                        // match too.
                        ok = name == controller;
                    }

                    if (ok)
                    {
                        currentProfile = profile;
                        // The event fires only on the change from disconnected to connected, not
                        // on every detection.
                        if (!IsControllerConnected)
                        {
                            IsControllerConnected = true;
                            if (OnControllerConnected != null)
                                OnControllerConnected(true);
                        }

                        return;
                    }

                }

            }
        }


        if (IsControllerConnected)
        {
            currentProfile = profiles[0];
            if (OnControllerConnected != null)
                OnControllerConnected(false);

            IsControllerConnected = false;
        }
    }

    /// <summary>
    /// Returns true while the mapped key is held. With checkAxis, buttons mapped to an arrow key
    /// also count when AxisToKey reports that same arrow; for example, LEFT mapped to LeftArrow is
    /// true with H1 at -0.8.
    /// </summary>
    public static bool GetButton(eControlButton key, bool checkAxis = false)
    {
        if (Input.GetKey(currentProfile.mapping[(int)key]))
        {
            return true;
        }

        if (!checkAxis) return false;
        KeyCode keycode = currentProfile.mapping[(int)key];

        if (keycode == KeyCode.LeftArrow || keycode == KeyCode.RightArrow ||
            keycode == KeyCode.UpArrow || keycode == KeyCode.DownArrow)
        {
            KeyCode? axisCode = AxisToKey();
            if (axisCode == null)
            {
                return false;
            }
            return axisCode.Value == keycode;
        }

        return false;
    }


    public static void UpdateInput()
    {
        // While sleeping nothing is read, and lastKey keeps its value.
        if (sleep > 0)
        {
            sleep -= Time.unscaledDeltaTime;
            return;
        }

        // Without a controller only the Android Escape key gets through: it clears lastKey so the
        // back button fires even if it was the last report. Outside the editor nothing else is
        // processed without a controller, while in the editor the scan always runs.
        if (!IsControllerConnected && Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            lastKey = (eControlButton)( -1 ); //hacky way to reset buttons after android back button is pressed
        }
        else if (!IsControllerConnected && !Application.isEditor)
        {
            return;
        }

        ControlManagerUpdateInput = true;

        bool pressed = false;

        // Buttons are scanned in enum order. The first held one is reported, and then the method
        // returns, unless it is lastKey: that ends the scan, so a button held across frames, or a
        // key that two buttons share, fires once.
        foreach (eControlButton key in Enum.GetValues(typeof(eControlButton)))
        {
            if (Input.GetKey(currentProfile.mapping[(int)key]))
            {
                pressed = true;
                if (lastKey == key)
                    break;
                if (OnButtonPressed != null && lastKey != key)
                {
                    lastKey = key;
                    OnButtonPressed(key);

                    ControlManagerUpdateInput = false;
                    return;
                }
            }
        }

        // The stick is read even when a held button was already found, but a stick direction is
        // never stored in lastKey.
        KeyCode? direction = AxisToKey();

        // A stick direction fires only on the first frame past the threshold, and not when the
        // same direction was the last button reported.
        if (!block && OnButtonPressed != null)
        {
			if (direction == KeyCode.LeftArrow && direction != null && lastKey != eControlButton.LEFT)
			{
				OnButtonPressed(eControlButton.LEFT);
			}
			else if (direction == KeyCode.RightArrow && direction != null && lastKey != eControlButton.RIGHT)
			{
				OnButtonPressed(eControlButton.RIGHT);
			}
			else if (direction == KeyCode.UpArrow && direction != null && lastKey != eControlButton.UP)
			{
				OnButtonPressed(eControlButton.UP);
			}
			else if (direction == KeyCode.DownArrow && direction != null && lastKey != eControlButton.DOWN)
			{
				OnButtonPressed(eControlButton.DOWN);
			}
		}

        block = (direction != null);

        // When no mapped button is held, lastKey is cleared to -1 so the next press fires, even a
        // repeat of the same button.
        if (!pressed)
        {
            lastKey = (eControlButton)(-1);
        }

        ControlManagerUpdateInput = false;
    }

    /// <summary>
    /// Returns an arrow for the first stick or trigger past 0.5 in this order: left, right, down,
    /// up on sticks 1 and 3, then L2 as left and R2 as right; otherwise null. Conflicts follow that
    /// order, so H1 at -0.7 with V1 at 0.9 gives LeftArrow.
    /// </summary>
    static KeyCode? AxisToKey()
    {
        float direction = 0f;

        direction = Input.GetAxis("H1");
        if (direction < -0.5f) return KeyCode.LeftArrow;

        direction = Input.GetAxis("H3");
        if (direction < -0.5f) return KeyCode.LeftArrow;


        direction = Input.GetAxis("H1");
        if (direction > 0.5f) return KeyCode.RightArrow;

        direction = Input.GetAxis("H3");
        if (direction > 0.5f) return KeyCode.RightArrow;


        direction = Input.GetAxis("V1");
        if (direction < -0.5f) return KeyCode.DownArrow;

        direction = Input.GetAxis("V3");
        if (direction < -0.5f) return KeyCode.DownArrow;


        direction = Input.GetAxis("V1");
        if (direction > 0.5f) return KeyCode.UpArrow;

        direction = Input.GetAxis("V3");
        if (direction > 0.5f) return KeyCode.UpArrow;


        direction = Input.GetAxis("L2");
        if (direction > 0.5f) return KeyCode.LeftArrow;

        direction = Input.GetAxis("R2");
        if (direction > 0.5f) return KeyCode.RightArrow;

        return null;
    }

    /// <summary>
    /// Reads the H and V axes of the given stick number; the result holds the vertical value in x
    /// and the horizontal value in y.
    /// </summary>
    public static Vector2 GetAxis(int stick)
    {
        float valX = Input.GetAxis("H" + stick);
        float valY = Input.GetAxis("V" + stick);

        return new Vector2(valY, valX);
    }

    /// <summary>
    /// Sets lastKey to UP rather than none, so an UP already held is not reported until it is
    /// released and pressed again.
    /// </summary>
    public static void ResetButtons()
    {
        lastKey = eControlButton.UP;
    }
}

public class PAmazonGamepad : IControlProfile
{
    public PAmazonGamepad()
    {
        controllerNames = new string[]
        {
            "Amazon Fire Game Controller",
        };
        // Entries follow eControlButton order, from OK first to BACK2 last.
        mapping = new KeyCode[]
        {
			KeyCode.JoystickButton0, //ok
            KeyCode.Escape  , //back
			KeyCode.JoystickButton4, //left
			KeyCode.JoystickButton5, //right
            KeyCode.UpArrow, //up
			KeyCode.DownArrow, //down
			KeyCode.JoystickButton2, //fire1
			KeyCode.JoystickButton3, //fire2
			KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
		};
    }
}

public class PAmazonRemote : IControlProfile
{
    public PAmazonRemote()
    {
        controllerNames = new string[]
        {
            "Amazon Fire TV Remote"
        };
        mapping = new KeyCode[]
        {
			KeyCode.JoystickButton0, //ok
			KeyCode.Escape, //back
			KeyCode.LeftArrow, //left
			KeyCode.RightArrow, //right
			KeyCode.UpArrow, //up
			KeyCode.DownArrow, //down
			KeyCode.UpArrow, //fire1
			KeyCode.JoystickButton1, //fire2
            KeyCode.Escape //pause
		};
    }
}


/// <summary>
/// Matches joysticks named exactly Gamepad, ASUS GAMEPAD TV500BG or NVIDIA. LEFT and FIRE1 share
/// button 4, and RIGHT and FIRE2 share button 5.
/// </summary>
public class PAndroidTVGamepad : IControlProfile
{
    public PAndroidTVGamepad()
    {
        controllerNames = new string[]
        {
            "Gamepad", "ASUS GAMEPAD TV500BG", "NVIDIA"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton0, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.JoystickButton4, //left
            KeyCode.JoystickButton5, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

/// <summary>
/// As profiles[0], this is both the starting profile and the fallback after a controller goes away.
/// </summary>
public class PAndroidTVRemote : IControlProfile
{
    public PAndroidTVRemote()
    {
        controllerNames = new string[]
        {            
            "touch-input",
            "navigation-input"
        };
        mapping = new KeyCode[]
        {
			KeyCode.JoystickButton0, //ok
			KeyCode.Escape, //back
			KeyCode.LeftArrow, //left
			KeyCode.RightArrow, //right
			KeyCode.UpArrow, //up
			KeyCode.DownArrow, //down
			KeyCode.UpArrow, //fire1
			KeyCode.JoystickButton0, //fire2
            KeyCode.Escape, //pause
            KeyCode.Escape, //back2
		};
    }
}

/// <summary>
/// With an empty controllerNames, name matching can never select this profile.
/// </summary>
public class PAppleMFI : IControlProfile
{
    public PAppleMFI()
    {
        controllerNames = new string[0];
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton14, //ok
            KeyCode.JoystickButton13, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton15, // fire1
            KeyCode.JoystickButton12, //fire2
            KeyCode.JoystickButton13, //pause
            KeyCode.Escape //escape2
        };
    }
}

/// <summary>
/// OK on button 2 and BACK and PAUSE on button 1 is a layout that recurs in several profiles below.
/// </summary>
public class PGenericAndroidGamepad : IControlProfile
{
    public PGenericAndroidGamepad()
    {
        controllerNames = new string[]
        {
            "Broadcom Bluetooth HID",
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

public class PKeyboard : IControlProfile
{
    public PKeyboard()
    {
        controllerNames = new string[]
        {
            "Keyboard"
        };
        mapping = new KeyCode[]
        {
            KeyCode.Return, //ok
            KeyCode.Escape, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.LeftControl, //fire1
            KeyCode.LeftShift,//fire2
            KeyCode.P, //pause
            KeyCode.Escape //escape2
        };
    }
}

public class PMogaProAndroid : IControlProfile
{
    public PMogaProAndroid()
    {
        controllerNames = new string[]
        {
            "Moga Pro HID"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

/// <summary>
/// BACK and PAUSE both use Escape here, and the BACK2 slot uses button 1.
/// </summary>
public class PNexusPlayerGamepad : IControlProfile
{
    public PNexusPlayerGamepad()
    {
        controllerNames = new string[]
        {
            "ASUS Gamepad",
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton0, //ok
            KeyCode.Escape, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.Escape, //pause
            KeyCode.JoystickButton1  //power
        };
    }
}

public class PNexusPlayerRemote : IControlProfile
{
    public PNexusPlayerRemote()
    {
        controllerNames = new string[]
        {
            "Google Nexus Remote"
        };
        mapping = new KeyCode[]
        {
			KeyCode.JoystickButton0, //ok
			KeyCode.Escape, //back
			KeyCode.LeftArrow, //left
			KeyCode.RightArrow, //right
			KeyCode.UpArrow, //up
			KeyCode.DownArrow, //down
			KeyCode.UpArrow, //fire1
			KeyCode.JoystickButton0, //fire2
            KeyCode.Escape, //pause
            KeyCode.Escape, //back2
            KeyCode.Escape //back
		};
    }
}

public class PNVidiaShieldController : IControlProfile
{
    public PNVidiaShieldController()
    {
        controllerNames = new string[]
        {
            "nvidia_Corporation nvidia_joypad"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

/// <summary>
/// The empty name can match only off Google Play, where exact matching alone is used.
/// </summary>
public class PPlayStation3Android : IControlProfile
{
    public PPlayStation3Android()
    {
        controllerNames = new string[]
        {
            "", "PLAYSTATION(R)3 Controller", "SHENGHIC 2009/0708ZXW-V1Inc. PLAYSTATION(R)3Conteroller",
            "Sony PLAYSTATION(R)3 Controller"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };

    }
}

public class PPlayStation4Android : IControlProfile
{
    public PPlayStation4Android()
    {
        controllerNames = new string[]
        {
            "Sony Computer Entertainment Wireless Controller"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

public class PSamsungGP20 : IControlProfile
{
    public PSamsungGP20()
    {
        controllerNames = new string[]
        {
            "Samsung Game Pad EI-GP20"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

public class PUSBWirelessGamepad : IControlProfile
{
    public PUSBWirelessGamepad()
    {
        // The trailing space is part of the exact name that must match.
        controllerNames = new string[]
        {
            "USB WirelessGamepad "
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}

public class PXbox360Android : IControlProfile
{
    public PXbox360Android()
    {
        controllerNames = new string[]
        {
            "Microsoft X-Box 360 pad"
        };
        mapping = new KeyCode[]
        {
            KeyCode.JoystickButton2, //ok
            KeyCode.JoystickButton1, //back
            KeyCode.LeftArrow, //left
            KeyCode.RightArrow, //right
            KeyCode.UpArrow, //up
            KeyCode.DownArrow, //down
            KeyCode.JoystickButton4, //fire1
            KeyCode.JoystickButton5, //fire2
            KeyCode.JoystickButton1, //pause
            KeyCode.Escape //escape2
        };
    }
}
