/*
 * Decides whether a feature id is locked from ApplicationMode's flags. Three ids map to specific
 * capability flags; any other id is locked for non-premium users.
 */
using MiraLor.AppMode;
using QuareFen.Telemetry;

namespace MiraLor.LockedFeatures;

public class FeatureLocker : IFeatureLocker
{
    protected ApplicationMode appMode;

    public FeatureLocker(ApplicationMode appMode)
    {
        this.appMode = appMode;
    }

    public virtual bool ShouldLock(string featureId)
    {
        bool shouldLock = false;

        switch (featureId)
        {
            case "Convert From PDF":
                shouldLock = !appMode.IsPdfConvertSupported;
                break;

            case "Convert From Apple iWork File":
                shouldLock = !appMode.IsAppleiWorkFileConvertSupported;
                break;

            case "Translate":
                // A premium user without translation support triggers telemetry. The break leaves
                // shouldLock false, so the feature stays unlocked. For other users the lock
                // follows IsTranslationSupported.
                if (appMode.IsPremium && !appMode.IsTranslationSupported)
                {
                    MsTelemetry.Instance.SendEvent("Premium user with unsupported translation.");
                    break;
                }

                shouldLock = !appMode.IsTranslationSupported;
                break;

            default:
                shouldLock = !appMode.IsPremium;
                break;
        }

        return shouldLock;
    }
}
