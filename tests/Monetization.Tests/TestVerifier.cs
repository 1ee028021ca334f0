/*
 * Gives PurchaseVerifier a fixed set of feature keys and offers tests two builders. Keys maps each
 * given key to "yes", and Purchase assembles a PurchaseInfoModel that defaults to Active status,
 * empty key maps and a fixed expiry.
 */
using QuareFen.BrivoVia.Data;
using QuareFen.Monetization.Purchases;

namespace Monetization.Tests;

/// <summary>
/// The caller's verifier: its own feature keys, as an app built on the library supplies them.
/// </summary>
public sealed class TestVerifier : PurchaseVerifier
{
  public override string OneOffEdition => "APP-ONEOFF";
  public override string PdfConvertFeature => "APP-PDF-CONVERT";
  protected override IEnumerable<string> PremiumFeatures => ["APP-PREMIUM"];
  protected override IEnumerable<string> ProductPremiumFeatures => ["APP-PRODUCT"];
  protected override IEnumerable<string> PreviousOneOffs => ["APP-2019", "APP-2021"];
  /// <summary>
  /// B is listed before A so that tests can check that owned add-ons follow this order and not the
  /// purchase's order.
  /// </summary>
  protected override IEnumerable<string> AddOnFeatures => ["ADDON-B", "ADDON-A"];

  public static Dictionary<string, string> Keys(params string[] yesKeys) => yesKeys.ToDictionary(key => key, _ => "yes");

  public static PurchaseInfoModel Purchase(
    PurchaseInfoStatus status = PurchaseInfoStatus.Active,
    IReadOnlyDictionary<string, string> features = null,
    DateTime? expires = null,
    IReadOnlyDictionary<string, string> available = null,
    int storageTier = 0,
    string plan = "plan",
    ExpiringSubscriptionData[] expiring = null,
    ExpiredSubscriptionData[] expired = null)
  {
    // Storage size is a hundred per tier, so tier 3 gives 300. The plan text fills two arguments,
    // and the last argument is left null.
    return new PurchaseInfoModel(status, plan, expires ?? new DateTime(2030, 1, 1), features ?? Keys(), available ?? Keys(),
      storageTier * 100L, storageTier, plan, expiring, expired, null);
  }
}
