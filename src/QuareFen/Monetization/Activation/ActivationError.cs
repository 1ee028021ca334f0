/*
 * Reasons a key activation can be refused, including having no connection.
 */
namespace QuareFen.Monetization.Activation;

public enum ActivationError
{
  Failed,
  KeyNotFound,
  KeyConsumedByAnotherAccount,
  KeyConsumedOnAnotherDevice,
  KeyAlreadyConsumed,
  NoConnection,
}
