namespace MiraLor.WebServices;

/// <summary>
/// Builds the addresses of the pricing and trial-consumption services.
/// </summary>
public interface ICheckoutServiceUrls
{
  string BuildTrialConsumptionServiceUrl(string deviceId, IEnumerable<string> inApps);

  string BuildPricingInfoServiceUrl(IEnumerable<string> inApps, string appId, string appVersion, string discountCode, string region, string regionalFormat, bool ignoreGlobalDiscounts);
}
