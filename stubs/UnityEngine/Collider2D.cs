// Stand-in for the game engine: Collider2D and BoxCollider2D, the boxes Physics2D moves against,
// triggers and raycasts.
namespace UnityEngine {

  public class Collider2D : Behaviour {

    public bool isTrigger;
    public Vector2 offset;

    internal int _order;

    /// <summary>The body the collider belongs to: on its object or the nearest parent.</summary>
    public Rigidbody2D attachedRigidbody {
      get {
        for (Transform t = transform; t != null; t = t.parent) {
          Rigidbody2D body = t.GetComponent<Rigidbody2D>();
          if (body != null) { return body; }
        }
        return null;
      }
    }

    /// <summary>The world-space box (z from the object's position).</summary>
    public Bounds bounds {
      get {
        Transform t = transform;
        Vector3 scale = t.lossyScale;
        Vector2 s = LocalSize();
        Vector3 center = t.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
        return new Bounds(center, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0f));
      }
    }

    internal virtual Vector2 LocalSize() { return Vector2.zero; }

    internal override void OnAttached() { Physics2D.Register(this); }
  }

  public class BoxCollider2D : Collider2D {

    public Vector2 size = Vector2.one;

    internal override Vector2 LocalSize() { return size; }
  }
}
