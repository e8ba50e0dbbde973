/*
 * Hosts a log-reporting control in a form and ties its log subscription to the form's lifecycle.
 * Load and each later showing attach it, and the OK button, the intercepted message below and Closed
 * all detach it. The
 * checkbox and the reporter's GroupMessages setting stay in step, and the constructor seeds the
 * checkbox from the reporter's value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TIME.Winforms
{
    /// <summary>
    /// Framework to run a LogListener inside a TIME Form
    /// </summary>
    [ToolboxItem(false)] 
    public partial class LogListenerForm : Form
    {
        public LogListenerForm()
        {
            InitializeComponent();

            // The comparison avoids raising CheckedChanged when the checkbox already matches the
            // reporter.
            if (logReporter.GroupMessages != checkBoxGroup.Checked)
                checkBoxGroup.Checked = logReporter.GroupMessages;

        }

        public bool ListenToLog
        {
            set 
            {
                if (value)
                    logReporter.AttachToLog();
                else
                    logReporter.DetachFromLog();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // For this message pair, listening stops and the form hides, and the return skips base
            // handling, so the form stays alive and can be shown again.
            if (m.Msg == 0x112 && (int)m.WParam == 0xF060)
            {
                ListenToLog = false;
                Hide();
                return;
            }
            base.WndProc(ref m);
        }

        private void checkBoxGroup_CheckedChanged(object sender, EventArgs e)
        {
            logReporter.GroupMessages = checkBoxGroup.Checked;
        }

        private void LogListenerForm_Closed(object sender, EventArgs e)
        {
            ListenToLog = false;
        }

        private void LogListenerForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                ListenToLog = true;
        }

        private void LogListenerForm_Load(object sender, EventArgs e)
        {
            ListenToLog = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            ListenToLog = false;
            // Hiding, as in WndProc, keeps the form for reuse.
            Hide();
        }
    }
}
