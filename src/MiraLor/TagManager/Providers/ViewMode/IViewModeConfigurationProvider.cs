/*
 * Supplies the view-mode configuration and signals changes through Changed.
 */
namespace MiraLor.TagManager.Providers.ViewMode;

public interface IViewModeConfigurationProvider : IChangeable
{
  IViewModeConfiguration GetViewModeConfig();
}
