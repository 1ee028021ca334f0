using MiraLor.Controls.Dialogs.PersonalPromo;
using Xunit;

namespace Monetization.Tests;

public class PersonalPromoMonitoringTests : IPersonalPromoAdmission
{
  public bool HasPersonalPromo { get; set; }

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
}
