/*
 * Button editor for Font properties that keeps the edited font in a FontDialog. update preloads
 * the dialog with the property's font, and a click that ends with OK marks a change. applyChange
 * writes the dialog's font back and clears the flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [WorksWith(typeof(Font))]
    [ToolboxItem(false)]
    public partial class FontPropertyControl : PropertyControl
    {
        public FontPropertyControl()
        {
            InitializeComponent();
        }

        public FontPropertyControl(PropertyInfo p, object obj)
        {
            InitializeComponent();
            initialiseControls(p, obj);
        }

        #region properties
        
        #endregion // properties

        #region methods	

        public override void update()
        {
            _changed = false;
            fontDialog.Font =  (Font) propertyInfo.GetValue(actualObject, null);
        }

        public override void applyChange()
        {
            propertyInfo.SetValue(actualObject, fontDialog.Font, null);
            _changed = false;
        }

        #endregion // methods

        private void fontBtn_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves _changed as it was.
            if (fontDialog.ShowDialog()==DialogResult.OK)
            {
                _changed = true;
            }
        }
    }
}
