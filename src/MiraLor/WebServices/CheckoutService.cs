/*
 * Fetches trial-consumption flags and plan pricing from remote endpoints and turns the JSON into
 * PlansInfo or a dictionary through PricingJsonContext. Each public call creates its own
 * HttpClient and disposes it when the call ends. It sends a GET through SendWithUserAgentAsync
 * with the product name and version as User-Agent. GetPlansInfo adds validation, telemetry for a
 * partner discount the service did not apply and for in-apps it did not return, and failure
 * reporting by exception type. GetPlanInfo is a single-in-app wrapper around GetPlansInfo.
 */
using QuareFen.Constants.AppInfo;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Diagnostics;
using QuareFen.Logging;
using QuareFen.Telemetry;
using QuareFen.Utils;
using MiraLor.Partners;
using MiraLor.Utils;
using MiraLor.Utils.ProductName;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace MiraLor.WebServices;

public class CheckoutService : ICheckoutService, IPricingInfoService, ITrialConsumptionService
{
    /// <summary>
    /// Both values are fixed at construction and sent as the User-Agent on every request.
    /// </summary>
    private readonly string productName;
    private readonly string productVersion;
    private readonly PartnerDiscount partnerDiscount;
    private readonly ITelemetry telemetry;
    /// <summary>
    /// Shares the injected telemetry. It is invoked at the start of IsTrialConsumed and
    /// GetPlansInfo, so GetPlanInfo goes through it too, before any request is made.
    /// </summary>
    private readonly MethodCallTracker methodCallTracker;
    private readonly ICheckoutServiceUrls urls;
    private readonly BrivoViaAppInfo appInfo;

    public CheckoutService(IProductNameProvider productNameProvider, PartnerDiscount partnerDiscount, ITelemetry telemetry, ICheckoutServiceUrls urls, BrivoViaAppInfo appInfo)
    {
        productName = productNameProvider.GetName();
        this.partnerDiscount = partnerDiscount;
        this.telemetry = telemetry;
        this.urls = urls;
        this.appInfo = appInfo;
        methodCallTracker = new MethodCallTracker(telemetry);

        // This is the executing version from GetCurrentExecutingVersion. The pricing URL uses
        // GetApplicationVersion instead.
        productVersion = ApplicationVersion.GetCurrentExecutingVersion().ToString();
    }

    /// <summary>
    /// Failures here get no telemetry: a non-success status surfaces as HttpRequestException, and a
    /// JSON literal null becomes a JsonException.
    /// </summary>
    public async Task<Dictionary<string, bool>> IsTrialConsumed(string deviceId, IEnumerable<string> inApps)
    {
        methodCallTracker.SendTelemetryIfOverused();

        using HttpClient httpClient = new();

        var requestUrl = urls.BuildTrialConsumptionServiceUrl(deviceId, inApps);

        var response = await httpClient.SendWithUserAgentAsync(requestUrl, productName, productVersion);

        return JsonSerializer.Deserialize(response, PricingJsonContext.Default.DictionaryStringBoolean)
            ?? throw new JsonException("The trial consumption response was null.");
    }

