/*
 * Check-box editor for bool properties. update reads the property into the box and records it as
 * originalValue, and applyChange writes the box back and moves originalValue to match. changed is
 * therefore true only while the box differs from the last loaded or applied value.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [WorksWith(typeof(bool))]
    [ToolboxItem(false)]
    public partial class BooleanPropertyControl : PropertyControl
    {
        protected bool originalValue;

        public BooleanPropertyControl()
        {
            InitializeComponent();
        }

        public BooleanPropertyControl(PropertyInfo p, object obj)
        {
            InitializeComponent();
            initialiseControls(p, obj);
        }

        #region properties
        
        public override bool changed
        {
            get
            {
                // Toggling twice returns to the original state and reports no change.
                return !(checkBox.Checked == originalValue);
            }
        }

        #endregion // properties

        #region methods	

        public override void update()
        {
            checkBox.Checked = (bool)propertyInfo.GetValue(actualObject, null);
            originalValue = checkBox.Checked;
        }

        public override void applyChange()
        {
            propertyInfo.SetValue(actualObject, checkBox.Checked, null);
            originalValue = checkBox.Checked;
        }

        #endregion // methods
    }
}
