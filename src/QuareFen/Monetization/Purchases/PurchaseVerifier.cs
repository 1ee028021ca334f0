/*
 * Answers entitlement questions about purchase records. Each check usually reads a record's
 * Features or Available dictionary through FeatureVerifier.IsFeatureSupported. Subclasses supply
 * the feature-code lists, the one-off edition and the PDF-conversion code, and may override the
 * virtual checks that default to false. Many checks are gated on IsPremium, which requires Active
 * status plus at least one PremiumFeatures code. Other checks look at the dictionaries alone.
 */
using QuareFen.BrivoVia.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.Monetization.Purchases;

public abstract class PurchaseVerifier : IPurchaseVerifier
{
	protected readonly FeatureVerifier featureVerifier;
	protected virtual IEnumerable<string> AddOnFeatures { get; } = new List<string>();
	public abstract string OneOffEdition { get; }
	public abstract string PdfConvertFeature { get; }
	protected abstract IEnumerable<string> PremiumFeatures { get; }
	protected abstract IEnumerable<string> ProductPremiumFeatures { get; }
	protected abstract IEnumerable<string> PreviousOneOffs { get; }
	/// <summary>
	/// A blank edition switches off detection of one-off features in HasOneOffFeature.
	/// </summary>
	private bool IsOneOffAllowed => !string.IsNullOrWhiteSpace(OneOffEdition);

	protected PurchaseVerifier()
	{
		this.featureVerifier = new FeatureVerifier();
	}

	public bool IsExpired(IPurchaseInfo purchase)
	{
		if (purchase == null)
		{
			return false;
		}
		return purchase.Status == PurchaseInfoStatus.Expired;
	}

	public bool IsRestrictedByDeviceLimit(IPurchaseInfo purchase)
	{
		if (purchase == null)
		{
			return false;
		}

		return purchase.Status == PurchaseInfoStatus.RestrictedByDeviceLimit;
	}

	/// <summary>
	/// An Expired record that carries premium features still returns false. A null record also
	/// returns false, without any features being read.
	/// </summary>
	public bool IsPremium(IPurchaseInfo purchase)
	{
		return purchase != null
			   && purchase.Status == PurchaseInfoStatus.Active
			   && HasAnyPremiumFeature(purchase);
	}

	/// <summary>
	/// This overload checks feature codes only, with no status involved.
	/// </summary>
	public bool IsPremium(IReadOnlyDictionary<string, string> features)
	{
		return HasAnyPremiumFeature(features);
	}

	/// <summary>
	/// Uses ProductPremiumFeatures instead of PremiumFeatures and ignores Status. It expects a
	/// non-null record.
	/// </summary>
	public bool HasAnyProductPremiumFeature(IPurchaseInfo purchase)
	{
		return HasAnyPremiumFeatureCore(ProductPremiumFeatures, purchase.Features);
	}

	public virtual bool IsUltimate(IPurchaseInfo purchase)
	{
		return false;
	}

	public virtual bool IsOCRSupported(IPurchaseInfo purchaseInfo)
	{
		return false;
	}

	public virtual bool IsRedactSupported(IPurchaseInfo purchaseInfo)
	{
		return false;
	}

	public virtual bool IsEvrotrustSupported(IPurchaseInfo purchaseInfo)
	{
		return false;
	}

	/// <summary>
	/// The edition is filled in only when HasOneOffFeature runs and matches. An active lifetime
	/// record that is premium but has no one-off feature returns true with an empty edition.
	/// </summary>
	public bool IsOneOff(IPurchaseInfo purchase, out string supportedOneOffEdition)
	{
		supportedOneOffEdition = string.Empty;

		return purchase != null &&
			   purchase.Status == PurchaseInfoStatus.Active &&
			   IsLifetimeLicense(purchase.Expires) &&
			   (HasOneOffFeature(purchase, out supportedOneOffEdition) || IsPremium(purchase));
	}

	/// <summary>
	/// Returns false for premium records before previous editions are examined.
	/// </summary>
	public bool IsPreviousOneOff(IPurchaseInfo purchase, out string previousOneOffEdition)
	{
		previousOneOffEdition = string.Empty;
		return !IsPremium(purchase) && HasAnyPreviousOneOff(purchase, out previousOneOffEdition);
	}

	public bool IsPdfConvertSupported(IPurchaseInfo purchase)
	{
		return IsPremium(purchase) && featureVerifier.IsFeatureSupported(PdfConvertFeature, purchase.Features);
	}

	public virtual bool IsConvertDocumentsToPdfSupported(IPurchaseInfo purchase)
	{
		return false;
	}

	public virtual bool IsPaidEnginesPdfConvertSupported(IPurchaseInfo purchase)
	{
		return IsPdfConvertSupported(purchase);
	}

	public virtual bool IsEditFormsPdfSupported(IPurchaseInfo purchase)
	{
		return false;
	}

	/// <summary>
	/// Reads Available rather than Features and has no premium gate. The office-suite, translation
	/// and AI-assistant checks below likewise skip that gate.
	/// </summary>
	public bool IsPdfEditingSupported(IPurchaseInfo purchase)
	{
		return featureVerifier.IsFeatureSupported("OSP-W-PDF-EXTRA", purchase.Available);
	}

