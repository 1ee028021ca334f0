using MiraLor.Partners;
using MiraLor.Utils.ProductName;
using MiraLor.WebServices;

namespace Monetization.Tests;

/// <summary>
/// The caller's side of CheckoutService: addresses on the pricing stand-in, the product name and a
/// partner the test chooses.
/// </summary>
public sealed class TestCheckoutCaller(string baseAddress) : ICheckoutServiceUrls, IProductNameProvider, IPartnerProvider
{
  public string PricingPath { get; set; } = "pricing";
  public string Partner { get; set; }

  public string BuildTrialConsumptionServiceUrl(string deviceId, IEnumerable<string> inApps) =>
    $"{baseAddress}trials?deviceId={deviceId}&inApps={string.Join(",", inApps)}";

  public string BuildPricingInfoServiceUrl(IEnumerable<string> inApps, string appId, string appVersion, string discountCode, string region, string regionalFormat, bool ignoreGlobalDiscounts) =>
    $"{baseAddress}{PricingPath}?inApps={string.Join(",", inApps)}" + (discountCode == null ? string.Empty : $"&discountCode={discountCode}");

  public string GetName() => "MonetizationTests";

  public bool TryProvide(out string name)
  {
    name = Partner;
    return name != null;
  }
}
