/*
 * Tracks the user's premium entitlements and derives winback, trial and upgrade status from
 * purchase data. Update merges two purchase infos through PurchaseConsolidator, then
 * UpdatePurchaseCore recomputes the purchase-derived properties through IPurchaseVerifier. Each
 * mutating path takes a snapshot before and after. It calls OnChanged and then raises Changed only
 * when the snapshots differ. Subclasses can override UpdateBrivoViaPurchase, OnChanged and
 * CanUpgrade to add behaviour around these updates.
 */
using System.Diagnostics.CodeAnalysis;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Monetization.Purchases;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Services;
using MiraLor.AppMode;

namespace QuareFen.Monetization.Premium;

/// <summary>
/// All public setters are private, so state changes only through the update methods below.
/// </summary>
public class PremiumState : IPremiumState, IWinbackStatus, IPremiumService
{
  /// <summary>
  /// UTC epoch used to turn subscription expiration times, held as Unix milliseconds, into DateTime
  /// values.
  /// </summary>
  private static readonly DateTime UnixEpoch = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
  /// <summary>
  /// A subscription that expired within the last 14 days puts a non-premium user in winback.
  /// </summary>
  private static readonly TimeSpan WinbackWindow = TimeSpan.FromDays(14);

  /// <summary>
  /// Merges two purchase infos into one before verification; it is built from the same verifier.
  /// </summary>
  private readonly PurchaseConsolidator purchaseConsolidator;
  /// <summary>
  /// The same list is cleared and refilled on each purchase update. SubscriptionsWithFullSlots
  /// returns this instance, so a reader holding it sees its contents change after later updates.
  /// </summary>
  private readonly List<string> subscriptionsWithFullSlots = new();

  /// <summary>
  /// Both dependencies are required. The one-off arguments seed the state until the first purchase
  /// update replaces them with verifier results, and a null edition becomes an empty string.
  /// Boolean flags start false and Purchase starts null.
  /// </summary>
  public PremiumState(IPurchaseVerifier purchaseVerifier, IDateTimeProvider dateTimeProvider, bool isOneOff, string oneOffEdition)
  {
    PurchaseVerifier = purchaseVerifier ?? throw new ArgumentNullException(nameof(purchaseVerifier));
    DateTimeProvider = dateTimeProvider ?? throw new ArgumentNullException(nameof(dateTimeProvider));
    purchaseConsolidator = new(purchaseVerifier);

    IsOneOff = isOneOff;
    OneOffEdition = oneOffEdition ?? string.Empty;
    PreviousOneOffEdition = string.Empty;

    // Start empty so TryGetStandaloneTrial and other readers work before any update.
    OwnedAddOns = [];
    Subscriptions = [];
  }

  /// <summary>
  /// Raised only when the snapshot comparison shows a difference, after OnChanged has run.
  /// </summary>
  public event EventHandler<PremiumStateChangedEventArgs>? Changed;

  protected IPurchaseVerifier PurchaseVerifier { get; }
  protected IDateTimeProvider DateTimeProvider { get; }

  public bool IsPremium { get; private set; }
  public bool IsFree => !IsPremium;
  public bool HasAnyProductPremiumFeature { get; private set; }
  public bool IsUltimate { get; private set; }
  public bool IsPremiumExpired { get; private set; }
  public bool IsRestrictedByDeviceLimit { get; private set; }

  public bool IsOneOff { get; private set; }
  public string OneOffEdition { get; private set; }

  public bool IsPreviousOneOff { get; private set; }
  public string PreviousOneOffEdition { get; private set; }

  public bool IsPdfConvertSupported { get; private set; }
  public bool IsOfficeSuitePdfSupported { get; private set; }
  public bool IsConvertDocumentsToPdfSupported { get; private set; }
  public bool IsPaidEnginesPdfConvertSupported { get; private set; }
  public bool IsAppleiWorkFileConvertSupported { get; private set; }
  public bool IsPdfEditingSupported { get; private set; }
  public bool IsEditFormsPdfSupported { get; private set; }
  public bool IsAndroidSupported { get; private set; }
  public bool IsIOSSupported { get; private set; }
  public bool IsTranslationSupported { get; private set; }
  public bool IsAIAssistantSupported { get; private set; }
  public bool IsOCRSupported { get; private set; }
  public bool IsRedactSupported { get; private set; }
  public bool IsEvrotrustSupported { get; private set; }
  public bool IsExportToPdfSupported { get; private set; }

