using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Boss and endless level scenes and their prefabs: the two bosses, Poseidon's projectiles and the
/// platform sections the PlatformGenerator streams. Sections are laid out with their left pivot at
/// local (0, 0) and the top of the ground at local y 0.
/// </summary>
public static class BossScenes {

  const string SectionPath = "Platforms/Sections/";
  /// <summary>Section prefabs of the endless levels: ground, coins and one enemy each.</summary>
  static readonly string[] EndlessSections = { "Section_Flat", "Section_High", "Section_Step" };
  /// <summary>Section prefabs of the boss levels: long flat runs with coins, no enemy.</summary>
  static readonly string[] BossSections = { "BossSection_A", "BossSection_B", "BossSection_C" };

  public static void RegisterAssets() {
    Engine.RegisterAsset("Characters/Bosses/Cereberus", CereberusPrefab);
    Engine.RegisterAsset("Characters/Bosses/Poseidon", PoseidonPrefab);
    Engine.RegisterAsset("Projectiles/PoseidonBlueProjectile", () => LevelScenes.ProjectilePrefab("PoseidonBlueProjectile", Platform.COLOR_TYPE.BLUE, 0.6f, 0f));
    Engine.RegisterAsset("Projectiles/PoseidonRedProjectile", () => LevelScenes.ProjectilePrefab("PoseidonRedProjectile", Platform.COLOR_TYPE.RED, 0.6f, 0f));
    Engine.RegisterAsset(SectionPath + "Section_Flat", () => Section("Section_Flat", 16f, 0, true));
    Engine.RegisterAsset(SectionPath + "Section_High", () => Section("Section_High", 16f, 1, true));
    Engine.RegisterAsset(SectionPath + "Section_Step", () => Section("Section_Step", 16f, 2, true));
    Engine.RegisterAsset(SectionPath + "BossSection_A", () => Section("BossSection_A", 20f, 0, false));
    Engine.RegisterAsset(SectionPath + "BossSection_B", () => Section("BossSection_B", 20f, 3, false));
    Engine.RegisterAsset(SectionPath + "BossSection_C", () => Section("BossSection_C", 20f, 4, false));
  }

  /// <summary>A boss level on generated flat sections (the hero starts at x 0); the boss type
  /// follows the level id: Cereberus comes from behind, Poseidon hovers ahead and above.</summary>
  public static void Boss(string levelId, string sceneName) {
    Engine.RegisterScene(sceneName, () => {
      LevelManager level = LevelScenes.BuildCommon(levelId);
      level.isScriptedLevel = false;
      level.isEndless = false;
      if (levelId == "POSEIDON") {
        level.bossType = LevelManager.BOSS_TYPE.POSEIDON;
        level.bossPos = new Vector3(2.5f, 3.5f, 0f);
      } else {
        level.bossType = LevelManager.BOSS_TYPE.CEREBERUS;
        level.bossPos = new Vector3(-8f, 0f, 0f);
      }
      Generator(level, BossSections, 0f, 0f);
    });
  }

  /// <summary>An endless level: sections of varying height with gaps, coins and enemies.</summary>
  public static void Endless(string levelId, string sceneName) {
    Engine.RegisterScene(sceneName, () => {
      LevelManager level = LevelScenes.BuildCommon(levelId);
      level.isScriptedLevel = false;
      level.isEndless = true;
      Generator(level, EndlessSections, 1f, 1f);
    });
  }

  /// <summary>The PlatformGenerator and the pooled section prefabs it spawns from.</summary>
  static void Generator(LevelManager level, string[] sections, float displacement, float height) {
    // No special coins on generated levels: an empty holder.
    level.specialCoinHolder = Make.Add<SpecialCoinHolder>(Make.Go("SpecialCoins", level.platformParent));
    level.specialCoinHolder.coinHolders = new SpecialCoinHolder.CoinHolder[0];
    PlatformGenerator generator = Make.Add<PlatformGenerator>(Make.Go("PlatformGenerator", level.platformParent));
    generator.startPos = level.startPos + Vector3.left * 2f;
    generator.numPlatformsToSpawn = 3;
    generator.platformDisplacement = displacement;
    generator.platformHeight = height;
    GameObject[] prefabs = new GameObject[sections.Length];
    for (int i = 0; i < sections.Length; i++) {
      prefabs[i] = (GameObject)Resources.Load(SectionPath + sections[i]);
    }
    Make.Find<PoolingManager>().platforms = prefabs;
  }

  // ---------------------------------------------------------------- prefabs

