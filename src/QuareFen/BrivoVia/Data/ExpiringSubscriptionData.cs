namespace QuareFen.BrivoVia.Data;

/// <summary>
/// A subscription that will expire; ExpirationTime is in Unix milliseconds.
/// </summary>
public sealed record ExpiringSubscriptionData(long ExpirationTime);
