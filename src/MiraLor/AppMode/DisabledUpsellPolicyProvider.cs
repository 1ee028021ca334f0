/*
 * Supplies a policy that never allows upselling; because it never changes, Changed handlers are
 * discarded and never raised.
 */
using MiraLor.TagManager.Providers;
using System;

namespace MiraLor.AppMode
{
    public sealed class DisabledUpsellPolicyProvider : IUpsellPolicyProvider, IChangeable
    {
        public event EventHandler Changed
        {
            add { }
            remove { }
        }

        public IUpsellPolicy GetPolicy()
        {
            return NoUpsellPolicy.Instance;
        }
    }
}
