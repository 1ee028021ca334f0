using QuareFen.BrivoVia.Data;
using QuareFen.Monetization.Premium;
using Xunit;

namespace Monetization.Tests;

public class PremiumStateTests
{
  [Fact]
  public void Update_SetsPremiumFromVerifier_AndRaisesChangedOnlyWhenSnapshotDiffers()
  {
    var state = new PremiumState(new TestVerifier(), new TestClock(), false, null);
    var raised = new List<PremiumStateChangedEventArgs>();
    state.Changed += (_, e) => raised.Add(e);
    var premium = TestVerifier.Purchase(features: TestVerifier.Keys("APP-PREMIUM"));

    state.Update(premium, TestVerifier.Purchase(PurchaseInfoStatus.Expired), true, [], true);
    state.Update(premium, TestVerifier.Purchase(PurchaseInfoStatus.Expired), true, [], true);

    Assert.True(state.IsPremium);
    var change = Assert.Single(raised);
    Assert.False(change.OldState.IsPremium);
    Assert.True(change.NewState.IsPremium);
    Assert.True(change.UpdateSettings);
  }
}
