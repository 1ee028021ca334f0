/*
 * Holds the parameters for a cart redirect and normalizes the billing and trial periods into ISO
 * 8601 duration strings at construction. Of builds an instance from a Plan and a Currency, taking
 * product, storage and mobile support from the plan's optional AdditionalInfo. AddOns,
 * SelectedAddOns and IgnoresGlobalDiscounts are set only through object initializers and default
 * to empty lists and false.
 */
using System.Xml;
using QuareFen.Core;
using MiraLor.WebServices;

namespace MiraLor.BrivoVia.Upgrade;

public class CartRedirectParams
{
    public CartRedirectParams(
        string purchaseProduct,
        string billingPeriod,
        int trialPeriod,
        string currency,
        decimal price,
        long storageSize,
        bool supportMobileDevices,
        int quantity)
    {
        PurchaseProduct = purchaseProduct;
        BillingPeriod = GetBillingPeriodInISO8601(billingPeriod);
        TrialPeriod = GetTrialPeriodInISO8601(trialPeriod);
        Currency = currency;
        // Converted from decimal to double, so digits beyond double precision can be lost.
        Price = (double)price;
        StorageSize = storageSize;
        SupportMobileDevices = supportMobileDevices;
        Quantity = quantity;
    }

    public CartRedirectParams(
        string purchaseProduct,
        string billingPeriod,
        int trialPeriod,
        string currency,
        decimal price,
        long storageSize,
        bool supportMobileDevices) : this(purchaseProduct, billingPeriod, trialPeriod, currency, price, storageSize, supportMobileDevices, 1)
    {
    }

    public IReadOnlyList<string> AddOns { get; init; } = [];

    public IReadOnlyList<string> SelectedAddOns { get; init; } = [];

    /// <summary>
    /// When AdditionalInfo is null, PurchaseProduct becomes null, StorageSize becomes 0 and
    /// SupportMobileDevices becomes false, because a lifted null &gt; 0 comparison is false.
    /// </summary>
    public static CartRedirectParams Of(Plan plan, Currency currency, int quantity = 1)
    {
        ArgumentNullException.ThrowIfNull(plan);
        ArgumentNullException.ThrowIfNull(currency);

        return new CartRedirectParams(
            plan.AdditionalInfo?.PurchaseProduct,
            plan.BillingPeriod,
            plan.TrialPeriod,
            currency.Code,
            plan.Price.Sell,
            plan.AdditionalInfo?.StorageInBytes ?? 0,
            (plan.AdditionalInfo?.DevicesMobile > 0),
            quantity);
    }

    public string PurchaseProduct { get; }

    public string BillingPeriod { get; }

    public string TrialPeriod { get; }

    public string Currency { get; }

    public double Price { get; }

    public long StorageSize { get; }

    public bool SupportMobileDevices { get; }

    public int Quantity { get; }

    public bool IgnoresGlobalDiscounts { get; init; }

    private string GetTrialPeriodInISO8601(int trialPeriodInDays)
    {
        // Zero skips the conversion. Any other value goes through xs:duration formatting, for
        // example 14 days gives "P14D".
        if (trialPeriodInDays == 0)
        {
            return "P0D";
        }

        try
        {
            // TimeSpan.FromDays throws for values outside TimeSpan's range; the catch turns that
            // into "P0D" as well.
            return XmlConvert.ToString(TimeSpan.FromDays(trialPeriodInDays));
        }
        catch (Exception)
        {
            return "P0D";
        }
    }

    private string GetBillingPeriodInISO8601(string billingPeriod)
    {
        // Checks run in the order monthly, yearly, one-off, weekly, and the first match wins.
        // "oneoff" is a marker, not a duration. An unrecognized period yields an empty string.
        if (BillingPeriodHelper.IsMonthly(billingPeriod))
        {
            return "P1M";
        }

        if (BillingPeriodHelper.IsYearly(billingPeriod))
        {
            return "P1Y";
        }

        if (BillingPeriodHelper.IsOneOff(billingPeriod))
        {
            return "oneoff";
        }

        if (BillingPeriodHelper.IsWeekly(billingPeriod))
        {
            return "P1W";
        }

        return string.Empty;
    }
}
