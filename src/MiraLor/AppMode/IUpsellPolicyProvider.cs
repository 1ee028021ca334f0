using MiraLor.TagManager.Providers;

namespace MiraLor.AppMode;

/// <summary>
/// Provider for upsell policies.
/// Allows runtime selection of policies without hardcoding.
/// </summary>
public interface IUpsellPolicyProvider : IChangeable
{
  /// <summary>
  /// Gets the current upsell policy based on configuration.
  /// </summary>
  /// <returns>The active upsell policy.</returns>
  IUpsellPolicy GetPolicy();
}
