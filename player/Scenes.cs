// The host's part of Unity: the scenes, built in code with only what the game's scripts reference, and the "CheckerTrigger" resource.
using System;
using System.Linq;
using Albeza;
using Five;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Water;
using Water.Items;

/// <summary>
/// Every Build method follows one pattern: create plain GameObjects with Node, keep the hierarchy
/// the scripts expect, and assign each serialized field a script reads. Objects passed through
/// Host.Prefab are the ones put into prefab fields such as levelItemPre, prefabs, linePrefab and
/// hintPrefab.
/// </summary>
public static class Scenes
{
    // the demo level: ink, and one hint whose points are relative to its position
    public const string DemoLevel = "{\"ink\":6,\"hints\":[{\"position\":{\"x\":0,\"y\":0.5,\"z\":0},\"rotation\":0," +
        "\"points\":[{\"x\":-1.5,\"y\":0},{\"x\":0,\"y\":-0.5},{\"x\":1.5,\"y\":0}]}]}";

    /// <summary>
    /// The builders are passed as delegates and are not run here, so the CheckerTrigger object is
    /// the only thing created at registration time.
    /// </summary>
    public static void Register()
    {
        var trigger = Host.Prefab(Node("CheckerTrigger", null, typeof(CircleCollider2D)));
        trigger.layer = LayerMask.NameToLayer("TransparentFX");
        // A radius of 0.2 is twice the 0.1 radius that BuildGame gives each water drop.
        trigger.GetComponent<CircleCollider2D>().radius = 0.2f;
        Host.RegisterResource("CheckerTrigger", trigger);
        Host.RegisterScene("Start", BuildStart);
        Host.RegisterScene("Level", BuildLevel);
        Host.RegisterScene("Menu", BuildMenu);
        Host.RegisterScene("Game", BuildGame);
    }

    /// <summary>
    /// SetParent with worldPositionStays false leaves the new object's local position, rotation and
    /// scale at their defaults under parent, and a null parent keeps it at the scene root. The
    /// GameObject constructor adds the components, so their Awake runs before the parent is set.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than its object. For RectTransform the constructor
    /// replaces the Transform, so GetComponent finds the RectTransform, which BuildMenu relies on.
    /// </summary>
    static T Node<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// The object is returned unchanged so hiding can be written inline. Children created under a
    /// hidden object afterwards are inactive in the hierarchy, so their Awake waits until it is
    /// activated.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// There are always three stars, Star1 to Star3. LevelIconItem.SetStarNum(2) shows Star1 and
    /// Star2 and hides Star3.
    /// </summary>
    static GameObject[] Stars(Transform parent)
    {
        return Enumerable.Range(1, 3).Select(i => Node("Star" + i, parent)).ToArray();
    }

    /// <summary>
    /// The time-limited pack's panel and its HasBuyButton start hidden, while the button, its Time
    /// text and both tips start visible.
    /// </summary>
    static void BuildStart()
    {
        // The object named Canvas carries no Canvas component. It only groups the UI objects, here
        // and in the other builders.
        var canvas = Node("Canvas", null).transform;
        var pack = Node<TimeLimitPack>("ChristmasPack", canvas);
        pack.timeLimitBtn = Node("ChristmasButton", canvas);
        pack.time = Node<Text>("Time", pack.timeLimitBtn.transform);
        pack.panel = Hidden(Node("ChristmasPanel", canvas));
        pack.buyBtn = Node("BuyButton", pack.panel.transform);
        pack.hasBuyBtn = Hidden(Node("HasBuyButton", pack.panel.transform));
        pack.rmbTip = Node("RmbTip", pack.panel.transform);
        pack.yxbTip = Node("YxbTip", pack.panel.transform);
        var adIcon = Node<TJADICON>("ADIcon", canvas);
        adIcon.icon = Node<Image>("Icon", adIcon.transform);
    }

    static void BuildLevel()
    {
        var canvas = Node("Canvas", null).transform;
        var select = Node<LevelSelectManager>("LevelSelect", canvas);
        select.pageView = Node<PageView>("PageView", canvas);
        // One Content transform is both levelContentParent and the PageView's content, so PageView
        // pages across the children LevelSelectManager adds there. With 3 children, a swipe is
        // clamped to pages 0 to 2.
        select.levelContentParent = select.pageView.content = Node("Content", select.pageView.transform).transform;
        select.levelContentPre = Host.Prefab(new GameObject("Levels"));
        // The level item has no parent, and its children are added after it goes through
        // Host.Prefab, so the object stored in levelItemPre carries them.
        var item = Node<LevelItem>("LevelItem", null);
        Host.Prefab(item.gameObject);
        item.levelText = Node<Text>("LevelText", item.transform);
        item.lockSprite = Node("Lock", item.transform);
        item.guan = Node("Crown", item.transform);
        item.stars = Stars(item.transform);
        select.levelItemPre = item.gameObject;
        select.empty = Host.Prefab(new GameObject("Empty"));
        select.dotPre = Host.Prefab(new GameObject("Dot"));
        select.dotParent = Node("Dots", canvas).transform;
        select.dotMove = Node("DotMove", select.dotParent).transform;
        select.leftArrow = Node("LeftArrow", canvas);
        select.rightArrow = Node("RightArrow", canvas);
        select.levelText = Node<Text>("LevelText", canvas);
        select.starNumText = Node<Text>("StarNum", canvas);
        select.totalStarHint = Node<Text>("TotalStar", canvas);
        select.pageNumText = Node<Text>("PageNum", canvas);
        // The CanvasGroup is added together with the Mask object, and maskCavas is that same
        // component fetched back.
        select.mask = Node("Mask", canvas, typeof(CanvasGroup));
        select.maskCavas = select.mask.GetComponent<CanvasGroup>();
        select.maskHint = Node<Text>("MaskHint", select.mask.transform);
    }

