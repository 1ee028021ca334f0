namespace QuareFen.Constants.Monetization;

/// <summary>
/// Billing period of a plan; Unknown stands for text that names no known period.
/// </summary>
public enum BillingPeriodUnit
{
  Unknown,
  Monthly,
  Yearly,
  OneOff,
  Weekly,
}
