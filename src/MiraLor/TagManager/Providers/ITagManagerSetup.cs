namespace MiraLor.TagManager.Providers;

/// <summary>
/// Keeps the tag manager's values in step with the application mode.
/// </summary>
public interface ITagManagerSetup
{
  void UpdateAppMode(bool isPremium);
}
