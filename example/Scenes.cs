/*
 * Builds each scene's objects, components and field values in code, for Host to call when that
 * scene is loaded. Small helpers make a named object under a parent at a local position and add
 * one component. The public builders then wire components together by assigning their fields and
 * adding button listeners. Bounce builds the whole platforms game, Splash only the level game's
 * lasting managers, and Level one playable level whose gun and target are set by its two flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// What the scene files would hold: the objects, their components, the inspector values and the
// button listeners.
public static class Scenes
{
    /// <summary>
    /// position is local to parent; with no parent it is the world position, and it defaults to the
    /// origin.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// Unlike Make, the parent is set on the added RectTransform and no position is set.
    /// </summary>
    static RectTransform Panel(string name, Transform parent)
    {
        var panel = new GameObject(name).AddComponent<RectTransform>();
        panel.parent = parent;
        return panel;
    }

    /// <summary>
    /// The listener is optional: Bounce's Start button gets its listener only after the GameManager
    /// it calls exists.
    /// </summary>
    static Button UIButton(string name, Transform parent, Action onClick = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static SpriteRenderer Sprite(string name, Transform parent, float y, Vector2 size)
    {
        var sprite = Make(name, parent, new Vector3(0, y)).AddComponent<SpriteRenderer>();
        sprite.size = size;
        return sprite;
    }

    // The platforms game: a row of five platforms under the bouncing ball.
    public static void Bounce()
    {
        var camera = Make("Main Camera", null, new Vector3(0, 0, -10));
        camera.AddComponent<Camera>().orthographic = true;
        // CameraFiter.DOFit reads GetComponent<Camera>(), so both components must sit on this one
        // object.
        camera.AddComponent<CameraFiter>();

        var background = Make("Background");
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<BackgroundAnim>();
        // BackgroundAnim colours the SpriteRenderer of its own object, so the template carries
        // both.
        Host.Prefab(background);

        var intro = Make("Intro").AddComponent<CanvasGroup>();
        Make("Best", intro.transform).AddComponent<Text>().gameObject.AddComponent<BestScore>();
        UIButton("Leaderboard", intro.transform).gameObject.AddComponent<ButtonLeaderboard>();
        UIButton("Url", intro.transform).gameObject.AddComponent<ButtonOpenUrl>();
        var start = UIButton("Start", intro.transform);
        var inGame = Make("InGame").AddComponent<CanvasGroup>();

        var gm = Make("GameManager").AddComponent<GameManager>();
        gm.backgroundPrefab = background;
        gm.buttonStart = start;
        gm.canvasGroupsIntro = new[] { intro };
        gm.canvasGroupsInGame = new[] { inGame };
        gm.pointText = Make("Score", inGame.transform).AddComponent<Text>();
        start.onClick.AddListener(gm.DOStart);

        Make("InputTouch").AddComponent<InputTouch>();
        var sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        var sm = sound.AddComponent<SoundManagerr>();
        sm.audioClipPoint = new AudioClip("point", .3f);
        sm.audioClipGameOver = new AudioClip("game over", 1.2f);

        var player = Make("Player");
        player.AddComponent<SpriteRenderer>().size = new Vector2(.6f, .6f);
        var body = player.AddComponent<Rigidbody2D>();
        body.mass = 10;
        body.drag = 10;
        player.AddComponent<BoxCollider2D>().size = new Vector2(.6f, .6f);
        player.AddComponent<Player>();

        var platforms = Make("Platforms").AddComponent<PlatformsManager>();
        // x = (i - 2) * 1.2 gives -2.4, -1.2, 0, 1.2 and 2.4: five 1.2-wide platforms edge to
        // edge, centred on x 0. The sprites stack without gaps: the top spans -0.15 to 0.15, the
        // middle -2.85 to -0.15 and the bottom -3.15 to -2.85.
        for (int i = 0; i < 5; i++)
        {
            var p = Make("Platform " + i, platforms.transform, new Vector3((i - 2) * 1.2f, 0));
            var platform = p.AddComponent<Platform>();
            platform.spriteTop = Sprite("Top", p.transform, 0, new Vector2(1.2f, .3f));
            platform.spriteMiddle = Sprite("Middle", p.transform, -1.5f, new Vector2(1.2f, 2.7f));
            platform.spriteBottom = Sprite("Bottom", p.transform, -3f, new Vector2(1.2f, .3f));
            // The collider matches the top sprite's size and position, so only the top strip of a
            // platform collides.
            Make("Collider", p.transform).AddComponent<BoxCollider2D>().size = new Vector2(1.2f, .3f);
            Make("Label", p.transform, new Vector3(0, .6f)).AddComponent<TextMesh>();
        }
    }

    // The levels game's persistent managers, as its SplashScene holds them.
    public static void Splash()
    {
        Make("GamePreferences").AddComponent<GamePreferences>();
        // The array order is the playing order, so SelectLevel(0) loads "Level1".
        Make("LevelManager").AddComponent<LevelManager>().levels = new[] { "Level1", "Level2" };
        var sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.musicAudioSource = Make("Music", sound.transform).AddComponent<AudioSource>();
        sound.fxAudioSource = Make("FX", sound.transform).AddComponent<AudioSource>();
        sound.gameBackgroundMusic = new AudioClip("background music", 60);
        sound.shootSound = new AudioClip("shoot", .3f);
        sound.gameOverSound = new AudioClip("game over", 1);
        sound.gameWonSound = new AudioClip("game won", 1);
        sound.buttonClickSound = new AudioClip("button click", .1f);
        var fade = Make("FadeScreen").AddComponent<CanvasGroup>();
        // Starts transparent so the screen is uncovered until FadeIntoScene fades it to 1.
        fade.alpha = 0;
        fade.gameObject.AddComponent<FadeScreenManager>().fadeCanvasGroup = fade;
    }

    // A level: the target rests on a structure above the ground, in front of the gun. The target's
    // centre is at the screen point (960, 493).
    public static void Level(bool rotatingGun, bool withTarget)
    {
        // The gun sits at z -5, between the camera at -10 and the target at z 0, at the camera's
        // height.
        var camera = Make("Main Camera", null, new Vector3(0, 1, -10)).AddComponent<Camera>();
        var gun = Make("Gun", null, new Vector3(0, 1, -5));

        var ui = Make("GameplayUI").AddComponent<GameplayUIController>();
        ui.tutorialPanel = Panel("Tutorial", ui.transform);
        UIButton("CloseTutorial", ui.tutorialPanel, ui.UIButton_CloseTutorial);
        ui.gameHudPanel = Panel("Hud", ui.transform);
        ui.numberOfProjectileLeftText = Make("ShotsLeft", ui.gameHudPanel).AddComponent<Text>();
        // Retry and Menu are reached only through their listeners, so only Next, Rate and Continue
        // are kept in fields.
        var over = ui.gameOverPanel = Panel("GameOver", ui.transform);
        ui.gameOverText = Make("GameOverText", over).AddComponent<Text>();
        ui.nextLevelButton = UIButton("Next", over, ui.UIButton_NextLevel);
        ui.rateButton = UIButton("Rate", over, ui.UIButton_RateGame);
        ui.continueButton = UIButton("Continue", over, ui.UIButton_ContinueGame);
        UIButton("Retry", over, ui.UIButton_RetryGame);
        UIButton("Menu", over, ui.UIButton_GoToMenu);
        ui.starsHolder = Panel("Stars", over);
        ui.firstStarImage = Make("Star1", ui.starsHolder).AddComponent<Image>();
        ui.secondStarImage = Make("Star2", ui.starsHolder).AddComponent<Image>();
        ui.thirdStarImage = Make("Star3", ui.starsHolder).AddComponent<Image>();

        var gm = Make("GameplayManager").AddComponent<GameplayManager>();
        gm.numberOfProjectilesForLevel = 3;
        gm.mainCamera = camera;
        gm.projectileStartPoint = gun.transform;
        gm.hasObjectToRotate = rotatingGun;
        // Without rotation the reference is null, matching hasObjectToRotate being false.
        gm.objectToRotate = rotatingGun ? gun.transform : null;
        var projectile = Box("Projectile", Vector3.zero, Vector3.one * .3f);
        // The Rigidbody is added before Projectile because Projectile.Awake fetches it with
        // GetComponent.
        projectile.AddComponent<Rigidbody>();
        gm.projectile = projectile.AddComponent<Projectile>();
        Host.Prefab(projectile);

        // Ground's top is at y -2, the 2-high structure spans -2 to 0 and the 1-high target spans
        // 0 to 1, so each rests on the one below. The "Ground" tag is what Target.OnCollisionEnter
        // checks before winning the level.
        Box("Ground", new Vector3(0, -2.5f, 0), new Vector3(100, 1, 100)).tag = "Ground";
        Box("Structure", new Vector3(0, -1, 0), new Vector3(1, 2, 1));
        if (withTarget)
        {
            var target = Box("Target", new Vector3(0, .5f, 0), Vector3.one);
            gm.target = target.AddComponent<Target>();
            // Target does not look up its Rigidbody itself, so the reference is assigned here.
            gm.target.myRigidbody = target.AddComponent<Rigidbody>();
        }
    }

    /// <summary>
    /// A box has no parent, so position is in world space, and size sets only the collider.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        var box = Make(name, null, position);
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }
}
