// Stand-in for the game engine: MonoBehaviour, the base of the game's scripts (messages by name,
// coroutines and Invoke on game time).
using System.Collections;

namespace UnityEngine {

  public class MonoBehaviour : Behaviour {

    internal bool _awoken, _enableSent, _started;

    public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }

    public Coroutine StartCoroutine(string methodName) {
      object result = Messages.Invoke(this, methodName, new object[0], false);
      return result is IEnumerator routine ? Scheduler.Start(this, routine) : null;
    }

    /// <summary>Calls the method of that name after time seconds of game time.</summary>
    public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, 0f); }

    /// <summary>Calls the method after time seconds, then every repeatRate seconds; a repeatRate of 0
    /// or less calls it once.</summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate) {
      Scheduler.AddInvoke(this, methodName, time, repeatRate);
    }

    public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
  }
}
