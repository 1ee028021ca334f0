namespace MiraLor.WebServices;

/// <summary>
/// Pricing and trial-consumption lookups together.
/// </summary>
public interface ICheckoutService : IPricingInfoService, ITrialConsumptionService
{
}
