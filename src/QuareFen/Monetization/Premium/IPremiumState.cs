using QuareFen.Monetization.Purchases;
using QuareFen.BrivoVia.Data;
using MiraLor.AppMode;
using System.Diagnostics.CodeAnalysis;

namespace QuareFen.Monetization.Premium;

/// <summary>
/// Defines a contract for accessing and tracking a user's premium status within the application.
/// </summary>
/// <remarks>Extends <see cref="IWinbackStatus"/> to provide additional premium-specific features. All properties
/// are exposed to support UI, feature gating, and subscription management logic.</remarks>
public interface IPremiumState : IWinbackStatus
{
    /// <summary>
    /// Occurs when the status of the premium property changes.
    /// </summary>
    /// <remarks>Subscribe to this event to receive notifications when the premium status is updated. This
    /// allows components to respond to changes in a user's premium state, such as enabling or disabling features.</remarks>
    event EventHandler<PremiumStateChangedEventArgs> Changed;

    #region Premium Status

    /// <summary>
    /// Gets a value indicating whether the current user has premium access.
    /// </summary>
    /// <remarks>Use this property to determine if the user is eligible for premium features or content. This
    /// property reflects the user's subscription status as of the most recent synchronization.</remarks>
    bool IsPremium { get; }

    /// <summary>
    /// Gets a value indicating whether the current user is not subscribed to a premium plan.
    /// In this state users have access to more features than free, but some premium should be unlockable.
    /// </summary>
    bool IsFree { get; }

    /// <summary>
    /// Gets a value indicating whether the current purchase includes access to any supported premium feature associated with the user's subscription.
    /// </summary>
    /// <remarks>Use this property to check if a user's purchase provides entitlement to premium features. This
    /// is typically used to determine whether to unlock premium content or functionality in the application.</remarks>
    bool HasAnyProductPremiumFeature { get; }

    /// <summary>
    /// Gets a value indicating whether the user is currently subscribed to the ultimate version of the product.
    /// </summary>
    bool IsUltimate { get; }

    /// <summary>
    /// Gets a value indicating whether the current purchase or subscription has expired, preventing further usage of restricted features.
    /// </summary>
    /// <value><see langword="true"/> if the purchase is expired and the user is not offline; otherwise, <see langword="false"/>.</value>
    bool IsPremiumExpired { get; }

    /// <summary>
    /// Gets a value indicating whether the current action is restricted due to device limitations.
    /// </summary>
    bool IsRestrictedByDeviceLimit { get; }

    /// <summary>
    /// Gets a value indicating whether the current operation is performed as a one-off action, without considering historical context.
    /// </summary>
    bool IsOneOff { get; }

    /// <summary>
    /// Gets the edition identifier for the one-off configuration.
    /// </summary>
    string OneOffEdition { get; }

    /// <summary>
    /// Gets a value indicating whether the last purchase was a one-off.
    /// </summary>
    bool IsPreviousOneOff { get; }

    /// <summary>
    /// Gets the previous version of the one-off component associated with the current configuration.
    /// </summary>
    string PreviousOneOffEdition { get; }

    /// <summary>
    /// Gets a value indicating whether PDF conversion is supported by the OfficeSuite Converter.
    /// </summary>
    bool IsPdfConvertSupported { get; }

    /// <summary>
    /// Gets a value indicating whether PDF conversion is supported by OfficeSuite.
    /// </summary>
    bool IsOfficeSuitePdfSupported { get; }

    /// <summary>
    /// Gets a value indicating whether document conversion to PDF is supported by the OfficeSuite Converter.
    /// </summary>
    bool IsConvertDocumentsToPdfSupported { get; }

    /// <summary>
    /// Gets a value indicating whether PDF conversion is supported by the engine with a cost.
    /// </summary>
    bool IsPaidEnginesPdfConvertSupported { get; }

    /// <summary>
    /// Gets a value indicating whether the Apple iWork file conversion is supported by the active purchase.
    /// </summary>
    bool IsAppleiWorkFileConvertSupported { get; }

    /// <summary>
    /// Gets a value indicating whether PDF editing is supported by the OfficeSuite Converter.
    /// </summary>
    bool IsPdfEditingSupported { get; }

    /// <summary>
    /// Gets a value indicating whether editing forms within a PDF document is supported.
    /// </summary>
    bool IsEditFormsPdfSupported { get; }

    /// <summary>
    /// Gets a value indicating whether an Android &amp; Windows version of the product is supported.
    /// </summary>
    bool IsAndroidSupported { get; }

    /// <summary>
    /// Gets a value indicating whether iOS platform is supported by the active purchase.
    /// </summary>
    bool IsIOSSupported { get; }

    /// <summary>
    /// Gets a value indicating whether the purchase supports translation features.
    /// </summary>
    bool IsTranslationSupported { get; }

    /// <summary>
    /// Gets a value indicating whether the AI assistant feature is supported by the active subscription.
    /// </summary>
    bool IsAIAssistantSupported { get; }

    /// <summary>
    /// Gets a value indicating whether optical character recognition (OCR) compatibility is supported for the purchase.
    /// </summary>
    bool IsOCRSupported { get; }

    /// <summary>
    /// Gets a value indicating whether the purchase is compatible with redaction functionality.
    /// </summary>
    bool IsRedactSupported { get; }

    /// <summary>
    /// Gets a value indicating whether the Evrotrust service is supported for the provided purchase information.
    /// </summary>
    bool IsEvrotrustSupported { get; }

