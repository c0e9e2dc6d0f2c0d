/*
 * Hands out a single IKnowmiaOutput instance through a read-only property.
 */
using Knowmia;

namespace LiteRecorderCommon.Upload.Knowmia
{
    public interface IKnowmiaOutputProvider
    {
        IKnowmiaOutput KnowmiaOutput { get; }
    }
}
