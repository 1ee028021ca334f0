/*
 * Holds an immutable snapshot of premium and licensing flags, view and editing state, document
 * state and owned add-ons. It is built either from a PremiumSnapshot plus the view and document
 * flags, or from every value passed one by one. The PremiumSnapshot constructor forwards to the
 * full constructor by position. AreEqual compares two snapshots value by value, and treats two
 * nulls as equal.
 */
using QuareFen.Monetization.Premium;
using QuareFen.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace MiraLor.AppMode
{
    /// <summary>
    /// Every property is get-only and set only in the full constructor, so a snapshot's flags never
    /// change after it is built; only the contents of OwnedAddOns could, if the caller's sequence
    /// changes.
    /// </summary>
    public class ApplicationModeSnapshot
    {
        // note: Make sure any new property is initialized in Equals() and not excluded from comparation 
        public ApplicationModeSnapshot(PremiumSnapshot premium, bool isViewMode, bool isEditingEnabled, bool isEditingRestricted, bool isDocumentReadOnly, bool isDocumentCreatedInThisSession)
            : this(premium.IsPremium, premium.IsFree, premium.IsPremiumExpired, premium.IsRestrictedByDeviceLimit, isViewMode, premium.IsOneOff, premium.IsPreviousOneOff, premium.IsPdfConvertSupported, isDocumentReadOnly, isDocumentCreatedInThisSession, premium.IsPdfEditingSupported, premium.IsEditFormsPdfSupported, premium.OneOffEdition, premium.IsAppleiWorkFileConvertSupported, premium.IsAndroidSupported, premium.IsIOSSupported, premium.IsTranslationSupported, premium.StorageSize, premium.HasExpiringSubscriptions, premium.HasExpiredSubscriptions, premium.CanUpgradeSubscription, premium.IsUltimate, premium.CanUpgrade, premium.HasAnyProductPremiumFeature, premium.InTrial, premium.IsStandaloneTrial, premium.IsInWinback, premium.IsOCRSupported, premium.IsRedactSupported, premium.IsEvrotrustSupported, premium.IsExportToPdfSupported, premium.IsAIAssistantSupported, premium.IsConvertDocumentsToPdfSupported, premium.IsPaidEnginesPdfConvertSupported, premium.IsOfficeSuitePdfSupported, isEditingEnabled, isEditingRestricted, premium.OwnedAddOns)
        { }

        /// <summary>
        /// Parameters are matched by position from the PremiumSnapshot constructor. Their order
        /// differs from the property order, and almost all of them are bool, so swapping two
        /// parameters here still compiles but silently stores a value under the wrong property.
        /// </summary>
        public ApplicationModeSnapshot(
            bool isPremium,
            bool isFree,
            bool isPremiumExpired,
            bool isRestrictedByDeviceLimit,
            bool isViewMode,
            bool isOneOff,
            bool isPreviousOneOff,
            bool isPdfConvertSupported,
            bool isDocumentReadOnly,
            bool isDocumentCreatedInThisSession,
            bool isPdfEditingSupported,
            bool isEditFormsPdfSupported,
            string oneOffEdition,
            bool isAppleiWorkFileConvertSupported,
            bool isAndroidSupported,
            bool isIOSSupported,
            bool isTranslationSupported,
            long storageSize,
            bool hasExpiringSubscriptions,
            bool hasExpiredSubscriptions,
            bool canUpgradeSubscription,
            bool isUltimate,
            bool canUpgrade,
            bool hasAnyProductPremiumFeature,
            bool inTrial,
            bool isStandaloneTrial,
            bool isInWinback,
            bool isOCRSupported,
            bool isRedactSupported,
            bool isEvrotrustSupported,
            bool isExportToPdfSupported,
            bool isAIAssistantSupported,
            bool isConvertDocumentsToPdfSupported,
            bool isPaidEnginesPdfConvertSupported,
            bool isOfficeSuitePdfSupported,
            bool isEditingEnabled,
            bool isEditingRestricted,
            IEnumerable<string> ownedAddOns
        )
        {
            // Each argument is stored as given, with no null checks or validation; a later
            // property that depends on another is not cross-checked.
            IsPremium = isPremium;
            IsFree = isFree;
            IsPremiumExpired = isPremiumExpired;
            IsRestrictedByDeviceLimit = isRestrictedByDeviceLimit;
            IsViewMode = isViewMode;
            IsOneOff = isOneOff;
            IsPreviousOneOff = isPreviousOneOff;
            IsPdfConvertSupported = isPdfConvertSupported;
            IsDocumentReadOnly = isDocumentReadOnly;
            IsDocumentCreatedInThisSession = isDocumentCreatedInThisSession;
            IsPdfEditingSupported = isPdfEditingSupported;
            // OneOffEdition may be null here; AreEqual's object.Equals treats two null editions as
            // equal and a null against a non-null edition as different.
            OneOffEdition = oneOffEdition;
            IsEditFormsPdfSupported = isEditFormsPdfSupported;
            IsAppleiWorkFileConvertSupported = isAppleiWorkFileConvertSupported;
            IsAndroidSupported = isAndroidSupported;
            IsIOSSupported = isIOSSupported;
            IsTranslationSupported = isTranslationSupported;
            // StorageSize is a long copied as is; any value, including zero or negative, is
            // accepted.
            StorageSize = storageSize;
            HasExpiringSubscriptions = hasExpiringSubscriptions;
            HasExpiredSubscriptions = hasExpiredSubscriptions;
            CanUpgradeSubscription = canUpgradeSubscription;
            IsUltimate = isUltimate;
            CanUpgrade = canUpgrade;
            HasAnyProductPremiumFeature = hasAnyProductPremiumFeature;
            InTrial = inTrial;
            IsStandaloneTrial = isStandaloneTrial;
            IsInWinback = isInWinback;
            IsOCRSupported = isOCRSupported;
            IsRedactSupported = isRedactSupported;
            IsEvrotrustSupported = isEvrotrustSupported;
            IsExportToPdfSupported = isExportToPdfSupported;
            IsAIAssistantSupported = isAIAssistantSupported;
            IsConvertDocumentsToPdfSupported = isConvertDocumentsToPdfSupported;
            IsPaidEnginesPdfConvertSupported = isPaidEnginesPdfConvertSupported;
            IsOfficeSuitePdfSupported = isOfficeSuitePdfSupported;
            IsEditingEnabled = isEditingEnabled;
            IsEditingRestricted = isEditingRestricted;
            // The add-on sequence is kept by reference, not copied, so a lazily evaluated or
            // mutable source is read again each time it is enumerated, including inside AreEqual.
            OwnedAddOns = ownedAddOns;
        }

        /// <summary>
        /// Every property here is also compared in AreEqual, so a change in any of them marks two
        /// snapshots as different.
        /// </summary>
        public bool IsPremium { get; }
        public bool IsFree { get; }
        public bool IsPremiumExpired { get; }
        public bool IsRestrictedByDeviceLimit { get; }
        public bool IsViewMode { get; }
        public bool IsEditingEnabled { get; }
        public bool IsEditingRestricted { get; }
        public bool IsDocumentReadOnly { get; }
        public bool IsDocumentCreatedInThisSession { get; }
        public bool IsOneOff { get; }
        public bool IsPreviousOneOff { get; }
        public bool IsPdfConvertSupported { get; }
        public bool IsPdfEditingSupported { get; }
        public bool IsEditFormsPdfSupported { get; }
        /// <summary>
        /// Compared by string value in AreEqual, so two distinct string objects with the same text
        /// count as equal.
        /// </summary>
        public string OneOffEdition { get; }
        public bool IsAndroidSupported { get; }
        public bool IsIOSSupported { get; }
        public bool IsTranslationSupported { get; }

        public long StorageSize { get; }
        public bool IsAppleiWorkFileConvertSupported { get; }
        public bool HasExpiringSubscriptions { get; }
        public bool HasExpiredSubscriptions { get; }
        public bool CanUpgradeSubscription { get; }
        public bool IsInWinback { get; }
        public bool IsOCRSupported { get; }
        public bool IsRedactSupported { get; }
        public bool IsEvrotrustSupported { get; }
        public bool IsExportToPdfSupported { get; }
        public bool IsUltimate { get; }
        public bool CanUpgrade { get; }
        public bool HasAnyProductPremiumFeature { get; }
        public bool InTrial { get; }
        public bool IsStandaloneTrial { get; }
        public bool IsAIAssistantSupported { get; }
        public bool IsConvertDocumentsToPdfSupported { get; }
        public bool IsPaidEnginesPdfConvertSupported { get; }
        public bool IsOfficeSuitePdfSupported { get; }

        /// <summary>
        /// This sequence is compared last in AreEqual with SequenceCompare, after all the scalar
        /// values.
        /// </summary>
        public IEnumerable<string> OwnedAddOns { get; }

        /// <summary>
        /// Static rather than an override of Equals, so it can take null arguments on either side
        /// without a null receiver.
        /// </summary>
        public static bool AreEqual(ApplicationModeSnapshot snapshot1, ApplicationModeSnapshot snapshot2)
        {
            // Two nulls, or one instance passed twice, are equal without comparing any property.
            if (ReferenceEquals(snapshot1, snapshot2))
                return true;//Both null or both same instance

            // The class defines no == operator, so this is a plain reference check against null.
            if (snapshot1 == null || snapshot2 == null)//only one of them is null
                return false;

            // object.Equals boxes each bool or long and compares by value; strings compare by
            // text. The && chain stops at the first difference. For example, two snapshots that
            // differ only in InTrial return false before StorageSize's successors or the add-ons
            // are examined.
            return
                Equals(snapshot1.IsPremium, snapshot2.IsPremium) &&
                Equals(snapshot1.IsFree, snapshot2.IsFree) &&
                Equals(snapshot1.IsPremiumExpired, snapshot2.IsPremiumExpired) &&
                Equals(snapshot1.IsRestrictedByDeviceLimit, snapshot2.IsRestrictedByDeviceLimit) &&
                Equals(snapshot1.IsViewMode, snapshot2.IsViewMode) &&
                Equals(snapshot1.IsEditingEnabled, snapshot2.IsEditingEnabled) &&
                Equals(snapshot1.IsEditingRestricted, snapshot2.IsEditingRestricted) &&
                Equals(snapshot1.IsPdfConvertSupported, snapshot2.IsPdfConvertSupported) &&
                Equals(snapshot1.IsOneOff, snapshot2.IsOneOff) &&
                Equals(snapshot1.IsPreviousOneOff, snapshot2.IsPreviousOneOff) &&
                Equals(snapshot1.IsPdfEditingSupported, snapshot2.IsPdfEditingSupported) &&
                Equals(snapshot1.OneOffEdition, snapshot2.OneOffEdition) &&
                Equals(snapshot1.IsDocumentReadOnly, snapshot2.IsDocumentReadOnly) &&
                Equals(snapshot1.IsDocumentCreatedInThisSession, snapshot2.IsDocumentCreatedInThisSession) &&
                Equals(snapshot1.IsAppleiWorkFileConvertSupported, snapshot2.IsAppleiWorkFileConvertSupported) &&
                Equals(snapshot1.IsAndroidSupported, snapshot2.IsAndroidSupported) &&
                Equals(snapshot1.IsIOSSupported, snapshot2.IsIOSSupported) &&
                Equals(snapshot1.IsTranslationSupported, snapshot2.IsTranslationSupported) &&
                Equals(snapshot1.StorageSize, snapshot2.StorageSize) &&
                Equals(snapshot1.InTrial, snapshot2.InTrial) &&
                Equals(snapshot1.HasExpiringSubscriptions, snapshot2.HasExpiringSubscriptions) &&
                Equals(snapshot1.HasExpiredSubscriptions, snapshot2.HasExpiredSubscriptions) &&
                Equals(snapshot1.CanUpgradeSubscription, snapshot2.CanUpgradeSubscription) &&
                Equals(snapshot1.IsUltimate, snapshot2.IsUltimate) &&
                Equals(snapshot1.CanUpgrade, snapshot2.CanUpgrade) &&
                Equals(snapshot1.IsInWinback, snapshot2.IsInWinback) &&
                Equals(snapshot1.HasAnyProductPremiumFeature, snapshot2.HasAnyProductPremiumFeature) &&
                Equals(snapshot1.IsStandaloneTrial, snapshot2.IsStandaloneTrial) &&
                Equals(snapshot1.IsOCRSupported, snapshot2.IsOCRSupported) &&
                Equals(snapshot1.IsRedactSupported, snapshot2.IsRedactSupported) &&
                Equals(snapshot1.IsEvrotrustSupported, snapshot2.IsEvrotrustSupported) &&
                Equals(snapshot1.IsExportToPdfSupported, snapshot2.IsExportToPdfSupported) &&
                Equals(snapshot1.IsEditFormsPdfSupported, snapshot2.IsEditFormsPdfSupported) &&
                Equals(snapshot1.IsAIAssistantSupported, snapshot2.IsAIAssistantSupported) &&
                Equals(snapshot1.IsConvertDocumentsToPdfSupported, snapshot2.IsConvertDocumentsToPdfSupported) &&
                Equals(snapshot1.IsPaidEnginesPdfConvertSupported, snapshot2.IsPaidEnginesPdfConvertSupported) &&
                Equals(snapshot1.IsOfficeSuitePdfSupported, snapshot2.IsOfficeSuitePdfSupported) &&
                snapshot1.OwnedAddOns.SequenceCompare(snapshot2.OwnedAddOns);
        }
    }
}
