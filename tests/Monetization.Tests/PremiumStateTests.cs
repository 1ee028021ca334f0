/*
 * Checks PremiumState, built over TestVerifier and a TestHost clock, as purchase records arrive
 * through Update and UpdateBrivoViaPurchase. It covers merging two records with one Changed event
 * per real difference, and the fourteen-day winback window after the latest expiry. It also covers
 * picks from the subscription history and the upgradable subscription list.
 */
using QuareFen.BrivoVia.Data;
using QuareFen.Monetization.Premium;
using Xunit;

namespace Monetization.Tests;

public class PremiumStateTests
{
  private static readonly DateTime Expiry = new(2026, 5, 1, 0, 0, 0, DateTimeKind.Utc);

  /// <summary>
  /// Expiry has UTC kind, so the DateTimeOffset has zero offset and the Unix milliseconds match the
  /// same instant.
  /// </summary>
  private static long UnixMs(DateTime time) => new DateTimeOffset(time).ToUnixTimeMilliseconds();

  [Fact]
  public void Update_ConsolidatesBothRecords_AndRaisesChangedOnlyWhenSnapshotDiffers()
  {
    var state = new PremiumState(new TestVerifier(), new TestHost(), false, null);
    var raised = new List<PremiumStateChangedEventArgs>();
    state.Changed += (_, e) => raised.Add(e);
    var premium = TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM", "APP-PDF-CONVERT"));

    // An expired record plus a premium one gives premium, with PDF convert from the
    // APP-PDF-CONVERT key. The identical second call changes nothing, so only one event is raised.
    state.Update(TestVerifier.Purchase(PurchaseInfoStatus.Expired), premium, true, [], true);
    state.Update(TestVerifier.Purchase(PurchaseInfoStatus.Expired), premium, true, [], true);

    Assert.True(state.IsPremium);
    Assert.True(state.IsPdfConvertSupported);
    Assert.False(state.IsPremiumExpired);
    var change = Assert.Single(raised);
    Assert.False(change.OldState.IsPremium);
    Assert.True(change.NewState.IsPremium);
    Assert.True(change.UpdateSettings);
  }

  [Fact]
  public void IsInWinback_HoldsForFourteenDaysAfterTheLastExpiry()
  {
    var clock = new TestHost();
    var state = new PremiumState(new TestVerifier(), clock, false, null);
    var expired = new ExpiredSubscriptionData(UnixMs(Expiry), false, 1, false);
    // The window is measured from the later expired entry, Expiry, since the other one ended forty
    // days before it.
    state.UpdateBrivoViaPurchase(TestVerifier.Purchase(expired: [new(UnixMs(Expiry.AddDays(-40)), false, 1, false), expired]), true, []);

    // The boundary is inclusive: exactly fourteen days after expiry is inside, while one second
    // later or any time before expiry is outside.
    clock.UtcNow = Expiry.AddDays(14);
    Assert.True(state.IsInWinback);
    clock.UtcNow = Expiry.AddDays(14).AddSeconds(1);
    Assert.False(state.IsInWinback);
    clock.UtcNow = Expiry.AddDays(-1);
    Assert.False(state.IsInWinback);
    // The last expired subscription comes back as the same instance that was passed in.
    Assert.True(state.TryGetLastExpiredSubscription(out var last));
    Assert.Same(expired, last);
  }

  [Fact]
  public void SubscriptionHistory_PicksLatestExpiring_StandaloneTrial_AndNonConvertingUser()
  {
    var state = new PremiumState(new TestVerifier(), new TestHost(), false, null);
    Assert.False(state.TryGetLatestExpiringSubscription(out _));

    var trial = new SubscriptionData(true, "PARTNER_TRIAL", TestVerifier.Keys("APP-PREMIUM"));
    // Among expiring times 10, 30 and 20, the largest is picked regardless of order. The partner
    // trial is the standalone trial because the STORE subscription carries no feature keys.
    state.UpdateBrivoViaPurchase(
      TestVerifier.Purchase(expiring: [new(10), new(30), new(20)], expired: [new(5, true, 1, false), new(6, false, 3, false)]),
      false, [new SubscriptionData(false, "STORE", null), trial]);

    Assert.True(state.TryGetLatestExpiringSubscription(out var latest));
    Assert.Equal(30, latest.ExpirationTime);
    Assert.True(state.TryGetStandaloneTrial(out var standalone));
    Assert.Same(trial, standalone);
    Assert.True(state.InTrial);
    // Only a trial and a team subscription expired, so no paid personal one was ever converted.
    Assert.True(state.IsNonConvertingUser());

    // A single expired entry with null as its second argument is expected to count as a converted
    // subscription.
    state.UpdateBrivoViaPurchase(TestVerifier.Purchase(expired: [new(5, null, 1, false)]), false, []);
    Assert.False(state.IsNonConvertingUser());

    // An active premium record also clears the flag, even with no expired history.
    state.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM")), false, []);
    Assert.False(state.IsNonConvertingUser());
  }

  [Fact]
  public void UpdateUpgradableSubscriptionIds_SetsCanUpgradeSubscription_AndFirstOfSkipsEmptyLists()
  {
    var state = new PremiumState(new TestVerifier(), new TestHost(), false, null);
    state.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM")), true, []);
    var raised = 0;
    state.Changed += (_, e) => raised++;

    // Entries whose ID list is null or empty do not count as upgradable, so the snapshot stays the
    // same and no event is raised.
    state.UpdateUpgradableSubscriptionIds(new Dictionary<string, IEnumerable<string>> { ["a"] = null, ["b"] = [] });
    Assert.False(state.CanUpgradeSubscription);
    Assert.Null(UpgradableSubscription.FirstOf(state));
    Assert.Equal(0, raised);

    state.UpdateUpgradableSubscriptionIds(new Dictionary<string, IEnumerable<string>> { ["a"] = [], ["b"] = ["sku-1", "sku-2"] });
    Assert.True(state.CanUpgradeSubscription);
    Assert.True(state.CanUpgrade);
    // FirstOf takes the first ID of the first non-empty list in dictionary order, skipping the
    // empty "a" entry.
    Assert.Equal(new UpgradableSubscription("b", "sku-1"), UpgradableSubscription.FirstOf(state));
    Assert.Equal(1, raised);
  }
}
