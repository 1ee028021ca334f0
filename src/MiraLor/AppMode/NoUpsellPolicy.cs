/*
 * Single shared upsell policy that refuses every upsell, whatever the premium state; its private
 * constructor keeps Instance the only object.
 */
using QuareFen.Monetization.Premium;

namespace MiraLor.AppMode
{
    public sealed class NoUpsellPolicy : IUpsellPolicy
    {
        private NoUpsellPolicy()
        {
        }

        public static NoUpsellPolicy Instance { get; } = new NoUpsellPolicy();

        public bool CanUpsell(IPremiumState state)
        {
            return false;
        }
    }
}
