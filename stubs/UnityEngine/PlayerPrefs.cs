// Stand-in for the game engine: PlayerPrefs, small saved values (ints here) kept in a JSON file in
// Application.persistentDataPath; written on every change, read on Engine.Reset.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

  public static class PlayerPrefs {

    static Dictionary<string, int> _ints;

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

    static Dictionary<string, int> Ints {
      get {
        if (_ints == null) { Load(); }
        return _ints;
      }
    }

    /// <summary>Reads the file of Engine.DataPath (empty when there is none).</summary>
    internal static void Load() {
      _ints = new Dictionary<string, int>();
      if (!File.Exists(FilePath)) { return; }
      try {
        _ints = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) ?? _ints;
      } catch (JsonException e) {
        Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
      }
    }

    public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Ints)); }

    public static void SetInt(string key, int value) { Ints[key] = value; Save(); }

    public static int GetInt(string key, int defaultValue = 0) {
      return Ints.TryGetValue(key, out int v) ? v : defaultValue;
    }

    public static bool HasKey(string key) { return Ints.ContainsKey(key); }

    public static void DeleteAll() { _ints = new Dictionary<string, int>(); Save(); }
  }
}
