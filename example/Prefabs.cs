// The host's prefabs and Resources: the two singletons, the 31 player skins, the floating text,
// the explosion effect, and the stage generator with its stages.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Make fills the prefab fields and Resources entries below; until it runs the GameObject fields
/// stay null, so Scenes.Register calls it before registering any scene builder.
/// </summary>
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

    /// <summary>
    /// With the generator's check once a second adding MaxStage / 3 sections, sections come at
    /// 200 m a second, faster than the ball can keep flying on the taps that its charge allows.
    /// </summary>
    public const int MaxStage = 6;
    /// <summary>
    /// The gap between a section's start and end points, and the width of its EnterZone and of the
    /// part of its thorn floor that lies under the section.
    /// </summary>
    public const int StageLength = 100;

    /// <summary>
    /// Farther than the ball flies in a run: how far the thorn floor reaches back under removed
    /// sections and how high the entrance zones reach.
    /// </summary>
    const float Reach = 10000;

    /// <summary>
    /// The thorn floor's depth, more than the ball falls in a physics step.
    /// </summary>
    const float Depth = 20;

    public static GameObject GameController;
    public static GameObject AudioController;
    public static GameObject Explosion;
    public static GameObject StageGenerator;
    public static GameObject Rock;
    public static AudioMixer Mixer;

    public static void Make()
    {
        // Only the mixer is created directly; OptionManager in the main menu is handed this same
        // instance.
        Mixer = new AudioMixer { name = "Mixer" };
        // Each prefab is passed to Engine.Prefab as a builder function rather than as a ready
        // object.
        GameController = Engine.Prefab(() =>
        {
            GameObject go = Obj("GameController");
            GameController gc = go.AddComponent<GameController>();
            // The raycaster sits on papapanel; Program checks whether it is active and enabled to
            // decide that the screen is covered by a scene move.
            gc.animator = go.AddComponent<Animator>();
            gc.papapanel = Picture("papapanel", go.transform).gameObject;
            gc.canvasRaycaster = gc.papapanel.AddComponent<GraphicRaycaster>();
            go.AddComponent<UnityAdsHelper>();
            return go;
        });
        AudioController = Engine.Prefab(() =>
        {
            GameObject go = Obj("AudioController");
            AudioController ac = go.AddComponent<AudioController>();
            ac.SFX_AudioScource = go.AddComponent<AudioSource>();
            ac.BGM_AudioScource = go.AddComponent<AudioSource>();
            // The order of the names sets each clip's index in the array.
            ac.SFX_AudioClip = Sounds("scene_move button_click out_button_click shop_button_click logo_1 logo_2 fall_down coin_up explode_touch gift_result gift_rise heart_beat ingame_result player_die");
            ac.BGM_AudioClip = Sounds("main_bgm ingame_bgm");
            return go;
        });
        // Walks all five ranks, 13 + 8 + 6 + 2 + 2 = 31 skins, registering each under
        // Prefabs/Players/ plus its English name; the rank itself is not used here.
        foreach ((string rank, string names) in Skins)
        {
            foreach (string skin in names.Split(' '))
            {
                // Keeps the part before the slash, so Rat/쥐 gives Rat.
                string name = skin.Split('/')[0];
                // name is declared inside the loop, so each builder captures its own skin rather
                // than the last one.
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
        Rock = Engine.Prefab(() =>
        {
            GameObject rock = Obj("Rock");
            // The same Terrian spelling as the terrain and the platform hazards in Stage and
            // Hazard.
            rock.tag = "Terrian";
            rock.AddComponent<Rigidbody2D>();
            rock.AddComponent<CircleCollider2D>();
            return rock;
        });
        StageGenerator = Engine.Prefab(() =>
        {
            StageGenerator generator = Add<StageGenerator>("StageGenerator");
            // Number 0 marks the start section: Stage skips the EnterZone and the hazard for it.
            generator.startStage = Engine.Prefab(() => Stage("StartStage", 0));
            generator.stageObjects = new GameObject[30];
            for (int i = 0; i < 30; i++)
            {
                // Copied per iteration so each builder keeps its own index: Stage0 is built as
                // section 1 and Stage29 as section 30, matching Hazard's 1 to 30 range.
                int index = i;
                generator.stageObjects[i] = Engine.Prefab(() => Stage("Stage" + index, index + 1));
            }
            generator.MaxStage = MaxStage;
            // Integer division: 6 / 3 gives 2.
            generator.updateAmount = MaxStage / 3;
            return generator.gameObject;
        });
    }

    /// <summary>
    /// Splits on single spaces, so the names must be separated by exactly one space each.
    /// </summary>
    static AudioClip[] Sounds(string names) => System.Array.ConvertAll(names.Split(' '), Sound);

    static GameObject Player(string skin)
    {
        GameObject go = Obj(skin);
        go.tag = "Player";
        Player player = go.AddComponent<Player>();
        player.playerSprite = go.AddComponent<SpriteRenderer>();
        // The chained assignment makes the renderer start on the default sprite; the other sprites
        // add a suffix to the skin name, e.g. Fox_hit.
        player.defaultSprite = player.playerSprite.sprite = Art(skin);
        player.hitSprite = Art(skin + "_hit");
        player.flySprite = Art(skin + "_fly");
        player.deadSprite = Art(skin + "_dead");
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        player.animator = go.AddComponent<Animator>();
        // Two AudioSources in a fixed order, skill before hit; neither is stored on the Player.
        go.AddComponent<AudioSource>().clip = Sound("skill");
        go.AddComponent<AudioSource>().clip = Sound("hit");
        // The radius line is a child that starts inactive.
        player.radiusLine = Hide(Obj("RadiusLine", go.transform));
        player.maxPower = 100;
        player.consumePower = 20;
        player.powerRecovery = 20;
        player.recovering = true;
        return go;
    }

    /// <summary>
    /// A section StageLength wide: its points, an EnterZone over the whole section (none on the
    /// start section, where the ball appears), a coin, terrain, a thorn floor below and its hazard.
    /// </summary>
    static GameObject Stage(string name, int number)
    {
        GameObject root = Obj(name);
        MapInfo info = root.AddComponent<MapInfo>();
        // Start is at the section's origin and End StageLength to its right, so a section spans
        // local x 0 to 100; Spawn sits at (2, 1).
        info.startPoint = Obj("Start", root.transform).transform;
        info.endPoint = Obj("End", root.transform, StageLength, 0).transform;
        info.spawnPoint = Obj("Spawn", root.transform, 2, 1).transform;
        if (number > 0)
        {
            // Centred at x 50, y 10000 / 2 - 8 = 4992; with the 100 by 10000 box below, it covers
            // x 0 to 100 and y -8 to 9992, the whole section width.
            GameObject zone = Obj("EnterZone", root.transform, StageLength / 2, Reach / 2 - 8);
            Box(zone, StageLength, Reach, true);
            EnterZone enter = zone.AddComponent<EnterZone>();
            // Alternates by section: even numbers give true and odd ones false, so section 1 is
            // false and section 2 true.
            enter.defaultScale = number % 2 == 0;
            enter.cameraScale = 1.6f;
        }
        // The coin is a trigger tagged Item at (5, 1), near the spawn point.
        GameObject coin = Obj("Coin", root.transform, 5, 1);
        coin.tag = "Item";
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        coin.AddComponent<ConsumeItem>();
        // A solid 3 by 0.5 block below the coin at (5, -3).
        GameObject terrain = Obj("Terrain", root.transform, 5, -3);
        terrain.tag = "Terrian";
        Box(terrain, 3, 0.5f);
        // Centre x is (100 - 10000) / 2 = -4950 and the width 10100, so the floor runs from x
        // -10000 to 100: it reaches back Reach under earlier sections and ends at this section's
        // end. Centre y is -7.5 - 10 = -17.5 with depth 20, so its top sits at -7.5.
        GameObject thorns = Obj("Thorns", root.transform, (StageLength - Reach) / 2, -7.5f - Depth / 2);
        thorns.tag = "Thorn";
        Box(thorns, StageLength + Reach, Depth);
        if (number > 0)
        {
            Hazard(root.transform, number);
        }
        return root;
    }

    /// <summary>
    /// Returns the same object so tagging can be chained inside Box and Hide calls.
    /// </summary>
    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Section n (1 to 30) has hazard (n - 1) % 12; sections 13 to 24 take the other options.
    /// </summary>
    static void Hazard(Transform stage, int number)
    {
        // Only sections 13 to 24 give 1: (13 - 1) / 12 = 1 and (24 - 1) / 12 = 1, while 1 to 12
        // give 0 and 25 to 30 give 2, so those take the first options.
        bool other = (number - 1) / 12 == 1;
        // Every hazard starts at (7, 0) in its section, to the right of the coin and terrain at x
        // 5.
        GameObject go = Obj("Hazard", stage, 7, 0);
        // Twelve cases cycle: section 14 gives 13 % 12 = 1, the boost brick with the other
        // options; sections 25 to 30 repeat cases 0 to 5.
        switch ((number - 1) % 12)
        {
            case 0:
                BigBall ball = go.AddComponent<BigBall>();
                // Gravity 0 keeps the big ball from falling.
                go.AddComponent<Rigidbody2D>().gravityScale = 0;
                go.AddComponent<CircleCollider2D>();
                // The trigger is a band 1 wide and 40 tall at x 3, ahead of the ball at 7, and is
                // handed the ball and a power of 300; the Stopper at x 9 is a solid 0.5 by 4 box
                // tagged Trigger.
                BigBallTrigger trigger = Add<BigBallTrigger>("BigBallTrigger", stage, 3, 0);
                Box(trigger.gameObject, 1, 40, true);
                trigger.bigBall = ball;
                trigger.power = 300;
                Box(Tagged(Obj("Stopper", stage, 9, 0), "Trigger"), 0.5f, 4);
                break;
            case 1:
                BoostBrick boost = go.AddComponent<BoostBrick>();
                Box(go, 1, 1);
                // Sections 1 to 12 and 25 to 30 use the plus booster; sections 13 to 24 switch to
                // a fixed booster with its angle set to -45.
                boost.plusBooster = !other;
                boost.fixedBooster = other;
                boost.setAngle = other;
                boost.angle = -45;
                boost.plusPower = 5;
                boost.maxPower = 20;
                break;
            case 2:
                Box(go, 1, 1);
                go.AddComponent<CountUpBlock>().regenTime = 2;
                break;
            case 3:
                CrystalSpawner crystals = go.AddComponent<CrystalSpawner>();
                crystals.crystals = new GameObject[5];
                // Five hidden trigger crystals tagged Item, spaced x -2 to 2 at height 2 around
                // the hazard, stored in the spawner's array.
                for (int i = 0; i < 5; i++)
                {
                    GameObject crystal = Tagged(Obj("Crystal", go.transform, i - 2, 2), "Item");
                    crystal.AddComponent<CircleCollider2D>().isTrigger = true;
                    crystal.AddComponent<ConsumeItem>();
                    crystals.crystals[i] = Hide(crystal);
                }
                break;
            case 4:
                go.AddComponent<CircleCollider2D>().isTrigger = true;
                // Only a trigger collider with Explode at power 10; no Rigidbody2D is added.
                go.AddComponent<Explode>().power = 10;
                break;
            case 5:
                Box(Tagged(go, "Terrian"), 1, 1);
                HitAnimation hit = go.AddComponent<HitAnimation>();
                hit.animator = go.AddComponent<Animator>();
                // delete is on for sections 1 to 12 and 25 to 30; delObject is the hazard object
                // itself, with delTime 1.
                hit.delete = !other;
                hit.delTime = 1;
                hit.delObject = go;
                break;
            case 6:
                KnifeController knives = go.AddComponent<KnifeController>();
                // Three knives tagged Thorn at x -1, 0 and 1, height 3 above the hazard, each 0.3
                // by 1 with its own Animator.
                for (int i = 0; i < 3; i++)
                {
                    GameObject knife = Tagged(Obj("Knife", go.transform, i - 1, 3), "Thorn");
                    knife.AddComponent<Animator>();
                    Box(knife, 0.3f, 1);
                }
                knives.delay = 0.2f;
                // The repeat and reverse switches are on only for sections 13 to 24.
                knives.repeat = other;
                knives.repeatCount = 2;
                knives.repeatDelay = 0.5f;
                knives.repeatEndDelay = 1;
                knives.reverse = other;
                break;
            case 7:
                Box(Tagged(go, "Terrian"), 1, 1);
                go.AddComponent<Rigidbody2D>().gravityScale = 0;
                // Reads back the body added just above and starts it moving up at 1 unit a second.
                go.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);
                MoveTerrian move = go.AddComponent<MoveTerrian>();
                move.speed = 2;
                // The fixed 90 angle is on for the first options; sections 13 to 24 get rotation
                // at speed 5 instead.
                move.haveAngle = !other;
                move.angle = 90;
                move.rotation = other;
                move.rotate_speed = 5;
                move.deleteTime = 5;
                break;
            case 8:
                PipeController pipes = go.AddComponent<PipeController>();
                for (int i = 0; i < 3; i++)
                {
                    // Three Thorn pipes at x -1, 0 and 1; each 0.5 by 2 collider starts disabled
                    // and is handed to its TriggerTimeController with waitTime 0.2 and during 0.5.
                    GameObject pipe = Tagged(Obj("Pipe", go.transform, i - 1, 0), "Thorn");
                    pipe.AddComponent<Animator>();
                    TriggerTimeController timer = pipe.AddComponent<TriggerTimeController>();
                    timer.col = Box(pipe, 0.5f, 2);
                    timer.col.enabled = false;
                    timer.waitTime = 0.2f;
                    timer.during = 0.5f;
                }
                pipes.delay = 1;
                pipes.minusDelay = 0.2f;
                pipes.repeatEndDelay = 3;
                pipes.reverse = other;
                break;
            case 9:
                // Moves this hazard up from the default (7, 0) to (7, 3).
                go.transform.localPosition = new Vector3(7, 3, 0);
                TerrianSpawner spawner = go.AddComponent<TerrianSpawner>();
                // Rock is assigned earlier in Make than the StageGenerator builder, so it is set
                // by the time a section is built.
                spawner.terrian = Rock;
                spawner.spawnDelay = 2;
                break;
            case 10:
                TerrianRandomSpawner random = go.AddComponent<TerrianRandomSpawner>();
                random.positions = new Transform[5];
                for (int i = 0; i < 5; i++)
                {
                    // Five spawn points at x -2 to 2, height 3; Max_spawning is 2 and spawnDelay
                    // 2.
                    random.positions[i] = Obj("Point", go.transform, i - 2, 3).transform;
                }
                random.terrian = Rock;
                random.Max_spawning = 2;
                random.spawnDelay = 2;
                break;
            case 11:
                // A 2 by 0.5 Terrian platform whose TerrianTriggerRotate has a rotation of 90; the
                // RotateTrigger band, 1 wide and 40 tall at x 3, is linked to it with a 0.5 delay.
                Box(Tagged(go, "Terrian"), 2, 0.5f);
                TerrianTriggerRotate rotate = go.AddComponent<TerrianTriggerRotate>();
                rotate.rotation = 90;
                TerrianTrigger turn = Add<TerrianTrigger>("RotateTrigger", stage, 3, 0);
                Box(turn.gameObject, 1, 40, true);
                turn.ttr = rotate;
                turn.delay = 0.5f;
                break;
        }
    }
}
