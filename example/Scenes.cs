// The engine's part: each scene that the game loads, built in code as the scene would hold it,
// and registered with the engine stand-in. Only objects and the fields the game does not set itself.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A button on the screen: "press NAME" calls what it is wired to.</summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Left null on a button built without a handler; pressing it throws, and Player.Press reports
    /// that and still runs its frame.
    /// </summary>
    public Action onClick;
}

public static class Scenes
{
    /// <summary>
    /// A layer index, not a mask: Character turns it into 1 &lt;&lt; 8 = 256, and
    /// Physics2D.OverlapCircleAll matches an object only when its layer's bit is set in the mask.
    /// </summary>
    public const int EnemyLayer = 8;

    public static void Register()
    {
        // Each builder runs inside Engine.Load after the old scene's unkept objects are gone, so
        // every scene creates its own centres; these names must be the ones the scripts request,
        // or the load is refused.
        Engine.AddScene("Loading", () => { Globals(); Obj("Loading").AddComponent<LoadingScene>(); });
        Engine.AddScene("MenuGame", Menu);
        Engine.AddScene("ChooseMission", Choose);
        Engine.AddScene("GameLevelDefault", () => CardGame(false));
        foreach (var level in new[] { "GameLevel1", "GameLevel2", "GameLevel3", "GameLevelChallenge" })
            Engine.AddScene(level, () => CardGame(true));
        Engine.AddScene("FrenzyGame", Compare);
        Engine.AddScene("CharacterGame", Character);
    }

    /// <summary>
    /// Position is a world position set after parenting, which is why Side passes the side's own x
    /// again to its items. An object built inactive is skipped by Load's wake pass, by Player.Press
    /// and by Look, with any children added later, until it is activated.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Obj(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Returns the object rather than the Button so a caller can keep it, as Character does for the
    /// start button.
    /// </summary>
    static GameObject Press(string name, Transform parent, Action onClick, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<Button>().onClick = onClick;
        return go;
    }

    static void SceneButton(string name, Transform parent, string scene, float x, float y)
    {
        var transition = Obj(name, parent, x, y).AddComponent<SceneTransition>();
        transition.sceneToGo = scene;
        transition.gameObject.AddComponent<Button>().onClick = transition.GoToScene;
    }

    /// <summary>
    /// Ten units back with the stub's size of 5, the view spans y from -5 to 5 and x from about
    /// -2.8 to 2.8 on a 1080 by 1920 screen; Player.Click converts through it.
    /// </summary>
    static void MainCamera() => Obj("Main Camera", null, 0, 0).AddComponent<UnityEngine.Camera>().transform.position = new Vector3(0, 0, -10);

    // Each scene holds the global centres; their own code keeps the first of each.
    static void Globals()
    {
        Obj("GameConfig").AddComponent<GameConfig>().unityAndroidID = "1486550";
        Obj("SceneCenter").AddComponent<SceneCenter>();
        Obj("ScoreCenter").AddComponent<ScoreCenter>();
        // The sound centre plays through an AudioSource on its own object; the clip names are what
        // the stub prints when they play.
        var sound = Obj("SoundCenter").AddComponent<SoundCenter>();
        sound.soundFX = sound.gameObject.AddComponent<AudioSource>();
        sound.gameOverClip = new AudioClip { name = "GameOver" };
        sound.starClip = new AudioClip { name = "Star" };
        Obj("UnityAdCenter").AddComponent<UnityAdCenter>();
    }

    static void Menu()
    {
        Globals();
        var menu = Obj("Menu").AddComponent<MenuControl>();
        menu.highScoreText = Label("HighScore", menu.transform, 0, 3);
        Press("play", menu.transform, menu.GoToChooseScene, 0, 0);
        SceneButton("compare", menu.transform, "FrenzyGame", 0, -1);
        SceneButton("character", menu.transform, "CharacterGame", 0, -2);
    }

    static void Choose()
    {
        Globals();
        var root = Obj("Choose");
        // Both controls share one root: challenge buttons go through the transition, level buttons
        // through ChooseControl.
        var choose = root.AddComponent<ChooseControl>();
        var transition = root.AddComponent<CardPlaySceneTransition>();
        transition.gameSceneName = "GameLevelDefault";
        transition.menuSceneName = "MenuGame";
        transition.chooseSceneName = "ChooseMission";
        transition.creditScceneName = "Credits";
        transition.gameLevelName = "GameLevelChallenge";
        Press("classic", root.transform, transition.GoToDefaultGameScene, 0, 3);
        for (var level = 1; level <= 3; level++)
        {
            // The copy matters because a C# for loop shares one variable across iterations;
            // without it every lambda would see 4 after the loop. With it, challenge1 to
            // challenge3 sit at x -1 and y 1, 0 and -1, the level buttons at x 1.
            var n = level;
            Press("challenge" + n, root.transform, () => transition.GoToGameLevel(n), -1, 2 - n);
            Press("level" + n, root.transform, () => choose.GoToGameLevel(n), 1, 2 - n);
        }
        Press("menu", root.transform, transition.GoToMenuScene, -1, -3);
        Press("choose", root.transform, transition.GoToChooseScene, 0, -3);
        Press("credits", root.transform, transition.GoToCreditScene, 1, -3);
    }

