using System.Text.Json;
using MiraLor.Partners;
using MiraLor.WebServices;
using QuareFen.Constants.AppInfo;
using Stubs;
using Xunit;

namespace Monetization.Tests;

public sealed class CheckoutServiceTests : IDisposable
{
  private const string Yearly = "pdf.premium.yearly";
  private const string OneOff = "pdf.oneoff";

  private readonly PricingServiceStandIn service = new(PricingServiceStandIn.FreePort());
  private readonly RecordingTelemetry telemetry = new();
  private readonly TestCheckoutCaller caller;
  private readonly CheckoutService checkout;

  public CheckoutServiceTests()
  {
    caller = new TestCheckoutCaller(service.BaseAddress);
    checkout = new CheckoutService(caller, new PartnerDiscount(caller), telemetry, caller, new BrivoViaAppInfo("tests"));
  }

  public void Dispose() => service.Dispose();

  [Fact]
  public async Task GetPlansInfo_ReturnsTheServedPlans_AndReportsMissingInApps()
  {
    var plansInfo = await checkout.GetPlansInfo([Yearly, OneOff, "pdf.unknown"]);

    // Keys are sorted because the dictionary's order is not asserted. "pdf.oneoff" sorts before
    // "pdf.premium.yearly".
    Assert.Equal([OneOff, Yearly], plansInfo.Plans.Keys.Order());
    Assert.Equal("USD", plansInfo.Currency.Code);
    Assert.Equal(29.99m, plansInfo.Plans[Yearly].Price.Sell);
    Assert.Equal(7, plansInfo.Plans[Yearly].TrialPeriod);
    Assert.Equal(["Missing price info for In-Apps: pdf.unknown"], telemetry.Messages);

    Assert.Equal("oneoff", (await checkout.GetPlanInfo(OneOff)).BillingPeriod);
    // An in-app the service does not serve throws KeyNotFoundException.
    await Assert.ThrowsAsync<KeyNotFoundException>(() => checkout.GetPlanInfo("pdf.unknown"));
  }

  [Fact]
  public async Task GetPlansInfo_ReportsAnUnappliedPartnerDiscountPerInApp()
  {
    await checkout.GetPlansInfo([Yearly, OneOff], "briveria");
    // Without a partner, the discount code produces no warning.
    Assert.Empty(telemetry.Messages);

    caller.Partner = "Briveria";
    var plansInfo = await checkout.GetPlansInfo([Yearly, OneOff], "briveria");

    Assert.Null(plansInfo.Plans[Yearly].Price.Discount);
    Assert.Equal(
      [$"Warning: Discount code: briveria is not configured for in-app: {OneOff}", $"Warning: Discount code: briveria is not configured for in-app: {Yearly}"],
      telemetry.Messages.Order());
  }

  [Fact]
  public async Task GetPlansInfo_Fails_OnEmptyInApps_HttpErrors_AndUnparseableBodies()
  {
    await Assert.ThrowsAsync<InvalidOperationException>(() => checkout.GetPlansInfo([]));

    caller.PricingPath = "missing";
    await Assert.ThrowsAsync<HttpRequestException>(() => checkout.GetPlansInfo([Yearly]));
    Assert.Empty(telemetry.EventTags);

    caller.PricingPath = "trials";
    // The trials endpoint returns a map of in-app flags with no currency, which fails as PlansInfo
    // and sends a single event tagged json_parse.
    await Assert.ThrowsAsync<JsonException>(() => checkout.GetPlansInfo([Yearly]));
    Assert.Equal("json_parse", Assert.Single(telemetry.EventTags)["failure_reason"]);
  }

  [Fact]
  public async Task IsTrialConsumed_MapsEachInAppForTheDevice()
  {
    // Only yearly on device-1 is marked, so OneOff is false on device-1, and yearly is false on
    // device-2 because the key includes the device.
    service.MarkTrialConsumed("device-1", Yearly);

    Assert.Equal(new Dictionary<string, bool> { [Yearly] = true, [OneOff] = false }, await checkout.IsTrialConsumed("device-1", [Yearly, OneOff]));
    Assert.False((await checkout.IsTrialConsumed("device-2", [Yearly]))[Yearly]);
  }

  [Fact]
  public void PricingJson_ReadsStringNumbers_EmptyAsNull_NullTrialAsZero_AndRequiresFields()
  {
    const string price = """
      "fullFormatted": "$10", "sellFormatted": "$10", "monthlyFormatted": "$1", "monthlyFullFormatted": "$1",
      "discountValue": 20, "discountType": "percent", "monthlyFull": "1", "sell": "9.5", "introPrice": " "
      """;
    // The trailing commas and the null trialPeriod still deserialize, so the context accepts both.
    var json = $$"""{ "plans": { "a": { "price": { {{price}} }, "billingPeriod": "yearly", "trialPeriod": null, }, }, "currency": { "code": "EUR" } }""";

    var plan = JsonSerializer.Deserialize(json, PricingJsonContext.Default.PlansInfo).Plans["a"];

    // "9.5" is read as a number, the numeric discount 20 as the text "20", a whitespace introPrice
    // as null, and a null trial as 0.
    Assert.Equal(9.5m, plan.Price.Sell);
    Assert.Equal("20", plan.Price.Discount);
    Assert.Null(plan.Price.IntroPrice);
    Assert.Equal(0, plan.TrialPeriod);
    // Renaming the currency property leaves a required field missing, which throws JsonException.
    Assert.Throws<JsonException>(() => JsonSerializer.Deserialize(json.Replace("\"currency\"", "\"other\""), PricingJsonContext.Default.PlansInfo));
  }
}
