// Stand-in for the game engine: SceneManager and Scene; a load happens at the end of the frame and
// runs the scene builder the host registered for that name.
namespace UnityEngine.SceneManagement {

  public static class SceneManager {

    /// <summary>At the end of the current frame, destroys every object not kept by
    /// DontDestroyOnLoad, then builds the named scene.</summary>
    public static void LoadScene(string sceneName) { Runtime.RequestScene(sceneName); }

    public static Scene GetActiveScene() { return new Scene(Runtime.SceneName); }
  }

  public struct Scene {
    readonly string _name;
    internal Scene(string name) { _name = name; }
    public string name { get { return _name ?? ""; } }
  }
}
