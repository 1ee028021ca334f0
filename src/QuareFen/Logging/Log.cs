using System.Diagnostics;

namespace QuareFen.Logging;

/// <summary>
/// Writes log lines that are kept in release builds.
/// </summary>
public static class Log
{
  public static void WriteRelease(string tag, string message)
  {
    Trace.WriteLine($"[{tag}] {message}");
  }
}
