namespace MiraLor.WebServices;

/// <summary>
/// Groups the yearly, one-off and premium plans for display; the three base keys are mandatory and
/// their plans must be present, or the indexers throw KeyNotFoundException.
/// </summary>
public class PdfExtraPricingInfo
{
    public PdfExtraPricingInfo(PlansInfo plansInfo, IDictionary<string, string> inApps)
    {
        var yearlyInApp = inApps["yearly"];
        Yearly = plansInfo.Plans[yearlyInApp];

        var oneOffInApp = inApps["oneoff"];
        OneOff = plansInfo.Plans[oneOffInApp];

        var defaultUpInApp = inApps["ultimatePersonal"];
        UltimatePersonal = plansInfo.Plans[defaultUpInApp];

        // The alternatives are set only as a pair, when both keys are mapped and both plans exist;
        // otherwise both stay null.
        if (inApps.TryGetValue("monthly", out var monthlyInApp)
            && inApps.TryGetValue("ultimatePersonalAlternative", out var upInApp) && plansInfo.Plans.ContainsKey(monthlyInApp) && plansInfo.Plans.ContainsKey(upInApp))
        {
            YearlyAlternative = plansInfo.Plans[monthlyInApp];
            UltimatePersonalAlternative = plansInfo.Plans[upInApp];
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
