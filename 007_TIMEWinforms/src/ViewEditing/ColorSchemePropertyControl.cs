/*
 * Button editor for ColorScheme properties. Each click opens a ColorSchemeDialog on the pending
 * scheme, or on the property's current value when none is pending, and keeps the dialog's result
 * as the pending scheme. applyChange writes a pending scheme to the property, and update discards
 * it.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using TIME.Visualisation.Colors;
using TIME.Winforms.Designers;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [WorksWith(typeof(ColorScheme))]
    public partial class ColorSchemePropertyControl : PropertyControl
    {
        protected ColorScheme newColorScheme;
        
        public ColorSchemePropertyControl()
        {
            InitializeComponent();
        }

        public ColorSchemePropertyControl(PropertyInfo p, object obj)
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
            newColorScheme = null;            
        }

        public override void applyChange()
        {
            if (newColorScheme != null)
            {
                propertyInfo.SetValue(actualObject, newColorScheme, null);
            }
            _changed = false;
        }

        private void editBtn_Click(object sender, EventArgs e)
        {
            Designers.ColorSchemeDialog f = new Designers.ColorSchemeDialog();            
            ColorScheme a;
            // Starting from the pending scheme lets repeated edits build on each other before
            // anything is applied.
            if (newColorScheme != null)
            {
                a = newColorScheme;
            }
            else
            {
                a = (ColorScheme) propertyInfo.GetValue(actualObject,null);
            }
            f.colorScheme = a;
            f.ShowDialog();
            newColorScheme = f.colorScheme;
            f.Dispose();
            // This is set however the dialog was closed, so changed reports true after any opening
            // even if the scheme is unchanged.
            _changed = true;
        }
        #endregion // methods
    }
}
