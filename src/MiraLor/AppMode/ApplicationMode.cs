/*
 * Extends PremiumState with view-mode, watermark, trial and upsell state, and reports combined
 * mode changes. The constructor loads the current configuration from four providers, subscribes to
 * their Changed events and computes ViewMode once. Each mutating path follows the same order:
 * snapshot before, mutate, recompute ViewMode when its inputs changed, snapshot after, then
 * FireModeChangedIfNeeded. That method posts ModeChanged to the UI dispatcher only when the two
 * snapshots differ. Save-config changes skip snapshots and raise SaveWithWatermarkChanged
 * directly.
 */
using MiraLor.TagManager.Providers;
using MiraLor.TagManager.Providers.Save;
using MiraLor.TagManager.Providers.ViewMode;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Monetization.Purchases;
using QuareFen.Monetization.Premium;
using MiraLor.Controls.Dialogs.Trial.TrialConfigProvider;

namespace MiraLor.AppMode;

public class ApplicationMode : PremiumState, IApplicationMode
{
    private readonly IApplicationModeSettings appModeSettings;
    private readonly IViewModeConfigurationProvider viewModeProvider;
    private readonly ISaveConfigurationProvider saveProvider;
    private readonly ITrialConfigurationProvider trialConfigProvider;
    private readonly IUpsellPolicyProvider upsellPolicyProvider;
    private readonly ITagManagerSetup tagManagerSetup;
    private readonly IDispatcher uiDispatcher;

    /// <summary>
    /// Cached provider configuration, loaded in the constructor and replaced only by the matching
    /// Changed handler; CanUpgrade, SaveWithWatermark and UpdateViewMode read these caches instead
    /// of querying the providers.
    /// </summary>
    private IViewModeConfiguration viewModeConfig;
    private ISaveConfiguration saveConfig;
    private StandaloneTrial standaloneTrialConfig;
    private IUpsellPolicy upsellPolicy;

    /// <summary>
    /// Document flags fed into ViewMode.Update and into each snapshot; both stay false until the
    /// Update methods below set them.
    /// </summary>
    private bool isDocumentReadOnly;
    private bool isDocumentCreatedInThisSession;

    public ViewModeService ViewMode { get; } = new ViewModeService();

    public ApplicationMode(
        IPurchaseVerifier purchaseVerifier,
        IDateTimeProvider dateTimeProvider,
        IApplicationModeSettings appModeSettings,
        IViewModeConfigurationProvider viewModeProvider,
        ISaveConfigurationProvider saveProvider,
        ITrialConfigurationProvider trialConfigProvider,
        IUpsellPolicyProvider upsellPolicyProvider,
        ITagManagerSetup tagManagerSetup,
        IDispatcher uiDispatcher)
        : base(purchaseVerifier, dateTimeProvider, appModeSettings.IsOneOff, appModeSettings.OneOffEdition)
    {
        this.appModeSettings = appModeSettings;
        this.viewModeProvider = viewModeProvider;
        this.saveProvider = saveProvider;
        this.trialConfigProvider = trialConfigProvider;
        this.upsellPolicyProvider = upsellPolicyProvider;
        this.tagManagerSetup = tagManagerSetup;
        this.uiDispatcher = uiDispatcher;
        // All caches must be filled before the UpdateViewMode call at the end of the constructor,
        // because it dereferences viewModeConfig.
        viewModeConfig = this.viewModeProvider.GetViewModeConfig();
        saveConfig = this.saveProvider.GetSaveConfig();
        standaloneTrialConfig = this.trialConfigProvider.GetTrialConfig().StandaloneTrial;
        upsellPolicy = this.upsellPolicyProvider.GetPolicy();

        this.viewModeProvider.Changed += ViewModeProviderConfigChanged;
        this.saveProvider.Changed += SaveProviderConfigChanged;
        this.trialConfigProvider.Changed += TrialConfigChanged;
        this.upsellPolicyProvider.Changed += UpsellPolicyChanged;

        // Initial computation only; no ModeChanged is raised because there is no earlier snapshot
        // to compare with.
        UpdateViewMode();
    }

    public event EventHandler<ApplicationModeChangedEventArgs>? ModeChanged;
    public event EventHandler? SaveWithWatermarkChanged;

    public bool SaveWithWatermark => saveConfig.SaveWithWatermark;

    public override bool CanUpgrade
    {
        get
        {
            // When the base allows upgrading, the result is true. Otherwise an enabled standalone
            // trial also yields true, and in every other case the upsell policy decides. Example:
            // base false, IsStandaloneTrial true, trial disabled, so CanUpsell(this) gives the
            // answer.
            if (!base.CanUpgrade)
            {
                //For standalone trial we show the dialog for min one app. The trial might be disabled in showcase mode
                //which will result in showing the button to unlock all features without unlocking this feature.
                if (!IsStandaloneTrial || !standaloneTrialConfig.IsEnabled)
                {
                    return upsellPolicy.CanUpsell(this);
                }
            }

            return true;
        }
    }

    public void UpdateDocumentIsReadOnly(bool readOnly)
    {
        // The old snapshot must be taken before the flag is written, or the comparison would see
        // no difference and ModeChanged would be lost.
        ApplicationModeSnapshot oldModeSnapshot = CreateModeSnapshot();

        isDocumentReadOnly = readOnly;
        UpdateViewMode();

        ApplicationModeSnapshot newModeSnapshot = CreateModeSnapshot();
        FireModeChangedIfNeeded(oldModeSnapshot, newModeSnapshot);
    }

