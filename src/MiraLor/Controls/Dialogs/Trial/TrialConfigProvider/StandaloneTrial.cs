namespace MiraLor.Controls.Dialogs.Trial.TrialConfigProvider;

/// <summary>
/// Whether the standalone trial is offered.
/// </summary>
public class StandaloneTrial
{
  public bool IsEnabled { get; set; }
}
