/*
 * Builds every scene in code rather than from files. Register fills Engine.buildList with each
 * scene name and the method that builds it. Each builder creates objects through the Make family
 * of helpers, attaches components and assigns the fields and button listeners that tie components
 * to each other's methods. All 22 levels share BuildLevel, and each level scene also builds a
 * hidden copy of the level list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The build list, each scene built from the game's components with their inspector fields set as
    /// the scene holds them. Art, sounds and particles are blank placeholders; templates that the game
    /// clones sit under an inactive "Prefabs" object.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The list is cleared first so repeated registration does not duplicate entries. List
        /// positions run Main_Menu 0, LevelScene 1, Level1 to Level22 at 2 to 23, and Credits 24.
        /// </summary>
        public static void Register()
        {
            Engine.buildList.Clear();
            Engine.buildList.Add(("Main_Menu", BuildMenu));
            Engine.buildList.Add(("LevelScene", BuildLevelSelect));
            for (int i = 1; i <= 22; i++)
                Engine.buildList.Add(("Level" + i, BuildLevel));
            Engine.buildList.Add(("Credits", BuildCredits));
        }

        /// <summary>
        /// Height is always 0: x and z place the object on the ground plane. SetActive comes last,
        /// after tag, parent and position are set.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0, string tag = "Untagged", bool active = true)
        {
            var g = new GameObject(name) { tag = tag };
            g.transform.SetParent(parent);
            g.transform.position = new Vector3(x, 0, z);
            g.SetActive(active);
            return g;
        }

        /// <summary>
        /// Makes a fresh active object at the origin with one component of type T and returns that
        /// component.
        /// </summary>
        static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

        static Text Label(string name, Transform parent, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>
        /// The listener is wired at build time, so Click's onClick.Invoke runs the given method
        /// directly.
        /// </summary>
        static Button Press(string name, Transform parent, UnityAction action)
        {
            var button = Add<Button>(name, parent);
            button.onClick.AddListener(action);
            return button;
        }

        /// <summary>
        /// Width scales only x: the Water strip gets scale (20, 1, 1). Trigger decides whether the
        /// collider is a pickup zone or a solid body. The MeshRenderer gives ShowObject a renderer
        /// state to report.
        /// </summary>
        static GameObject Solid(string name, float x, float z, string tag, bool trigger, float width = 1)
        {
            var g = Make(name, null, x, z, tag);
            g.transform.localScale = new Vector3(width, 1, 1);
            g.AddComponent<Collider>().isTrigger = trigger;
            g.AddComponent<MeshRenderer>();
            return g;
        }

        /// <summary>
        /// Effects are templates under the inactive Prefabs object, each carrying DestroyObjects
        /// with a lifetime of 1.
        /// </summary>
        static GameObject Effect(string name, Transform prefabs)
        {
            var g = Make(name, prefabs);
            g.AddComponent<DestroyObjects>().lifetime = 1;
            return g;
        }

        static void BuildMenu()
        {
            var audio = Add<AudioManager>("AudioManager");
            audio.audioMixer = new AudioMixer { name = "Mixer" };
            // Six sounds, each with a blank clip of its own name at volume and pitch 1; only Theme
            // loops.
            audio.sounds = new[] { "Theme", "Collect_token", "Freeze", "Collect_key", "Goal", "Die" }
                .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1, loop = n == "Theme" }).ToArray();
            Add<BannerADControl>("BannerADControl");
            var back = Add<BackButton>("BackButton");
            // QuitCanvas sits under BackButton and holds the question and the Yes and No buttons,
            // which are wired to BackButton's own methods.
            back.canvasQuit = Add<CanvasGroup>("QuitCanvas", back.transform);
            Label("QuitQuestion", back.canvasQuit.transform, "QUIT?");
            Press("Yes", back.canvasQuit.transform, back.YesButton);
            Press("No", back.canvasQuit.transform, back.HideQuitCanvas);
            Add<StartAppBackPlugin>("StartAppBackPlugin");
            Add<DontDestroy>("DontDestroy");
            var changer = Add<LevelChanger>("LevelChanger");
            // The changer's animator is on the same object, so its triggers appear under
            // "LevelChanger" in show.
            changer.animator = changer.gameObject.AddComponent<Animator>();
            Add<LifeRechargeTime>("LifeRechargeTime");
            // Prefabs is inactive, so every template under it is inactive in the hierarchy. show
            // lists such an object only when no active one has the same name.
            Transform prefabs = Make("Prefabs", active: false).transform;

            // Menu buttons are children of MenuCanvas, so a CanvasGroup there that stops blocking
            // raycasts makes click refuse them.
            var menuCanvas = Add<CanvasGroup>("MenuCanvas");
            Transform m = menuCanvas.transform;
            var menu = Add<MainMenu>("MainMenu");
            menu.wall = Make("Wall", null, 0, 5);
            menu.wall.AddComponent<MeshRenderer>();
            menu.wallParticles = Effect("WallParticles", prefabs);
            menu.fadeAnim = Add<Animator>("Fade");
            menu.levelChanger = changer.gameObject;
            Press("Play", m, menu.PlayGame);
            // The Continue object is kept in MainMenu's field so the menu can reach it by that
            // reference.
            menu.continueButton = Press("Continue", m, menu.ContinueGame).gameObject;
            Press("Achievements", m, menu.ShowAchievements);
            Press("Leaderboard", m, menu.ShowLeaderBoard);
            Press("Quit", m, menu.QuitApplication);
            var link = Add<LaunchURL>("Link", m);
            link.URL = "https://example.com/";
            // Link gets its own Button, so "click Link" runs urlLinkOrWeb with the URL set just
            // above.
            link.gameObject.AddComponent<Button>().onClick.AddListener(link.urlLinkOrWeb);
            var controls = Add<ControlSelector>("Controls", m);
            // Both toggles join one ToggleGroup on Controls. Each value-change listener ignores
            // the new value and calls its handler, so a change in either direction calls it.
            var group = controls.gameObject.AddComponent<ToggleGroup>();
            controls.virtualJoystick = Add<Toggle>("Joystick", controls.transform);
            controls.virtualJoystick.group = group;
            controls.virtualJoystick.onValueChanged.AddListener(on => controls.OnJoystickSelect());
            controls.tiltControl = Add<Toggle>("Tilt", controls.transform);
            controls.tiltControl.group = group;
            controls.tiltControl.onValueChanged.AddListener(on => controls.OnTiltSelect());

            var ad = Add<MainMenuAD>("MainMenuAD");
            // The loopback address makes the engine's Ping send its echo request to this machine.
            ad.pingAddress = "127.0.0.1";
            ad.canvasMenu = menuCanvas;
            // The ad canvas is a separate top-level group, with its two result labels and Ad
            // button as children.
            ad.canvasAD = Add<CanvasGroup>("AdCanvas");
            ad.ConnectionResultMessage = Label("ConnectionResult", ad.canvasAD.transform);
            ad.ADResultMessage = Label("AdResult", ad.canvasAD.transform);
            Press("Ad", ad.canvasAD.transform, ad.OnAdButtonClick);

            var intro = Add<Intro_Background>("IntroBackground");
            intro.fade = intro.gameObject.AddComponent<Animator>();
            Add<IconPreview>("Icons").icons = Enumerable.Range(1, 3).Select(i => new Sprite { name = "Icon" + i }).ToArray();
            // The animator, ProgressBar and Image share one object. currentPercent 100 makes
            // ProgressBar.Update set the fill to 100 / 100 = 1.
            var radial = Add<PBFilled>("RadialBar");
            radial.barAnimatior = radial.gameObject.AddComponent<Animator>();
            radial.proggresBar = radial.gameObject.AddComponent<ProgressBar>();
            radial.proggresBar.loadingBar = radial.gameObject.AddComponent<Image>();
            radial.proggresBar.currentPercent = 100;
        }

        static void BuildLevelSelect()
        {
            // The selection scene holds only the active list and its button template.
            LevelList(Make("Prefabs", active: false).transform, true);
        }

        /// <summary>
        /// Levels "1" to "22", level 1 unlocked and interactable, and the level-button template.
        /// </summary>
        static GameObject LevelList(Transform prefabs, bool active)
        {
            // Entries "1" to "22" are made; only level 1 starts with UnLocked 1 and interactable,
            // every other entry 0 and false.
            var manager = Add<LevelManager>("LevelList");
            // Level scenes pass false, so their copy exists only to be referenced.
            manager.gameObject.SetActive(active);
            manager.levelList = Enumerable.Range(1, 22)
                .Select(i => new LevelManager.Level { LevelText = "" + i, UnLocked = i == 1 ? 1 : 0, isInteractable = i == 1 }).ToList();
            manager.spacer = Make("Spacer", manager.transform).transform;
            // The button template goes under whichever Prefabs the caller passes, tagged
            // "LevelButton", with a Button, a label and three hidden stars.
            var button = Make("LevelButton", prefabs, tag: "LevelButton").AddComponent<LevelButton>();
            button.gameObject.AddComponent<Button>();
            button.levelText = Label("Label", button.transform);
            button.star1 = Make("Star1", button.transform, active: false);
            button.star2 = Make("Star2", button.transform, active: false);
            button.star3 = Make("Star3", button.transform, active: false);
            manager.levelButton = button.gameObject;
            return manager.gameObject;
        }

        /// <summary>
        /// The one layout of every level: the ball at the origin rolls along +x through tokens at 3
        /// and 6, the key at 9, the gate at 11 and the goal at 14.
        /// </summary>
        static void BuildLevel()
        {
            Transform prefabs = Make("Prefabs", active: false).transform;
            var gm = Add<GameManager>("GameManager");
            // totalTokenCount 2 matches the two Token objects placed below; startTime is 60.
            gm.startTime = 60;
            gm.totalTokenCount = 2;
            gm.skin = new GUISkin();
            gm.collectAnim = Add<Animator>("TokenIcon");
            gm.timeFlashAnim = Add<Animator>("TimeFlash");
            gm.imageFlashAnim = Add<Animator>("ImageFlash");
            var ui = Add<UIManager>("UIManager");
            ui.manager = gm;
            Add<LifeRechargeTime>("LifeRechargeTime");
            // The camera starts 18 up and 18 behind the ball's origin on z and is tagged
            // "MainCamera".
            var cam = Add<TopDownCamera>("MainCamera");
            cam.gameObject.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 18, -18);
            var stageView = Add<StageView>("StageViewControl");
            // TopView is moved to height 40 above x 7, midway along the 0 to 14 run, and rotated
            // 90° about x to look straight down.
            stageView.topView = Make("TopView", null, 7, 0).transform;
            stageView.topView.position = new Vector3(7, 40, 0);
            stageView.topView.rotation = Quaternion.Euler(90, 0, 0);
            var pause = Add<Pause>("PauseControl");
            pause.gamePauseText = Label("Paused", null, "PAUSED").gameObject;
            var zoom = Add<CameraZoom>("CameraZoom");
            zoom.maxZoomText = Label("MaxZoom", null, "MAX ZOOM").gameObject;
            zoom.minZoomText = Label("MinZoom", null, "MIN ZOOM").gameObject;

            var hud = Add<HUD>("HUD");
            // The HUD starts inactive and DelayedStart holds it, together with the countdown
            // label. Its CanvasGroup is also GameManager's canvasGroup.
            hud.gameObject.SetActive(false);
            gm.canvasGroup = hud.gameObject.AddComponent<CanvasGroup>();
            Transform h = hud.transform;
            hud.StageViewOption = Press("StageView", h, stageView.OnStageViewClick).gameObject;
            hud.PauseOption = Press("Pause", h, pause.OnPauseClick).gameObject;
            // The joystick is a HUD child, so it is inactive while the HUD is.
            var stick = Add<VirtualJoyStick>("Joystick", h);
            hud.JoystickOption = stick.gameObject;
            gm.timer = Label("Timer", h);
            hud.TimeLeftOption = gm.timer.gameObject;
            gm.scoreText = Label("Score", h);
            hud.TokenCollectedOption = gm.scoreText.gameObject;
            var life = Add<Life>("Lives", h);
            // Three life icons, Life1 to Life3, all start hidden.
            life.Lives = Enumerable.Range(1, 3).Select(i => Make("Life" + i, life.transform, active: false)).ToArray();
            hud.LifeRemainingOption = life.gameObject;
            hud.ZoomOption = Make("Zoom", h);
            Press("ZoomIn", hud.ZoomOption.transform, zoom.ZoomIn);
            Press("ZoomOut", hud.ZoomOption.transform, zoom.ZoomOut);
            var delayed = Add<DelayedStart>("DelayedStart");
            delayed.countDown = Label("Countdown", null, "3 2 1 GO").gameObject;
            delayed.HUD = hud.gameObject;

            var freeze = Add<FreezeBar>("FreezeCanvas");
            // The freeze bar's CanvasGroup is handed to PlayerMovement as freezeCanvas below.
            var freezeCanvas = freeze.gameObject.AddComponent<CanvasGroup>();
            freeze.currentHealthBar = Add<Image>("FreezeFill", freeze.transform);
            freeze.bonusTime = Label("BonusTime", freeze.transform, "ENEMIES FROZEN");
            var combat = Add<CombatTextManager>("CombatTextManager");
            // The floating-text template carries RectTransform, Text and CombatText. Speed 2
            // upward and fadeTime 1 are the manager's settings for spawned texts.
            combat.textPrefab = Make("CombatText", prefabs);
            combat.textPrefab.AddComponent<RectTransform>();
            combat.textPrefab.AddComponent<Text>();
            combat.textPrefab.AddComponent<CombatText>();
            combat.speed = 2;
            combat.direction = Vector3.up;
            combat.fadeTime = 1;
            combat.camTransform = cam.transform;
            combat.canvasTransform = Make("TextCanvas").AddComponent<RectTransform>();
            // Each level builds a hidden copy of the level list, with its button template in this
            // level's Prefabs, and hands it to GameManager.
            gm.levManager = LevelList(prefabs, false);

            // The result panel is a template under Prefabs, so it stays inactive in the hierarchy.
            // GameManager keeps it as levelButton and keeps the inactive ResultCanvas as
            // canvasParent.
            var panel = Add<LevelFinishedButton>("ResultPanel", prefabs);
            Transform p = panel.transform;
            panel.pingAddress = "127.0.0.1";
            panel.LevelFinishAnim = panel.gameObject.AddComponent<Animator>();
            panel.score = Label("ResultScore", p);
            panel.coins = Label("ResultTokens", p);
            panel.TimeTaken = Label("ResultTime", p);
            panel.highScore = Label("ResultHighScore", p);
            panel.ConnectionResultMessage = Label("ConnectionResult", p);
            panel.ADResultMessage = Label("AdResult", p);
            panel.star1 = Make("Star1", p, active: false);
            panel.star2 = Make("Star2", p, active: false);
            panel.star3 = Make("Star3", p, active: false);
            panel.nextLevel = Press("Next", p, ui.NextLevel);
            panel.Replay = Press("Replay", p, ui.Replay).gameObject;
            Press("Menu", p, ui.Menu);
            panel.Ad = Press("Ad", p, panel.OnAdButtonClick).gameObject;
            // The Ad button and the refill Timer start hidden on the panel.
            panel.Ad.SetActive(false);
            panel.Timer = Make("Timer", p, active: false);
            var coolDown = panel.Timer.AddComponent<CoolDownTimerController>();
            coolDown.coolDownImage = Add<Image>("CoolDown", panel.Timer.transform);
            coolDown.timerCountdownText = Label("RefillTime", panel.Timer.transform);
            gm.levelButton = panel.gameObject;
            gm.canvasParent = Make("ResultCanvas", active: false).transform;

            // The ball is solid, not a trigger, and carries a Rigidbody plus PlayerMovement with
            // speed 5 and drag 0.5.
            var ball = Solid("Ball", 0, 0, "Player", false);
            ball.AddComponent<Rigidbody>();
            var player = ball.AddComponent<PlayerMovement>();
            player.manager = gm;
            player.moveSpeed = 5;
            player.drag = 0.5f;
            player.joyStick = stick;
            player.freezeCanvas = freezeCanvas;
            player.deathParticles = Effect("DeathParticles", prefabs);
            player.wallParticles = Effect("WallParticles", prefabs);
            // GateWall stands solid at x 11, between the key at 9 and the goal at 14, so the
            // ball's path to the goal runs through it.
            player.gateWall = Solid("GateWall", 11, 0, "Untagged", false);
            // InvisibleWall sits behind the start at x -3 and begins inactive, while
            // isInvisibleWallPresent is set to true.
            player.invisibleWall = Solid("InvisibleWall", -3, 0, "Untagged", false);
            player.invisibleWall.SetActive(false);
            player.isInvisibleWallPresent = true;
            cam.m_Target = ball.transform;

            Solid("Token1", 3, 0, "Token", true).AddComponent<Rotate>();
            Solid("Token2", 6, 0, "Token", true).AddComponent<Rotate>();
            Solid("Key", 9, 0, "Key", true).AddComponent<Rotate>();
            Solid("Goal", 14, 0, "Goal", true);
            // The Freeze pickup lies off the line at z 3.
            Solid("Freeze", 0, 3, "Freeze", true).AddComponent<Rotate>();
            // Water is a trigger strip at z -3, scaled 20 wide around x 7.
            Solid("Water", 7, -3, "Water", true, 20);
            // The enemy is solid and patrols at speed 2 between (3, 6) and (9, 6), starting on the
            // first point.
            var enemy = Solid("Enemy", 3, 6, "Enemy", false).AddComponent<EnemyPatrol>();
            enemy.moveSpeed = 2;
            enemy.patrolPoints = new[] { Make("PatrolA", null, 3, 6).transform, Make("PatrolB", null, 9, 6).transform };

            var platforms = Add<MultiPlatformMovement>("Platforms");
            // Arrays pair by index: platform 1 moves from x -10 to -5 on z 10, platform 2 does the
            // same on z 14.
            platforms.movingPlatforms = new[] { Make("Platform1", null, -10, 10), Make("Platform2", null, -10, 14) };
            platforms.originSpot = new[] { Make("Origin1", null, -10, 10).transform, Make("Origin2", null, -10, 14).transform };
            platforms.destinationSpot = new[] { Make("Destination1", null, -5, 10).transform, Make("Destination2", null, -5, 14).transform };
            var mover = Add<PlatformMove>("MovingPlatform");
            // A separate platform visits three points along z -10 at x -20, -15 and -10, at speed
            // 5, pausing 0.5 s at each.
            mover.platformPoints = new[] { Make("PointA", null, -20, -10).transform, Make("PointB", null, -15, -10).transform, Make("PointC", null, -10, -10).transform };
            mover.movementSpeed = 5;
            mover.platformStopDuration = 0.5f;
        }

        /// <summary>
        /// Credits holds only a thank-you label and a Quit button wired to QuitCredits.
        /// </summary>
        static void BuildCredits()
        {
            var credits = Add<Credits>("Credits");
            Label("Thanks", null, "THANKS FOR PLAYING");
            Press("Quit", null, credits.QuitCredits);
        }
    }
}
