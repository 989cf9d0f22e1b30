// Stand-in for the game engine: Animator and AnimatorStateInfo (data only: the controller, the state
// last played and its speed; playing a state enters the controller's StateMachineBehaviours for it).
using System;

namespace UnityEngine {

  public class Animator : Behaviour {

    [SerializeField] RuntimeAnimatorController _controller;
    [NonSerialized] string _state;
    [NonSerialized] float _speed = 1f;

    /// <summary>Setting another controller forgets the state played.</summary>
    public RuntimeAnimatorController runtimeAnimatorController {
      get { return _controller; }
      set {
        if (!ReferenceEquals(_controller, value)) { _state = null; }
        _controller = value;
      }
    }

    public float speed { get { return _speed; } set { _speed = value; } }

    /// <summary>Plays the state: records it and, on an active and enabled animator, calls
    /// OnStateEnter on each StateMachineBehaviour the controller holds for it. Without a
    /// normalizedTime, playing the state already playing does nothing, as in the engine.</summary>
    public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
      if (float.IsNegativeInfinity(normalizedTime) && _state == stateName) { return; }
      _state = stateName;
      if (!isActiveAndEnabled || _controller == null) { return; }
      AnimatorStateInfo info = new AnimatorStateInfo(stateName);
      foreach (StateMachineBehaviour behaviour in _controller.BehavioursOf(stateName)) {
        behaviour.OnStateEnter(this, info, 0);
      }
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state); }
  }

  public struct AnimatorStateInfo {

    readonly string _name;

    internal AnimatorStateInfo(string name) { _name = name; }

    public bool IsName(string name) { return _name != null && _name == name; }
  }
}
