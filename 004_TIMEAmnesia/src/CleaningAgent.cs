/*
 * Signals cleanup to other code. When packed up, by an explicit PackUp call or by its finalizer,
 * it raises OnPackUp and then disposes itself. It has no parent, so the event is the only way its
 * pack-up reaches other code.
 */
using System;

namespace TIME.Amnesia
{
    internal sealed class CleaningAgent : IPackUpable
    {
        internal event EventHandler OnPackUp;

        private bool _isPackedUp;

        internal CleaningAgent() { }

        ~CleaningAgent()
        {
            (this as IPackUpable).PackUp();
        }

        void IPackUpable.PackUp()
        {
            // The flag set by Dispose makes repeated calls do nothing, and Dispose also stops the
            // finalizer from running later.
            if (_isPackedUp) return;

            if (OnPackUp != null)
                OnPackUp(this, EventArgs.Empty);
            (this as IDisposable).Dispose();
        }

        IPackUpable IPackUpable.Parent
        {
            get { return null; }
        }

        bool IPackUpable.IsPackedUp
        {
            get { return _isPackedUp; }
        }

        void IPackUpable.SetParent(IPackUpable parent)
        {
        }

        void IDisposable.Dispose()
        {
            _isPackedUp = true;
            GC.SuppressFinalize(this);
        }
    }
}
