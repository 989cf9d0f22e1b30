// Stand-in for the game engine: Time, advanced by the frames the host runs (never the wall clock).
namespace UnityEngine {

  public static class Time {

    internal static double _time, _realtime;
    static float _timeScale = 1f;

    /// <summary>Game time in seconds: the sum of the scaled frame times.</summary>
    public static float time { get { return (float)_time; } }
    public static float deltaTime { get; internal set; }
    public static float realtimeSinceStartup { get { return (float)_realtime; } }
    public static int frameCount { get; internal set; }

    public static float timeScale {
      get { return _timeScale; }
      set { _timeScale = value < 0 ? 0 : value; }
    }

    internal static void Reset() {
      _time = _realtime = 0;
      _timeScale = 1f;
      deltaTime = 0;
      frameCount = 0;
    }

    internal static void Advance() {
      frameCount++;
      deltaTime = Engine.FrameTime * _timeScale;
      _time += deltaTime;
      _realtime += Engine.FrameTime;
    }
  }
}
