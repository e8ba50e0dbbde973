/*
 * Binds one typed field of a target object to a file, so the field can be loaded, saved and shown
 * on a map. The open and save buttons show file dialogs whose filters list the formats IOFinder
 * offers for the field's type. The dialogs' FileOk handlers then do the work: loadFile reads the
 * file into the field and saveFileDialog1_FileOk writes the field's value out. viewData turns that
 * value into a layer on the attached ViewControl. Callers must set obj and field before any button
 * is used, and each event fires only after its action completes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using TIME.Management;
using TIME.DataTypes;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Visualisation;
using TIME.Visualisation.Layers;

namespace TIME.Winforms
{
    [ToolboxItem(true)]
	public class InputControl : System.Windows.Forms.UserControl
	{
        // delegates
        public delegate void EventHandler(object sender, EventArgs e);
        /// <summary>
        /// Each event is raised with empty EventArgs, and only on the success path of its handler.
        /// </summary>
        public event EventHandler openButtonEvent;
        public event EventHandler saveButtonEvent;
        public event EventHandler viewButtonEvent;

        // fields
        private FieldInfo _field;
        /// <summary>
        /// These flags hold the values last set through the visibility properties, and each setter
        /// also copies its flag to the matching button.
        /// </summary>
        protected bool _openButtonVisible;
        protected bool _saveButtonVisible;
        protected bool _viewButtonVisible;
        protected ViewControl _viewControl;

        // public fields
        public IGeometry geometry;
        /// <summary>
        /// Grows with every data set loaded or passed to add, and this control never clears it.
        /// </summary>
        public ArrayList data;
        /// <summary>
        /// This is the instance that field is read from and written to, so callers must replace
        /// this placeholder with an object that declares that field.
        /// </summary>
        public object obj;
        protected IOFinder IOf;

        /// <summary>
        /// These give the box that viewData zooms to, but only when north is not zero.
        /// </summary>
        public double north;
        public double east;
        public double south;
        public double west;

        /// <summary>
        /// Copied onto the link layer when the viewed layer is exactly a NetworkLayer.
        /// </summary>
        public LinkLayer.LineStyles lineStyle;
        protected System.Windows.Forms.Button saveButton;
        protected System.Windows.Forms.Button openButton;
        protected System.Windows.Forms.Button viewButton;
        protected System.Windows.Forms.TextBox itemName;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        protected System.Windows.Forms.GroupBox _groupBox;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public InputControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            IOf = new IOFinder();
            obj = new object();

            data = new ArrayList();
        }

        // properties
        public FieldInfo field
        {
            get { return _field; }
            set 
            { 
                // The designer sets the caption to "label", so the Aka name fills it only after
                // groupboxLabel has been set to an empty string.
                _field = value;
                if (_field != null && _groupBox.Text == "")
                    _groupBox.Text = AkaAttribute.FindAka(_field);
            }
        }

        public string groupboxLabel
        {
            get { return _groupBox.Text; }
            set { _groupBox.Text = value; }
        }

        [Browsable(true)]
        public Font groupboxTextStyle
        {
            get { return _groupBox.Font; }
            set { _groupBox.Font = value; }
        }

        public ViewControl control
        {
            get { return _viewControl; }
            set { _viewControl = value; }
        }

        [Browsable(true)]
        public bool openButtonVisible
        {
            get { return _openButtonVisible; }
            set 
            {
                _openButtonVisible = value;
                openButton.Visible = _openButtonVisible;
            }
        }

        [Browsable(true)]
        public bool saveButtonVisible {

            get { return _saveButtonVisible; }
            set
            {
                _saveButtonVisible = value;
                saveButton.Visible = _saveButtonVisible;
            }
        }

        [Browsable(true)]
        public bool viewButtonVisible
        {
            get {return _viewButtonVisible;}
            set {
                _viewButtonVisible = value;
                viewButton.Visible = _viewButtonVisible;
            }
        }

        [Browsable(true)]
        public string filename
        {
            get { return itemName.Text; }
            set { itemName.Text = value; }
        }

        //methods
        private void viewData(object sender, EventArgs e)
        {
            // With no viewer attached, the method returns without showing a message or raising
            // viewButtonEvent.
            if (_viewControl == null)
                return;

            if (_field.GetValue(obj) != null)
            {
                Layer l = Canvas.LayerFor((Data)_field.GetValue(obj));
                
                // The check compares exact types, so a layer of a subclass of NetworkLayer does
                // not get lineStyle.
                if (l.GetType() == typeof(NetworkLayer)) ((NetworkLayer)l).linkLayer.lineStyle = this.lineStyle;

                // A north of zero means no box is set, so a real box whose north edge is exactly 0
                // is never zoomed to.
                if (north != 0)
                    _viewControl.ZoomToFit(west, north, east, south);

                _viewControl.Invalidate();
                _viewControl.AddLayer(l);

            }
            else
            {
                // This path returns early, so no view event is raised.
                MessageBox.Show("No data loaded, load some data first.");
                return;
            }
            
            if (viewButtonEvent != null)
            {
                EventArgs ev = new EventArgs();
                this.viewButtonEvent(this, ev);
            }
        }
        
        private void fileOpen(object sender, EventArgs e)
        {
            // The flag given to filterStringFor is true here and false in fileSave.
            DataFileIO[] df = IOf.filtersFor(_field.FieldType);
            this.openFileDialog1.Filter = IOf.filterStringFor(df, true);
            // The button sits in _groupBox, which sits in this control, so two Parent steps lead
            // back to this instance.
            InputControl p = (InputControl)((Button)sender).Parent.Parent;
            // FilterIndex counts from 1, so this picks the first format in the filter list.
            p.openFileDialog1.FilterIndex = 1;
            // Loading does not happen here but in loadFile, which runs on the dialog's FileOk.
            p.openFileDialog1.ShowDialog();
        }

        private void fileSave(object sender, EventArgs e)
        {
            DataFileIO[] df = IOf.filtersFor(_field.FieldType);
            this.saveFileDialog1.Filter = IOf.filterStringFor(df, false);
            InputControl p = (InputControl)((Button)sender).Parent.Parent;
            p.saveFileDialog1.FilterIndex = 1;
            p.saveFileDialog1.ShowDialog();
        }

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string filename = saveFileDialog1.FileName;
            FileInfo file = new FileInfo(filename);

            if (_field.GetValue(obj) == null)
            {
                MessageBox.Show("No data loaded, load some data first.");
                return;
            }

            // The format is chosen only by the extension, which FileInfo gives with its dot;
            // "rain.csv" yields ".csv".
            DataFileIO df = IOf.filterFor(file.Extension);
            // The format must be given the field's current value through use before save can write
            // it.
            df.use((Data)_field.GetValue(obj));

            ((FileIO)df).save(filename);

            if (saveButtonEvent != null)
            {
                EventArgs ev = new EventArgs();
                this.saveButtonEvent(this, ev);
            }

        }

        /// <summary>
        /// This runs on FileOk and takes the format from the file's extension, as saving does.
        /// </summary>
        private void loadFile(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string filename = openFileDialog1.FileName;
            FileInfo file = new FileInfo(filename);

            DataFileIO df = IOf.filterFor(file.Extension);
            ((FileIO)df).load(filename);

            // Each data set overwrites the field, so the field ends with the last one while data
            // keeps them all. A file with three sets leaves the third in the field and adds three
            // entries to data.
            foreach (Data d in df.dataSets)
            {
                _field.SetValue(obj, d);
                data.Add(d);
            }

            // View and save are enabled only after a load or an add, because both need the field
            // to hold a value.
            geometry = df.geometry;
            this.itemName.Text = filename;
            this.viewButton.Enabled = true;
            this.saveButton.Enabled = true;

            if (openButtonEvent != null)
            {
                EventArgs ev = new EventArgs();
                this.openButtonEvent(this, ev);
            }
        }

        // allows data objects to be instantiated interactively
        public void add(Data item)
        {
            // The item is stored in both data and the field, so viewing and saving use it at once.
            data.Add(item);
            _field.SetValue(obj, item);

            this.itemName.Text = item.name;
            
            // When the item has an empty name, the text box shows its type name instead.
            if (itemName.Text == "") 
                this.itemName.Text = item.GetType().Name.ToString();

            this.viewButton.Enabled = true;
            this.saveButton.Enabled = true;
        }

        private void viewButton_Resize(object sender, EventArgs e)
        {
            // Each of the three resize handlers resets the save button to 28 by 21, no matter
            // which button was resized.
            this.saveButton.Height = 21;
            this.saveButton.Width = 28;
        }

        private void openButton_Resize(object sender, EventArgs e)
        {
            this.saveButton.Height = 21;
            this.saveButton.Width = 28;
        }

        private void saveButton_Resize(object sender, EventArgs e)
        {
            this.saveButton.Height = 21;
            this.saveButton.Width = 28;
        }

        // methods
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only when disposing is true are the designer components released before the base
            // class cleans up.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InputControl));
            this._groupBox = new System.Windows.Forms.GroupBox();
            this.itemName = new System.Windows.Forms.TextBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.viewButton = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this._groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBox
            // 
            this._groupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.itemName,
                this.saveButton,
                this.openButton,
                this.viewButton});
            this._groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBox.Location = new System.Drawing.Point(0, 0);
            this._groupBox.Name = "_groupBox";
            this._groupBox.Size = new System.Drawing.Size(304, 40);
            this._groupBox.TabIndex = 9;
            this._groupBox.TabStop = false;
            this._groupBox.Text = "label";
            // 
            // itemName
            // 
            this.itemName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemName.Location = new System.Drawing.Point(3, 16);
            this.itemName.Name = "itemName";
            this.itemName.Size = new System.Drawing.Size(214, 20);
            this.itemName.TabIndex = 12;
            this.itemName.Text = "";
            // 
            // saveButton
            // 
            this.saveButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject("saveButton.Image")));
            this.saveButton.Location = new System.Drawing.Point(217, 16);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(28, 21);
            this.saveButton.TabIndex = 11;
            this.saveButton.Click += new System.EventHandler(this.fileSave);
            this.saveButton.Resize += new System.EventHandler(this.saveButton_Resize);
            // 
            // openButton
            // 
            this.openButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("openButton.Image")));
            this.openButton.Location = new System.Drawing.Point(245, 16);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(28, 21);
            this.openButton.TabIndex = 10;
            this.openButton.Click += new System.EventHandler(this.fileOpen);
            this.openButton.Resize += new System.EventHandler(this.openButton_Resize);
            // 
            // viewButton
            // 
            this.viewButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.viewButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.viewButton.Image = ((System.Drawing.Image)(resources.GetObject("viewButton.Image")));
            this.viewButton.Location = new System.Drawing.Point(273, 16);
            this.viewButton.Name = "viewButton";
            this.viewButton.Size = new System.Drawing.Size(28, 21);
            this.viewButton.TabIndex = 9;
            this.viewButton.Click += new System.EventHandler(this.viewData);
            this.viewButton.Resize += new System.EventHandler(this.viewButton_Resize);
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
            // InputControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this._groupBox});
            this.Name = "InputControl";
            this.Size = new System.Drawing.Size(304, 40);
            this._groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
