using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace TIME.Winforms.GenericEditor
{
    public class CrappyEnumEditor : UITypeEditor
    {
        protected IWindowsFormsEditorService edSvc;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    // get the enum type of the value
                    Type t = value.GetType();
                    ListBox enumList = GetListBox();

                    // Add all the possible enum values and set the initial value
                    enumList.Items.AddRange(Enum.GetNames(t));
                    enumList.SelectedItem = Enum.GetName(t, value);

                    // bind to the SelectedIndexChanged event
                    enumList.SelectedIndexChanged += new EventHandler(enumList_SelectedIndexChanged);

                    // setup the height of the list of the listbox
                    enumList.Height = (Math.Min(enumList.Items.Count, 10) * enumList.ItemHeight) + 2;

                    // drop it down
                    edSvc.DropDownControl(enumList);

                    // turn the selected name back into the enum value
                    if (enumList.SelectedItem != null)
                        value = Enum.Parse(t, (string)enumList.SelectedItem);
                    enumList.Dispose();
                }
            }
            return value;
        }

        protected ListBox GetListBox()
        {
            return new ListBox()
            {
                BorderStyle = BorderStyle.None,
                IntegralHeight = false,
            };
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // show the value in a drop down at edit time
            if (context != null)
                return UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle(context);
        }

        protected void enumList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // close it on selection
            edSvc.CloseDropDown();
        }

    }
}
