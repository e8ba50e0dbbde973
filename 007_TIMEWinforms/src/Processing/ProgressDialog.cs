/*
 * Runs a ThreadStart on a worker thread while a small form (modal on the animated path) shows
 * either a progress bar or, when animating, a moving gradient drawn straight onto the window.
 * Execute picks the path: the animated path starts timer1, and its single tick starts the worker,
 * then pumps messages and paints until the worker ends; the other path starts the worker and then
 * shows the dialog. The worker reports through UpdateProgress, which marshals onto the UI thread
 * and closes the dialog at 100 percent. Escape sets a flag that both polling loops read to abort
 * the worker, but only when ThreadAboutEnabled is set.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace TIME.Winforms.Processing
{
	/// <summary>
	/// This is a generic Progress dialog popup which is given a ThreadStart to run whilst showing a progress bar
	/// </summary>
	public class ProgressDialog : System.Windows.Forms.Form
	{
		#region Constants

		protected const int MIN_ALIVE_TIME = 100;
		/// <summary>
		/// Milliseconds each polling loop sleeps between message pumps; the animated loop also adds
		/// it to its elapsed count.
		/// </summary>
		protected const int SLEEP_TIME = 20;

		#endregion Constants

		#region Fields

		/// <summary>
		/// Milliseconds of animation so far, advanced by wall-clock time in painting; its value
		/// modulo 4000 sets where the sweep is.
		/// </summary>
		protected int animationTime;
		/// <summary>
		/// Off-screen frame, created at the client size on the first paint and reused for every
		/// later frame.
		/// </summary>
		protected Bitmap backBuffer;
		/// <summary>
		/// Set once UpdateProgress has closed the form at 100 percent, so reports that arrive after
		/// that are dropped.
		/// </summary>
		private bool closed;
		protected DateTime prevTime;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Work run by both execution paths; Execute assigns it before either path starts a thread.
		/// </summary>
		public System.Threading.ThreadStart Starter;
		private string staticTitle;
		private string dynamicMessage = "";
		/// <summary>
		/// Set by Escape on the UI thread and read by the polling loops, which then abort the
		/// worker.
		/// </summary>
		private bool threadAboutDetected;
		private bool threadAboutEnabled;

		#endregion Fields

		/// <summary>
		/// Initializes a new popup
		/// </summary>
		public ProgressDialog()
		{
			InitializeComponent();
			// Set again now that the caption exists: Mono sized the frame before the caption was
			// set, which left the client area with a negative height.
			ClientSize = progressBar.Size;
			closed = false;
			threadAboutEnabled = false;
		}

		/// <summary>
		/// True while the progress bar is hidden, which is when the gradient sweep is drawn in its
		/// place.
		/// </summary>
		public bool animating
		{
			get
			{
				return (!progressBar.Visible);
			}
			set
			{
				progressBar.Visible = (!value);
				if (animating != value)
				{
					if (value)
					{
						prevTime = DateTime.Now;
						animationTime = 0;
					}
				}
			}
		}

		/// <summary>
		/// Stores the title of the window
		/// </summary>
		public string Title
		{
			set
			{
				// Set as dialog title
				this.Text = value;
			}
		}

		/// <summary>
		/// Getter/setter for if a threadabort should be allowed if the user presses esc
		/// </summary>
		public bool ThreadAboutEnabled
		{
			get
			{
				return threadAboutEnabled;
			}

			set
			{
				threadAboutEnabled = value;
			}
		}

		/// <summary>
		/// Getter/setter for the message which will be printed after the static title message
		/// </summary>
		public string DyanamicMessage
		{
			get
			{
				return dynamicMessage;
			}

			set
			{
				dynamicMessage = value;
			}
		}

		/// <summary>
		/// Executes the given work in a new thread, showing a progress bar
		/// </summary>
		/// <param name="parent">The parent of this dialog</param>
		/// <param name="start">The ThreadStart reference to be run</param>
		/// <param name="title">The title to be displayed</param>
		public void Execute(IWin32Window parent, ThreadStart start, string title)
		{
			Execute(parent, start, title, true);
		}

		/// <summary>
		/// Executes the given work in a new thread, showing a progress bar
		/// if the animate flag is set
		/// </summary>
		/// <param name="parent">The parent of this dialog</param>
		/// <param name="start">The ThreadStart reference to be run</param>
		/// <param name="title">The title to be displayed</param>
		/// <param name="animate">Whether to show a progress bar or not</param>
		public void Execute(IWin32Window parent, ThreadStart start, string title, bool animate)
		{
			// Clears an Escape left over from an earlier run so the new worker is not aborted at
			// once.
			threadAboutDetected = false;
			this.animating = animate;
			this.staticTitle = title;
			this.Text = staticTitle + dynamicMessage;

			this.Starter = start;

			// Act as normal or timer to show dialog depending on whether animating
			if (animate) // Use timer
			{
				// ShowDialog blocks, so the work is not started here: timer1 fires on the dialog's
				// own message loop after its default 100 ms interval, and its Tick handler starts
				// the worker.
				timer1.Start();
				ShowDialog(parent);
			}
			else // Act as normal
			{
				// Without animation the progress bar stays visible and the worker is started
				// before the dialog is shown.
				runAsNormal(parent);
			}
		}

		/// <summary>
		/// Updates the progress bar with a new value
		/// </summary>
                /// <param name="sender">The progress source</param>
                /// <param name="args">The progress details</param>
		public void UpdateProgress(Object sender, TIME.Core.ProgressEventArgs args)
		{
			// Ignore the request to update UI if it is already dead
			if (closed)
			{
				return;
			}

			// Update safely
			if (this.InvokeRequired)
			{
				// Reports come from the worker thread, so the call is replayed on the UI thread
				// through Invoke, which blocks the worker until the form has been updated.
				UpdateProgressDelegate deleg = new UpdateProgressDelegate(UpdateProgress);
				this.Invoke(deleg, new Object[] {sender, args});
				return;
			}

			// Stop animating as soon as the progress bar is of any size
			if (animating)
			{
				// Tests the bar's current value, before this report is applied; with the default
				// range 0 to 100 the threshold is 5, so the first report after the bar reaches 5
				// brings the bar back.
				if (progressBar.Value >= (progressBar.Maximum - progressBar.Minimum) * 0.05 + progressBar.Minimum)
				{
					animating = false;
				}
			}

			// Value setting
			if (progressBar != null)
			{
				// Update UI
				progressBar.Value = (int)args.percentageComplete;
				// The bar above takes the percentage truncated to int, which must lie inside the
				// bar's range (0 to 100 by default) or ProgressBar throws; the message then
				// becomes the title suffix after two spaces.
				dynamicMessage = args.message;
				this.Text = staticTitle + "  " + dynamicMessage;
			}

			// If the progress bar is full, close
			if ((int)args.percentageComplete == 100)
			{
				// Only an exact 100 after truncation closes the form: 99.9 becomes 99 and leaves
				// it open.
				DialogResult = DialogResult.OK;
				Close();
				closed = true;
			}
		}

		/// <summary>
		/// The delegate declaration for the UpdateProgress method
		/// </summary>
		private delegate void UpdateProgressDelegate(object sender, TIME.Core.ProgressEventArgs args);

		/// <summary>
		/// This method is run when the dialog is activated (made foreground window)
		/// </summary>
		/// <param name="sender">Not Used</param>
		/// <param name="e">Not used</param>
		private void ProgressDialog_Activated(object sender, System.EventArgs e)
		{}

		/// <summary>
		/// Method to run the given work normally, with minimum threads
		/// </summary>
		private void runAsNormal(IWin32Window parent)
		{
			// The CLR does not catch errors except on the
			// main thread

			// Work on a new thread, but take action if an exception occurs
			ExceptionHandledThread exceptionHandledThreadInstance = new ExceptionHandledThread(this.Starter);
			// Running the work through ExceptionHandledThread makes an exception on the worker
			// appear in an error popup rather than escaping the thread.
			Thread superThread = new Thread(exceptionHandledThreadInstance.start);
			// The handle is made before the worker starts, so even its first report is marshalled
			// onto this thread.
			CreateHandle();
			superThread.Start();
			
			// Show dialog while thread works
			Show(parent);
			// Wait for thread to finish
			while (superThread.IsAlive && !threadAboutDetected)
			{
				// Runs while the dialog is shown; pumps messages every SLEEP_TIME ms, which delivers
				// the worker's reports and Escape, until the worker ends or the abort flag is set.
				Application.DoEvents();
				Thread.Sleep(SLEEP_TIME);
			}
			if (threadAboutDetected)
			{
				superThread.Abort();
			}

			// Close
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Handle key presses
		/// </summary>
		/// <param name="sender">Not Used</param>
		/// <param name="e">The key pressed</param>
		private void ProgressDialog_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// If escape pressed, make the backgound thread abort
			if (e.KeyChar == (char)Keys.Escape && threadAboutEnabled)
			{
				threadAboutDetected = true;
			}
		}

		/// <summary>
		/// Method to be called when a timer has started and once every timer period
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stop timer
			timer1.Stop();

			// Show window while doing work (if window is quick get to before it comes into view, after 100 ms it will appear anyway)

			double aliveTime = 0; // Keep track of how long this window has been active in ms

			// timer1 has just been stopped, so this handler runs once per Execute; it starts the
			// worker and then loops on the UI thread, keeping the dialog responsive through
			// DoEvents.
			ExceptionHandledThread exceptionHandledThreadInstance = new ExceptionHandledThread(this.Starter);
			Thread superThread = new Thread(exceptionHandledThreadInstance.start);
			superThread.Start();

			// Do paint events while work is being done, unless an abort was requested
			while ((superThread.IsAlive || aliveTime < MIN_ALIVE_TIME) && !threadAboutDetected)
			{
				// aliveTime counts sleeps, not wall time, so the loop makes at least five 20 ms
				// passes, about 100 ms on screen, even when the work ends at once.
				if (animating)
				{
					painting();
				}
				Application.DoEvents();
				aliveTime += SLEEP_TIME;
				Thread.Sleep(SLEEP_TIME);
			}
			if (threadAboutDetected)
			{
				superThread.Abort();
			}
			// Closing here ends the ShowDialog call made in Execute.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Leaving this empty skips the background erase, so the frame that painting draws onto the
		/// window is not wiped before each repaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// Each call draws one frame: two gradient bars, each a tenth of the width, meeting at a
		/// peak of the highlight colour and sweeping left to right once every 4000 ms.
		/// </summary>
		private void painting()
		{
			// A zero count means the sweep has just begun, so the clock restarts and the time
			// since any earlier frame is not added.
			if (animationTime == 0)
			{
				prevTime = DateTime.Now;
			}

			if (backBuffer == null)
			{
				backBuffer = new Bitmap(ClientRectangle.Width, ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			}

			Graphics gr = Graphics.FromImage(backBuffer);
			gr.FillRectangle(SystemBrushes.Control, ClientRectangle);
			int x;
            {
                Rectangle r = ClientRectangle;
                // x runs from minus 20% of the width up to the right edge as animationTime goes
                // round 4000 ms, so the bar enters from off-screen; with width 400 and
                // animationTime 2000, x = 480 * 0.5 - 80 = 160.
                x = (int)((r.Width + ClientRectangle.Width * 0.2f) * (animationTime % 4000) / 4000.0f - ClientRectangle.Width * 0.2f);
                RectangleF rectf = new RectangleF(x, 0, (int)(ClientRectangle.Width * 0.1f), ClientRectangle.Height);
                RectangleF drawRect = rectf;
                // The brush rectangle extends one pixel left and up from the filled area, so the
                // filled rectangle lies wholly inside the gradient.
                drawRect.Offset(-1, -1);
                drawRect.Width += 1;
                drawRect.Height += 1;

                Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(drawRect, SystemColors.Control, SystemColors.Highlight, 0.0f);
                {
                    Rectangle r2 = ClientRectangle;
                    // The second bar starts where the first ends, a tenth of the width to the
                    // right, and the 180-degree angle reverses its gradient.
                    RectangleF rectf2 = new RectangleF((int)(r2.Width * 0.1f) + x, 0, (int)(ClientRectangle.Width * 0.1f), ClientRectangle.Height);
                    RectangleF drawRect2 = rectf2;
                    drawRect2.Offset(-1, -1);
                    drawRect2.Width += 1;
                    drawRect2.Height += 1;

                    Brush brush2 = new System.Drawing.Drawing2D.LinearGradientBrush(drawRect2, SystemColors.Control, SystemColors.Highlight, 180);
                    gr.FillRectangle(brush, rectf);
                    gr.FillRectangle(brush2, rectf2);
                    // The finished frame is copied to the window in a single draw, so a half-built
                    // frame is never shown.
                    using (Graphics g = Graphics.FromHwnd(this.Handle))
                        g.DrawImage(backBuffer, 0, 0);
                    brush.Dispose();
                    brush2.Dispose();
                    gr.Dispose();

                    DateTime currTime = DateTime.Now;
                    TimeSpan span = currTime.Subtract(prevTime);
                    // Advances by real elapsed time, so the sweep speed does not depend on how
                    // often the loop calls painting.
                    animationTime += (int)span.TotalMilliseconds;
                    prevTime = currTime;
                }
            }
        }

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.progressBar = new System.Windows.Forms.ProgressBar();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Text = "notifyIcon1";
			this.notifyIcon1.Visible = true;
			// 
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.progressBar.Location = new System.Drawing.Point(0, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(400, 20);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 0;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ProgressDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 20);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = Winforms.Properties.Resources.AppIcon;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Progress Dialog";
			this.Activated += new System.EventHandler(this.ProgressDialog_Activated);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ProgressDialog_KeyPress);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
