namespace MiraLor.TagManager.Providers.ViewMode;

/// <summary>
/// Remote configuration of the document view mode.
/// </summary>
public interface IViewModeConfiguration
{
  bool IsViewModeEnabled { get; }
  bool SignInToEdit { get; }
  bool IsSignInToEditImprovementsEnabled { get; }
}
