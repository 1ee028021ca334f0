namespace QuareFen.BrivoVia.Data;

/// <summary>
/// A subscription that has expired; ExpirationTime is in Unix milliseconds.
/// </summary>
public sealed record ExpiredSubscriptionData(long ExpirationTime, bool? WasInTrialPeriod, int NumAccounts, bool HasVariableAccounts);
