// The console host: the Unity player's part. It builds the scenes in code (Scenes.cs), reads commands from
// standard input, runs frames and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input: Boot builds the boot scene, then loads the menu scene and
/// runs frames, and Main then hands each input line to Execute and writes its reply to standard
/// output until quit is set or input ends. Execute either holds keys while running frames for a
/// number of seconds, clicks the first active button of a given name, or returns the active scene's
/// object tree as Show builds it. Show recurses through active objects, writing each one's
/// position, any rotation, and what its text, image, button, animator and audio components hold.
/// </summary>
public static class Host
{
    /// <summary>
    /// Set by the Application.quitting handler below; Main's read loop and the wait loop both check
    /// it, so a quit during a wait stops the remaining frames and ends input.
    /// </summary>
    public static bool quit;

    static Host()
    {
        Application.quitting += () => quit = true;
    }

    public static void Main()
    {
        Boot();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Execute(line));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                // Only parse and index errors reach here: an unknown key name (ArgumentException),
                // seconds that are not a number (FormatException) or wait without seconds
                // (IndexOutOfRangeException); any other exception ends the program.
                Console.WriteLine("? " + line);
            }
        }
    }

    // Builds "boot", then loads "menu" and lets its objects start.
    public static void Boot()
    {
        Engine.Reset();
        // Cleared here so that a second Boot after a quit runs again.
        quit = false;
        Scenes.Register();
        SceneManager.LoadScene("boot");
        Engine.Frame();
        SceneManager.LoadScene("menu");
        Engine.Frame();
        Engine.Frame();
    }

    // wait SECONDS [KEY ...] | click NAME | show
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Words after the seconds are KeyCode names, matched case-sensitively, held for
                // the whole wait and released after it.
                Input.Hold(words.Skip(2).Select(Enum.Parse<KeyCode>).ToArray());
                // The wait is rounded to whole frames: if deltaTime were 0.02, wait 1 would run 50
                // frames and a wait under 0.01 none. InvariantCulture keeps the decimal point a
                // dot in any locale.
                for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0 && !quit; frames--)
                {
                    Engine.Frame();
                }
                Input.Hold();
                return "";
            case "click":
                // The name is the rest of the raw line, so it may hold spaces; Substring(5) drops
                // the word click.
                string name = line.Trim().Substring(5).Trim();
                // The first active object of that name that has a Button, in hierarchy order; a
                // button under an inactive parent is never found, and Click itself does nothing on
                // one that is not interactable.
                Button button = Engine.Hierarchy().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    return "no button " + name + "\n";
                }
                button.Click();
                return "";
            case "show":
                StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Show(root.transform, 0, screen);
                }
                return screen.ToString();
            case null:
                return "";
            default:
                return "? " + line + "\n";
        }
    }

    // An active object, indented by depth: name, position, rotation where it has one, then what its components show.
    static void Show(Transform t, int depth, StringBuilder screen)
    {
        GameObject g = t.gameObject;
        // An inactive object hides its whole subtree.
        if (!g.activeSelf)
        {
            return;
        }
        screen.Append(new string(' ', 2 * depth)).Append(g.name).Append(' ').Append(t.position);
        Vector3 angles = t.localRotation.eulerAngles;
        // eulerAngles lie in [0, 360), so a turn of -90 degrees prints as 270; a zero rotation is
        // left out.
        if (angles != Vector3.zero)
        {
            screen.Append(" rotation ").Append(angles);
        }
        Text text = g.GetComponent<Text>();
        if (text != null)
        {
            screen.Append(" \"").Append(text.text).Append("\" alpha ").Append(Number(text.color.a));
        }
        Image image = g.GetComponent<Image>();
        if (image != null)
        {
            screen.Append(" alpha ").Append(Number(image.color.a));
        }
        Button button = g.GetComponent<Button>();
        if (button != null)
        {
            screen.Append(" interactable ").Append(button.interactable);
        }
        Animator animator = g.GetComponent<Animator>();
        if (animator != null)
        {
            // Floats print with two places; other values, such as bools, print as their ToString
            // gives them, e.g. True.
            screen.Append(" animator").Append(string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + (p.Value is float f ? Number(f) : p.Value))));
        }
        AudioSource audio = g.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying)
        {
            screen.Append(" playing");
        }
        screen.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1, screen);
        }
    }

    static string Number(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
