/*
 * Checks which discount code DiscountCodeProvider returns: the test class itself supplies the
 * plans configuration with code SPRING, and a TestCheckoutCaller reports the partner for each
 * case.
 */
using MiraLor.BrivoVia.Upgrade;
using MiraLor.Partners;
using MiraLor.TagManager.Providers.MonetizationPlans;
using Xunit;

namespace Monetization.Tests;

public class DiscountCodeProviderTests : IMultiplePlansConfigProvider
{
  public MultiplePlansConfig GetMultiplePlansConfig() => new() { DiscountCode = "SPRING" };

  [Theory]
  [InlineData(null, "SPRING")]
  [InlineData("Acme", "SPRING")]
  [InlineData("BRIVERIA", "briveria")]
  public void GetDiscountCode_TakesTheConfiguredCode_UnlessThePartnerIsBriveria(string partner, string expected)
  {
    // A null partner makes TryProvide return false, so the first case covers having no partner at
    // all.
    var caller = new TestCheckoutCaller("http://127.0.0.1/") { Partner = partner };

    Assert.Equal(expected, new DiscountCodeProvider(new PartnerDiscount(caller), this).GetDiscountCode());
  }
}
