/*
 * Runs the progress and wait dialogs, the log reporter, the date picker observer, a combo box
 * column and the custom button and list widgets. Dialogs that block are kept from hanging the run
 * by Windows Forms timers that close whatever form is open; where a call could still stall for
 * good, a watchdog thread ends the process. Protected or private handlers are called through
 * reflection, the Raise helper doing this for Control's On* methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.Core;
using TIME.Management;
using TIME.Tools.Time;
using TIME.Winforms.Processing;
using TIME.Winforms.Time;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestProgressLogAndWidgets
	{
		[Test]
		public void testDialogsRunTheWork()
		{
			ProgressDialog pd = new ProgressDialog();
			int steps = 0;
			// Execute runs the delegate; it reports progress at 50 and then 100, so steps ends at
			// 2 and the dialog should finish with OK.
			pd.Execute(null, delegate
			{
				for (int i = 50; i <= 100; i += 50)
				{
					steps++;
					pd.UpdateProgress(null, new ProgressEventArgs(i, "step"));
				}
			}, "Working");
			Assert.AreEqual(2, steps);
			Assert.AreEqual(DialogResult.OK, pd.DialogResult);

			// The work sleeps 200 ms before returning, and RunAsync must return the work's result:
			// args[0] = 21 doubled gives 42.
			object r = WaitDialog.RunAsync(null, 10, delegate(BackgroundWorker w, object[] args)
			{
				Thread.Sleep(200);
				return (int)args[0] * 2;
			}, new object[] { 21 });
			Assert.AreEqual(42, r);
		}

		[Test]
		public void testPlainDialogClosesWhenTheWorkEndsOrEscapeIsPressed()
		{
			// A dialog still open after two seconds is closed here, so the test fails instead of hanging.
			ProgressDialog pd = null;
			int stuck = 0;
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 2000;
			// pd is captured by reference, so each tick checks whichever dialog is current; one
			// still open after two seconds counts as stuck and is closed.
			closer.Tick += delegate { if (pd.Visible) { stuck++; pd.Close(); } };
			closer.Start();
			pd = new ProgressDialog();
			// Covers three ways the dialog must close on its own: progress reaching 100, work
			// ending at 50, and Escape with ThreadAboutEnabled while the work never returns.
			pd.Execute(null, delegate { pd.UpdateProgress(null, new ProgressEventArgs(100, "done")); }, "Working", false);
			pd = new ProgressDialog();
			pd.Execute(null, delegate { pd.UpdateProgress(null, new ProgressEventArgs(50, "half")); }, "Working", false);
			pd = new ProgressDialog();
			pd.ThreadAboutEnabled = true;
			// Calls the private key handler with Escape once the dialog is shown, as a user's key
			// press would.
			pd.Shown += delegate { typeof(ProgressDialog).GetMethod("ProgressDialog_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pd, new object[] { pd, new KeyPressEventArgs((char)Keys.Escape) }); };
			pd.Execute(null, delegate { Thread.Sleep(Timeout.Infinite); }, "Working", false);
			closer.Stop();
			Assert.AreEqual(0, stuck);
		}

		[Test]
		public void testWaitDialogShowsTheErrorOfAFailedJobAndReturns()
		{
			// Run from a window's event, as a program does: the work's error pops up in an
			// ErrorForm, and RunAsync returns null once that is closed.
			object r = 1;
			bool errorShown = false;
			// A RunAsync that never returns would stall the whole run: end it as failed instead.
			ManualResetEvent returned = new ManualResetEvent(false);
			// Background thread so it never keeps the process alive; if RunAsync has not returned
			// within 30000 ms it exits the process with code 1.
			new Thread(delegate() { if (!returned.WaitOne(30000)) Environment.Exit(1); }) { IsBackground = true }.Start();
			Form main = new Form();
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 300;
			closer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is ErrorForm) { errorShown = true; f.Close(); break; }
			};
			closer.Start();
			main.Shown += delegate
			{
				// Called inside Shown, so RunAsync runs within Application.Run's message loop, as
				// it would from a window's event.
				r = WaitDialog.RunAsync(null, 10, delegate(BackgroundWorker w, object[] args)
				{
					throw new InvalidOperationException("no data");
				}, null);
				// BeginInvoke queues the close until after this handler returns, which then ends
				// Application.Run.
				main.BeginInvoke((MethodInvoker)main.Close);
			};
			Application.Run(main);
			// Signals the watchdog so it does not exit the process.
			returned.Set();
			closer.Stop();
			Assert.IsTrue(errorShown);
			Assert.IsNull(r);
		}

		[Test]
		public void testLogReporterCountsMessagesByTypeUntilDetached()
		{
			LogReporter lr = new LogReporter();
			lr.AttachToLog();
			// One error and two info messages while attached; the warning after DetachFromLog must
			// not appear or be counted.
			Log.WriteError(this, "disk full");
			Log.WriteInfo(this, "hello");
			Log.WriteInfo(this, "again");
			lr.DetachFromLog();
			Log.WriteWarning(this, "not heard");

			string text = lr.GetFullLogText();
			StringAssert.Contains("disk full", text);
			StringAssert.DoesNotContain("not heard", text);
			// The counts are read from the start of the checkbox captions.
			StringAssert.StartsWith("1 Errors", lr.Controls.Find("chkbError", true)[0].Text);
			StringAssert.StartsWith("2 Info", lr.Controls.Find("chkbInfo", true)[0].Text);
		}

		[Test]
		public void testGroupedLogReporterShowsEachMessageOnce()
		{
			// With GroupMessages on, each message rewrites the whole text, which must not pile up.
			LogReporter lr = new LogReporter();
			lr.GroupMessages = true;
			lr.AttachToLog();
			Log.WriteError(this, "first");
			Log.WriteInfo(this, "second");
			lr.DetachFromLog();

			string text = lr.GetFullLogText();
			// Equal first and last positions mean "first" appears exactly once.
			Assert.AreEqual(text.IndexOf("first"), text.LastIndexOf("first"));
			StringAssert.Contains("second", text);
		}

		[Test]
		public void testLogReporterDisplayKeepsTheCountsOfStoredMessages()
		{
			// With AutoDisplay off, messages are stored; Display shows them with their counts.
			LogReporter lr = new LogReporter();
			lr.AutoDisplay = false;
			lr.AttachToLog();
			Log.WriteError(this, "disk full");
			Log.WriteError(this, "disk still full");
			lr.DetachFromLog();
			lr.Display();

			// Display must count both stored errors, not just the last.
			StringAssert.StartsWith("2 Errors", lr.Controls.Find("chkbError", true)[0].Text);
		}

		[Test]
		public void testDateTimePickerObserverFollowsAndEditsItsRecord()
		{
			TimeSpanRecord tsr = new TimeSpanRecord(new DateTime(2000, 1, 1), new DateTime(2000, 12, 31));
			DateTimePickerObserver dp = new DateTimePickerObserver();
			// Binds the picker to the record's end date; changes then flow both ways.
			dp.observe(tsr, TSRDate.end);
			tsr.end = new DateTime(2000, 6, 30);
			Assert.AreEqual(new DateTime(2000, 6, 30), dp.Value);

			dp.Value = new DateTime(2000, 3, 3);
			Assert.AreEqual(new DateTime(2000, 3, 3), tsr.end);
			tsr.middle = new DateTime(2000, 2, 2);
			// Moving middle shifts the whole span, so end - begin stays the 62 days from 1 January
			// to 3 March 2000.
			Assert.AreEqual(new DateTime(2000, 3, 3) - new DateTime(2000, 1, 1), tsr.end - tsr.begin);
		}

		[Test]
		public void testComboBoxAssignmentColumnShowsAValueNotInItsList()
		{
			ComboBoxAssignmentColumn col = new ComboBoxAssignmentColumn();
			ComboBox cb = (ComboBox)typeof(ComboBoxAssignmentColumn).GetField("comboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(col);
			Form f = new Form();
			// The combo box is put on a shown form so it has a handle and its Text reflects what
			// is displayed.
			f.Controls.Add(cb);
			f.Show();
			col.dataSource = new object[] { "a", "b" };
			// "gone" is not among the data source items, yet the combo box must still show it.
			typeof(ComboBoxAssignmentColumn).GetMethod("onEditObjectRetrieved", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(col, new object[] { "gone" });
			string shown = cb.Text;
			f.Close();
			Assert.AreEqual("gone", shown);
		}

		private static void Raise(Control c, string handler, EventArgs e)
		{
			// Finds Control's non-public handler by name and the argument's runtime type, then
			// calls it as the event would.
			typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null).Invoke(c, new object[] { e });
		}

		[Test]
		public void testCoolButtonShowsItsUpImageAgainAfterAClick()
		{
			CoolButton b = new CoolButton();
			b.ImageUp = new Bitmap(10, 10);
			b.ImageDown = new Bitmap(10, 10);
			MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
			// Mouse down shows ImageDown; mouse up must bring ImageUp back.
			Raise(b, "OnMouseDown", left);
			Assert.AreSame(b.ImageDown, b.Image);
			Raise(b, "OnMouseUp", left);
			Assert.AreSame(b.ImageUp, b.Image);
		}

		[Test]
		public void testCoolButtonPaintsASmallImageStretchedOverIt()
		{
			CoolButton b = new CoolButton();
			b.Size = new Size(40, 40);
			b.ImageUp = new Bitmap(4, 4);
			// The image is only 4×4 but the button is 40×40, and the transparent pixel (20, 20)
			// lies inside the button, outside the image; painting must complete without an
			// exception.
			b.TransparentPixel = new Point(20, 20);
			using (Bitmap shot = new Bitmap(40, 40))
			using (Graphics g = Graphics.FromImage(shot))
				Raise(b, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 40, 40)));
		}

		[Test]
		public void testCoolListRepaintsWhenTheSelectionIsSetFromCode()
		{
			CoolList cl = new CoolList();
			cl.Add("a", new Bitmap(20, 20));
			cl.Add("b", new Bitmap(20, 20));
			Form f = new Form();
			f.Controls.Add(cl);
			f.Show();
			Panel panel = (Panel)typeof(CoolList).GetField("panel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cl);
			bool invalidated = false;
			panel.Invalidated += delegate { invalidated = true; };
			// Setting SelectedIndex from code must invalidate the inner panel so the new selection
			// is drawn.
			cl.SelectedIndex = 1;
			f.Close();
			Assert.IsTrue(invalidated);
		}

		[Test]
		public void testDateTimePickerObserverKeepsTheRecordsTimeOfDay()
		{
			TimeSpanRecord tsr = new TimeSpanRecord(new DateTime(2000, 1, 1), new DateTime(2000, 12, 31));
			DateTimePickerObserver dp = new DateTimePickerObserver();
			dp.observe(tsr, TSRDate.begin);
			tsr.begin = new DateTime(2000, 2, 5, 9, 30, 0);
			// The picker shows only the date part, while the record keeps its 09:30 time.
			Assert.AreEqual(new DateTime(2000, 2, 5), dp.Value);
			Assert.AreEqual(new DateTime(2000, 2, 5, 9, 30, 0), tsr.begin);
		}
	}
}
