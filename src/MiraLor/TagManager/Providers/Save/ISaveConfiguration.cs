namespace MiraLor.TagManager.Providers.Save;

/// <summary>
/// Remote configuration of saving.
/// </summary>
public interface ISaveConfiguration
{
  bool SaveWithWatermark { get; }
}
