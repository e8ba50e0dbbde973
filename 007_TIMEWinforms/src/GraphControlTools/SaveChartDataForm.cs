using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TIME.Core;
using TIME.Winforms.Utils;

namespace TIME.Winforms.GraphControlTools
{
    /// <summary>
    /// Lets the user pick which of a chart's data sets to save; each picked one is then saved
    /// through InteractiveIO.
    /// </summary>
    public class SaveChartDataForm : Form
    {
        private readonly CheckedListBox list = new CheckedListBox();

        public SaveChartDataForm(Data[] data)
        {
            Text = "Save chart data";
            Width = 300;
            Height = 300;
            list.Dock = DockStyle.Fill;
            list.CheckOnClick = true;
            foreach (Data d in data)
                list.Items.Add(d, true);
            list.DisplayMember = "name";

            Button save = new Button();
            save.Text = "Save";
            save.Dock = DockStyle.Bottom;
            save.Click += delegate
            {
                InteractiveIO.Save(Selected);
                DialogResult = DialogResult.OK;
            };
            Controls.Add(list);
            Controls.Add(save);
            AcceptButton = save;
        }

        /// <summary>The data sets ticked in the list.</summary>
        public Data[] Selected
        {
            get
            {
                List<Data> result = new List<Data>();
                foreach (object o in list.CheckedItems)
                    result.Add((Data)o);
                return result.ToArray();
            }
        }
    }
}
