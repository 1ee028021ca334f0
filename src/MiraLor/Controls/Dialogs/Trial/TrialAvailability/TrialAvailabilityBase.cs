/*
 * Shared trial-availability state for subclasses that implement Init and Refresh. A subclass
 * passes a per-in-app map to SetTrialProperties, which copies it, recomputes IsTrialAvailable
 * through the overridable IsTrialAvailableCore and raises TrialAvailabilityChanged. Queries then
 * read that copy.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace MiraLor.Controls.Dialogs.Trial.TrialAvailability;

public abstract class TrialAvailabilityBase : ITrialAvailability
{
    protected readonly ILogger logger;

    protected IReadOnlyDictionary<string, bool>? trialAvailabilitiesCache;

    protected TrialAvailabilityBase(ILogger logger)
    {
        this.logger = logger;
    }

    public event EventHandler? TrialAvailabilityChanged;
    public event EventHandler? Initialized;

    public bool IsTrialAvailable { get; private set; }
    public bool IsInitialized { get; protected set; }

    public abstract Task Init();
    public abstract Task Refresh();

    public bool CanStartTrial(string inApp)
    {
        // Needs the overall flag and a true entry for this in-app. An unknown in-app or an empty
        // cache gives false.
        return IsTrialAvailable && trialAvailabilitiesCache?.TryGetValue(inApp, out bool isTrialAvailable) == true && isTrialAvailable;
    }

    public IEnumerable<string> GetInAppsWithAvailableTrial()
    {
        // The cache reference is taken at call time, so a later SetTrialProperties does not change
        // an enumeration already returned.
        return trialAvailabilitiesCache?
            .Where(kvp => kvp.Value)
            .Select(kvp => kvp.Key)
            ?? Enumerable.Empty<string>();
    }

    protected virtual void OnInitialized()
    {
        Initialized?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnTrialAvailabilityChanged()
    {
        logger.LogInfo("Trial availability changed");

        TrialAvailabilityChanged?.Invoke(this, EventArgs.Empty);
    }

    protected virtual bool IsTrialAvailableCore()
    {
        var trialAvailabilities = trialAvailabilitiesCache;

        if (trialAvailabilities is null)
        {
            return false;
        }

        return trialAvailabilities.Any(trial => trial.Value);
    }

    protected void SetTrialProperties(IReadOnlyDictionary<string, bool> trialAvailabilities)
    {
        // Copied so that later changes to the caller's dictionary do not leak into the cache. It
        // must be assigned before IsTrialAvailableCore runs, because that method reads the field.
        trialAvailabilitiesCache = trialAvailabilities.ToDictionary();
        IsTrialAvailable = IsTrialAvailableCore();

        // Raised on every call, even when the values are unchanged.
        OnTrialAvailabilityChanged();
    }
}
