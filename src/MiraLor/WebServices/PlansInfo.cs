/*
 * Holds the response's plans keyed by in-app id, plus the currency. Its helpers build a
 * PdfExtraPricingInfo and pick a default plan.
 */
using System.Text.Json.Serialization;

namespace MiraLor.WebServices;

[Serializable]
public class PlansInfo
{
	[JsonPropertyName("plans")]
	[JsonRequired]
	public Dictionary<string, Plan> Plans { get; set; } = new Dictionary<string, Plan>();

	[JsonPropertyName("currency")]
	[JsonRequired]
	public Currency Currency { get; set; } = new Currency();
}

public static class PlansInfoExtensions
{
	public static PdfExtraPricingInfo ToPdfExtraMultiplePlans(this PlansInfo plansInfo, IDictionary<string, string> inApps)
	{
		return new PdfExtraPricingInfo(plansInfo, inApps);
	}

	/// <summary>
	/// Returns the first plan in dictionary order whose TrialPeriod is nonzero, otherwise the first
	/// plan. An empty Plans makes First() throw InvalidOperationException.
	/// </summary>
	public static Plan GetPlanWithTrialOrFirst(this PlansInfo plansInfo)
	{
		var planWithTrial = plansInfo.Plans.FirstOrDefault(p => p.Value.TrialPeriod != 0).Value;
		if (planWithTrial == null)
		{ // Takes the first plan available
			planWithTrial = plansInfo.Plans.First().Value;
		}
		return planWithTrial;
	}
}
