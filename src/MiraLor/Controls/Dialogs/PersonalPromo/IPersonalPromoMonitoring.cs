/*
 * Watches promo availability between Start and Stop, raising PromoAvailabilityChanged on changes.
 */
namespace MiraLor.Controls.Dialogs.PersonalPromo;

public interface IPersonalPromoMonitoring
{
  event EventHandler PromoAvailabilityChanged;

  void Start(DateTime startupDate);
  void Stop();
}
