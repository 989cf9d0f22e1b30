// Stand-in for the game engine: LayerMask and the project's fixed list of named layers.
namespace UnityEngine {

  public struct LayerMask {

    static readonly string[] Names = new string[32];

    static LayerMask() {
      Names[0] = "Default";
      Names[1] = "TransparentFX";
      Names[2] = "Ignore Raycast";
      Names[4] = "Water";
      Names[5] = "UI";
      Names[8] = "Platform";
      Names[9] = "Player";
      Names[10] = "Enemy";
      Names[11] = "Boss";
      Names[12] = "Projectile";
      Names[13] = "Coin";
    }

    int _mask;

    /// <summary>One bit per layer.</summary>
    public int value { get { return _mask; } set { _mask = value; } }

    public static implicit operator int(LayerMask mask) { return mask._mask; }
    public static implicit operator LayerMask(int intVal) { LayerMask m = default; m._mask = intVal; return m; }

    /// <summary>The layer number of that name, -1 if there is none.</summary>
    public static int NameToLayer(string layerName) {
      for (int i = 0; i < Names.Length; i++) {
        if (Names[i] != null && Names[i] == layerName) { return i; }
      }
      return -1;
    }

    /// <summary>The mask with a bit for each named layer (unknown names are skipped).</summary>
    public static int GetMask(params string[] layerNames) {
      int mask = 0;
      foreach (string n in layerNames) {
        int layer = NameToLayer(n);
        if (layer != -1) { mask |= 1 << layer; }
      }
      return mask;
    }
  }
}