    /// <summary>
    /// Several field pairs point at one object: levelMenuContent and levelMenuParent, levelItemView
    /// and levelItemParentView, and levelItemContent and levelItemParent.
    /// </summary>
    static void BuildMenu()
    {
        var canvas = Node("Canvas", null).transform;
        var manager = Node<LevelItemManager>("LevelItemManager", canvas);
        manager.levelMenuContent = Node<RectTransform>("MenuContent", canvas);
        manager.levelMenuParent = manager.levelMenuContent;
        var menu = Node<LevelMenuItem>("LevelMenu", null);
        Host.Prefab(menu.gameObject);
        // These children get no field; they exist only by name under the LevelMenu object.
        foreach (var part in new[] { "BG", "BGLock", "CupSprite", "Check" })
        {
            Node(part, menu.transform);
        }
        Node<Text>("Title", menu.transform);
        Node<Text>("StarNum", menu.transform);
        // A second StarNum text sits under the Lock child, so the menu item has two objects named
        // StarNum at different depths.
        Node<Text>("StarNum", Node("Lock", menu.transform).transform);
        manager.levelMenuPre = menu.gameObject;
        manager.levelItemView = Hidden(Node("LevelItemView", canvas));
        manager.levelItemParentView = manager.levelItemView;
        manager.levelItemContent = Node<RectTransform>("ItemContent", manager.levelItemView.transform);
        manager.levelItemParent = manager.levelItemContent;
        var icon = Node<LevelIconItem>("LevelIcon", null);
        Host.Prefab(icon.gameObject).AddComponent<CanvasGroup>();
        icon.levelText = Node<Text>("LevelText", icon.transform);
        icon.lockSprite = Node("Lock", icon.transform);
        icon.stars = Stars(icon.transform);
        manager.levelItemPre = icon.gameObject;
        manager.starNumText = Node<Text>("StarNum", canvas);
        manager.levelItemParentStarText = Node<Text>("TotalStar", manager.levelItemView.transform);
        manager.levelItemParentMiniStarText = Node<Text>("ChapterStar", manager.levelItemView.transform);
        manager.levelItemParentLevelText = Node<Text>("ChapterTitle", manager.levelItemView.transform);
        manager.levelItemParentProgressText = Node<Text>("Progress", manager.levelItemView.transform);
        manager.levelItemParentProgressImage = Node<Image>("ProgressBar", manager.levelItemView.transform);
        manager.slider = Node<SliderControl>("Slider", canvas);
        // The Slider is added to the SliderControl's own object, so LocateButtonClick tweens a
        // slider on that same GameObject.
        manager.slider.slider = manager.slider.gameObject.AddComponent<Slider>();
    }

    static void BuildGame()
    {
        // Camera and CameraEx share one object because CameraEx.Camera reads the Camera through
        // GetComponent.
        Node("Main Camera", null, typeof(Camera), typeof(CameraEx));
        Node<EventSystem>("EventSystem", null);
        // The prefab must be named drop, because WaterFactory.Create spawns by that name and
        // Spawner matches prefab names exactly.
        var drop = Host.Prefab(new GameObject("drop", typeof(CircleCollider2D), typeof(Rigidbody2D)));
        // Drops go on the Water layer, and the glass's waterLayerMask below is built from the same
        // layer name, so the two must stay the same.
        drop.layer = LayerMask.NameToLayer("Water");
        drop.GetComponent<CircleCollider2D>().radius = 0.1f;
        Node<Spawner>("Spawner", null).prefabs = new[] { drop };

        var level = Node<LevelController>("LevelController", null);
        level.metadata = level.gameObject.AddComponent<Metadata>();
        // The metadata is deserialized right after the component is added. LevelData.GetInk and
        // GetHint read ink 6 and the single three-point hint from this object.
        level.metadata.Deserialize(DemoLevel);
        var factory = Node<WaterFactory>("WaterFactory", null);
        // The factory at y 3 sits above the glass at y -3, so drops spawned around (0, 3) fall
        // toward it; the obstacle is placed to the side at x 2.
        factory.transform.position = new Vector3(0, 3);
        level.waterFactorys = new[] { factory };
        var glass = Node("Glass", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Glass)).GetComponent<Glass>();
        glass.transform.position = new Vector3(0, -3);
        glass.rb = glass.GetComponent<Rigidbody2D>();
        glass.face = Node<SpriteRenderer>("Face", glass.transform);
        // GetMask gives a bit mask, where layer n becomes 1 << n, while NameToLayer above gives
        // the layer index itself.
        glass.waterLayerMask = LayerMask.GetMask("Water");
        glass.Deserialize("{\"manualSmile\":false}");
        Node<BoxCollider2D>("Obstacle", null).transform.position = new Vector3(2, 0);

