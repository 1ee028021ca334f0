/*
 * Currency code from the pricing response; the "code" key is required.
 */
using System.Text.Json.Serialization;

namespace MiraLor.WebServices;

[Serializable]
public class Currency
{
	[JsonPropertyName("code")]
	[JsonRequired]
	public string Code { get; set; } = string.Empty;
}
