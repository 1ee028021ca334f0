namespace MiraLor.TagManager.Providers;

/// <summary>
/// Raises Changed when the provided configuration changes.
/// </summary>
public interface IChangeable
{
  event EventHandler Changed;
}
