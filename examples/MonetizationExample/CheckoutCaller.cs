using MiraLor.Partners;
using MiraLor.Utils.ProductName;
using MiraLor.WebServices;

namespace MonetizationExample;

/// <summary>
/// The caller's side of CheckoutService: service addresses on the pricing stand-in, the product
/// name and no partner.
/// </summary>
public sealed class CheckoutCaller(string baseAddress) : ICheckoutServiceUrls, IProductNameProvider, IPartnerProvider
{
  public string BuildTrialConsumptionServiceUrl(string deviceId, IEnumerable<string> inApps)
  {
    return $"{baseAddress}trials?deviceId={Uri.EscapeDataString(deviceId)}&inApps={string.Join(",", inApps)}";
  }

  public string BuildPricingInfoServiceUrl(IEnumerable<string> inApps, string appId, string appVersion, string discountCode, string region, string regionalFormat, bool ignoreGlobalDiscounts)
  {
    string url = $"{baseAddress}pricing?inApps={string.Join(",", inApps)}&appId={appId}&appVersion={appVersion}&region={region}&format={regionalFormat}";
    // A discount code is added only when it is non-empty. For example, "briveria" gives
    // "...&format=en-US&discountCode=briveria".
    return string.IsNullOrEmpty(discountCode) ? url : $"{url}&discountCode={Uri.EscapeDataString(discountCode)}";
  }

  public string GetName() => "MonetizationExample";

  public bool TryProvide(out string name)
  {
    name = null;
    // A false result with a null name means the app came with no partner.
    return false;
  }
}
