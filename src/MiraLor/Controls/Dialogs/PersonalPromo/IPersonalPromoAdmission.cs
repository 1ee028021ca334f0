namespace MiraLor.Controls.Dialogs.PersonalPromo;

/// <summary>
/// Tells whether the user currently has a personal promo.
/// </summary>
public interface IPersonalPromoAdmission
{
  bool HasPersonalPromo { get; }
}
