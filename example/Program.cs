// The host: plays Unity's part for the game's scripts. It registers the scene builders and the
// Resources table, loads scene 0 and turns commands from standard input into frames, touches and
// button presses (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Command(line));
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A fresh engine with the scenes and resources registered, scene 0 loaded and its first frame
    /// run, Start methods included.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command and returns what it prints.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                Engine.Run(Number(words[1]));
                return "";
            case "tap" when words.Length == 3:
                Engine.Touch(new Vector2(Number(words[1]), Number(words[2])), OverUI());
                Engine.Frame();
                return "";
            case "click" when words.Length == 2:
                return Click(words[1]);
            case "slide" when words.Length == 3:
                Slider slider = Find(words[1])?.GetComponent<Slider>();
                if (slider == null)
                {
                    return "no active slider named " + words[1] + "\n";
                }
                slider.value = Number(words[2]);
                Engine.Frame();
                return "";
            case "show":
                return Show();
            default:
                return "unknown command: " + line.Trim() + "\n";
        }
    }

    /// <summary>
    /// The panels that lie over the play field while they are shown, with the tutorial's pages
    /// (Page1 to Page14): a tap lands on them.
    /// </summary>
    static readonly string[] Panels = { "PausePanel", "RevivePanel", "DiePanel" };

    /// <summary>
    /// True while the scene-move cover's raycaster takes every press and tap.
    /// </summary>
    static bool Covered() => GameController.instance != null && GameController.instance.canvasRaycaster.isActiveAndEnabled;

    /// <summary>
    /// Whether a tap lands on UI: the cover, or a panel over the play field.
    /// </summary>
    static bool OverUI() => Covered() || Engine.LiveObjects.Any(go => go.activeInHierarchy && (Panels.Contains(go.name) || go.name.StartsWith("Page")));

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => Engine.LiveObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

    static string Click(string name)
    {
        if (Covered())
        {
            return "the screen is covered by a scene move: nothing pressed\n";
        }
        GameObject target = Engine.LiveObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy
            && (go.GetComponent<Button>()?.IsInteractable() == true || go.GetComponent<Toggle>()?.IsInteractable() == true));
        if (target == null)
        {
            return "no active button named " + name + "\n";
        }
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        Engine.Frame();
        return "";
    }

    static string Show()
    {
        StringBuilder text = new StringBuilder("scene " + SceneManager.GetActiveScene().buildIndex + "\n");
        foreach (GameObject go in Engine.LiveObjects)
        {
            Text label = go.GetComponent<Text>();
            if (label != null && label.isActiveAndEnabled && label.text.Length > 0)
            {
                text.Append(go.name + ": " + label.text + "\n");
            }
        }
        return text.ToString();
    }
}
