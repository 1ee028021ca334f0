/*
 * Checks that ToBillingPeriod matches names without regard to case and maps unknown or null text
 * to Unknown. It also checks that IsSubscription is true for every period except one-off,
 * including unknown and null.
 */
using QuareFen.Constants.Monetization;
using QuareFen.Core;
using Xunit;

namespace Monetization.Tests;

public class BillingPeriodHelperTests
{
  [Theory]
  [InlineData("MONTHLY", BillingPeriodUnit.Monthly, true)]
  [InlineData("Yearly", BillingPeriodUnit.Yearly, true)]
  [InlineData("oneOff", BillingPeriodUnit.OneOff, false)]
  [InlineData("weekly", BillingPeriodUnit.Weekly, true)]
  [InlineData("daily", BillingPeriodUnit.Unknown, true)]
  [InlineData(null, BillingPeriodUnit.Unknown, true)]
  public void ToBillingPeriod_IgnoresCase_AndAllButOneOffAreSubscriptions(string billingPeriod, BillingPeriodUnit unit, bool isSubscription)
  {
    Assert.Equal(unit, BillingPeriodHelper.ToBillingPeriod(billingPeriod));
    Assert.Equal(isSubscription, BillingPeriodHelper.IsSubscription(billingPeriod));
  }
}
