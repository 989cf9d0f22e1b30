// Stand-in for the game engine: ScriptableObject, a data asset that lives outside any GameObject.
using System;

namespace UnityEngine {

  public class ScriptableObject : Object {

    public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
  }
}
