/*
 * System.Text.Json converters that relax which tokens are accepted. NumberAsStringConverter reads
 * strings, numbers and booleans into a string. The nullable decimal and int converters turn null
 * and blank strings into null. NullAsZeroInt32Converter maps null to 0. All parse numeric strings
 * with the invariant culture and write values back as plain JSON strings or numbers.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MiraLor.WebServices;

internal sealed class NumberAsStringConverter : JsonConverter<string>
{
    public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // JSON null never reaches this switch because HandleNull stays false for this reference
        // type. Examples: 42 gives "42"; 1.5 fails TryGetInt64 and gives "1.5"; true gives "True".
        // Objects and arrays throw.
        return reader.TokenType switch
        {
            JsonTokenType.String => reader.GetString(),
            JsonTokenType.Number => reader.TryGetInt64(out var longValue)
                ? longValue.ToString(CultureInfo.InvariantCulture)
                : reader.GetDouble().ToString(CultureInfo.InvariantCulture),
            JsonTokenType.True => bool.TrueString,
            JsonTokenType.False => bool.FalseString,
            _ => throw new JsonException($"Expected a string, got {reader.TokenType}.")
        };
    }

    public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value);
    }

    public override string ReadAsPropertyName(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A null name becomes an empty string so dictionary keys are never null.
        return reader.GetString() ?? string.Empty;
    }

    public override void WriteAsPropertyName(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
    {
        writer.WritePropertyName(value);
    }
}

internal sealed class EmptyAsNullDecimalConverter : JsonConverter<decimal?>
{
    /// <summary>
    /// Without this, the serializer would handle JSON null itself and Read would never see the Null
    /// token.
    /// </summary>
    public override bool HandleNull => true;

    public override decimal? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Null:
                return null;

            case JsonTokenType.Number:
                // GetDecimal throws FormatException when the number does not fit in a decimal.
                return reader.GetDecimal();

            case JsonTokenType.String:
                string text = reader.GetString();

                if (string.IsNullOrWhiteSpace(text))
                {
                    return null;
                }

                // NumberStyles.Number allows surrounding whitespace, a sign, thousands separators
                // and a decimal point, so "1,234.50" gives 1234.50. An exponent such as "1e3" is
                // rejected.
                if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result))
                {
                    return result;
                }

                throw new JsonException($"'{text}' is not a number.");

            default:
                throw new JsonException($"Expected a number, got {reader.TokenType}.");
        }
    }

    public override void Write(Utf8JsonWriter writer, decimal? value, JsonSerializerOptions options)
    {
        if (value.HasValue)
        {
            writer.WriteNumberValue(value.Value);
        }
        else
        {
            writer.WriteNullValue();
        }
    }
}

internal sealed class EmptyAsNullInt32Converter : JsonConverter<int?>
{
    public override bool HandleNull => true;

    public override int? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Null:
                return null;

            case JsonTokenType.Number:
                // GetInt32 throws FormatException for fractions such as 1.5 and for values outside
                // Int32.
                return reader.GetInt32();

            case JsonTokenType.String:
                string text = reader.GetString();

                if (string.IsNullOrWhiteSpace(text))
                {
                    return null;
                }

                // NumberStyles.Integer allows only whitespace and a sign, so "1,000" and "2.0"
                // throw.
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
                {
                    return result;
                }

                throw new JsonException($"'{text}' is not an integer.");

            default:
                throw new JsonException($"Expected an integer, got {reader.TokenType}.");
        }
    }

    public override void Write(Utf8JsonWriter writer, int? value, JsonSerializerOptions options)
    {
        if (value.HasValue)
        {
            writer.WriteNumberValue(value.Value);
        }
        else
        {
            writer.WriteNullValue();
        }
    }
}

internal sealed class NullAsZeroInt32Converter : JsonConverter<int>
{
    /// <summary>
    /// Needed so a JSON null maps to 0 instead of failing for the non-nullable int.
    /// </summary>
    public override bool HandleNull => true;

    public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Null:
                return 0;

            case JsonTokenType.Number:
                return reader.GetInt32();

            case JsonTokenType.String:
                // A blank or non-numeric string fails TryParse and falls through to the exception
                // with token type String.
                if (int.TryParse(reader.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                {
                    return value;
                }

                break;
        }

        throw new JsonException($"Expected an integer, got {reader.TokenType}.");
    }

    public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
    {
        writer.WriteNumberValue(value);
    }
}
