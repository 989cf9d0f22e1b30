// Stand-in for the game engine: Collision2D, what OnCollisionEnter2D / Stay / Exit receive.
namespace UnityEngine {

  public class Collision2D {

    internal Collision2D(Collider2D collider) {
      this.collider = collider;
    }

    /// <summary>The other collider (the one hit).</summary>
    public Collider2D collider { get; }

    public GameObject gameObject { get { return collider.gameObject; } }
  }
}
