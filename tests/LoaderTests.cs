using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoaderTests
{
    static GameObject Singletons(out GameObject audio)
    {
        audio = Engine.Prefab(() =>
        {
            GameObject go = new GameObject("AudioController");
            AudioController ac = go.AddComponent<AudioController>();
            ac.SFX_AudioScource = go.AddComponent<AudioSource>();
            ac.BGM_AudioScource = go.AddComponent<AudioSource>();
            ac.SFX_AudioClip = new AudioClip[14];
            ac.BGM_AudioClip = new[] { new AudioClip(), new AudioClip() };
            return go;
        });
        return Engine.Prefab(() =>
        {
            GameObject go = new GameObject("GameController");
            GameController gc = go.AddComponent<GameController>();
            gc.animator = go.AddComponent<Animator>();
            gc.papapanel = new GameObject("papapanel");
            gc.papapanel.transform.SetParent(go.transform);
            gc.canvasRaycaster = gc.papapanel.AddComponent<GraphicRaycaster>();
            return go;
        });
    }

    [Fact]
    public void FirstLaunchSeedsTheDefaultsAndALaterLoaderMakesNoSecondSingleton()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Engine.Reset();
        GameObject game = Singletons(out GameObject audio);
        for (int i = 0; i < 6; i++)
        {
            Engine.Scenes[i] = () =>
            {
                Loader loader = new GameObject("Loader").AddComponent<Loader>();
                loader.gameController = game;
                loader.audioController = audio;
            };
        }
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
        Assert.Equal("true", PlayerPrefs.GetString("CommonSkin1"));
        Assert.Equal("Rat", PlayerPrefs.GetString("CurrentSkin"));
        Assert.Equal(0, PlayerPrefs.GetInt("RadiusLineActive", -1));
        Assert.Equal(5, PlayerPrefs.GetInt("RadiusLineCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("Money", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("Noads", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayCount", -1));
        GameController first = GameController.instance;
        AudioController firstAudio = AudioController.instance;
        SceneManager.LoadScene(1);
        Engine.Run(0.1f);
        Assert.Same(first, GameController.instance);
        Assert.Same(firstAudio, AudioController.instance);
        Assert.Single(Engine.LiveObjects, go => go.name == "GameController(Clone)");
        Assert.Single(Engine.LiveObjects, go => go.name == "AudioController(Clone)");
    }
}
