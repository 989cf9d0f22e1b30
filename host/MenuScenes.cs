using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title scene, the persistent GameManager object and its sound hooks, the endless menu and the
/// level-list menu. Each UI scene puts its screen under a root object named "Canvas" (HostApp's
/// show lists the plain children, without Text or Image, of a root named *Canvas as panels). The
/// world map scene is in MapScenes.
/// </summary>
public static class MenuScenes {

  /// <summary>Scene of the level-list menu (MainMenuUI); no script loads it by name.</summary>
  public const string LevelListScene = "MainMenuScene";
  /// <summary>Scene holding only MovieTool (plays the intro movie on a phone); no script loads it by name.</summary>
  public const string MovieScene = "MovieScene";
  public const string IntroMovie = "Movies/Intro.mp4";

  public static void Register() {
    Engine.RegisterAsset("Generic/GameManager", () => BuildGameManager(false));
    Engine.RegisterAsset("Sounds/AudioHooks", BuildAudioHooks);
    Engine.RegisterScene(Registry.TitleScene, BuildTitle);
    Engine.RegisterScene("EndlessScene", BuildEndless);
    Engine.RegisterScene(LevelListScene, BuildLevelList);
    Engine.RegisterScene(MovieScene, () => Make.Add<MovieTool>(Make.Go("MovieTool")).streamingAssetsPath = IntroMovie);
    Engine.RegisterAsset("UI/LevelSelectButton", BuildLevelButton);
    MapScenes.Register();
  }

  // Persistent object
  // =================

  /// <summary>GameManager, PersistantDataManager, AudioManager (two music sources, a ring of four
  /// effect sources, the twelve music clips) and MovieManager on one object.</summary>
  static GameObject BuildGameManager(bool isFromTitleScene) {
    GameObject go = Make.Go("GameManager");
    Make.Add<GameManager>(go).isFromTitleScene = isFromTitleScene;
    Make.Add<PersistantDataManager>(go);

    AudioManager audio = Make.Add<AudioManager>(go);
    audio.musicSourceIntro = Make.Add<AudioSource>(Make.Go("MusicIntro", go.transform));
    audio.musicSourceLoop = Make.Add<AudioSource>(Make.Go("MusicLoop", go.transform));
    audio.musicSourceLoop.loop = true;
    audio.numSfxSources = 4;
    (audio.menuIntro, audio.menuLoop) = Music("menu", 4f);
    (audio.level1Intro, audio.level1Loop) = Music("level1");
    (audio.boss1Intro, audio.boss1Loop) = Music("boss1");
    (audio.level2Intro, audio.level2Loop) = Music("level2");
    (audio.boss2Intro, audio.boss2Loop) = Music("boss2");
    (audio.endlessIntro, audio.endlessLoop) = Music("endless");

    Make.Add<MovieManager>(go).introMovie = IntroMovie;
    return go;
  }

  /// <summary>A music's intro clip and its 30 second loop.</summary>
  static (AudioClip, AudioClip) Music(string name, float introLength = 3f) {
    return (Make.Clip(name + "_intro", introLength), Make.Clip(name + "_loop", 30f));
  }

  /// <summary>One entry per event of each of the six enums, each with one short clip.</summary>
  static AudioHooks BuildAudioHooks() {
    AudioHooks hooks = ScriptableObject.CreateInstance<AudioHooks>();
    hooks.name = "AudioHooks";
    hooks.uiEvents = Events<AudioHooks.UIEvent, AudioHooks.UI_EVENT>((e, t) => e.eventType = t);
    hooks.levelEvents = Events<AudioHooks.LevelEvent, AudioHooks.LEVEL_EVENT>((e, t) => e.eventType = t);
    hooks.playerEvents = Events<AudioHooks.PlayerEvent, AudioHooks.PLAYER_EVENT>((e, t) => e.eventType = t);
    hooks.enemyEvents = Events<AudioHooks.EnemyEvent, AudioHooks.ENEMY_EVENT>((e, t) => e.eventType = t);
    hooks.cereberusEvents = Events<AudioHooks.CereberusEvent, AudioHooks.CEREBERUS_EVENT>((e, t) => e.eventType = t);
    hooks.poseidonEvents = Events<AudioHooks.PoseidonEvent, AudioHooks.POSEIDON_EVENT>((e, t) => e.eventType = t);
    return hooks;
  }

