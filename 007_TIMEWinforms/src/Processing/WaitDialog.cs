/*
 * Runs a delegate on a BackgroundWorker while a modal "Please wait" form shows a status line and a
 * percentage. Each RunAsync starts the worker, makes the calling thread sleep for startafter ms
 * (1000 in the shorter overloads), then shows the dialog. The work reports through the worker's
 * ReportProgress, which updates the labels, and the completion handler closes the dialog, which
 * ends ShowDialog. Errors from the work go to an error popup; the returning overloads hand back
 * the work's result, or null after an error.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TIME.Winforms.Processing
{
	/// <summary>
	/// The worker is passed in so the work can call ReportProgress; args is the caller's inputs
	/// array as given.
	/// </summary>
	public delegate void WaitDialogDelegate(BackgroundWorker worker, object[] args);

	public delegate object WaitDialogReturnDelegate(BackgroundWorker worker, object[] args);

	/// <summary>
	/// Dialog shown while work runs in the background
	/// </summary>
	public class WaitDialog : Form
	{		
		ManualResetEvent ready;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lbPercent;

		private WaitDialog(ManualResetEvent mre)
		{
			InitializeComponent();
			ready = mre;
		}

		private WaitDialog(ManualResetEvent mre, string msg)
			: this(mre)
		{
			lblStatus.Text = msg;
		}

		protected override void OnActivated(System.EventArgs e)
		{
			// ready is signalled every time the form becomes active, and the picture is redrawn at
			// once.
			ready.Set();
			pictureBox1.Refresh();
			base.OnActivated(e);
		}

		public static void RunAsync(WaitDialogDelegate Method)
		{
			RunAsync(null, 1000, Method, null);
		}

		public static void RunAsync(Form parent, WaitDialogDelegate Method)
		{
			RunAsync(parent, 1000, Method, null);
		}

		public static void RunAsync(WaitDialogDelegate Method, object[] inputs)
		{
			RunAsync(null, 1000, Method, inputs);
		}

		public static void RunAsync(Form parent, int startafter, WaitDialogDelegate Method, object[] inputs)
		{
			var worker = new System.ComponentModel.BackgroundWorker();

			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;

			var wdlg = new WaitDialog(new ManualResetEvent(false));

			// Runs on a thread-pool thread; when Method is null the worker completes straight
			// away.
			worker.DoWork += new DoWorkEventHandler(delegate(object sender, DoWorkEventArgs args)
			{
				if (Method != null)
				{
					Method(worker, inputs);
				}
			});

			worker.ProgressChanged += new ProgressChangedEventHandler(delegate(object sender, ProgressChangedEventArgs args)
			{
				string perc = string.Empty;
				// A percentage of 0 leaves the label empty and a non-string UserState clears the
				// status, so ReportProgress(0, null) blanks both.
				if (args.ProgressPercentage > 0)
				{
					perc = string.Format("{0}% completed ", args.ProgressPercentage);
				}
				wdlg.lbPercent.Text = perc;

				wdlg.lblStatus.Text = (args.UserState is string) ? (string)args.UserState : null;

			});

			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object sender, RunWorkerCompletedEventArgs args)
			{

				// Closing the modal form makes the ShowDialog call below return (under Mono, a
				// form disposed in its own modal loop leaves ShowDialog waiting after an error popup).
				wdlg.Close();
				if (args.Cancelled == true) return;
				if (args.Error != null)
				{
					ErrorForm.PopupErrorForm("Error", args.Error);
				}
			});

			worker.RunWorkerAsync();
			Thread.Sleep(startafter);
			if (parent != null)
				wdlg.ShowDialog(parent);
			else
				wdlg.ShowDialog();
			wdlg.Dispose();
		}

		public static object RunAsync(Form parent, WaitDialogReturnDelegate Method, object[] inputs)
		{
			return RunAsync(parent, 1000, Method, inputs);
		}

		public static object RunAsync(Form parent, int startafter, WaitDialogReturnDelegate Method, object[] inputs)
		{

			// Captured by the completion handler, which sets it before ShowDialog returns, so it
			// is filled in by the return below.
			object retval = null;
			var worker = new System.ComponentModel.BackgroundWorker();

			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;

			var wdlg = new WaitDialog(new ManualResetEvent(false));

			worker.DoWork += new DoWorkEventHandler(delegate(object sender, DoWorkEventArgs args)
			{
				if (Method != null)
				{
					args.Result = Method(worker, inputs);
				}
			});

			worker.ProgressChanged += new ProgressChangedEventHandler(delegate(object sender, ProgressChangedEventArgs args)
			{
				string perc = string.Empty;
				if (args.ProgressPercentage > 0)
				{
					perc = string.Format("{0}% completed", args.ProgressPercentage);
				}

				wdlg.lbPercent.Text = perc;

				wdlg.lblStatus.Text = (args.UserState is string) ? (string)args.UserState : null;

			});

			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object sender, RunWorkerCompletedEventArgs args)
			{

				wdlg.Close();

				if (args.Error != null)
				{
					ErrorForm.PopupErrorForm("Error", args.Error);
				}
				else
				{
					// After an error retval stays null.
					retval = args.Result;
				}
			});

			worker.RunWorkerAsync();
			Thread.Sleep(startafter);
			if (parent != null)
				wdlg.ShowDialog(parent);
			else
				wdlg.ShowDialog();
			wdlg.Dispose();

			return retval;
		}

		#region WindowsFormsDesignerCode
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			if (disposing && (ready != null))
			{
				ready.Close();
			}
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitDialog));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lbPercent = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMain.Controls.Add(this.lbPercent);
            this.pnlMain.Controls.Add(this.pictureBox1);
            this.pnlMain.Controls.Add(this.lblStatus);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.ForeColor = System.Drawing.Color.Black;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(440, 64);
            this.pnlMain.TabIndex = 6;
            // 
            // lbPercent
            // 
            this.lbPercent.AutoSize = true;
            this.lbPercent.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbPercent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lbPercent.Location = new System.Drawing.Point(54, 50);
            this.lbPercent.Name = "lbPercent";
            this.lbPercent.Size = new System.Drawing.Size(0, 14);
            this.lbPercent.TabIndex = 3;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(16, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(30, 30);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblStatus.Location = new System.Drawing.Point(52, 24);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 14);
            this.lblStatus.TabIndex = 2;
            // 
            // WaitDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(440, 64);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "WaitDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "  Please wait...     ";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
        #endregion
	}
}
