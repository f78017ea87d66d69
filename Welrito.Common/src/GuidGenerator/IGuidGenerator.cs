/*
 * Declares interfaces for producing new Guids and for reading a temp path.
 */
using System;

namespace Welrito.Common.GuidGenerator
{
    public interface IGuidGenerator
    {
        Guid NewGuid();
    }

    public interface ITempPathProvider
    {
        string TempPath { get; }
    }
}
