/*
 * Event arguments that carry one NeverAgain flag, set when the object is constructed and then
 * readable only.
 */
using System;

namespace TIME.Winforms
{
    public class PopupMsgCloseArgs : EventArgs
    {
        private Boolean _neverAgain = false;
        public PopupMsgCloseArgs(Boolean neverAgain)
        {
            _neverAgain = neverAgain;
        }

        public Boolean NeverAgain
        {
            get
            {
                return _neverAgain;
            }
        }
    }
}
