/*
 * Kinds of activation outcome: success, error, or an invalid one-off.
 */
namespace QuareFen.Monetization.Activation;

public enum ActivationResultType
{
  Success,
  Error,
  InvalidOneOff,
}
