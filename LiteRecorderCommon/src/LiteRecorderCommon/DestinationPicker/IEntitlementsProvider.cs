using System.Collections.Generic;
using Knowmia.Uploader;

namespace LiteRecorderCommon.DestinationPicker
{
    /// <summary>
    /// The Knowmia locations the signed-in account may upload to.
    /// </summary>
    public interface IEntitlementsProvider
    {
        /// <summary>
        /// Never null; empty while signed out or without entitlement.
        /// </summary>
        List<Location> LastLocations();
    }
}