    static void CardGame(bool challenge)
    {
        Globals();
        MainCamera();
        // Asset takes the card out of the world's roots, so it gets no Start or Update and Look
        // never lists it.
        var card = Engine.Asset(new GameObject("Card"));
        // At scale 1, Physics2D.Raycast hits the card when the point lies within 0.5 units across
        // and 0.7 up or down of its position.
        card.AddComponent<Collider2D>().size = new Vector2(1, 1.4f);
        var front = Obj("Front", card.transform);
        // Without the PNG beside the program Resources.Load gives null, and Look prints the card
        // as face up with an empty name.
        front.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FrenzyCard/Item01Card");
        card.AddComponent<CardControl>().cardFront = front;
        var effect = Engine.Asset(new GameObject("TouchEffect"));
        effect.AddComponent<AudioSource>().clip = new AudioClip { name = "Touch" };

        var grid = Obj("CardGrid");
        // The cast at CardLeft below runs only when challenge is true, so it always matches the
        // component added here.
        var manager = challenge ? grid.AddComponent<CardGridChallenge>() : grid.AddComponent<CardGridManager>();
        var gui = grid.AddComponent<CardPlayGUIControl>();
        var ui = grid.AddComponent<CardPlayUIControl>();
        manager.card = card;
        manager.touchEffect = effect;
        manager.cardChooseEffect = Engine.Asset(new GameObject("ChooseMarker"));
        manager.lkStartLocation = Obj("StartLocation", null, 0, -4.8f).transform;
        manager.lkFinalLocation = Obj("FinalLocation", null, 0, 4.5f).transform;

        var hud = Obj("HUD").transform;
        gui.scoreText = Label("Score", hud, -1.5f, 3.5f, "0");
        gui.textClock = Label("Clock", hud, 1.5f, 3.5f, "0");
        if (challenge) ((CardGridChallenge)manager).goalCardText = Label("CardLeft", hud, 0, 3.5f);
        Press("pause", hud, gui.PauseGame, 1.5f, 4);
        gui.backDrop = ui.backDrop = Obj("BackDrop", active: false);
        ui.frontDrop = Obj("FrontDrop", active: false);
        // Only the start panel begins active, so the duplicate restart and menu buttons on the
        // pause and over panels cannot clash in Player.Press while those stay inactive.
        ui.startPanel = Obj("StartPanel");
        Press("start", ui.startPanel.transform, gui.StartGame);
        ui.pausePanel = Obj("PausePanel", active: false);
        Press("resume", ui.pausePanel.transform, gui.ResumeGame, 0, 1);
        Press("restart", ui.pausePanel.transform, gui.RestartGame, 0, 0);
        Press("menu", ui.pausePanel.transform, gui.BackToMenu, 0, -1);

        var over = Obj("OverPanel", active: false);
        ui.gameoverPanel = over;
        gui.overPanel = over.AddComponent<CardPlayOverPanel>();
        gui.overPanel.timeText = Label("Time", over.transform, 0, 1);
        // The assignment chain gives one TotalScore label to both the over panel and its
        // GameOverPanelScript.
        gui.overPanel.scoreText = over.AddComponent<GameOverPanelScript>().totalScore = Label("TotalScore", over.transform, 0, 0);
        Press("restart", over.transform, gui.RestartGame, 0, -1);
        Press("menu", over.transform, gui.BackToMenu, 0, -2);
    }

