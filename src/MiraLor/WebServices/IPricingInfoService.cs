/*
 * Fetches pricing for several in-apps or for one, with an optional discount code; results may be
 * null.
 */
namespace MiraLor.WebServices;

public interface IPricingInfoService
{
  Task<PlansInfo?> GetPlansInfo(IEnumerable<string> inApps, string? discountCode = null, bool ignoreGlobalDiscounts = false);
  Task<Plan?> GetPlanInfo(string inApp, string? discountCode = null);
}
