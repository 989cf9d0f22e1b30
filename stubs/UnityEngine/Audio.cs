// Stand-in for the game engine: AudioSource and AudioClip (data only: what plays, for how long, how
// loud).
using System;

namespace UnityEngine {

  public class AudioSource : Behaviour {

    public AudioClip clip;
    public bool loop;
    public float volume = 1f;

    [NonSerialized] bool _playing;
    [NonSerialized] float _startTime;

    public void Play() {
      _playing = clip != null;
      _startTime = Time.time;
    }

    public void Stop() { _playing = false; }

    /// <summary>True from Play until the clip's length of game time has passed (always with loop),
    /// or Stop; never on an inactive or disabled source.</summary>
    public bool isPlaying {
      get {
        if (!_playing || clip == null || !isActiveAndEnabled) { return false; }
        return loop || Time.time < _startTime + clip.length;
      }
    }
  }

  public class AudioClip : Object {

    /// <summary>A clip of that name lasting length seconds (host constructor).</summary>
    public AudioClip(string name, float length) {
      this.name = name;
      this.length = length;
    }

    public float length { get; }
  }
}
