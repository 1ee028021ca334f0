namespace QuareFen.Core.Contracts.Interfaces;

/// <summary>
/// Runs an action on the UI thread.
/// </summary>
public interface IDispatcher
{
  Task InvokeAsync(Action action);
}
