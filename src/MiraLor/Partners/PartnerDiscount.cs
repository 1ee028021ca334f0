/*
 * Derives a discount code from the provided partner name, lowercased; when no partner is provided,
 * the code is empty.
 */
namespace MiraLor.Partners;

public class PartnerDiscount
{
    private readonly IPartnerProvider partnerProvider;

    public PartnerDiscount(IPartnerProvider partnerProvider)
    {
        this.partnerProvider = partnerProvider;
    }

    public string RequestDiscountCode()
    {
        return partnerProvider.TryProvide(out string name) ?
            name.ToLower() : string.Empty;
    }

    public bool IsBriveria()
    {
        // Both sides are lowercased. Each call queries the partner provider again.
        return RequestDiscountCode() == PartnerName.Briveria.ToString().ToLower();
    }
}
