/*
 * Checks that CartRedirectParams.Of turns billing periods into ISO 8601 durations ("P1M", "P1Y",
 * "P1W") and passes "oneoff" and empty text through unchanged. It checks that trial days become
 * "P{n}D" and that the other cart fields are copied from the plan and currency.
 */
using MiraLor.BrivoVia.Upgrade;
using MiraLor.WebServices;
using Xunit;

namespace Monetization.Tests;

public class CartRedirectParamsTests
{
  [Theory]
  [InlineData("Monthly", 7, "P1M", "P7D")]
  [InlineData("yearly", 0, "P1Y", "P0D")]
  [InlineData("oneoff", 0, "oneoff", "P0D")]
  [InlineData("weekly", 1, "P1W", "P1D")]
  [InlineData("", 0, "", "P0D")]
  public void Of_NormalizesPeriodsToIso8601(string billingPeriod, int trialDays, string expectedBilling, string expectedTrial)
  {
    var plan = new Plan
    {
      BillingPeriod = billingPeriod,
      TrialPeriod = trialDays,
      Price = new Price { Sell = 29.99m },
      AdditionalInfo = new AdditionalInfo { PurchaseProduct = "premium", StorageInBytes = 50, DevicesMobile = 2 },
    };

    var cart = CartRedirectParams.Of(plan, new Currency { Code = "EUR" });

    Assert.Equal((expectedBilling, expectedTrial), (cart.BillingPeriod, cart.TrialPeriod));
    // A Quantity of 1 is the default. Two mobile devices give SupportMobileDevices true, and Price
    // is compared as the double 29.99, taken from the decimal Sell.
    Assert.Equal(("premium", 50L, true, "EUR", 29.99, 1), (cart.PurchaseProduct, cart.StorageSize, cart.SupportMobileDevices, cart.Currency, cart.Price, cart.Quantity));
  }

  [Fact]
  public void Of_WithoutAdditionalInfo_HasNoProductStorageOrMobileSupport()
  {
    // The third argument sets Quantity to 3. Without AdditionalInfo there is no product, the
    // storage is 0 and mobile support is false.
    var cart = CartRedirectParams.Of(new Plan { BillingPeriod = "yearly" }, new Currency(), 3);

    Assert.Equal((null, 0L, false, 3), (cart.PurchaseProduct, cart.StorageSize, cart.SupportMobileDevices, cart.Quantity));
  }
}
