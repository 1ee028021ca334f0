/*
 * String names for plan kinds, covering personal, family and home plans, billing periods, team,
 * one-off, fallback, ultimate and multi-year premium plans. OneOff's value is the all-lowercase
 * "oneoff", while multi-word names such as MonthlyTeam use camelCase.
 */
namespace MiraLor.WebServices;

public static class PlansConstants
{
  public const string Personal = "personal";
  public const string Family = "family";
  public const string Home = "home";
  public const string Yearly = "yearly";
  public const string Monthly = "monthly";
  public const string Weekly = "weekly";
  public const string MonthlyTeam = "monthlyTeam";
  public const string TeamYearly = "teamYearly";
  public const string OneOff = "oneoff";
  public const string Fallback = "fallback";
  public const string UltimatePersonal = "ultimatePersonal";
  public const string UltimateTeam = "ultimateTeam";
  public const string PremiumTwoYears = "premiumTwoYears";
  public const string PremiumThreeYears = "premiumThreeYears";
  public const string UltimatePersonalAlternative = "ultimatePersonalAlternative";
}
