// Stand-in for the game engine: the legacy Animation component and AnimationClip (data only: which
// clip was played last).
using System;

namespace UnityEngine {

  public class Animation : Behaviour {

    public AnimationClip clip;

    [NonSerialized] string _played;

    /// <summary>Plays the default clip; false when there is none.</summary>
    public bool Play() {
      if (clip == null) { return false; }
      _played = clip.name;
      return true;
    }

    /// <summary>Plays the clip of that name.</summary>
    public bool Play(string animation) {
      _played = animation;
      return true;
    }

    public bool IsPlaying(string name) { return _played != null && _played == name; }
  }

  public class AnimationClip : Object {

    /// <summary>A clip of that name (host constructor).</summary>
    public AnimationClip(string name) { this.name = name; }
  }
}
