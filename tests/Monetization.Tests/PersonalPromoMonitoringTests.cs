/*
 * Drives PersonalPromoMonitoring with the test class as its admission source. Its HasPersonalPromo
 * getter counts reads and can be held open by two events, so a test can stop the monitor while a
 * tick is inside the getter.
 */
using MiraLor.Controls.Dialogs.PersonalPromo;
using Xunit;

namespace Monetization.Tests;

public class PersonalPromoMonitoringTests : IPersonalPromoAdmission
{
  /// <summary>
  /// tickEntered is set on every read, and tickReleased starts set so that reads pass straight
  /// through until a test resets it.
  /// </summary>
  private readonly ManualResetEventSlim tickEntered = new();
  private readonly ManualResetEventSlim tickReleased = new(true);
  private int reads;
  private bool hasPersonalPromo;

  public bool HasPersonalPromo
  {
    get
    {
      Interlocked.Increment(ref reads);
      tickEntered.Set();
      tickReleased.Wait();
      return hasPersonalPromo;
    }
    set => hasPersonalPromo = value;
  }

  [Fact]
  public async Task Monitoring_RaisesOnlyWhenThePromoFlips_UntilStopped()
  {
    var monitoring = new PersonalPromoMonitoring(this, 20);
    var raised = 0;
    monitoring.PromoAvailabilityChanged += (_, _) => Interlocked.Increment(ref raised);

    monitoring.Start(DateTime.UtcNow.AddMilliseconds(50));
    await Task.Delay(200);
    Assert.Equal(0, raised);

    HasPersonalPromo = true;
    for (var wait = 0; wait < 100 && raised == 0; wait++)
    {
      await Task.Delay(50);
    }

    await Task.Delay(100);
    Assert.Equal(1, raised);

    monitoring.Stop();
    HasPersonalPromo = false;
    await Task.Delay(200);
    Assert.Equal(1, raised);
  }

  [Fact]
  public async Task Stop_WhileATickRuns_KeepsTheTimerFromRearming()
  {
    var monitoring = new PersonalPromoMonitoring(this, 20);
    monitoring.Start(DateTime.UtcNow.AddMilliseconds(300));
    tickEntered.Reset();
    tickReleased.Reset();

    Assert.True(tickEntered.Wait(5000));
    monitoring.Stop();
    tickReleased.Set();
    await Task.Delay(200);

    // The count of two includes the blocked tick's read; no further read after Stop shows that the
    // timer did not rearm.
    Assert.Equal(2, reads);
  }
}
