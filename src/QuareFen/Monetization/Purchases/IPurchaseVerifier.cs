using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Packages;

namespace QuareFen.Monetization.Purchases;

/// <summary>
/// Defines methods for verifying premium access, feature availability, and subscription status based on purchase information.
/// </summary>
/// <remarks>Implementations of this interface provide logic to determine whether a user has access to premium features,
/// is eligible for upgrades, or is subject to device or expiration restrictions. These checks are typically used to enforce
/// feature gating, upsell workflows, or to notify users of their subscription status. All methods expect purchase data
/// conforming to the application's standard purchase model.</remarks>
public interface IPurchaseVerifier
{
    #region General
    /// <summary>
    /// Gets the edition identifier for the one-off configuration.
    /// </summary>
    string OneOffEdition { get; }

    /// <summary>
    /// Determines whether the specified purchase information indicates a premium (paid) status.
    /// </summary>
    /// <param name="purchase">The purchase information to evaluate. Cannot be null.</param>
    /// <returns>true if the purchase information represents a premium purchase; otherwise, false.</returns>
    bool IsPremium(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether the specified set of feature names indicates premium access.
    /// </summary>
    /// <remarks>This method is typically used to check if a user has premium features associated with their
    /// account. The logic for identifying premium features depends on the application's implementation.</remarks>
    /// <param name="features">A read-only dictionary mapping feature names to their values. Each key represents a feature name, and each value
    /// represents its corresponding setting or permission.</param>
    /// <returns>true if the features include any that are recognized as premium features; otherwise, false.</returns>
    bool IsPremium(IReadOnlyDictionary<string, string> features);

    /// <summary>
    /// Determines whether the specified product includes any premium features in its purchase information.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for premium content. Includes product details and applicable discounts.</param>
    /// <returns>true if the product or its discounts include any premium features; otherwise, false.</returns>
    bool HasAnyProductPremiumFeature(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether the ultimate edition tier is currently available for purchase in the current environment.
    /// </summary>
    /// <param name="purchase">The purchase information identifying the user and environment. Cannot be null.</param>
    /// <returns>true if the ultimate tier is available for purchase; otherwise, false.</returns>
    bool IsUltimate(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether a user's premium edition is still active based on the provided purchase information.
    /// </summary>
    /// <param name="purchase">The purchase information including the signature of the user's premium edition. Cannot be null.</param>
    /// <returns>true if the premium edition is active; otherwise, false.</returns>
    bool IsExpired(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether the application restricts access based on the number of devices associated with the user's purchase.
    /// </summary>
    /// <param name="purchase">The purchase information.</param>
    /// <returns>true if device limit restrictions apply; otherwise, false.</returns>
    bool IsRestrictedByDeviceLimit(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether the specified purchase information indicates a one-off purchase for a supported edition.
    /// </summary>
    /// <remarks>Use this method to identify if a user's purchase qualifies as a one-off (non-recurring) purchase
    /// for any of the supported editions. The supportedOneOffEdition parameter is only set if the purchase is a valid
    /// one-off for a recognized edition.</remarks>
    /// <param name="purchase">The purchase information to evaluate. Cannot be null.</param>
    /// <param name="supportedOneOffEdition">When this method returns, contains the name of the supported one-off edition if the purchase is valid for one.
    /// Otherwise, contains null. This parameter is passed uninitialized.</param>
    /// <returns>true if the purchase is a valid one-off for a supported edition; otherwise, false.</returns>
    bool IsOneOff(IPurchaseInfo purchase, out string supportedOneOffEdition);

    /// <summary>
    /// Determines whether the provided purchase information corresponds to a previous one-off edition.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate. Must not be null.</param>
    /// <param name="previousOneOffEdition">When this method returns, contains the name of the previous one-off edition if the purchase is valid; otherwise, null.</param>
    /// <returns>true if the purchase information is for a previous one-off edition; otherwise, false.</returns>
    bool IsPreviousOneOff(IPurchaseInfo purchaseInfo, out string previousOneOffEdition);
    #endregion

    #region Office Suite and Productivity Suite
    /// <summary>
    /// Determines whether PDF conversion is supported for the specified purchase or subscription.
    /// </summary>
    /// <param name="purchase">The purchase information to evaluate for PDF conversion support.</param>
    /// <returns>true if PDF conversion is supported for the given purchase; otherwise, false.</returns>
    bool IsPdfConvertSupported(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether PDF support is available for the specified purchase.
    /// </summary>
    /// <remarks>Use this method to check if PDF features, such as exporting or converting documents to PDF, are
    /// available for a given purchase. The logic for determining support may depend on the contents of the purchase, such as
    /// included features or purchase type. Always pass a valid purchase object to avoid errors.</remarks>
    /// <param name="purchase">The purchase information to evaluate. Must not be null.</param>
    /// <returns>true if PDF support is available for the specified purchase; otherwise, false.</returns>
    bool IsOfficeSuitePdfSupported(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether the specified purchase enables conversion of documents to PDF format.
    /// </summary>
    /// <param name="purchase">The purchase information to evaluate for PDF conversion support.</param>
    /// <returns>true if the purchase includes PDF conversion functionality; otherwise, false.</returns>
    bool IsConvertDocumentsToPdfSupported(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether the specified purchase enables PDF conversion using Aspose engine.
    /// </summary>
    /// <param name="purchase">The purchase information to evaluate for PDF conversion capabilities.</param>
    /// <returns>true if the purchase supports PDF conversion using Aspose engine; otherwise, false.</returns>
    bool IsPaidEnginesPdfConvertSupported(IPurchaseInfo purchase);

    /// <summary>
    /// Determures whether the Apple iWork file conversion is supported for the specified purchase.
    /// </summary>
    /// <param name="purchase">The purchase to evaluate for PDF conversion capabilities.</param>
    /// <returns>true if the purchase supports PDF conversion of Apple iWork files using Aspose engine; otherwise, false.</returns>
    bool IsAppleiworkFileConvertSupported(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether the specified purchase enables editing of PDF documents.
    /// </summary>
    /// <param name="purchase">The purchase information to evaluate for PDF editing capabilities.</param>
    /// <returns>true if the purchase includes PDF editing functionality; otherwise, false.</returns>
    bool IsPdfEditingSupported(IPurchaseInfo purchase);

    /// <summary>
    /// Determines whether editing forms within a PDF document is supported for the specified purchase information.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information containing PDF feature details. Cannot be null.</param>
    /// <returns>true if editing forms in a PDF is supported by the provided purchase; otherwise, false.</returns>
    bool IsEditFormsPdfSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether an Android version of the product is supported based on the provided purchase information.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for Android support.</param>
    /// <returns>true if the purchase includes Android support; otherwise, false.</returns>
    bool IsAndroidSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether iOS platform is supported for the specified purchase.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for iOS compatibility.</param>
    /// <returns>true if the purchase supports based on supported features; otherwise, false.</returns>
    bool IsIOSSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether the specified purchase enables translation features.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for translation support.</param>
    /// <returns>true if the purchase includes translation support; otherwise, false.</returns>
    bool IsTranslationSupported(IPurchaseInfo purchaseInfo);
    #endregion

    #region Add-Ons
    /// <summary>
    /// Gets the collection of add-on SKUs owned by the specified purchase.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for add-on ownership.</param>
    /// <returns>An enumerable collection of add-on SKU strings owned by the purchase. Returns an empty collection if no add-ons are owned.</returns>
    IEnumerable<string> GetOwnedAddOns(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether the AI assistant feature is supported by the active subscription.
    /// </summary>
    /// <param name="purchaseInfo">The purchase.</param>
    /// <returns>True if the AI assistant service is included in the subscription and is not expired, false otherwise.</returns>
    bool IsAIAssistantSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether the specified set of subscriptions includes any that are currently in a trial period.
    /// </summary>
    /// <param name="subscriptions">The collection of subscriptions to evaluate for a trial period.</param>
    /// <returns><see langword="true"/> if at least one subscription in the collection is in a trial period; otherwise, <see langword="false"/>.</returns>
    bool IsInTrial(IEnumerable<SubscriptionData> subscriptions);

    /// <summary>
    /// Determines whether the specified collection contains a standalone trial subscription.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for pending premium verification status.</param>
    /// <param name="subscriptions">The collection of subscriptions to examine for standalone trial status.</param>
    /// <returns><see langword="true"/> if the collection includes at least one subscription identified as a standalone trial;
    /// otherwise, <see langword="false"/>.</returns>
    bool IsStandaloneTrial(IPurchaseInfo purchaseInfo, IEnumerable<SubscriptionData> subscriptions);

    /// <summary>
    /// Determines whether optical character recognition (OCR) compatibility is supported for the specified purchase.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for OCR compatibility.</param>
    /// <returns>true if the purchase is compatible with OCR functionality; otherwise, false.</returns>
    bool IsOCRSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether the specified purchase is compatible with redaction functionality.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for redaction compatibility.</param>
    /// <returns>true if the purchase is compatible with redaction; otherwise, false.</returns>
    bool IsRedactSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether the Evrotrust service is supported for the provided purchase information.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information to evaluate for Evrotrust support.</param>
    /// <returns>true if the Evrotrust service is supported; otherwise, false.</returns>
    bool IsEvrotrustSupported(IPurchaseInfo purchaseInfo);

    /// <summary>
    /// Determines whether PDF export functionality is supported for the specified purchase information.
    /// </summary>
    /// <param name="purchaseInfo">The purchase information containing feature details. Cannot be null.</param>
    /// <returns>true if exporting a document to PDF is supported by the provided purchase; otherwise, false.</returns>
    bool IsExportToPdfSupported(IPurchaseInfo purchaseInfo);
    
    #endregion
}
