/*
 * Loads a dataset from disk into one field of a target object, saves that field back to disk, and
 * shows it in a new map window inside an MDI parent. Callers set field, obj and mdiParent before
 * the buttons are used. The open and save buttons build dialog filters from the field's declared
 * type. When the user accepts a file, the dialog's FileOk handler picks a reader or writer by file
 * extension. Each loaded dataset is added to data, with its file's name added to the combo box.
 * Picking a combo entry later copies the matching dataset back into the field. Each action ends by
 * raising its matching event.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using TIME.Core;
using TIME.DataTypes;
using TIME.Management;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Winforms.Filesystem;

namespace TIME.Winforms
{
	public class FileControl : System.Windows.Forms.UserControl
	{
		#region Class interface

		public FileControl()
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            
            // obj starts as a bare Object, and reflection Get/SetValue on it only works once a
            // caller replaces it with an instance of the type that declares field.
            IOf = new TIME.Management.IOFinder();
            obj = new Object();
            // Holds every dataset added by loadFile or add, in order; updateButtons reads it by
            // the combo box's selected index.
            data = new ArrayList();
		}

        public Label Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }

        [Browsable(true)]
        public bool openButtonVisible
        {
            get
            {
                return _openButtonVisible;
            }
            set
            {
                // The setter is the only place that changes the button's visibility, so the false
                // default in the backing field has no effect on the button until this runs.
                _openButtonVisible = value;
                openButton.Visible = _openButtonVisible;
            }
        }

        [Browsable(true)]
        public bool saveButtonVisible
        {
            get
            {
                return _saveButtonVisible;
            }
            set
            {
                _saveButtonVisible = value;
                saveButton.Visible = _saveButtonVisible;
            }
        }

        /// <summary>
        /// This nested delegate hides System.EventHandler inside the class, so the three events use
        /// it, while InitializeComponent names System.EventHandler explicitly for the Click
        /// handlers.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);
        public event EventHandler openButtonEvent;
        public event EventHandler saveButtonEvent;
        public event EventHandler viewButtonEvent;
        
        #endregion

        #region Class Methods

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}				

        private void fileOpen(object sender, System.EventArgs e)
        {
            FileControl fc;

            // The filter list is rebuilt from field.FieldType on every click, so field must be set
            // first; dialog filter indices start at 1, so FilterIndex 1 selects the first format.
            DataFileIO[] filters = IOf.filtersFor(field.FieldType);
            openFileDialog1.Filter = IOf.filterStringFor(filters, true);
            // The sender is one of this control's buttons, whose parent is this control, so fc is
            // this instance; the dialog result is ignored because loading happens in loadFile on
            // FileOk.
            fc = (FileControl)((Button)sender).Parent;
            fc.openFileDialog1.FilterIndex = 1;
            fc.openFileDialog1.ShowDialog();
        }

        private void fileSave(object sender, System.EventArgs e)
        {
            DataFileIO[] filters = IOf.filtersFor(field.FieldType);
            saveFileDialog1.Filter = IOf.filterStringFor(filters, false);
            FileControl fc = (FileControl)((Button)sender).Parent;
            fc.saveFileDialog1.FilterIndex = 1;
            fc.saveFileDialog1.ShowDialog();
        }

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            String fileName = saveFileDialog1.FileName;
            FileInfo fi = new FileInfo(fileName);
            // The writer is chosen from the typed name's extension, so "out.asc" selects the
            // format registered for ".asc"; saveButtonEvent is raised only if use and save return
            // without throwing.
            DataFileIO dfio = IOf.filterFor(fi.Extension);
            
            dfio.use((Data)field.GetValue(obj));
            dfio.save(fileName);

            if (saveButtonEvent != null)
            {
                EventArgs arg = new EventArgs();
                saveButtonEvent(this,arg);
            }
        }

        private void loadFile(object sender, System.ComponentModel.CancelEventArgs e)
        {
			
            String fileName = openFileDialog1.FileName;
            FileInfo fi = new FileInfo(fileName);
            DataFileIO dfio = IOf.filterFor(fi.Extension);
			
            // One file can yield several datasets: each is written to the field in turn, so the
            // last one stays there, and each is appended to data with its own combo entry.
            dfio.load(fileName);

            foreach (Data d in dfio.dataSets)
            {
                field.SetValue(obj, d);
                data.Add(d);
                this.fileName.Items.Add(fileName);
            }
            geometry = dfio.geometry;
            // Setting SelectedIndex raises SelectedIndexChanged, so updateButtons runs here and
            // writes data at the new index into the field.
            this.fileName.SelectedIndex = this.fileName.Items.Count - 1;
            viewButton.Enabled = true;
            saveButton.Enabled = true;

            if (openButtonEvent != null)
            {
                EventArgs arg = new EventArgs();
                openButtonEvent(this, arg);
            }
        }

        private void viewData(object sender, System.EventArgs e)
        {
            if (field.GetValue(obj) != null)
            {
                newView((Data)field.GetValue(obj));
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No data loaded, load some data first.");
            }
            // viewButtonEvent is raised whether or not anything was shown.
            if (viewButtonEvent != null) 
            {
                EventArgs arg = new EventArgs();
                viewButtonEvent(this, arg);
            }
        }

        public ViewControl newView(Data d)
        {
            ViewControl v = new ViewControl();
            Form f = new System.Windows.Forms.Form();
            // The view is sized to the new form's client area and anchored on all four sides, so
            // it resizes with its MDI child window.
            f.MdiParent = (Form)mdiParent;
            f.Controls.Add(v);
            v.Left = 0;
            v.Width = f.ClientRectangle.Width;
            v.Top = 0;
            v.Height = f.ClientRectangle.Height;
            v.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom)
                          | AnchorStyles.Left)
                         | AnchorStyles.Right));
            v.addTool(new ViewControlDragTool());
            v.addTool(new ViewControlZoomTool());
            v.addTool(new ViewControlDropTool());
			
            Layer l = Canvas.LayerFor(d);
            if (l.GetType() == typeof(NetworkLayer))
            {
                ((NetworkLayer)l).linkLayer.lineStyle = lineStyle;
            }
            // A north edge of 0 is treated as no preset extent, so an extent of west 0, north 0,
            // east 10, south -5 is not applied.
            if (north != 0)
            {
                v.ZoomToFit(west, north, east, south);
            }
            v.Invalidate();
            v.AddLayer(l);
            f.Show();
            return v;
        }
		
        private void updateButtons(object sender, System.EventArgs e)
        {
            // Save and view are enabled for any non-empty entry; the field is then overwritten
            // with the dataset at the same position in data.
            if (fileName.Items[fileName.SelectedIndex].ToString() != "")
            {
                saveButton.Enabled = true;
                viewButton.Enabled = true;
            }
            field.SetValue(obj, data[fileName.SelectedIndex]);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileControl));
            this.saveButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.viewButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this._label = new System.Windows.Forms.Label();
            this.fileName = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // saveButton
            // 
            this.saveButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.saveButton.Image = ((System.Drawing.Bitmap)(resources.GetObject("saveButton.Image")));
            this.saveButton.Location = new System.Drawing.Point(552, 0);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(24, 20);
            this.saveButton.TabIndex = 2;
            this.toolTip1.SetToolTip(this.saveButton, "Save");
            this.saveButton.Click += new System.EventHandler(this.fileSave);
            // 
            // openButton
            // 
            this.openButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.openButton.Image = ((System.Drawing.Bitmap)(resources.GetObject("openButton.Image")));
            this.openButton.Location = new System.Drawing.Point(528, 0);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(24, 20);
            this.openButton.TabIndex = 3;
            this.toolTip1.SetToolTip(this.openButton, "Load");
            this.openButton.Click += new System.EventHandler(this.fileOpen);
            // 
            // viewButton
            // 
            this.viewButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.viewButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.viewButton.Image = ((System.Drawing.Bitmap)(resources.GetObject("viewButton.Image")));
            this.viewButton.Location = new System.Drawing.Point(504, 0);
            this.viewButton.Name = "viewButton";
            this.viewButton.Size = new System.Drawing.Size(24, 20);
            this.viewButton.TabIndex = 4;
            this.toolTip1.SetToolTip(this.viewButton, "View");
            this.viewButton.Click += new System.EventHandler(this.viewData);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.loadFile);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileName = "doc1";
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // _label
            // 
            this._label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._label.Dock = System.Windows.Forms.DockStyle.Left;
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(168, 20);
            this._label.TabIndex = 6;
            this._label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileName
            // 
            this.fileName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileName.Location = new System.Drawing.Point(168, 0);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(336, 21);
            this.fileName.TabIndex = 51;
            this.fileName.SelectedIndexChanged += new System.EventHandler(this.updateButtons);
            // 
            // FileControl
            // 
            this.AllowDrop = true;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                       this.fileName,
                                                                       this._label,
                                                                       this.viewButton,
                                                                       this.openButton,
                                                                       this.saveButton});
            this.Name = "FileControl";
            this.Size = new System.Drawing.Size(576, 20);
            this.ResumeLayout(false);

        }
		
		public void add(int index, Object item)
		{
			// The item goes into data and into the combo box at index; setting
			// SelectedIndex then runs updateButtons, which reads data at that same index.
			data.Insert(index, item);
			fileName.Items.Insert(index,item);
			fileName.SelectedIndex = index;
		}
        #endregion

        #region Member Variables

        private System.ComponentModel.IContainer components;
        public Button saveButton;
		public Button openButton;
		public Button viewButton;
		public ToolTip toolTip1;
		public OpenFileDialog openFileDialog1;
		public SaveFileDialog saveFileDialog1;
		
        protected bool _openButtonVisible = false;
        protected bool _saveButtonVisible = false;
        protected Label _label = null;
        public ComboBox fileName;
        /// <summary>
        /// Replaced by the reader's geometry on each load.
        /// </summary>
        public TIME.Core.IGeometry geometry = null;
        public object obj;
        public ArrayList data;
        public FieldInfo field;
        protected IOFinder IOf;
        /// <summary>
        /// Applied only to layers that are exactly NetworkLayer when a view is opened.
        /// </summary>
        public Visualisation.Layers.LinkLayer.LineStyles lineStyle;
        public object mdiParent;
        /// <summary>
        /// Extent used by newView; with north left at 0, no zoom is applied.
        /// </summary>
        public double west;
        public double north;
        public double east;
        public double south;


		#endregion



	}
}
