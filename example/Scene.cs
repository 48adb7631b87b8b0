/*
 * Builds the whole game scene in code and switches it on. Small helpers create named objects, UI
 * objects, text and data labels, screens and enemies, and Stage builds the three stage prefabs.
 * Load creates every root inactive and wires the play field, camera, screens and managers through
 * their fields. Only at the end does it activate the managers, build info, camera, background and
 * UI roots. The Prefabs and Game roots stay off.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.DevKit;

/// <summary>
/// The game's one scene, built in code as the scene file holds it: every object inactive until
/// wired, then switched on as the engine loads it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Sets the active flag before parenting. A child made active still stays hidden while any
    /// ancestor is inactive, which is how Load keeps whole subtrees off until their root is
    /// switched on.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
            go.transform.SetParent(parent);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        // Every UI object gets a RectTransform; the scroll content below reads it back with
        // GetComponent<RectTransform>.
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static ShowGameData Data(string name, Transform parent, GameManager.DataType type)
    {
        // A data label starts showing "0" and carries a ShowGameData whose Type picks one
        // GameManager.DataType value, such as Score or Gold.
        var d = Label(name, parent, "0").gameObject.AddComponent<ShowGameData>();
        d.Type = type;
        return d;
    }

    static T Menu<T>(Transform canvas, SceneManager.SceneName name) where T : SceneCtrl
    {
        // A screen is named after its SceneName member, so SceneName.Revive gives an object named
        // Revive, and it starts inactive under the canvas.
        return Ui(name.ToString(), canvas, false).AddComponent<T>();
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        // Placeholder sprites told apart only by name: Sprites("Bgm", 2) gives Bgm0 and Bgm1.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();
    }

    static Enemy Enemy(string name, Transform group, Vector3 local, GameCtrl.EnemyStyle style)
    {
        // Each enemy gets a body and a plain Collider2D, so Program's hit command can find it by
        // object name as its first enabled collider.
        var go = Obj(name, group);
        go.transform.localPosition = local;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        var e = go.AddComponent<Enemy>();
        e.Style = style;
        return e;
    }

    /// <summary>
    /// A stage prefab: its background, number, and a group of enemies.
    /// </summary>
    static Stage Stage(Transform holder, int id)
    {
        var stage = Obj("Stage" + id, holder).AddComponent<Stage>();
        // Every stage is 20 units high. Stage 0 alone has its background lowered to y = -10 and
        // its enemy group created inactive (id != 0 is false only for 0).
        stage.Height = 20;
        stage.BG = Obj("BG", stage.transform).AddComponent<SpriteRenderer>();
        stage.BG.transform.localPosition = new Vector3(0, id == 0 ? -10 : 0, 0);
        stage.StageNum = Obj("StageNum", stage.transform).AddComponent<TextMesh>();
        stage.EnemyGroup = Obj("EnemyGroup", stage.transform, id != 0);
        var group = stage.EnemyGroup.transform;
        // The cases go by stage index. Load builds only indices 0 to 2, so the default case is the
        // stage with index 2.
        switch (id)
        {
            case 0:
                Enemy("Sleeper", group, new Vector3(-1.5f, -4), GameCtrl.EnemyStyle.Sleep).WakeHeight = 2;
                Enemy("Obstacle", group, new Vector3(1.5f, -2), GameCtrl.EnemyStyle.Obstacle);
                break;
            case 1:
                var pushed = Enemy("Sleeper", group, new Vector3(0, 2), GameCtrl.EnemyStyle.Sleep);
                pushed.ForceHeight = 3;
                pushed.Force = new Vector2(-2, 0);
                pushed.StartAngularVelocity = 90;
                Enemy("Faller", group, new Vector3(2, 4), GameCtrl.EnemyStyle.Awake);
                break;
            default:
                Enemy("Obstacle", group, new Vector3(-2, 1), GameCtrl.EnemyStyle.Obstacle);
                // The launcher's bullet is an Enemy built as the launcher's child and then
                // switched off, so it serves only as a template. Load registers this same object
                // with PrefabManager under Bullet.prefab.
                var launcher = Obj("Launcher", group).AddComponent<Launcher>();
                launcher.Delay = 1;
                launcher.RepeatRate = 2;
                launcher.Bullet = Enemy("Bullet", launcher.transform, Vector3.zero, GameCtrl.EnemyStyle.Awake).gameObject;
                launcher.Bullet.SetActive(false);
                break;
        }
        return stage;
    }

    /// <summary>
    /// Builds the scene and switches it on; the first frame then starts the game.
    /// </summary>
    public static void Load()
    {
        // Prefabs, kept inactive.
        var prefabs = Obj("Prefabs", null, false).transform;
        // Three stage prefabs, indices 0, 1 and 2, all under the inactive Prefabs root, which Load
        // never switches on.
        var stages = Enumerable.Range(0, 3).Select(i => Stage(prefabs, i)).ToArray();

        // The play field, which GameManager switches on.
        var field = Obj("Game", null, false);
        field.AddComponent<GameCtrl>().PrefStage = stages;
        var balloonObj = Obj("Balloon", field.transform);
        balloonObj.transform.position = new Vector3(0, -3, 0);
        balloonObj.AddComponent<PolygonCollider2D>();
        balloonObj.AddComponent<Animator>();
        var balloon = balloonObj.AddComponent<Balloon>();
        // The balloon stands at world y = -3, with its Explode child inactive and its Diamond
        // scaled to zero, so neither shows at first.
        balloon.Explode = Obj("Explode", balloonObj.transform, false);
        balloon.Skin = Obj("Skin", balloonObj.transform).AddComponent<SpriteRenderer>();
        balloon.Diamond = Obj("Diamond", balloonObj.transform).transform;
        balloon.Diamond.localScale = Vector3.zero;
        var ring = Obj("Circle", field.transform);
        ring.tag = "Circle";
        // A gravity scale of 0 keeps Engine.Step from pulling the ring down. The ring is moved
        // instead through the TargetJoint2D, which Engine.Step uses to put the body at its target.
        ring.AddComponent<Rigidbody2D>().gravityScale = 0;
        ring.AddComponent<TargetJoint2D>().frequency = 20;
        // The ring carries two colliders: a solid PolygonCollider2D and a separate trigger
        // Collider2D.
        ring.AddComponent<PolygonCollider2D>();
        ring.AddComponent<Collider2D>().isTrigger = true;
        var circle = ring.AddComponent<Circle>();

        var camera = Obj("Main Camera", null, false);
        // Tagged MainCamera and set back to z = -10, facing the origin. The background with
        // FitScreen is a root of its own.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var background = Obj("Background", null, false);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<FitScreen>();

        // Screens.
        var ui = Obj("UI", null, false);
        var sceneManager = ui.AddComponent<SceneManager>();
        sceneManager.URAnchor = Obj("URAnchor", ui.transform).transform;
        // URAnchor's y of 6.4 equals the camera's orthographicSize with the camera at the origin,
        // so it lies on the top edge of the view.
        sceneManager.URAnchor.position = new Vector3(3.6f, 6.4f, 0);
        var canvas = Ui("MainCanvas", ui.transform).transform;
        sceneManager.MainCanvas = canvas;
        // One sprite pair is shared by the Title and Game screens as their BgmSprite.
        var bgm = Sprites("Bgm", 2);

        var title = Menu<TitleScene>(canvas, SceneManager.SceneName.Title);
        title.BgmSprite = bgm;
        title.titleImageMe = Ui("TitleImage", title.transform);
        title.titleImage2 = Ui("TitleImage2", title.transform);
        // The result group starts hidden under the title and holds the score and best-score data
        // labels; together with the logo it forms title.Objs.
        var result = Ui("Result", title.transform, false).transform;
        Label("ScoreLabel", result, "得分");
        Data("Score", result, GameManager.DataType.Score);
        Label("BestLabel", result, "最高分");
        Data("Best", result, GameManager.DataType.ScoreRecord);
        title.Objs = new[] { Ui("Logo", title.transform), result.gameObject };
        Label("StartBtn", title.transform, "开始游戏");
        Label("SkinBtn", title.transform, "皮肤");
        title.ShopBtn = Label("ShopBtn", title.transform, "金币商店").gameObject;
        title.ShareBtn = Ui("ShareBtn", title.transform);
        Label("GiftBtn", title.transform, "兑换码");
        Label("HelpBtn", title.transform, "玩法");
        Data("Gold", title.transform, GameManager.DataType.Gold);
        Ui("BgmBtn", title.transform).AddComponent<Image>();

        var game = Menu<GameScene>(canvas, SceneManager.SceneName.Game);
        game.BgmSprite = bgm;
        // TargetCircle links the Game screen to the ring's Circle on the play field, across two
        // separate roots.
        game.TargetCircle = circle;
        game.WhiteShine = Ui("WhiteShine", game.transform).AddComponent<Image>();
        game.WhiteShine.enabled = false;
        game.ScoreObj = Data("Score", game.transform, GameManager.DataType.Score).gameObject;
        game.ScoreObj.SetActive(false);
        Ui("BgmBtn", game.transform).AddComponent<Image>();

        var revive = Menu<ReviveScene>(canvas, SceneManager.SceneName.Revive);
        revive.TimeText = Label("Time", revive.transform, "9");
        revive.TimeCircle = Ui("TimeCircle", revive.transform).AddComponent<Image>();
        revive.ReviveImage = Ui("ReviveImage", revive.transform).AddComponent<Image>();
        Label("ContinueBtn", revive.transform, "继续");
        revive.NoObj = Label("NoBtn", revive.transform, "不了").gameObject;

        var skinShop = Menu<SkinShopScene>(canvas, SceneManager.SceneName.SkinShop);
        skinShop.titleImageMe = Ui("TitleImage", skinShop.transform);
        skinShop.titleImage2 = Ui("TitleImage2", skinShop.transform);
        Label("Title", skinShop.transform, "皮肤商店");
        Data("Gold", skinShop.transform, GameManager.DataType.Gold);
        var scroll = Ui("Scroll", skinShop.transform);
        var content = Ui("Content", scroll.transform).GetComponent<RectTransform>();
        scroll.AddComponent<ScrollRect>().content = content;
        // Sixteen skin slots, spaced 2.4 units apart along x, so Skin0 sits at 0 and Skin15 at 36.
        // The count matches the 16 balloon sprites given to SpriteManager below.
        for (int i = 0; i < 16; i++)
        {
            var skin = Ui("Skin" + i, content);
            skin.transform.localPosition = new Vector3(i * 2.4f, 0, 0);
            skin.AddComponent<UIBalloonSkin>().SkinImg = Ui("Img", skin.transform).AddComponent<Image>();
        }
        scroll.AddComponent<mScrollRect>();
        skinShop.BtnObj = Ui("SelectBtn", skinShop.transform);
        skinShop.BtnText = Label("Text", skinShop.BtnObj.transform, string.Empty);
        skinShop.PriceObj = Label("Price", skinShop.transform, "60").gameObject;
        Label("BackBtn", skinShop.transform, "返回");

        var explanation = Menu<ExplanationScene>(canvas, SceneManager.SceneName.Explanation);
        Label("Text", explanation.transform, "拖动圆环推开障碍，保护气球上升");
        Label("CloseBtn", explanation.transform, "知道了");

        var goldShop = Menu<GoldShopScene>(canvas, SceneManager.SceneName.GoldShop);
        goldShop.LimitText = Label("Limit", goldShop.transform, string.Empty);
        // Each tuple is an object name and the text its label shows, one label per gold pack.
        foreach (var (buy, text) in new[] { ("Buy1", "60金币"), ("Buy6", "90金币"), ("Buy12", "210金币"), ("Buy18", "360金币") })
            Label(buy, goldShop.transform, text);
        Data("Gold", goldShop.transform, GameManager.DataType.Gold);
        Label("BackBtn", goldShop.transform, "返回");

        var gift = Menu<GiftScene>(canvas, SceneManager.SceneName.Gift);
        Label("Title", gift.transform, "兑换码");
        gift.inputText = Ui("Input", gift.transform).AddComponent<InputField>();
        gift.Tip = Label("Tip", gift.transform, string.Empty);
        Label("SureBtn", gift.transform, "兑换");
        Label("BackBtn", gift.transform, "返回");

        // The rating panel and the tips panel start inactive. The four promotion images are
        // created active, but their Image components are disabled.
        var commitPanel = Ui("CommitPanel", canvas, false);
        Label("Text", commitPanel.transform, "喜欢这个游戏吗？评价可得100金币");
        Label("RateBtn", commitPanel.transform, "去评价");
        Label("LaterBtn", commitPanel.transform, "暂不");
        var tips = Ui("Tips", canvas, false);
        tips.AddComponent<CanvasGroup>();
        var push = Ui("PushIcon", canvas).AddComponent<Image>();
        var pushClose = Ui("PushIconClose", canvas).AddComponent<Image>();
        var insert = Ui("PushInsert", canvas).AddComponent<Image>();
        var insertClose = Ui("PushInsertClose", canvas).AddComponent<Image>();
        foreach (var image in new[] { push, pushClose, insert, insertClose })
            image.enabled = false;

        // The managers.
        var managers = Obj("GameManager", null, false);
        var gameManager = managers.AddComponent<GameManager>();
        // GameManager receives the play field through GameObj; the FPS display under the managers
        // starts inactive.
        gameManager.GameObj = field;
        gameManager.GUI_FPS = Obj("FPS", managers.transform, false);
        gameManager.GUI_FPS.AddComponent<GUIText>();
        gameManager.GUI_FPS.AddComponent<FPS>();
        managers.AddComponent<AudioManager>().AudioCp = new[] { new AudioClip { name = "music", length = 60 }, new AudioClip { name = "pop", length = 0.5f } };
        var sounds = managers.AddComponent<SoundManager>();
        sounds.sounds = new[] { new AudioClip { name = "hit", length = 0.3f }, new AudioClip { name = "click", length = 0.1f } };
        // keys runs parallel to sounds by index, so the clip named click is stored under the key
        // click.
        sounds.keys = new[] { string.Empty, "click" };
        var sprites = managers.AddComponent<SpriteManager>();
        sprites.sprites = Sprites("Balloon", 16);
        // Sprite keys run parallel to the sprites, so sprite Balloon7 is stored under
        // Balloon/7.png.
        sprites.keys = Enumerable.Range(0, 16).Select(i => string.Format("Balloon/{0}.png", i)).ToArray();
        var prefabManager = managers.AddComponent<PrefabManager>();
        // Passing true to GetComponentsInChildren is needed because the Prefabs root is inactive.
        // Without it no launcher would be found, and the [0] index would throw.
        prefabManager.prefabs = new[] { stages[2].GetComponentsInChildren<Launcher>(true)[0].Bullet };
        prefabManager.keys = new[] { "Bullet.prefab" };
        managers.AddComponent<Commit>().CommitPanel = commitPanel;
        var pushIcon = managers.AddComponent<PushIconPanel>();
        pushIcon.icon_image = push;
        pushIcon.icon_close = pushClose;
        var pushPannel = managers.AddComponent<PushPannel>();
        pushPannel.Insert_image = insert;
        pushPannel.Insert_close = insertClose;
        managers.AddComponent<PushH5>();
        var addSet = managers.AddComponent<GameAddSet>();
        addSet.tips = tips.AddComponent<Image>();
        addSet.infoText = Label("Info", tips.transform, string.Empty);
        // All the kit parts sit on this one GameManager object beside TJDK, whose static
        // GetComponent<T> looks them up on its own object.
        managers.AddComponent<BelviNia.RedSystemController>();
        managers.AddComponent<TJDK>();
        var app = managers.AddComponent<VELMENEX.DevKit.APP.Manager>();
        app.appid = "YOUR_APP_ID";
        app.channel = "default";
        managers.AddComponent<VELMENEX.DevKit.Game.Account.Manager>();
        // IAP, achievement and leaderboard entries are given as JSON strings, one object per item.
        managers.AddComponent<VELMENEX.DevKit.Game.IAP.Manager>().dataList = new[]
        {
            "{\"id\":\"gold60\",\"name\":\"60金币\",\"price\":1}",
            "{\"id\":\"gold90\",\"name\":\"90金币\",\"price\":6}"
        };
        managers.AddComponent<VELMENEX.DevKit.Game.Achievement.Manager>().dataList = new[] { "{\"id\":\"stage10\",\"name\":\"Stage 10\"}" };
        managers.AddComponent<VELMENEX.DevKit.Game.Leaderboard.Manager>().dataList = new[] { "{\"id\":\"best\",\"name\":\"Best Score\"}" };
        var build = Obj("BuildVersion", null, false);
        build.AddComponent<VELMENEX.DevKit.BuildVersion.Info>();

        // The texts' language tags, as the editor's CheckLanguageCtrl left them in the scene.
        canvas.gameObject.AddComponent<LanguageManager>().CheckLanguageCtrl();

        // Activating the roots in this order wakes the managers first, so each KBI part sets its
        // static Instance in Awake before the camera, background and screens come on. Prefabs and
        // Game stay off.
        foreach (var root in new[] { managers, build, camera, background, ui })
            root.SetActive(true);
    }
}
