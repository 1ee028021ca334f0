/*
 * String identifiers for web flows: regular, fallback, winback (whose value is "extend"), upgrade,
 * plan upgrade and three trial-related NoCc flows.
 */
namespace MiraLor.BrivoVia.Upgrade;

public static class WebFlowConstants
{
  public const string Regular = "regular";
  public const string Fallback = "fb";
  public const string WinBack = "extend";
  public const string Upgrade = "upgrade";
  public const string UpgradePlan = "upgrade_plan";

  public const string StartTrialNoCc = "start_trial_no_cc";
  public const string UpgradeDuringTrialNoCc = "upgrade_during_trial_no_cc";
  public const string UpgradeAfterTrialNoCc = "upgrade_after_trial_no_cc";
}