    static void Compare()
    {
        Globals();
        var game = Obj("GameControl").AddComponent<GameControlCenter>();
        game.textureArray = new[] { new Texture { name = "Apple" }, new Texture { name = "Star" }, new Texture { name = "Fish" } };
        game.leftSide = Side("LeftSide", -1.5f);
        game.rightSide = Side("RightSide", 1.5f);
        game.combodisplayLoc = Obj("ComboPoint", null, 0, 3);
        // This scene builds no camera, so Player.Click and Touch take their numbers as screen
        // pixels here.
        Press("left", null, game.ChoiceLeft, -1.5f, -4);
        Press("equal", null, game.ChoiceEqual, 0, -4);
        Press("right", null, game.ChoiceRight, 1.5f, -4);
        SceneButton("menu", null, "MenuGame", 0, -4.5f);

        var frenzy = Obj("FrenzyUI").AddComponent<FrenzyUICenter>();
        frenzy.scoreText = Label("Score", frenzy.transform, -1.5f, 4);
        frenzy.guideText = Label("Guide", frenzy.transform, 0, -3, "Which side has more?");
        frenzy.comboText = Label("Combo", frenzy.transform, 1.5f, 4);
        var ring = Obj("Ring", frenzy.transform, 0, 4);
        // The ring's Image sits on the ring itself, so Look prints its fill amount on the Ring
        // line.
        ring.AddComponent<CircleProcess>()._bar = ring.AddComponent<Image>();
        frenzy.circleProcessBar = ring;

        // FloatingTextControl.CreateFloatingText instantiates this prefab through the static
        // instance set in the control's Awake, so the control object must be built active.
        var floating = Engine.Asset(new GameObject("FloatingText"));
        var animator = floating.AddComponent<Animator>();
        animator.clip = new AnimationClip { name = "Float", length = 1 };
        floating.AddComponent<Text>();
        var text = floating.AddComponent<FloatingText>();
        text.animator = animator;
        Obj("FloatingTextControl").AddComponent<FloatingTextControl>().floatingTextPrefab = text;
    }

    static GameObject Side(string name, float x)
    {
        var side = Obj(name, null, x, 0);
        // Five slots per side at y 2, 1, 0, -1 and -2, each able to show one texture.
        for (var i = 0; i < 5; i++) Obj("Item" + i, side.transform, x, 2 - i).AddComponent<RawImage>();
        return side;
    }

    static void Character()
    {
        Globals();
        MainCamera();
        var player = Obj("Player");
        var body = player.AddComponent<Rigidbody2D>();
        var animator = player.AddComponent<Animator>();
        animator.clip = new AnimationClip { name = "Idle", length = 1 };
        // The DoAttack trigger plays the 0.4-second Slash clip and calls SlashState's
        // OnStateEnter; Animator.Tick counts scaled time and, after about 24 frames at normal
        // speed, returns to Idle and calls OnStateExit.
        animator.AddState("DoAttack", new AnimationClip { name = "Slash", length = 0.4f }, new SlashState());
        var moving = player.AddComponent<BasicMoving>();
        moving.rigidbodylk = body;
        moving.animator = animator;
        moving.attackDamage = 5;
        // The bit for EnemyLayer, 256, so an overlap test with this mask finds the enemy below and
        // nothing on the default layer 0.
        moving.whatIsEnemies = 1 << EnemyLayer;

        // The enemy is on layer 8 with a default 1 by 1 collider; its Dying trigger plays a
        // one-second clip with no state behaviour, and its first map point is its own start at (3,
        // -2).
        var enemy = Obj("Enemy", null, 3, -2);
        enemy.layer = EnemyLayer;
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>().AddState("Dying", new AnimationClip { name = "Die", length = 1 });
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<Ani2DControl>();
        enemy.AddComponent<PointFollow>().mapPoints = new[]
        {
            Obj("Point0", null, 3, -2).transform, Obj("Point1", null, 3, 2).transform, Obj("Point2", null, -2, 2).transform,
        };

        var pointer = Obj("Pointer");
        pointer.AddComponent<PlayerCircleMove>().rb = pointer.AddComponent<Rigidbody2D>();

        var spawner = Obj("TouchSpawner").AddComponent<GamePlayControl>();
        spawner.ItemGame = Engine.Asset(new GameObject("Item"));
        spawner.GameCanvas = Obj("Canvas");
        spawner.GameCanvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);

        var game = Obj("Game").AddComponent<GameCenter>();
        var ui = game.gameObject.AddComponent<UIPlayControl>();
        game.uiController = ui;
        game.textScore = Label("Score", null, -1.5f, 4, "0");
        ui.buttonStart = Press("start", null, game.StartGame);
        Press("pause", null, game.PauseGame, 1.5f, 4);
        Press("over", null, game.OverGame, 1.5f, 3.5f);
        ui.backDrop = Obj("BackDrop", active: false);
        ui.pausePanel = Obj("PausePanel", active: false);
        Press("resume", ui.pausePanel.transform, game.ResumeGame, 0, 1);
        Press("restart", ui.pausePanel.transform, game.RestartGame, 0, 0);
        Press("menu", ui.pausePanel.transform, game.BackToMenu, 0, -1);
        ui.gameoverPanel = Obj("OverPanel", active: false);
        ui.gameoverPanel.AddComponent<GameOverPanelScript>().totalScore = Label("TotalScore", ui.gameoverPanel.transform, 0, 0);
        Press("restart", ui.gameoverPanel.transform, game.RestartGame, 0, -1);
        Press("menu", ui.gameoverPanel.transform, game.BackToMenu, 0, -2);
    }
}
