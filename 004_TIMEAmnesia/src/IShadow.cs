/*
 * Packable backing store exposing a boolean zone map, read/write flags, a settable length, and
 * unsafe pointer reads and writes at long positions.
 */
using System;

namespace TIME.Amnesia
{
    internal interface IShadow : IPackUpable
    {
        BooleanLinearMap DataMap { get; }
        bool CanRead { get; }
        bool CanWrite { get; }
        long Length { get; }
        void SetLength(long length);
        unsafe int Read(
            Byte* buffer,
            long position,
            int count);
        unsafe void Write(
            long position,
            Byte* buffer,
            int count);
    }
}
