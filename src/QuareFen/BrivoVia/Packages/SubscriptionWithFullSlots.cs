namespace QuareFen.BrivoVia.Packages;

/// <summary>
/// An active subscription whose device slots are all taken.
/// </summary>
public sealed record SubscriptionWithFullSlots(string Id);
