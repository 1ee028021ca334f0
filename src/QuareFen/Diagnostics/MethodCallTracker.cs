using System.Runtime.CompilerServices;
using QuareFen.Telemetry;

namespace QuareFen.Diagnostics;

/// <summary>
/// Counts the calls of each calling method and reports to telemetry, once per burst, a method that
/// is called more than MaxCalls times within Window.
/// </summary>
public class MethodCallTracker
{
  private const int MaxCalls = 10;
  private static readonly TimeSpan Window = TimeSpan.FromMinutes(1);

  private readonly ITelemetry telemetry;
  private readonly Dictionary<string, Queue<DateTime>> callTimes = new();

  public MethodCallTracker(ITelemetry telemetry)
  {
    this.telemetry = telemetry;
  }

  public void SendTelemetryIfOverused([CallerMemberName] string methodName = "")
  {
    var now = DateTime.UtcNow;
    int count;

    lock (callTimes)
    {
      if (!callTimes.TryGetValue(methodName, out var calls))
      {
        calls = new Queue<DateTime>();
        callTimes[methodName] = calls;
      }

      // Calls older than the window no longer count.
      while (calls.Count > 0 && now - calls.Peek() > Window)
      {
        calls.Dequeue();
      }

      calls.Enqueue(now);
      count = calls.Count;
    }

    // Reported only when the limit is first passed, not on every further call.
    if (count == MaxCalls + 1)
    {
      telemetry.SendMessage($"{methodName} was called more than {MaxCalls} times within {Window.TotalSeconds} seconds.", SeverityLevel.Warning, false);
    }
  }
}
