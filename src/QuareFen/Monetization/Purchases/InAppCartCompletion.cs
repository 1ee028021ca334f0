/*
 * Builds an in-app cart's completion address, recognises when a navigated URI lands on it with a
 * success status, and parses that URI's query into this record. Callers resolve the address with
 * AddressFor, test the final URI with IsCompletion, and then call Parse. Parse does not check the
 * status itself beyond the active-subscription case.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using MiraLor.Utils;

namespace QuareFen.Monetization.Purchases
{
    /// <summary>
    /// When built by Parse, Email is never null, and ActivationKey is null rather than empty when
    /// the key is absent.
    /// </summary>
    public sealed record InAppCartCompletion(
        bool IsActiveSubscription,
        string ActivationKey,
        DateTime? TrialEndDateUtc,
        string Email)
    {
        private const string StatusParameter = "status";
        private const string ActiveSubscriptionStatus = "activeSubscription";
        private const string SuccessStatus = "success";

        private const string ActivationKeyParameter = "activationKey";
        private const string TrialEndDateParameter = "trialEndDate";
        private const string EmailParameter = "email";

        /// <summary>
        /// Resolves cartRedirect against the cart URI with standard relative resolution; for
        /// example, a cart path "/cart/" with "done" gives "/cart/done" on the same host. A blank
        /// or unresolvable redirect yields null.
        /// </summary>
        public static Uri AddressFor(Uri cart, string cartRedirect)
        {
            ArgumentNullException.ThrowIfNull(cart);

            return string.IsNullOrWhiteSpace(cartRedirect) || !Uri.TryCreate(cart, cartRedirect, out Uri address) ? null : address;
        }

        /// <summary>
        /// Determines whether the specified URI is the completion address of an in-app cart. The <paramref name="uri"/>
        /// should be the final target URI after any redirects.
        /// </summary>
        /// <param name="uri">a target URI</param>
        /// <param name="completion">the completion address of an in-app cart</param>
        /// <returns><c>true</c> if the <paramref name="uri"/> is a successful completion of the in-app cart</returns>
        public static bool IsCompletion(string uri, string completion)
        {
            // Both strings must be absolute URIs, and the completion address must be http or
            // https. Scheme and port must match exactly, and the host must equal the completion
            // host or sit under its domain.
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri address) || !Uri.TryCreate(completion, UriKind.Absolute, out Uri completionAddress) || !IsWebAddress(completionAddress) || !string.Equals(address.Scheme, completionAddress.Scheme, StringComparison.OrdinalIgnoreCase) || address.Port != completionAddress.Port || !IsUnderDomainOf(address.IdnHost, completionAddress.IdnHost))
            {
                return false;
            }

            // A trailing slash is ignored on both sides. An empty completion path, as in a bare
            // root, is rejected, because every path would otherwise end with it.
            string completionPath = completionAddress.AbsolutePath.TrimEnd('/');

            // A suffix match, so "/app/cart/done/" is accepted for the completion path
            // "/cart/done".
            if (completionPath.Length == 0 || !address.AbsolutePath.TrimEnd('/').EndsWith(completionPath, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // A missing status parameter gives null, which fails both comparisons below.
            string status = HttpUtility.ParseQueryString(address.Query).Get(StatusParameter);

            // Status values compare case-sensitively.
            return status == SuccessStatus || status == ActiveSubscriptionStatus;
        }

        public static InAppCartCompletion Parse(string uri)
        {
            // The Uri constructor below throws for text that is not an absolute URI, so callers
            // should pass only URIs already accepted by IsCompletion.
            ArgumentException.ThrowIfNullOrEmpty(uri);

            NameValueCollection parameters = HttpUtility.ParseQueryString(new Uri(uri).Query);

            // An active subscription carries no key, trial date or email, so those query values
            // are ignored.
            if (parameters.Get(StatusParameter) == ActiveSubscriptionStatus)
            {
                return new InAppCartCompletion(IsActiveSubscription: true, ActivationKey: null, TrialEndDateUtc: null, Email: string.Empty);
            }

            string activationKey = parameters.Get(ActivationKeyParameter);
            string parameter = parameters.Get(TrialEndDateParameter);

            // The trial end is read as Unix seconds; a missing, blank or non-numeric value leaves
            // it null instead of throwing.
            DateTime? trialEndDateUtc = string.IsNullOrWhiteSpace(parameter) || !long.TryParse(parameter, out long unixTimestampInSeconds) ? null : UnixTimeConverter.FromUnixTimestampInSeconds(unixTimestampInSeconds);

            return new InAppCartCompletion(IsActiveSubscription: false, string.IsNullOrEmpty(activationKey) ? null : activationKey, trialEndDateUtc, parameters.Get(EmailParameter) ?? string.Empty);
        }

        private static bool IsWebAddress(Uri address)
        {
            return address.Scheme == Uri.UriSchemeHttps || address.Scheme == Uri.UriSchemeHttp;
        }

        /// <summary>
        /// Accepts an exact host match, or any host under the parent domain of the expected host.
        /// Trailing root dots are dropped first so that "a.b." and "a.b" compare equal.
        /// </summary>
        private static bool IsUnderDomainOf(string host, string expectedHost)
        {
            host = host.TrimEnd('.');
            expectedHost = expectedHost.TrimEnd('.');

            if (string.Equals(host, expectedHost, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            int domainLabelBreak = expectedHost.IndexOf('.');

            // The first label is dropped only when at least two dots remain. An expected "a.b.c"
            // gives "b.c", so "x.b.c" passes; an expected "b.c" stays "b.c", so only its
            // subdomains pass.
            string expectedDomain = domainLabelBreak < 0 || expectedHost.IndexOf('.', domainLabelBreak + 1) < 0 ? expectedHost : expectedHost[(domainLabelBreak + 1)..];

            // The leading dot stops a host such as "xb.c" from matching the domain "b.c".
            return host.EndsWith("." + expectedDomain, StringComparison.OrdinalIgnoreCase);
        }
    }
}
