/*
 * Lets the user turn the axis back-wall and chart background gradients on or off and edit them in
 * place. Setting ViewControl locates or creates both fillers, then updateControl binds them to the
 * checkboxes and the two gradient editors, which change the shared filler objects directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Colors;


namespace TIME.Winforms.ViewEditing
{
    public partial class VCEditBackgrounds : UserControl, IVCEditor
    {
        public VCEditBackgrounds()
        {
            InitializeComponent();
        }

        protected ViewControl _viewControl;
        
        public ViewControl ViewControl
        {
            set
            {
                _viewControl = value;
                // extractBackgrounds must come first, since updateControl dereferences both
                // fillers.
                extractBackgrounds();
                updateControl();
            }
        }

        protected BackwallInfo axisFiller;
        protected RegionFiller chartFiller;


        public System.Drawing.Image Icon
        {
            get { return Properties.Resources.ChartIcon; }
        }

        public string Title
        {
            get { return "Backgrounds"; }
        }

        private void extractBackgrounds()
        {

            chartFiller = VCEditorHelper.FindChartFiller(_viewControl);
            if (chartFiller == null)
            {
                chartFiller = VCEditorHelper.AddChartFiller(_viewControl,false);
            }

            // With no axis, the loop walks the decorator chain down to the decorator that directly
            // wraps the Canvas and inserts a hidden Axis between them. Its back wall gets a
            // default PaleGoldenrod-to-white gradient at 135 degrees.
            Axis axis = Axis.FindAxis(_viewControl.View as TIME.Visualisation.ViewDecorator);
            if (axis == null)
            {
                TIME.Visualisation.ViewDecorator parent = _viewControl.View as TIME.Visualisation.ViewDecorator;
                while (parent != null)
                {
                    if (parent.View is TIME.Visualisation.Canvas)
                    {
                        break;
                    }
                    parent = parent.View as TIME.Visualisation.ViewDecorator;
                }
                axis = new Axis(parent.View);
                axis.Visible = false;
                parent.View = axis;

                axis.Backwall.BeginColor = Color.PaleGoldenrod;
                axis.Backwall.EndColor = Color.White;
                axis.Backwall.GradientAngle = 135;

            }

            // Only the axis's back wall is kept; this page does not edit the axis itself.
            axisFiller = axis.Backwall;
        }


        private void updateControl()
        {
            cbVisibleAxis.Checked = axisFiller.Fill;
            gradientEditorAxis.RegionFiller = axisFiller;
            cbVisibleChart.Checked = chartFiller.Visible;
            gradientEditorChart.RegionFiller = chartFiller;
        }

    
        private void cbVisibleAxis_CheckedChanged(object sender, EventArgs e)
        {
            // Comparing first stops the refresh in updateControl from reassigning the same value.
            if (axisFiller.Fill != cbVisibleAxis.Checked)
            {
                axisFiller.Fill = cbVisibleAxis.Checked;
            }
        }

        private void cbVisibleChart_CheckedChanged(object sender, EventArgs e)
        {
            if (chartFiller.Visible != cbVisibleChart.Checked)
            {
                chartFiller.Visible = cbVisibleChart.Checked;
            }
        }



    }
}
