/*
 * Tests TrialAvailabilityBase through FixedTrialAvailability, whose Init and Refresh both pass the
 * same map to SetTrialProperties. The test class doubles as the logger and collects each message.
 */
using MiraLor.Controls.Dialogs.Trial.TrialAvailability;
using QuareFen.Core.Contracts.Interfaces;
using Xunit;

namespace Monetization.Tests;

public class TrialAvailabilityTests : ILogger
{
  private readonly List<string> log = [];

  public void LogInfo(string message) => log.Add(message);

  /// <summary>
  /// The caller's trial availability: it reports a fixed map as its service answer.
  /// </summary>
  private sealed class FixedTrialAvailability(ILogger logger, Dictionary<string, bool> answer) : TrialAvailabilityBase(logger)
  {
    public override Task Init() => Refresh();

    public override Task Refresh()
    {
      SetTrialProperties(answer);
      return Task.CompletedTask;
    }
  }

  [Fact]
  public async Task SetTrialProperties_DerivesAvailabilityPerInApp_AndRaisesTheEvent()
  {
    var answer = new Dictionary<string, bool> { ["a"] = false, ["b"] = true };
    var trials = new FixedTrialAvailability(this, answer);
    var raised = 0;
    trials.TrialAvailabilityChanged += (_, _) => raised++;
    // Before Init, no in-app can start a trial and the list is empty.
    Assert.False(trials.CanStartTrial("b"));
    Assert.Empty(trials.GetInAppsWithAvailableTrial());

    await trials.Init();
    // The answers do not change until Refresh runs again, so editing the map afterwards does not
    // reach the results.
    answer["b"] = false;

    Assert.True(trials.IsTrialAvailable);
    Assert.True(trials.CanStartTrial("b"));
    Assert.False(trials.CanStartTrial("a"));
    Assert.False(trials.CanStartTrial("c"));
    Assert.Equal(["b"], trials.GetInAppsWithAvailableTrial());
    Assert.Equal(1, raised);
    Assert.Equal(["Trial availability changed"], log);

    await trials.Refresh();
    Assert.False(trials.IsTrialAvailable);
    Assert.Empty(trials.GetInAppsWithAvailableTrial());
    // A second Refresh that turns every trial off raises the event again, making two in total.
    Assert.Equal(2, raised);
  }
}
