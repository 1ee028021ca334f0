/*
 * Describes a plan's extra details from the pricing response: its name, display name and color,
 * the product to purchase, device and account limits, storage size, and optional intro-price
 * terms.
 */
using System.Text.Json.Serialization;

namespace MiraLor.WebServices;

[Serializable]
public class AdditionalInfo
{
    /// <summary>
    /// Each property marked JsonRequired must appear in the JSON, or System.Text.Json throws a
    /// JsonException during deserialization.
    /// </summary>
    [JsonPropertyName("name")]
    [JsonRequired]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("displayName")]
    [JsonRequired]
    public string PlanDisplayName { get; set; } = string.Empty;

    [JsonPropertyName("color")]
    [JsonRequired]
    public string Color { get; set; } = string.Empty;

    [JsonPropertyName("purchaseProduct")]
    [JsonRequired]
    public string PurchaseProduct { get; set; } = string.Empty;

    [JsonPropertyName("devicesPC")]
    [JsonRequired]
    public int DevicesPC { get; set; }

    [JsonPropertyName("devicesMobile")]
    [JsonRequired]
    public int DevicesMobile { get; set; }

    [JsonPropertyName("numberOfAccounts")]
    [JsonRequired]
    public int NumberOfAccounts { get; set; }

    [JsonPropertyName("storageInBytes")]
    [JsonRequired]
    public long StorageInBytes { get; set; }

    /// <summary>
    /// The intro-price fields and Description are optional. When a key is absent the property keeps
    /// its default, so IntroPricePeriodCount stays null rather than zero.
    /// </summary>
    [JsonPropertyName("introPricePeriodUnit")]
    public string IntroPricePeriodUnit { get; set; }

    [JsonPropertyName("introPricePeriodCount")]
    public int? IntroPricePeriodCount { get; set; }

    [JsonPropertyName("description")]
    public string Description { get; set; }
}
