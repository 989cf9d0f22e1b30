// Stand-in for the game engine: SceneManager; a load happens at the end of the frame and
// runs the scene builder the host registered for that name.
namespace UnityEngine.SceneManagement {

  public static class SceneManager {

    /// <summary>At the end of the current frame, destroys every object not kept by
    /// DontDestroyOnLoad, then builds the named scene.</summary>
    public static void LoadScene(string sceneName) { Runtime.RequestScene(sceneName); }
  }
}
