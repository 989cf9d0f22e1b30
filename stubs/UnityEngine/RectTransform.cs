// Stand-in for the game engine: RectTransform, the Transform of UI objects (here only its size).
namespace UnityEngine {

  public sealed class RectTransform : Transform {

    public Vector2 sizeDelta = new Vector2(100, 100);

    internal RectTransform() { }
  }
}
