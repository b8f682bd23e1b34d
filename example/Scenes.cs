// The host's scene builders, by build index: 0 main menu, 1 game, 2 skins, 3 shop, 4 tutorial,
// 5 gift. Each wires what Unity's inspector would: the fields the scripts use and the buttons'
// listeners.
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Build;

/// <summary>
/// Each scene's builder is stored in Engine.Scenes under its build index.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Prefabs come first so the prefab fields that the builders read are set before any scene
        // is loaded.
        Prefabs.Make();
        Engine.Scenes[0] = MainMenu;
        // Indexes 1 and 4 share Game; only the tutorial flag differs.
        Engine.Scenes[1] = () => Game(false);
        Engine.Scenes[2] = Skins;
        Engine.Scenes[3] = Shop;
        Engine.Scenes[4] = () => Game(true);
        Engine.Scenes[5] = Gift;
    }

    /// <summary>
    /// Read each time a listener runs, not when the scene is built, so the lambdas below find the
    /// GameController instance current at press time.
    /// </summary>
    static GameController Controller => GameController.instance;

    /// <summary>
    /// Every scene starts here: a Loader holding the two singleton prefabs, then a fresh Canvas
    /// that the scene's UI is parented to.
    /// </summary>
    static Transform Loader()
    {
        Loader loader = Add<Loader>("Loader");
        loader.gameController = Prefabs.GameController;
        loader.audioController = Prefabs.AudioController;
        return Canvas();
    }

    static void MainMenu()
    {
        Transform canvas = Loader();
        Object.Instantiate(Prefabs.AudioController);
        MainUIController ui = Add<MainUIController>("MainUIController");
        ui.numberText = Label("Number", canvas);
        ui.useText = Label("Use", canvas);
        ui.useImage = Picture("UseImage", canvas);
        ui.radiusImage = Picture("RadiusImage", canvas);
        ui.inactiveImage = Art("radius_inactive");
        ui.activeImage = Art("radius_active");
        ui.moneyText = Label("Money", canvas);
        // White at both ends with yellow at the midpoint.
        ui.gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.white, 1) } };
        Press("Play", canvas, () => Controller.GameStart());
        Press("Skins", canvas, () => Controller.SkinScene());
        Press("Shop", canvas, () => Controller.ShopScene());
        Press("Gift", canvas, () => Controller.GiftScene());
        Press("Tutorial", canvas, () => Controller.TutorialScene());
        // Two listeners after the click sound: the controller's toggle first, then the UI's
        // ToggleChange.
        Press("RadiusLine", canvas, () => Controller.RadiusLineToggle(), ui.ToggleChange);
        Press("Logo", canvas, () => Controller.HiddenTouch());

        // The panel exists before the Options button so that button's listener can capture its
        // PanelInfo.
        GameObject options = Rect("OptionsPanel", canvas);
        PanelInfo panel = options.AddComponent<PanelInfo>();
        Press("Options", canvas, () => Controller.ToggleVisibleFadeIn(panel));
        OptionManager manager = Add<OptionManager>("OptionManager");
        manager.mixer = Prefabs.Mixer;
        // Slide drops the slider value, so BgmChange and SfxChange are called with no arguments.
        manager.BgmSlider = Slide("BgmSlider", options.transform, manager.BgmChange);
        manager.SfxSlider = Slide("SfxSlider", options.transform, manager.SfxChange);
        manager.bgmButton = Press("BgmButton", options.transform, manager.ToggleBgmSound);
        manager.sfxButton = Press("SfxButton", options.transform, manager.ToggleSfxSound);
        manager.bgm_activeImage = Art("bgm_on");
        manager.bgm_inActiveImage = Art("bgm_off");
        manager.sfx_activeImage = Art("sfx_on");
        manager.sfx_inActiveImage = Art("sfx_off");
        Press("ClearData", options.transform, () => Controller.ClearData());
        Toggle korean = Picture("Korean", options.transform).gameObject.AddComponent<Toggle>();
        // Set before the listener is attached, so this first value reaches no listener; with no
        // GameController yet it starts off.
        korean.isOn = Controller != null && Controller.korean;
        // Writes the controller's korean flag on every change; Controller is looked up at that
        // moment.
        korean.onValueChanged.AddListener(on => Controller.korean = on);
        // Hidden only after all its children exist; Program's Find and Click skip inactive
        // objects, so nothing in the panel can be pressed or slid until it is shown.
        Hide(options);

        MainGiftTime gift = Add<MainGiftTime>("MainGiftTime");
        gift.msToWait = 100000;
        gift.chestTimer = Label("GiftTimer", canvas);
        SlidePattern pattern = Add<SlidePattern>("SlidePattern");
        pattern.pattern1 = (RectTransform)Rect("Pattern1", canvas).transform;
        // Pattern2 starts 1373 to the left of Pattern1 at x 0.
        pattern.pattern2 = (RectTransform)Rect("Pattern2", canvas, -1373).transform;
        pattern.speed = 3;
    }

    /// <summary>
    /// The game scene; the tutorial is the same scene with its pages in place of TouchExplode.
    /// </summary>
    static void Game(bool tutorial)
    {
        Transform canvas = Loader();
        GameObject camera = Obj("Main Camera");
        // Ten units back along z from the scene's plane at 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CinemachineVirtualCamera follow = Add<CinemachineVirtualCamera>("Virtual Camera");
        Add<CameraManager>("CameraManager");
        UnityAdsHelper ads = Add<UnityAdsHelper>("UnityAdsHelper");

        PlayManager play = Add<PlayManager>("PlayManager");
        // tests is true only in the tutorial.
        play.tests = tutorial;
        play.stageGenerator = Prefabs.StageGenerator;
        play.followCam = follow;
        play.saveCameraScale = 1.333333f;
        play.scoreText = Label("Score", canvas);
        play.earnMoneyLiveText = Label("LiveMoney", canvas);
        play.skill_Image = Picture("SkillImage", canvas);

        GameObject revive = Rect("RevivePanel", canvas);
        play.revivePanel = revive;
        play.reviveScoreText = Label("ReviveScore", revive.transform);
        // Revive goes through this scene's UnityAdsHelper; GiveUp goes straight to PlayManager.
        Press("Revive", revive.transform, ads.ShowSpawnAd);
        Press("GiveUp", revive.transform, play.GiveUpRevive);
        Hide(revive);

        GameObject die = Rect("DiePanel", canvas);
        play.DiePanel = die;
        play.endScoreText = Label("EndScore", die.transform);
        play.bestScoreText = Label("BestScore", die.transform);
        play.earnMoneyText = Label("EarnMoney", die.transform);
        play.totalMoneyText = Label("TotalMoney", die.transform);
        play.newImage = Hide(Picture("New", die.transform, "new").gameObject);
        play.scoreImage = Picture("ScoreImage", die.transform, "score").gameObject;
        // Uses the UnityAdsHelper on the GameController object, not the one in this scene; shared
        // by Home and Retry, where it runs before the scene change.
        UnityAction keptAd = () => Controller.GetComponent<UnityAdsHelper>().ShowDefaultAd();
        Press("Home", die.transform, keptAd, () => Controller.MainScene());
        Press("Retry", die.transform, keptAd, () => Controller.GameStart());
        Hide(die);

        // Kept as a GameObject so the tutorial can hide the skill button.
        GameObject skill = Press("Skill", canvas, play.Skill_Break).gameObject;
        GameObject pause = Rect("PausePanel", canvas);
        // Pause and Continue each run PlayManager's method first, then flip the pause panel's
        // visibility.
        Press("Pause", canvas, play.GamePause, () => Controller.ToggleVisible(pause));
        Press("Continue", pause.transform, play.GameContinue, () => Controller.ToggleVisible(pause));
        Hide(pause);

        // One power bar, handed to TouchExplode or, in the tutorial, to TutorialTouchExplode.
        Image bar = Picture("PowerBar", canvas);
        if (tutorial)
        {
            Tutorial(canvas, bar, skill);
        }
        else
        {
            TouchExplode touch = Add<TouchExplode>("TouchExplode");
            touch.Explosion = Prefabs.Explosion;
            touch.power = 4;
            touch.powerImage = bar;
        }
        ScreenWarning warning = Add<ScreenWarning>("ScreenWarning");
        warning.damageImage = Picture("Warning", canvas);
        // Red at 0.4 alpha.
        warning.flashColour = new Color(1, 0, 0, 0.4f);
        warning.flashSpeed = 5;
        warning.flashTime = 1;
    }

    /// <summary>
    /// 14 pages, each with an OK button; two trigger blocks, tall bands across the field, that the
    /// ball pushed right meets after pages 6 and 12 close.
    /// </summary>
    static void Tutorial(Transform canvas, Image bar, GameObject skill)
    {
        TutorialTouchExplode tutorial = Add<TutorialTouchExplode>("TutorialTouchExplode");
        tutorial.Explosion = Prefabs.Explosion;
        tutorial.power = 4;
        tutorial.powerImage = bar;
        // The skill button starts hidden in the tutorial.
        tutorial.skillButton = Hide(skill);
        tutorial.tutorials = new GameObject[14];
        for (int i = 0; i < 14; i++)
        {
            // The names Page1 to Page14 matter: Program treats any active object whose name starts
            // with Page as UI, so a tap while a page is shown is sent as over UI.
            GameObject page = Rect("Page" + (i + 1), canvas);
            Label("PageText", page.transform, "Tutorial " + (i + 1) + "/14");
            Press("OK", page.transform, tutorial.onDoing);
            // Only page 1 starts active.
            tutorial.tutorials[i] = i == 0 ? page : Hide(page);
        }
        // Blocks at x 200 and 450, each a 1 by 10000 trigger linked back to the tutorial
        // component.
        foreach (float x in new[] { 200f, 450f })
        {
            GameObject block = Obj("TriggerBlock", null, x, 0);
            Box(block, 1, 10000, true);
            block.AddComponent<TriggerBlock>().tt = tutorial;
        }
    }

    static void Skins()
    {
        Transform canvas = Loader();
        GameObject view = Rect("ScrollView", canvas);
        ((RectTransform)view.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        RectTransform content = (RectTransform)Rect("Content", view.transform).transform;
        // Slots follow the Skins order; skinNumber restarts at 1 in each rank, so Cat is Common 13
        // and Fox is Epic 1.
        foreach ((string rank, string names) in Prefabs.Skins)
        {
            string[] ranked = names.Split(' ');
            for (int i = 0; i < ranked.Length; i++)
            {
                // name[0] is the English name, which also names the slot and its sprite; name[1]
                // is the Korean name.
                string[] name = ranked[i].Split('/');
                SkinData slot = Rect(name[0], content).AddComponent<SkinData>();
                slot.rating = rank;
                slot.skinNumber = i + 1;
                slot.skinName = name[0];
                slot.koreanName = name[1];
                slot.image = Picture("Image", slot.transform, name[0]);
                slot.skinImageObject = (RectTransform)slot.image.transform;
                slot.whiteImage = Rect("Silhouette", slot.transform);
                // The new badge starts hidden.
                slot.newImage = Hide(Picture("NewBadge", slot.transform, "new").gameObject);
            }
        }

        SkinManager skins = Add<SkinManager>("SkinManager");
        UnityAdsHelper ads = Add<UnityAdsHelper>("UnityAdsHelper");
        skins.skinPanelParent = content.gameObject;
        skins.skinName = Label("SkinName", canvas);
        skins.skinRank = Label("SkinRank", canvas);
        skins.selectButton = Press("Select", canvas, () => skins.SelectCharacter()).gameObject;
        skins.moneyPanel = Rect("MoneyPanel", canvas);
        skins.moneyText = Label("Money", skins.moneyPanel.transform);
        skins.backButton = Press("Back", canvas, () => Controller.MainScene()).gameObject;
        Press("GiftAd", canvas, ads.MoneyGiftAd);

        GameObject machine = Rect("SlotMachine", canvas);
        skins.slotMachinePanel = machine.AddComponent<PanelInfo>();
        // Draw fades the slot machine panel in; Turn, inside the machine, calls BuySkin.
        skins.rulletButton = Press("Draw", canvas, () => Controller.ToggleVisibleFadeIn(skins.slotMachinePanel)).gameObject;
        skins.rulletTurnButton = Press("Turn", machine.transform, skins.BuySkin).gameObject;
        Button oven = Press("Oven", machine.transform, skins.HiddenTouch);
        skins.ovenAnimator = oven.gameObject.AddComponent<Animator>();
        // Built in rank order, so glows[0] to glows[4] match Common to Hidden; each glow starts
        // hidden.
        GameObject[] glows = "Common Epic Unique Legend Hidden".Split(' ').Select(r => Hide(Picture("Glow" + r, machine.transform).gameObject)).ToArray();
        skins.touchCommon = glows[0];
        skins.touchEpic = glows[1];
        skins.touchUnique = glows[2];
        skins.touchLegend = glows[3];
        skins.touchHidden = glows[4];
        Hide(machine);

        GameObject result = Rect("ResultPanel", canvas);
        skins.slotResultPanel = result;
        skins.resultName = Label("ResultName", result.transform);
        skins.resultImage = Picture("ResultImage", result.transform);
        skins.resultNewImage = Picture("ResultNew", result.transform, "new");
        // The badge's Image component is disabled while its object stays active, unlike the hidden
        // NewBadge on each slot.
        skins.resultNewImage.enabled = false;
        // DisableNewImage runs before the panel closes.
        skins.resultButton = Press("Result", result.transform, skins.DisableNewImage, () => result.SetActive(false)).gameObject;
        Hide(result);
        // Four AudioSources on the SkinManager object, none given a clip here.
        skins.gatcha_handle = skins.gameObject.AddComponent<AudioSource>();
        skins.gatcha_grow = skins.gameObject.AddComponent<AudioSource>();
        skins.gatcha_result = skins.gameObject.AddComponent<AudioSource>();
        skins.gatcha_result2 = skins.gameObject.AddComponent<AudioSource>();

        ScrollRect scroll = view.AddComponent<ScrollRect>();
        scroll.content = content;
        HorizontalScrollSnap snap = view.AddComponent<HorizontalScrollSnap>();
        // plusWidth equals the view's width, one screen.
        snap.plusWidth = Screen.width;
        // Next and Prev play the out-button sound after the usual click sound.
        snap.NextButton = Press("Next", canvas, () => AudioController.instance.SFXOutButtonClick()).gameObject;
        snap.PrevButton = Press("Prev", canvas, () => AudioController.instance.SFXOutButtonClick()).gameObject;
        // The scroll value is dropped; each change calls BounceSprite.
        scroll.onValueChanged.AddListener(v => snap.BounceSprite());
        skins.scrollData = snap;
    }

    static void Shop()
    {
        Transform canvas = Loader();
        ShopManager shop = Add<ShopManager>("ShopManager");
        shop.moneyText = Label("Money", canvas);
        shop.completeGet = Hide(Picture("AdsMoneyDone", canvas, "done").gameObject);
        shop.completeGet2 = Hide(Picture("NoAdsDone", canvas, "done").gameObject);
        shop.completeGet3 = Hide(Picture("DoubleMoneyDone", canvas, "done").gameObject);
        Purchaser purchaser = Add<Purchaser>("Purchaser");
        // Eight products; each button is named after its product id, and id is a fresh variable
        // per iteration, so each purchase listener keeps its own.
        foreach (string id in new[] { Purchaser.productId1, Purchaser.productId2, Purchaser.productId3, Purchaser.productId4, Purchaser.productId5, Purchaser.productId6, Purchaser.productId7, Purchaser.productId8 })
        {
            // The shop sound plays after the click sound, then the purchase starts.
            Press(id, canvas, () => AudioController.instance.SFXShopButtonClick(), () => purchaser.BuyProductID(id));
        }
        Press("Restore", canvas, purchaser.RestorePurchase);
        Press("Back", canvas, () => Controller.MainScene());
    }

    /// <summary>
    /// The chest, and the coin burst with its attractor beside the money counter.
    /// </summary>
    static void Gift()
    {
        Transform canvas = Loader();
        GiftManager gift = Add<GiftManager>("GiftManager");
        gift.animator = Picture("Box", canvas, "box").gameObject.AddComponent<Animator>();
        // The particles sit at world (0, -3), not under the canvas.
        gift._particleSystem = Add<ParticleSystem>("BoxParticles", null, 0, -3);
        gift.chestTimer = Label("GiftTimer", canvas);
        Toggle toggle = Picture("Gift", canvas, "gift").gameObject.AddComponent<Toggle>();
        // Fires on any change, on or off; Program's click flips isOn, so every click calls
        // GetGift.
        toggle.onValueChanged.AddListener(on => gift.GetGift());
        gift.giftButton = toggle;
        gift.backButton = Press("Back", canvas, () => Controller.MainScene()).gameObject;
        gift.msToWait = 100000;

        MoneyEffect money = Add<MoneyEffect>("MoneyEffect");
        ParticleSystem coins = money.gameObject.AddComponent<ParticleSystem>();
        // burstCount is 50.
        coins.burstCount = 50;
        money.money_Text = Label("Money", canvas);
        // The attractor sits at world (0, 4); _attractorTransform is private, so it is set through
        // Inspect.
        Inspect(money, "_attractorTransform", Add<CircleCollider2D>("Attractor", null, 0, 4).transform);
        // Links the money effect to the gift manager.
        gift.mf = money;
    }
}