    public async Task<PlansInfo> GetPlansInfo(IEnumerable<string> inApps, string? discountCode = null, bool ignoreGlobalDiscounts = false)
    {
        // inApps is enumerated several times: here, in the URL builder and in the count check
        // below. A lazily produced sequence is therefore evaluated again each time.
        if (inApps.Count() == 0)
        {
            throw new InvalidOperationException("Empty In-apps collection");
        }

        methodCallTracker.SendTelemetryIfOverused();

        using var httpClient = new HttpClient();

        // Both are declared outside the try so the JsonException handler can report whatever URL
        // and body were obtained before parsing failed.
        string? json = null;
        string? url = null;

        try
        {
            var region = SystemSettings.GetRegion();
            var regionalFormat = SystemSettings.GetRegionalFormat();

            url = urls.BuildPricingInfoServiceUrl(
                inApps,
                appInfo.AppId,
                ApplicationVersion.GetApplicationVersion(),
                discountCode,
                region,
                regionalFormat,
                ignoreGlobalDiscounts);

            Log.WriteRelease(nameof(CheckoutService), $"Pricing info URL: {url}");

            json = await httpClient.SendWithUserAgentAsync(url, productName, productVersion);

            var plansInfo = JsonSerializer.Deserialize(json, PricingJsonContext.Default.PlansInfo)
                ?? throw new JsonException("The pricing info response was null.");

            // Only for the partner that IsBriveria reports: a discount code that the service left
            // unapplied is flagged per in-app, but the plans are still returned.
            if (!string.IsNullOrEmpty(discountCode) && partnerDiscount.IsBriveria())
            {
                foreach (var plan in plansInfo.Plans)
                {
                    if (plan.Value.Price.Discount == null)
                    {
                        telemetry.SendMessage($"Discount code: {discountCode} is not configured for in-app: {plan.Key}", SeverityLevel.Warning, false);
                    }
                }
            }

            // Example: requested {a, b, c} with plans {a, b} reports "c". Requested {a, a} with
            // plans {a} also differs in count, but Except yields nothing, so the message lists no
            // in-apps.
            if (inApps.Count() != plansInfo.Plans.Count)
            {
                var missingInApps = inApps.Except(plansInfo.Plans.Keys)
                              .ToList();

                telemetry.SendMessage($"Missing price info for In-Apps: {string.Join(", ", missingInApps)}");
            }

            return plansInfo;
        }
        catch (HttpRequestException)
        {
            throw;
        }
        catch (JsonException ex)
        {
            TryReportPlansInfoFailure(json, url, ex);
            throw;
        }
        catch (Exception exc)
        {
            telemetry.SendException(exc, false);
            throw;
        }
    }

    /// <summary>
    /// Builds tags and extras describing an unparseable body and sends them as one error event. If
    /// json is null because the failure came before a response, the tags say "(empty)" and the
    /// length is 0. A body like "&lt;html&gt;…" gives first byte "&lt;" and starts_with_html
    /// "true". The preview is capped at 2048 characters.
    /// </summary>
    private void TryReportPlansInfoFailure(string? json, string? url, Exception ex)
    {
        try
        {
            var preview = string.IsNullOrEmpty(json) ? string.Empty : json[..Math.Min(json.Length, 2048)];
            var firstByte = string.IsNullOrEmpty(json) ? "(empty)" : json[0].ToString();
            var startsWithMarkup = !string.IsNullOrEmpty(json) && Regex.IsMatch(json, @"^\s*(<!|<\?|<html|<br|<b\b)", RegexOptions.IgnoreCase);

            var tags = new Dictionary<string, string>
            {
                ["component"] = "checkout_get_plans_info",
                ["failure_reason"] = "json_parse",
                ["exception_type"] = ex.GetType().FullName ?? ex.GetType().Name,
                ["response_first_byte"] = firstByte,
                ["response_starts_with_html"] = startsWithMarkup ? "true" : "false"
            };

            var extras = new Dictionary<string, object?>
            {
                ["url"] = url,
                ["response_length"] = json?.Length ?? 0,
                ["response_preview"] = preview,
                ["exception_message"] = ex.Message,
                ["inner_exception"] = ex.InnerException?.ToString()
            };

            telemetry.SendEvent(
                "Pricing info response was not valid JSON",
                extras,
                tags,
                SeverityLevel.Error,
                exceptionData: true);
        }
        catch
        {
            // Telemetry must never break the checkout flow.
        }
    }

    /// <summary>
    /// ignoreGlobalDiscounts keeps its default of false. If the response lacks inApp, the indexer
    /// throws KeyNotFoundException after GetPlansInfo has already reported it as missing.
    /// </summary>
    public async Task<Plan> GetPlanInfo(string inApp, string? discountCode = null)
    {
        var infos = await GetPlansInfo(new[] { inApp }, discountCode);

        return infos.Plans[inApp];
    }
}
