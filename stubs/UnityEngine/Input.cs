// Stand-in for the game engine: Input (keys, mouse button and touches), fed by the host through
// Engine.PressKey and Engine.Touch; what is fed counts during the next frame only.
using System.Collections.Generic;

namespace UnityEngine {

  public static class Input {

    static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>(), _keys = new HashSet<KeyCode>();
    static readonly List<Touch> _pendingTouches = new List<Touch>();
    static Touch[] _touches = new Touch[0];

    internal static void Press(KeyCode key) { _pendingKeys.Add(key); }

    internal static void AddTouch(Vector2 position) {
      _pendingTouches.Add(new Touch { position = position, phase = TouchPhase.Began });
    }

    /// <summary>At the start of a frame: what was fed since the last frame becomes the input.</summary>
    internal static void NextFrame() {
      _keys.Clear();
      _keys.UnionWith(_pendingKeys);
      _pendingKeys.Clear();
      _touches = _pendingTouches.ToArray();
      _pendingTouches.Clear();
    }

    internal static void Clear() {
      _pendingKeys.Clear();
      _pendingTouches.Clear();
      NextFrame();
    }

    public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }

    /// <summary>Button 0 is down during a frame that holds a touch.</summary>
    public static bool GetMouseButton(int button) { return button == 0 && _touches.Length > 0; }

    public static int touchCount { get { return _touches.Length; } }
    public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
    public static Touch GetTouch(int index) { return _touches[index]; }
  }

  public struct Touch {
    public Vector2 position;
    public TouchPhase phase;
  }

  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

  /// <summary>The keys, with the engine's numbers; the host's `key NAME` parses these names.</summary>
  public enum KeyCode {
    None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    RightShift = 303, LeftShift, Mouse0 = 323, Mouse1, Mouse2
  }
}
