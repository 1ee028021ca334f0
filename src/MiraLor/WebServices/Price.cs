/*
 * Carries one plan's price as the service sends it: required display strings for the full, sell,
 * monthly and discount values, numeric sell and full amounts, and optional intro-price data.
 */
using System.Text.Json.Serialization;

namespace MiraLor.WebServices;

[Serializable]
public class Price
{
    [JsonPropertyName("fullFormatted")]
    [JsonRequired]
    public string FullPrice { get; set; } = string.Empty;

    [JsonPropertyName("sellFormatted")]
    [JsonRequired]
    public string SellPriceFormated { get; set; } = string.Empty;

    [JsonPropertyName("monthlyFormatted")]
    [JsonRequired]
    public string PricePerMonthWithDiscount { get; set; }

    [JsonPropertyName("monthlyFullFormatted")]
    [JsonRequired]
    public string PricePerMonth { get; set; }

    /// <summary>
    /// JsonRequired only demands that the key be present. A JSON null still deserializes to null,
    /// which GetPlansInfo reads as the discount code not having been applied for that plan.
    /// </summary>
    [JsonPropertyName("discountValue")]
    [JsonRequired]
    public string Discount { get; set; }

    [JsonPropertyName("discountType")]
    [JsonRequired]
    public string DiscountType { get; set; }

    [JsonPropertyName("monthlyFull")]
    [JsonRequired]
    public string PricePerMonthNotFormatted { get; set; }

    /// <summary>
    /// Sell and Full are optional and default to 0. Sell feeds GetDiscountedPrice and the
    /// whole-number check in FormatLikeSellPrice.
    /// </summary>
    [JsonPropertyName("sell")]
    public decimal Sell { get; set; }

    [JsonPropertyName("full")]
    public decimal Full { get; set; }

    /// <summary>
    /// The intro fields are optional. When they are present, the Plan helpers prefer them over the
    /// regular sell and monthly prices.
    /// </summary>
    [JsonPropertyName("introPrice")]
    public decimal? IntroPrice { get; set; }

    [JsonPropertyName("introPriceFormatted")]
    public string IntroPriceFormatted { get; set; }

    [JsonPropertyName("introPriceMonthly")]
    public decimal? IntroPriceMonthly { get; set; }

    [JsonPropertyName("introPriceMonthlyFormatted")]
    public string IntroPriceMonthlyFormatted { get; set; }

    [JsonPropertyName("introPriceDiscount")]
    public decimal? IntroPriceDiscount { get; set; }

    [JsonPropertyName("introPriceDiscountFormatted")]
    public string IntroPriceDiscountFormatted { get; set; }
}
