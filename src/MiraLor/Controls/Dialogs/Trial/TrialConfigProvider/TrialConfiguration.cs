namespace MiraLor.Controls.Dialogs.Trial.TrialConfigProvider;

/// <summary>
/// Remote configuration of trials.
/// </summary>
public class TrialConfiguration
{
  public StandaloneTrial StandaloneTrial { get; set; } = new();
}
