// The host's prefabs and Resources: the two singletons, the 31 player skins, the floating text,
// the explosion effect, and the stage generator with its stages.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    /// <summary>
    /// Skins by rank, in SkinManager's order: English and Korean names.
    /// </summary>
    public static readonly (string rank, string names)[] Skins =
    {
        ("Common", "Rat/쥐 Ox/소 Tiger/호랑이 Rabbit/토끼 Dragon/용 Snake/뱀 Horse/말 Goat/양 Monkey/원숭이 Rooster/닭 Dog/개 Pig/돼지 Cat/고양이"),
        ("Epic", "Fox/여우 Wolf/늑대 Bear/곰 Panda/판다 Koala/코알라 Owl/부엉이 Penguin/펭귄 Frog/개구리"),
        ("Unique", "Shark/상어 Whale/고래 Eagle/독수리 Lion/사자 Octopus/문어 Turtle/거북이"),
        ("Legend", "Phoenix/불사조 Unicorn/유니콘"),
        ("Hidden", "Ghost/유령 Alien/외계인")
    };

    public const int MaxStage = 6;
    public const int StageLength = 10;

    public static GameObject GameController;
    public static GameObject AudioController;
    public static GameObject Explosion;
    public static GameObject StageGenerator;
    public static AudioMixer Mixer;

    public static void Make()
    {
        Mixer = new AudioMixer { name = "Mixer" };
        GameController = Engine.Prefab(() =>
        {
            GameObject go = Obj("GameController");
            GameController gc = go.AddComponent<GameController>();
            gc.animator = go.AddComponent<Animator>();
            gc.papapanel = Picture("papapanel", go.transform).gameObject;
            gc.canvasRaycaster = gc.papapanel.AddComponent<GraphicRaycaster>();
            return go;
        });
        AudioController = Engine.Prefab(() =>
        {
            GameObject go = Obj("AudioController");
            AudioController ac = go.AddComponent<AudioController>();
            ac.SFX_AudioScource = go.AddComponent<AudioSource>();
            ac.BGM_AudioScource = go.AddComponent<AudioSource>();
            ac.SFX_AudioClip = Sounds("scene_move button_click out_button_click shop_button_click logo_1 logo_2 fall_down coin_up explode_touch gift_result gift_rise heart_beat ingame_result player_die");
            ac.BGM_AudioClip = Sounds("main_bgm ingame_bgm");
            return go;
        });
        foreach ((string rank, string names) in Skins)
        {
            foreach (string skin in names.Split(' '))
            {
                string name = skin.Split('/')[0];
                Engine.ResourceTable["Prefabs/Players/" + name] = Engine.Prefab(() => Player(name));
            }
        }
        Engine.ResourceTable["Prefabs/FloatingText"] = Engine.Prefab(() =>
        {
            FloatingText text = Rect("FloatingText", null).AddComponent<FloatingText>();
            text.damageText = text.gameObject.AddComponent<Text>();
            return text.gameObject;
        });
        Explosion = Engine.Prefab(() => Obj("Explosion"));
        StageGenerator = Engine.Prefab(() =>
        {
            StageGenerator generator = Add<StageGenerator>("StageGenerator");
            generator.startStage = Engine.Prefab(() => Stage("StartStage", 0));
            generator.stageObjects = new GameObject[30];
            for (int i = 0; i < 30; i++)
            {
                int index = i;
                generator.stageObjects[i] = Engine.Prefab(() => Stage("Stage" + index, index + 1));
            }
            generator.MaxStage = MaxStage;
            generator.updateAmount = MaxStage / 3;
            return generator.gameObject;
        });
    }

    static AudioClip[] Sounds(string names) => System.Array.ConvertAll(names.Split(' '), Sound);

    static GameObject Player(string skin)
    {
        GameObject go = Obj(skin);
        go.tag = "Player";
        Player player = go.AddComponent<Player>();
        player.playerSprite = go.AddComponent<SpriteRenderer>();
        player.defaultSprite = player.playerSprite.sprite = Art(skin);
        player.hitSprite = Art(skin + "_hit");
        player.flySprite = Art(skin + "_fly");
        player.deadSprite = Art(skin + "_dead");
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        player.animator = go.AddComponent<Animator>();
        go.AddComponent<AudioSource>().clip = Sound("skill");
        go.AddComponent<AudioSource>().clip = Sound("hit");
        player.radiusLine = Hide(Obj("RadiusLine", go.transform));
        player.maxPower = 100;
        player.consumePower = 20;
        player.powerRecovery = 20;
        player.recovering = true;
        return go;
    }

    /// <summary>
    /// A section StageLength wide: its points, an EnterZone at the entrance (none on the start
    /// section, where the ball appears), a coin, terrain and a thorn floor below.
    /// </summary>
    static GameObject Stage(string name, int number)
    {
        GameObject root = Obj(name);
        MapInfo info = root.AddComponent<MapInfo>();
        info.startPoint = Obj("Start", root.transform).transform;
        info.endPoint = Obj("End", root.transform, StageLength, 0).transform;
        info.spawnPoint = Obj("Spawn", root.transform, 2, 1).transform;
        if (number > 0)
        {
            GameObject zone = Obj("EnterZone", root.transform, 0.5f, 0);
            Box(zone, 1, 40, true);
            EnterZone enter = zone.AddComponent<EnterZone>();
            enter.defaultScale = number % 2 == 0;
            enter.cameraScale = 1.6f;
        }
        GameObject coin = Obj("Coin", root.transform, StageLength / 2, 1);
        coin.tag = "Item";
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        coin.AddComponent<ConsumeItem>();
        GameObject terrain = Obj("Terrain", root.transform, StageLength / 2, -3);
        terrain.tag = "Terrian";
        Box(terrain, 3, 0.5f);
        GameObject thorns = Obj("Thorns", root.transform, StageLength / 2, -8);
        thorns.tag = "Thorn";
        Box(thorns, StageLength, 1);
        return root;
    }
}
