// Stand-in for the game engine: Handheld, the device's full-screen video player; here it logs the
// movie's path and returns as if the movie had played.
namespace UnityEngine {

  public static class Handheld {
    public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
      Debug.Log("movie: " + path);
      return true;
    }
  }

  public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
}
