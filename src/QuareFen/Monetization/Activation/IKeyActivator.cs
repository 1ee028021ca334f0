/*
 * Activates a key asynchronously, recording what triggered it, and can be cancelled.
 */
namespace QuareFen.Monetization.Activation;

public interface IKeyActivator
{
  Task<ActivationResult> ActivateWithKeyAsync(string activationKey, string triggeredBy, CancellationToken cancellationToken);
}
