/*
 * Plays scripted levels, mostly Level03, through TestGame command strings. It checks movement,
 * deaths and respawn, coins and challenges, pausing, effects, and the colour and completion rules.
 * Plain is the command script that clears the level; its prefixes (UpToShaft, Take(6)) stop a run
 * at set points so a test can branch off, keep the hero blue or switch colour early. Level starts
 * a fresh game, loads a scene, runs commands and returns the "show" text, while Watch, Find and
 * single engine frames let tests inspect state between commands. Assertions read that text, the
 * live objects, or the saved playerData file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6, 7, 8, 11, 12 and 16: the scripted level course played through the host's
/// commands, then the colour and challenge rules.</summary>
public class LevelTests {

  /// <summary>The plain run of a scripted level from its load: jump the first pit, double-jump the
  /// second, hop onto the raised platform, switch to red before the shaft, then run to the end.</summary>
  static readonly string[] Plain = { "wait 4", "key Space", "wait 3.2", "key Space", "wait 0.5", "key Space",
    "wait 6.45", "key Space", "wait 3", "key K", "wait 10" };
  /// <summary>
  /// The first eight commands, up to the Space that hops onto the raised platform. The K press is
  /// left out, so the hero is still blue at the shaft.
  /// </summary>
  static readonly string[] UpToShaft = Plain.Take(8).ToArray();

  static PlayerInstance Hero { get { return LevelManager.Instance.playerInstance; } }

  /// <summary>
  /// Every call starts a new game under the given name, so one test can play several runs in a row,
  /// as the enemies test does.
  /// </summary>
  static string Level(string name, string scene, params string[] commands) {
    TestGame.Start(name);
    TestGame.Run("wait 2", "load " + scene);
    TestGame.Run(commands);
    return TestGame.Run("show");
  }

  /// <summary>
  /// Hooks the hero's state-change event and returns the list it fills. It catches only changes
  /// made after the call, on the hero present at that moment.
  /// </summary>
  static List<CharacterInstance.STATE> Watch() {
    List<CharacterInstance.STATE> states = new List<CharacterInstance.STATE>();
    Hero.OnChangeState += states.Add;
    return states;
  }

  /// <summary>
  /// First throws when no object has the name. Inactive objects are found too, which the activeSelf
  /// checks below rely on.
  /// </summary>
  static GameObject Find(string name) {
    return Engine.AllGameObjects().First(go => go.name == name);
  }

  [Fact]
  public void NewPlayerPlaysTheTutorialLevelThroughEveryMoveToTheEnd() {
    TestGame.Start("level-tutorial");
    // 1.2 s after story mode is chosen, the level is loaded with the yellow challenge, no
    // checkpoints reached and the hero still hidden; 0.8 s later he shows.
    Assert.Contains("level: ID_LEVEL1 scripted challenge=YELLOW checkpoints=0/3 hero-hidden",
      TestGame.Run("wait 2", "click LogoUI.OnStoryMode", "wait 1.2", "show"));
    Assert.DoesNotContain("hero-hidden", TestGame.Run("wait 0.8", "show"));
    Assert.Equal(Platform.COLOR_TYPE.BLUE, Hero.color);
    List<CharacterInstance.STATE> states = Watch();
    string show = TestGame.Run("wait 4.5", "show");
    Assert.Contains("Hint: Press SPACE to jump", show);
    // The game pauses with the hero at x 18 under the jump hint until Space is pressed.
    Assert.Contains("hero: pos=(18.00,", show);
    Assert.Contains(" paused", show);
    TestGame.Run("key Space", "wait 3.2", "key Space", "wait 1");
    Assert.Contains("Hint: Press SPACE again in the air to double jump", TestGame.Run("show"));
    TestGame.Run("key Space", "wait 9.5");
    Assert.Contains("Hint: Press K to switch colour", TestGame.Run("show"));
    TestGame.Run("key K", "wait 2");
    Assert.Equal(Platform.COLOR_TYPE.RED, Hero.color);
    // The third argument is the number of decimal places compared, so the camera size must round
    // to 5.00.
    Assert.Equal(5f, Camera.main.orthographicSize, 2);
    show = TestGame.Run("wait 10", "show");

    // Each move the tutorial teaches must appear at least once among the states recorded since
    // Watch, and DEATH never.
    foreach (var state in new[] { CharacterInstance.STATE.JUMP, CharacterInstance.STATE.DOUBLE_JUMP, CharacterInstance.STATE.PULL,
        CharacterInstance.STATE.BOUNCE_LEFT, CharacterInstance.STATE.BOUNCE_RIGHT, CharacterInstance.STATE.RUN_ATTACK }) {
      Assert.Contains(state, states);
    }
    Assert.DoesNotContain(CharacterInstance.STATE.DEATH, states);
    Assert.Contains("text: GameCanvas/EndMenu/LevelUI/Result: STAGE COMPLETE", show);
    Assert.Contains("checkpoints=3/3 paused completed", show);
    // The save is read raw from disk, so this checks what was written, not what the player object
    // holds.
    string save = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerData"));
    Assert.Contains("\"lastUnlockedLevel\":1", save);
    Assert.Contains("{\"id\":\"ID_LEVEL1\",\"completionCoinType\":1", save);
  }

  [Fact]
  public void BlueHeroDiesOnTheRedWallThenTryAgainRespawnsAtTheCheckpointAndFallsThroughTheRedBridge() {
    // UpToShaft plus six more seconds: without the K press, the blue hero meets the red wall and
    // dies.
    string show = Level("level-death", "Level03", UpToShaft.Concat(new[] { "wait 6" }).ToArray());
    Assert.True(Hero.IsDead());
    Assert.Contains("text: GameCanvas/EndMenu/LevelUI/Result: STAGE FAILED", show);
    Assert.Contains("text: GameCanvas/EndMenu/LevelUI/Coins: 16", show);
    Assert.Contains("text: GameCanvas/EndMenu/TryAgainButton: Try again", show);

    // The hills background has scrolled during the run, and Try again puts it back at 0.
    Assert.True(Find("Hills").transform.localPosition.x > 1f);
    TestGame.Run("click EndMenuUI.OnTryAgainBtn", "wait 1.5");
    Assert.Equal(0f, Find("Hills").transform.localPosition.x);
    Assert.Equal(CharacterInstance.STATE.SPAWN, Hero.currentState);
    Assert.Equal(Platform.COLOR_TYPE.BLUE, Hero.color);
    // The respawn at the checkpoint near x 90 keeps the hero blue and resets the coin counter to
    // 0.
    Assert.InRange(Hero.transform.position.x, 89f, 91f);
    Assert.Contains("text: GameCanvas/Hud/Coins: 0", TestGame.Run("show"));

    // Now red, the hero stands on the red bridge. 0.1 s after he switches back to blue, its
    // collider is a trigger, and he falls through and dies below y -4.
    TestGame.Run("wait 0.3", "key K", "wait 4");
    Assert.InRange(Hero.transform.position.x, 106f, 109f);
    Assert.True(Hero.transform.position.y > -0.1f);
    Assert.False(Find("RedBridge").GetComponent<BoxCollider2D>().isTrigger);
    TestGame.Run("key K", "wait 0.1");
    Assert.True(Find("RedBridge").GetComponent<BoxCollider2D>().isTrigger);
    TestGame.Run("wait 1.5");
    Assert.True(Hero.IsDead());
    Assert.True(Hero.transform.position.y < -4f);

    // Each enable re-rolls a switching platform's colour; its collider follows the sprite shown.
    Platform raised = Find("RaisedBlue").GetComponent<Platform>();
    for (int i = 0; i < 12; i++) {
      raised.gameObject.SetActive(false);
      raised.gameObject.SetActive(true);
      // Compared to 3 decimals: 0 when blue is rolled, 0.05 for any other colour.
      Assert.Equal(raised.color == Platform.COLOR_TYPE.BLUE ? 0f : 0.05f, raised.GetComponent<BoxCollider2D>().offset.y, 3);
    }
  }

  [Fact]
  public void ARedHeroJumpingIntoTheHangingRedWallIsHeldOffIt() {
    // After the shaft commands: wait 2.4 s, switch to red and jump, then 0.4 s in the air.
    Level("level-wall", "Level03", UpToShaft.Concat(new[] { "wait 2.4", "key K", "key Space", "wait 0.4" }).ToArray());
    // It slides down the wall's side until it can run on under it.
    float right = 0f;
    // Steps single frames until the hero drops to y 0.2, keeping the furthest x he reached. That
    // maximum staying under 95.65 shows he never got into the wall.
    while (Hero.transform.position.y > 0.2f) {
      Engine.Frame();
      right = System.Math.Max(right, Hero.transform.position.x);
    }
    Assert.InRange(right, 95f, 95.65f);
    Assert.False(Hero.IsDead());
  }

  [Fact]
  public void CoinsFillTheStarBarAndReplayingPlaysTheBlueThenPurpleChallenge() {
    // The full run collects 19 coins, fills the star bar, records BLUE for level 3 and sets the
    // last unlocked level to 3.
    string show = Level("level-coins", "Level03", Plain);
    Assert.Contains("text: GameCanvas/Hud/Coins: 19", show);
    Assert.Contains("text: GameCanvas/EndMenu/LevelUI/Coins: 19", show);
    Assert.Contains("stars=3/3", show);
    Assert.Contains("text: GameCanvas/EndMenu/RestartButton/Label: Next", show);
    Assert.Equal(Coin.TYPE.BLUE, GameManager.Instance.Player.GetLevelCompletion("ID_LEVEL3"));
    Assert.Equal(3, GameManager.Instance.Player.lastUnlockedLevel);

    // Restarting after a full clear starts the blue challenge: the BLUE group is shown, while
    // PURPLE and the first checkpoint are hidden.
    TestGame.Run("click EndMenuUI.OnRestartBtn", "wait 2.23");
    show = TestGame.Run("show");
    Assert.Contains("challenge=BLUE", show);
    Assert.True(Find("BLUE").activeSelf);
    Assert.False(Find("PURPLE").activeSelf);
    Assert.False(Find("Checkpoint0").activeSelf);
    Assert.Contains("text: GameCanvas/Hud/IntroChallenge: Collect the four special coins", show);
    // Plain without its opening "wait 4"; here 2.5 s follow the 2.23 s already waited after the
    // restart.
    show = TestGame.Run(new[] { "wait 2.5" }.Concat(Plain.Skip(1)).Concat(new[] { "show" }).ToArray());
    // Taking all four special coins turns BLUE into PURPLE and lights every highlight.
    Assert.Contains("special: BLUE 1,1,1,1 (4/4)", show);
    Assert.Contains("stars: GameCanvas/EndMenu/LevelUI/Challenge 4/4", show);
    Assert.True(GameUI.Instance.highlights.All(h => h.gameObject.activeSelf));
    Assert.Equal(Coin.TYPE.PURPLE, GameManager.Instance.Player.GetLevelCompletion("ID_LEVEL3"));
  }

  [Fact]
  public void EnemiesOfTheHerosColourDieAndCountWhileOthersKill() {
    // Plain.Take(6) ends right after the second Space of the double jump.
    Level("level-enemies", "Level03", Plain.Take(6).ToArray());
    BirdmanGrunt bird = Find("Birdman").GetComponent<BirdmanGrunt>();
    int frames = 0;
    // Counts frames until the bird starts attacking, so they can be taken off the wait below.
    for (; bird.currentState != CharacterInstance.STATE.ATTACK; frames++) {
      Engine.Frame();
    }
    // The bomb drops only once the fire delay has passed.
    Assert.DoesNotContain("projectile:", TestGame.Run("wait 0.2", "show"));
    // The rest of Plain's 6.45 s wait, counting frames at 60 per second. For example, 90 frames
    // leave 6.45 - 1.5 - 0.2 = 4.75 s more.
    Engine.Run(6.45f - frames / 60f - 0.2f);
    Assert.Equal(1, Hero.GetEnemiesKilled());
    Assert.Contains("projectile: BlueProjectile", TestGame.Run("show"));
    // Plain's next three commands: the Space onto the raised platform, 3 s, and K to red.
    TestGame.Run(Plain.Skip(7).Take(3).ToArray());
    Assert.Contains("AtomicExplosionEffect", TestGame.Run("show"));
    Assert.False(Hero.IsDead());
    // K again turns the hero back to blue; 1.5 s later the jetpack enemy is above y 1.4 and still
    // alive.
    TestGame.Run("wait 4.1", "key K", "wait 1.5");
    Assert.True(Find("JetpackGrunt").transform.position.y > 1.4f);
    Assert.False(Find("JetpackGrunt").GetComponent<AIInstance>().IsDead());
    TestGame.Run("wait 0.6");
    // 0.6 s on, the laser's collider is enabled but the hero lives. After 0.6 s more he is dead,
    // still blue, and the laser enemy is alive.
    Assert.True(Find("Laser").GetComponent<BoxCollider2D>().enabled);
    Assert.False(Hero.IsDead());
    TestGame.Run("wait 0.6");
    Assert.True(Hero.IsDead());
    Assert.Equal(Platform.COLOR_TYPE.BLUE, Hero.color);
    Assert.False(Find("LaserGrunt").GetComponent<AIInstance>().IsDead());

    // Pressing K right after the double jump makes the hero red early, so he dies between x 50 and
    // 54 without a kill.
    Level("level-grunt", "Level03", "wait 4", "key Space", "wait 3.2", "key Space", "wait 0.5", "key Space", "key K", "wait 3");
    Assert.True(Hero.IsDead());
    Assert.Equal(0, Hero.GetEnemiesKilled());
    Assert.InRange(Hero.transform.position.x, 50f, 54f);

    Level("level-invulnerable", "Level03");
    // Set before the run starts. The hero passes x 55 alive, but the grunt survives and no kill is
    // counted.
    Find("Grunt").GetComponent<AIInstance>().isInvulnerable = true;
    TestGame.Run(Plain.Take(6).Concat(new[] { "wait 3" }).ToArray());
    Assert.True(Hero.transform.position.x > 55f && !Hero.IsDead());
    Assert.False(Find("Grunt").GetComponent<AIInstance>().IsDead());
    Assert.Equal(0, Hero.GetEnemiesKilled());

    // Turning red 5.3 s after the double jump gets the hero killed between x 77 and 80.5.
    Level("level-bird", "Level03", Plain.Take(6).Concat(new[] { "wait 5.3", "key K", "wait 1.5" }).ToArray());
    Assert.True(Hero.IsDead());
    Assert.InRange(Hero.transform.position.x, 77f, 80.5f);
  }

  [Fact]
  public void PauseMenuResumesRestartsAndGoesToTheMainMenu() {
    string show = Level("level-pause", "Level03", "wait 2.5", "click GameUI.OnPausePressed");
    Assert.Contains("panel: GameCanvas/PauseMenu", show);
    Assert.Contains("text: GameCanvas/PauseMenu/Title: Red Gate", show);
    Assert.Contains(" paused", show);
    // Compared exactly: the hero must not move at all during the second of pause.
    float x = Hero.transform.position.x;
    TestGame.Run("wait 1");
    Assert.Equal(x, Hero.transform.position.x);

    show = TestGame.Run("click SimpleMenu.Resume", "wait 1", "show");
    Assert.DoesNotContain("PauseMenu", show);
    Assert.DoesNotContain(" paused", show);
    // After resuming, the hero has run more than 3 units in a second, and the HUD matches his
    // score and coins.
    Assert.True(Hero.transform.position.x > x + 3f);
    Assert.Contains("text: GameCanvas/Hud/Score: " + Hero.GetScore(), show);
    Assert.Contains("text: GameCanvas/Hud/Coins: " + Hero.GetYellowCoins(), show);
    // A touch at x 1000 switches colour, and one at x 100 jumps.
    TestGame.Run("touch 1000 300");
    Assert.Equal(Platform.COLOR_TYPE.RED, Hero.color);
    TestGame.Run("touch 100 300");
    Assert.Equal(CharacterInstance.STATE.JUMP, Hero.currentState);

    // Restart puts the hero back at x 0; 3 s later the game runs unpaused and he has moved on.
    TestGame.Run("click GameUI.OnPausePressed", "click SimpleMenu.Restart", "wait 0.5");
    Assert.Equal(0f, Hero.transform.position.x);
    TestGame.Run("wait 3");
    Assert.False(LevelManager.Instance.IsPaused());
    Assert.True(Hero.transform.position.x > 2f);

    TestGame.Run("click GameUI.OnPausePressed", "click SimpleMenu.MainMenu", "wait 1");
    Assert.Equal("MenuScene", Engine.SceneName);
  }

  [Fact]
  public void EffectsAndBackgroundsDoWhatTheySay() {
    Level("level-effects", "Level03", "wait 1.5");
    // GetComponentsInChildren also returns the Graves transform itself, so the name filter keeps
    // only the spawned graves. Neighbouring graves must be 4 to 12 apart.
    Transform[] graves = Find("Graves").GetComponentsInChildren<Transform>().Where(t => t.name == "Grave(Clone)").ToArray();
    Assert.Equal(8, graves.Length);
    for (int i = 1; i < graves.Length; i++) {
      Assert.InRange(graves[i].localPosition.x - graves[i - 1].localPosition.x, 4f, 12f);
    }
    Transform coins = Find("YellowCoins").transform;
    // The first child of the last coin must sit a small, nonzero distance from its parent, and it
    // has moved by the next check.
    Transform lastGlow = coins.GetChild(coins.childCount - 1).GetChild(0);
    Vector3 glow = lastGlow.localPosition;
    Assert.True(glow.magnitude > 0f && glow.magnitude < 0.15f);

    // Adding a second VFXManager must leave Instance set and effects still playing.
    new GameObject("SecondVFXManager").AddComponent<VFXManager>();
    Assert.Contains("effects: Coin_Collect", TestGame.Run("wait 0.9", "show"));
    Assert.NotEqual(glow, lastGlow.localPosition);
    Assert.NotNull(VFXManager.Instance);
    Assert.DoesNotContain("Coin_Collect", TestGame.Run("wait 1.2", "show"));
    // A landing after a jump shows LandEffect, and it is gone 0.5 s later.
    Assert.Contains("effects: LandEffect", TestGame.Run("wait 0.4", "key Space", "wait 1.1", "show"));
    Assert.DoesNotContain("LandEffect", TestGame.Run("wait 0.5", "show"));
    TestGame.Run("wait 1.5");
    // Compared to 3 decimals and to 0 decimals: the checkpoint sits at y 0, and Tile0 at local x
    // 60 after rounding.
    Assert.Equal(0f, Find("Checkpoint0").transform.position.y, 3);
    Assert.Equal(60f, Find("Tile0").transform.localPosition.x, 0);
    Assert.True(Find("Clouds").transform.localPosition.x < -1f);

    // Spawns a blue collect effect at the hero and follows its first child. That child must rise
    // more than 1 unit in 0.5 s and be inactive 0.3 s later.
    GameObject flyer = LevelManager.SpawnGameObject(Coin.COIN_COLLECT_EFFECT_BLUE, Hero.transform.position).transform.GetChild(0).gameObject;
    float y = flyer.transform.position.y;
    TestGame.Run("wait 0.5");
    Assert.True(flyer.transform.position.y > y + 1f);
    TestGame.Run("wait 0.3");
    Assert.False(flyer.activeSelf);

    // Runs single frames until the hero dies, so the death effect is checked on the frame it
    // appears.
    while (!Hero.IsDead()) {
      Engine.Frame();
    }
    GameObject death = Find("RavenDeathEffect(Clone)");
    SpriteRenderer smoke = death.transform.GetChild(0).GetComponent<SpriteRenderer>();
    // Its smoke starts hidden, shows within 0.4 s, and the whole effect is inactive 2 s later.
    Assert.False(smoke.enabled);
    TestGame.Run("wait 0.4");
    Assert.True(smoke.enabled && death.activeSelf);
    TestGame.Run("wait 2");
    Assert.False(death.activeSelf);
  }

  // Rules

  [Fact]
  public void ProjectilesKillOnlyAHeroOfTheOtherColour() {
    Level("level-projectile", "Level03", "wait 2");
    foreach (string name in new[] { "Projectiles/BlueProjectile", "Projectiles/RedProjectile" }) {
      // Spawned 0.6 to the right of and 1.5 above the hero, blue first, then red. Only the red one
      // may kill him.
      LevelManager.SpawnGameObject(name, Hero.transform.position + new Vector3(0.6f, 1.5f, 0f));
      TestGame.Run("wait 0.3");
      Assert.Equal(name.Contains("Red"), Hero.IsDead());
    }
  }

  [Fact]
  public void ChallengesGoYellowBlueTurnPurpleWhiteAllAndUnlockTheNextLevel() {
    Level("level-challenges", "Level05", "wait 1.5");
    LevelData data = LevelManager.Instance.levelData;
    EndMenuUI end = GameUI.Instance.endMenu;
    PlayerData player = GameManager.Instance.Player;
    Coin.TYPE[] order = { Coin.TYPE.YELLOW, Coin.TYPE.BLUE, Coin.TYPE.PURPLE, Coin.TYPE.WHITE };
    Coin.TYPE[] next = { Coin.TYPE.BLUE, Coin.TYPE.PURPLE, Coin.TYPE.WHITE, Coin.TYPE.ALL };
    // Plays the four challenges in order on one level: three coins, then the fourth, showing the
    // end menu as completed after each.
    for (int i = 0; i < order.Length; i++) {
      LevelManager.Instance.currentCoinType = order[i];
      for (int slot = 0; slot < 3; slot++) {
        Hero.AddCoin(order[i], slot);
      }
      end.Show(data, true);
      // Three coins are not enough, so the completion stays as the previous round set it. In the
      // first round, completing the level already records BLUE.
      Assert.Equal(i == 0 ? Coin.TYPE.BLUE : order[i], player.GetLevelCompletion(data.levelId));
      Hero.AddCoin(order[i], 3);
      end.Show(data, true);
      // The fourth coin moves the completion one step along next; for example, the BLUE round
      // turns BLUE into PURPLE.
      Assert.Equal(next[i], player.GetLevelCompletion(data.levelId));
      // Showing the end menu with false leaves the completion unchanged.
      end.Show(data, false);
      Assert.Equal(next[i], player.GetLevelCompletion(data.levelId));
    }
    // After all four rounds the next level is unlocked, and the save holds completion 4.
    Assert.Equal(data.levelNumber + 1, player.lastUnlockedLevel);
    Assert.Contains("\"completionCoinType\":4", File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerData")));
  }
}
