/*
 * Holds one purchase record: its status, plan, expiry, feature and available keys, storage, and
 * expiring, expired and full-slot subscriptions. It is passed wherever IPurchaseInfo is expected.
 */
using QuareFen.BrivoVia.Packages;

namespace QuareFen.BrivoVia.Data;

public sealed record PurchaseInfoModel(
  PurchaseInfoStatus Status,
  string PlanName,
  DateTime Expires,
  IReadOnlyDictionary<string, string> Features,
  IReadOnlyDictionary<string, string> Available,
  long StorageSize,
  int StorageTier,
  string StorageTitle,
  ExpiringSubscriptionData[] ExpiringSubscriptions,
  ExpiredSubscriptionData[] ExpiredSubscriptions,
  SubscriptionWithFullSlots[] SubscriptionsWithFullSlots) : IPurchaseInfo;
