using System;
using System.IO;
using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// A drop-down list of the machine's drives. Choosing one shows its folders in dirBrowser.
    /// </summary>
    public class DriveSelector : ComboBox
    {
        private DirectoryBrowser _dirBrowser;

        public DriveSelector()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (DriveInfo d in DriveInfo.GetDrives())
                Items.Add(d.Name);
        }

        /// <summary>
        /// The browser that shows the chosen drive; it shows the current drive at once
        /// </summary>
        public DirectoryBrowser dirBrowser
        {
            get { return _dirBrowser; }
            set
            {
                _dirBrowser = value;
                if (_dirBrowser != null && SelectedIndex < 0 && Items.Count > 0)
                    SelectedIndex = 0;
                else if (_dirBrowser != null && drive != null)
                    _dirBrowser.ShowDrive(drive);
            }
        }

        /// <summary>
        /// The chosen drive's root, ending with the directory separator
        /// </summary>
        public string drive
        {
            get { return (string)SelectedItem; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (_dirBrowser != null && drive != null)
                _dirBrowser.ShowDrive(drive);
        }
    }
}
