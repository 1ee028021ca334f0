/*
 * Implements ITelemetry by appending to lists: messages, severity-prefixed messages and exception
 * type names go to Messages, and each event's tag dictionary goes to EventTags, for tests to
 * inspect.
 */
using QuareFen.Telemetry;

namespace Monetization.Tests;

/// <summary>
/// The caller's telemetry: keeps every message and event tag set it is sent.
/// </summary>
public sealed class RecordingTelemetry : ITelemetry
{
  public List<string> Messages { get; } = [];
  public List<IDictionary<string, string>> EventTags { get; } = [];

  public void SendMessage(string message) => Messages.Add(message);
  /// <summary>
  /// A MethodCallTracker warning lands here as "Warning: &lt;text&gt;".
  /// </summary>
  public void SendMessage(string message, SeverityLevel severityLevel, bool exceptionData) => Messages.Add($"{severityLevel}: {message}");
  public void SendException(Exception exception, bool exceptionData) => Messages.Add(exception.GetType().Name);
  public void SendEvent(string name, IDictionary<string, object> extras, IDictionary<string, string> tags, SeverityLevel severityLevel, bool exceptionData) => EventTags.Add(tags);
}
