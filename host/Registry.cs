using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Registers every scene and asset the game loads by name: the menu scenes and shared assets
/// (MenuScenes), the level pieces (LevelScenes, BossScenes) and one scene per level of
/// Resources/GameData/LevelData.json, built by the level's kind.
/// </summary>
public static class Registry {

  /// <summary>The first scene. No script loads it by name.</summary>
  public const string TitleScene = "TitleScene";

  static bool _isRegistered;
  static readonly Dictionary<string, string> _levelNames = new Dictionary<string, string>();
  static readonly Dictionary<string, int> _starCounts = new Dictionary<string, int>();

  /// <summary>Runs once; later calls do nothing (registrations outlive Engine.Reset).</summary>
  public static void RegisterAll() {
    if (_isRegistered) {
      return;
    }
    _isRegistered = true;

    MenuScenes.Register();
    LevelScenes.RegisterAssets();
    BossScenes.RegisterAssets();

    TextAsset levelData = Resources.Load("GameData/LevelData") as TextAsset;
    using JsonDocument json = JsonDocument.Parse(levelData.text);
    foreach (JsonElement level in json.RootElement.GetProperty("levels").EnumerateArray()) {
      string levelId = level.GetProperty("levelId").GetString();
      _levelNames[levelId] = level.GetProperty("levelName").GetString();
      _starCounts[levelId] = level.GetProperty("starCount").GetArrayLength();
      string sceneName = level.GetProperty("sceneName").GetString();
      if (level.GetProperty("isBossLevel").GetBoolean()) {
        BossScenes.Boss(levelId, sceneName);
      } else if (level.GetProperty("isEndlessLevel").GetBoolean()) {
        BossScenes.Endless(levelId, sceneName);
      } else {
        LevelScenes.Scripted(levelId, sceneName, level.GetProperty("isTutorialLevel").GetBoolean());
      }
    }
  }

  /// <summary>The levelName of a level id in LevelData.json.</summary>
  public static string LevelName(string levelId) {
    return _levelNames[levelId];
  }

  /// <summary>How many star thresholds a level has in LevelData.json.</summary>
  public static int StarCount(string levelId) {
    return _starCounts[levelId];
  }
}
