/*
 * Text-box editor for double properties. The value is shown as text and re-parsed into
 * originalValue, and changed and applyChange parse the box again. Text that does not parse, other
 * than an empty box or a lone "-", snaps the box back to the stored value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [ToolboxItem(false)]
    [WorksWith(typeof(double))]
    public partial class DoublePropertyControl : PropertyControl
    {
        protected double originalValue;

        public DoublePropertyControl()
        {
            InitializeComponent();
        }

        public DoublePropertyControl(PropertyInfo p, object obj)
        {
            InitializeComponent();
            initialiseControls(p, obj);
        }

        #region properties
        
        public override bool changed
        {
            get
            {
                double v;
                return double.TryParse(textBox.Text, out v) && !(v == originalValue);
            }
        }

        #endregion // properties

        #region methods	

        public override void update()
        {
            resetValue();
        }

        public void resetValue()
        {
            textBox.Text = ((double)propertyInfo.GetValue(actualObject, null)).ToString();
            // Parsing the shown text makes the baseline match what changed later parses:
            // 0.30000000000000004 displays as "0.3", so the baseline is 0.3 and changed is false.
            originalValue = double.Parse(textBox.Text);
        }
        public override void applyChange()
        {
            double v;
            if (!double.TryParse(textBox.Text, out v))
                return;
            propertyInfo.SetValue(actualObject, v, null);
            originalValue = v;
        }

        #endregion // methods

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                double.Parse(textBox.Text);
            }
            catch
            {
                // Text such as "1a" fails to parse and restores the stored value; the reassigned
                // text raises TextChanged again, but that text parses. An empty box or a lone "-"
                // is left so a value can be typed.
                if (textBox.Text.Length > 0 && textBox.Text != "-")
                    resetValue();
            }
        }
    }
}
