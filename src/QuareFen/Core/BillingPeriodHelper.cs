/*
 * Classifies billing-period strings by case-insensitive comparison with fixed names, and maps them
 * to BillingPeriodUnit.
 */
using System;
using QuareFen.Constants.Monetization;

namespace QuareFen.Core
{
    public class BillingPeriodHelper
    {
        public static bool IsMonthly(string billingPeriod)
        {
            // string.Equals returns false for null, so a null period matches none of these checks.
            return string.Equals(billingPeriod, "monthly", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsYearly(string billingPeriod)
        {
            return string.Equals(billingPeriod, "yearly", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsOneOff(string billingPeriod)
        {
            return string.Equals(billingPeriod, "oneoff", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsWeekly(string billingPeriod)
        {
            return string.Equals(billingPeriod, "weekly", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Everything that is not one-off counts as a subscription, including null, empty and
        /// unknown strings; for example, "quarterly" returns true.
        /// </summary>
        public static bool IsSubscription(string billingPeriod)
        {
            return !IsOneOff(billingPeriod);
        }

        public static BillingPeriodUnit ToBillingPeriod(string billingPeriod)
        {
            // The names are distinct, so the order of the checks does not change the result; null
            // or unrecognised text falls through to Unknown.
            if (IsMonthly(billingPeriod))
                return BillingPeriodUnit.Monthly;
            if (IsYearly(billingPeriod))
                return BillingPeriodUnit.Yearly;
            if (IsOneOff(billingPeriod))
                return BillingPeriodUnit.OneOff;
            if (IsWeekly(billingPeriod))
                return BillingPeriodUnit.Weekly;
            return BillingPeriodUnit.Unknown;
        }
    }
}
