namespace MiraLor.AppMode;

/// <summary>
/// Tells whether a lapsed user is in the winback period.
/// </summary>
public interface IWinbackStatus
{
  bool IsInWinback { get; }
}
