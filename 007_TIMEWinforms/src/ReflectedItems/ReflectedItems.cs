/*
 * Wraps reflection MemberInfo objects so WinForms list controls show a display name from
 * AkaAttribute.FindAka while the member itself stays reachable. wrappers turns an array of members
 * into wrappers through a factory; newInstance can be overridden to supply a subclass. The
 * configure overloads fill a ListBox, ComboBox or ListView with these wrappers. selectedItem reads
 * the member back from a ComboBox selection.
 */
using System.Reflection;
using System.Windows.Forms;

using TIME.Core.Metadata;

namespace TIME.Winforms.ReflectedItems {
    public abstract class ReflectionWrapper {
        /// <summary>
        /// Must match the name of the name property, because DisplayMember binds by property name.
        /// </summary>
        public const  string DISPLAY_NAME_PROPERTY_NAME = "name";
        protected     string _name;

        public virtual string name {
            get { return this._name; }
        }

        public static void configure(ListControl listCtrl) {
            listCtrl.DisplayMember = DISPLAY_NAME_PROPERTY_NAME;
            // With an empty ValueMember, the selected value is the wrapper object itself.
            listCtrl.ValueMember   = string.Empty;
        }

        /// <summary>
        /// Lets controls that fall back to ToString show the same display name.
        /// </summary>
        public override string ToString() {
            return this.name;
        }
    }

    public class MemberInfoWrapperFactory {
        /// <summary>
        /// Override this to make the configure overloads produce a subclass of MemberInfoWrapper.
        /// </summary>
        public virtual MemberInfoWrapper newInstance(MemberInfo member) {
            return new MemberInfoWrapper(member);
        }
    }

    /// <summary>
    /// Provides static methods to initialise administration GUI element lists
    /// with appropriate data for displaying MemberInfo's.
    /// </summary>
    public class MemberInfoWrapper : ReflectionWrapper {
        public const  string MEMBER_PROPERTY_NAME = "member";
        protected     MemberInfo _member;

        public MemberInfoWrapper(MemberInfo member) {
            // The display name comes from FindAka for the member.
            this._name   = AkaAttribute.FindAka(member);
            this._member = member;
        }

        public MemberInfo member {
            get { return this._member; }
        }

        public static MemberInfoWrapper[] wrappers(MemberInfo[] members) {
            return wrappers(members, new MemberInfoWrapperFactory());
        }

        public static MemberInfoWrapper[] wrappers(MemberInfo[] members,
                                             MemberInfoWrapperFactory factory) {
            // Produces one wrapper per member in the same order; an empty array gives an empty
            // result.
            MemberInfoWrapper[] wrappers = new MemberInfoWrapper[members.Length];
            for (int i = 0; i < members.Length; ++i) {
                wrappers[i] = factory.newInstance(members[i]);
            }
            return wrappers;
        }

        /// <summary>
        /// Configures a ListBox such that the listBox's items display an Aka
        /// name for a MemberInfo, and the associated MemberInfo can be
        /// extracted from a selected item.
        /// </summary>
        public static void configure(ListBox listCtrl, MemberInfo[] members) {
            configure(listCtrl, members, new MemberInfoWrapperFactory());
        }

        /// <summary>
        /// Configures a ListBox such that the listBox's items display an Aka
        /// name for a MemberInfo, and the associated MemberInfo can be
        /// extracted from a selected item.
        /// </summary>
        public static void configure(ListBox listCtrl, MemberInfo[] members,
                                     MemberInfoWrapperFactory factory) {
            // SuspendLayout and BeginUpdate stop the control redrawing for each added item; the
            // matching EndUpdate and ResumeLayout follow after filling.
            listCtrl.SuspendLayout();
            listCtrl.BeginUpdate();
            listCtrl.Items.Clear();
            listCtrl.Items.AddRange(wrappers(members, factory));
            // Sets DisplayMember to name, so items are shown by their display name.
            ReflectionWrapper.configure(listCtrl);
            listCtrl.EndUpdate();
            listCtrl.ResumeLayout();
        }

        public static void configure(ComboBox combobox, MemberInfo[] members) {
            configure(combobox, members, new MemberInfoWrapperFactory());
        }

        public static void configure(ComboBox combobox, MemberInfo[] members,
                                     MemberInfoWrapperFactory factory) {
            combobox.SuspendLayout();
            combobox.BeginUpdate();
            combobox.Items.Clear();
            combobox.Items.AddRange(wrappers(members, factory));
            ReflectionWrapper.configure(combobox);
            combobox.EndUpdate();
            combobox.ResumeLayout();
        }

        public static void configure(ListView listView, MemberInfo[] members) {
            configure(listView, members, new MemberInfoWrapperFactory());
        }

        public static void configure(ListView listView, MemberInfo[] members, 
                                     MemberInfoWrapperFactory factory) {
            listView.SuspendLayout();
            listView.BeginUpdate();
            listView.Items.Clear();
            ListViewItem listViewItem;
            MemberInfoWrapper[] memberInfos = wrappers(members, factory);
            for (int i = 0; i < memberInfos.Length; ++i) {
                // ListView has no DisplayMember, so the name becomes the item text and the wrapper
                // is stored in Tag for retrieval.
                listViewItem      = new ListViewItem(memberInfos[i].name);
                listViewItem.Tag  = memberInfos[i];
                listView.Items.Add(listViewItem);
            }
            listView.EndUpdate();
            listView.ResumeLayout();
        }

        /// <summary>
        /// Gets the selected item, in the structure expected.
        /// </summary>
        public static MemberInfo selectedItem(ComboBox comboBox) {
            // The as-cast yields null when nothing is selected or the selection is not a
            // MemberInfoWrapper, and null is then returned.
            MemberInfoWrapper aMemberWrap = (comboBox.SelectedItem as MemberInfoWrapper);
            return (aMemberWrap != null) ? aMemberWrap.member : null;
        }
    }
}
