/*
 * Plays the two boss fights and the endless run end to end by sending the host's command strings
 * through TestGame.Run. It polls the scene every 0.05 s of game time and reacts as a player would.
 * The helpers read live state: All gathers components from Engine.AllGameObjects, Hero reads the
 * level's player, Wear presses K to match a threat's colour, and Playing ends the polling loops on
 * death or completion. Each test then checks the text that the "show" command prints and the
 * completion stored in the player data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 9, 10 and the boss and endless parts of 12: the two boss fights and the endless
/// run, played through the host's commands by a player who watches the screen.</summary>
public class BossTests {

  /// <summary>
  /// Takes the first component of type T on each game object. With activeOnly false, objects that
  /// are inactive in the hierarchy count too.
  /// </summary>
  static List<T> All<T>(bool activeOnly = true) where T : Component {
    return Engine.AllGameObjects().Where(go => go.activeInHierarchy || !activeOnly).Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
  }

  /// <summary>
  /// Looked up afresh on each use. The loops below allow it to be null and keep polling until the
  /// level has set it.
  /// </summary>
  static PlayerInstance Hero { get { return LevelManager.Instance.playerInstance; } }

  /// <summary>Flips the hero to the colour given, when it is a real colour he is not wearing.</summary>
  static void Wear(Platform.COLOR_TYPE color) {
    // Sends at most one K press per call, and none for NORMAL, for the colour already worn or for
    // a dead hero. Once the colours match it sends nothing, so calling it on every poll does not
    // flip the hero back and forth.
    if (color != Platform.COLOR_TYPE.NORMAL && color != Hero.color && !Hero.IsDead()) {
      TestGame.Run("key K");
    }
  }

  /// <summary>
  /// False once the hero is dead or the level is completed. The polling loops use it, together with
  /// a null hero, as their rule for stopping.
  /// </summary>
  static bool Playing() {
    return Hero != null && !Hero.IsDead() && !LevelManager.Instance.IsCompleted();
  }

  [Fact]
  public void CereberusAttacksDivesAndDiesAfterThreeStomps() {
    TestGame.Start("cereberus");
    TestGame.Run("wait 5", "load CereberusBoss", "wait 2");
    HashSet<Cereberus.STATE> seen = new HashSet<Cereberus.STATE>();
    bool jumped = false;
    // 2400 steps of 0.05 s cap the fight at 120 s of game time. A null hero keeps the loop going
    // rather than ending it.
    for (int i = 0; i < 2400 && (Hero == null || Playing()); i++) {
      TestGame.Run("wait 0.05");
      Cereberus boss = All<Cereberus>(false).FirstOrDefault();
      // Skips polls with no boss yet or while the hero is spawning, so no states or inputs are
      // recorded then.
      if (boss == null || Hero.IsInState(CharacterInstance.STATE.SPAWN)) {
        continue;
      }
      seen.Add(boss.currentState);
      Wear(boss.color);
      // Positive while the boss is to the hero's right. For example, a boss at 12.0 and a hero at
      // 9.5 give 2.5, which is inside the 3.6 jump window.
      float ahead = boss.transform.position.x - Hero.transform.position.x;
      if (boss.IsInState(Cereberus.STATE.LASER_JUMP) && !jumped && ahead > 0f && ahead < 3.6f) {
        TestGame.Run("key Space");
      }
      // Latches for each laser jump. After a Space press, or once the boss is under 3.6 ahead or
      // behind the hero, it stays true until the boss leaves LASER_JUMP, so each laser jump gets
      // at most one Space. For example, ahead 5 gives false and the test waits; ahead 2 presses
      // and sets true; leaving the state resets it.
      jumped = boss.IsInState(Cereberus.STATE.LASER_JUMP) && (jumped || ahead < 3.6f);
    }
    // Four more seconds let the death play out before the screen is read.
    string show = TestGame.Run("wait 4", "show");
    Assert.Contains("boss: CEREBERUS state=DEATH", show);
    Assert.Contains("damage=DAMAGED_3", show);
    Assert.Contains("text: GameCanvas/EndMenu/BossUI/Result: BOSS DEFEATED", show);
    // xUnit's Subset takes the superset first, so every listed state must have been seen at least
    // once. Other states are allowed too.
    Assert.Subset(seen, new HashSet<Cereberus.STATE> { Cereberus.STATE.RUN, Cereberus.STATE.COLOR_SWITCH_RUN,
      Cereberus.STATE.GO_BELOW, Cereberus.STATE.JUMP, Cereberus.STATE.LASER_JUMP, Cereberus.STATE.FALL_DOWN });
    Assert.Equal(Coin.TYPE.BLUE, GameManager.Instance.Player.GetLevelCompletion("CEREBERUS"));
  }

  [Fact]
  public void CereberusKillsAHeroOfTheOtherColour() {
    TestGame.Start("cereberus-kills");
    // No input is sent at all, so the hero keeps his starting colour through 40 s of the fight.
    string show = TestGame.Run("wait 5", "load CereberusBoss", "wait 40", "show");
    Cereberus boss = All<Cereberus>(false).FirstOrDefault();
    Assert.Contains("dead", show);
    // At the end the boss wears a colour other than the dead hero's.
    Assert.NotEqual(Hero.color, boss.color);
    Assert.Contains("text: GameCanvas/EndMenu/BossUI/Result: YOU DIED", show);
  }

  [Fact]
  public void EachPoseidonProjectileThatDiesCostsTenHealthUntilItDies() {
    TestGame.Start("poseidon");
    TestGame.Run("wait 5", "load PoseidonBoss");
    List<int> health = new List<int>();
    // The same 120 s cap as in the Cereberus fight.
    for (int i = 0; i < 2400 && (Hero == null || Playing()); i++) {
      string show = TestGame.Run("wait 0.05", "show");
      Match health1 = Regex.Match(show, @"boss: POSEIDON health=(\d+)/300");
      // Logs a health value only when it differs from the last one logged (health[^1] is the last
      // element), so the list holds each distinct step once.
      if (health1.Success && (health.Count == 0 || health[^1] != int.Parse(health1.Groups[1].Value))) {
        health.Add(int.Parse(health1.Groups[1].Value));
      }
      // Inputs are sent only while the hero is present and past spawning.
      if (Hero != null && !Hero.IsInState(CharacterInstance.STATE.SPAWN)) {
        // The nearest bomb not yet passed, falling or landed (a landed one still burns a second).
        Projectile next = All<Projectile>().Where(p => p.transform.position.x > Hero.transform.position.x - 0.7f)
          .OrderBy(p => p.transform.position.x).FirstOrDefault();
        if (next != null) {
          Wear(next.color);
        }
      }
    }
    // Range(0, 31) gives 300, 290, ..., 0. Equality means each drop was exactly 10, none was
    // skipped or repeated, and the health ended at 0.
    Assert.Equal(Enumerable.Range(0, 31).Select(n => 300 - 10 * n), health);
    string end = TestGame.Run("wait 4", "show");
    // The bombs still falling when it died do not kill it again.
    Assert.Equal(20, Engine.AllGameObjects().Count(go => go.name == "CerberusExplosionEffect(Clone)"));
    // The boss bar shows empty at the end.
    Assert.Contains("bossbar: fill=0.00", end);
    Assert.Contains("text: GameCanvas/EndMenu/BossUI/Result: BOSS DEFEATED", end);
  }

  [Fact]
  public void EndlessRecyclesSectionsScoresAndKeepsTheBestThree() {
    TestGame.Start("endless");
    TestGame.Run("wait 5", "load EndlessScene", "wait 1", "click EndlessMenuUI.OnEndlessMode 0", "wait 2");
    Assert.Equal("ENDLESS", LevelManager.Instance.levelDataId);
    // Counts inactive sections too. The same count after the run shows that sections are reused
    // rather than created or destroyed.
    int pooled = Engine.AllGameObjects().Count(go => go.GetComponent<PlatformGroup>() != null);
    float firstLeft = 0f;
    for (int i = 0; i < 400; i++) {
      TestGame.Run("wait 0.05");
      // The nearest living enemy at most 0.5 behind the hero. The hero matches its colour only
      // once it is under 8 units ahead.
      AIInstance next = All<AIInstance>().Where(a => !a.IsDead() && a.transform.position.x > Hero.transform.position.x - 0.5f)
        .OrderBy(a => a.transform.position.x).FirstOrDefault();
      if (next != null && next.transform.position.x - Hero.transform.position.x < 8f) {
        Wear(next.color);
      }
      List<PlatformGroup> alive = All<PlatformGroup>();
      // On every poll, the active sections number exactly numPlatformsToSpawn.
      Assert.Equal(PlatformGenerator.Instance.numPlatformsToSpawn, alive.Count);
      // Keeps the leftmost active section's left edge as of the last poll.
      firstLeft = alive.Min(g => g.leftPivot.position.x);
    }
    Assert.True(Playing());
    // After 400 polls (20 s), the leftmost active section has moved past x = 50 and lies less than
    // 35 units behind the hero.
    Assert.True(firstLeft > 50f && Hero.transform.position.x - firstLeft < 35f, "passed sections go back to the pool");
    Assert.Equal(pooled, Engine.AllGameObjects().Count(go => go.GetComponent<PlatformGroup>() != null));
    Assert.True(Hero.GetScore() > 500 && Hero.GetEnemiesKilled() > 0);

    // Now the hero stops switching: the next enemy of the other colour ends the run.
    string show = TestGame.Run("wait 40", "show");
    Assert.Contains("dead", show);
    // The score rule is yellow coins plus 5 per kill; for example, 420 coins and 18 kills give
    // 510.
    int score = Hero.GetYellowCoins() + 5 * Hero.GetEnemiesKilled();
    Assert.Contains("text: GameCanvas/EndMenu/EndlessUI/Kills: " + Hero.GetEnemiesKilled(), show);
    Assert.Contains("text: GameCanvas/EndMenu/EndlessUI/Score: " + score, show);
    // Back in the menu, the first best-score entry of the endless list shows that score.
    show = TestGame.Run("click EndMenuUI.OnMenuBtn", "wait 3", "show");
    Assert.Contains("text: Canvas/Endless1/Best1: " + score, show);
  }
}
