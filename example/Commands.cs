/*
 * Turns one line of a text script into one action on the running scene, then advances the game by
 * exactly one frame through Host. The first word picks the command. Pointer, key and wait commands
 * call Host directly. Click, pick and type find an active object by name and build a deferred
 * action, which Host.Frame runs inside the next frame. Any bad input becomes a one-line error and
 * no frame passes. Show builds the screen dump from the scene's components and from what the ad,
 * social and Android objects have recorded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The commands of the start (shared/DESIGN.md, "The start"): each runs, then one frame passes.
/// Only `show` and mistakes print.
/// </summary>
public static class Commands
{
    /// <summary>Set once `quit` has run.</summary>
    public static bool HasQuit;

    // The share intent's text, as the Android bridge stand-in records it.
    const string SharedText = "putExtra(EXTRA_TEXT, ";

    /// <summary>
    /// Usage lines for the commands that take arguments; they are read only when an argument is
    /// missing or unparsable.
    /// </summary>
    static readonly Dictionary<string, string> Usage = new Dictionary<string, string>
    {
        { "down", "down X Y" },
        { "move", "move X Y" },
        { "click", "click NAME" },
        { "pick", "pick NAME N" },
        { "type", "type NAME TEXT" },
        { "key", "key NAME" },
        { "wait", "wait SECONDS" },
    };

    public static string Run(string line)
    {
        // Splits into at most three pieces: the command, its first argument, and the rest of the
        // line with its inner spaces. For example, "type CheatHintInput 5 more" gives ["type",
        // "CheatHintInput", "5 more"].
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank line does nothing, and unlike every other successful command it does not
            // advance a frame.
            return "";
        }

        // Only show fills this; every other successful command returns an empty string.
        string output = "";
        // Clicks, picks and typed text reach the game inside the next frame, after its Starts, as
        // Unity's event system delivers them.
        Action uiEvent = null;
        try
        {
            switch (words[0])
            {
                case "down":
                case "move":
                    // Argument rejoins the pieces and they are split again on spaces. "move 10 20"
                    // gives "10 20", then x 10 and y 20. A missing Y makes xy[1] throw
                    // IndexOutOfRangeException, which reports usage.
                    string[] xy = Argument(words).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Host.SetPointer(Number(xy[0]), Number(xy[1]), true);
                    break;
                case "up":
                    // Releases at the pointer's current position, so up needs no coordinates.
                    Vector3 at = Input.mousePosition;
                    Host.SetPointer(at.x, at.y, false);
                    break;
                case "click":
                    uiEvent = Click(Find(words));
                    break;
                case "pick":
                    Dropdown dropdown = Part<Dropdown>(words);
                    // "pick SnapDropdown 2" selects option 2. A missing N or extra words such as
                    // "2 3" fail to parse and report usage.
                    int option = int.Parse(words[2], CultureInfo.InvariantCulture);
                    // Setting the value runs the dropdown's onValueChanged listeners, but only
                    // when the frame runs this action.
                    uiEvent = () => dropdown.value = option;
                    break;
                case "type":
                    InputField field = Part<InputField>(words);
                    // With no text the field is cleared. The text keeps any spaces after the name.
                    string text = words.Length > 2 ? words[2] : "";
                    uiEvent = () => field.text = text;
                    break;
                case "key":
                    // The key name is matched without regard to case, so "key escape" gives
                    // KeyCode.Escape. An unknown name throws ArgumentException and its message is
                    // printed.
                    Host.PressKey(Enum.Parse<KeyCode>(Argument(words), true));
                    break;
                case "wait":
                    Host.RunFor(Number(Argument(words)));
                    break;
                case "show":
                    // The dump is taken before the frame that follows it.
                    output = Show();
                    break;
                case "quit":
                    // Quit returns at once, so no frame runs after it.
                    Host.Quit();
                    HasQuit = true;
                    return "";
                default:
                    // Unknown commands also skip the frame.
                    return "error: unknown command " + words[0] + "\n";
            }
        }
        catch (ArgumentException e)
        {
            // Catches the messages from Find, Click and Part and from Enum.Parse. FormatException
            // is not an ArgumentException, so parse failures fall to the next catch.
            return "error: " + e.Message + "\n";
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // The command word is always a key here only if it has a usage entry; words[0] itself
            // always exists because empty input returned earlier.
            return "error: usage: " + Usage[words[0]] + "\n";
        }

        // Runs after every successful command except quit. uiEvent is null for the pointer, key,
        // wait and show commands.
        Host.Frame(uiEvent);
        return output;
    }

    static Action Click(GameObject go)
    {
        // A Button is preferred over a Toggle on the same object, and a disabled component counts
        // as absent.
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button != null && button.enabled)
        {
            // Returns the bound Invoke, so the button's listeners run later inside the frame, not
            // now.
            return button.onClick.Invoke;
        }
        else if (toggle != null && toggle.enabled)
        {
            // Flipping isOn fires the toggle's onValueChanged listeners when the action runs.
            return () => toggle.isOn = !toggle.isOn;
        }
        else
        {
            throw new ArgumentException(go.name + " is no button or toggle");
        }
    }

    static T Part<T>(string[] words) where T : Component
    {
        GameObject go = Find(words);
        // Errors name both the object and the missing component type, for example "SnapDropdown
        // has no InputField".
        T part = go.GetComponent<T>();
        if (part == null)
        {
            throw new ArgumentException(go.name + " has no " + typeof(T).Name);
        }
        return part;
    }

    // The active object named by the command's first argument.
    static GameObject Find(string[] words)
    {
        string name = words[1];
        // GameObject.Find sees only active objects, so a closed popup's buttons report "no active
        // object". A missing name makes words[1] throw IndexOutOfRangeException, which reports
        // usage.
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return go;
    }

    // Everything after the command word.
    static string Argument(string[] words)
    {
        // ["wait", "1.5"] gives "1.5". ["move", "3", "4"] gives "3 4". With only the command word,
        // words[1] throws and usage is reported.
        return words.Length > 2 ? words[1] + " " + words[2] : words[1];
    }

    static float Number(string text)
    {
        // Invariant culture makes "1.5" parse on any locale, while "1,5" fails and reports usage.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The screen as text: each active label with its text, each shown line with its points
    /// (world units: pixel = 360 + 100 x, 640 + 100 y), the open popup windows, then what the
    /// device did.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        // FindObjectsOfType returns components on active objects only, so labels inside closed
        // windows are not listed.
        foreach (Component part in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // Disabled or empty Text components are skipped. TextMesh is checked only for empty
            // text.
            if (part is Text label && label.enabled && label.text.Length > 0)
            {
                text.Append(part.name).Append(": ").Append(label.text).Append('\n');
            }
            else if (part is TextMesh mesh && mesh.text.Length > 0)
            {
                text.Append(part.name).Append(": ").Append(mesh.text).Append('\n');
            }
            else if (part is LineRenderer line && line.enabled && line.positionCount > 0)
            {
                text.Append(part.name).Append(':');
                for (int i = 0; i < line.positionCount; i++)
                {
                    Vector3 p = line.GetPosition(i);
                    // Only x and y are printed, since z plays no part in the screen mapping.
                    text.Append(" (").Append(Format(p.x)).Append(", ").Append(Format(p.y)).Append(')');
                }
                text.Append('\n');
            }
        }

        // The popups line is always written, even as a bare "popups:" when none are open.
        text.Append("popups:");
        foreach (GameObject window in GameScene.Popups)
        {
            // activeInHierarchy also hides a window whose parent is inactive, even if the window
            // itself is active.
            if (window.activeInHierarchy)
            {
                text.Append(' ').Append(window.name);
            }
        }
        text.Append('\n');
        ShowDevice(text);
        return text.ToString();
    }

    // What the stand-ins recorded of the device, a line each where there is something.
    static void ShowDevice(StringBuilder text)
    {
        if (BannerView.current != null && BannerView.current.isShown)
        {
            text.Append("banner: shown\n");
        }
        // Both counts are printed together when either is non-zero, for example "ads: interstitial
        // 1, video 0".
        int videos = RewardBasedVideoAd.Instance.showCount;
        if (InterstitialAd.showCount > 0 || videos > 0)
        {
            text.Append("ads: interstitial ").Append(InterstitialAd.showCount).Append(", video ").Append(videos).Append('\n');
        }
        ShowList(text, "opened", Host.OpenedUrls);
        // Only the last share is reported.
        string shared = AndroidJavaObject.Calls.FindLast(call => call.StartsWith(SharedText));
        if (shared != null)
        {
            // Strips the prefix and the final character. "putExtra(EXTRA_TEXT, hello)" is 27
            // characters: start 21, count 27 - 21 - 1 = 5, giving "hello".
            text.Append("shared: ").Append(shared, SharedText.Length, shared.Length - SharedText.Length - 1).Append('\n');
        }
        ShowList(text, "achievements", Social.reportedProgress);
        // Counts every recorded vibrate call, not just the last.
        int vibrations = AndroidJavaObject.Calls.FindAll(call => call.StartsWith("vibrate(")).Count;
        if (vibrations > 0)
        {
            text.Append("vibrations: ").Append(vibrations).Append('\n');
        }
    }

    static void ShowList(StringBuilder text, string name, List<string> items)
    {
        // Empty lists leave no line at all. Items are joined by single spaces.
        if (items.Count > 0)
        {
            text.Append(name).Append(": ").Append(string.Join(" ", items)).Append('\n');
        }
    }

    static string Format(float value)
    {
        // Keeps at most two decimals and drops trailing zeros: 1.234 gives "1.23", 2 gives "2",
        // -0.5 gives "-0.5".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
