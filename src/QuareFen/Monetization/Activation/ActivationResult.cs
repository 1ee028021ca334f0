/*
 * Immutable outcome of a key activation, built only through the static factories because the
 * constructor is private. Activated fills Success; Refused and RefusedByAnotherAccount set Error
 * and an optional ErrorCode; PreviousOneOff records the earlier one-off edition. Type tells which
 * of these members carry meaning; the others stay null.
 */
namespace QuareFen.Monetization.Activation;

public sealed class ActivationResult
{
  private ActivationResult(ActivationResultType type)
  {
    this.Type = type;
  }

  public ActivationResultType Type { get; private init; }
  public ActivationError? Error { get; private init; }
  public string? ConsumedByAccount { get; private init; }
  public string? ErrorCode { get; private init; }
  public ActivationSuccess? Success { get; private init; }
  public string? PreviousOneOffEdition { get; private init; }

  public static ActivationResult Activated(ActivationSuccess success)
  {
    ArgumentNullException.ThrowIfNull(success);
    return new ActivationResult(ActivationResultType.Success)
    {
      Success = success
    };
  }

  public static ActivationResult Refused(ActivationError error, string? errorCode = null)
  {
    return new ActivationResult(ActivationResultType.Error)
    {
      Error = error,
      ErrorCode = errorCode
    };
  }

  public static ActivationResult RefusedByAnotherAccount(string consumedByAccount, string? errorCode = null)
  {
    // Throws for a null, empty or whitespace account, so a refusal by another account always names
    // that account.
    ArgumentException.ThrowIfNullOrWhiteSpace(consumedByAccount);
    return new ActivationResult(ActivationResultType.Error)
    {
      Error = ActivationError.KeyConsumedByAnotherAccount,
      ConsumedByAccount = consumedByAccount,
      ErrorCode = errorCode
    };
  }

  /// <summary>
  /// The edition is stored without any argument check, so it may be null or empty.
  /// </summary>
  public static ActivationResult PreviousOneOff(string previousOneOffEdition)
  {
    return new ActivationResult(ActivationResultType.InvalidOneOff)
    {
      PreviousOneOffEdition = previousOneOffEdition
    };
  }
}
