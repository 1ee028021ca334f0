/*
 * Implements in one object every host interface that ApplicationMode and PremiumState take, so
 * tests change settings through plain properties and read back the calls in Calls. UtcNow is
 * settable, so tests move the clock. InvokeAsync runs the action inline after logging a Dispatch
 * entry.
 */
using MiraLor.AppMode;
using MiraLor.Controls.Dialogs.Trial.TrialConfigProvider;
using MiraLor.TagManager.Providers;
using MiraLor.TagManager.Providers.Save;
using MiraLor.TagManager.Providers.ViewMode;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Monetization.Premium;

namespace Monetization.Tests;

/// <summary>
/// The caller's side of ApplicationMode: settings, remote configuration, upsell policy, tag manager,
/// dispatcher and clock, each recording what the library asked of it.
/// </summary>
public sealed class TestHost : IApplicationModeSettings, IViewModeConfigurationProvider, IViewModeConfiguration,
  ISaveConfigurationProvider, ISaveConfiguration, ITrialConfigurationProvider, IUpsellPolicyProvider, IUpsellPolicy,
  ITagManagerSetup, IDispatcher, IDateTimeProvider
{
  public event EventHandler Changed;

  public List<string> Calls { get; } = [];
  /// <summary>
  /// A fixed starting instant keeps results independent of the real clock.
  /// </summary>
  public DateTime UtcNow { get; set; } = new(2026, 6, 1, 0, 0, 0, DateTimeKind.Utc);

  public bool IsOneOff => false;
  public string OneOffEdition => string.Empty;
  /// <summary>
  /// The getter always reports false; each write is only logged to Calls, so a test sees what the
  /// library set.
  /// </summary>
  public bool IsPremiumExpired { get => false; set => Calls.Add($"IsPremiumExpired={value}"); }
  public bool IsViewModeEnabled { get; set; }
  public bool SignInToEdit => false;
  public bool IsSignInToEditImprovementsEnabled => false;
  public bool SaveWithWatermark { get; set; }
  public bool TrialEnabled { get; set; }
  public bool AllowUpsell { get; set; }

  /// <summary>
  /// The same object fills all eight host roles after the verifier.
  /// </summary>
  public ApplicationMode CreateMode() => new(new TestVerifier(), this, this, this, this, this, this, this, this);

  /// <summary>
  /// Raises Changed, as a remote configuration update does.
  /// </summary>
  public void Reconfigure() => Changed?.Invoke(this, EventArgs.Empty);

  public void UpdateOneOffSettings(bool isOneOff, string oneOffEdition) => Calls.Add($"OneOff={isOneOff},{oneOffEdition}");
  public IViewModeConfiguration GetViewModeConfig() => this;
  public ISaveConfiguration GetSaveConfig() => this;
  public TrialConfiguration GetTrialConfig() => new() { StandaloneTrial = new StandaloneTrial { IsEnabled = TrialEnabled } };
  /// <summary>
  /// When AllowUpsell is false, NoUpsellPolicy.Instance is returned; otherwise this host's
  /// CanUpsell, which always allows, is used.
  /// </summary>
  public IUpsellPolicy GetPolicy() => AllowUpsell ? this : NoUpsellPolicy.Instance;
  public bool CanUpsell(IPremiumState state) => true;
  public void UpdateAppMode(bool isPremium) => Calls.Add($"AppMode={isPremium}");

  /// <summary>
  /// The action runs synchronously on the calling thread, so dispatched work is finished before the
  /// returned task is seen.
  /// </summary>
  public Task InvokeAsync(Action action)
  {
    Calls.Add("Dispatch");
    action();
    return Task.CompletedTask;
  }
}
