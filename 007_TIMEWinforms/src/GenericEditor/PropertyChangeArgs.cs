/*
 * Event data for a member edit, carrying the owning object, its reflection info, the new value and
 * a changed flag.
 */
using System;
using System.Reflection;

namespace TIME.Winforms.GenericEditor
{
    public class PropertyChangeArgs : EventArgs
    {
        public bool changeMade;
        public MemberInfo memberInfo;
        public object newVal;
        public object owner;

        /// <summary>
        /// Parameters arrive as owner, member, value, flag.
        /// </summary>
        public PropertyChangeArgs(object an_owner, MemberInfo minfo, object nVal, bool changeWasMade)
        {
            changeMade = changeWasMade;
            memberInfo = minfo;
            owner = an_owner;
            newVal = nVal;
        }
    }
}
