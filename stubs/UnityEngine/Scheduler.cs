// Stand-in for the game engine: runs coroutines and Invoke calls on game time, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

  internal static class Scheduler {

    const double Epsilon = 1e-6;

    static readonly List<Coroutine> _coroutines = new List<Coroutine>();
    static readonly List<InvokeCall> _invokes = new List<InvokeCall>();

    sealed class InvokeCall {
      public MonoBehaviour owner;
      public string method;
      public double at;
      public double repeat;
      public bool cancelled;
    }

    internal static void Clear() {
      _coroutines.Clear();
      _invokes.Clear();
    }

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
      if (routine == null) { return null; }
      if (!owner.gameObject.activeInHierarchy) {
        Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
        return null;
      }
      Coroutine co = new Coroutine { _owner = owner };
      co._stack.Push(routine);
      _coroutines.Add(co);
      Step(co);
      return co;
    }

    /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
    static void Step(Coroutine co) {
      while (true) {
        IEnumerator top = co._stack.Peek();
        bool moved;
        try {
          moved = top.MoveNext();
        } catch (Exception e) {
          Debug.LogException(e);
          co._done = true;
          return;
        }
        if (co._done) { return; }
        if (!moved) {
          co._stack.Pop();
          if (co._stack.Count == 0) { co._done = true; return; }
          continue;
        }
        object y = top.Current;
        if (y is IEnumerator nested) { co._stack.Push(nested); continue; }
        co._kind = 0;
        co._frame = Time.frameCount + 1;
        if (y is WaitForSeconds ws) {
          co._kind = 1;
          co._until = Time._time + ws._seconds;
        } else if (y is WaitForEndOfFrame) {
          co._kind = 2;
          co._frame = Runtime.InFrame && Runtime.Phase < Runtime.FramePhase.EndOfFrame ? Time.frameCount : Time.frameCount + 1;
        } else if (y is Coroutine other && !other._done) {
          co._kind = 3;
          co._waitFor = other;
        }
        return;
      }
    }

    /// <summary>Resumes the coroutines due now: endOfFrame picks those waiting for WaitForEndOfFrame,
    /// else the others.</summary>
    internal static void RunCoroutines(bool endOfFrame) {
      foreach (Coroutine co in _coroutines.ToArray()) {
        if (co._done) { continue; }
        if (co._owner == null) { co._done = true; continue; }
        if ((co._kind == 2) != endOfFrame || Time.frameCount < co._frame) { continue; }
        if (co._kind == 1 && Time._time + Epsilon < co._until) { continue; }
        if (co._kind == 3 && !co._waitFor._done) { continue; }
        Step(co);
      }
      _coroutines.RemoveAll(c => c._done);
    }

    internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which) {
      foreach (Coroutine co in _coroutines) {
        if (co._owner == owner && which(co)) { co._done = true; }
      }
    }

    internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) {
      _invokes.Add(new InvokeCall { owner = owner, method = method, at = Time._time + time, repeat = repeat });
    }

    internal static void CancelInvoke(MonoBehaviour owner, string method) {
      foreach (InvokeCall call in _invokes) {
        if (call.owner == owner && (method == null || call.method == method)) { call.cancelled = true; }
      }
    }

    /// <summary>Makes the Invoke calls that are due, each at most once a frame.</summary>
    internal static void RunInvokes() {
      foreach (InvokeCall call in _invokes.ToArray()) {
        if (call.cancelled) { continue; }
        if (call.owner == null) { call.cancelled = true; continue; }
        if (Time._time + Epsilon < call.at) { continue; }
        if (call.repeat > 0) { call.at += call.repeat; } else { call.cancelled = true; }
        Messages.Invoke(call.owner, call.method, null, true);
      }
      _invokes.RemoveAll(c => c.cancelled);
    }
  }
}
