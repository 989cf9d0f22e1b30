// Stand-in for the game engine: Debug, the log (messages to standard output, errors and exceptions
// to standard error).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine {

  public static class Debug {

    static readonly Regex RichText = new Regex("</?(color|b|i|size)(=[^>]*)?>");

    static string Plain(object message) { return RichText.Replace(message == null ? "Null" : message.ToString(), ""); }

    public static void Log(object message) { Console.Out.WriteLine(Plain(message)); }
    public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Plain(message)); }
    public static void LogError(object message) { Console.Error.WriteLine("Error: " + Plain(message)); }
    public static void LogException(Exception exception) { Console.Error.WriteLine(exception.ToString()); }
  }
}
