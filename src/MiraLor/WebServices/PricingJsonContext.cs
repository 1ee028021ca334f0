using System.Text.Json;
using System.Text.Json.Serialization;

namespace MiraLor.WebServices
{
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, NumberHandling = JsonNumberHandling.AllowReadingFromString, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip, RespectNullableAnnotations = true, Converters = new Type[] { typeof(NumberAsStringConverter), typeof(EmptyAsNullDecimalConverter), typeof(EmptyAsNullInt32Converter) })]
    [JsonSerializable(typeof(PlansInfo))]
    [JsonSerializable(typeof(Dictionary<string, bool>))]
    public partial class PricingJsonContext : JsonSerializerContext
    {
    }
}
