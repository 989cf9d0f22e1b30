// Stand-in for the game engine: CanvasGroup, the alpha and input switches of a UI panel (data only).
namespace UnityEngine {

  public class CanvasGroup : Behaviour {

    public float alpha = 1f;
  }
}
