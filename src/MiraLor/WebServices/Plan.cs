/*
 * Models one plan from the pricing response. Its helpers prefer intro prices over regular ones and
 * rewrite amounts inside the server-formatted sell price. The formatting helpers find the first
 * number in SellPriceFormated with one regex, infer its decimal and grouping separators, and
 * format another amount the same way. Any currency text around the number is kept.
 */
using QuareFen.Utils;
using System.Globalization;
using System.Numerics;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace MiraLor.WebServices;

[Serializable]
public class Plan
{
	[JsonPropertyName("price")]
	[JsonRequired]
	public Price Price { get; set; } = new();

	[JsonPropertyName("billingPeriod")]
	[JsonRequired]
	public string BillingPeriod { get; set; } = string.Empty;

	[JsonPropertyName("trialPeriod")]
	[JsonConverter(typeof(NullAsZeroInt32Converter))]
	public int TrialPeriod { get; set; }

	[JsonPropertyName("additionalInfo")]
	public AdditionalInfo? AdditionalInfo { get; set; }
}

public static class PlanExtensions
{
	/// <summary>
	/// Matches a run that starts and ends with a digit, with digits, whitespace (including no-break
	/// spaces), dots, commas or apostrophes between. For "+29,99PLN/yr" it matches "29,99".
	/// </summary>
	private static readonly Regex FormattedAmount = new(@"\d(?:[\d\s.,'\u2019]*\d)?");
	private static readonly char[] AmountSeparators = ['.', ',', '\'', '\u2019', ' ', '\u00A0', '\u202F'];

	/// <summary>
	/// This tests for a positive value, while GetPlanWithTrialOrFirst tests for a nonzero one. A
	/// negative TrialPeriod therefore counts there but not here.
	/// </summary>
	public static bool HasTrial(this Plan plan)
	{
		return plan.TrialPeriod > 0;
	}

	/// <summary>
	/// A blank intro string falls back to the monthly discounted price.
	/// </summary>
	public static string GetMontlyDiscountedPriceFormated(this Plan planInfo)
	{
		if (!string.IsNullOrWhiteSpace(planInfo.Price.IntroPriceMonthlyFormatted))
		{
			return planInfo.Price.IntroPriceMonthlyFormatted;
		}

		return planInfo.Price.PricePerMonthWithDiscount;
	}

	public static string GetDiscountedPriceFormated(this Plan planInfo)
	{
		if (!string.IsNullOrWhiteSpace(planInfo.Price.IntroPriceFormatted))
		{
			return planInfo.Price.IntroPriceFormatted;
		}

		return planInfo.Price.SellPriceFormated;
	}

	public static string GetZeroPriceFormated(this Plan planInfo)
	{
		// Ex: Sell price is +29,99PLN/yr, Zero Price is +0,00PLN/yr
		// We replace the first number from Sell Price (either an integer or a decimal number) with "0"
		return FormattedAmount.Replace(planInfo.Price.SellPriceFormated, "0", 1);
	}

	/// <summary>
	/// Example: sell "+1.234,50 zł" and amount 99.5. The match is "1.234,50", which gives decimal
	/// separator ",", two decimals and group separator ".", so the result is "+99,50 zł". When no
	/// number is found, the result is the invariant "0.00" form with no surrounding text.
	/// </summary>
	public static string FormatLikeSellPrice(this Plan planInfo, decimal amount)
	{
		string formatted = planInfo.Price.SellPriceFormated;
		Match match = FormattedAmount.Match(formatted);
		if (!match.Success)
			return amount.ToString("0.00", CultureInfo.InvariantCulture);

		NumberFormatInfo numberFormat = ReadNumberFormat(match.Value, planInfo.Price.Sell);
		string amountFormatted = amount.ToString("N" + numberFormat.NumberDecimalDigits, numberFormat);
		return formatted[..match.Index] + amountFormatted + formatted[(match.Index + match.Length)..];
	}

	/// <summary>
	/// This checks IntroPrice independently of GetDiscountedPriceFormated, which checks the
	/// formatted intro string instead.
	/// </summary>
	public static decimal GetDiscountedPrice(this Plan planInfo)
	{
		if (!planInfo.Price.IntroPrice.HasValue)
		{
			return planInfo.Price.Sell;
		}

		return planInfo.Price.IntroPrice.Value;
	}

	/// <summary>
	/// Starts from an invariant clone with no decimals and no grouping. The last separator becomes
	/// the decimal separator unless the amount reads as a whole number. Example: "2,592" with
	/// amount 2592 stays whole, and "," becomes the group separator. For "12,34,567" the group
	/// sizes are [3, 2].
	/// </summary>
	private static NumberFormatInfo ReadNumberFormat(string formattedAmount, decimal amount)
	{
		var numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
		numberFormat.NumberDecimalDigits = 0;
		numberFormat.NumberGroupSeparator = string.Empty;

		string integerPart = formattedAmount;
		int lastDecimalIndex = formattedAmount.LastIndexOfAny(AmountSeparators);
		int decimalCount = formattedAmount.Length - lastDecimalIndex - 1;
		// 2,592 would otherwise read as a two-decimal monetary 2.59, but this amount is a whole number.
		bool readsAsWholeNumber = decimalCount == 3 && ReadsAsWholeNumber(formattedAmount, amount);
		if (lastDecimalIndex >= 0 && !readsAsWholeNumber)
		{
			numberFormat.NumberDecimalSeparator = formattedAmount[lastDecimalIndex].ToString();
			numberFormat.NumberDecimalDigits = decimalCount;
			integerPart = formattedAmount[..lastDecimalIndex];
		}

		string[] integerGroups = integerPart.Split(AmountSeparators);
		if (integerGroups.Length > 1)
		{
			numberFormat.NumberGroupSeparator = integerPart[integerPart.LastIndexOfAny(AmountSeparators)].ToString();
			numberFormat.NumberGroupSizes = integerGroups.Length > 2
				? [integerGroups[^1].Length, integerGroups[^2].Length]
				: [integerGroups[^1].Length];
		}

		return numberFormat;
	}

	/// <summary>
	/// Keeps only the digits, so "2,592" parses as 2592. The result is compared to the plan's
	/// numeric sell amount; decimal equality ignores scale.
	/// </summary>
	private static bool ReadsAsWholeNumber(string formattedAmount, decimal amount)
	{
		return decimal.TryParse(
			new string(formattedAmount.Where(char.IsDigit).ToArray()),
			NumberStyles.None,
			CultureInfo.InvariantCulture,
			out decimal wholeNumber)
			&& wholeNumber == amount;
	}
}
