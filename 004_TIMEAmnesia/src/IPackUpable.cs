/*
 * Objects that are packed up, disposed and reparented under another such object.
 */
using System;

namespace TIME.Amnesia
{
    internal interface IPackUpable : IDisposable
    {
        void PackUp();
        IPackUpable Parent { get; }
        bool IsPackedUp { get; }
        void SetParent(IPackUpable parent);
    }
}
