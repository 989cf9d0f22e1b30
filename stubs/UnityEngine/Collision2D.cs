// Stand-in for the game engine: Collision2D, what OnCollisionEnter2D / Stay / Exit receive.
namespace UnityEngine {

  public class Collision2D {

    internal Collision2D(Collider2D collider, Collider2D otherCollider) {
      this.collider = collider;
      this.otherCollider = otherCollider;
      rigidbody = collider.attachedRigidbody;
      otherRigidbody = otherCollider.attachedRigidbody;
      Vector2 v = rigidbody != null ? rigidbody.velocity : Vector2.zero;
      Vector2 ov = otherRigidbody != null ? otherRigidbody.velocity : Vector2.zero;
      relativeVelocity = v - ov;
    }

    /// <summary>The other collider (the one hit).</summary>
    public Collider2D collider { get; }
    /// <summary>The receiver's own collider.</summary>
    public Collider2D otherCollider { get; }
    public Rigidbody2D rigidbody { get; }
    public Rigidbody2D otherRigidbody { get; }
    public Vector2 relativeVelocity { get; }

    public GameObject gameObject { get { return collider.gameObject; } }
    public Transform transform { get { return collider.transform; } }
  }
}
