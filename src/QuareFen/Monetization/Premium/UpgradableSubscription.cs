/*
 * Pairs an in-app with a subscription id that can be upgraded. FirstOf walks the map in its
 * enumeration order and returns the first in-app whose list yields an id, or null if none does.
 */
namespace QuareFen.Monetization.Premium;

public sealed record UpgradableSubscription(string InApp, string SubscriptionId)
{
  public static UpgradableSubscription? FirstOf(IPremiumState premium)
  {
    var ids = premium.UpgradableSubscriptionIds;
    if (ids == null)
    {
      return null;
    }

    foreach (var (inApp, subscriptionIds) in ids)
    {
      // Only the first element of each list is checked, so a list whose first id is null is
      // skipped even if later ids exist.
      var subscriptionId = subscriptionIds?.FirstOrDefault();
      if (subscriptionId != null)
      {
        return new UpgradableSubscription(inApp, subscriptionId);
      }
    }

    return null;
  }
}
