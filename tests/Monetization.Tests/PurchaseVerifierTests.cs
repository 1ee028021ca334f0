/*
 * Checks the feature-key rules of PurchaseVerifier through the keys of TestVerifier. Premium needs
 * Active status and a premium key whose value is exactly "yes", and one-off needs a lifetime
 * expiry. PDF editing and add-ons are read from the available map, and the standalone trial check
 * looks at a separate subscription list.
 */
using QuareFen.BrivoVia.Data;
using Xunit;

namespace Monetization.Tests;

public class PurchaseVerifierTests
{
  private readonly TestVerifier verifier = new();

  [Fact]
  public void Premium_NeedsActiveStatusAndAPremiumKeySetToYes()
  {
    Assert.True(verifier.IsPremium(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM"))));
    // The value comparison is case-sensitive, so "Yes" does not count.
    Assert.False(verifier.IsPremium(TestVerifier.Purchase(features: new Dictionary<string, string> { ["APP-PREMIUM"] = "Yes" })));
    Assert.False(verifier.IsPremium(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PRODUCT"))));

    // An expired record is neither premium nor device-limited, yet it still reports its product
    // premium key.
    var expired = TestVerifier.Purchase(PurchaseInfoStatus.Expired, TestVerifier.Keys("APP-PREMIUM", "APP-PRODUCT"));
    Assert.False(verifier.IsPremium(expired));
    Assert.True(verifier.IsExpired(expired));
    Assert.False(verifier.IsRestrictedByDeviceLimit(expired));
    Assert.True(verifier.HasAnyProductPremiumFeature(expired));
    Assert.True(verifier.IsRestrictedByDeviceLimit(TestVerifier.Purchase(PurchaseInfoStatus.RestrictedByDeviceLimit)));
  }

  [Fact]
  public void OneOff_OnlyWithLifetimeExpiry_AndPremiumIsNeverAPreviousOneOff()
  {
    // Only DateTime.MaxValue counts as lifetime, and one day less fails. A premium record with
    // lifetime expiry also counts as one-off, but with an empty edition.
    Assert.True(verifier.IsOneOff(TestVerifier.Purchase(features: TestVerifier.Keys("APP-ONEOFF"), expires: DateTime.MaxValue), out var edition));
    Assert.Equal("APP-ONEOFF", edition);
    Assert.True(verifier.IsOneOff(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM"), expires: DateTime.MaxValue), out edition));
    Assert.Equal(string.Empty, edition);
    Assert.False(verifier.IsOneOff(TestVerifier.Purchase(features: TestVerifier.Keys("APP-ONEOFF"), expires: DateTime.MaxValue.AddDays(-1)), out _));

    // APP-2019 is reported even though it is given second, which matches the first entry of
    // PreviousOneOffs.
    Assert.True(verifier.IsPreviousOneOff(TestVerifier.Purchase(available: TestVerifier.Keys("APP-2021", "APP-2019")), out var previous));
    Assert.Equal("APP-2019", previous);
    // With the premium key among the features, the check fails and the out value is set to empty
    // rather than left unset.
    Assert.False(verifier.IsPreviousOneOff(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM", "APP-2019")), out previous));
    Assert.Equal(string.Empty, previous);
  }

  [Fact]
  public void PdfEditingAndAddOns_ReadAvailable_InAddOnFeaturesOrder()
  {
    // The PDF extra key in features does not enable PDF editing. Only the available map counts,
    // and there it counts even on an expired record.
    var purchase = TestVerifier.Purchase(features: TestVerifier.Keys("OSP-W-PDF-EXTRA"), available: TestVerifier.Keys("ADDON-A", "ADDON-B", "ADDON-C"));

    Assert.False(verifier.IsPdfEditingSupported(purchase));
    Assert.True(verifier.IsPdfEditingSupported(TestVerifier.Purchase(PurchaseInfoStatus.Expired, available: TestVerifier.Keys("OSP-W-PDF-EXTRA"))));
    // Owned add-ons follow the AddOnFeatures order, B before A, and ADDON-C is left out because it
    // is not in that list.
    Assert.Equal(["ADDON-B", "ADDON-A"], verifier.GetOwnedAddOns(purchase));
  }

  [Fact]
  public void StandaloneTrial_OnlyWhenEveryPremiumSubscriptionIsAPartnerTrial()
  {
    var premium = TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM"));
    var partnerTrial = new SubscriptionData(true, "PARTNER_TRIAL", TestVerifier.Keys("APP-PREMIUM"));
    var storeAddOn = new SubscriptionData(false, "STORE", TestVerifier.Keys("ADDON-A"));

    // A partner trial beside a store add-on counts as standalone. A store subscription with the
    // premium key, a list without the partner trial, or a purchase that is not premium each make
    // it false.
    Assert.True(verifier.IsStandaloneTrial(premium, [partnerTrial, storeAddOn]));
    Assert.False(verifier.IsStandaloneTrial(premium, [partnerTrial, new SubscriptionData(false, "STORE", TestVerifier.Keys("APP-PREMIUM"))]));
    Assert.False(verifier.IsStandaloneTrial(premium, [storeAddOn]));
    Assert.False(verifier.IsStandaloneTrial(TestVerifier.Purchase(), [partnerTrial]));
  }
}
