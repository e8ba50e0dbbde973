/*
 * Shows the names of a Data array in a list and hands back the set whose row is selected; OK,
 * Enter or a double-click only closes the form, so the caller reads data after it closes.
 */
using System;
using System.Windows.Forms;
using TIME.Core;

namespace TIME.Winforms
{
    /// <summary>
    /// Asks the user to pick one of several data sets; data is the one picked (the first when the
    /// dialog is closed without a choice).
    /// </summary>
    public class DataPicker : Form
    {
        private readonly Label label = new Label();
        private readonly ListBox list = new ListBox();
        private Data[] _dataList = new Data[0];

        public DataPicker()
        {
            Width = 300;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            label.Dock = DockStyle.Top;
            list.Dock = DockStyle.Fill;
            list.DoubleClick += delegate { Close(); };
            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.Click += delegate { Close(); };
            // The list is added first so that, being docked last, it fills only the room the label
            // and button leave.
            Controls.Add(list);
            Controls.Add(label);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public Data[] dataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                list.Items.Clear();
                foreach (Data d in value)
                    list.Items.Add(d.name);
                // Preselecting row 0 is what makes a dialog closed without a choice answer with
                // the first set.
                if (value.Length > 0)
                    list.SelectedIndex = 0;
            }
        }

        public string message
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>The data set picked.</summary>
        public Data data
        {
            // SelectedIndex is -1 when no row is selected; Math.Max turns that into 0, the first
            // set.
            get { return _dataList.Length == 0 ? null : _dataList[Math.Max(0, list.SelectedIndex)]; }
        }
    }
}