  public long StorageSize { get; private set; }

  public bool InTrial { get; private set; }
  public bool IsStandaloneTrial { get; private set; }

  public bool IsUserLogged { get; private set; }

  public IPurchaseInfo? Purchase { get; private set; }
  public IReadOnlyCollection<SubscriptionData> Subscriptions { get; private set; }
  public IReadOnlyCollection<string> SubscriptionsWithFullSlots => this.subscriptionsWithFullSlots;
  public IReadOnlyCollection<string> OwnedAddOns { get; private set; }

  public IReadOnlyDictionary<string, IEnumerable<string>>? UpgradableSubscriptionIds { get; private set; }

  /// <summary>
  /// False when there is no purchase or the array is null or empty, because a lifted comparison
  /// with null yields false.
  /// </summary>
  public bool HasExpiringSubscriptions => Purchase?.ExpiringSubscriptions?.Length > 0;
  public bool HasExpiredSubscriptions => Purchase?.ExpiredSubscriptions?.Length > 0;
  /// <summary>
  /// True when any in-app maps to at least one id; a null map or null or empty lists give false.
  /// Example: {a: [], b: [x]} gives true.
  /// </summary>
  public bool CanUpgradeSubscription => UpgradableSubscriptionIds?
    .Values
    .Any(ids => ids?.Any() == true) == true;
  /// <summary>
  /// Virtual; the base rule allows an upgrade for free users or for users with an upgradable
  /// subscription.
  /// </summary>
  public virtual bool CanUpgrade => IsFree || CanUpgradeSubscription;
  public bool IsInWinback
  {
    get
    {
      // Winback applies only to non-premium users with at least one expired subscription, measured
      // from the most recent expiry.
      if (IsPremium || !TryGetLastExpiredSubscription(out var subscription))
      {
        return false;
      }

      // Example: an expiry 10 days ago gives 10 days elapsed, inside the window. An expiry in the
      // future gives a negative span and false. A positive timestamp too large for DateTime
      // becomes MaxValue, which also gives a negative span and false.
      var timeElapsedSinceCancelling = DateTimeProvider.UtcNow - FromUnixMilliseconds(subscription.ExpirationTime);
      // The lower bound is exclusive and the upper bound inclusive: exactly 14 days counts,
      // exactly zero does not.
      return timeElapsedSinceCancelling > TimeSpan.Zero && timeElapsedSinceCancelling <= WinbackWindow;
    }
  }

  /// <summary>
  /// Consolidation runs first, so verification sees one merged purchase. The call goes through the
  /// virtual overload, so subclass overrides apply, and updateSettings is passed on into the
  /// Changed event args.
  /// </summary>
  public void Update(IPurchaseInfo purchaseInfo1, IPurchaseInfo purchaseInfo2, bool isUserLogged, IEnumerable<SubscriptionData> subscriptions, bool updateSettings)
  {
    var consolidatedPurchaseInfo = purchaseConsolidator.Consolidate(purchaseInfo1, purchaseInfo2);
    UpdateBrivoViaPurchase(consolidatedPurchaseInfo, isUserLogged, subscriptions, updateSettings);
  }

  /// <summary>
  /// Public three-argument form; it always passes updateSettings as false.
  /// </summary>
  public void UpdateBrivoViaPurchase(IPurchaseInfo purchaseInfo, bool isUserLogged, IEnumerable<SubscriptionData> subscriptions)
  {
    this.UpdateBrivoViaPurchase(purchaseInfo, isUserLogged, subscriptions, false);
  }

  /// <summary>
  /// Snapshots taken around the assignment let Changed fire only on a visible difference. The map
  /// is stored by reference, and no settings update is requested.
  /// </summary>
  public void UpdateUpgradableSubscriptionIds(IReadOnlyDictionary<string, IEnumerable<string>> upgradableSubscriptionIds)
  {
    var oldState = CreateSnapshot();

    UpgradableSubscriptionIds = upgradableSubscriptionIds;

    RaiseChangedIfNeeded(oldState, CreateSnapshot(), false);
  }

