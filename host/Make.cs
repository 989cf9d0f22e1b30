using System;
using UnityEngine;

/// <summary>
/// Small builders the scene and asset registrations share: objects, placeholder art and sounds.
/// </summary>
public static class Make {

  /// <summary>A new object under parent (or at the root) with the given components added.</summary>
  public static GameObject Go(string name, Transform parent = null, params Type[] components) {
    GameObject go = new GameObject(name);
    if (parent != null) {
      go.transform.SetParent(parent, false);
    }
    foreach (Type type in components) {
      go.AddComponent(type);
    }
    return go;
  }

  /// <summary>A new object at a local position under parent.</summary>
  public static GameObject Go(string name, Transform parent, Vector3 localPosition, params Type[] components) {
    GameObject go = Go(name, parent, components);
    go.transform.localPosition = localPosition;
    return go;
  }

  /// <summary>Adds a component and hands it back, for setting its fields inline.</summary>
  public static T Add<T>(GameObject go) where T : Component {
    return go.AddComponent<T>();
  }

  /// <summary>Blank placeholder art.</summary>
  public static Sprite Sprite(string name) {
    return new Sprite(name);
  }

  /// <summary>Placeholder sound of the given length in seconds.</summary>
  public static AudioClip Clip(string name, float length = 1f) {
    return new AudioClip(name, length);
  }

  /// <summary>Animator controller with the given states, each with no behaviour.</summary>
  public static RuntimeAnimatorController Controller(string name, params string[] states) {
    RuntimeAnimatorController controller = new RuntimeAnimatorController(name);
    foreach (string state in states) {
      controller.AddState(state);
    }
    return controller;
  }
}