    /// <summary>
    /// Gets a value indicating whether PDF export functionality is supported in the Office world.
    /// </summary>
    bool IsExportToPdfSupported { get; }
    #endregion

    /// <summary>
    /// Gets the amount of storage space available for the user's assets, in bytes.
    /// </summary>
    long StorageSize { get; }

    #region Subscription Status

    /// <summary>
    /// Gets a value indicating whether the premium subscription is currently in its trial period.
    /// </summary>
    /// <remarks>Use this property to determine if the user has access to premium features under a trial. This
    /// is useful for customizing the user experience based on the subscription status.</remarks>
    bool InTrial { get; }

    /// <summary>
    /// Gets a value indicating whether the current subscription is a standalone trial.
    /// </summary>
    bool IsStandaloneTrial { get; }

    /// <summary>
    /// Gets a value indicating whether the current user is logged in.
    /// </summary>
    bool IsUserLogged { get; }

    /// <summary>
    /// Gets the purchase information associated with the current instance. Null is returned if purchase information is unavailable.
    /// </summary>
    IPurchaseInfo Purchase { get; }

    /// <summary>
    /// Gets an read-only collection of all subscription entities associated with the current context.
    /// </summary>
    IReadOnlyCollection<SubscriptionData> Subscriptions { get; }

    /// <summary>
    /// Gets a collection of product identifiers for subscriptions that are currently active and have reached their device limit.
    /// </summary>
    /// <remarks>Use this property to determine which subscriptions are associated with the maximum number of
    /// devices allowed for active use. This is useful for managing device-specific access or displaying relevant information
    /// to users about their subscription status. The collection contains only those subscriptions that are both active and
    /// have full device slots.</remarks>
    IReadOnlyCollection<string> SubscriptionsWithFullSlots { get; }

    /// <summary>
    /// Gets a read-only collection of add-ons that the user owns.
    /// </summary>
    IReadOnlyCollection<string> OwnedAddOns { get; }

    /// <summary>
    /// Gets a read-only dictionary that contains upgradable subscription IDs mapped to lists of SKU IDs for the premium packages to which they can be upgraded.
    /// </summary>
    IReadOnlyDictionary<string, IEnumerable<string>> UpgradableSubscriptionIds { get; }

    /// <summary>
    /// Gets a value indicating whether any subscriptions are scheduled to expire within the next three months.
    /// </summary>
    bool HasExpiringSubscriptions { get; }

    /// <summary>
    /// Gets a value indicating whether at least one subscription of the user has expired. This includes both paid and trial subscriptions.
    /// </summary>
    bool HasExpiredSubscriptions { get; }

    /// <summary>
    /// Gets a value indicating whether an upgrading subscription exists.
    /// </summary>
    bool CanUpgradeSubscription { get; }

    /// <summary>
    /// Gets a value indicating whether the current subscription is eligible for an upgrade.
    /// </summary>
    bool CanUpgrade { get; }

    /// <summary>
    /// Analyzes the user's active and expired subscriptions to determine whether the user is eligible for conversion of new trials.
    /// </summary>
    /// <returns><see langword="true"/> if the user qualifies as a non-converting user based on their subscription history;
    /// otherwise, <see langword="false"/>.</returns>
    bool IsNonConvertingUser();

    /// <summary>
    /// Attempts to retrieve details of the latest subscription that is expiring soon.
    /// </summary>
    /// <remarks>An expiring subscription is determined by evaluating the subscription's expiration date and
    /// potentially other  criteria, such as the current date or a predefined expiration window. Use this method to identify
    /// subscriptions that require urgent attention, such as renewal reminders or alerts.</remarks>
    /// <param name="subscription">When the method returns, contains the <see cref="ExpiringSubscriptionData"/> of the latest expiring subscription if
    /// one is found; otherwise, <see langword="null"/>. This parameter is passed uninitialized.</param>
    /// <returns><see langword="true"/> if an expiring subscription was found and retrieved; otherwise, <see langword="false"/>.</returns>
    bool TryGetLatestExpiringSubscription([NotNullWhen(true)] out ExpiringSubscriptionData? subscription);

    /// <summary>
    /// Attempts to retrieve the most recently expired subscription.
    /// </summary>
    /// <param name="subscription">When this method returns, contains the last expired <see cref="ExpiredSubscriptionData"/> object if found;
    /// otherwise, <see langword="null"/>. This parameter is passed uninitialized.</param>
    /// <returns><see langword="true"/> if a last expired subscription was found.</returns>
    bool TryGetLastExpiredSubscription([NotNullWhen(true)] out ExpiredSubscriptionData? subscription);

    /// <summary>
    /// Attempts to retrieve the standalone trial subscription data.
    /// </summary>
    /// <param name="standaloneTrial">When this method returns, contains the standalone trial <see cref="SubscriptionData"/> object if found;
    /// otherwise, <see langword="null"/>. This parameter is passed uninitialized.</param>
    /// <returns><see langword="true"/> if a standalone trial subscription was found.</returns>
    bool TryGetStandaloneTrial([NotNullWhen(true)] out SubscriptionData? standaloneTrial);

    #endregion

    /// <summary>
    /// Creates a PremiumSnapshot of this premium state. The properties above are live values that
    /// can change whenever Changed is raised, so reading several of them one after another may mix
    /// values from before and after an update; callers that need a consistent set of values should
    /// take one snapshot and read from it instead.
    /// </summary>
    PremiumSnapshot CreateSnapshot();
}