    public void UpdateIsDocumentCreatedInThisSession(bool isCreatedInThisSession)
    {
        ApplicationModeSnapshot oldModeSnapshot = CreateModeSnapshot();

        isDocumentCreatedInThisSession = isCreatedInThisSession;
        UpdateViewMode();

        ApplicationModeSnapshot newModeSnapshot = CreateModeSnapshot();
        FireModeChangedIfNeeded(oldModeSnapshot, newModeSnapshot);
    }

    protected override void OnChanged(PremiumStateChangedEventArgs e)
    {
        // The premium part of both snapshots comes from the event args, while the view-mode fields
        // are read before and after UpdateViewMode recomputes them from the new premium state.
        ApplicationModeSnapshot oldModeSnapshot = CreateModeSnapshot(e.OldState);

        UpdateViewMode();

        ApplicationModeSnapshot newModeSnapshot = CreateModeSnapshot(e.NewState);

        FireModeChangedIfNeeded(oldModeSnapshot, newModeSnapshot);

        // Settings are persisted only when the event asks for it; the mode change itself is
        // reported either way.
        if (e.UpdateSettings)
        {
            RememberOneOffAndExpiry(e.OldState, e.NewState);
        }
    }

    private void RememberOneOffAndExpiry(PremiumSnapshot oldState, PremiumSnapshot newState)
    {
        // One-off settings are written only when the flag or the edition differs, so repeated
        // identical states cause no write.
        if (oldState.IsOneOff != newState.IsOneOff ||
            oldState.OneOffEdition != newState.OneOffEdition)
        {
            appModeSettings.UpdateOneOffSettings(newState.IsOneOff, newState.OneOffEdition);
        }

        if (oldState.IsPremium != newState.IsPremium)
        {
            // Expired means not premium while logged in. Premium to free with a logged-in user
            // gives true; free to premium gives false.
            appModeSettings.IsPremiumExpired = !newState.IsPremium && newState.IsUserLogged;
        }
    }

    private void UpdateViewMode()
    {
        // IsFree and IsUserLogged come from the base PremiumState, so this must run after any
        // premium change for the view mode to follow it.
        ViewMode.Update(
            viewModeConfig.IsViewModeEnabled,
            viewModeConfig.SignInToEdit,
            viewModeConfig.IsSignInToEditImprovementsEnabled,
            IsFree,
            IsUserLogged,
            isDocumentCreatedInThisSession,
            isDocumentReadOnly);
    }

    private ApplicationModeSnapshot CreateModeSnapshot()
    {
        return CreateModeSnapshot(CreateSnapshot());
    }

    private ApplicationModeSnapshot CreateModeSnapshot(PremiumSnapshot premium)
    {
        return new ApplicationModeSnapshot(
            premium,
            ViewMode.IsViewMode,
            ViewMode.IsEditingEnabled,
            ViewMode.IsEditingRestricted,
            isDocumentReadOnly,
            isDocumentCreatedInThisSession);
    }

    private void FireModeChangedIfNeeded(
        ApplicationModeSnapshot oldModeSnapshot,
        ApplicationModeSnapshot newModeSnapshot)
    {
        // The comparison runs synchronously on the calling thread; the dispatched action runs
        // later with the captured snapshots.
        if (!ApplicationModeSnapshot.AreEqual(newModeSnapshot, oldModeSnapshot))
        {
            uiDispatcher.InvokeAsync(() =>
            {
                // The tag manager is updated before ModeChanged handlers run, and only when the
                // premium flag differs between the snapshots. It receives the IsPremium value
                // current when the action executes.
                if (oldModeSnapshot.IsPremium != newModeSnapshot.IsPremium)
                {
                    // update app mode in tag manager values
                    tagManagerSetup.UpdateAppMode(IsPremium);
                }

                ModeChanged?.Invoke(this, new ApplicationModeChangedEventArgs(oldModeSnapshot, newModeSnapshot));
            });
        }
    }

    private void ViewModeProviderConfigChanged(object? sender, EventArgs e)
    {
        ApplicationModeSnapshot oldModeSnapshot = CreateModeSnapshot();

        viewModeConfig = viewModeProvider.GetViewModeConfig();
        UpdateViewMode();

        ApplicationModeSnapshot newModeSnapshot = CreateModeSnapshot();
        FireModeChangedIfNeeded(oldModeSnapshot, newModeSnapshot);
    }

    private void TrialConfigChanged(object? sender, EventArgs e)
    {
        ApplicationModeSnapshot oldModeSnapshot = CreateModeSnapshot();

        // UpdateViewMode is not called here because none of its inputs come from the trial
        // configuration; the same holds for the upsell handler below.
        standaloneTrialConfig = trialConfigProvider.GetTrialConfig().StandaloneTrial;

        ApplicationModeSnapshot newModeSnapshot = CreateModeSnapshot();
        FireModeChangedIfNeeded(oldModeSnapshot, newModeSnapshot);
    }

    private void UpsellPolicyChanged(object? sender, EventArgs e)
    {
        ApplicationModeSnapshot oldModeSnapshot = CreateModeSnapshot();

        upsellPolicy = upsellPolicyProvider.GetPolicy();

        ApplicationModeSnapshot newModeSnapshot = CreateModeSnapshot();
        FireModeChangedIfNeeded(oldModeSnapshot, newModeSnapshot);
    }

    private void SaveProviderConfigChanged(object? sender, EventArgs e)
    {
        // No snapshot comparison: the event fires synchronously on every provider change, even
        // when SaveWithWatermark keeps its value.
        saveConfig = saveProvider.GetSaveConfig();

        SaveWithWatermarkChanged?.Invoke(this, EventArgs.Empty);
    }
}