  /// <summary>
  /// Picks the expiring subscription with the latest ExpirationTime; returns false when there is no
  /// purchase or the list is null or empty.
  /// </summary>
  public bool TryGetLatestExpiringSubscription([NotNullWhen(true)] out ExpiringSubscriptionData? subscription)
  {
    subscription = Purchase?.ExpiringSubscriptions?.OrderByDescending(expiringSubscription => expiringSubscription.ExpirationTime).FirstOrDefault();
    return subscription != null;
  }

  /// <summary>
  /// Uses the same ordering over expired subscriptions; IsInWinback relies on this choosing the
  /// most recent expiry.
  /// </summary>
  public bool TryGetLastExpiredSubscription([NotNullWhen(true)] out ExpiredSubscriptionData? subscription)
  {
    subscription = Purchase?.ExpiredSubscriptions?.OrderByDescending(expiredSubscription => expiredSubscription.ExpirationTime).FirstOrDefault();
    return subscription != null;
  }

  /// <summary>
  /// Matches on the literal origin id "PARTNER_TRIAL" and returns the first match.
  /// </summary>
  public bool TryGetStandaloneTrial([NotNullWhen(true)] out SubscriptionData? standaloneTrial)
  {
    standaloneTrial = Subscriptions.FirstOrDefault(subscription => subscription.OriginId == "PARTNER_TRIAL");
    return standaloneTrial != null;
  }

  /// <summary>
  /// A free user counts as non-converting when no expired subscription is a non-trial personal one,
  /// or when no purchase is recorded. Premium users are never non-converting. Example: a single
  /// expired trial subscription still gives true.
  /// </summary>
  public bool IsNonConvertingUser()
  {
    if (IsFree)
    {
      // Any eligible entry is enough, so the unsorted FirstOrDefault does not change the result.
      var lastExpiredSubscription = Purchase?.ExpiredSubscriptions?.FirstOrDefault(IsEligible);
      return lastExpiredSubscription == null;
    }

    return false;
  }

  /// <summary>
  /// Snapshots are compared with Equals to decide whether Changed is raised.
  /// </summary>
  public PremiumSnapshot CreateSnapshot() => new(this);

  /// <summary>
  /// The base implementation only delegates to UpdatePurchaseCore, which is the step that actually
  /// refreshes state.
  /// </summary>
  protected virtual void UpdateBrivoViaPurchase(IPurchaseInfo purchaseInfo, bool isUserLogged, IEnumerable<SubscriptionData>? subscriptions, bool updateSettings)
  {
    UpdatePurchaseCore(purchaseInfo, isUserLogged, subscriptions, updateSettings);
  }

  /// <summary>
  /// Hook called before the Changed subscribers, and only when state changed; the base does
  /// nothing.
  /// </summary>
  protected virtual void OnChanged(PremiumStateChangedEventArgs e)
  {
  }

