namespace MiraLor.Partners;

/// <summary>
/// Supplies the name of the partner the app came with, if any.
/// </summary>
public interface IPartnerProvider
{
  bool TryProvide(out string name);
}
