/*
 * Editor for Color properties that uses a ColorEdit swatch. The colour read by update, or last
 * written by applyChange, is kept in originalValue, and changed compares the swatch against it
 * instead of tracking a flag.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using TIME.Visualisation.Colors;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing
{
    [WorksWith(typeof(Color))]
    [ToolboxItem(false)]
    public partial class ColorPropertyControl : PropertyControl
    {
        protected Color originalValue;

        public ColorPropertyControl()
        {
            InitializeComponent();
        }

        public ColorPropertyControl(PropertyInfo p, object obj)
        {
            InitializeComponent();
            initialiseControls(p, obj);
        }

        #region properties
        
        public override bool changed
        {
            get
            {
                return colorEdit.Color != originalValue;
            }
        }

        #endregion // properties

        #region methods	

        public override void applyChange()
        {
            Color c = colorEdit.Color;
            propertyInfo.SetValue(actualObject, c, null);
            // Recording the written colour keeps changed false until the user picks another.
            originalValue = c;
        }

        public override void update()
        {
            // The value is unboxed, so the property must be exactly of type Color.
            colorEdit.Color = (Color)propertyInfo.GetValue(actualObject, null);
            originalValue = colorEdit.Color;
        }

        #endregion // methods
    }
}
