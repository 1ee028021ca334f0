using System.Diagnostics;
using MiraLor.AppMode;
using MiraLor.BrivoVia.Upgrade;
using MiraLor.LockedFeatures;
using MiraLor.Partners;
using MiraLor.WebServices;
using MonetizationExample;
using QuareFen.BrivoVia.Data;
using QuareFen.Constants.AppInfo;
using QuareFen.Telemetry;
using Stubs;

// Without this listener, the lines written through Trace, such as the missing-price report for
// "pdf.not.sold", would not reach the console.
Trace.Listeners.Add(new ConsoleTraceListener());

// The pricing service is the local stand-in; PRICING_PORT picks its port, else a free one is used.
int port = int.TryParse(Environment.GetEnvironmentVariable("PRICING_PORT"), out int setPort) ? setPort : PricingServiceStandIn.FreePort();
// The using declaration closes the listener when the program ends.
using var pricingService = new PricingServiceStandIn(port);

var checkoutCaller = new CheckoutCaller(pricingService.BaseAddress);
// The one checkoutCaller object fills several of the service's roles: it builds the URLs, names
// the product and provides the partner.
var checkout = new CheckoutService(checkoutCaller, new PartnerDiscount(checkoutCaller), MsTelemetry.Instance, checkoutCaller, new BrivoViaAppInfo("pdf-desktop"));

var inApps = new Dictionary<string, string>
{
  [PlansConstants.Yearly] = "pdf.premium.yearly",
  [PlansConstants.OneOff] = "pdf.oneoff",
  [PlansConstants.UltimatePersonal] = "pdf.ultimate.personal",
};
var plansInfo = await checkout.GetPlansInfo([.. inApps.Values, "pdf.not.sold"]);
var pricing = plansInfo.ToPdfExtraMultiplePlans(inApps);

foreach (var (name, plan) in new[] { ("Yearly", pricing.Yearly), ("One-off", pricing.OneOff), ("Ultimate", pricing.UltimatePersonal) })
{
  var cart = CartRedirectParams.Of(plan, pricing.Currency);
  Console.WriteLine($"{name}: sell {plan.Price.Sell} {pricing.Currency.Code}, shown {plan.GetDiscountedPriceFormated()}, zero {plan.GetZeroPriceFormated()}, billing {cart.BillingPeriod}, trial {cart.TrialPeriod}");
}

// Nothing calls MarkTrialConsumed here, so every in-app is reported false.
var consumed = await checkout.IsTrialConsumed("device-1", inApps.Values);
Console.WriteLine($"Trials consumed on device-1: {string.Join(", ", consumed.Select(trial => $"{trial.Key}={trial.Value}"))}");

// A signed-in user who has not paid: the purchase is active but holds no premium key.
var appModeCaller = new AppModeCaller();
// AppModeCaller supplies the settings, the configuration providers, the tag manager, the
// dispatcher and the clock, while the upsell policy is disabled.
var appMode = new ApplicationMode(new ExampleVerifier(), appModeCaller, appModeCaller, appModeCaller, appModeCaller, appModeCaller,
  new DisabledUpsellPolicyProvider(), appModeCaller, appModeCaller);
var unpaid = new PurchaseInfoModel(PurchaseInfoStatus.Active, "free", DateTime.UtcNow.AddYears(1), new Dictionary<string, string>(),
  new Dictionary<string, string>(), 0, 0, "free", [], [], []);
// AppModeCaller's InvokeAsync runs the action at once, so work that ApplicationMode dispatches is
// done before the next line runs.
appMode.UpdateBrivoViaPurchase(unpaid, true, []);
appMode.UpdateIsDocumentCreatedInThisSession(false);

// The locker keeps a reference to appMode, so, as the tests show, its decisions follow later
// updates of the same mode.
var locker = new FeatureLocker(appMode);
Console.WriteLine($"IsPremium {appMode.IsPremium}, CanUpgrade {appMode.CanUpgrade}, view mode {appMode.ViewMode.IsViewMode}");
Console.WriteLine($"Print locked {locker.ShouldLock(SharedPremiumFeatures.Print)}, convert from PDF locked {locker.ShouldLock(SharedPremiumFeatures.ConvertFromPdf)}");
