/*
 * Picks named plans out of a pricing response using a map from plan role to in-app id. Yearly,
 * OneOff and UltimatePersonal are required. The alternative pair is optional and filled only when
 * both roles are mapped and both in-apps are present in the response.
 */
namespace MiraLor.WebServices;

public class PdfExtraPricingInfo
{
    public PdfExtraPricingInfo(PlansInfo plansInfo, IDictionary<string, string> inApps)
    {
        // A required role missing from inApps, or an in-app missing from Plans, throws
        // KeyNotFoundException from the indexers.
        var yearlyInApp = inApps[PlansConstants.Yearly];
        Yearly = plansInfo.Plans[yearlyInApp];

        var oneOffInApp = inApps[PlansConstants.OneOff];
        OneOff = plansInfo.Plans[oneOffInApp];

        var ultimatePersonalInApp = inApps[PlansConstants.UltimatePersonal];
        UltimatePersonal = plansInfo.Plans[ultimatePersonalInApp];

        // YearlyAlternative takes the plan mapped under the Monthly role. The two alternatives are
        // set together or not at all, so HasAlternativePlans is true exactly when the pair was
        // found.
        if (inApps.TryGetValue(PlansConstants.Monthly, out var monthlyInApp)
            && inApps.TryGetValue(PlansConstants.UltimatePersonalAlternative, out var ultimatePersonalAlternativeInApp) && plansInfo.Plans.ContainsKey(monthlyInApp) && plansInfo.Plans.ContainsKey(ultimatePersonalAlternativeInApp))
        {
            YearlyAlternative = plansInfo.Plans[monthlyInApp];
            UltimatePersonalAlternative = plansInfo.Plans[ultimatePersonalAlternativeInApp];
        }

        Currency = plansInfo.Currency;
    }

    public Plan Yearly { get; }
    public Plan OneOff { get; }
    public Plan UltimatePersonal { get; }
    public Plan? YearlyAlternative { get; }
    public Plan? UltimatePersonalAlternative { get; }

    public bool HasAlternativePlans => YearlyAlternative != null && UltimatePersonalAlternative != null;

    public Currency Currency { get; }
}
