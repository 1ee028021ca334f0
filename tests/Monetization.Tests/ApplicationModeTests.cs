/*
 * Drives ApplicationMode through TestHost, which records the dispatcher, tag-manager and settings
 * calls in Calls, and then checks the modes carried by the events. The tests cover the order of
 * dispatch, tag-manager update, ModeChanged and settings writes. They also check that repeating
 * the same inputs records nothing, that configuration is read again on Reconfigure, the CanUpgrade
 * rules for a standalone trial, and the FeatureLocker decisions by feature key.
 */
using MiraLor.AppMode;
using MiraLor.LockedFeatures;
using QuareFen.BrivoVia.Data;
using Xunit;

namespace Monetization.Tests;

public class ApplicationModeTests
{
  /// <summary>
  /// Premium and one-off keys with an expiry of DateTime.MaxValue, which is never reached.
  /// </summary>
  private static readonly PurchaseInfoModel PremiumOneOff =
    TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM", "APP-ONEOFF"), expires: DateTime.MaxValue);

  [Fact]
  public void Updates_RaiseModeChangedThroughTheDispatcher_AndWriteSettingsOnlyWhenAsked()
  {
    var host = new TestHost();
    var mode = host.CreateMode();
    var changes = new List<ApplicationModeChangedEventArgs>();
    mode.ModeChanged += (_, e) =>
    {
      host.Calls.Add("ModeChanged");
      changes.Add(e);
    };

    mode.UpdateBrivoViaPurchase(PremiumOneOff, true, []);
    // The dispatch comes first, then the tag manager hears of premium, then ModeChanged. This
    // overload records no settings write.
    Assert.Equal(["Dispatch", "AppMode=True", "ModeChanged"], host.Calls);
    // OldMode is the state before the update, and a fresh mode is not premium.
    Assert.False(changes[0].OldMode.IsPremium);
    Assert.True(changes[0].NewMode.IsPremium);
    Assert.True(changes[0].NewMode.IsOneOff);

    host.Calls.Clear();
    // An expired first purchase drops premium, so the tag manager gets False. Because
    // updateSettings is true, both settings writes follow ModeChanged.
    mode.Update(TestVerifier.Purchase(PurchaseInfoStatus.Expired), TestVerifier.Purchase(), true, [], true);
    Assert.Equal(["Dispatch", "AppMode=False", "ModeChanged", "OneOff=False,", "IsPremiumExpired=True"], host.Calls);

    host.Calls.Clear();
    // These inputs equal the previous call's, and they add nothing to Calls, not even a dispatch.
    // That is why only four entries are expected for these three calls.
    mode.Update(TestVerifier.Purchase(PurchaseInfoStatus.Expired), TestVerifier.Purchase(), true, [], true);
    // Only Available differs, and its key shows up in OwnedAddOns. Premium is unchanged, so no
    // tag-manager or settings call is recorded.
    mode.Update(TestVerifier.Purchase(PurchaseInfoStatus.Expired, available: TestVerifier.Keys("ADDON-A")), TestVerifier.Purchase(), true, [], true);
    Assert.Equal(["ADDON-A"], changes[^1].NewMode.OwnedAddOns);
    mode.UpdateDocumentIsReadOnly(true);
    Assert.Equal(["Dispatch", "ModeChanged", "Dispatch", "ModeChanged"], host.Calls);
    // A read-only document turns view mode on.
    Assert.True(changes[^1].NewMode.IsViewMode);
    Assert.True(changes[^1].NewMode.IsDocumentReadOnly);
  }

  [Fact]
  public void ConfigChanges_AreReadAgain()
  {
    var host = new TestHost();
    var mode = host.CreateMode();
    var changes = new List<ApplicationModeChangedEventArgs>();
    var watermarkChanges = 0;
    mode.ModeChanged += (_, e) => changes.Add(e);
    mode.SaveWithWatermarkChanged += (_, _) => watermarkChanges++;

    host.SaveWithWatermark = true;
    host.IsViewModeEnabled = true;
    // Reconfigure makes the mode read its providers again. Turning on watermark and view mode
    // gives exactly one SaveWithWatermarkChanged and one ModeChanged.
    host.Reconfigure();

    Assert.True(mode.SaveWithWatermark);
    Assert.Equal(1, watermarkChanges);
    Assert.True(Assert.Single(changes).NewMode.IsViewMode);
    Assert.True(mode.ViewMode.IsViewMode);

    host.AllowUpsell = true;
    host.Reconfigure();
    mode.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM")), true, []);
    // Events are cleared after the purchase, so only the event from the policy change below is
    // counted.
    changes.Clear();
    host.AllowUpsell = false;
    host.Reconfigure();
    Assert.False(mode.CanUpgrade);
    // The single event's OldMode still had CanUpgrade true, which shows that the upsell policy is
    // read again on Reconfigure.
    Assert.True(Assert.Single(changes).OldMode.CanUpgrade);
  }

  [Fact]
  public void CanUpgrade_ForPremiumStandaloneTrial_FollowsTrialConfigThenUpsellPolicy()
  {
    var host = new TestHost { TrialEnabled = true };
    var mode = host.CreateMode();
    // A subscription in trial with origin "PARTNER_TRIAL" makes the premium purchase a standalone
    // trial.
    mode.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM")), true,
      [new SubscriptionData(true, "PARTNER_TRIAL", TestVerifier.Keys("APP-PREMIUM"))]);

    Assert.True(mode.IsStandaloneTrial);
    Assert.True(mode.CanUpgrade);

    host.TrialEnabled = false;
    host.Reconfigure();
    // With the trial configuration off and upsell not allowed, the trial user can no longer
    // upgrade.
    Assert.False(mode.CanUpgrade);

    host.AllowUpsell = true;
    host.Reconfigure();
    // The upsell policy alone brings CanUpgrade back, so either source is enough.
    Assert.True(mode.CanUpgrade);
  }

  [Fact]
  public void FeatureLocker_LocksByFeatureSupport_AndPremium()
  {
    var mode = new TestHost().CreateMode();
    var locker = new FeatureLocker(mode);
    Assert.True(locker.ShouldLock(SharedPremiumFeatures.Print));
    Assert.True(locker.ShouldLock(SharedPremiumFeatures.Translate));

    // The translation key unlocks Translate even without premium.
    mode.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("OSP-W-TRANSL")), true, []);
    Assert.False(locker.ShouldLock(SharedPremiumFeatures.Translate));

    mode.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM", "OSP-W-IWORK-CONVERT")), true, []);
    Assert.False(locker.ShouldLock(SharedPremiumFeatures.Print));
    // Premium alone does not unlock ConvertFromPdf, which needs its own key, while the iWork key
    // unlocks the iWork conversion.
    Assert.True(locker.ShouldLock(SharedPremiumFeatures.ConvertFromPdf));
    Assert.False(locker.ShouldLock(SharedPremiumFeatures.ConvertFromAppleiWorkFile));
    // A premium user without translation support is reported, not locked.
    Assert.False(locker.ShouldLock(SharedPremiumFeatures.Translate));

    // Swapping the iWork key for "APP-PDF-CONVERT" flips both conversion locks.
    mode.UpdateBrivoViaPurchase(TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM", "APP-PDF-CONVERT")), true, []);
    Assert.False(locker.ShouldLock(SharedPremiumFeatures.ConvertFromPdf));
    Assert.True(locker.ShouldLock(SharedPremiumFeatures.ConvertFromAppleiWorkFile));
  }
}
