using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scripted level scenes and the pieces every level scene shares (BuildCommon: camera, kill
/// zone, pools, effects manager, in-game UI, LevelManager). Every scripted level has the same
/// course, along x with the ground top at y 0; the hero runs right at 6 units a second from about
/// one second after the load:
///   5-9 coins; 20-24 a pit to jump; 30 checkpoint; 40-47 a pit that needs the double jump; 52 a
///   blue grunt; 58-70 a ledge one unit up to pull onto; 78 a blue birdman dropping a bomb; 80-88
///   a raised blue platform with coins (it may switch to red); 89 checkpoint; 96-100 a shaft with
///   a plain wall to bounce off and a hanging red wall (a bounce when red, death when blue); 92
///   and 104 camera zones; 106-113 a red bridge over a pit; 120 a red jetpack grunt; 128 a red
///   laser grunt; 136 the last checkpoint. Special coins 0-3 of each colour sit at 33, 66, 109, 123
///   (not in tutorials).
/// A run through every mechanic from the load: wait 4, key Space, wait 3.2, key Space, wait 0.5,
/// key Space, wait 6.45, key Space, wait 3, key K, wait 10. Tutorial levels instead stop the game
/// at 18 (jump), 40.5 (double jump) and 91 (switch colour) until that key.
/// </summary>
public static partial class LevelScenes {

  static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

  public static void Scripted(string levelId, string sceneName, bool isTutorial) {
    Engine.RegisterScene(sceneName, () => BuildScripted(levelId, isTutorial));
  }

  // ---------------------------------------------------------------- common pieces

  /// <summary>
  /// Camera, kill zone, PoolingManager, VFXManager, the in-game UI (GameUI with its pause menu, end
  /// screen and boss bar; GameStarsUI with a star per starCount entry) and the LevelManager with
  /// the level id, the platform and character parents and startPos (0, 0). The caller sets the kind.
  /// </summary>
  public static LevelManager BuildCommon(string levelId) {
    GameObject cameraGo = Make.Go("Main Camera", null, new Vector3(0f, 1.5f, -10f));
    cameraGo.tag = "MainCamera";
    Make.Add<Camera>(cameraGo).orthographicSize = GameCamera.ORIGINAL_ORTHOSIZE;
    GameCamera gameCamera = Make.Add<GameCamera>(cameraGo);
    gameCamera.offset = new Vector3(3f, 1.5f, 0f);
    Make.Add<ScreenEffect>(cameraGo).screenMaterial = new Material("ScreenEffect");

    GameObject killZone = Make.Go("KillZone", null, new Vector3(0f, -6f, 0f));
    Make.Box(killZone, new Vector2(60f, 1f), Vector2.zero, false);
    Make.Add<KillZone>(killZone).isWater = false;

    Make.Add<PoolingManager>(Make.Go("PoolingManager"));
    Make.Add<VFXManager>(Make.Go("VFXManager"));
    BuildUI(Registry.StarCount(levelId));

    LevelManager level = Make.Add<LevelManager>(Make.Go("LevelManager"));
    level.levelDataId = levelId;
    level.platformParent = Make.Go("Platforms").transform;
    level.characterParent = Make.Go("Characters").transform;
    level.startPos = Vector3.zero;
    level.playerType = LevelManager.PLAYER_TYPE.RAVEN;
    level.checkPoints = new Animator[0];
    return level;
  }

  static Sprite[] Sprites(string prefix, params string[] names) {
    return names.Select(n => Make.Sprite(prefix + n)).ToArray();
  }

  /// <summary>The in-game canvas. Its plain children are what show lists as panels: Hud, Tutorial,
  /// BossBar, PauseMenu, EndMenu, GameStars.</summary>
  static void BuildUI(int stars) {
    Transform canvas = Make.Go("GameCanvas").transform;
    GameUI ui = Make.Add<GameUI>(canvas.gameObject);
    string[] coinTypes = System.Enum.GetNames(typeof(Coin.TYPE)).Take(5).ToArray();

    Transform hud = Make.Go("Hud", canvas).transform;
    ui.scoreText = Make.Label("Score", hud, "0");
    ui.coinText = Make.Label("Coins", hud, "0");
    ui.pauseBtn = Make.Label("PauseButton", hud, "Pause").gameObject;
    ui.playBtn = Make.Label("PlayButton", hud, "Play").gameObject;
    ui.playBtn.SetActive(false);
    ui.cogRenderer = Make.Picture("Cog", hud);
    ui.cogRotateSprites = Sprites("Cog", "A", "B");
    ui.introLabel = Make.Label("IntroLabel", hud, "");
    ui.introChallengeLabel = Make.Label("IntroChallenge", hud, "Collect the four special coins");
    ui.introChallengeCoin = Make.Picture("IntroChallengeCoin", hud);
    ui.highlights = new Image[4];
    for (int i = 0; i < 4; i++) {
      ui.highlights[i] = Make.Picture("SpecialCoin" + i, hud, false);
    }
    ui.highlightsPerColor = Sprites("Highlight", coinTypes);
    ui.bgEffectAnimator = Make.Add<Animator>(Make.Picture("BgEffect", hud).gameObject);
    ui.bgEffectAnimator.runtimeAnimatorController = Make.Controller("BgEffect", "BlueEffect", "RedEffect");
    ui.screenFlash = Make.Picture("ScreenFlash", hud, false);

    GameObject tutorial = Make.Go("Tutorial", canvas);
    ui.tutorialParent = tutorial;
    ui.tutorialLeftSideBar = Make.Picture("LeftSide", tutorial.transform);
    ui.tutorialRightSideBar = Make.Picture("RightSide", tutorial.transform);
    ui.tutorialText = Make.Label("Hint", tutorial.transform, "");
    tutorial.SetActive(false);

    ui.bossHealthBarHolder = Make.Go("BossBar", canvas);
    ui.bossHealthBar = Make.Picture("Fill", ui.bossHealthBarHolder.transform);
    ui.bossHealthBar.rectTransform.sizeDelta = new Vector2(1830f, 40f);

    // SimpleMenu hides itself on Awake, so it starts active.
    GameObject pause = Make.Go("PauseMenu", canvas);
    SimpleMenu menu = Make.Add<SimpleMenu>(pause);
    Make.Add<Animation>(pause);
    menu.bg = Make.Picture("Bg", pause.transform);
    menu.label = Make.Label("Title", pause.transform, "");
    menu.resumeBtn = Make.Label("ResumeButton", pause.transform, "Resume").gameObject;
    menu.restartBtn = Make.Label("RestartButton", pause.transform, "Restart").gameObject;
    menu.menuBtn = Make.Label("MenuButton", pause.transform, "Main menu").gameObject;
    ui.simpleMenu = menu;

    GameObject end = Make.Go("EndMenu", canvas);
    EndMenuUI endMenu = Make.Add<EndMenuUI>(end);
    ui.endMenu = endMenu;
    endMenu.title = Make.Label("Title", end.transform, "");
    endMenu.levelUI = Make.Go("LevelUI", end.transform);
    endMenu.winLostText = Make.Label("Result", endMenu.levelUI.transform, "");
    endMenu.coinText = Make.Label("Coins", endMenu.levelUI.transform, "");
    endMenu.starsUI = Make.Add<StarsUI>(Make.Go("Challenge", endMenu.levelUI.transform));
    endMenu.starsUI.starHighlights = Enumerable.Range(0, 4).Select(i => Make.Picture("Coin" + i, endMenu.starsUI.transform, false)).ToArray();
    endMenu.starsUI.selectedHighlights = Enumerable.Range(1, 3).Select(i => Make.Picture("Selected" + coinTypes[i], endMenu.starsUI.transform, false)).ToArray();
    endMenu.starsUI.coinSpriteTypes = Sprites("Coin", coinTypes);
    endMenu.bossUI = Make.Go("BossUI", end.transform);
    endMenu.bossTitle = Make.Label("Title", endMenu.bossUI.transform, "");
    endMenu.bossWinLostText = Make.Label("Result", endMenu.bossUI.transform, "");
    endMenu.endlessUI = Make.Go("EndlessUI", end.transform);
    endMenu.endlessTitle = Make.Label("Title", endMenu.endlessUI.transform, "");
    endMenu.coins = Make.Label("Coins", endMenu.endlessUI.transform, "");
    endMenu.enemy = Make.Label("Kills", endMenu.endlessUI.transform, "");
    endMenu.score = Make.Label("Score", endMenu.endlessUI.transform, "");
    endMenu.menuBtn = Make.Label("MenuButton", end.transform, "Menu").gameObject;
    endMenu.restartBtn = Make.Go("RestartButton", end.transform);
    endMenu.resumeText = Make.Label("Label", endMenu.restartBtn.transform, "Restart");
    endMenu.retryBtn = Make.Label("TryAgainButton", end.transform, "Try again").gameObject;
    end.SetActive(false);

    GameObject starsGo = Make.Go("GameStars", canvas);
    GameStarsUI gameStars = Make.Add<GameStarsUI>(starsGo);
    gameStars.fill = Make.Picture("Fill", starsGo.transform);
    gameStars.fill.fillAmount = 0f;
    gameStars.filledStars = Enumerable.Range(0, stars).Select(i => Make.Picture("Star" + i, starsGo.transform, false).gameObject).ToArray();
  }

  // ---------------------------------------------------------------- the course

  static void BuildScripted(string levelId, bool isTutorial) {
    LevelManager level = BuildCommon(levelId);
    level.isScriptedLevel = true;
    Transform p = level.platformParent;

    Ground(p, "Ground1", -8f, 20f);
    Ground(p, "Ground2", 24f, 40f);
    Ground(p, "Ground3", 47f, 58f);
    Solid(p, "Ledge", 58f, 70f, -3f, 1f, Platform.COLOR_TYPE.NORMAL);
    Ground(p, "Ground4", 70f, 106f);
    Platform raised = Solid(p, "RaisedBlue", 80f, 88f, 1.5f, 2f, Platform.COLOR_TYPE.BLUE);
    raised.useColorSwitching = true;
    raised.alternatePlatform = Make.Sprite("RaisedRed");
    raised.alternatePlatformYAdjustment = 0.05f;
    raised.blueEffect = Make.Art(Make.Go("BlueGlow", raised.transform), null).gameObject;
    raised.redEffect = Make.Art(Make.Go("RedGlow", raised.transform), null).gameObject;
    Wall(p, "Wall", 99.5f, 0f, 4.5f, Vector3.left, Platform.COLOR_TYPE.NORMAL);
    Wall(p, "RedWall", 96f, 1.6f, 9f, Vector3.right, Platform.COLOR_TYPE.RED);
    Solid(p, "RedBridge", 106f, 113f, -0.5f, 0f, Platform.COLOR_TYPE.RED);
    Ground(p, "Ground5", 113f, 160f);

    Transform coins = Make.Go("YellowCoins", p).transform;
    foreach (float x in new[] { 5f, 6f, 7f, 8f, 9f, 26f, 27f, 28f, 61f, 62f, 63f, 115f, 116f, 117f }) {
      AddCoin(coins, x, CoinHeight(x), Coin.TYPE.YELLOW, 0);
    }
    foreach (float x in new[] { 82f, 83f, 84f, 85f, 86f }) {
      AddCoin(coins, x, 2.6f, Coin.TYPE.YELLOW, 0);
    }
    // Tutorials have no challenge modes, so no special coins.
    if (!isTutorial) {
      SpecialCoinHolder holder = Make.Add<SpecialCoinHolder>(Make.Go("SpecialCoins", p));
      Coin.TYPE[] types = { Coin.TYPE.BLUE, Coin.TYPE.PURPLE, Coin.TYPE.WHITE };
      float[] xs = { 33f, 66f, 109f, 123f };
      holder.coinHolders = new SpecialCoinHolder.CoinHolder[types.Length];
      for (int t = 0; t < types.Length; t++) {
        GameObject set = Make.Go(types[t].ToString(), holder.transform);
        for (int i = 0; i < xs.Length; i++) {
          AddCoin(set.transform, xs[i], CoinHeight(xs[i]), types[t], i);
        }
        holder.coinHolders[t] = new SpecialCoinHolder.CoinHolder { type = types[t], holder = set };
      }
      level.specialCoinHolder = holder;
    }

    Transform enemies = level.characterParent;
    Enemy<AIInstance>(enemies, "Grunt", new Vector3(52f, 0f, 0f), Platform.COLOR_TYPE.BLUE);
    BirdmanGrunt bird = Enemy<BirdmanGrunt>(enemies, "Birdman", new Vector3(78f, 4f, 0f), Platform.COLOR_TYPE.BLUE);
    bird.displacement = new Vector3(0f, -0.6f, 0f);
    bird.runSpeed = 2f;
    bird.detectionRadius = 7f;
    bird.timeDelayToFire = 0.25f;
    JetpackGrunt jet = Enemy<JetpackGrunt>(enemies, "JetpackGrunt", new Vector3(120f, 0f, 0f), Platform.COLOR_TYPE.RED);
    jet.detectionRadius = 5.5f;
    jet.partsAnimator = Parts(jet, "Jetpack", out jet.spriteRenderer);
    jet.redPartsController = Make.Controller("JetpackRed", "Attack");
    jet.bluePartsController = Make.Controller("JetpackBlue", "Attack");
    LaserGrunt laser = Enemy<LaserGrunt>(enemies, "LaserGrunt", new Vector3(128f, 0f, 0f), Platform.COLOR_TYPE.RED);
    laser.partsAnimator = Parts(laser, "Gun", out laser.spriteRenderer);
    laser.redPartsController = Make.Controller("GunRed", "Attack");
    laser.bluePartsController = Make.Controller("GunBlue", "Attack");
    GameObject beam = Make.Go("Laser", laser.transform);
    beam.layer = LayerMask.NameToLayer("Enemy");
    Make.Add<Rigidbody2D>(beam).isKinematic = true;
    laser.laserCollisionScript = Make.Add<OnPieceCollision>(beam);
    laser.laserCollisionScript.collider = Make.Box(beam, new Vector2(5f, 0.3f), new Vector2(-2.5f, 0.6f), true);

    SimpleMove roll = ScriptableObject.CreateInstance<SimpleMove>();
    roll.displacement = new Vector3(0f, -0.5f, 0f);
    RuntimeAnimatorController flag = new RuntimeAnimatorController("Checkpoint");
    flag.AddState("Idle");
    flag.AddState("RollDown", roll);
    level.checkPoints = new[] { 30f, 89f, 136f }.Select((x, i) => {
      GameObject go = Make.Go("Checkpoint" + i, p, new Vector3(x, 0.5f, 0f));
      Make.Art(go, flag);
      return go.GetComponent<Animator>();
    }).ToArray();

    AddCameraZone(p, "CameraZoneShaft", 92f, 5f, new Vector3(1f, 2f, 0f));
    AddCameraZone(p, "CameraZoneOut", 104f, GameCamera.ORIGINAL_ORTHOSIZE, new Vector3(3f, 1.5f, 0f));

    if (isTutorial) {
      AddTutorial(p, 18f, GameUI.TUTORIAL_TYPE.JUMP, "Press SPACE to jump", "Tap the left side to jump");
      AddTutorial(p, 40.5f, GameUI.TUTORIAL_TYPE.DOUBLE_JUMP, "Press SPACE again in the air to double jump", "Tap the left side again in the air to double jump");
      AddTutorial(p, 91f, GameUI.TUTORIAL_TYPE.SWITCH_COLOR, "Press K to switch colour: red walks on red", "Tap the right side to switch colour: red walks on red");
    }

    Transform bg = Make.Go("Background").transform;
    BackgroundScroller scroller = Make.Add<BackgroundScroller>(Make.Go("Hills", bg));
    scroller.scrollingSprites = Sprites("Hills", "A", "B", "C");
    scroller.backgrounds = scroller.scrollingSprites.Select((s, i) => {
      SpriteRenderer tile = Make.Add<SpriteRenderer>(Make.Go("Tile" + i, scroller.transform));
      tile.sprite = new Sprite(s.name, new Vector2(20f, 10f));
      return tile;
    }).ToArray();
    scroller.parallaxSpeed = 0.5f;
    BackgroundParallaxer clouds = Make.Add<BackgroundParallaxer>(Make.Go("Clouds", bg, new Vector3(0f, 6f, 0f)));
    Make.Art(clouds.gameObject, null, new Vector2(40f, 2f));
    clouds.currentParallaxSpeed = 0.3f;
    clouds.xThreshold = 20f;
    BackgroundPlacer graves = Make.Add<BackgroundPlacer>(Make.Go("Graves", bg));
    graves.elementToSpawn = Resources.Load(GravePrefab) as GameObject;
    graves.totalSpawns = 8;
    graves.xMinOffset = 4f;
    graves.xMaxOffset = 12f;
    graves.minScale = 0.8f;
    graves.maxScale = 1.2f;
  }

  /// <summary>A NORMAL ground platform from x0 to x1 with its top at y, one unit thick.</summary>
  internal static Platform Ground(Transform parent, string name, float x0, float x1, float y = 0f) {
    return Solid(parent, name, x0, x1, y - 1f, y, Platform.COLOR_TYPE.NORMAL);
  }

  /// <summary>A horizontal platform filling the box x0..x1, y0..y1 (on the "Platform" layer, as
  /// the hero's feelers expect).</summary>
  static Platform Solid(Transform parent, string name, float x0, float x1, float y0, float y1, Platform.COLOR_TYPE color) {
    Platform platform = Piece(parent, name, x0, x1, y0, y1, color);
    platform.dirn = Platform.DIRN_TYPE.HORIZONTAL;
    platform.upDirn = Vector3.up;
    float length = x1 - x0;
    platform.lengthType = length < 3f ? Platform.LENGTH_TYPE.SMALL : length < 10f ? Platform.LENGTH_TYPE.MEDIUM : Platform.LENGTH_TYPE.LONG;
    platform.blueEffectOffset = platform.redEffectOffset = new Vector3(0f, (y1 - y0) / 2f + 0.3f, 0f);
    return platform;
  }

  /// <summary>A vertical wall half a unit thick from x, y0 to y1, facing upDirn.</summary>
  static Platform Wall(Transform parent, string name, float x, float y0, float y1, Vector3 upDirn, Platform.COLOR_TYPE color) {
    Platform wall = Piece(parent, name, x, x + 0.5f, y0, y1, color);
    wall.dirn = Platform.DIRN_TYPE.VERTICAL;
    wall.upDirn = upDirn;
    return wall;
  }

  static Platform Piece(Transform parent, string name, float x0, float x1, float y0, float y1, Platform.COLOR_TYPE color) {
    GameObject go = Make.Go(name, parent, new Vector3((x0 + x1) / 2f, (y0 + y1) / 2f, 0f));
    go.layer = LayerMask.NameToLayer("Platform");
    Vector2 size = new Vector2(x1 - x0, y1 - y0);
    Make.Art(go, null, size);
    Make.Box(go, size, Vector2.zero, false);
    Platform platform = Make.Add<Platform>(go);
    platform.color = color;
    return platform;
  }

  /// <summary>Coins float 0.6 above the ground, or above the ledge from 58 to 70.</summary>
  static float CoinHeight(float x) {
    return x > 58f && x < 70f ? 1.6f : 0.6f;
  }

  internal static void AddCoin(Transform parent, float x, float y, Coin.TYPE type, int index) {
    GameObject go = Make.Go(type == Coin.TYPE.YELLOW ? "Coin" : type + "Coin" + index, parent, new Vector3(x, y, 0f));
    go.layer = LayerMask.NameToLayer("Coin");
    Make.Art(go, null);
    Make.Box(go, new Vector2(0.5f, 0.5f), Vector2.zero, true);
    Coin coin = Make.Add<Coin>(go);
    coin.type = type;
    coin.index = index;
  }

  /// <summary>An enemy: sprite and animator (the controller of its colour), the AI script, a
  /// kinematic body, a trigger box over its body and a CharacterView.</summary>
  internal static T Enemy<T>(Transform parent, string name, Vector3 position, Platform.COLOR_TYPE color) where T : AIInstance {
    GameObject go = Make.Go(name, parent, position);
    go.layer = LayerMask.NameToLayer("Enemy");
    string[] states = { "Idle", "Attack", "Death" };
    RuntimeAnimatorController blue = Make.Controller(name + "Blue", states), red = Make.Controller(name + "Red", states);
    Make.Art(go, color == Platform.COLOR_TYPE.RED ? red : blue);
    T ai = Make.Add<T>(go);
    ai.color = color;
    ai.blueController = blue;
    ai.redController = red;
    Make.Add<Rigidbody2D>(go).isKinematic = true;
    Make.Box(go, new Vector2(0.8f, 1.2f), new Vector2(0f, 0.6f), true);
    Make.Add<CharacterView>(go);
    return ai;
  }

  /// <summary>The part a jetpack or laser grunt shows when it attacks: an animator and a sprite,
  /// hidden until then.</summary>
  static Animator Parts(AIInstance ai, string name, out SpriteRenderer renderer) {
    GameObject go = Make.Go(name, ai.transform, new Vector3(0f, 0.6f, 0f));
    renderer = Make.Art(go, Make.Controller(name, "Attack"));
    renderer.enabled = false;
    return go.GetComponent<Animator>();
  }

  static void AddCameraZone(Transform parent, string name, float x, float size, Vector3 offset) {
    CameraZone zone = Make.Add<CameraZone>(Make.Go(name, parent, new Vector3(x, 0f, 0f)));
    zone.orthoSize = size;
    zone.offset = offset;
    zone.lerpTime = 0.5f;
    zone.easeType = EasingEquations.Ease.Linear;
  }

  static void AddTutorial(Transform parent, float x, GameUI.TUTORIAL_TYPE type, string pc, string mobile) {
    Tutorial tutorial = Make.Add<Tutorial>(Make.Go("Tutorial_" + type, parent, new Vector3(x, 0f, 0f)));
    tutorial.tutorialType = type;
    tutorial.pcString = pc;
    tutorial.mobileString = mobile;
    tutorial.showLeftHalfSprite = type != GameUI.TUTORIAL_TYPE.SWITCH_COLOR;
    tutorial.showRightHalfSprite = type == GameUI.TUTORIAL_TYPE.SWITCH_COLOR;
  }

  // ---------------------------------------------------------------- show

  /// <summary>Lines for the host's show in a level: the kind, challenge and checkpoints, the star
  /// bar, the special coins, the enemies, the coloured platforms and the camera.</summary>
  public static IEnumerable<string> ShowLevel() {
    LevelManager level = LevelManager.Instance;
    if (level == null) {
      yield break;
    }
    string kind = level.isScriptedLevel ? "scripted" : level.isEndless ? "endless" : "boss " + level.bossType;
    int reached = level.checkPoints.Count(c => c != null && c.GetCurrentAnimatorStateInfo(0).IsName("RollDown"));
    yield return "level: " + level.levelDataId + " " + kind + " challenge=" + level.currentCoinType
      + " checkpoints=" + reached + "/" + level.checkPoints.Length
      + (level.IsPaused() ? " paused" : "") + (level.IsCompleted() ? " completed" : "")
      + (level.playerInstance != null && !level.playerInstance.gameObject.activeSelf ? " hero-hidden" : "");
    GameStarsUI stars = Make.Find<GameStarsUI>();
    if (stars != null) {
      yield return "starbar: fill=" + stars.fill.fillAmount.ToString("0.00", Inv)
        + " stars=" + stars.filledStars.Count(s => s.activeSelf) + "/" + stars.filledStars.Length;
    }
    PlayerInstance hero = level.playerInstance;
    if (hero != null && level.isInitialized && level.currentCoinType != Coin.TYPE.YELLOW
        && level.currentCoinType != Coin.TYPE.ALL) {
      int[] got = hero.GetLevelCoinsEarned();
      yield return "special: " + level.currentCoinType + " " + string.Join(",", got) + " (" + got.Sum() + "/4)";
    }
    foreach (AIInstance ai in level.characterParent.GetComponentsInChildren<AIInstance>()) {
      LaserGrunt laser = ai as LaserGrunt;
      yield return "enemy: " + ai.name + " " + ai.color + " " + ai.currentState + " at " + Pos(ai.transform.position)
        + (laser != null && laser.laserCollisionScript.collider.enabled ? " laser=on" : "");
    }
    foreach (Platform platform in level.platformParent.GetComponentsInChildren<Platform>()) {
      if (platform.color != Platform.COLOR_TYPE.NORMAL) {
        yield return "platform: " + platform.name + " " + platform.color + " x=" + platform._leftMostX.ToString("0.0", Inv)
          + ".." + platform._rightMostX.ToString("0.0", Inv) + " top=" + platform._topY.ToString("0.0", Inv);
      }
    }
    Dictionary<string, int> effects = new Dictionary<string, int>();
    foreach (GameObject go in Engine.AllGameObjects()) {
      string name = go.name.Replace("(Clone)", "");
      if (!go.activeInHierarchy || name == go.name || go.GetComponent<PlayerInstance>() != null || name == "CoinEffect" || name == "Grave"
          || go.GetComponent<PlatformGroup>() != null || go.GetComponent<Boss>() != null) {
        continue;
      }
      if (go.GetComponent<Projectile>() != null) {
        if (!go.GetComponent<SpriteRenderer>().enabled) {
          continue;
        }
        yield return "projectile: " + name + " at " + Pos(go.transform.position);
      } else {
        effects[name] = effects.GetValueOrDefault(name) + 1;
      }
    }
    if (effects.Count > 0) {
      yield return "effects: " + string.Join(", ", effects.Select(e => e.Key + (e.Value > 1 ? " x" + e.Value : "")));
    }
    Camera camera = Camera.main;
    if (camera != null) {
      yield return "camera: size=" + camera.orthographicSize.ToString("0.00", Inv) + " x=" + camera.transform.position.x.ToString("0.0", Inv)
        + " y=" + camera.transform.position.y.ToString("0.0", Inv);
    }
  }

  /// <summary>"(x,y)" to a tenth.</summary>
  internal static string Pos(Vector3 p) {
    return "(" + p.x.ToString("0.0", Inv) + "," + p.y.ToString("0.0", Inv) + ")";
  }
}
