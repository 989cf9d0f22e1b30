// Stand-in for the game engine: GameObject (components, active state, layer, the lookups).
using System;
using System.Collections.Generic;

namespace UnityEngine {

  public sealed class GameObject : Object {

    internal readonly List<Component> _components = new List<Component>();
    internal Transform _transform;
    internal bool _activeSelf = true;
    internal bool _isAsset;
    internal bool _dontDestroy;

    /// <summary>
    /// Any int is kept as the layer in this stub, unlike Unity, which refuses a value outside 0 to
    /// 31 and logs an error.
    /// </summary>
    public int layer;
    /// <summary>
    /// Any string can be set as the tag in this stub, unlike Unity, which throws when the tag is
    /// not defined in the project.
    /// </summary>
    public string tag = "Untagged";

    public GameObject(string name) {
      this.name = name;
      _isAsset = Runtime.Mode == Runtime.BuildMode.Asset;
      _transform = new Transform();
      Attach(_transform);
      if (!_isAsset) { Runtime.AllObjects.Add(this); }
    }

    public Transform transform { get { return _transform; } }
    public GameObject gameObject { get { return this; } }

    public bool activeSelf { get { return _activeSelf; } }

    /// <summary>Active itself and all its parents; false for assets and destroyed objects.</summary>
    public bool activeInHierarchy { get { return !_destroyed && !_isAsset && ActiveChain; } }

    internal bool ActiveChain {
      get {
        for (Transform t = _transform; t != null; t = t._parent) {
          if (!t._gameObject._activeSelf) { return false; }
        }
        return true;
      }
    }

    public void SetActive(bool value) {
      if (_activeSelf == value) { return; }
      _activeSelf = value;
      Runtime.RefreshTree(this);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type type) {
      if (type == typeof(Transform)) { return _transform; }
      if (type == typeof(RectTransform)) { return MakeRectTransform(); }
      foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
        foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
          if (need != null && GetComponent(need) == null) { AddComponent(need); }
        }
      }
      Component c = (Component)Activator.CreateInstance(type, true);
      Attach(c);
      c.OnAttached();
      if (c is MonoBehaviour b) { Runtime.Refresh(b); }
      return c;
    }

    internal void Attach(Component c) {
      c._gameObject = this;
      _components.Add(c);
      if (c is MonoBehaviour b && !_isAsset) { Runtime.Behaviours.Add(b); }
    }

    internal RectTransform MakeRectTransform() {
      if (_transform is RectTransform rt) { return rt; }
      Transform old = _transform;
      rt = new RectTransform();
      rt._gameObject = this;
      rt._localPosition = old._localPosition;
      rt._localRotation = old._localRotation;
      rt._localScale = old._localScale;
      rt._parent = old._parent;
      if (old._parent != null) { old._parent._children[old._parent._children.IndexOf(old)] = rt; }
      rt._children.AddRange(old._children);
      foreach (Transform child in rt._children) { child._parent = rt; }
      _components[_components.IndexOf(old)] = rt;
      _transform = rt;
      old._destroyed = true;
      return rt;
    }

    public T GetComponent<T>() {
      foreach (Component c in _components) {
        if (c is T t && !c._destroyed) { return t; }
      }
      return default;
    }

    public Component GetComponent(Type type) {
      foreach (Component c in _components) {
        if (type.IsInstanceOfType(c) && !c._destroyed) { return c; }
      }
      return null;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false) {
      T[] all = GetComponentsInChildren<T>(includeInactive);
      return all.Length > 0 ? all[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
      List<T> found = new List<T>();
      Collect(this, includeInactive, found);
      return found.ToArray();
    }

    static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
      if (!includeInactive && !go.ActiveChain) { return; }
      foreach (Component c in go._components) {
        if (c is T t && !c._destroyed) { found.Add(t); }
      }
      foreach (Transform child in go._transform._children) { Collect(child._gameObject, includeInactive, found); }
    }
  }
}
