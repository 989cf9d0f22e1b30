// Stand-in for the game engine: Transform (parent and children, local values composed through the
// parents into world position, rotation and scale).
using System.Collections.Generic;

namespace UnityEngine {

  public class Transform : Component {

    internal Vector3 _localPosition;
    internal Quaternion _localRotation = Quaternion.identity;
    internal Vector3 _localScale = Vector3.one;
    internal Transform _parent;
    internal readonly List<Transform> _children = new List<Transform>();

    internal Transform() { }

    public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
    public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
    public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

    public Vector3 position {
      get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
      set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation {
      get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
      set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }

    /// <summary>World scale, ignoring the skew rotated parents would give.</summary>
    public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

    /// <summary>
    /// Internal in this stub, unlike Unity, whose TransformPoint and InverseTransformPoint are
    /// public, so game code cannot call them here.
    /// </summary>
    internal Vector3 TransformPoint(Vector3 p) {
      Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
      return _parent == null ? inParent : _parent.TransformPoint(inParent);
    }

    internal Vector3 InverseTransformPoint(Vector3 p) {
      Vector3 inParent = _parent == null ? p : _parent.InverseTransformPoint(p);
      return Vector3.Scale(Inverse(_localScale), Quaternion.Inverse(_localRotation) * (inParent - _localPosition));
    }

    static Vector3 Inverse(Vector3 s) {
      return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    }

    public Transform parent { get { return _parent; } set { SetParent(value, true); } }

    public int childCount { get { return _children.Count; } }
    public Transform GetChild(int index) { return _children[index]; }

    public void SetParent(Transform p) { SetParent(p, true); }

    /// <summary>With worldPositionStays the world position, rotation and scale are kept, else the
    /// local ones.</summary>
    public void SetParent(Transform p, bool worldPositionStays) {
      if (p == _parent) { return; }
      for (Transform t = p; t != null; t = t._parent) {
        if (t == this) { return; }
      }
      Vector3 pos = position, scale = lossyScale;
      Quaternion rot = rotation;
      if (_parent != null) { _parent._children.Remove(this); }
      _parent = p;
      if (p != null) { p._children.Add(this); }
      if (worldPositionStays) {
        position = pos;
        rotation = rot;
        _localScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
      }
      Runtime.RefreshTree(_gameObject);
    }
  }
}
