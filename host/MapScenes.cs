/*
 * Builds the world-map menu scene and the map assets it loads by name, registering each builder
 * with Engine. BuildMenu puts a MenuUI on the Canvas and wires it to a map parent, a select panel
 * built by BuildSelectMenu (whose star rows come from BuildStars), a character card, tutorials and
 * audio labels. BuildMap makes a MapUI over a zigzag row of empty node holders, and BuildNode
 * makes one MapNodeUI with the images and placeholder sprites its states switch between.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The world map scene (MenuScene: MenuUI, SelectMenuUI) and the map assets it loads: UI/MapImage,
/// UI/SpartaMapUI and UI/SkyMapUI (a MapUI over 12 node holders each) and UI/MapNodeUI.
/// </summary>
public static class MapScenes {

  /// <summary>
  /// Both maps use this count, and the sky map also starts its numbering at it, so the land map
  /// covers levels 0 to 11 and the sky map 12 to 23 with no overlap.
  /// </summary>
  const int NodesPerMap = 12;

  public static void Register() {
    Engine.RegisterScene("MenuScene", BuildMenu);
    // Each asset is registered as a builder delegate, not as an object built here.
    Engine.RegisterAsset("UI/MapImage", () => Make.Picture("MapImage", null).gameObject);
    Engine.RegisterAsset("UI/SpartaMapUI", () => BuildMap("LandMap", "Land", 0));
    Engine.RegisterAsset("UI/SkyMapUI", () => BuildMap("SkyMap", "Sky", NodesPerMap));
    Engine.RegisterAsset("UI/MapNodeUI", BuildNode);
  }

  /// <summary>The camera and the map screen: map parent, select panel, arrows, character card,
  /// three tutorials and the audio toggle.</summary>
  static void BuildMenu() {
    // A z of -10 keeps the camera in front of the objects placed at z 0.
    GameObject cameraGO = Make.Go("MainCamera", null, new Vector3(0, 0, -10));
    Make.Add<Camera>(cameraGO);
    PixelPerfectCamera pixelCamera = Make.Add<PixelPerfectCamera>(cameraGO);
    pixelCamera.screenWidth = 1920;
    pixelCamera.screenHeight = 1080;

    GameObject canvas = Make.Go("Canvas");
    Transform t = canvas.transform;
    MenuUI menu = Make.Add<MenuUI>(canvas);
    menu.uiParentNode = Make.Go("Map", t).transform;
    menu.selectMenu = BuildSelectMenu(t);
    menu.leftArrow = Make.Label("LeftArrow", t, "<").gameObject;
    menu.rightArrow = Make.Label("RightArrow", t, ">").gameObject;

    GameObject card = Make.Go("CharacterCard", t);
    menu.characterParent = card.transform;
    menu.characterAnim = Make.Add<Animation>(card);
    menu.rotateIn = new AnimationClip("rotate_in");
    menu.rotateOut = new AnimationClip("rotate_out");
    Make.Label("Label", card.transform, "Switch hero");

    // Page 2 of the first tutorial starts hidden behind page 1, and all three tutorials start
    // hidden, so none shows until something activates it.
    menu.tutorial1 = Make.Go("Tutorial1", t);
    menu.tutorial1a = Make.Label("Page1", menu.tutorial1.transform, "Tap a level on the map to choose it").gameObject;
    menu.tutorial1b = Make.Label("Page2", menu.tutorial1.transform, "Tap the card to switch hero").gameObject;
    menu.tutorial1b.SetActive(false);
    menu.tutorial2 = Make.Go("Tutorial2", t);
    Make.Label("Text", menu.tutorial2.transform, "Challenge unlocked: collect the four blue coins");
    menu.tutorial3 = Make.Go("Tutorial3", t);
    Make.Label("Text", menu.tutorial3.transform, "Each challenge completed unlocks the next colour");
    menu.tutorial1.SetActive(false);
    menu.tutorial2.SetActive(false);
    menu.tutorial3.SetActive(false);

    menu.audioOn = Make.Label("AudioOn", t, "Sound: on").gameObject;
    menu.audioOff = Make.Label("AudioOff", t, "Sound: off").gameObject;
  }

  /// <summary>SelectMenuUI, inactive until the first node selection shows it and fades it in.</summary>
  static SelectMenuUI BuildSelectMenu(Transform parent) {
    GameObject go = Make.Go("SelectMenu", parent);
    SelectMenuUI select = Make.Add<SelectMenuUI>(go);
    select.canvasGroup = Make.Add<CanvasGroup>(go);
    // Alpha 0 keeps the panel invisible on the first frame after it is activated, before any fade
    // raises it.
    select.canvasGroup.alpha = 0;
    select.title = Make.Label("Title", go.transform, "");
    // The main row gets 4 star images and no selection images; the sub row gets 3 of each.
    select.starsUI = BuildStars("Stars", go.transform, 4, 0);
    select.subStarsUI = BuildStars("SubStars", go.transform, 3, 3);
    select.brackets = Make.Picture("Brackets", go.transform).gameObject;
    select.unlockedLabel = Make.Label("UnlockedLabel", go.transform, "New level").gameObject;
    select.completedLabel = Make.Label("CompletedLabel", go.transform, "All challenges completed").gameObject;
    select.completedLabel.SetActive(false);
    select.startBtn = Make.Label("StartButton", go.transform, "Start").gameObject;
    go.SetActive(false);
    return select;
  }

  /// <summary>StarsUI with star images, selection images and one coin sprite per Coin.TYPE value.</summary>
  public static StarsUI BuildStars(string name, Transform parent, int stars, int selected) {
    GameObject go = Make.Go(name, parent);
    StarsUI starsUI = Make.Add<StarsUI>(go);
    starsUI.starHighlights = new Image[stars];
    for (int i = 0; i < stars; i++) {
      starsUI.starHighlights[i] = Make.Picture("Star" + i, go.transform);
    }
    starsUI.selectedHighlights = new Image[selected];
    for (int i = 0; i < selected; i++) {
      starsUI.selectedHighlights[i] = Make.Picture("Selected" + i, go.transform);
    }
    string[] coins = { "coin_yellow", "coin_blue", "coin_purple", "coin_white", "coin_all" };
    // The array has one slot per Coin.TYPE value up to ALL. The coins list must hold at least that
    // many names, or coins[i] throws IndexOutOfRangeException.
    starsUI.coinSpriteTypes = new Sprite[(int)Coin.TYPE.ALL + 1];
    for (int i = 0; i < starsUI.coinSpriteTypes.Length; i++) {
      starsUI.coinSpriteTypes[i] = Make.Sprite(coins[i]);
    }
    return starsUI;
  }

  /// <summary>A MapUI over 12 holders laid out left to right; node i shows level levelStartNum + i.</summary>
  static GameObject BuildMap(string name, string mapName, int levelStartNum) {
    GameObject go = Make.Go(name);
    MapUI map = Make.Add<MapUI>(go);
    map.mapName = mapName;
    map.levelStartNum = levelStartNum;
    map.selectedColor = Color.cyan;
    map.mapNodeHolders = new MapNodeHolderUI[NodesPerMap];
    for (int i = 0; i < NodesPerMap; i++) {
      // x runs from -660 in steps of 120, so node 0 sits at -660 and node 11 at 660, centred on 0.
      // Even nodes sit at y -60 and odd ones at 60, which makes the zigzag.
      Vector3 pos = new Vector3(-660 + i * 120, i % 2 == 0 ? -60 : 60, 0);
      map.mapNodeHolders[i] = Make.Add<MapNodeHolderUI>(Make.Go("Node" + i, go.transform, pos));
    }
    return go;
  }

  /// <summary>MapNodeUI with every piece its states switch, and a LineRenderer on its line.</summary>
  static GameObject BuildNode() {
    GameObject go = Make.Go("MapNode");
    Transform t = go.transform;
    MapNodeUI node = Make.Add<MapNodeUI>(go);
    node.bg = Make.Picture("Bg", t);
    node.gear = Make.Picture("Gear", t);
    node.glow = Make.Picture("Glow", t).gameObject;
    node.icon = Make.Picture("Icon", t).gameObject;
    node.completedIcon = Make.Go("CompletedIcon", t);
    node.completedImage = Make.Picture("CompletedImage", node.completedIcon.transform);
    node.challengeUI = Make.Go("Challenge", t);
    node.challengeBlue = Make.Picture("Blue", node.challengeUI.transform);
    node.challengePurple = Make.Picture("Purple", node.challengeUI.transform);
    node.challengeWhite = Make.Picture("White", node.challengeUI.transform);
    // The renderer goes on a child "Line" object, and node.line keeps that object rather than the
    // LineRenderer.
    node.line = Make.Add<LineRenderer>(Make.Go("Line", t)).gameObject;

    // Each of these is a blank placeholder that differs only by its name.
    node.regularBg = Make.Sprite("node_regular");
    node.blueBg = Make.Sprite("node_blue");
    node.purpleBg = Make.Sprite("node_purple");
    node.whiteBg = Make.Sprite("node_white");
    node.completedBg = Make.Sprite("node_completed");
    node.greyCircle = Make.Sprite("circle_grey");
    node.blueCircle = Make.Sprite("circle_blue");
    node.purpleCircle = Make.Sprite("circle_purple");
    node.whiteCircle = Make.Sprite("circle_white");
    node.boss = Make.Sprite("node_boss");
    node.endless = Make.Sprite("node_endless");
    node.completedBoss = Make.Sprite("node_completed_boss");
    return go;
  }
}
