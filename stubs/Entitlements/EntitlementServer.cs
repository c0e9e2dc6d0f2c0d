// Stand-in for the entitlement server, which tells which Knowmia locations an account may upload
// to. It is treated as a licence server: it refuses every account, granting no location. Only a
// test, by handing EntitlementsProvider a source of its own, gets any location.
using System.Collections.Generic;
using Knowmia.Uploader;

namespace Entitlements
{
    public interface IEntitlementSource
    {
        List<Location> EntitledLocations(string accessToken);
    }

    public class EntitlementServer : IEntitlementSource
    {
        public List<Location> EntitledLocations(string accessToken) => new List<Location>();
    }
}
