/*
 * Gives the base PurchaseVerifier this app's feature keys. The single key "PDF-PREMIUM" serves as
 * both the premium and the product-premium feature.
 */
using QuareFen.Monetization.Purchases;

namespace MonetizationExample;

/// <summary>
/// The app's own feature keys.
/// </summary>
public sealed class ExampleVerifier : PurchaseVerifier
{
  public override string OneOffEdition => "PDF-ONEOFF";
  public override string PdfConvertFeature => "PDF-CONVERT";
  protected override IEnumerable<string> PremiumFeatures => ["PDF-PREMIUM"];
  protected override IEnumerable<string> ProductPremiumFeatures => ["PDF-PREMIUM"];
  protected override IEnumerable<string> PreviousOneOffs => ["PDF-2024"];
}
