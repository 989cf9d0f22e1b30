// Stand-in for the game engine: RaycastHit2D (a Physics2D.Raycast result) and ContactFilter2D (the
// query filter of the raycast form that fills an array).
namespace UnityEngine {

  public struct RaycastHit2D {

    public Collider2D collider { get; internal set; }
    public Vector2 point { get; internal set; }
    public float distance { get; internal set; }

    public Transform transform { get { return collider != null ? collider.transform : null; } }

    /// <summary>True when something was hit.</summary>
    public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
  }

  /// <summary>
  /// A new filter takes every layer until SetLayerMask; trigger colliders count, as the game's
  /// feelers need (a wall of the other colour is a trigger and still kills).
  /// </summary>
  public struct ContactFilter2D {

    public bool useLayerMask;
    public LayerMask layerMask;

    public void SetLayerMask(LayerMask layerMask) {
      this.layerMask = layerMask;
      useLayerMask = true;
    }
  }
}
