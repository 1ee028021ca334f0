namespace MiraLor.Controls.Dialogs.Trial.TrialAvailability;

/// <summary>
/// Trial availability is meaningful only after Init completes, as IsInitialized reports.
/// </summary>
public interface ITrialAvailability
{
  event EventHandler TrialAvailabilityChanged;
  event EventHandler Initialized;

  /// <summary>
  /// Refresh may change this value and raise TrialAvailabilityChanged.
  /// </summary>
  public bool IsTrialAvailable { get; }
  public bool IsInitialized { get; }
  Task Init();
  Task Refresh();

  /// <summary>
  /// Method to check if a user can start the trial for a specified inApp
  /// </summary>
  /// <param name="inApp">The inApp for which to check if the trial can be started</param>
  bool CanStartTrial(string inApp);

  /// <summary>
  /// Method to get the inApps that the user can start a trial for 
  /// </summary>
  IEnumerable<string> GetInAppsWithAvailableTrial();
}
