using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on a fresh data folder and a fixed seed.</summary>
public static class TestGame {

  public static void Start(string name, int seed = 1) {
    string dataPath = Path.Combine(Path.GetTempPath(), "runner-tests", name);
    if (Directory.Exists(dataPath)) {
      Directory.Delete(dataPath, true);
    }
    Engine.DataPath = dataPath;
    Engine.Seed = seed;
    HostApp.Boot();
  }

  /// <summary>Boots again on the same data folder, as a second run of the program.</summary>
  public static void Restart() {
    HostApp.Boot();
  }

  public static string Run(params string[] commands) {
    string output = "";
    foreach (string command in commands) {
      output += HostApp.Execute(command);
    }
    return output;
  }
}
