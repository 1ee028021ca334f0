using MiraLor.AppMode;
using MiraLor.Controls.Dialogs.Trial.TrialConfigProvider;
using MiraLor.TagManager.Providers;
using MiraLor.TagManager.Providers.Save;
using MiraLor.TagManager.Providers.ViewMode;
using QuareFen.Core.Contracts.Interfaces;

namespace MonetizationExample;

/// <summary>
/// The caller's side of ApplicationMode: settings kept in memory, fixed remote configuration, a
/// tag manager that logs, a dispatcher that runs the action at once and the system clock.
/// </summary>
public sealed class AppModeCaller : IApplicationModeSettings, IViewModeConfigurationProvider, IViewModeConfiguration,
  ISaveConfigurationProvider, ISaveConfiguration, ITrialConfigurationProvider, ITagManagerSetup, IDispatcher, IDateTimeProvider
{
  public event EventHandler Changed { add { } remove { } }

  public bool IsOneOff { get; private set; }
  public string OneOffEdition { get; private set; } = string.Empty;
  public bool IsPremiumExpired { get; set; }
  public bool IsViewModeEnabled => true;
  public bool SignInToEdit => false;
  public bool IsSignInToEditImprovementsEnabled => false;
  public bool SaveWithWatermark => true;
  public DateTime UtcNow => DateTime.UtcNow;

  public void UpdateOneOffSettings(bool isOneOff, string oneOffEdition) => (IsOneOff, OneOffEdition) = (isOneOff, oneOffEdition);
  public IViewModeConfiguration GetViewModeConfig() => this;
  public ISaveConfiguration GetSaveConfig() => this;
  public TrialConfiguration GetTrialConfig() => new();
  public void UpdateAppMode(bool isPremium) => Console.WriteLine($"Tag manager: premium {isPremium}");

  public Task InvokeAsync(Action action)
  {
    action();
    return Task.CompletedTask;
  }
}
