/*
 * Edits a ViewControl's chart through a property grid. The list at the top holds every part of
 * the chart: the ViewControl itself, each view in its decorator chain from the outermost down to
 * the canvas, then the canvas' layers. The grid shows the part selected there; the parts' own
 * setters redraw the chart, and the ViewControl is redrawn after each edit as well.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TIME.Visualisation;

namespace TIME.Winforms.ViewEditing
{
    [ToolboxItem(false)]
    public class VCProperties : UserControl
    {
        protected ViewControl _viewControl;

        private ComboBox comboParts;
        private PropertyGrid propertyGrid;

        public VCProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The control whose chart is edited; setting it lists the chart's parts and selects the
        /// outermost view.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ViewControl ViewControl
        {
            set
            {
                _viewControl = value;
                comboParts.Items.Clear();
                comboParts.Items.Add(_viewControl);
                for (TIME.Visualisation.View v = _viewControl.View; v != null; v = v is ViewDecorator ? ((ViewDecorator)v).View : null)
                    comboParts.Items.Add(v);
                foreach (Layer l in _viewControl.Canvas.Layers)
                    comboParts.Items.Add(l);
                comboParts.SelectedIndex = comboParts.Items.Count > 1 ? 1 : 0;
            }
        }

        private void comboParts_SelectedIndexChanged(object sender, EventArgs e)
        {
            propertyGrid.SelectedObject = comboParts.SelectedItem;
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            _viewControl.Redraw();
        }

        private void InitializeComponent()
        {
            this.comboParts = new ComboBox();
            this.propertyGrid = new PropertyGrid();
            this.SuspendLayout();
            // 
            // comboParts
            // 
            this.comboParts.Dock = DockStyle.Top;
            this.comboParts.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboParts.Name = "comboParts";
            this.comboParts.TabIndex = 0;
            this.comboParts.SelectedIndexChanged += new EventHandler(this.comboParts_SelectedIndexChanged);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.TabIndex = 1;
            this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // VCProperties
            // 
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.comboParts);
            this.Name = "VCProperties";
            this.Size = new System.Drawing.Size(320, 480);
            this.ResumeLayout(false);
        }
    }
}
