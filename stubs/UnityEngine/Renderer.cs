// Stand-in for the game engine: Renderer and SpriteRenderer (data only: what is drawn, its sorting
// layer, its material and its box in the world).
using System;

namespace UnityEngine {

  public class Renderer : Component {

    public bool enabled = true;
    public string sortingLayerName = "Default";

    [NonSerialized] Material _material;

    /// <summary>The renderer's own material: made on first use.</summary>
    public Material material {
      get {
        if (_material == null) {
          _material = new Material("Default (Instance)");
        }
        return _material;
      }
      set { _material = value; }
    }

    /// <summary>The world box: centred on the object, LocalSize times the absolute world scale.</summary>
    public Bounds bounds {
      get {
        Vector3 scale = transform.lossyScale;
        Vector2 s = LocalSize();
        return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0f));
      }
    }

    internal virtual Vector2 LocalSize() { return Vector2.zero; }
  }

  public class SpriteRenderer : Renderer {

    public Sprite sprite;
    public Color color = Color.white;

    internal override Vector2 LocalSize() { return sprite != null ? sprite.size : Vector2.zero; }
  }
}
