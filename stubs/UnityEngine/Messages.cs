// Stand-in for the game engine: sends the engine's messages (Awake, Update, OnTriggerEnter2D...) to
// scripts by method name, found on the most derived type first, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

  internal static class Messages {

    static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();
    static readonly object[] NoArgs = new object[0];

    /// <summary>The method of that name and parameter count, on the type or its nearest base.</summary>
    internal static MethodInfo Find(Type type, string name, int argc) {
      var key = (type, name, argc);
      if (_cache.TryGetValue(key, out MethodInfo found)) { return found; }
      const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
      for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
        foreach (MethodInfo m in t.GetMethods(flags)) {
          if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
        }
      }
      _cache[key] = found;
      return found;
    }

    /// <summary>Calls the method on every script of go (enabled or not), starting it as a coroutine
    /// if it returns IEnumerator.</summary>
    internal static void Send(GameObject go, string method, params object[] args) {
      if (go == null || go._isAsset) { return; }
      foreach (Component c in go._components.ToArray()) {
        if (c is MonoBehaviour b && !b._destroyed) { Invoke(b, method, args, true); }
      }
    }

    /// <summary>Calls one message; an exception thrown by it is logged, not passed on.</summary>
    internal static object Invoke(MonoBehaviour b, string method, object[] args, bool asCoroutine) {
      args = args ?? NoArgs;
      MethodInfo m = Find(b.GetType(), method, args.Length);
      if (m == null) { return null; }
      object result;
      try {
        result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
      } catch (Exception e) {
        Debug.LogException(e);
        return null;
      }
      if (asCoroutine && result is IEnumerator routine && !b._destroyed) { Scheduler.Start(b, routine); }
      return result;
    }
  }
}
