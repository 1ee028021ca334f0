/*
 * Reduces one or more purchase records to a single record, choosing by priority. If any records
 * count as premium, a single one is copied or several are merged. Otherwise the first record
 * restricted by device limit is used, then the first expired one, then simply the first. The
 * IPurchaseVerifier passed in decides which category each record belongs to. The result is always
 * a new PurchaseInfoModel, never one of the instances that were passed in.
 */
using QuareFen.BrivoVia.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.Monetization.Purchases
{
	public class PurchaseConsolidator
	{
		/// <summary>
		/// When merged records give different values for the same feature key, this marker wins.
		/// </summary>
		private readonly string premiumFeatureSupportedMarker;
		private readonly IPurchaseVerifier purchaseVerifier;

		public PurchaseConsolidator(IPurchaseVerifier purchaseVerifier)
		{
			premiumFeatureSupportedMarker = "yes";
			this.purchaseVerifier = purchaseVerifier;
		}

		public IPurchaseInfo Consolidate(params IPurchaseInfo[] purchases)
		{
			if (purchases == null || purchases.Length == 0)
			{
				throw new ArgumentException("purchases must not be empty or null.");
			}

			if (purchases.Any(purchase => purchase == null))
			{
				throw new ArgumentNullException("purchases must not contain null.");
			}

			// Status and premium features are both judged by the verifier. Records that are active
			// but have no premium features fall through to the checks below.
			var premiumPurchases = purchases.Where(purchase => purchaseVerifier.IsPremium(purchase)).ToArray();

			if (premiumPurchases.Length == 1)
			{
				return Copy(premiumPurchases[0]);
			}
			else if(premiumPurchases.Length > 1)
			{
				return MergePremiumFeatures(premiumPurchases);
			}

			// Device-limit restriction is checked before expiry, so for [expired, restricted] the
			// restricted record is returned.
			if (TryGetPurchase(purchases, purchaseVerifier.IsRestrictedByDeviceLimit, out var result))
			{
				return Copy(result);
			}

			if (TryGetPurchase(purchases, purchaseVerifier.IsExpired, out result))
			{
				return Copy(result);
			}

			// Reached when no record is premium, restricted or expired; the caller's first
			// argument wins.
			return Copy(purchases[0]);
		}

		/// <summary>
		/// Builds a new model from the same eleven values, so callers never receive the input
		/// instance itself.
		/// </summary>
		private static IPurchaseInfo Copy(IPurchaseInfo purchase)
		{
			return new PurchaseInfoModel(
				purchase.Status,
				purchase.PlanName,
				purchase.Expires,
				purchase.Features,
				purchase.Available,
				purchase.StorageSize,
				purchase.StorageTier,
				purchase.StorageTitle,
				purchase.ExpiringSubscriptions,
				purchase.ExpiredSubscriptions,
				purchase.SubscriptionsWithFullSlots);
		}

		private static bool TryGetPurchase(
			IPurchaseInfo[] purchases,
			Func<IPurchaseInfo, bool> selectCondition,
			[System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out IPurchaseInfo? result)
		{
			result = purchases.FirstOrDefault(selectCondition);
			return result != null;
		}

		private IPurchaseInfo MergePremiumFeatures(IPurchaseInfo[] purchases)
		{
			var mergedFeatures = MergeFeatures(purchases.Select(purchase => purchase.Features));
			var mergedAvailable = MergeFeatures(purchases.Select(purchase => purchase.Available));

			// Sorting descending by Expires and taking First picks the latest expiry date. A
			// lifetime record with DateTime.MaxValue therefore outranks any dated one.
			var earliestExpiringPurchase = purchases.OrderByDescending(purchase => purchase.Expires).First();
			// OrderByDescending is a stable sort, so when tiers are tied the record that came
			// earliest in the input is used.
			var purchaseWithHighestStorageTier = purchases.OrderByDescending(purchase => purchase.StorageTier).First();

			// Entries are deduplicated only by ExpirationTime. Two different subscriptions that
			// expire at the same instant collapse into the one met first.
			var expiringSubscriptions = purchases
				.SelectMany(purchase => purchase.ExpiringSubscriptions ?? Array.Empty<ExpiringSubscriptionData>())
				.GroupBy(subscription => subscription.ExpirationTime)
				.Select(group => group.First())
				.ToArray();

			var expiredSubscriptions = purchases
				.SelectMany(purchase => purchase.ExpiredSubscriptions ?? Array.Empty<ExpiredSubscriptionData>())
				.GroupBy(subscription => subscription.ExpirationTime)
				.Select(group => group.First())
				.ToArray();

			// Status, plan, storage and full-slot data all come from the highest-tier record,
			// while the expiry date comes from the latest-expiring one.
			return new PurchaseInfoModel(
				purchaseWithHighestStorageTier.Status,
				purchaseWithHighestStorageTier.PlanName,
				earliestExpiringPurchase.Expires,
				mergedFeatures,
				mergedAvailable,
				purchaseWithHighestStorageTier.StorageSize,
				purchaseWithHighestStorageTier.StorageTier,
				purchaseWithHighestStorageTier.StorageTitle,
				expiringSubscriptions,
				expiredSubscriptions,
				purchaseWithHighestStorageTier.SubscriptionsWithFullSlots);
		}

		/// <summary>
		/// Flattens all dictionaries and groups them by key, so a key present in any record appears
		/// once. For example, {A:"no"} and {A:"yes",B:"no"} give {A:"yes",B:"no"}.
		/// </summary>
		private IReadOnlyDictionary<string, string> MergeFeatures(IEnumerable<IReadOnlyDictionary<string, string>> features)
		{
			return features
				.SelectMany(dictionary => dictionary)
				.ToLookup(pair => pair.Key, pair => pair.Value)
				.ToDictionary(
					group => group.Key,
					group => MergeFeatureSupportMarkers(group.ToList()));
		}

		/// <summary>
		/// The list is never empty, because each lookup group has at least one value. If no value
		/// equals "yes", the first value in input order is kept.
		/// </summary>
		private string MergeFeatureSupportMarkers(IReadOnlyCollection<string> featureSupportMarkers)
		{
			return featureSupportMarkers.FirstOrDefault(marker => marker == premiumFeatureSupportedMarker)
				   ?? featureSupportMarkers.First();
		}
	}
}
