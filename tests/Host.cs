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

    /// <summary>
    /// A run just started from the main menu, the ball held still at the origin.
    /// </summary>
    public static void Play(params (string key, int value)[] prefs)
    {
        Menu();
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Run("click Play", "wait 1");
        Hold(Vector2.zero);
        Run("wait 0.02");
    }

    /// <summary>
    /// Puts the ball there at rest, out of gravity's reach.
    /// </summary>
    public static void Hold(Vector2 at)
    {
        Player.instance.transform.position = at;
        Player.instance.rgbd2D.velocity = Vector2.zero;
        Player.instance.rgbd2D.gravityScale = 0;
    }

    public static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    public static string Run(params string[] commands) => string.Concat(commands.Select(Program.Command));

    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static GameObject Object(string name) => Engine.LiveObjects.First(go => go.name == name);

    public static T Find<T>(string name) => Object(name).GetComponent<T>();
}
