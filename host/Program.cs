/*
 * Drives the game from text commands. Main chooses the prefs path, registers the scenes, loads
 * Loading, then passes each non-blank input line to Run until input ends or a line starts with
 * quit, and saves PlayerPrefs after the loop. Run checks minimum argument counts, then either
 * prints the screen (Show) or acts through EngineDriver by invoking button listeners, setting
 * slider values, moving objects, feeding pointer input frame by frame or advancing time. Show and
 * Click share the visibility tests Shown, InView and TakesInput and the button naming of
 * ButtonNames, so a name printed by show is the one click accepts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads Loading and reads the player's commands from standard
/// input, one a line. The screen goes to standard output, the engine log to standard error.
/// </summary>
static class Program
{
    static void Main()
    {
        // An unset or empty variable falls back to the relative path prefs.txt.
        string prefs = Environment.GetEnvironmentVariable("PLATFORMER_PREFS");
        EngineDriver.PrefsPath = string.IsNullOrEmpty(prefs) ? "prefs.txt" : prefs;
        // Scenes are registered before the first scene is loaded by name.
        Scenes.Register();
        EngineDriver.LoadFirstScene("Loading");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Null separators split on any whitespace and RemoveEmptyEntries drops the gaps, so
            // "click   Play" gives ["click", "Play"].
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // quit has to be the first word; the rest of that line is ignored and the save after
            // the loop still runs.
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Run(words[0], words.Skip(1).ToArray());
            }
            catch (FormatException)
            {
                // Covers the FormatException Run throws for too few arguments and the one
                // float.Parse or int.Parse throws for unreadable numbers; an integer too large for
                // frames raises OverflowException and goes to the general handler instead.
                Console.Error.WriteLine("bad command: " + line);
            }
            catch (Exception e)
            {
                // Any other exception, including one thrown by game code during the command, goes
                // to the engine log and the loop carries on.
                Debug.LogError(e);
            }
        }

        // As the engine does when the application quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Minimum argument counts only; show, tap and unknown words are not listed and skip the check.
    /// Extra words are allowed because click, slide and move join them into multi-word names.
    /// </summary>
    static readonly Dictionary<string, int> s_argumentCounts = new Dictionary<string, int>
    {
        { "click", 1 }, { "slide", 2 }, { "drag", 4 }, { "move", 3 }, { "wait", 1 }, { "frames", 1 }, { "scene", 1 }
    };

    internal static void Run(string command, string[] args)
    {
        // Only a shortfall is rejected: "slide Music" has one argument against two and throws,
        // while "slide Music Volume 0.5" reads the name "Music Volume" and the value 0.5.
        if (s_argumentCounts.TryGetValue(command, out int count) && args.Length < count)
        {
            throw new FormatException();
        }
        switch (command)
        {
            case "show":
                Show();
                break;
            case "click":
                Click(string.Join(" ", args));
                break;
            case "slide":
                // The last word is the value and the words before it, joined with single spaces,
                // form the slider name.
                Slide(string.Join(" ", args.Take(args.Length - 1)), Number(args[args.Length - 1]));
                break;
            case "drag":
                Drag(new Vector3(Number(args[0]), Number(args[1]), 0f), new Vector3(Number(args[2]), Number(args[3]), 0f));
                break;
            case "tap":
                // Press, then release at the current pointer position; each Press runs one frame,
                // so a tap takes two frames.
                Press(Input.mousePosition, true);
                Press(Input.mousePosition, false);
                break;
            case "move":
                // The last two words are x and y and the rest is the object name, e.g. "move
                // Player 3 1" puts Player at (3, 1) with its z unchanged.
                Move(string.Join(" ", args.Take(args.Length - 2)), Number(args[args.Length - 2]), Number(args[args.Length - 1]));
                break;
            case "wait":
                EngineDriver.RunSeconds(Number(args[0]));
                break;
            case "frames":
                // Needs an integer: "frames 2.5" fails to parse and is reported as a bad command.
                EngineDriver.RunFrames(int.Parse(args[0], CultureInfo.InvariantCulture));
                break;
            case "scene":
                Application.LoadLevel(args[0]);
                break;
            default:
                // Unknown commands are written out rather than thrown, so they never reach the
                // handlers in Main.
                Console.Error.WriteLine("unknown command: " + command);
                break;
        }
    }

    static float Number(string text)
    {
        // Invariant culture makes '.' the decimal point whatever the machine's locale, so "0.5"
        // reads the same everywhere.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the scene's name and each shown Text, Button, Slider, Image and SpriteRenderer in
    /// creation order. Buttons that share a name get "#2", "#3" after it, as click takes them.
    /// </summary>
    static void Show()
    {
        // Header line first, then one line per shown component, walking objects in
        // EngineDriver.SceneObjects order and components in GetComponents order.
        Console.WriteLine("scene " + Application.loadedLevelName);
        // Names are computed once up front with the same filter and order as Click uses, so the #n
        // suffixes agree as long as the scene has not changed in between.
        Dictionary<Button, string> buttons = ButtonNames();
        foreach (GameObject go in EngineDriver.SceneObjects)
        {
            foreach (Component component in go.GetComponents<Component>().Where(Shown))
            {
                // Parts outside the camera view are still printed, only tagged, so show lists them
                // while click refuses them.
                string where = InView(component) ? "" : " (off screen)";
                switch (component)
                {
                    // Empty texts are skipped, and newlines become spaces so each entry stays on
                    // one output line.
                    case Text text when text.text != "":
                        Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " ") + where);
                        break;
                    case Button button:
                        // The lookup cannot miss: ButtonNames applied the same Shown filter to the
                        // same objects.
                        Console.WriteLine("button " + buttons[button] + (TakesInput(button) ? "" : " (off)") + where);
                        break;
                    case Slider slider:
                        // Sliders print two decimals, e.g. 0.5 as "0.50", and carry no off-screen
                        // tag.
                        Console.WriteLine("slider " + go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                        break;
                    // Images with no sprite or a fillAmount of 0 are skipped; a partly filled one
                    // adds its fill, e.g. a map path piece at fillAmount 0.4 prints "image Path:
                    // path 0.40 filled".
                    case Image image when image.sprite != null && image.fillAmount > 0f:
                        Console.WriteLine("image " + go.name + ": " + image.sprite.name
                            + (image.fillAmount < 1f ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + " filled" : "") + where);
                        break;
                    case SpriteRenderer sprite when sprite.sprite != null:
                        Animator animator = go.GetComponent<Animator>();
                        // An assigned animator controller's name wins over the sprite's, so an
                        // animated sprite reports a name such as "Ogre Map" instead of its sprite.
                        string art = animator != null && animator.runtimeAnimatorController != null ? animator.runtimeAnimatorController.name : sprite.sprite.name;
                        Vector3 p = go.transform.position;
                        // World position with two decimals, e.g. the Game player placed at (-4, 2)
                        // prints "at -4.00,2.00".
                        Console.WriteLine("sprite " + go.name + ": " + art + " at " + p.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + p.y.ToString("0.00", CultureInfo.InvariantCulture));
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shown: active and enabled, under no disabled canvas or faded-out canvas group.
    /// </summary>
    static bool Shown(Component component)
    {
        // Behaviours must also be enabled; any other component only needs its object active in the
        // hierarchy.
        if (!component.gameObject.activeInHierarchy || (component is Behaviour behaviour && !behaviour.enabled))
        {
            return false;
        }
        // Walks from the component's own object up to the root, so a disabled Canvas or a
        // zero-alpha CanvasGroup anywhere on that chain hides it; that is how the Canvas Panel
        // disables hides a whole panel.
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return false;
            }
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// False for a part of a world-space canvas that lies outside its camera's view.
    /// </summary>
    static bool InView(Component component)
    {
        Canvas canvas = component.GetComponentInParent<Canvas>();
        // Parts with no canvas, on a screen-space canvas, or on a world-space canvas with no
        // camera always count as in view.
        if (canvas == null || canvas.renderMode != RenderMode.WorldSpace || canvas.worldCamera == null)
        {
            return true;
        }
        // Viewport coordinates run from 0 to 1 across the camera's rect, edges included; the map's
        // level buttons sit on such a canvas, so levels scrolled past are marked off screen.
        Vector3 view = canvas.worldCamera.WorldToViewportPoint(component.transform.position);
        return view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f;
    }

    /// <summary>
    /// Interactable, and no canvas group above it blocks input.
    /// </summary>
    static bool TakesInput(Button button)
    {
        if (!button.interactable)
        {
            return false;
        }
        // Checks the whole ancestor chain like Shown, but for input: a group that is not
        // interactable or does not block raycasts disables the button, while group alpha is not
        // looked at here.
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && (!group.interactable || !group.blocksRaycasts))
            {
                return false;
            }
        }
        return true;
    }

    static Dictionary<Button, string> ButtonNames()
    {
        Dictionary<Button, string> names = new Dictionary<Button, string>();
        Dictionary<string, int> counts = new Dictionary<string, int>();
        foreach (GameObject go in EngineDriver.SceneObjects)
        {
            foreach (Button button in go.GetComponents<Button>().Where(Shown))
            {
                // TryGetValue leaves count at 0 for a new name, so in scene order the first button
                // named Close becomes "Close", the second "Close#2", the third "Close#3".
                counts.TryGetValue(go.name, out int count);
                counts[go.name] = ++count;
                names[button] = count == 1 ? go.name : go.name + "#" + count;
            }
        }
        return names;
    }

    static void Click(string name)
    {
        // A default KeyValuePair has a null Key, so no match yields null; matching is exact and
        // case-sensitive.
        Button button = ButtonNames().FirstOrDefault(pair => pair.Value == name).Key;
        if (button == null)
        {
            Console.Error.WriteLine("click: no button " + name + " on screen");
        }
        else if (!TakesInput(button) || !InView(button))
        {
            // A button that cannot take input or is out of view is reported, not invoked; when it
            // is accepted only its onClick listeners run, with no pointer events and no frames.
            Console.Error.WriteLine("click: " + name + " does not take input now");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    static void Slide(string name, float value)
    {
        // Slider names get no numbering, so with duplicates the first shown, interactable one in
        // scene order wins, and only one Slider per object is looked at.
        Slider slider = EngineDriver.SceneObjects.Select(go => go.GetComponent<Slider>())
            .FirstOrDefault(s => s != null && s.name == name && Shown(s) && s.interactable);
        if (slider == null)
        {
            Console.Error.WriteLine("slide: no slider " + name + " on screen");
        }
        else
        {
            slider.value = value;
        }
    }

    /// <summary>
    /// Presses at the start, moves the pointer over ten frames and lets go at the end.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        // The press frame plus ten held frames, the last already at the end point, then one
        // release frame at to: twelve frames in all, e.g. from (0, 0) to (100, 0) moves 10 units
        // per held frame.
        Press(from, true);
        for (int i = 1; i <= 10; i++)
        {
            Press(Vector3.Lerp(from, to, i / 10f), true);
        }
        Press(to, false);
    }

    static void Press(Vector3 position, bool held)
    {
        // The pointer state is set before the single frame is run.
        EngineDriver.SetPointer(position, held);
        EngineDriver.RunFrames(1);
    }

    static void Move(string name, float x, float y)
    {
        // Takes the first active object with that exact name; only x and y are replaced, and z is
        // kept.
        GameObject target = EngineDriver.SceneObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        if (target == null)
        {
            Console.Error.WriteLine("move: no object " + name);
        }
        else
        {
            target.transform.position = new Vector3(x, y, target.transform.position.z);
        }
    }
}
