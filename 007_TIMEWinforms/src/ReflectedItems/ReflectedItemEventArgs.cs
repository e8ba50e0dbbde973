using System;
using TIME.Tools.Reflection;

namespace TIME.Winforms.ReflectedItems
{
    /// <summary>
    /// Dient zum übergeben von ReflectedItems als EventArgs
    /// </summary>
    public class ReflectedItemEventArgs : EventArgs
    {
        private ReflectedItem _reflectedItem;

        /// <summary>
        /// Override Konstruktor.
        /// </summary>
        /// <param name="item"></param>
        public ReflectedItemEventArgs(ReflectedItem item)
        {
            this._reflectedItem = item;
        }

        /// <summary>
        /// ReflectedItem
        /// </summary>
        public ReflectedItem reflectedItem
        {
            get { return this._reflectedItem; }
        }
    }
}
