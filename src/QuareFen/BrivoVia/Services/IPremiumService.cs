using QuareFen.BrivoVia.Data;

namespace QuareFen.BrivoVia.Services;

/// <summary>
/// Updates the premium state from purchase records and upgrade offers.
/// </summary>
public interface IPremiumService
{
  void Update(IPurchaseInfo purchaseInfo1, IPurchaseInfo purchaseInfo2, bool isUserLogged, IEnumerable<SubscriptionData> subscriptions, bool updateSettings);

  void UpdateBrivoViaPurchase(IPurchaseInfo purchaseInfo, bool isUserLogged, IEnumerable<SubscriptionData> subscriptions);

  void UpdateUpgradableSubscriptionIds(IReadOnlyDictionary<string, IEnumerable<string>> upgradableSubscriptionIds);
}
