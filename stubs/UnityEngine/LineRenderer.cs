// Stand-in for the game engine: LineRenderer (data only: the points of the line).
namespace UnityEngine {

  public class LineRenderer : Renderer {

    public bool useWorldSpace = true;
    [SerializeField] Vector3[] _positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
  }
}
