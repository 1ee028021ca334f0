using MiraLor.Partners;
using MiraLor.TagManager.Providers.MonetizationPlans;

namespace MiraLor.BrivoVia.Upgrade;

public sealed class DiscountCodeProvider : IDiscountCodeProvider
{
    private readonly PartnerDiscount partnerDiscount;
    private readonly IMultiplePlansConfigProvider multiplePlansConfigProvider;

    public DiscountCodeProvider(
        PartnerDiscount partnerDiscount,
        IMultiplePlansConfigProvider multiplePlansConfigProvider)
    {
        ArgumentNullException.ThrowIfNull(partnerDiscount);
        ArgumentNullException.ThrowIfNull(multiplePlansConfigProvider);

        this.partnerDiscount = partnerDiscount;
        this.multiplePlansConfigProvider = multiplePlansConfigProvider;
    }

    /// <summary>
    /// The configured code is the default; a Briveria partner overrides it with the partner's own
    /// lowercase name as the code.
    /// </summary>
    public string GetDiscountCode()
    {
        string discountCode = multiplePlansConfigProvider.GetMultiplePlansConfig().DiscountCode;

        if (partnerDiscount.IsBriveria())
        {
            discountCode = partnerDiscount.RequestDiscountCode();
        }

        return discountCode;
    }
}
