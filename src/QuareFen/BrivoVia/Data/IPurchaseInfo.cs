/*
 * Declares the read-only purchase record: status, plan, expiry, features, storage, and three
 * arrays of subscription records.
 */
using QuareFen.BrivoVia.Packages;

namespace QuareFen.BrivoVia.Data;

/// <summary>
/// A user's purchase record as the account service reports it.
/// </summary>
public interface IPurchaseInfo
{
  PurchaseInfoStatus Status { get; }
  string PlanName { get; }
  DateTime Expires { get; }
  IReadOnlyDictionary<string, string> Features { get; }
  IReadOnlyDictionary<string, string> Available { get; }
  long StorageSize { get; }
  int StorageTier { get; }
  string StorageTitle { get; }
  /// <summary>
  /// Their ExpirationTime is in Unix milliseconds, while UnixTimeConverter takes seconds.
  /// </summary>
  ExpiringSubscriptionData[] ExpiringSubscriptions { get; }
  ExpiredSubscriptionData[] ExpiredSubscriptions { get; }
  SubscriptionWithFullSlots[] SubscriptionsWithFullSlots { get; }
}
