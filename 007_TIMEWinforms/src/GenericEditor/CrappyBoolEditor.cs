using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TIME.Winforms.GenericEditor
{
    public class CrappyBoolEditor : CrappyEnumEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    // get the current value
                    bool b = (bool)value;
                    ListBox enumList = GetListBox();

                    // Add both possible values and set the initial value
                    enumList.Items.Add("True");
                    enumList.Items.Add("False");
                    enumList.Height = enumList.Items.Count * enumList.ItemHeight + 2;
                    enumList.SelectedItem = b.ToString();

                    // bind to the SelectedIndexChanged event
                    enumList.SelectedIndexChanged += new EventHandler(enumList_SelectedIndexChanged);

                    // drop it down
                    edSvc.DropDownControl(enumList);

                    // turn the selected text back into a bool
                    value = bool.Parse((string)enumList.SelectedItem);
                    enumList.Dispose();
                }
            }
            return value;
        }
    }
}
