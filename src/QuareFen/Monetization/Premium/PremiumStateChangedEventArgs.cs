/*
 * Event data holding the before and after premium snapshots, both required to be non-null, plus
 * the updateSettings flag passed through from the update call.
 */
namespace QuareFen.Monetization.Premium;

public sealed class PremiumStateChangedEventArgs(PremiumSnapshot oldState, PremiumSnapshot newState, bool updateSettings)
  : EventArgs
{
  public PremiumSnapshot OldState { get; } = oldState ?? throw new ArgumentNullException(nameof(oldState));
  public PremiumSnapshot NewState { get; } = newState ?? throw new ArgumentNullException(nameof(newState));
  public bool UpdateSettings { get; } = updateSettings;
}
