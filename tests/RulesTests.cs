/*
 * Checks the timing and data rules beneath the menus: float tweens with delay and return, delayed
 * calls in CallbackManager, blocking order in ZEventTree, and the PlayerData JSON round trip. Most
 * tests boot the game for its singletons and clock, then advance time with Engine.Run or
 * Engine.Frame. The event tree is stepped by hand through RunTree, which updates the tree before
 * each engine frame. The save test needs no boot and builds PlayerData directly.
 */
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;
using Xunit;

/// <summary>
/// The rules the jobs rest on: tween timing, delayed calls, the event tree's order and the save
/// format.
/// </summary>
public class RulesTests {

  // Tweens (ZTweenBase through ZTweenFloat)

  [Fact]
  public void TweenHoldsForItsDelayThenCompletesOnceAtTheEndValue() {
    TestGame.Start("rules-tween-delay");
    float val = -1;
    int completed = 0;
    // From 0 to 10 over 1 s after a 0.5 s delay: at 1.0 s the tween is halfway, so about 5, and at
    // 1.5 s it ends on 10.
    var tween = new ZTweenFloat(0, 10, 1f, EasingEquations.Ease.Linear, 0.5f);
    tween.onUpdateFunc = v => val = v;
    tween.OnCompleteFunc = () => completed++;
    tween.Start();

    Engine.Run(0.5f);
    // During the delay the value stays at the start.
    Assert.InRange(val, 0f, 0.01f);
    Engine.Run(0.5f);
    Assert.InRange(val, 4.8f, 5.2f);
    Engine.Run(0.5f);
    Assert.Equal(10f, val);
    Assert.Equal(1, completed);
    // Further time after the end does not call completion again.
    Engine.Run(0.5f);
    Assert.Equal(1, completed);
  }

  [Fact]
  public void ReturningTweenComesBackToItsStartBeforeCompleting() {
    TestGame.Start("rules-tween-return");
    float val = -1;
    int completed = 0;
    // The final true makes the tween run 1.75 to 2 in 0.25 s and then back; completion waits until
    // it is back at 1.75.
    var tween = new ZTweenFloat(1.75f, 2f, 0.25f, EasingEquations.Ease.Linear, 0f, true);
    tween.onUpdateFunc = v => val = v;
    tween.OnCompleteFunc = () => completed++;
    // Handing the tween to the manager drives it just as Start does.
    ZTweenManager.Instance.AddTween(tween);

    Engine.Run(0.25f);
    Assert.Equal(2f, val);
    Assert.Equal(0, completed);
    Engine.Run(0.25f);
    Assert.Equal(1.75f, val);
    Assert.Equal(1, completed);
  }

  [Fact]
  public void OutsideEndJumpsToTheEndAndStopsALoopWithoutCompleting() {
    TestGame.Start("rules-tween-end");
    float val = -1;
    int completed = 0;
    var tween = new ZTweenFloat(0f, 0.5f, 0.35f, EasingEquations.Ease.Linear, 0f, true);
    tween.onUpdateFunc = v => val = v;
    // Restarting from OnComplete turns the tween into a loop.
    tween.OnCompleteFunc = () => { completed++; tween.Start(); };
    tween.Start();

    Engine.Run(0.1f);
    // End jumps to the end value 0.5, not back to the start, skips OnComplete, and so stops the
    // loop.
    tween.End();
    Assert.Equal(0.5f, val);
    Engine.Run(1f);
    Assert.Equal(0.5f, val);
    Assert.Equal(0, completed);
  }

  // CallbackManager

  [Fact]
  public void DelayedCallsRunOnTheirFrameOrGameTimeAndClearAllDropsThem() {
    TestGame.Start("rules-callbacks");
    var log = new List<string>();
    // The 0.15 s run below leaves this 0.25 s call pending, and the next 0.1 s passes it.
    CallbackManager.Instance.doLater(() => log.Add("delay"), 0.25f, false);
    CallbackManager.Instance.playAfterNthFrame(() => log.Add("third"), 3);
    CallbackManager.Instance.playOnNextFrame(() => log.Add("next"));

    Engine.Frame();
    Assert.Equal(new[] { "next" }, log);
    Engine.Frame();
    Engine.Frame();
    Assert.Equal(new[] { "next", "third" }, log);
    Engine.Run(0.15f);
    Assert.Equal(2, log.Count);
    Engine.Run(0.1f);
    Assert.Equal(new[] { "next", "third", "delay" }, log);

    // In slow motion (Cereberus) a delay counts game time.
    Time.timeScale = 0.5f;
    // With the default third argument the delay counts game time: 0.5 s at scale 0.5 needs 1 s, so
    // it is still pending at 0.9 s and done by 1.05 s.
    CallbackManager.Instance.doLater(() => log.Add("slow"), 0.5f);
    Engine.Run(0.9f);
    Assert.DoesNotContain("slow", log);
    Engine.Run(0.15f);
    Assert.Contains("slow", log);
    Time.timeScale = 1f;

    CallbackManager.Instance.doLater(() => log.Add("dropped"), 0.1f, false);
    // clearAll drops the pending call, while calls added afterwards still run.
    CallbackManager.Instance.clearAll();
    CallbackManager.Instance.doLater(() => log.Add("after clear"), 0.1f, false);
    Engine.Run(0.5f);
    Assert.DoesNotContain("dropped", log);
    Assert.Contains("after clear", log);
  }

