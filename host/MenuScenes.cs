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
  public const string IntroMovie = "Movies/Intro.mp4";

  public static void Register() {
    Engine.RegisterAsset("Generic/GameManager", () => BuildGameManager(false));
    Engine.RegisterAsset("Sounds/AudioHooks", BuildAudioHooks);
    Engine.RegisterScene(Registry.TitleScene, BuildTitle);
    Engine.RegisterScene("EndlessScene", BuildEndless);
    Engine.RegisterScene(LevelListScene, BuildLevelList);
    Engine.RegisterAsset("UI/LevelSelectButton", BuildLevelButton);
    MapScenes.Register();
  }

  /// <summary>A child object holding a UI Text.</summary>
  public static Text Label(string name, Transform parent, string text) {
    Text label = Make.Go(name, parent).AddComponent<Text>();
    label.text = text;
    return label;
  }

  /// <summary>A child object holding a UI Image with a placeholder sprite.</summary>
  public static Image Picture(string name, Transform parent) {
    Image image = Make.Go(name, parent).AddComponent<Image>();
    image.sprite = Make.Sprite(name);
    return image;
  }

  // Persistent object
  // =================

  /// <summary>GameManager, PersistantDataManager, AudioManager (two music sources, a ring of four
  /// effect sources, the twelve music clips) and MovieManager on one object.</summary>
  static GameObject BuildGameManager(bool isFromTitleScene) {
    GameObject go = Make.Go("GameManager");
    go.AddComponent<GameManager>().isFromTitleScene = isFromTitleScene;
    go.AddComponent<PersistantDataManager>();

    AudioManager audio = go.AddComponent<AudioManager>();
    audio.musicSourceIntro = Make.Go("MusicIntro", go.transform).AddComponent<AudioSource>();
    audio.musicSourceLoop = Make.Go("MusicLoop", go.transform).AddComponent<AudioSource>();
    audio.musicSourceLoop.loop = true;
    audio.numSfxSources = 4;
    audio.menuIntro = Make.Clip("menu_intro", 4f);
    audio.menuLoop = Make.Clip("menu_loop", 30f);
    audio.level1Intro = Make.Clip("level1_intro", 3f);
    audio.level1Loop = Make.Clip("level1_loop", 30f);
    audio.boss1Intro = Make.Clip("boss1_intro", 3f);
    audio.boss1Loop = Make.Clip("boss1_loop", 30f);
    audio.level2Intro = Make.Clip("level2_intro", 3f);
    audio.level2Loop = Make.Clip("level2_loop", 30f);
    audio.boss2Intro = Make.Clip("boss2_intro", 3f);
    audio.boss2Loop = Make.Clip("boss2_loop", 30f);
    audio.endlessIntro = Make.Clip("endless_intro", 3f);
    audio.endlessLoop = Make.Clip("endless_loop", 30f);

    go.AddComponent<MovieManager>().introMovie = IntroMovie;
    return go;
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

  /// <summary>The persistent objects, the fader, the logo screen (LogoUI) and MovieTool.</summary>
  static void BuildTitle() {
    BuildGameManager(true);
    BuildFader();

    GameObject canvas = Make.Go("Canvas");
    LogoUI logo = canvas.AddComponent<LogoUI>();
    logo.bg = canvas.AddComponent<Image>();
    Label("Logo", canvas.transform, "RUNNER");
    Label("StoryButton", canvas.transform, "Story");
    logo.endless = Label("EndlessButton", canvas.transform, "Endless").gameObject;
    logo.endlessLocked = Label("EndlessLocked", canvas.transform, "Endless (locked)").gameObject;
    logo.resetDataBtn = Label("ResetDataButton", canvas.transform, "Reset data").gameObject;
    // LogoUI shows these once the intro movie has played.
    logo.endless.SetActive(false);
    logo.endlessLocked.SetActive(false);
    logo.resetDataBtn.SetActive(false);

    Make.Go("MovieTool").AddComponent<MovieTool>().streamingAssetsPath = IntroMovie;
  }

  /// <summary>ScreenFader with a black full-screen image and a loading label (kept across scenes).</summary>
  static void BuildFader() {
    GameObject go = Make.Go("ScreenFader");
    ScreenFader fader = go.AddComponent<ScreenFader>();
    fader.bg = Make.Go("Bg", go.transform).AddComponent<Image>();
    fader.bg.color = Color.black;
    fader.label = Label("Label", go.transform, "Loading...").gameObject;
    fader.label.SetActive(false);
  }

  // Endless menu
  // ============

  /// <summary>EndlessMenuUI with one card (CanvasGroup, Animation, EndlessItemUI) per endless level.</summary>
  static void BuildEndless() {
    GameObject canvas = Make.Go("Canvas");
    EndlessMenuUI menu = canvas.AddComponent<EndlessMenuUI>();
    Label("Title", canvas.transform, "Infinity Mode");
    GameObject card1 = EndlessCard("Endless1", canvas.transform, "ENDLESS");
    menu.endless1CG = card1.GetComponent<CanvasGroup>();
    menu.endless1Anim = card1.GetComponent<Animation>();
    GameObject card2 = EndlessCard("Endless2", canvas.transform, "ENDLESS_WHALER");
    menu.endless2CG = card2.GetComponent<CanvasGroup>();
    menu.endless2Anim = card2.GetComponent<Animation>();
    Label("StoryButton", canvas.transform, "Story mode");
  }

  static GameObject EndlessCard(string name, Transform parent, string levelId) {
    GameObject card = Make.Go(name, parent);
    card.AddComponent<CanvasGroup>().alpha = 0;
    card.AddComponent<Animation>().clip = new AnimationClip(name + "_in");
    EndlessItemUI item = card.AddComponent<EndlessItemUI>();
    item.levelId = levelId;
    Label("Name", card.transform, Registry.LevelName(levelId));
    item.scoreLabels = new Text[3];
    for (int i = 0; i < 3; i++) {
      item.scoreLabels[i] = Label("Best" + (i + 1), card.transform, "");
    }
    Label("PlayButton", card.transform, "Play");
    return card;
  }

  // Level-list menu
  // ===============

  /// <summary>MainMenuUI: a parent for the level buttons, the two mode images and Play.</summary>
  static void BuildLevelList() {
    GameObject canvas = Make.Go("Canvas");
    MainMenuUI menu = canvas.AddComponent<MainMenuUI>();
    menu.levelButtonParent = Make.Go("LevelButtons", canvas.transform).transform;
    menu.storyModeImage = Picture("StoryMode", canvas.transform);
    Label("Label", menu.storyModeImage.transform, "Story");
    menu.endlessModeImage = Picture("EndlessMode", canvas.transform);
    Label("Label", menu.endlessModeImage.transform, "Endless");
    Label("PlayButton", canvas.transform, "Play");
  }

  /// <summary>LevelSelectButtonUI with its label on the button and a border image.</summary>
  static GameObject BuildLevelButton() {
    GameObject go = Make.Go("LevelButton");
    LevelSelectButtonUI button = go.AddComponent<LevelSelectButtonUI>();
    button.label = go.AddComponent<Text>();
    button.border = Picture("Border", go.transform);
    return go;
  }
}
