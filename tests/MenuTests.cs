/*
 * Drives the game through the host's text commands and checks the title, story and endless menus,
 * the world map, the level list, saving, audio and movies. Each test boots a fresh data folder,
 * either directly or through Title and Menu. It then sends commands with TestGame.Run and asserts
 * on the text that "show" returns, on Engine.SceneName, or on console output captured by Logged.
 * Progress is written into GameManager's player, saved, and the program rebooted, so the menus
 * read it back from the save file rather than from memory. Every test shares one static engine, so
 * each one must boot before it asserts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-5 and 13-15: title, story entry, world map, level list, endless menu, save,
/// audio and cutscenes, driven through the host's commands.</summary>
public class MenuTests {

  /// <summary>Boots to the title; with progress, saves it and boots a second run on it.</summary>
  static string Title(string name, Action<PlayerData> progress = null) {
    TestGame.Start(name);
    // The intro movie is logged during these first two seconds (see the title test), so the title
    // menu is up afterwards.
    TestGame.Run("wait 2");
    if (progress != null) {
      // Progress goes into the live player and is saved before Restart, so the second boot on the
      // same folder loads it from disk.
      progress(GameManager.Instance.Player);
      GameManager.Instance.SavePersistantData();
      TestGame.Restart();
      // The rebooted run plays its intro again and needs the same wait.
      TestGame.Run("wait 2");
    }
    return TestGame.Run("show");
  }

  /// <summary>
  /// Returns only what the commands write to the console, such as movie lines, not their return
  /// values; the finally block puts the real writer back even when a command throws.
  /// </summary>
  static string Logged(params string[] commands) {
    TextWriter console = Console.Out;
    StringWriter log = new StringWriter();
    Console.SetOut(log);
    try {
      TestGame.Run(commands);
    } finally {
      Console.SetOut(console);
    }
    return log.ToString();
  }

  [Fact]
  public void TitleShowsAfterTheIntroMovieWithMenuMusicAndEndlessLocked() {
    TestGame.Start("title");
    // Before the intro has run, show lists no title labels at all.
    Assert.DoesNotContain("EndlessLocked", TestGame.Run("show"));
    Assert.Contains("movie: Movies/Intro.mp4", Logged("wait 2"));
    string show = TestGame.Run("show");
    Assert.Contains("text: Canvas/StoryButton: Story", show);
    Assert.Contains("text: Canvas/EndlessLocked: Endless (locked)", show);
    Assert.DoesNotContain("Canvas/EndlessButton", show);
    Assert.Contains("audio: on music=menu_intro", show);
  }

  [Fact]
  public void EndlessUnlocksOnceCereberusHasACompletion() {
    // One BLUE completion of CEREBERUS is enough to replace the locked label with the button.
    string show = Title("endless-unlocked", p => p.SetLevelCompletion("CEREBERUS", Coin.TYPE.BLUE));
    Assert.Contains("text: Canvas/EndlessButton: Endless", show);
    Assert.DoesNotContain("EndlessLocked", show);
  }

  [Fact]
  public void ResetDataClearsTheSaveFileAndPlayerPrefs() {
    // Saving progress creates the save file, and the assertion below expects AUDIO_ON in
    // PlayerPrefs after boot.
    Title("reset", p => p.SetLastUnlockedLevel(3));
    string saveFile = Path.Combine(Application.persistentDataPath, "playerData");
    Assert.True(File.Exists(saveFile) && PlayerPrefs.HasKey("AUDIO_ON"));
    TestGame.Run("click LogoUI.OnResetData");
    Assert.False(File.Exists(saveFile) || PlayerPrefs.HasKey("AUDIO_ON"));
    // The reset also clears the in-memory player, not only the stored data.
    Assert.Equal(0, GameManager.Instance.Player.lastUnlockedLevel);
  }

  [Fact]
  public void StoryModeStartsTheFirstLevelForANewPlayerAndTheMapOtherwise() {
    Title("story-new");
    TestGame.Run("click LogoUI.OnStoryMode", "wait 1.5");
    Assert.Equal("Level01", Engine.SceneName);

    // Title boots a fresh folder, so only the single unlocked level separates this player from the
    // new one above.
    Title("story-progress", p => p.SetLastUnlockedLevel(1));
    TestGame.Run("click LogoUI.OnStoryMode", "wait 1.5");
    Assert.Equal("MenuScene", Engine.SceneName);
  }

  /// <summary>
  /// For a player with saved progress, story mode leads to MenuScene, the world map, as the story
  /// test shows.
  /// </summary>
  static string Menu(string name, Action<PlayerData> progress) {
    Title(name, progress);
    return TestGame.Run("click LogoUI.OnStoryMode", "wait 4", "show");
  }

  [Fact]
  public void WorldMapShowsTheSavedProgressAndPagesWithTheArrows() {
    string show = Menu("map", p => {
      p.SetLastUnlockedLevel(4);
      p.SetLevelCompletion("ID_LEVEL1", Coin.TYPE.BLUE);
      p.SetLevelCompletion("ID_LEVEL3", Coin.TYPE.BLUE);
      p.SetLevelCoinCollected("ID_LEVEL3", new[] { 1, 0, 1, 0 });
    });
    // Node n stands for ID_LEVEL(n+1): the tutorial at 0 shows COMPLETED for BLUE, level 3 at node
    // 2 shows CHALLENGE_BLUE, and levels up to 4 are unlocked. The asterisk marks node 4, whose
    // name heads the select menu.
    Assert.Contains("map: Land 0=COMPLETED 1=UNLOCKED 2=CHALLENGE_BLUE 3=UNLOCKED 4=UNLOCKED* 5..11=LOCKED-", show);
    Assert.Contains("map: Sky 12..23=LOCKED-", show);
    Assert.Contains("text: Canvas/SelectMenu/Title: Old Walls", show);
    Assert.Contains("text: Canvas/RightArrow: >", show);

    show = TestGame.Run("click MapNodeUI#2.OnClick", "show");
    Assert.Contains("text: Canvas/SelectMenu/Title: Red Gate", show);
    // 2/4 counts the ones in the saved coins {1,0,1,0}.
    Assert.Contains("stars: Canvas/SelectMenu/Stars 2/4", show);
    Assert.Contains("stars: Canvas/SelectMenu/SubStars 1/3", show);
    Assert.Contains("text: Canvas/SelectMenu/StartButton: Start", show);

    // uiParentNode of the first MenuUI in the scene is the transform the arrows slide between the
    // Land and Sky pages.
    Transform pages = Engine.AllGameObjects().Select(go => go.GetComponent<MenuUI>()).First(m => m != null).uiParentNode;
    Vector3 first = pages.localPosition;
    show = TestGame.Run("click MenuUI.OnRightArrow", "wait 1", "show");
    Assert.Contains("text: Canvas/LeftArrow: <", show);
    // On the last page only the left arrow is shown.
    Assert.DoesNotContain("RightArrow", show);
    // Pressing right again 0.1 s after left must still end exactly one page, 1700 units, from the
    // start, to two decimals.
    TestGame.Run("click MenuUI.OnLeftArrow", "wait 0.1", "click MenuUI.OnRightArrow", "wait 1");
    Assert.Equal(first.x - 1700f, pages.localPosition.x, 2);
  }

  [Fact]
  public void MapNodeStatesFollowEachKindOfProgress() {
    string show = Menu("map-states", p => {
      p.SetLastUnlockedLevel(13);
      p.SetLevelCompletion("ID_LEVEL1", Coin.TYPE.BLUE);
      p.SetLevelCompletion("ID_LEVEL3", Coin.TYPE.YELLOW);
      p.SetLevelCompletion("ID_LEVEL4", Coin.TYPE.BLUE);
      p.SetLevelCompletion("ID_LEVEL5", Coin.TYPE.PURPLE);
      p.SetLevelCompletion("ID_LEVEL6", Coin.TYPE.WHITE);
      p.SetLevelCompletion("ID_LEVEL7", Coin.TYPE.ALL);
      p.SetLevelCompletion("CEREBERUS", Coin.TYPE.BLUE);
    });
    // Traced: YELLOW on level 3 leaves node 2 UNLOCKED, BLUE, PURPLE and WHITE give challenge
    // states, ALL on level 7 gives COMPLETED, and CEREBERUS at node 10 counts as COMPLETED with
    // only BLUE.
    Assert.Contains("map: Land 0=COMPLETED 1..2=UNLOCKED 3=CHALLENGE_BLUE 4=CHALLENGE_PURPLE "
                    + "5=CHALLENGE_WHITE 6=COMPLETED 7..9=UNLOCKED 10=COMPLETED 11=UNLOCKED", show);
    Assert.Contains("map: Sky 12=UNLOCKED 13=UNLOCKED* 14..23=LOCKED-", show);
    Assert.Contains("text: Canvas/SelectMenu/Title: Wind Stairs", show);

    // A replayed tutorial has no challenge coins to take, so it stays COMPLETED.
    TestGame.Run("click MapNodeUI#0.OnClick", "click SelectMenuUI.StartLevel", "wait 8.5", "key Space", "wait 3.2", "key Space",
      "wait 1", "key Space", "wait 9.5", "key K", "wait 12", "click EndMenuUI.OnMenuBtn", "wait 4");
    // The asterisk moves to the replayed node.
    Assert.Contains("map: Land 0=COMPLETED* 1..2=UNLOCKED", TestGame.Run("show"));
  }

  [Fact]
  public void CharacterCardTutorialsAndAudioToggleOnTheMap() {
    string show = Menu("card", p => {
      p.SetLastUnlockedLevel(3);
      p.SetLevelCompletion("ID_LEVEL3", Coin.TYPE.BLUE);
      // Level 3 at BLUE with no coins collected is the progress the tutorial assertions below rely
      // on.
      p.SetLevelCoinCollected("ID_LEVEL3", new int[4]);
    });
    Assert.Contains("panel: Canvas/Tutorial1", show);
    // A new save shows RAVEN with no card animation.
    Assert.Contains("character: RAVEN card=none", show);

    // Clicking the card switches to ORION, and the argument 0 turns sound off.
    show = TestGame.Run("click MenuUI.CloseTutorial", "click MenuUI.OnCharacterCardClicked", "click MenuUI.AudioOn 0", "wait 1", "show");
    Assert.DoesNotContain("panel: Canvas/Tutorial", show);
    Assert.Contains("character: ORION card=rotate_in", show);
    Assert.Contains("text: Canvas/AudioOff: Sound: off", show);
    Assert.Contains("audio: off", show);

    // Back through the endless menu: tutorial 2 (ID_LEVEL3 at BLUE) once, then none.
    string[] revisit = { "load EndlessScene", "wait 2", "click EndlessMenuUI.OnStoryMode", "wait 4", "show" };
    Assert.Contains("panel: Canvas/Tutorial2", TestGame.Run(revisit));
    Assert.DoesNotContain("panel: Canvas/Tutorial", TestGame.Run(revisit));
  }

  [Fact]
  public void LevelListMenuListsEveryLevelAndPlaysTheSelectedOne() {
    Title("level-list");
    string show = TestGame.Run("load MainMenuScene", "wait 1.5", "show");
    // A fresh list selects the first of 24 levels in story mode.
    Assert.Contains("levels: 24 selected=Training Yard mode=story", show);
    Assert.Contains("text: Canvas/LevelButtons/LevelButton(Clone): Whaler's Run", show);

    // Button 3 selects Blue Bridge; switching to endless keeps the selection.
    show = TestGame.Run("click LevelSelectButtonUI#3.OnSelected", "click MainMenuUI.OnEndlessModeSelected", "show");
    Assert.Contains("levels: 24 selected=Blue Bridge mode=endless", show);
    TestGame.Run("click MainMenuUI.OnPlayButtonSelected", "wait 1.5");
    Assert.Equal("EndlessScene", Engine.SceneName);

    // Reloading the scene restores story mode, so the same button now plays Level04.
    TestGame.Run("load MainMenuScene", "wait 1.5", "click LevelSelectButtonUI#3.OnSelected",
                 "click MainMenuUI.OnPlayButtonSelected", "wait 1.5");
    Assert.Equal("Level04", Engine.SceneName);
  }

  [Fact]
  public void EndlessMenuShowsTheBestScoresAndStartsTheChosenRun() {
    Title("endless-menu", p => p.SetLevelCompletion("CEREBERUS", Coin.TYPE.BLUE));
    PersistantDataManager.Instance.SetEndlessScore("ENDLESS", 25);
    // Two scores for ENDLESS rank as 40 then 25; the single ENDLESS_WHALER score shows on the
    // second panel, and no third slot appears.
    PersistantDataManager.Instance.SetEndlessScore("ENDLESS", 40);
    PersistantDataManager.Instance.SetEndlessScore("ENDLESS_WHALER", 7);
    string show = TestGame.Run("click LogoUI.OnEndlessMode", "wait 3", "show");
    Assert.Equal("EndlessScene", Engine.SceneName);
    Assert.Contains("panel: Canvas/Endless1", show);
    Assert.Contains("text: Canvas/Endless1/Best1: 40", show);
    Assert.Contains("text: Canvas/Endless1/Best2: 25", show);
    Assert.Contains("text: Canvas/Endless2/Best1: 7", show);
    Assert.DoesNotContain("Best3", show);

    TestGame.Run("click EndlessMenuUI.OnStoryMode", "wait 1.5");
    Assert.Equal("MenuScene", Engine.SceneName);
    // Index 1 of the endless menu starts EndlessWhaler.
    TestGame.Run("load EndlessScene", "wait 2", "click EndlessMenuUI.OnEndlessMode 1", "wait 1.5");
    Assert.Equal("EndlessWhaler", Engine.SceneName);
  }

  [Fact]
  public void ProgressAndPlayerPrefsAreReadBackOnTheNextRun() {
    TestGame.Start("save");
    // Back on the title scene, its GameManager is a duplicate and must not save over this one.
    TestGame.Run("wait 2", "load TitleScene", "wait 2");
    // These changes are made after the title reload and exist only in memory until quit writes
    // them.
    GameManager.Instance.Player.SetLastUnlockedLevel(5);
    GameManager.Instance.Player.SetPlayerType(LevelManager.PLAYER_TYPE.ORION);
    GameManager.Instance.Player.SetLevelCompletion("ID_LEVEL3", Coin.TYPE.PURPLE);
    PersistantDataManager.Instance.SeenTutorial(1);
    PersistantDataManager.Instance.SetEndlessScore("ENDLESS", 12);
    AudioManager.Instance.EnableAudio(false);
    TestGame.Run("quit");

    // The second boot reads player data, tutorial flags, scores and the audio setting from the
    // same folder.
    TestGame.Restart();
    string show = TestGame.Run("wait 2", "show");
    PlayerData player = GameManager.Instance.Player;
    Assert.Equal(5, player.lastUnlockedLevel);
    Assert.Equal(LevelManager.PLAYER_TYPE.ORION, player.GetPlayerType());
    Assert.Equal(Coin.TYPE.PURPLE, player.GetLevelCompletion("ID_LEVEL3"));
    Assert.True(PersistantDataManager.Instance.HasTutorialBeenSeen(1));
    Assert.Equal(12, PersistantDataManager.Instance.GetEndlessScore("ENDLESS", 0));
    Assert.Contains("audio: off music=none", show);
  }

  [Fact]
  public void MenuMusicGoesFromIntroToLoopAndSoundsPlayOnTheEffectRing() {
    Assert.Contains("music=menu_intro", Title("audio"));
    AudioManager audio = AudioManager.Instance;
    audio.EnableAudio(false);
    // Over 240 frames with audio off, both music sources stay silent on every frame, while the
    // intro still hands over to the loop, shown as muted.
    for (int i = 0; i < 240; i++) {
      Engine.Frame();
      Assert.Equal(0f, audio.musicSourceIntro.volume + audio.musicSourceLoop.volume);
    }
    Assert.Contains("music=menu_loop(muted)", TestGame.Run("show"));
    AudioManager.Instance.EnableAudio(true);
    TestGame.Run("click LogoUI.OnStoryMode", "wait 0.1");
    AudioSource[] sources = GameManager.Instance.GetComponentsInChildren<AudioSource>();
    // Starting story mode plays start_game on sfx_0, the first effect source.
    Assert.Contains(sources, s => s.name == "sfx_0" && s.isPlaying && s.clip.name == "start_game");
  }

  [Fact]
  public void LevelMoviesPlayBeforeTheLevelAndAfterItsCompletion() {
    Title("movie");
    // Button 12 is the first Sky level, Level13, which is preceded by SkyIntro.
    string log = Logged("load MainMenuScene", "wait 1.5", "click LevelSelectButtonUI#12.OnSelected",
                        "click MainMenuUI.OnPlayButtonSelected", "wait 1.5");
    Assert.Contains("movie: Movies/SkyIntro.mp4", log);
    Assert.Equal("Level13", Engine.SceneName);

    // The first level has an end movie: completed, its Menu button plays it, then the map loads.
    Title("end-movie");
    // OnScriptedLevelEnd completes the first level without playing it, which brings up the end
    // menu.
    TestGame.Run("click LogoUI.OnStoryMode", "wait 3", "click LevelManager.OnScriptedLevelEnd", "wait 3");
    Assert.Contains("movie: Movies/TrainingDone.mp4", Logged("click EndMenuUI.OnMenuBtn", "wait 2"));
    Assert.Equal("MenuScene", Engine.SceneName);
  }

  [Fact]
  public void EndlessScoresKeepADescendingTopThree() {
    TestGame.Start("endless-table");
    TestGame.Run("wait 1");
    PersistantDataManager data = PersistantDataManager.Instance;
    // Five scores in mixed order: 10 and 0 fall outside the top three, leaving 50, 40, 30 by
    // index.
    foreach (int score in new[] { 30, 50, 10, 40, 0 }) {
      data.SetEndlessScore("ENDLESS", score);
    }
    Assert.Equal(new[] { 50, 40, 30 }, Enumerable.Range(0, 3).Select(i => data.GetEndlessScore("ENDLESS", i)));
  }
}
