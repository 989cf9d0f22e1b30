// Stand-in for the game engine: Camera (an orthographic view: main, size, screen to world) and the
// end-of-frame render that sends OnRenderImage.
using System.Collections.Generic;

namespace UnityEngine {

  public class Camera : Behaviour {

    public float orthographicSize = 5f;

    static readonly List<Camera> _cameras = new List<Camera>();
    static RenderTexture _source, _destination;

    /// <summary>The first enabled camera on an active object tagged "MainCamera"; failing that the
    /// first enabled camera on an active object.</summary>
    public static Camera main {
      get {
        _cameras.RemoveAll(c => c == null);
        Camera first = null;
        foreach (Camera c in _cameras) {
          if (!c.isActiveAndEnabled) { continue; }
          if (c.gameObject.tag == "MainCamera") { return c; }
          if (first == null) { first = c; }
        }
        return first;
      }
    }

    /// <summary>Screen width over height.</summary>
    public float aspect { get { return (float)Screen.width / Screen.height; } }

    /// <summary>The world point at that screen pixel (z: distance in front of the camera).</summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) {
      float height = orthographicSize * 2f, width = height * aspect;
      Vector3 c = transform.position;
      return new Vector3(c.x + (position.x / Screen.width - 0.5f) * width, c.y + (position.y / Screen.height - 0.5f) * height, c.z + position.z);
    }

    internal override void OnAttached() {
      if (!gameObject._isAsset) { _cameras.Add(this); }
    }

    /// <summary>End of frame: each enabled camera on an active object gets OnRenderImage(source,
    /// destination) on its scripts; the two render textures have no pixels.</summary>
    internal static void RenderAll() {
      _cameras.RemoveAll(c => c == null);
      if (_source == null) {
        _source = new RenderTexture(Screen.width, Screen.height);
        _destination = new RenderTexture(Screen.width, Screen.height);
      }
      foreach (Camera c in _cameras.ToArray()) {
        if (c.isActiveAndEnabled) { Messages.Send(c.gameObject, "OnRenderImage", _source, _destination); }
      }
    }
  }
}
