// Stand-in for the game engine: Quaternion, a rotation (identity, Euler angles in the engine's
// Z-then-X-then-Y order, composition, rotating a vector, inverse).
using System;

namespace UnityEngine {

  public struct Quaternion {

    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public static Quaternion Euler(float x, float y, float z) {
      Quaternion qx = Axis(x, 1f, 0f, 0f), qy = Axis(y, 0f, 1f, 0f), qz = Axis(z, 0f, 0f, 1f);
      return qy * qx * qz;
    }

    public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

    static Quaternion Axis(float degrees, float ax, float ay, float az) {
      double half = degrees * Mathf.Deg2Rad / 2.0;
      float s = (float)Math.Sin(half);
      return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
    }

    /// <summary>The Euler angles (degrees, each in [0, 360)) that Euler turns back into this
    /// rotation.</summary>
    public Vector3 eulerAngles {
      get {
        double m12 = 2.0 * (y * z - w * x);
        double m02 = 2.0 * (x * z + w * y), m22 = 1.0 - 2.0 * (x * x + y * y);
        double m10 = 2.0 * (x * y + w * z), m11 = 1.0 - 2.0 * (x * x + z * z);
        double ex = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -m12)));
        double ey = Math.Atan2(m02, m22), ez = Math.Atan2(m10, m11);
        return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
      }
      set { this = Euler(value); }
    }

    static float Degrees(double radians) {
      float d = (float)(radians * Mathf.Rad2Deg) % 360f;
      return d < 0f ? d + 360f : d;
    }

    public static Quaternion Inverse(Quaternion q) {
      float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
      if (n <= 0f) { return identity; }
      return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      // v + w t + q x t, with t = 2 (q x v).
      float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
      return new Vector3(
        v.x + q.w * tx + (q.y * tz - q.z * ty),
        v.y + q.w * ty + (q.z * tx - q.x * tz),
        v.z + q.w * tz + (q.x * ty - q.y * tx));
    }

    public static bool operator ==(Quaternion a, Quaternion b) {
      return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
    }

    public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

    public override bool Equals(object other) { return other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
  }
}
