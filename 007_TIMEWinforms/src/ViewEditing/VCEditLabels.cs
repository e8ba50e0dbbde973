/*
 * Lets the user edit the text labels layered over a chart view. Setting ViewControl walks the
 * decorator chain below the view control and collects every AxisLabel. It then finds or creates
 * the title, subtitle, X-axis and Y-axis labels, wraps every label with a display name and binds
 * the wrappers to the list box. Selecting an entry loads that label into the group box and makes
 * it the current label, and each editor's change event then writes straight back to it. Add links
 * a new label into the chain just above the X-axis label, and Remove unlinks the selected label
 * from both the chain and the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TIME.Visualisation;
using TIME.Visualisation.Colors;
using TIME.Visualisation.Decorators;

namespace TIME.Winforms.ViewEditing
{
	public class VCEditLabels : UserControl, IVCEditor
	{
		public const string SUBTITLE = "Sub-Title";
		public const string TITLE = "Title";
		public const string X_AXIS = "X-Axis";
		public const string Y_AXIS = "Y-Axis";

		protected ViewControl _viewControl;

		/// <summary>
		/// Label that the group-box editors write to; set by SetupGroup and read by every change
		/// handler.
		/// </summary>
		private AxisLabelWrapper currentVTW;
		/// <summary>
		/// Every AxisLabel found in the chain, outermost first, in the order the walk meets them.
		/// </summary>
		private List<AxisLabel> labels;
		private List<AxisLabelWrapper> labelWrappers;

		private AxisLabelWrapper subtitle;
		private AxisLabelWrapper title;
		private AxisLabelWrapper xAxis;
		private AxisLabelWrapper yAxis;

		private IContainer components;
		private ListBox listBoxLabels;
		private TextBox tbText;
		private CheckBox cbVisible;
		private Label label3;
		private ColorEdit colorEdit;
		private Label label1;
		private FontEditor fontEditor;
		private Label label2;
		private PositionControl positionControl;
		private GroupBox groupBox;
		private Button btnAdd;
		private Button btnRemove;
		private ToolTip toolTip1;
		private Label label4;

		public VCEditLabels()
		{
			InitializeComponent();
		}

		#region IVCEditor Members

		public ViewControl ViewControl
		{
            // The order matters: createWrappersList needs both the extracted labels and the four
            // special wrappers, and setupControl needs the finished wrapper list.
            set
            {
                _viewControl = value;
				extractLabels();
				assignSpecialLabels();
				createWrappersList();
				setupControl();
            }
		}

		public Image Icon
		{
			get { return Properties.Resources.LabelsIcon; }
		}

		public string Title
		{
			get { return "Labels"; }
		}

		#endregion

		private void extractLabels()
		{
			labels = new List<AxisLabel>();
			// Follows each decorator's View inward and stops at the first view that is not a
			// ViewDecorator, which is the undecorated chart.
			ViewDecorator ctrl = _viewControl.View as ViewDecorator;
			while(ctrl != null)
			{
				if (ctrl is AxisLabel)
				{
					labels.Add((AxisLabel) ctrl);
				}
				ctrl = ctrl.View as ViewDecorator;
			}
		}

		/// <summary>
		/// Each special label is looked up and added when it is absent, so all four wrappers are
		/// non-null afterwards. Labels added here are not in the extracted list, which only affects
		/// extra labels.
		/// </summary>
		protected void assignSpecialLabels()
		{
			title = null;
			subtitle = null;

			yAxis = null;
			xAxis = null;

			AxisLabel al = VCEditorHelper.FindTitle(_viewControl);
			if (al == null)
			{
				al = VCEditorHelper.AddTitle(_viewControl);
			}
			title = new AxisLabelWrapper(TITLE, al);

			al = VCEditorHelper.FindSubTitle(_viewControl);
			if (al == null)
			{
				// The new subtitle is placed relative to the title's label, so the title must be
				// resolved first.
				al = VCEditorHelper.AddSubTitle(_viewControl, title.AxisLabel);
			}
			subtitle = new AxisLabelWrapper(SUBTITLE, al);

			Font axisLabelsFont = SystemFonts.DefaultFont;

			al = VCEditorHelper.FindXAxisLabel(_viewControl);
			if (al == null)
			{
				al = VCEditorHelper.AddXAxisLabel(_viewControl, axisLabelsFont);
			}
			xAxis = new AxisLabelWrapper(X_AXIS, al);

			al = VCEditorHelper.FindYAxisLabel(_viewControl);
			if (al == null)
			{
				al = VCEditorHelper.AddYAxisLabel(_viewControl, axisLabelsFont);
			}
			yAxis = new AxisLabelWrapper(Y_AXIS, al);
		}

		private void createWrappersList()
		{
			labelWrappers = new List<AxisLabelWrapper>();
			labelWrappers.Add(title);
			labelWrappers.Add(subtitle);
			labelWrappers.Add(yAxis);
			labelWrappers.Add(xAxis);

			// The counter advances only for extra labels. For example, a chain of title, two
			// extras and X-axis gives "Label #1" and "Label #2".
			var index = 1;
			foreach (AxisLabel label in labels)
			{
				if (!isSpecialLabel(label))
				{
					var alw = new AxisLabelWrapper("Label #" + index++, label);
					labelWrappers.Add(alw);
				}
			}
		}
		
		protected bool isSpecialLabel(AxisLabel al)
		{
			return title.AxisLabel == al ||
			       subtitle.AxisLabel == al ||
			       xAxis.AxisLabel == al ||
			       yAxis.AxisLabel == al;
		}


		private void setupControl()
		{
			listBoxLabels.DataSource = labelWrappers;
			listBoxLabels.DisplayMember = "Name";
			// Index 0 is always the title wrapper, and this selection raises SelectedIndexChanged,
			// which loads the title into the editors.
			listBoxLabels.SelectedIndex = 0;
		}

		private void listBoxLabels_SelectedIndexChanged(object sender, EventArgs e)
		{
			var alw = (AxisLabelWrapper)listBoxLabels.SelectedItem;
			if (alw != null)
			{
				SetupGroup(alw);
				updateControlStates();
			}
		}

		private void updateControlStates()
		{
			// Only extra labels may be moved or removed; the four special labels keep their place
			// in the chain.
			positionControl.Enabled = !isSpecialLabel(currentVTW.AxisLabel);
			btnRemove.Enabled = !isSpecialLabel(currentVTW.AxisLabel);
		}

		protected void SetupGroup(AxisLabelWrapper alw)
		{
			currentVTW = alw;
			groupBox.Text = alw.Name;
			positionControl.Position = alw.AxisLabel.Position;
			fontEditor.Font = alw.AxisLabel.Font;
			tbText.Text = alw.AxisLabel.Text;
			colorEdit.Color = alw.AxisLabel.TextColor;
			cbVisible.Checked = alw.AxisLabel.Visible;
		}

		private void cbVisible_CheckedChanged(object sender, EventArgs e)
		{
			// SetupGroup loads values into these controls and raises their change events, so each
			// handler compares first and writes only a real change.
			if (currentVTW.AxisLabel.Visible != cbVisible.Checked)
			{
				currentVTW.AxisLabel.Visible = cbVisible.Checked;
			}	
		}

		private void tbText_TextChanged(object sender, EventArgs e)
		{
			if (currentVTW.AxisLabel.Text != tbText.Text)
			{
				currentVTW.AxisLabel.Text = tbText.Text;
				// Typing text makes the label visible. Setting Checked raises
				// cbVisible_CheckedChanged, which stores Visible on the label.
				cbVisible.Checked = true;
			}
		}

		private void colorEdit_ColorChanged(object sender, EventArgs e)
		{
			if (colorEdit.Color != currentVTW.AxisLabel.TextColor)
			{
				currentVTW.AxisLabel.TextColor = colorEdit.Color;
			}
		}

		private void fontEditor_FontChanged(object sender, EventArgs e)
		{
			if (currentVTW.AxisLabel.Font != fontEditor.Font)
			{
				currentVTW.AxisLabel.Font = fontEditor.Font;
			}
		}


		private void btnAdd_Click(object sender, EventArgs e)
		{
			// find the bottom of the label stack
			ViewDecorator ctrl = subtitle.AxisLabel;
			// Ends with ctrl being the decorator whose inner View is the X-axis label, so the new
			// label can be inserted between them.
			while (ctrl != null && ctrl.View != xAxis.AxisLabel)
			{
				ctrl = (ctrl.View as ViewDecorator);
			}

			// create a new label with the desired options
			AxisLabel al = new AxisLabel(xAxis.AxisLabel);
			al.Position = Position.Top;
			al.Visible = true;
			al.Text = "New Label";
			// Uses the subtitle's font family at the size of the new label's current font.
			al.Font = new Font(subtitle.AxisLabel.Font.FontFamily, al.Font.SizeInPoints);

			// place it in the chain
			ctrl.View = al;

			// Starts at the count minus the four special wrappers, plus one, and skips names already
			// in the list. For example, with two extras Count is 6, which gives "Label #3".
			var n = labelWrappers.Count - 4 + 1;
			while (labelWrappers.Exists(w => w.Name == "Label #" + n)) n++;
			var alw = new AxisLabelWrapper("Label #" + n, al);
			labelWrappers.Add(alw);

			UpdateList();

			// show it as selected
			listBoxLabels.SelectedItem = alw;
		}

		/// <summary>
		/// Clearing and reassigning the DataSource forces the list box to rebind, because
		/// List&lt;T&gt; raises no change notifications.
		/// </summary>
		private void UpdateList()
		{
			listBoxLabels.DataSource = null;
			listBoxLabels.DataSource = labelWrappers;
			listBoxLabels.DisplayMember = "Name";
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// The button is enabled only for extra labels, so a special label never reaches this
			// point.
			var alw = (AxisLabelWrapper)listBoxLabels.SelectedItem;

			// remove it from the chain
			// 1- have it as the end of the chain
			if (_viewControl.View == alw.AxisLabel)
			{
				_viewControl.View = alw.AxisLabel.View;
			}

			// 2- have it inside the chain
			ViewDecorator ctrl = _viewControl.View as ViewDecorator;
			// Finds the decorator directly above the label and points it past the label, stopping
			// at the first match.
			while (ctrl != null)
			{
				if (ctrl.View == alw.AxisLabel)
				{
					ctrl.View = alw.AxisLabel.View;
					break;
				}
				ctrl = (ctrl.View as ViewDecorator);
			}

			// remove it from the internal list (with the title selected first: Mono's ListBox, when
			// rebound, reselects the old index, which a shorter list no longer has)
			listBoxLabels.SelectedIndex = 0;
			labelWrappers.Remove(alw);

			// update the list
			UpdateList();

			// select something else
			listBoxLabels.SelectedIndex = 0;
		}

		/// <summary>
		/// Carries the same compare-before-write guard as the other handlers.
		/// </summary>
		private void positionControl_PositionChanged(object sender, EventArgs e)
		{
			if (currentVTW.AxisLabel.Position != positionControl.Position)
			{
				currentVTW.AxisLabel.Position = positionControl.Position;
			}	
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(VCEditLabels));
			this.listBoxLabels = new ListBox();
			this.tbText = new TextBox();
			this.cbVisible = new CheckBox();
			this.label3 = new Label();
			this.colorEdit = new ColorEdit();
			this.label1 = new Label();
			this.fontEditor = new FontEditor();
			this.label2 = new Label();
			this.positionControl = new PositionControl();
			this.groupBox = new GroupBox();
			this.label4 = new Label();
			this.btnRemove = new Button();
			this.btnAdd = new Button();
			this.toolTip1 = new ToolTip(this.components);
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxLabels
			// 
			this.listBoxLabels.FormattingEnabled = true;
			this.listBoxLabels.Location = new Point(6, 26);
			this.listBoxLabels.Name = "listBoxLabels";
			this.listBoxLabels.Size = new Size(90, 108);
			this.listBoxLabels.TabIndex = 0;
			this.listBoxLabels.SelectedIndexChanged += new EventHandler(this.listBoxLabels_SelectedIndexChanged);
			// 
			// tbText
			// 
			this.tbText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbText.Location = new Point(53, 42);
			this.tbText.Name = "tbText";
			this.tbText.Size = new Size(184, 20);
			this.tbText.TabIndex = 1;
			this.tbText.TextChanged += new EventHandler(this.tbText_TextChanged);
			// 
			// cbVisible
			// 
			this.cbVisible.AutoSize = true;
			this.cbVisible.Location = new Point(53, 19);
			this.cbVisible.Name = "cbVisible";
			this.cbVisible.Size = new Size(56, 17);
			this.cbVisible.TabIndex = 2;
			this.cbVisible.Text = "Visible";
			this.cbVisible.UseVisualStyleBackColor = true;
			this.cbVisible.CheckedChanged += new EventHandler(this.cbVisible_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(8, 101);
			this.label3.Name = "label3";
			this.label3.Size = new Size(37, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "Colour";
			// 
			// colorEdit
			// 
			this.colorEdit.BorderStyle = BorderStyle.FixedSingle;
			this.colorEdit.Color = SystemColors.ControlDark;
			this.colorEdit.Location = new Point(53, 98);
			this.colorEdit.Name = "colorEdit";
			this.colorEdit.Size = new Size(33, 18);
			this.colorEdit.TabIndex = 10;
			this.colorEdit.ColorChanged += new EventHandler(this.colorEdit_ColorChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(8, 74);
			this.label1.Name = "label1";
			this.label1.Size = new Size(28, 13);
			this.label1.TabIndex = 12;
			this.label1.Text = "Font";
			// 
			// fontEditor
			// 
			this.fontEditor.Location = new Point(53, 68);
			this.fontEditor.Name = "fontEditor";
			this.fontEditor.PreviewText = "Sample";
			this.fontEditor.Size = new Size(122, 24);
			this.fontEditor.TabIndex = 11;
			this.fontEditor.FontChanged += new EventHandler(this.fontEditor_FontChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(8, 45);
			this.label2.Name = "label2";
			this.label2.Size = new Size(28, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "Text";
			// 
			// positionControl
			// 
			this.positionControl.Location = new Point(150, 107);
			this.positionControl.Name = "positionControl";
			this.positionControl.Position = Position.Top;
			this.positionControl.SelectedColor = Color.Red;
			this.positionControl.Size = new Size(64, 64);
			this.positionControl.TabIndex = 14;
			this.positionControl.PositionChanged += new EventHandler(this.positionControl_PositionChanged);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.positionControl);
			this.groupBox.Controls.Add(this.label2);
			this.groupBox.Controls.Add(this.fontEditor);
			this.groupBox.Controls.Add(this.label1);
			this.groupBox.Controls.Add(this.colorEdit);
			this.groupBox.Controls.Add(this.label3);
			this.groupBox.Controls.Add(this.cbVisible);
			this.groupBox.Controls.Add(this.tbText);
			this.groupBox.Location = new Point(102, 10);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new Size(249, 190);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "LabelTitle";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(3, 10);
			this.label4.Name = "label4";
			this.label4.Size = new Size(38, 13);
			this.label4.TabIndex = 17;
			this.label4.Text = "Labels";
			// 
			// btnRemove
			// 
			this.btnRemove.Image = (Image)resources.GetObject("btnRemove.Image");
			this.btnRemove.Location = new Point(34, 140);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new Size(22, 22);
			this.btnRemove.TabIndex = 16;
			this.toolTip1.SetToolTip(this.btnRemove, "Remove Label");
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Image = (Image)resources.GetObject("btnAdd.Image");
			this.btnAdd.Location = new Point(6, 140);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new Size(22, 22);
			this.btnAdd.TabIndex = 15;
			this.toolTip1.SetToolTip(this.btnAdd, "Add Label");
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			// 
			// VCEditLabels
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.label4);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.listBoxLabels);
			this.Name = "VCEditLabels";
			this.Size = new Size(354, 237);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// Pairs a label with the name the list box shows through DisplayMember "Name".
	/// </summary>
	public class AxisLabelWrapper
	{
		public AxisLabelWrapper(string name, AxisLabel label)
		{
			Name = name;
			AxisLabel = label;
		}

		public string Name { get; set; }
		public AxisLabel AxisLabel { get; set; }
	}

}