  /// <summary>
  /// Recomputes the purchase-derived properties in one pass between two snapshots, so listeners get
  /// a single event for the whole update. A null purchaseInfo throws before any state changes.
  /// </summary>
  protected void UpdatePurchaseCore(IPurchaseInfo purchaseInfo, bool isUserLogged, IEnumerable<SubscriptionData>? subscriptions, bool updateSettings)
  {
    ArgumentNullException.ThrowIfNull(purchaseInfo);

    var oldState = CreateSnapshot();

    IsUserLogged = isUserLogged;
    Purchase = purchaseInfo;
    // Copied into an array, so later changes to the caller's sequence do not affect state; null
    // becomes empty. This must come before the trial checks below, which read Subscriptions.
    Subscriptions = subscriptions?.ToArray() ?? Array.Empty<SubscriptionData>();
    IsPremium = PurchaseVerifier.IsPremium(purchaseInfo);
    HasAnyProductPremiumFeature = PurchaseVerifier.HasAnyProductPremiumFeature(purchaseInfo);
    IsUltimate = PurchaseVerifier.IsUltimate(purchaseInfo);
    IsPremiumExpired = PurchaseVerifier.IsExpired(purchaseInfo);
    IsRestrictedByDeviceLimit = PurchaseVerifier.IsRestrictedByDeviceLimit(purchaseInfo);
    IsPdfConvertSupported = PurchaseVerifier.IsPdfConvertSupported(purchaseInfo);
    IsOfficeSuitePdfSupported = PurchaseVerifier.IsOfficeSuitePdfSupported(purchaseInfo);
    IsConvertDocumentsToPdfSupported = PurchaseVerifier.IsConvertDocumentsToPdfSupported(purchaseInfo);
    IsPaidEnginesPdfConvertSupported = PurchaseVerifier.IsPaidEnginesPdfConvertSupported(purchaseInfo);
    IsAppleiWorkFileConvertSupported = PurchaseVerifier.IsAppleiworkFileConvertSupported(purchaseInfo);
    IsEditFormsPdfSupported = PurchaseVerifier.IsEditFormsPdfSupported(purchaseInfo);
    IsPreviousOneOff = PurchaseVerifier.IsPreviousOneOff(purchaseInfo, out var previousOneOffEdition);
    // The edition is kept only when the verifier reports a previous one-off; otherwise it is
    // cleared to empty.
    PreviousOneOffEdition = IsPreviousOneOff ? previousOneOffEdition : string.Empty;
    IsPdfEditingSupported = PurchaseVerifier.IsPdfEditingSupported(purchaseInfo);
    IsAndroidSupported = PurchaseVerifier.IsAndroidSupported(purchaseInfo);
    IsIOSSupported = PurchaseVerifier.IsIOSSupported(purchaseInfo);
    IsTranslationSupported = PurchaseVerifier.IsTranslationSupported(purchaseInfo);
    StorageSize = purchaseInfo.StorageSize;
    InTrial = PurchaseVerifier.IsInTrial(Subscriptions);
    IsStandaloneTrial = PurchaseVerifier.IsStandaloneTrial(purchaseInfo, Subscriptions);
    // Stored as a set, so duplicate add-on ids collapse into one.
    OwnedAddOns = PurchaseVerifier.GetOwnedAddOns(purchaseInfo).ToHashSet();
    IsAIAssistantSupported = PurchaseVerifier.IsAIAssistantSupported(purchaseInfo);
    IsOCRSupported = PurchaseVerifier.IsOCRSupported(purchaseInfo);
    IsRedactSupported = PurchaseVerifier.IsRedactSupported(purchaseInfo);
    IsEvrotrustSupported = PurchaseVerifier.IsEvrotrustSupported(purchaseInfo);
    IsExportToPdfSupported = PurchaseVerifier.IsExportToPdfSupported(purchaseInfo);
    // The verifier result overrides the constructor's one-off values on every update.
    IsOneOff = PurchaseVerifier.IsOneOff(purchaseInfo, out var oneOffEdition);
    OneOffEdition = oneOffEdition;
    this.subscriptionsWithFullSlots.Clear();
    // Null ids are dropped by OfType, and a null full-slot list leaves the collection empty.
    this.subscriptionsWithFullSlots.AddRange(purchaseInfo.SubscriptionsWithFullSlots?.Select(fullSubscription => fullSubscription.Id).OfType<string>() ?? []);

    // Runs last, so the new snapshot reflects every assignment above.
    RaiseChangedIfNeeded(oldState, CreateSnapshot(), updateSettings);
  }

  private static bool IsEligible(ExpiredSubscriptionData expiredSubscription)
  {
    // A null WasInTrialPeriod counts as not in trial; only true excludes the subscription.
    return expiredSubscription.WasInTrialPeriod != true && IsPersonalSubscription(expiredSubscription.NumAccounts, expiredSubscription.HasVariableAccounts);
  }

  /// <summary>
  /// Personal means exactly one account and no variable account count; two accounts or variable
  /// accounts fail.
  /// </summary>
  private static bool IsPersonalSubscription(int numAccounts, bool hasVariableAccounts) => numAccounts == 1 && !hasVariableAccounts;

  private static DateTime FromUnixMilliseconds(long timestamp)
  {
    try
    {
      return UnixEpoch.AddMilliseconds(timestamp);
    }
    catch (ArgumentOutOfRangeException) when (timestamp > 0)
    {
      return DateTime.MaxValue;
    }
  }

  /// <summary>
  /// OnChanged and the Changed handlers receive the same args instance, with OnChanged running
  /// first.
  /// </summary>
  private void RaiseChangedIfNeeded(PremiumSnapshot oldState, PremiumSnapshot newState, bool updateSettings)
  {
    if (!newState.Equals(oldState))
    {
      var state = new PremiumStateChangedEventArgs(oldState, newState, updateSettings);
      OnChanged(state);
      Changed?.Invoke(this, state);
    }
  }
}
