// Stand-in for the game engine: Rigidbody2D, the 2D physics body moved by Physics2D.Step, and its
// enums RigidbodyType2D and ForceMode2D.
using System;

namespace UnityEngine {

  public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

  public enum ForceMode2D { Force = 0, Impulse = 1 }

  /// <summary>
  /// Dynamic bodies fall under Physics2D.gravity * gravityScale and move by velocity; non-trigger
  /// boxes stop them. Kinematic bodies move by velocity only (no gravity, nothing stops them).
  /// Static bodies never move. AddForce with ForceMode2D.Impulse adds force / mass to the velocity
  /// at once (a jump of impulse J on mass 1 starts at J units a second, so it rises
  /// J * J / (2 * 9.81 * gravityScale) units); ForceMode2D.Force adds force / mass * dt at the next
  /// physics step.
  /// </summary>
  public class Rigidbody2D : Component {

    [SerializeField] RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;
    public float mass = 1f;
    public float gravityScale = 1f;
    public float angularVelocity;

    [NonSerialized] Vector2 _velocity;
    [NonSerialized] internal Vector2 _force;

    public RigidbodyType2D bodyType {
      get { return _bodyType; }
      set {
        _bodyType = value;
        if (value == RigidbodyType2D.Static) { _velocity = Vector2.zero; angularVelocity = 0f; }
      }
    }

    /// <summary>Same as bodyType == Kinematic; setting false makes the body Dynamic.</summary>
    public bool isKinematic {
      get { return _bodyType == RigidbodyType2D.Kinematic; }
      set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
    }

    public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }

    /// <summary>The body's world position; setting it moves the object at once.</summary>
    public Vector2 position {
      get { return transform.position; }
      set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
      if (_bodyType != RigidbodyType2D.Dynamic) { return; }
      if (mode == ForceMode2D.Impulse) {
        _velocity += force / mass;
      } else {
        _force += force;
      }
    }

    internal override void OnAttached() { Physics2D.Register(this); }
  }
}
