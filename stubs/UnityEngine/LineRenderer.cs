// Stand-in for the game engine: LineRenderer (data only: the points of the line).
namespace UnityEngine {

  public class LineRenderer : Renderer {

    public bool useWorldSpace = true;
    [SerializeField] Vector3[] _positions = new Vector3[2];

    public int positionCount {
      get { return _positions.Length; }
      set { System.Array.Resize(ref _positions, value); }
    }

    public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
    public Vector3 GetPosition(int index) { return _positions[index]; }
  }
}