  static GameObject CereberusPrefab() {
    GameObject root = Make.Go("Cereberus");
    root.layer = LayerMask.NameToLayer("Boss");
    // The view goes first: its Start must subscribe before the boss's Start raises HIDDEN.
    CereberusView view = Make.Add<CereberusView>(root);
    Cereberus boss = Make.Add<Cereberus>(root);
    boss.runSpeed = 10f;
    boss.jumpSpeed = 6.2f;
    boss.headCollisionOffset = 1.5f;
    Make.Box(root, new Vector2(2.5f, 2f), new Vector2(0f, 1f), true);

    string[] colors = { "Red", "Blue" };
    string[] looks = { "Normal", "Damaged" };
    GameObject body = Make.Go("Body", root.transform, new Vector3(0f, 1f, 0f));
    CereberusBodyView bodyView = Make.Add<CereberusBodyView>(body);
    bodyView.run = Make.Controller("BodyRun", colors);
    bodyView.jump = Make.Controller("BodyJump", colors);
    bodyView.fall = Make.Controller("BodyFall", colors);
    bodyView.laserJump = Make.Controller("BodyLaserJump", colors);
    bodyView.laserRun = Make.Controller("BodyLaserRun", "ColorCycle");
    Make.Art(body, bodyView.run);
    view.body = bodyView;

    CereberusHeadView[] heads = new CereberusHeadView[3];
    for (int i = 0; i < 3; i++) {
      GameObject head = Make.Go("Head" + (i + 1), root.transform, new Vector3(0.6f + 0.3f * i, 1.8f - 0.3f * i, 0f));
      heads[i] = Make.Add<CereberusHeadView>(head);
      heads[i].run = Make.Controller("HeadRun", looks);
      heads[i].jump = Make.Controller("HeadJump", looks);
      heads[i].fall = Make.Controller("HeadFall", looks);
      heads[i].laserJump = Make.Controller("HeadLaserJump", looks);
      Make.Art(head, heads[i].run);
    }
    view.head1 = heads[0];
    view.head2 = heads[1];
    view.head3 = heads[2];

    GameObject arm = Make.Go("Arm", root.transform, new Vector3(1f, 0.8f, 0f));
    CereberusArmView armView = Make.Add<CereberusArmView>(arm);
    armView.run = Make.Controller("ArmRun", "Normal");
    armView.grab = Make.Controller("ArmGrab", colors);
    Make.Art(arm, armView.run);
    view.arm = armView;

    view.laserHolder = Make.Go("LaserHolder", root.transform).transform;
    CereberusLaserView[] lasers = new CereberusLaserView[3];
    for (int i = 0; i < 3; i++) {
      GameObject laser = Make.Go("Laser" + (i + 1), view.laserHolder, new Vector3(0f, 1.8f - 0.3f * i, 0f));
      lasers[i] = Make.Add<CereberusLaserView>(laser);
      lasers[i].laserJump = Make.Controller("LaserJump", colors);
      lasers[i].laserRun = Make.Controller("LaserRun", colors);
      Make.Art(laser, lasers[i].laserRun).enabled = false;
    }
    view.laser1 = lasers[0];
    view.laser2 = lasers[1];
    view.laser3 = lasers[2];
    return root;
  }

  static GameObject PoseidonPrefab() {
    GameObject root = Make.Go("Poseidon");
    root.layer = LayerMask.NameToLayer("Boss");
    Make.Art(root, null);
    Poseidon boss = Make.Add<Poseidon>(root);
    boss.blueExplosion = Make.Controller("CanonBlue", "Play");
    boss.redExplosion = Make.Controller("CanonRed", "Play");
    boss.pivots = new GameObject[4];
    boss.pivotAnimators = new Animator[4];
    for (int i = 0; i < 4; i++) {
      GameObject pivot = Make.Go("Pivot" + i, root.transform, new Vector3(-1.5f + i, -0.5f, 0f));
      boss.pivots[i] = pivot;
      boss.pivotAnimators[i] = Make.Art(pivot, boss.blueExplosion).GetComponent<Animator>();
    }
    return root;
  }

