/*
 * Edits an Int32 property of an object through a text box, using the property info and target
 * object held by PropertyControl. resetValue reads the property and keeps it as originalValue.
 * changed compares the parsed text with originalValue. applyChange writes the parsed text through
 * reflection and makes it the new original, and update re-reads the property.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [WorksWith(typeof(Int32))]
    [ToolboxItem(false)]
    public class NumberPropertyControl : PropertyControl
    {
        private System.ComponentModel.IContainer components;
        private TextBox textBox;
        /// <summary>
        /// Holds the last value read from or written to the property, and is the baseline for
        /// changed.
        /// </summary>
        protected Int32 originalValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.textBox);
            // 
            // textBox
            // 
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(143, 20);
            this.textBox.TabIndex = 0;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // NumberPropertyControl
            // 
            this.Name = "NumberPropertyControl";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);

        }

        public NumberPropertyControl()
        {
            InitializeComponent();
        }

        public NumberPropertyControl(PropertyInfo p, object obj)
        {
            InitializeComponent();
            initialiseControls(p, obj);
        }

        public override bool changed
        {
            get
            {
                Int32 result;

                return Int32.TryParse(textBox.Text, out result) && result != originalValue;
            }
        }

        public override void update()
        {
            resetValue();
        }

        public void resetValue()
        {
            // The unboxing cast needs the property to return an Int32.
            Int32 o = (int)(propertyInfo.GetValue(actualObject, null));
            textBox.Text = o.ToString();
            originalValue = o;
        }

        public override void applyChange()
        {
            Int32 v;
            if (!Int32.TryParse(textBox.Text, out v))
                return;
            propertyInfo.SetValue(actualObject, v, null);
            originalValue = v;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Int32 v = Int32.Parse(textBox.Text);
            }
            catch
            {
                // Text that does not parse, such as "12a", is replaced by the property's current
                // value, but an empty box or a lone "-" is left so a value can be typed. Any
                // unapplied edit is lost. Setting Text raises TextChanged again, but the new text
                // parses, so the reset does not repeat.
                if (textBox.Text.Length > 0 && textBox.Text != "-")
                    resetValue();
            }
        }
    }

}
