/*
 * Checks that each ActivationResult factory sets its Type and only its own payload fields, leaving
 * the rest null. It also checks that the factories refuse a null success and a blank account. Each
 * assertion compares a six-field tuple, so one Assert.Equal covers every property at once.
 */
using QuareFen.Monetization.Activation;
using Xunit;

namespace Monetization.Tests;

public class ActivationResultTests
{
  [Fact]
  public void Factories_SetOnlyTheirOwnFields()
  {
    var success = new ActivationSuccess("premium", 10, new Dictionary<string, string>());
    var activated = ActivationResult.Activated(success);
    Assert.Equal((ActivationResultType.Success, success, null, null, null, null),
      (activated.Type, activated.Success, activated.Error, activated.ErrorCode, activated.ConsumedByAccount, activated.PreviousOneOffEdition));

    // Refused carries both the error kind and its code text, and nothing else.
    var refused = ActivationResult.Refused(ActivationError.NoConnection, "E1");
    Assert.Equal((ActivationResultType.Error, null, ActivationError.NoConnection, "E1", null, null),
      (refused.Type, refused.Success, refused.Error, refused.ErrorCode, refused.ConsumedByAccount, refused.PreviousOneOffEdition));

    var byAccount = ActivationResult.RefusedByAnotherAccount("a@b.c");
    Assert.Equal((ActivationResultType.Error, null, ActivationError.KeyConsumedByAnotherAccount, null, "a@b.c", null),
      (byAccount.Type, byAccount.Success, byAccount.Error, byAccount.ErrorCode, byAccount.ConsumedByAccount, byAccount.PreviousOneOffEdition));

    // A previous one-off edition gives the InvalidOneOff type, not Error, with no error value set.
    var previous = ActivationResult.PreviousOneOff("APP-2019");
    Assert.Equal((ActivationResultType.InvalidOneOff, null, null, null, null, "APP-2019"),
      (previous.Type, previous.Success, previous.Error, previous.ErrorCode, previous.ConsumedByAccount, previous.PreviousOneOffEdition));
  }

  [Fact]
  public void Factories_RefuseMissingArguments()
  {
    // A whitespace-only account is refused as well as an empty one. ThrowsAny also accepts
    // subclasses such as ArgumentNullException.
    Assert.ThrowsAny<ArgumentException>(() => ActivationResult.RefusedByAnotherAccount(" "));
    Assert.Throws<ArgumentNullException>(() => ActivationResult.Activated(null));
  }
}
