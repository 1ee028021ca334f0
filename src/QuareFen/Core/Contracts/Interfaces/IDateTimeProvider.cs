namespace QuareFen.Core.Contracts.Interfaces;

/// <summary>
/// Supplies the current time, so time-dependent rules such as winback can be driven by the caller.
/// </summary>
public interface IDateTimeProvider
{
  DateTime UtcNow { get; }
}
