// Stand-in for the game engine: the base Object (name, Instantiate, Destroy, DontDestroyOnLoad and the
// "destroyed object equals null" comparison).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine {

  public class Object {

    string _name = "";
    internal bool _destroyed;

    public virtual string name { get { return _name; } set { _name = value; } }

    static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

    public static bool operator ==(Object a, Object b) {
      bool an = IsNull(a), bn = IsNull(b);
      if (an || bn) { return an && bn; }
      return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) { return !(a == b); }

    public static implicit operator bool(Object o) { return !IsNull(o); }

    public override bool Equals(object other) {
      if (other == null) { return IsNull(this); }
      return other is Object o && this == o;
    }

    public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

    public override string ToString() { return name + " (" + GetType().FullName + ")"; }

    /// <summary>A live copy in the current scene: a GameObject with its children and components
    /// (see Cloner), or a copy of another asset.</summary>
    public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

    public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

    /// <summary>Destroys the object (a GameObject with its children, or one component) at the end of
    /// the frame, or t seconds of game time later.</summary>
    public static void Destroy(Object obj, float t = 0f) { Runtime.DestroyLater(obj, t); }

    /// <summary>Keeps the root object (or a component's root object) across scene loads.</summary>
    public static void DontDestroyOnLoad(Object target) {
      GameObject go = target as GameObject;
      if (target is Component c) { go = c.gameObject; }
      if (go == null) { return; }
      if (go.transform.parent != null) {
        Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        return;
      }
      go._dontDestroy = true;
    }
  }
}
