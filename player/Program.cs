// The start: does Unity's part (scenes, frames, touch, keys, button clicks) from commands typed one a line, and prints the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelviNia.TJAndroid.Pay;
using BelviNia.TJAndroid.TJMiniAd;
using BelviNia.TJIOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Makes float.Parse and the dump's "0.##" formats use a dot on any machine, so scripts and
        // printed values read the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        string line;
        // Reads until end of input. An exception from one command, such as a missing word or a bad
        // number, is printed and the next line still runs.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("exception: " + e);
            }
        }
    }

    public static void Execute(string line)
    {
        // Words are split on spaces with empty ones dropped. A blank line, or one whose first word
        // starts with #, is skipped without being echoed.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "scene":
                SceneManager.LoadScene(words[1]);
                break;
            case "frames":
                // frames N calls Host.Frame N times; at 1/60 s each, frames 60 advances Time.time
                // by one second.
                for (var i = 0; i < int.Parse(words[1]); i++)
                {
                    Host.Frame();
                }
                break;
            case "click":
                Click(words[1], words[2], words.Length > 3 ? int.Parse(words[3]) : (int?) null);
                break;
            case "touch":
            case "mouse":
                Host.Touch(float.Parse(words[1]), float.Parse(words[2]), words[0] == "touch");
                break;
            case "move":
                Host.Move(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "release":
                Host.Release();
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "prefs":
                // prefs KEY VALUE stores an int when the value parses as one. So 5 is then read by
                // GetInt, and abc only by GetString.
                if (int.TryParse(words[2], out var number))
                {
                    PlayerPrefs.SetInt(words[1], number);
                }
                else
                {
                    PlayerPrefs.SetString(words[1], words[2]);
                }
                break;
            case "ads":
                TJCfg.adOpen = words[1] == "on";
                break;
            case "dump":
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                Dump(SceneManager.GetActiveScene().GetRootGameObjects().Select(o => o.transform).ToArray(), "  ");
                break;
            case "channel":
                // channel NAME ARGS... builds the PayBase subclass of that name from PayBase's
                // assembly with its parameterless constructor, installs it on TJSDKBase.Instance,
                // then calls Init with the remaining words. GetType with true throws for an
                // unknown name.
                var channel = (PayBase) Activator.CreateInstance(typeof(PayBase).Assembly.GetType("BelviNia.TJAndroid.Pay." + words[1], true));
                TJSDKBase.Instance.payBase = channel;
                channel.Init(words.Skip(2).ToArray());
                break;
            case "pay":
                // pay A B TEXT... joins the words from the fourth on back with single spaces as
                // the third argument; the callback logs the result.
                TJSDKBase.Instance.payBase.Pay(words[1], words[2], string.Join(" ", words.Skip(3)), ok => Debug.Log("pay result: " + ok));
                break;
            case "login":
                TJSDKBase.Instance.payBase.OnLoginGame();
                break;
            case "switch":
                TJSDKBase.Instance.payBase.OnSwitchAccount();
                break;
            case "quit":
                TJSDKBase.Instance.payBase.OnExitGame();
                break;
            case "applepay":
                // Any applepay subcommand other than init or buy restores purchases; all three
                // report through this one logging callback.
                Action<string, bool> answer = (id, ok) => Debug.Log("apple pay result: " + id + " " + ok);
                if (words[1] == "init")
                {
                    ApplePay.Instance.Init(answer);
                }
                else if (words[1] == "buy")
                {
                    ApplePay.Instance.Pay(words[2], answer);
                }
                else
                {
                    ApplePay.Instance.RestorePay(answer);
                }
                break;
            case "push":
                if (words[1] == "cancel")
                {
                    LocalPush.Instance.CancelLocalNotification();
                }
                else
                {
                    LocalPush.Instance.RegisterLocalNotification(int.Parse(words[1]), string.Join(" ", words.Skip(2)));
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line.Trim());
                break;
        }
    }

    // a UI button's click: METHOD on the component of OBJECT that has it
    static void Click(string objectName, string methodName, int? argument)
    {
        var go = GameObject.Find(objectName);
        // Takes the first MonoBehaviour whose type has a public method of that name.
        var behaviour = go?.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(methodName) != null);
        if (behaviour == null)
        {
            Console.WriteLine(go == null ? "no active object " + objectName : "no method " + methodName + " on " + objectName);
            return;
        }
        var method = behaviour.GetType().GetMethod(methodName);
        var arguments = method.GetParameters()
            .Select((p, i) => i == 0 && argument.HasValue ? Convert.ChangeType(argument.Value, p.ParameterType) : p.DefaultValue).ToArray();
        // Calling an iterator method only builds the iterator, so its body runs only once it is
        // started as a coroutine on that behaviour.
        if (method.Invoke(behaviour, arguments) is IEnumerator routine)
        {
            behaviour.StartCoroutine(routine);
        }
    }

    static void Dump(Transform[] siblings, string indent)
    {
        // Fold gives a null transform for lines that already show their whole subtree, so only
        // expanded objects recurse, each level two spaces deeper.
        foreach (var (t, text) in Fold(siblings))
        {
            Console.WriteLine(indent + text);
            if (t != null)
            {
                Dump(Children(t), indent + "  ");
            }
        }
    }

    // siblings as the screen shows them: off-screen ones folded, like ones counted once, small subtrees on one line
    static IEnumerable<(Transform, string)> Fold(Transform[] siblings)
    {
        for (var i = 0; i < siblings.Length; i++)
        {
            var t = siblings[i];
            // A button with 3 children has Size 4 and goes on one line. An inactive object always
            // does, and Inline shows nothing inside it.
            var small = Size(t) <= 12 || !t.gameObject.activeSelf;
            var same = 1;
            // Small on-screen siblings merge while the next one's one-line text is identical,
            // giving e.g. "Star x3". An off-screen sibling swallows the following off-screen ones
            // into "A .. C (off screen)".
            while (i + same < siblings.Length && (OnScreen(t) ? small && Inline(siblings[i + same]) == Inline(t) : !OnScreen(siblings[i + same])))
            {
                same++;
            }
            i += same - 1;
            var count = same > 1 ? " x" + same : "";
            yield return !OnScreen(t) ? (null, t.name + (same > 1 ? " .. " + siblings[i].name : "") + " (off screen)")
                : small ? (null, Inline(t) + count) : (t, Describe(t) + count);
        }
    }

    static string Inline(Transform t)
    {
        // Recurses through Fold, so nested children fold the same way inside the braces.
        return Describe(t) + (t.childCount > 0 && t.gameObject.activeSelf ? " { " + string.Join(", ", Fold(Children(t)).Select(f => f.Item2)) + " }" : "");
    }

    static Transform[] Children(Transform t) { return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray(); }
    static int Size(Transform t) { return 1 + Children(t).Sum(Size); }
    /// <summary>
    /// On screen means world x within 650 of zero for the object or any descendant; Size counts the
    /// object plus all its descendants.
    /// </summary>
    static bool OnScreen(Transform t) { return Math.Abs(t.position.x) <= 650 || Children(t).Any(OnScreen); }

    static string Describe(Transform t)
    {
        var text = t.GetComponent<Text>();
        var slider = t.GetComponent<Slider>();
        var image = t.GetComponent<Image>();
        var sprite = t.GetComponent<SpriteRenderer>();
        var lineRenderer = t.GetComponent<LineRenderer>();
        var group = t.GetComponent<CanvasGroup>();
        // Appends only what differs from a default: quoted text, slider value over max, fill and
        // alpha below 1, sprite name, point count, and the z angle when rotation isn't near
        // identity.
        return t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + (text != null ? " \"" + text.text + "\"" : "")
               + (slider != null ? " [" + slider.value.ToString("0.##") + " / " + slider.maxValue.ToString("0.##") + "]" : "")
               + (image != null && image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.##") : "")
               + (sprite != null && sprite.sprite != null ? " sprite " + sprite.sprite.name : "")
               + (sprite != null && sprite.color.a < 1 ? " alpha " + sprite.color.a.ToString("0.##") : "")
               + (lineRenderer != null && lineRenderer.positionCount > 0 ? " points " + lineRenderer.positionCount : "")
               + (group != null && group.alpha < 1 ? " alpha " + group.alpha.ToString("0.##") : "")
               + (t.localRotation.w < 0.99999f ? " rotated " + t.localEulerAngles.z.ToString("0.#") : "");
    }
}
