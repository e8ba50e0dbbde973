/*
 * Collects messages raised through Log.MessageRecieved into an in-memory list and renders them
 * into a read-only rich text box, each as a formatted prefix run followed by a coloured message
 * run. Arriving messages go through Log_MessageRecieved, which moves onto the UI thread, drops
 * ignored types, stores and recounts, then appends or rebuilds the text when AutoDisplay is on.
 * Appearance setters and the four toggle buttons redraw the whole box from the stored list through
 * BindListToRichtextbox, which filters by the IsDebug, IsInfo, IsWarn and IsError flags and the
 * ignore list. A timer alternates a toggle button between bold type colour and regular text for a
 * while after a message of its type arrives. Nothing is received until AttachToLog is called, and
 * DetachFromLog stops it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using TIME.Management;
using TIME.Core.Metadata;
using System.Collections;

namespace TIME.Winforms
{
    [ToolboxBitmap(typeof(LogReporter), "Resources.LogReporter.bmp")]
    [AkaAttribute("Log Reporter")]
    public partial class LogReporter : UserControl
    {
        /// <summary>
        /// Initial values of the boolean and integer backing fields match the DefaultValue
        /// attributes on their properties, so changing one means changing the other to keep
        /// designer serialization consistent.
        /// </summary>
        protected bool _autoDisplay = true;
        protected bool _boldPrefix = true;
        protected bool _colorPrefix = true;
        protected bool _colorText = true;
        protected Color _debugColor = Color.RoyalBlue;
        protected Color _errorColor = Color.Red;
        protected bool _flashCount = true;
        /// <summary>
        /// Seconds; timerFlash_Tick multiplies it by 1000 to compare with elapsed milliseconds.
        /// </summary>
        protected int _flashingTimeOut = 5;
        protected bool _groupMessages = false;
        protected Color _infoColor = SystemColors.WindowText;
        protected bool _showLogTypePrefix = true;
        protected bool _showRepeats = true;
        protected bool _showTime = false;
        protected Color _warningColor = Color.DarkOrange;

        /// <summary>
        /// Per-type totals recomputed from loggedMessages by CountAllCategories, so they include
        /// messages hidden by the toggle buttons; clearCounts sets them back to zero.
        /// </summary>
        protected int debugCount = 0;
        protected int errorCount = 0;
        /// <summary>
        /// Key present means that type's button is flashing; value is the milliseconds counted so
        /// far, and the entry is removed once it passes FlashingTimeOut.
        /// </summary>
        protected Dictionary<LogType, int> flashingLabels = new Dictionary<LogType, int>();
        protected int infoCount = 0;
        /// <summary>
        /// Types in this list are dropped on arrival, never stored or counted, and their toggle
        /// buttons are hidden.
        /// </summary>
        protected List<LogType> ignoreList = new List<LogType>();

        /// <summary>
        /// Every accepted message in arrival order; redraws, counts and the clipboard copy all read
        /// from here, and only Clear empties it.
        /// </summary>
        protected List<LogMessageArgs> loggedMessages = new List<LogMessageArgs>();
        protected int warningCount = 0;

        /// <summary>
        /// True if debug messages are to be shown
        /// </summary>
        public bool IsDebug { get; set; }

        /// <summary>
        /// True if error messages are to be shown
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// True if information messages are to be shown
        /// </summary>
        public bool IsInfo { get; set; }

        /// <summary>
        /// True if warning messages are to be shown
        /// </summary>
        public bool IsWarn { get; set; }

        public LogReporter()
        {
            InitializeComponent();
            // Debug starts ignored, so debug messages are not kept until
            // UnignoreType(LogType.Debug) is called.
            ignoreList.Add(LogType.Debug);

            chkbDebug.Visible = !ignoreList.Contains(LogType.Debug);
        }

        /// <summary>
        /// The visible border comes from the surrounding panel, because the rich text box itself is
        /// set to BorderStyle.None.
        /// </summary>
        public BorderStyle TextBorderStyle
        {
            get { return panelMain.BorderStyle; }
            set { panelMain.BorderStyle = value; }
        }

        /// <summary>
        /// Hides or shows the whole bottom bar, toggle buttons included.
        /// </summary>
        [DefaultValue(true)]
        [Description("Show the counts of each type of message in the bottom bar")]
        public bool ShowCounts { get { return panelCount.Visible; } set { panelCount.Visible = value; } }

        public Color ErrorColor
        {
            get { return _errorColor; }
            set
            {
                _errorColor = value;
                // Each appearance setter redraws at once; BindListToRichtextbox clears and
                // rebuilds the whole text, so the cost grows with the number of stored messages.
                BindListToRichtextbox();
            }
        }

        public Color WarningColor
        {
            get { return _warningColor; }
            set
            {
                _warningColor = value;
                BindListToRichtextbox();
            }
        }

        public Color InfoColor
        {
            get { return _infoColor; }
            set
            {
                _infoColor = value;
                BindListToRichtextbox();
            }
        }

        public Color DebugColor
        {
            get { return _debugColor; }
            set
            {
                _debugColor = value;
                BindListToRichtextbox();
            }
        }

        [Description("Show the message type prefix before the message. e.g \"Error: <message>\"")]
        [DefaultValue(true)]
        public bool ShowLogTypePrefix
        {
            get { return _showLogTypePrefix; }
            set
            {
                _showLogTypePrefix = value;
                BindListToRichtextbox();
            }
        }

        [Description("Make the message text the color associated with the message type.")]
        [DefaultValue(true)]
        public bool ColorText
        {
            get { return _colorText; }
            set
            {
                _colorText = value;
                BindListToRichtextbox();
            }
        }

        [DefaultValue(true)]
        [Description("Make the prefix the color associated with the message type.")]
        public bool ColorPrefix
        {
            get { return _colorPrefix; }
            set
            {
                _colorPrefix = value;
                BindListToRichtextbox();
            }
        }

        [DefaultValue(true)]
        public bool BoldPrefix
        {
            get { return _boldPrefix; }
            set
            {
                _boldPrefix = value;
                BindListToRichtextbox();
            }
        }

        /// <summary>
        /// When true, each arriving message goes through RecreateallText instead of being appended
        /// on its own.
        /// </summary>
        [Description("Group the messages based on type.")]
        [DefaultValue(false)]
        public bool GroupMessages { get { return _groupMessages; } set { _groupMessages = value; BindListToRichtextbox(); } }

        [DefaultValue(true)]
        [Description("Should the same message appear multiple times.")]
        public bool ShowRepeats { get { return _showRepeats; } set { _showRepeats = value; BindListToRichtextbox(); } }

        /// <summary>
        /// Puts the message time in square brackets in front of the type prefix.
        /// </summary>
        [DefaultValue(false)]
        [Description("Add the date to the prefix.")]
        public bool ShowTime { get { return _showTime; } set { _showTime = value; BindListToRichtextbox(); } }

        /// <summary>
        /// With the 750 ms timer interval and the default of 5, flashing stops on the sixth timer
        /// tick, when the count reaches 5250 ms and exceeds 5000.
        /// </summary>
        [DefaultValue(5)]
        [Description("The time that the labels should flash for after a message has arrived. (Secs)")]
        public int FlashingTimeOut
        {
            get { return _flashingTimeOut; }
            set { _flashingTimeOut = value; }
        }

        [DefaultValue(true)]
        [Description("Flash the message counts when they change.")]
        public bool FlashCount { get { return _flashCount; } set { _flashCount = value; } }

        /// <summary>
        /// With this off, messages are still stored and counted but nothing is drawn until Display
        /// is called.
        /// </summary>
        [Description("Display messages as they are recieved. Otherwise store messages until Display is called .")]
        [DefaultValue(true)]
        public bool AutoDisplay { get { return _autoDisplay; } set { _autoDisplay = value; } }

        private void clearLog_Click(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Copies every stored message, whatever the toggle buttons show, as a header line followed
        /// by one "type;time;message" line per message.
        /// </summary>
        private void copyLog_Click(object sender, EventArgs e)
        {
            StringBuilder tempLogBldr = new StringBuilder();

            #region ExportHeaders

            tempLogBldr.AppendLine("Log Reporter");

            #endregion ExportHeaders

            foreach (LogMessageArgs lma in loggedMessages)
            {
                tempLogBldr.Append(lma.MsgType);
                tempLogBldr.Append(";");
                tempLogBldr.Append(lma.Time.ToString());
                tempLogBldr.Append(";");
                tempLogBldr.AppendLine(lma.msg);
            }

            // Passing true keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject(tempLogBldr.ToString(), true);
        }

        /// <summary>
        /// Affects only later arrivals; messages of this type that are already stored stay in the
        /// list but are left out by GetLogList on the next redraw. Adding a type twice has no
        /// effect.
        /// </summary>
        public void IgnoreType(LogType type)
        {
            if (!ignoreList.Contains(type))
            {
                ignoreList.Add(type);
            }
            setTabVisability();
        }

        public void UnignoreType(LogType type)
        {
            if (ignoreList.Contains(type))
            {
                ignoreList.Remove(type);
            }
            setTabVisability();
        }

        /// <summary>
        /// Rebuilds the text from the stored list with the current filters and formatting; this is
        /// how messages held back while AutoDisplay was off get shown.
        /// </summary>
        public void Display()
        {
            rtbMain.Clear();
            CountAllCategories();
            updateLabels();
            BindListToRichtextbox();
        }

        /// <summary>
        /// Returns only the plain text currently drawn, so filtered-out messages and all formatting
        /// are missing, unlike the clipboard copy.
        /// </summary>
        public string GetFullLogText()
        {
            return rtbMain.Text;
        }

        #region Log Stuff

        /// <summary>
        /// Unlike Display, this drops the stored messages, so they cannot be drawn again.
        /// </summary>
        public void Clear()
        {
            rtbMain.Clear();
            loggedMessages.Clear();
            clearCounts();
        }

        public void AttachToLog()
        {
            // Removing first means repeated calls leave exactly one subscription; removing a
            // handler that is not subscribed does nothing.
            Log.MessageRecieved -= Log_MessageRecieved;
            Log.MessageRecieved += Log_MessageRecieved;
        }

        public void DetachFromLog() { Log.MessageRecieved -= Log_MessageRecieved; }

        /// <summary>
        /// Any type other than the four known ones is drawn in the system text colour.
        /// </summary>
        protected Color getColor(LogType msgType)
        {
            switch (msgType)
            {
                case LogType.Error: return _errorColor;
                case LogType.Warning: return _warningColor;
                case LogType.Info: return _infoColor;
                case LogType.Debug: return _debugColor;
                default:
                    return SystemColors.WindowText;
            }
        }

        protected static string getPrefix(LogType msgType)
        {
            switch (msgType)
            {
                case LogType.Error: return "Error: ";
                case LogType.Warning: return "Warning: ";
                case LogType.Info: return "Info: ";
                case LogType.Debug: return "Debug: ";
                default:
                    return String.Empty;
            }
        }

        protected Label getCountLabel(LogType msgType)
        {
            switch (msgType)
            {
                case LogType.Error: return labelErrorCount;
                case LogType.Warning: return labelWarningCount;
                case LogType.Info: return labelInfoCount;
                case LogType.Debug: return labelDebugCount;
                default:
                    return null;
            }
        }

        /// <summary>
        /// timerFlash_Tick uses the result directly, so flashingLabels may only hold these four
        /// types.
        /// </summary>
        protected CheckBox getTextCheckBox(LogType msgType)
        {
            switch (msgType)
            {
                case LogType.Error: return chkbError;
                case LogType.Warning: return chkbWarnings;
                case LogType.Info: return chkbInfo;
                case LogType.Debug: return chkbDebug;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds for example "[14:05] Warning: " when ShowTime is on; the exact time text follows
        /// the current culture's short time format. Without ShowLogTypePrefix and ShowTime the
        /// prefix is empty. No newline is added, so the message text continues on the same line.
        /// </summary>
        protected void addFormattedPrefix(LogMessageArgs args)
        {
            string prefix = "";

            if (ShowLogTypePrefix)
            {
                prefix = getPrefix(args.MsgType);
            }
            Color prefixColor = getColor(args.MsgType);
            if (!ColorPrefix)
            {
                prefixColor = SystemColors.WindowText;
            }
            if (ShowTime)
            {
                prefix = "[" + args.Time.ToShortTimeString() + "] " + prefix;
            }
            addText(prefix, prefixColor, _boldPrefix, false);
        }

        protected void addText(string text, Color color, bool bolded, bool newline)
        {
            // The selection font and colour are set before appending so that the appended run
            // takes this formatting.
            rtbMain.SelectionFont = bolded ? new Font(rtbMain.Font, FontStyle.Bold) : rtbMain.Font;
            rtbMain.SelectionColor = color;
            rtbMain.AppendText(text + (newline ? Environment.NewLine : ""), true);
        }

        protected void clearCounts()
        {
            warningCount = 0;
            errorCount = 0;
            infoCount = 0;
            debugCount = 0;
            updateLabels();
        }

        /// <summary>
        /// Counts appear in the toggle button captions, for example "3 Errors ".
        /// </summary>
        protected void updateLabels()
        {
            chkbWarnings.Text = string.Format("{0} Warnings ", warningCount);
            chkbError.Text = string.Format("{0} Errors ", errorCount);
            chkbDebug.Text = string.Format("{0} Debug ", debugCount);
            chkbInfo.Text = string.Format("{0} Info ", infoCount);
        }

        private void LogReporter_Load(object sender, EventArgs e)
        {
            warningCount = 0;
            errorCount = 0;
            infoCount = 0;
            debugCount = 0;

            // Only in the designer: the control attaches briefly and writes sample messages
            // through Log so they arrive through the normal handler, then detaches.
            if (this.DesignMode)
            {
                Clear();
                AttachToLog();
                Log.WriteDebug(this, "It seems as though the debug logging works!");
                Log.WriteWarning(this, "Here is a warning for the design time display");
                Log.WriteError(this, "Here is a test message for the designer");
                Log.WriteInfo(this, "The LogReporter is a cool control that can be dropped into any form. You use the AttachToLog and DetachFromLog methods to get the control to listen to the log. These message where written with the log. There is also a LogListenerDialog component so you dont have to create you own form if you dont want to.");
                Log.WriteError(this, "Here is a 2nd test message for the designer");
                Log.WriteInfo(this, "Control written by Jane Doe.");
                DetachFromLog();
            }
        }

        private void timerFlash_Tick(object sender, EventArgs e)
        {
            // The keys are copied first because entries are removed inside the loop, and removing
            // from a Dictionary while enumerating its Keys throws.
            ArrayList flashingTypes = new ArrayList(flashingLabels.Keys);
            foreach (LogType msgType in flashingTypes)
            {
                bool removed = false;
                int timer = flashingLabels[msgType];
                // startFlashing resets the count to 0 and then calls this method at once, so the
                // first value is 750; later timer ticks give 1500, 2250 and so on.
                timer += timerFlash.Interval;
                flashingLabels[msgType] = timer;
                if (timer > FlashingTimeOut * 1000)
                {
                    removed = true;
                }
                CheckBox chkb = getTextCheckBox(msgType);
                Color color = getColor(msgType);
                // A bold button goes back to regular and a regular one turns bold in the type
                // colour, so the button alternates on every tick; an expired entry always ends up
                // regular.
                if (chkb.Font.Style != FontStyle.Regular || removed)
                {
                    chkb.ForeColor = SystemColors.WindowText;
                    chkb.Font = new Font(chkb.Font, FontStyle.Regular);
                }
                else
                {
                    chkb.ForeColor = color;
                    chkb.Font = new Font(chkb.Font, FontStyle.Bold);
                }

                if (removed)
                {
                    flashingLabels.Remove(msgType);
                }
            }
            // The timer runs only while some type is still flashing.
            if (flashingLabels.Count == 0)
            {
                timerFlash.Stop();
            }
        }

        /// <summary>
        /// Resetting to 0 when the type is already flashing restarts its time, so a run of messages
        /// keeps the button flashing. The immediate tick gives visible feedback before the first
        /// timer interval. No flashing happens in the designer.
        /// </summary>
        protected void startFlashing(LogType msgType)
        {
            if (!DesignMode)
            {
                flashingLabels[msgType] = 0;
                timerFlash_Tick(this, EventArgs.Empty);
                if (!timerFlash.Enabled)
                {
                    timerFlash.Start();
                }
            }
        }

        #endregion Log Stuff

        #region Log Message Recieved

        private void Log_MessageRecieved(object sender, LogMessageArgs args)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the logging thread waits until the UI thread has
                // handled the message. The call re-enters this method on the UI thread, where
                // InvokeRequired is false.
                Invoke(new LogAction(Log_MessageRecieved), new object[] { sender, args });
                return;
            }

            if (ignoreList.Contains(args.MsgType)) { return; }

            loggedMessages.Add(args);
            // Recounts the whole list on every message, so the cost grows with the log size.
            CountAllCategories();

            if (AutoDisplay)
            {
                if (GroupMessages)
                {
                    RecreateallText();
                }
                else
                {
                    // This path ignores the IsDebug, IsInfo, IsWarn and IsError flags; only
                    // redraws through BindListToRichtextbox apply them.
                    addFormattedMessage(args);
                }
            }
        }

        /// <summary>
        /// Apart from clearCounts and Display, this is the only place the button captions are
        /// refreshed and flashing is started, so with AutoDisplay off or GroupMessages on neither
        /// happens when a message arrives.
        /// </summary>
        protected void addFormattedMessage(LogMessageArgs args)
        {
            addFormattedPrefix(args);
            Color txtColor = getColor(args.MsgType);
            if (!_colorText)
            {
                txtColor = SystemColors.WindowText;
            }
            addText(args.msg, txtColor, false, true);

            updateLabels();
            startFlashing(args.MsgType);
        }

        private void RecreateallText()
        {
            // The same list, not a copy, so nothing may add to loggedMessages while this loop
            // runs. It uses _colorText and applies no toggle filtering.
            rtbMain.Clear();
            List<LogMessageArgs> msgList = loggedMessages;
            foreach (LogMessageArgs args in msgList)
            {
                addFormattedPrefix(args);
                Color txtColor = getColor(args.MsgType);
                if (!_colorText)
                {
                    txtColor = SystemColors.WindowText;
                }
                addText(args.msg, txtColor, false, true);
            }
        }

        #endregion Log Message Recieved

        #region Text Appending

        private void BindListToRichtextbox()
        {
            // GetLogList also clears the text box, so it must run before the loop below appends
            // anything.
            List<LogMessageArgs> bindlist = GetLogList();

            setTabVisability();

            foreach (LogMessageArgs args in bindlist)
            {
                addFormattedPrefix(args);
                Color txtColor = getColor(args.MsgType);
                if (!ColorText)
                {
                    txtColor = SystemColors.WindowText;
                }
                addText(args.msg, txtColor, false, true);
            }
        }

        private void setTabVisability()
        {
            chkbDebug.Visible = !ignoreList.Contains(LogType.Debug);
            chkbError.Visible = !ignoreList.Contains(LogType.Error);
            chkbInfo.Visible = !ignoreList.Contains(LogType.Info);
            chkbWarnings.Visible = !ignoreList.Contains(LogType.Warning);
        }

        /// <summary>
        /// A message passes when its type's flag is set and its type is not ignored. The four flags
        /// start false, so nothing is listed until a button is checked. For example, with only
        /// IsError set, [Error, Info, Error] gives [Error, Error]. Each message matches at most one
        /// condition.
        /// </summary>
        private List<LogMessageArgs> GetLogList()
        {
            rtbMain.Clear();
            List<LogMessageArgs> returnlist = new List<LogMessageArgs>();
            foreach (LogMessageArgs args in loggedMessages)
            {
                if (IsDebug && args.MsgType == LogType.Debug && !ignoreList.Contains(args.MsgType))
                {
                    returnlist.Add(args);
                }
                if (IsInfo && args.MsgType == LogType.Info && !ignoreList.Contains(args.MsgType))
                {
                    returnlist.Add(args);
                }
                if (IsWarn && args.MsgType == LogType.Warning && !ignoreList.Contains(args.MsgType))
                {
                    returnlist.Add(args);
                }
                if (IsError && args.MsgType == LogType.Error && !ignoreList.Contains(args.MsgType))
                {
                    returnlist.Add(args);
                }
            }
            return returnlist;
        }

        /// <summary>
        /// Ignored types are never stored, so their counts stay at zero. Each count takes one pass
        /// over the list.
        /// </summary>
        private void CountAllCategories()
        {
            errorCount = loggedMessages.FindAll(lg => lg.MsgType == LogType.Error).Count;

            warningCount = loggedMessages.FindAll(lg => lg.MsgType == LogType.Warning).Count;

            infoCount = loggedMessages.FindAll(lg => lg.MsgType == LogType.Info).Count;

            debugCount = loggedMessages.FindAll(lg => lg.MsgType == LogType.Debug).Count;
        }

        /// <summary>
        /// The button's checked state drives the filter flag. A redraw happens only if stored
        /// messages of this type exist, since otherwise the visible text would not change.
        /// </summary>
        private void chkbDebug_CheckedChanged(object sender, EventArgs e)
        {
            IsDebug = chkbDebug.Checked;
            CountAllCategories();
            if (debugCount > 0)
            {
                BindListToRichtextbox();
            }
        }

        /// <summary>
        /// Same as the debug handler, but for errors.
        /// </summary>
        private void chkbError_CheckedChanged_1(object sender, EventArgs e)
        {
            IsError = chkbError.Checked;
            CountAllCategories();
            if (errorCount > 0)
            {
                BindListToRichtextbox();
            }
        }

        /// <summary>
        /// Same as the debug handler, but for info messages.
        /// </summary>
        private void chkbInfo_CheckedChanged(object sender, EventArgs e)
        {
            IsInfo = chkbInfo.Checked;
            CountAllCategories();
            if (infoCount > 0)
            {
                BindListToRichtextbox();
            }
        }

        /// <summary>
        /// Same as the debug handler, but for warnings.
        /// </summary>
        private void chkbWarnings_CheckedChanged_1(object sender, EventArgs e)
        {
            IsWarn = chkbWarnings.Checked;
            CountAllCategories();
            if (warningCount > 0)
            {
                BindListToRichtextbox();
            }
        }

        #endregion Text Appending
    }
}