        var draw = Node<DrawController>("DrawController", null);
        draw.lineRenderer = Node<LineRenderer>("DrawLine", draw.transform);
        draw.invalidLineRenderer = Node<LineRenderer>("InvalidLine", draw.transform);
        draw.lineParent = Node("Lines", null).transform;
        draw.hintParent = Node("Hints", null).transform;
        // The line template is built with its Rigidbody2D and LineRenderer already attached, and
        // the fields below are filled from those same components.
        draw.linePrefab = Node("Line", null, typeof(Rigidbody2D), typeof(LineRenderer), typeof(Line)).GetComponent<Line>();
        Host.Prefab(draw.linePrefab.gameObject);
        draw.linePrefab.rb = draw.linePrefab.GetComponent<Rigidbody2D>();
        draw.linePrefab.lineRenderer = draw.linePrefab.GetComponent<LineRenderer>();
        draw.hintPrefab = Node("Hint", null, typeof(LineRenderer), typeof(EdgeCollider2D), typeof(Hint)).GetComponent<Hint>();
        // The hint template is tagged Hint and is placed on the Ignore Raycast layer.
        Host.Prefab(draw.hintPrefab.gameObject).tag = "Hint";
        draw.hintPrefab.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        draw.hintPrefab.lineRenderer = draw.hintPrefab.GetComponent<LineRenderer>();
        draw.pencil = Node("Pencil", null, typeof(SpriteRenderer), typeof(AudioSource), typeof(Animator)).GetComponent<SpriteRenderer>();
        draw.pencilAudioSource = draw.pencil.GetComponent<AudioSource>();
        draw.pencilAnimator = draw.pencil.GetComponent<Animator>();

        var canvas = Node("Canvas", null).transform;
        var ui = Node<LevelUIManager>("LevelUI", canvas);
        ui.levelText = Node<Text>("LevelText", canvas);
        ui.ink = Node<Slider>("InkBar", canvas);
        ui.inkText = Node<Text>("InkText", ui.ink.transform);
        // The three star objects are kept as Transforms for the ink bar.
        ui.inkStars = Stars(ui.ink.transform).Select(s => s.transform).ToArray();
        ui.countObj = Hidden(Node("Count", canvas));
        ui.countText = Node<Text>("CountText", ui.countObj.transform);
        ui.effect = Host.Prefab(new GameObject("SmileEffect"));
        var hintButton = Node("HintButton", canvas).transform;
        ui.hintCDMask = Node<Image>("HintCD", hintButton);
        ui.preLevel = Node("PreLevel", canvas);
        ui.nextLevel = Node("NextLevel", canvas);
        var guide = Node<HintGuideManager>("HintGuide", canvas);
        // The guide gets the same HintButton transform that holds the cooldown image, so
        // StopShakeHint kills tweens on that transform and resets its rotation.
        guide.hintButton = hintButton;
        guide.guideHint = Hidden(Node("GuideHint", canvas));
        guide.moveHint = Hidden(Node("MoveHint", canvas));
        // The rate panel starts hidden, and RateManager.CheckShowRate activates it.
        Node<RateManager>("RateManager", canvas).ratePanel = Hidden(Node("RatePanel", canvas));

        var roll = Node<LuckyRoll>("LuckyRoll", canvas);
        roll.panel = Hidden(Node("LuckyPanel", roll.transform));
        roll.rewardPanel = Node("Wheel", roll.panel.transform).transform;
        roll.startButton = Node("StartButton", roll.panel.transform);
        roll.luckyButton = Node("LuckyButton", roll.panel.transform);
        roll.adButton = Hidden(Node("AdButton", roll.panel.transform));
        roll.getRewardPanel = Hidden(Node("RewardPanel", roll.panel.transform));
        roll.rewardContext = Node<Text>("RewardText", roll.getRewardPanel.transform);
        roll.getRewardPanelSpriteCoin = Node("CoinSprite", roll.getRewardPanel.transform);
        roll.getRewardPanelSpriteHint = Node("HintSprite", roll.getRewardPanel.transform);
        // The coin effect starts hidden; CoinEffect.PlayEffect shows it, scales it up and hides it
        // again.
        roll.effect = Hidden(Node("CoinEffect", roll.transform, typeof(CoinEffect))).GetComponent<CoinEffect>();
    }
}
