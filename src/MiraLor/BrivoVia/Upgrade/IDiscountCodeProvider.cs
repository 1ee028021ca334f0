/*
 * Supplies an optional discount code, which may be null.
 */
namespace MiraLor.BrivoVia.Upgrade;

public interface IDiscountCodeProvider
{
  string? GetDiscountCode();
}
