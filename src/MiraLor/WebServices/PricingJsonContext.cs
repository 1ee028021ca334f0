namespace MiraLor.WebServices
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PropertyNameCaseInsensitive = true, NumberHandling = global::System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString, AllowTrailingCommas = true, ReadCommentHandling = global::System.Text.Json.JsonCommentHandling.Skip, RespectNullableAnnotations = true, Converters = new global::System.Type[] { typeof(global::MiraLor.WebServices.NumberAsStringConverter),typeof(global::MiraLor.WebServices.EmptyAsNullDecimalConverter),typeof(global::MiraLor.WebServices.EmptyAsNullInt32Converter), })]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::MiraLor.WebServices.PlansInfo))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.Dictionary<string, bool>))]
    public partial class PricingJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
