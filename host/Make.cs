using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders the scene and asset registrations share: objects, placeholder art and sounds,
/// colliders and UI pieces.
/// </summary>
public static class Make {

  /// <summary>A new object under parent (or at the root) at a local position.</summary>
  public static GameObject Go(string name, Transform parent = null, Vector3 localPosition = default) {
    GameObject go = new GameObject(name);
    if (parent != null) {
      go.transform.SetParent(parent, false);
    }
    go.transform.localPosition = localPosition;
    return go;
  }

  /// <summary>Adds a component and hands it back, for setting its fields inline.</summary>
  public static T Add<T>(GameObject go) where T : Component {
    return go.AddComponent<T>();
  }

  /// <summary>The component of that type on the first object that has one.</summary>
  public static T Find<T>() where T : Component {
    return Engine.AllGameObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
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

  /// <summary>A placeholder sprite named after the object (1 x 1 unless sized), and an animator
  /// when a controller is given; returns the renderer.</summary>
  public static SpriteRenderer Art(GameObject go, RuntimeAnimatorController controller, Vector2? size = null) {
    SpriteRenderer renderer = Add<SpriteRenderer>(go);
    renderer.sprite = new Sprite(go.name, size ?? Vector2.one);
    if (controller != null) {
      Add<Animator>(go).runtimeAnimatorController = controller;
    }
    return renderer;
  }

  public static BoxCollider2D Box(GameObject go, Vector2 size, Vector2 offset, bool trigger) {
    BoxCollider2D box = Add<BoxCollider2D>(go);
    box.size = size;
    box.offset = offset;
    box.isTrigger = trigger;
    return box;
  }

  /// <summary>A child object holding a UI Text.</summary>
  public static Text Label(string name, Transform parent, string text) {
    Text label = Add<Text>(Go(name, parent));
    label.text = text;
    return label;
  }

  /// <summary>A child object holding a UI Image with a placeholder sprite.</summary>
  public static Image Picture(string name, Transform parent, bool active = true) {
    Image image = Add<Image>(Go(name, parent));
    image.sprite = Sprite(name);
    image.gameObject.SetActive(active);
    return image;
  }
}
