using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host as its command loop does; each launch starts a fresh engine.
/// </summary>
static class Host
{
    /// <summary>
    /// A launch with empty prefs, or with the ones a former launch saved at path.
    /// </summary>
    public static string Launch(string path = null)
    {
        path ??= Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        PlayerPrefs.FilePath = path;
        Program.Start();
        return path;
    }

    /// <summary>
    /// A later launch, which lands on the main menu.
    /// </summary>
    public static void Menu()
    {
        string path = Launch();
        Run("wait 0.5");
        PlayerPrefs.Save();
        Launch(path);
        Run("wait 0.1");
    }

    public static string Run(params string[] commands) => string.Concat(commands.Select(Program.Command));

    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static GameObject Object(string name) => Engine.LiveObjects.First(go => go.name == name);

    public static T Find<T>(string name) => Object(name).GetComponent<T>();
}
