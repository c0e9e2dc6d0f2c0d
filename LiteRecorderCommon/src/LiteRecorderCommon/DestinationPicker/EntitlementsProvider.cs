using System.Collections.Generic;
using Entitlements;
using Knowmia.Uploader;
using LiteRecorderCommon.SignIn;
using Unity;

namespace LiteRecorderCommon.DestinationPicker
{
    /// <summary>
    /// Asks the entitlement server for the locations of the signed-in account, with its access
    /// token; nothing is asked while signed out.
    /// </summary>
    public class EntitlementsProvider : IEntitlementsProvider
    {
        private readonly ISignInManager _signInManager;
        private readonly IEntitlementSource _source;

        [InjectionConstructor]
        public EntitlementsProvider(ISignInManager signInManager) : this(signInManager, new EntitlementServer())
        {
        }

        public EntitlementsProvider(ISignInManager signInManager, IEntitlementSource source)
        {
            _signInManager = signInManager;
            _source = source;
        }

        public List<Location> LastLocations()
        {
            if (_signInManager.Status != SignInStatus.SignedIn)
            {
                return new List<Location>();
            }

            return _source.EntitledLocations(_signInManager.GetAccessToken()) ?? new List<Location>();
        }
    }
}
