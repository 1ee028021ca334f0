using QuareFen.Monetization.Premium;

namespace MiraLor.AppMode;

/// <summary>
/// Provides extensibility point for upsell logic.
/// Enables app-specific customization of upsell screen behavior.
/// </summary>
public interface IUpsellPolicy
{
  /// <summary>
  /// Determines whether the upsell screen should be shown based on the current premium state.
  /// </summary>
  /// <param name="state">Current premium state.</param>
  /// <returns>True if upsell should be shown, false otherwise.</returns>
  bool CanUpsell(IPremiumState state);
}
