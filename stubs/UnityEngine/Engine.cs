// Stand-in for the game engine (not the engine itself): the small surface through which the host
// program does the engine's part - registering scenes and assets, running frames, feeding input and
// choosing the settings. Nothing in the game's scripts calls it.
using System;
using System.IO;

namespace UnityEngine {

  public static class Engine {

    /// <summary>Seconds of game time a frame lasts (60 frames a second).</summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>Registers the builder of a scene; SceneManager.LoadScene(name) runs it. The builder
    /// creates the scene's objects with new GameObject / AddComponent and sets their fields; no
    /// message (Awake, OnEnable...) is sent before the builder returns, then the scene's active
    /// objects get Awake and OnEnable in the order they were created.</summary>
    public static void RegisterScene(string name, Action build) { Runtime.Scenes[name] = build; }

    /// <summary>Registers the builder of an asset loaded by path with Resources.Load (a prefab
    /// GameObject, a ScriptableObject, ...). It runs once, on the first Load; the result is cached.
    /// GameObjects created while it runs are assets: no messages, not in any scene, not found by
    /// FindObjectOfType, activeInHierarchy false, never destroyed by a scene load. Instantiate of
    /// such an asset makes a live copy in the current scene.</summary>
    public static void RegisterAsset(string path, Func<Object> build) {
      Resources.Builders[path] = build;
      Resources.Cache.Remove(path);
    }

    /// <summary>Runs one frame of FrameTime seconds (scaled by Time.timeScale for Time.deltaTime).
    /// A scene load asked for during the frame happens at its end.</summary>
    public static void Frame() { Runtime.Frame(); }

    /// <summary>Runs frames for that many seconds of unscaled time (60 a second).</summary>
    public static void Run(float seconds) {
      int frames = (int)Math.Round(seconds / FrameTime);
      for (int i = 0; i < frames; i++) { Frame(); }
    }

    /// <summary>The key counts as pressed (GetKeyDown) during the next frame only.</summary>
    public static void PressKey(KeyCode key) { Input.Press(key); }

    /// <summary>A touch begins at that screen point: during the next frame Input.touches holds it with
    /// phase Began and mouse button 0 is down.</summary>
    public static void Touch(Vector2 screenPosition) { Input.AddTouch(screenPosition); }

    /// <summary>Sends OnApplicationPause(true), as a device does when the game leaves the screen,
    /// then OnApplicationQuit, to every live behaviour.</summary>
    public static void Quit() { Runtime.Quit(); }

    /// <summary>Destroys every object (DontDestroyOnLoad ones too, messages sent), forgets cached
    /// assets, sets time back to zero and timeScale to 1, clears input, reseeds Random from Seed and
    /// reloads PlayerPrefs from DataPath. Registrations stay. For a test or a fresh run.</summary>
    public static void Reset() { Runtime.Reset(); }

    /// <summary>Application.persistentDataPath. Default: env RUNNER_DATA, else ~/.runner.</summary>
    public static string DataPath;
    /// <summary>Seed of Random. Default: env RUNNER_SEED, else 1.</summary>
    public static int Seed;
    /// <summary>Application.isMobilePlatform. Default: env RUNNER_MOBILE=1, else false.</summary>
    public static bool IsMobile;
    /// <summary>Screen.width / Screen.height. Default 1280 x 720.</summary>
    public static int ScreenWidth, ScreenHeight;
    /// <summary>Root folder of the Resources/ files (TextAssets). Default: the folder Resources
    /// beside the running program, else found by walking up from the current directory.</summary>
    public static string ResourcesPath;

    static Engine() {
      string data = Environment.GetEnvironmentVariable("RUNNER_DATA");
      DataPath = string.IsNullOrEmpty(data)
        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runner") : data;
      Seed = int.TryParse(Environment.GetEnvironmentVariable("RUNNER_SEED"), out int seed) ? seed : 1;
      string mobile = Environment.GetEnvironmentVariable("RUNNER_MOBILE");
      IsMobile = mobile == "1" || string.Equals(mobile, "true", StringComparison.OrdinalIgnoreCase);
      ScreenWidth = 1280;
      ScreenHeight = 720;
      ResourcesPath = FindResources();
    }

    static string FindResources() {
      string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
      if (Directory.Exists(beside)) { return beside; }
      for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent) {
        string candidate = Path.Combine(dir.FullName, "Resources");
        if (Directory.Exists(candidate)) { return candidate; }
      }
      return beside;
    }

    /// <summary>Name of the scene last loaded.</summary>
    public static string SceneName { get { return Runtime.SceneName; } }

    /// <summary>Every live object in the loaded scenes (DontDestroyOnLoad ones included), in creation
    /// order; for the host's show command.</summary>
    public static GameObject[] AllGameObjects() { return Runtime.AllObjects.FindAll(go => !go._destroyed).ToArray(); }
  }
}
