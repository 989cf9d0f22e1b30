// Stand-in for the game engine: the legacy Animation component and AnimationClip (data only: nothing
// plays).

namespace UnityEngine {

  public class Animation : Behaviour {

    public AnimationClip clip;

    /// <summary>Plays the default clip; false when there is none.</summary>
    public bool Play() {
      return clip != null;
    }

    /// <summary>Plays the clip of that name (always found here).</summary>
    public bool Play(string animation) {
      return true;
    }
  }

  public class AnimationClip : Object {

    /// <summary>A clip of that name (host constructor).</summary>
    public AnimationClip(string name) { this.name = name; }
  }
}
