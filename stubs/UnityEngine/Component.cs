// Stand-in for the game engine: Component (what is attached to a GameObject) and Behaviour (a
// component that can be enabled and disabled).
using System;

namespace UnityEngine {

  public class Component : Object {

    internal GameObject _gameObject;

    public GameObject gameObject { get { return _gameObject; } }
    public Transform transform { get { return _gameObject == null ? null : _gameObject._transform; } }

    public override string name {
      get { return _gameObject == null ? base.name : _gameObject.name; }
      set { if (_gameObject == null) { base.name = value; } else { _gameObject.name = value; } }
    }

    /// <summary>Called right after the component is attached to its GameObject (AddComponent, and
    /// for clones once their fields are copied); stand-in components override it to register
    /// themselves.</summary>
    internal virtual void OnAttached() { }

    public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
    public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
    public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
  }

  public class Behaviour : Component {

    internal bool _enabled = true;

    public bool enabled {
      get { return _enabled; }
      set {
        if (_enabled == value) { return; }
        _enabled = value;
        if (this is MonoBehaviour b) { Runtime.Refresh(b); }
      }
    }

    public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
  }
}
