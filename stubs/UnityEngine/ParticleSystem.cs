// Stand-in for the game engine: ParticleSystem and its ParticleSystemRenderer (data only: playing or
// not).
using System;

namespace UnityEngine {

  public class ParticleSystem : Component {

    [NonSerialized] bool _playing;

    public void Play() { _playing = true; }
    public void Stop() { _playing = false; }

    public bool isPlaying { get { return _playing && gameObject.activeInHierarchy; } }
  }

  /// <summary>The renderer a particle system's object carries (the game sets its sorting layer).</summary>
  public class ParticleSystemRenderer : Renderer { }
}
