namespace QuareFen.Core.Contracts.Interfaces;

/// <summary>
/// Writes informational messages to the application's log.
/// </summary>
public interface ILogger
{
  void LogInfo(string message);
}