  // Event tree

  [Fact]
  public void BlockingNodeHoldsBackLaterSiblingsAndTheTreeEndsOnce() {
    TestGame.Start("rules-tree");
    int ended = 0;
    var tree = new ZEventTree(() => ended++);
    // Arguments are name, whether the node blocks later siblings, and seconds to wait.
    var first = new WaitEventNode("first", true, 0.5f);
    var inner = new WaitEventNode("inner", true, 0.2f);
    var side = new WaitEventNode("side", false, 0.3f);
    var last = new WaitEventNode("last", true, 0.1f);
    tree.addChildNode(tree.Root, first);
    tree.addChildNode(first, inner);
    tree.addChildNode(tree.Root, side);
    tree.addChildNode(tree.Root, last);
    tree.start();

    // first waits 0.5 s, then its child 0.2 s; side and last start only at 0.7 s.
    RunTree(tree, 0.6f);
    Assert.False(first.isComplete);
    Assert.False(side.isComplete);
    RunTree(tree, 0.15f);
    Assert.True(first.isComplete);
    Assert.False(last.isComplete);
    // At 0.85 s, last (0.7 + 0.1) is done while side (0.7 + 0.3) is not; side does not hold back
    // last.
    RunTree(tree, 0.1f);
    Assert.True(last.isComplete);
    Assert.False(side.isComplete);
    Assert.Equal(0, ended);
    RunTree(tree, 0.2f);
    Assert.True(side.isComplete);
    RunTree(tree, 0.5f);
    // The end callback runs once, after every node is complete.
    Assert.Equal(1, ended);
  }

  /// <summary>
  /// Rounds seconds × 60 to a frame count, so 0.15 s is 9 frames; each frame steps the tree, then
  /// the engine.
  /// </summary>
  static void RunTree(ZEventTree tree, float seconds) {
    for (int i = 0; i < System.Math.Round(seconds * 60); i++) {
      tree.update();
      Engine.Frame();
    }
  }

  // Save format

  [Fact]
  public void PlayerDataReadsBackWhatItSavedThroughTheJsonText() {
    var data = new PlayerData();
    data.SetCurrentSelectedMap(1);
    data.SetLastUnlockedLevel(5);
    data.SetLastSeenLevel(4);
    data.SetPlayerType(LevelManager.PLAYER_TYPE.ORION);
    data.SetLevelCompletion("ID_LEVEL1", Coin.TYPE.PURPLE);
    data.SetLevelCoinCollected("ID_LEVEL1", new[] { 1, 0, 1, 1 });
    data.SetLevelCompletion("ID_LEVEL2", Coin.TYPE.NONE);

    var file = new JSON();
    // Only the JSON text is copied into a new object, so the read-back depends on the serialized
    // string alone.
    file.serialized = data.Serialize().serialized;
    var back = new PlayerData();
    back.Deserialize(file);

    Assert.Equal(1, back.currentSelectedMap);
    Assert.Equal(5, back.lastUnlockedLevel);
    Assert.Equal(4, back.lastSeenLevel);
    Assert.Equal(LevelManager.PLAYER_TYPE.ORION, back.GetPlayerType());
    Assert.Equal(Coin.TYPE.PURPLE, back.GetLevelCompletion("ID_LEVEL1"));
    Assert.Equal(new[] { 1, 0, 1, 1 }, back.GetLastLevelCoinCollected("ID_LEVEL1"));
    Assert.Equal(Coin.TYPE.NONE, back.GetLevelCompletion("ID_LEVEL2"));
    // A level saved with NONE still reads back four zero coins; ID_LEVEL3 was never set and has no
    // progress.
    Assert.Equal(new int[4], back.GetLastLevelCoinCollected("ID_LEVEL2"));
    Assert.False(back.HasLevelProgress("ID_LEVEL3"));
  }
}
