/*
 * Details of a successful activation: plan name, storage size and feature map; a null plan name or
 * feature map throws ArgumentNullException during construction.
 */
namespace QuareFen.Monetization.Activation;

public sealed class ActivationSuccess(string planName, long storageSize, IReadOnlyDictionary<string, string> features)
{
  public string PlanName { get; } = planName ?? throw new ArgumentNullException(nameof(planName));
  public long StorageSize { get; } = storageSize;
  public IReadOnlyDictionary<string, string> Features { get; } = features ?? throw new ArgumentNullException(nameof(features));
}