	public bool IsAppleiworkFileConvertSupported(IPurchaseInfo purchase)
	{
		return IsPremium(purchase) && featureVerifier.IsFeatureSupported("OSP-W-IWORK-CONVERT", purchase.Features);
	}

	public bool IsOfficeSuitePdfSupported(IPurchaseInfo purchase)
	{
		return featureVerifier.IsFeatureSupported("OSP-W-PDF-OFFICESUITE", purchase.Features);
	}

	public bool IsAndroidSupported(IPurchaseInfo purchase)
	{
		return IsPremium(purchase) && featureVerifier.IsFeatureSupported("OSP-A", purchase.Features);
	}

	public bool IsIOSSupported(IPurchaseInfo purchase)
	{
		return IsPremium(purchase) && featureVerifier.IsFeatureSupported("OSP-I", purchase.Features);
	}

	public virtual bool IsTranslationSupported(IPurchaseInfo purchase)
	{
		return featureVerifier.IsFeatureSupported("OSP-W-TRANSL", purchase.Features);
	}

	public virtual bool IsExportToPdfSupported(IPurchaseInfo purchase)
	{
		return IsPremium(purchase) && featureVerifier.IsFeatureSupported("OSP-W-CONVERT-TO-PDF", purchase.Features);
	}

	public bool IsAIAssistantSupported(IPurchaseInfo purchase)
	{
		return featureVerifier.IsFeatureSupported("OSP-W-AI-Assistant", purchase.Features);
	}

	/// <summary>
	/// Matches add-ons against Available and keeps the order of AddOnFeatures. ToList evaluates the
	/// query once, so each later read of the result does not re-query the feature verifier.
	/// </summary>
	public IEnumerable<string> GetOwnedAddOns(IPurchaseInfo purchaseInfo)
	{
		return AddOnFeatures
			.Where(addOn => featureVerifier.IsFeatureSupported(addOn, purchaseInfo.Available))
			.ToList();
	}

	/// <summary>
	/// Only an explicit true counts; InTrial values that are null or false are ignored.
	/// </summary>
	public bool IsInTrial(IEnumerable<SubscriptionData> subscriptions)
	{
		if (subscriptions == null || !subscriptions.Any())
		{
			return false;
		}
		return subscriptions.Any(sub => sub.InTrial.HasValue && sub.InTrial.Value);
	}

	/// <summary>
	/// True only for a premium record whose premium-carrying subscriptions all have OriginId
	/// "PARTNER_TRIAL". Example: one partner-trial subscription plus one paid subscription, both
	/// with premium features, gives false.
	/// </summary>
	public bool IsStandaloneTrial(IPurchaseInfo purchaseInfo, IEnumerable<SubscriptionData> subscriptions)
	{
		if (subscriptions == null || !subscriptions.Any() || !IsPremium(purchaseInfo))
		{
			return false;
		}

		var subscriptionsWithPremiumFeature = subscriptions.Where(subscription => HasAnyPremiumFeature(subscription.Features));
		if (subscriptionsWithPremiumFeature.Any())
		{
			return subscriptionsWithPremiumFeature.All(subscription => subscription.OriginId == "PARTNER_TRIAL");
		}

		// Reached when no subscription carries a premium feature, even though the record itself is
		// premium.
		return false;
	}

	private bool HasAnyPremiumFeature(IPurchaseInfo purchase)
	{
		return HasAnyPremiumFeature(purchase.Features);
	}

	private bool HasAnyPremiumFeature(IReadOnlyDictionary<string, string> features)
	{
		return HasAnyPremiumFeatureCore(PremiumFeatures, features);
	}

	private bool HasAnyPremiumFeatureCore(IEnumerable<string> premiumFeatures, IReadOnlyDictionary<string, string> features)
	{
		// Null or empty dictionaries return false before any feature code is looked up.
		if (features == null || features.Count == 0)
		{
			return false;
		}

		var presentFeatures = features;
		return premiumFeatures.Any(feature => featureVerifier.IsFeatureSupported(feature, presentFeatures));
	}

	private bool HasAnyPreviousOneOff(IPurchaseInfo purchase, out string previousEdition)
	{
		 // When several previous editions match, their order in PreviousOneOffs decides which one
		 // is reported. A match in either Features or Available counts.
		 previousEdition = PreviousOneOffs.FirstOrDefault(feature => featureVerifier.IsFeatureSupported(feature, purchase.Features)
			    || featureVerifier.IsFeatureSupported(feature, purchase.Available))
		   ?? string.Empty;
		return !string.IsNullOrEmpty(previousEdition);
	}

	private bool HasOneOffFeature(IPurchaseInfo purchase, out string resultEdition)
	{
		if (IsOneOffAllowed
			&& featureVerifier.IsFeatureSupported(OneOffEdition, purchase.Features))
		{
			resultEdition = OneOffEdition;
		}
		else
		{
			resultEdition = string.Empty;
		}
		return !string.IsNullOrWhiteSpace(resultEdition);
	}

	/// <summary>
	/// Only the exact DateTime.MaxValue counts as lifetime; any real date, however far off, does
	/// not.
	/// </summary>
	private bool IsLifetimeLicense(DateTime expirationDateTime)
	{
		return expirationDateTime == DateTime.MaxValue;
	}
}
