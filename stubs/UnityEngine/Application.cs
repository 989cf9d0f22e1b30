// Stand-in for the game engine: Application (data folder, platform) and Screen (size), both from
// the host's settings in Engine.
using System.IO;

namespace UnityEngine {

  public static class Application {

    /// <summary>Engine.DataPath; the folder is created when missing.</summary>
    public static string persistentDataPath {
      get {
        Directory.CreateDirectory(Engine.DataPath);
        return Engine.DataPath;
      }
    }

    public static bool isMobilePlatform { get { return Engine.IsMobile; } }
  }

  public static class Screen {
    public static int width { get { return Engine.ScreenWidth; } }
    public static int height { get { return Engine.ScreenHeight; } }
  }
}
