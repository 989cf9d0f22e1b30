// Stand-in for the game engine: what a coroutine can yield (Coroutine, WaitForSeconds,
// WaitForEndOfFrame).
using System.Collections;

namespace UnityEngine {

  public class YieldInstruction { }

  /// <summary>A running coroutine; yielding it waits until it ends.</summary>
  public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour _owner;
    internal readonly System.Collections.Generic.Stack<IEnumerator> _stack = new System.Collections.Generic.Stack<IEnumerator>();
    internal bool _done;
    internal int _kind;            // 0 next frame, 1 game time, 2 end of frame, 3 another coroutine
    internal int _frame;           // not resumed before this frame
    internal double _until;        // game time to wait for (kind 1)
    internal Coroutine _waitFor;   // kind 3
    internal Coroutine() { }
  }

  /// <summary>Waits that many seconds of game time (scaled by Time.timeScale).</summary>
  public sealed class WaitForSeconds : YieldInstruction {
    internal float _seconds;
    public WaitForSeconds(float seconds) { _seconds = seconds; }
  }

  /// <summary>Waits until the end of the frame, after LateUpdate and the cameras.</summary>
  public sealed class WaitForEndOfFrame : YieldInstruction { }
}
