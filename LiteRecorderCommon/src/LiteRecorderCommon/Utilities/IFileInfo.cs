/*
 * Read-only file facts (path, creation time, length, extension) behind an interface so lookups can
 * be substituted.
 */
using System;

namespace LiteRecorderCommon.Utilities
{
    public interface IFileInfo
    {
        string FullName { get; }
        DateTime CreationTime { get; }
        long Length { get; }
        string Extension { get; }
    }
}
