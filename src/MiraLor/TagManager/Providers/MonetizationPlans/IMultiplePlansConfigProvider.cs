/*
 * Supplies the remote plans configuration, including any discount code.
 */
namespace MiraLor.TagManager.Providers.MonetizationPlans;

public interface IMultiplePlansConfigProvider
{
  MultiplePlansConfig GetMultiplePlansConfig();
}
