/*
 * Holds a fixed copy of the premium flags, the one-off edition, the storage size and the owned
 * add-ons, all read once from a PremiumState. Because nothing changes after construction, a
 * snapshot can be kept and compared later with a newer one to tell whether anything changed.
 * Equality compares every property, but ignores the order of the add-ons. Hashing uses only a few
 * of those properties, so two equal snapshots still hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.Monetization.Premium
{
	public sealed class PremiumSnapshot : IEquatable<PremiumSnapshot>
	{
		/// <summary>
		/// Every property is read from state at this moment, so later changes to state do not
		/// affect this snapshot.
		/// </summary>
		internal PremiumSnapshot(PremiumState state)
		{
			IsUserLogged = state.IsUserLogged;
			IsPremium = state.IsPremium;
			IsFree = state.IsFree;
			IsPremiumExpired = state.IsPremiumExpired;
			IsRestrictedByDeviceLimit = state.IsRestrictedByDeviceLimit;
			IsOneOff = state.IsOneOff;
			IsPreviousOneOff = state.IsPreviousOneOff;
			OneOffEdition = state.OneOffEdition;
			IsPdfConvertSupported = state.IsPdfConvertSupported;
			IsOfficeSuitePdfSupported = state.IsOfficeSuitePdfSupported;
			IsConvertDocumentsToPdfSupported = state.IsConvertDocumentsToPdfSupported;
			IsPaidEnginesPdfConvertSupported = state.IsPaidEnginesPdfConvertSupported;
			IsAIAssistantSupported = state.IsAIAssistantSupported;
			IsPdfEditingSupported = state.IsPdfEditingSupported;
			IsEditFormsPdfSupported = state.IsEditFormsPdfSupported;
			IsAppleiWorkFileConvertSupported = state.IsAppleiWorkFileConvertSupported;
			IsAndroidSupported = state.IsAndroidSupported;
			IsIOSSupported = state.IsIOSSupported;
			IsTranslationSupported = state.IsTranslationSupported;
			StorageSize = state.StorageSize;
			HasExpiringSubscriptions = state.HasExpiringSubscriptions;
			HasExpiredSubscriptions = state.HasExpiredSubscriptions;
			CanUpgradeSubscription = state.CanUpgradeSubscription;
			IsUltimate = state.IsUltimate;
			CanUpgrade = state.CanUpgrade;
			HasAnyProductPremiumFeature = state.HasAnyProductPremiumFeature;
			InTrial = state.InTrial;
			IsStandaloneTrial = state.IsStandaloneTrial;
			IsInWinback = state.IsInWinback;
			IsOCRSupported = state.IsOCRSupported;
			IsRedactSupported = state.IsRedactSupported;
			IsEvrotrustSupported = state.IsEvrotrustSupported;
			IsExportToPdfSupported = state.IsExportToPdfSupported;
			// ToArray materializes a new array. Later changes to the state's add-on collection
			// therefore do not show up in this snapshot.
			OwnedAddOns = state.OwnedAddOns.ToArray();
		}

		public bool IsUserLogged { get; }

		public bool IsPremium { get; }

		public bool IsFree { get; }

		public bool IsPremiumExpired { get; }

		public bool IsRestrictedByDeviceLimit { get; }

		public bool IsOneOff { get; }

		public bool IsPreviousOneOff { get; }

		public string OneOffEdition { get; }

		public bool IsPdfConvertSupported { get; }

		public bool IsOfficeSuitePdfSupported { get; }

		public bool IsConvertDocumentsToPdfSupported { get; }

		public bool IsPaidEnginesPdfConvertSupported { get; }

		public bool IsAIAssistantSupported { get; }

		public bool IsPdfEditingSupported { get; }

		public bool IsEditFormsPdfSupported { get; }

		public bool IsAppleiWorkFileConvertSupported { get; }

		public bool IsAndroidSupported { get; }

		public bool IsIOSSupported { get; }

		public bool IsTranslationSupported { get; }

		public long StorageSize { get; }

		public bool HasExpiringSubscriptions { get; }

		public bool HasExpiredSubscriptions { get; }

		public bool CanUpgradeSubscription { get; }

		public bool IsUltimate { get; }

		public bool CanUpgrade { get; }

		public bool HasAnyProductPremiumFeature { get; }

		public bool InTrial { get; }

		public bool IsStandaloneTrial { get; }

		public bool IsInWinback { get; }

		public bool IsOCRSupported { get; }

		public bool IsRedactSupported { get; }

		public bool IsEvrotrustSupported { get; }

		public bool IsExportToPdfSupported { get; }

		public IReadOnlyCollection<string> OwnedAddOns { get; }

		/// <summary>
		/// Returns true only when all thirty-three flag and value properties match and both hold
		/// the same add-ons. OneOffEdition is compared with string equality, so two null editions
		/// count as equal.
		/// </summary>
		public bool Equals(PremiumSnapshot other)
		{
			if (other == null)
			{
				return false;
			}

			// This shortcut skips the long field-by-field comparison when both references point to
			// the same object.
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return IsUserLogged == other.IsUserLogged
				   && IsPremium == other.IsPremium
				   && IsFree == other.IsFree
				   && IsPremiumExpired == other.IsPremiumExpired
				   && IsRestrictedByDeviceLimit == other.IsRestrictedByDeviceLimit
				   && IsOneOff == other.IsOneOff
				   && IsPreviousOneOff == other.IsPreviousOneOff
				   && OneOffEdition == other.OneOffEdition
				   && IsPdfConvertSupported == other.IsPdfConvertSupported
				   && IsOfficeSuitePdfSupported == other.IsOfficeSuitePdfSupported
				   && IsConvertDocumentsToPdfSupported == other.IsConvertDocumentsToPdfSupported
				   && IsPaidEnginesPdfConvertSupported == other.IsPaidEnginesPdfConvertSupported
				   && IsAIAssistantSupported == other.IsAIAssistantSupported
				   && IsPdfEditingSupported == other.IsPdfEditingSupported
				   && IsEditFormsPdfSupported == other.IsEditFormsPdfSupported
				   && IsAppleiWorkFileConvertSupported == other.IsAppleiWorkFileConvertSupported
				   && IsAndroidSupported == other.IsAndroidSupported
				   && IsIOSSupported == other.IsIOSSupported
				   && IsTranslationSupported == other.IsTranslationSupported
				   && StorageSize == other.StorageSize
				   && HasExpiringSubscriptions == other.HasExpiringSubscriptions
				   && HasExpiredSubscriptions == other.HasExpiredSubscriptions
				   && CanUpgradeSubscription == other.CanUpgradeSubscription
				   && IsUltimate == other.IsUltimate
				   && CanUpgrade == other.CanUpgrade
				   && HasAnyProductPremiumFeature == other.HasAnyProductPremiumFeature
				   && InTrial == other.InTrial
				   && IsStandaloneTrial == other.IsStandaloneTrial
				   && IsInWinback == other.IsInWinback
				   && IsOCRSupported == other.IsOCRSupported
				   && IsRedactSupported == other.IsRedactSupported
				   && IsEvrotrustSupported == other.IsEvrotrustSupported
				   && IsExportToPdfSupported == other.IsExportToPdfSupported
				   && HaveSameAddOns(OwnedAddOns, other.OwnedAddOns);
		}

		/// <summary>
		/// The as cast yields null for any other type, and the typed overload then returns false.
		/// </summary>
		public override bool Equals(object? obj)
		{
			return Equals(obj as PremiumSnapshot);
		}

		/// <summary>
		/// Only eight properties feed the hash; properties that are not hashed only raise the
		/// chance of collisions. The add-ons contribute their count and not their contents, because
		/// Equals ignores add-on order. Hashing the contents in order would give ["x","y"] and
		/// ["y","x"] different hashes even though they compare equal.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCode.Combine(
				IsPremium,
				IsPremiumExpired,
				IsOneOff,
				OneOffEdition,
				StorageSize,
				IsUltimate,
				InTrial,
				OwnedAddOns.Count);
		}

		/// <summary>
		/// The count check is needed because Except alone is one-sided. Without it, ["a"] against
		/// ["a","b"] would produce an empty difference and pass. Order does not matter, so
		/// ["a","b"] and ["b","a"] are equal. Strings are compared with the default case-sensitive
		/// comparer.
		/// </summary>
		private static bool HaveSameAddOns(IReadOnlyCollection<string> first, IReadOnlyCollection<string> second)
		{
			return first.Count == second.Count && !first.Except(second).Any();
		}
	}
}
