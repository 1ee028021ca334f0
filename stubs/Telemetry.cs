// Stand-in for the telemetry service, which can't be had here: every call is written as a log
// line through Log.WriteRelease instead of being sent anywhere.
using QuareFen.Logging;

namespace QuareFen.Telemetry;

public enum SeverityLevel
{
  Information,
  Warning,
  Error,
}

public interface ITelemetry
{
  void SendMessage(string message);
  void SendMessage(string message, SeverityLevel severityLevel, bool exceptionData);
  void SendException(Exception exception, bool exceptionData);
  void SendEvent(string name, IDictionary<string, object> extras, IDictionary<string, string> tags, SeverityLevel severityLevel, bool exceptionData);
}

public sealed class MsTelemetry : ITelemetry
{
  private const string Tag = "Telemetry";

  public static MsTelemetry Instance { get; } = new();

  public void SendMessage(string message) => SendMessage(message, SeverityLevel.Information, false);

  public void SendMessage(string message, SeverityLevel severityLevel, bool exceptionData)
  {
    Log.WriteRelease(Tag, $"{severityLevel}: {message}");
  }

  public void SendException(Exception exception, bool exceptionData)
  {
    Log.WriteRelease(Tag, $"{SeverityLevel.Error}: {exception}");
  }

  public void SendEvent(string name) => SendEvent(name, null, null, SeverityLevel.Information, false);

  public void SendEvent(string name, IDictionary<string, object> extras, IDictionary<string, string> tags, SeverityLevel severityLevel, bool exceptionData)
  {
    var details = (tags ?? new Dictionary<string, string>()).Select(tag => $"{tag.Key}={tag.Value}")
      .Concat((extras ?? new Dictionary<string, object>()).Select(extra => $"{extra.Key}={extra.Value}"));
    Log.WriteRelease(Tag, $"{severityLevel}: {name} {string.Join(", ", details)}");
  }
}
