/*
 * Covers price text and plan selection on Plan and PlansInfo. NewPlan gives each plan the fixed
 * monthly text "monthly", so an intro-price result can be told apart from the sell price.
 */
using MiraLor.WebServices;
using Xunit;

namespace Monetization.Tests;

public class PlanTests
{
  private static Plan NewPlan(string sellFormatted, decimal sell = 0, int trial = 0) =>
    new() { Price = new Price { SellPriceFormated = sellFormatted, Sell = sell, PricePerMonthWithDiscount = "monthly" }, TrialPeriod = trial };

  [Fact]
  public void DiscountedPrices_PreferTheIntroPrice()
  {
    // Without an intro price, the discounted getters fall back to the sell price text, the fixed
    // monthly text and Sell.
    var plan = NewPlan("$29.99/yr", 29.99m);
    Assert.Equal(("$29.99/yr", "monthly", 29.99m), (plan.GetDiscountedPriceFormated(), plan.GetMontlyDiscountedPriceFormated(), plan.GetDiscountedPrice()));

    plan.Price.IntroPrice = 9.99m;
    plan.Price.IntroPriceFormatted = "$9.99/yr";
    plan.Price.IntroPriceMonthlyFormatted = "$0.83/mo";
    Assert.Equal(("$9.99/yr", "$0.83/mo", 9.99m), (plan.GetDiscountedPriceFormated(), plan.GetMontlyDiscountedPriceFormated(), plan.GetDiscountedPrice()));
  }

  [Fact]
  public void ZeroAndLikeSellPrices_KeepTheSellPriceText()
  {
    // FormatLikeSellPrice keeps the sell text's sign, currency and suffix. The same text "$2,592"
    // is read as a thousands separator when Sell is 2592 but as three decimals when Sell is 2.592,
    // so 1 becomes "$1.000". Zero drops the decimals, and text with no number gives plain
    // two-decimal output.
    Assert.Equal("+0PLN/yr", NewPlan("+1 299,99PLN/yr").GetZeroPriceFormated());
    Assert.Equal("+5,00PLN/yr", NewPlan("+29,99PLN/yr", 29.99m).FormatLikeSellPrice(5));
    Assert.Equal("12.345,50 zł", NewPlan("1.299,99 zł", 1299.99m).FormatLikeSellPrice(12345.5m));
    Assert.Equal("$1,000/yr", NewPlan("$2,592/yr", 2592).FormatLikeSellPrice(1000));
    Assert.Equal("$1.000/yr", NewPlan("$2.592/yr", 2.592m).FormatLikeSellPrice(1));
    Assert.Equal("5.00", NewPlan("free").FormatLikeSellPrice(5));
  }

  [Fact]
  public void GetPlanWithTrialOrFirst_PrefersAPlanWithTrial()
  {
    // Plan "b" is the only one with a trial, so it wins over "a"; when no plan has a trial, the
    // first entry is returned.
    var trial = NewPlan("b", trial: 7);
    var first = NewPlan("a");

    Assert.Same(trial, new PlansInfo { Plans = { ["a"] = first, ["b"] = trial } }.GetPlanWithTrialOrFirst());
    Assert.Same(first, new PlansInfo { Plans = { ["a"] = first, ["c"] = NewPlan("c") } }.GetPlanWithTrialOrFirst());
  }

  [Fact]
  public void ToPdfExtraMultiplePlans_SetsTheAlternativesOnlyAsAPair()
  {
    // The ultimatePersonalAlternative key maps to x, which has no plan, so no alternatives are set
    // even though monthly resolves. Once it points at a real plan, YearlyAlternative is taken from
    // the monthly key.
    var plansInfo = new PlansInfo { Plans = { ["y"] = NewPlan("y"), ["o"] = NewPlan("o"), ["u"] = NewPlan("u"), ["m"] = NewPlan("m") } };
    var inApps = new Dictionary<string, string> { ["yearly"] = "y", ["oneoff"] = "o", ["ultimatePersonal"] = "u", ["monthly"] = "m", ["ultimatePersonalAlternative"] = "x" };

    var pricing = plansInfo.ToPdfExtraMultiplePlans(inApps);
    Assert.Equal(("y", "o", "u"), (pricing.Yearly.Price.SellPriceFormated, pricing.OneOff.Price.SellPriceFormated, pricing.UltimatePersonal.Price.SellPriceFormated));
    Assert.False(pricing.HasAlternativePlans);
    Assert.Null(pricing.YearlyAlternative);

    inApps["ultimatePersonalAlternative"] = "y";
    pricing = plansInfo.ToPdfExtraMultiplePlans(inApps);
    Assert.True(pricing.HasAlternativePlans);
    Assert.Same(plansInfo.Plans["m"], pricing.YearlyAlternative);

    inApps.Remove("oneoff");
    // Without the oneoff key, the lookup throws KeyNotFoundException rather than leaving that slot
    // empty.
    Assert.Throws<KeyNotFoundException>(() => plansInfo.ToPdfExtraMultiplePlans(inApps));
  }
}
