using System.Collections.Generic;

namespace QuareFen.Monetization.Purchases
{
    public class FeatureVerifier
    {
        /// <summary>
        /// A feature is supported only when its value is exactly "yes"; a missing key, "Yes" or
        /// "true" all give false.
        /// </summary>
        public bool IsFeatureSupported(string feature, IReadOnlyDictionary<string, string> features)
        {
            return features.TryGetValue(feature, out string featureValue) && featureValue == "yes";
        }
    }
}
