using System;

/// <summary>
/// The start: boots the game (settings RUNNER_DATA, RUNNER_SEED, RUNNER_MOBILE are read by the
/// engine stand-in), runs each argument as a command, then each line of standard input until its
/// end or `quit`, and sends OnApplicationQuit before it ends.
/// </summary>
public static class Program {

  public static int Main(string[] args) {
    HostApp.Boot();
    foreach (string arg in args) {
      if (!Run(arg)) {
        return 0;
      }
    }
    string line;
    while ((line = Console.ReadLine()) != null) {
      if (!Run(line)) {
        return 0;
      }
    }
    HostApp.Execute("quit");
    return 0;
  }

  /// <summary>Runs one command; false once it was quit. A fault in the game is printed, not fatal.</summary>
  static bool Run(string line) {
    try {
      HostApp.Execute(line);
    } catch (Exception e) {
      Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
      Console.Error.WriteLine(e);
    }
    return line.Trim() != "quit";
  }
}
