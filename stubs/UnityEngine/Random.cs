// Stand-in for the game engine: Random, on System.Random seeded from Engine.Seed, so a run is
// repeatable.
namespace UnityEngine {

  public static class Random {

    static System.Random _rng = new System.Random(1);

    internal static void Reseed(int seed) { _rng = new System.Random(seed); }

    /// <summary>An int from min (included) to max (excluded); min when max is not above it.</summary>
    public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }

    /// <summary>A float from min to max, both included.</summary>
    public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }

    /// <summary>A float from 0 to 1.</summary>
    public static float value { get { return (float)_rng.NextDouble(); } }
  }
}
