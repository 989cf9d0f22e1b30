// Stand-in for the game engine: Material, a named set of colour properties (data only).
using System.Collections.Generic;

namespace UnityEngine {

  public class Material : Object {

    readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

    /// <summary>An empty material of that name (host constructor).</summary>
    public Material(string name) { this.name = name; }

    public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
  }
}
