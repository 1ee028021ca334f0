namespace MiraLor.TagManager.Providers.MonetizationPlans;

/// <summary>
/// Remote configuration of the plans offer; DiscountCode is null when none is configured.
/// </summary>
public class MultiplePlansConfig
{
  public string DiscountCode { get; set; }
}