  static TEvent[] Events<TEvent, TType>(Action<TEvent, TType> setType)
      where TEvent : AudioHooks.AudioEvent, new() where TType : struct, Enum {
    TType[] types = Enum.GetValues<TType>();
    TEvent[] events = new TEvent[types.Length];
    for (int i = 0; i < types.Length; i++) {
      events[i] = new TEvent();
      events[i].audioClips = new AudioClip[] { Make.Clip(types[i].ToString().ToLowerInvariant(), 0.5f) };
      setType(events[i], types[i]);
    }
    return events;
  }

  // Title
  // =====

  /// <summary>The persistent objects, the fader and the logo screen (LogoUI).</summary>
  static void BuildTitle() {
    BuildGameManager(true);
    BuildFader();

    GameObject canvas = Make.Go("Canvas");
    LogoUI logo = Make.Add<LogoUI>(canvas);
    logo.bg = Make.Add<Image>(canvas);
    Make.Label("Logo", canvas.transform, "RUNNER");
    Make.Label("StoryButton", canvas.transform, "Story");
    logo.endless = Make.Label("EndlessButton", canvas.transform, "Endless").gameObject;
    logo.endlessLocked = Make.Label("EndlessLocked", canvas.transform, "Endless (locked)").gameObject;
    logo.resetDataBtn = Make.Label("ResetDataButton", canvas.transform, "Reset data").gameObject;
    // LogoUI shows these once the intro movie has played.
    logo.endless.SetActive(false);
    logo.endlessLocked.SetActive(false);
    logo.resetDataBtn.SetActive(false);
  }

  /// <summary>ScreenFader with a black full-screen image and a loading label (kept across scenes).</summary>
  static void BuildFader() {
    GameObject go = Make.Go("ScreenFader");
    ScreenFader fader = Make.Add<ScreenFader>(go);
    fader.bg = Make.Add<Image>(Make.Go("Bg", go.transform));
    fader.bg.color = Color.black;
    fader.label = Make.Label("Label", go.transform, "Loading...").gameObject;
    fader.label.SetActive(false);
  }

  // Endless menu
  // ============

  /// <summary>EndlessMenuUI with one card (CanvasGroup, Animation, EndlessItemUI) per endless level.</summary>
  static void BuildEndless() {
    GameObject canvas = Make.Go("Canvas");
    EndlessMenuUI menu = Make.Add<EndlessMenuUI>(canvas);
    Make.Label("Title", canvas.transform, "Infinity Mode");
    GameObject card1 = EndlessCard("Endless1", canvas.transform, "ENDLESS");
    menu.endless1CG = card1.GetComponent<CanvasGroup>();
    menu.endless1Anim = card1.GetComponent<Animation>();
    GameObject card2 = EndlessCard("Endless2", canvas.transform, "ENDLESS_WHALER");
    menu.endless2CG = card2.GetComponent<CanvasGroup>();
    menu.endless2Anim = card2.GetComponent<Animation>();
    Make.Label("StoryButton", canvas.transform, "Story mode");
  }

  static GameObject EndlessCard(string name, Transform parent, string levelId) {
    GameObject card = Make.Go(name, parent);
    Make.Add<CanvasGroup>(card).alpha = 0;
    Make.Add<Animation>(card).clip = new AnimationClip(name + "_in");
    EndlessItemUI item = Make.Add<EndlessItemUI>(card);
    item.levelId = levelId;
    Make.Label("Name", card.transform, Registry.LevelName(levelId));
    item.scoreLabels = new Text[3];
    for (int i = 0; i < 3; i++) {
      item.scoreLabels[i] = Make.Label("Best" + (i + 1), card.transform, "");
    }
    Make.Label("PlayButton", card.transform, "Play");
    return card;
  }

  // Level-list menu
  // ===============

  /// <summary>MainMenuUI: a parent for the level buttons, the two mode images and Play.</summary>
  static void BuildLevelList() {
    GameObject canvas = Make.Go("Canvas");
    MainMenuUI menu = Make.Add<MainMenuUI>(canvas);
    menu.levelButtonParent = Make.Go("LevelButtons", canvas.transform).transform;
    menu.storyModeImage = Make.Picture("StoryMode", canvas.transform);
    Make.Label("Label", menu.storyModeImage.transform, "Story");
    menu.endlessModeImage = Make.Picture("EndlessMode", canvas.transform);
    Make.Label("Label", menu.endlessModeImage.transform, "Endless");
    Make.Label("PlayButton", canvas.transform, "Play");
  }

  /// <summary>LevelSelectButtonUI with its label on the button and a border image.</summary>
  static GameObject BuildLevelButton() {
    GameObject go = Make.Go("LevelButton");
    LevelSelectButtonUI button = Make.Add<LevelSelectButtonUI>(go);
    button.label = Make.Add<Text>(go);
    button.border = Make.Picture("Border", go.transform);
    return go;
  }
}
