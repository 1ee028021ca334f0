namespace QuareFen.BrivoVia.Data;

/// <summary>
/// One of the user's subscriptions; OriginId tells where it came from, e.g. "PARTNER_TRIAL".
/// </summary>
public sealed record SubscriptionData(bool? InTrial, string OriginId, IReadOnlyDictionary<string, string> Features);
