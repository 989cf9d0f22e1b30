// Stand-in for the game engine: Mathf, float maths helpers.
using System;

namespace UnityEngine {

  /// <summary>
  /// Float helpers for absolute value, min, max, clamping, clamped interpolation and an approximate
  /// equality check that scales its tolerance with the larger operand.
  /// </summary>
  public static class Mathf {

    public const float Infinity = float.PositiveInfinity;

    public static float Abs(float f) { return Math.Abs(f); }
    public static float Min(float a, float b) { return a < b ? a : b; }
    public static int Min(int a, int b) { return a < b ? a : b; }
    public static float Max(float a, float b) { return a > b ? a : b; }

    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

    /// <summary>a + (b - a) * t, with t clamped to [0, 1].</summary>
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

    public static bool Approximately(float a, float b) {
      return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.17549435E-38f * 8f);
    }
  }
}
