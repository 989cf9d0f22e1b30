// Stand-in for the game engine: Graphics.Blit and RenderTexture (no pixels are drawn).
namespace UnityEngine {

  public static class Graphics {

    /// <summary>Copies source through the material into dest: nothing to do without pixels.</summary>
    public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
  }

  public class RenderTexture : Object {

    /// <summary>A render target of that size in pixels (host constructor).</summary>
    public RenderTexture(int width, int height) {
      this.width = width;
      this.height = height;
    }

    public int width { get; }
    public int height { get; }
  }
}
