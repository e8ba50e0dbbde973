/*
 * A modal file picker. Selecting a folder in the directory tree lists its .asc and .tra files. The
 * arrow buttons copy the selected file to the chosen list or remove it. OK appends every chosen
 * item to loadedFileList and closes with DialogResult.OK. Cancel closes with DialogResult.Cancel
 * and leaves the list alone. List items are FileInfo objects.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TIME.Management;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Core;
using TIME.DataTypes;
using System.Collections.Generic;

namespace TIME.Winforms
{
	/// <summary>
	/// Summary description for FileMultiSelect.
	/// </summary>
	public class FileMultiSelect : Form
	{
		#region Collection Members
		/// <summary>
		/// Stays null until OK is first pressed; each further OK appends to the same list without
		/// clearing it.
		/// </summary>
		public System.Collections.ArrayList loadedFileList;
		#endregion

		#region Class interface
		
		public FileMultiSelect()
		{
			InitializeComponent();
			// Wired after InitializeComponent because that is where directoryBrowser1 is created.
			directoryBrowser1.afterSelect += new TreeViewEventHandler(directoryTree_AfterSelect);
		}
		#endregion
		
		#region Class Methods
		private void InitializeComponent()
		{
            this.fileList = new System.Windows.Forms.ListBox();
            this.loadedFiles = new System.Windows.Forms.ListBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.loadButton = new System.Windows.Forms.Button();
            this.unloadButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.driveSelector1 = new TIME.Winforms.DriveSelector();
            this.directoryBrowser1 = new TIME.Winforms.DirectoryBrowser();
            this.SuspendLayout();
            // 
            // fileList
            // 
            this.fileList.IntegralHeight = false;
            this.fileList.Location = new System.Drawing.Point(216, 24);
            this.fileList.Name = "fileList";
            this.fileList.Size = new System.Drawing.Size(180, 476);
            this.fileList.TabIndex = 2;
            // 
            // loadedFiles
            // 
            this.loadedFiles.IntegralHeight = false;
            this.loadedFiles.Location = new System.Drawing.Point(456, 24);
            this.loadedFiles.Name = "loadedFiles";
            this.loadedFiles.Size = new System.Drawing.Size(180, 450);
            this.loadedFiles.TabIndex = 4;
            // 
            // comboBox3
            // 
            this.comboBox3.Location = new System.Drawing.Point(456, 480);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(180, 21);
            this.comboBox3.TabIndex = 5;
            this.comboBox3.Text = "comboBox3";
            // 
            // loadButton
            // 
            this.loadButton.Location = new System.Drawing.Point(408, 56);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new System.Drawing.Size(32, 168);
            this.loadButton.TabIndex = 6;
            this.loadButton.Text = "=>";
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // unloadButton
            // 
            this.unloadButton.Location = new System.Drawing.Point(408, 264);
            this.unloadButton.Name = "unloadButton";
            this.unloadButton.Size = new System.Drawing.Size(32, 168);
            this.unloadButton.TabIndex = 7;
            this.unloadButton.Text = "<=";
            this.unloadButton.Click += new System.EventHandler(this.unloadButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(168, 528);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 8;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(376, 528);
            this.button4.Name = "button4";
            this.button4.TabIndex = 9;
            this.button4.Text = "Cancel";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // driveSelector1
            // 
            this.driveSelector1.dirBrowser = this.directoryBrowser1;
            this.driveSelector1.Location = new System.Drawing.Point(8, 480);
            this.driveSelector1.Name = "driveSelector1";
            this.driveSelector1.Size = new System.Drawing.Size(180, 21);
            this.driveSelector1.TabIndex = 10;
            // 
            // directoryBrowser1
            // 
            this.directoryBrowser1.Location = new System.Drawing.Point(8, 24);
            this.directoryBrowser1.Name = "directoryBrowser1";
            this.directoryBrowser1.Size = new System.Drawing.Size(180, 450);
            this.directoryBrowser1.TabIndex = 11;
            // 
            // FileMultiSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(656, 573);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.directoryBrowser1,
                                                                          this.driveSelector1,
                                                                          this.button4,
                                                                          this.okButton,
                                                                          this.unloadButton,
                                                                          this.loadButton,
                                                                          this.comboBox3,
                                                                          this.loadedFiles,
                                                                          this.fileList});
            this.Name = "FileMultiSelect";
            this.Text = "FileMultiSelect";
            this.ResumeLayout(false);

        }
		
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

		private void button4_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void directoryTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			fileList.Items.Clear();
			// The drive text and the node's tree path are joined directly, with no separator
			// added.
			String path = driveSelector1.drive+ e.Node.FullPath;
			DirectoryInfo diInput = new DirectoryInfo(path);
			// Each pattern is queried separately, so the listing shows all .asc files before all
			// .tra files.
			System.Collections.ArrayList fileTypes = new ArrayList(2);
			fileTypes.Add("*.asc");
			fileTypes.Add("*.tra");
			foreach(object fileType in fileTypes)
			{
				String searchPattern = fileType.ToString();
				FileInfo[] files = diInput.GetFiles(searchPattern);
				foreach(FileInfo fi in files)
				{
					fileList.Items.Add(fi);
				}
			}
		}

		private void loadButton_Click(object sender, System.EventArgs e)
		{
            // Nothing happens when no file is selected; a file already in the chosen list is
            // refused with a message.
            if (fileList.SelectedItem == null)
            {
                return;
            }
            FileInfo selectedFile = (FileInfo)fileList.SelectedItem;
            foreach (FileInfo loadedFile in loadedFiles.Items)
            {
                if (loadedFile.FullName == selectedFile.FullName)
                {
                    System.Windows.Forms.MessageBox.Show("This file is allready loaded");
                    return;
                }
            }
            loadedFiles.Items.Add(fileList.SelectedItem);
		}

		private void unloadButton_Click(object sender, System.EventArgs e)
		{
			loadedFiles.Items.Remove(loadedFiles.SelectedItem);
		}

        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (loadedFileList == null)
            {
                loadedFileList = new ArrayList();
            }
            // Items are appended in the order they appear in the chosen list.
            foreach (object item in loadedFiles.Items)
            {
                this.loadedFileList.Add(item);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
		#endregion

		#region Member Variables
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox fileList;
		private System.Windows.Forms.ListBox loadedFiles;
		private System.Windows.Forms.ComboBox comboBox3;
		private System.Windows.Forms.Button loadButton;
		private System.Windows.Forms.Button unloadButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button button4;
		private DriveSelector driveSelector1;
		private DirectoryBrowser directoryBrowser1;
		#endregion

		#region Member Functions
		#endregion

		
	}
}
