/*
 * Supplies the save configuration and signals changes through Changed.
 */
namespace MiraLor.TagManager.Providers.Save;

public interface ISaveConfigurationProvider : IChangeable
{
  ISaveConfiguration GetSaveConfig();
}
