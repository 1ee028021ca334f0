/*
 * Reports a feature as supported only when its key is present and its value is exactly "yes" with
 * case-sensitive matching; a missing key, "Yes" or "true" all give false.
 */
using System.Collections.Generic;

namespace QuareFen.Monetization.Purchases
{
    public class FeatureVerifier
    {
        public bool IsFeatureSupported(string feature, IReadOnlyDictionary<string, string> features)
        {
            bool isFeatureSupported = false;
            string featureValue;
            if (features.TryGetValue(feature, out featureValue))
            {
                isFeatureSupported = featureValue == "yes";
            }

            return isFeatureSupported;
        }
    }
}
