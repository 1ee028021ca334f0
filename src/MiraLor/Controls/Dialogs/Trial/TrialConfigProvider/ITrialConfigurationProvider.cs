/*
 * Supplies the remote trial configuration and signals changes through Changed.
 */
using MiraLor.TagManager.Providers;

namespace MiraLor.Controls.Dialogs.Trial.TrialConfigProvider;

public interface ITrialConfigurationProvider : IChangeable
{
  TrialConfiguration GetTrialConfig();
}
