// Stand-in for the game engine: RuntimeAnimatorController (named states, each with its
// StateMachineBehaviours) and StateMachineBehaviour.
using System.Collections.Generic;

namespace UnityEngine {

  public class RuntimeAnimatorController : Object {

    readonly Dictionary<string, StateMachineBehaviour[]> _states = new Dictionary<string, StateMachineBehaviour[]>();

    /// <summary>A controller without states (host constructor).</summary>
    public RuntimeAnimatorController(string name) { this.name = name; }

    /// <summary>Adds (or replaces) a state and the behaviours entered with it (host call).</summary>
    public void AddState(string state, params StateMachineBehaviour[] behaviours) { _states[state] = behaviours; }

    internal StateMachineBehaviour[] BehavioursOf(string state) {
      return state != null && _states.TryGetValue(state, out StateMachineBehaviour[] b) ? b : new StateMachineBehaviour[0];
    }
  }

  public class StateMachineBehaviour : ScriptableObject {

    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
  }
}
