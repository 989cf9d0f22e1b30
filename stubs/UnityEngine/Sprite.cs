// Stand-in for the game engine: Sprite, a named piece of placeholder art with a size in world units.
namespace UnityEngine {

  public class Sprite : Object {

    internal Vector2 size;

    /// <summary>A 1 x 1 unit sprite (host constructor).</summary>
    public Sprite(string name) : this(name, Vector2.one) { }

    /// <summary>A sprite of that size in world units (host constructor).</summary>
    public Sprite(string name, Vector2 size) {
      this.name = name;
      this.size = size;
    }
  }
}
