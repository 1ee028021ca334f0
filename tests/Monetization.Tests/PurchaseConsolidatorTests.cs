/*
 * Tests PurchaseConsolidator, which reduces several purchase records to one. Priority runs from
 * premium to device-limited to expired, and finally to the first record, returned as an equal
 * copy. Several premium records are merged field by field, and empty or null input throws.
 */
using QuareFen.BrivoVia.Data;
using QuareFen.Monetization.Purchases;
using Xunit;

namespace Monetization.Tests;

public class PurchaseConsolidatorTests
{
  private readonly PurchaseConsolidator consolidator = new(new TestVerifier());

  [Fact]
  public void Consolidate_PrefersPremium_ThenDeviceLimit_ThenExpired_ThenTheFirst()
  {
    var free = TestVerifier.Purchase(plan: "free");
    var expired = TestVerifier.Purchase(PurchaseInfoStatus.Expired, plan: "expired");
    var limited = TestVerifier.Purchase(PurchaseInfoStatus.RestrictedByDeviceLimit, plan: "limited");
    var premium = TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM"), plan: "premium");

    Assert.Equal("premium", consolidator.Consolidate(expired, limited, premium).PlanName);
    Assert.Equal("limited", consolidator.Consolidate(free, expired, limited).PlanName);
    Assert.Equal("expired", consolidator.Consolidate(free, expired).PlanName);
    // Two plain records with no premium, device limit or expiry fall back to the first, which
    // comes back equal to the input but as a different instance.
    var first = consolidator.Consolidate(free, TestVerifier.Purchase(plan: "second"));
    Assert.Equal(free, first);
    Assert.NotSame(free, first);
  }

  [Fact]
  public void Consolidate_MergesPremiumRecords()
  {
    var low = TestVerifier.Purchase(
      features: new Dictionary<string, string> { ["APP-PREMIUM"] = "yes", ["X"] = "no" }, expires: new DateTime(2031, 1, 1),
      storageTier: 1, plan: "low", expiring: [new(100), new(200)], expired: [new(1, false, 1, false)]);
    var high = TestVerifier.Purchase(
      PurchaseInfoStatus.Active, new Dictionary<string, string> { ["APP-PREMIUM"] = "yes", ["X"] = "yes", ["Y"] = "no" },
      new DateTime(2030, 1, 1), TestVerifier.Keys("ADDON-A"), storageTier: 3, plan: "high", expiring: [new(200), new(300)]);

    // Per the assertions, a feature is yes if any record says yes (X), and the plan name and
    // storage come from the higher tier (3, so 300). Expires takes the later value, expiring
    // entries are joined with the shared 200 kept once, and expired entries are carried over.
    var merged = consolidator.Consolidate(low, high);

    Assert.Equal(new Dictionary<string, string> { ["APP-PREMIUM"] = "yes", ["X"] = "yes", ["Y"] = "no" }, merged.Features);
    Assert.Equal(TestVerifier.Keys("ADDON-A"), merged.Available);
    Assert.Equal(("high", 300L, 3), (merged.PlanName, merged.StorageSize, merged.StorageTier));
    Assert.Equal(new DateTime(2031, 1, 1), merged.Expires);
    Assert.Equal([100L, 200L, 300L], merged.ExpiringSubscriptions.Select(subscription => subscription.ExpirationTime));
    Assert.Single(merged.ExpiredSubscriptions);
  }

  [Fact]
  public void Consolidate_RefusesEmptyOrNullInput()
  {
    // A missing argument list throws ArgumentException, while a null record inside a non-empty
    // list throws ArgumentNullException.
    Assert.Throws<ArgumentException>(() => consolidator.Consolidate());
    Assert.Throws<ArgumentException>(() => consolidator.Consolidate(null));
    Assert.Throws<ArgumentNullException>(() => consolidator.Consolidate(TestVerifier.Purchase(), null));
  }
}