  /// <summary>
  /// A section of the given length. Kinds: 0 flat ground; 1 ground with a raised colour-switching
  /// platform carrying coins; 2 ground that steps up one unit halfway (a ledge to pull up); 3 and 4
  /// flat with coins in rows. An enemy of random colour stands three quarters along when asked.
  /// </summary>
  static GameObject Section(string name, float length, int kind, bool enemy) {
    GameObject root = Make.Go(name);
    Transform t = root.transform;
    PlatformGroup group = Make.Add<PlatformGroup>(root);
    group.leftPivot = Make.Go("LeftPivot", t).transform;
    float endY = kind == 2 ? 1f : 0f;
    group.rightPivot = Make.Go("RightPivot", t, new Vector3(length, endY, 0f)).transform;

    if (kind == 2) {
      LevelScenes.Ground(t, "Ground1", 0f, length / 2f);
      LevelScenes.Ground(t, "Ground2", length / 2f, length, 1f);
    } else {
      LevelScenes.Ground(t, "Ground", 0f, length);
    }
    if (kind == 1) {
      Platform high = LevelScenes.Ground(t, "HighPlatform", 3f, 7f, 2.5f);
      high.color = Platform.COLOR_TYPE.BLUE;
      high.useColorSwitching = true;
      high.alternatePlatform = Make.Sprite("HighPlatformRed");
      Coins(t, 4f, 3.2f, 3);
    }
    int coins = kind == 3 ? 6 : kind == 4 ? 4 : 3;
    Coins(t, 2f, 0.6f, coins);
    if (kind == 2) {
      Coins(t, length / 2f + 1f, 1.6f, 2);
    }
    if (enemy) {
      LevelScenes.Enemy<AIInstance>(t, "Grunt", new Vector3(length * 0.75f, endY, 0f), Platform.COLOR_TYPE.BLUE).randomizeCharacters = true;
    }
    return root;
  }

  static void Coins(Transform section, float x, float y, int count) {
    for (int i = 0; i < count; i++) {
      LevelScenes.AddCoin(section, x + i * 1.2f, y, Coin.TYPE.YELLOW, 0);
    }
  }

  // ---------------------------------------------------------------- show

  /// <summary>Lines for the host's show: boss state, its health bar, the sections alive and the run's score.</summary>
  public static IEnumerable<string> ShowBoss() {
    List<string> lines = new List<string>();
    LevelManager level = LevelManager.Instance;
    if (level == null) {
      return lines;
    }
    List<string> sections = new List<string>();
    float minX = float.MaxValue, maxX = float.MinValue;
    foreach (GameObject go in Engine.AllGameObjects()) {
      Cereberus cereberus = go.GetComponent<Cereberus>();
      if (cereberus != null) {
        lines.Add("boss: CEREBERUS state=" + cereberus.currentState + " sub=" + cereberus.currentSubState + " color="
          + cereberus.color + " damage=" + cereberus.GetDamagedState() + " pos=" + LevelScenes.Pos(go.transform.position)
          + (go.activeInHierarchy ? "" : " hidden"));
      }
      Poseidon poseidon = go.GetComponent<Poseidon>();
      if (poseidon != null) {
        lines.Add("boss: POSEIDON health=" + PoseidonHealth(poseidon) + "/" + poseidon.maxHealth + " pos=" + LevelScenes.Pos(go.transform.position));
      }
      Projectile bomb = go.GetComponent<Projectile>();
      if (bomb != null && go.activeInHierarchy && !go.GetComponent<SpriteRenderer>().enabled) {
        // A landed bomb stays a trigger for a second: still deadly to a hero of another colour.
        lines.Add("blast: " + bomb.color + " at " + LevelScenes.Pos(go.transform.position));
      }
      PlatformGroup group = go.GetComponent<PlatformGroup>();
      if (group != null && go.activeInHierarchy && PlatformGenerator.Instance != null && go.transform.parent == PlatformGenerator.Instance.transform) {
        float left = group.leftPivot.position.x, right = group.rightPivot.position.x;
        minX = Mathf.Min(minX, left);
        maxX = Mathf.Max(maxX, right);
        string line = "section: " + go.name + " x=" + left.ToString("0.0") + ".." + right.ToString("0.0") + " y=" + go.transform.position.y.ToString("0.0");
        foreach (AIInstance grunt in go.GetComponentsInChildren<AIInstance>()) {
          line += " enemy=" + grunt.color + "@" + grunt.transform.position.x.ToString("0.0") + (grunt.IsDead() ? "(dead)" : "");
        }
        sections.Add(line);
      }
    }
    GameUI ui = GameUI.Instance;
    if (ui != null && ui.bossHealthBarHolder.activeInHierarchy) {
      lines.Add("bossbar: fill=" + (ui.bossHealthBar.rectTransform.sizeDelta.x / 1830f).ToString("0.00"));
    }
    if (sections.Count > 0) {
      lines.Add("sections: " + sections.Count + " alive x=" + minX.ToString("0.0") + ".." + maxX.ToString("0.0"));
      lines.AddRange(sections);
    }
    return lines;
  }

  static int PoseidonHealth(Poseidon poseidon) {
    FieldInfo field = typeof(Poseidon).GetField("_currentHealth", BindingFlags.NonPublic | BindingFlags.Instance);
    return (int)field.GetValue(poseidon);
  }
}
