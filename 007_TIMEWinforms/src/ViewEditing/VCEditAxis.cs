/*
 * Edits one chart axis from a property page: setting ViewControl finds or creates the axis,
 * updateContol copies its values into the controls, and each control's change handler writes the
 * edited value back into that same Axis. The X/Y combo box sets editingAxis, which decides whether
 * decimal places, grid-line visibility and axis style apply to the X or the Y side. Visibility,
 * border, grid-line colour and dash style are shared by both sides.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TIME.Visualisation.Decorators;

namespace TIME.Winforms.ViewEditing
{
    public partial class VCEditAxis : UserControl, IVCEditor
    {

        /// <summary>
        /// Stays null until ViewControl is set; until then updateContol keeps the whole control
        /// disabled, so the user cannot trigger the handlers that read it.
        /// </summary>
        private Axis _axis;

        public VCEditAxis()
        {
            InitializeComponent();
            // Each DashStyle value goes in as a boxed enum, which the DrawItem and
            // SelectedIndexChanged handlers cast straight back to DashStyle.
            Array arr = Enum.GetValues(typeof(System.Drawing.Drawing2D.DashStyle));
            for (int i = 0; i < arr.Length; i++)
            {
                comboBoxStyles.Items.Add(arr.GetValue(i));
            }
            // Selecting "X-Axis" fires comboBoxAxis_SelectedIndexChanged, which sets editingAxis
            // to X and calls updateContol; with no axis yet, this disables the control.
            comboBoxAxis.SelectedIndex = 0;

        }

        protected ViewControl _viewControl;
        public ViewControl ViewControl
        {
            set
            {
                _viewControl = value;
                // extractAxis must run first, because updateContol reads the axis it finds or
                // creates.
                extractAxis();
                updateContol();
            }
        }

        protected NamedAxis editingAxis;

        public System.Drawing.Image Icon
        {
            get { return Properties.Resources.AxisIcon; }
        }

        public string Title
        {
            get { return "Axis"; }
        }

        public Axis axis
        {
            get { return this._axis; }
            set { this._axis = value; }
        }


        private void extractAxis()
        {


            // An axis added here is hidden, so opening the editor alone does not change what the
            // chart shows.
            _axis = VCEditorHelper.FindAxis(_viewControl);
            if (_axis == null)
            {
                _axis = VCEditorHelper.AddAxis(_viewControl);
                _axis.Visible = false;
            }
        }


        protected void updateContol()
        {
            // Loading each control raises its change handler; the compare-before-write handlers
            // then see equal values and write nothing.
            this.Enabled = axis != null;
            if (this.Enabled)
            {
                cbVisible.Checked = axis.Visible;
                cbShowBorder.Checked = axis.DrawBorder;
                // NumericUpDown throws if the axis value lies outside its range, which the
                // designer leaves at the default 0 to 100.
                numericUpDownPrecision.Value = editingAxis == NamedAxis.X ? axis.XDecimalPlaces : axis.YDecimalPlaces;
                cbGraticuleVisible.Checked = editingAxis == NamedAxis.X ? axis.DrawGraticuleX : axis.DrawGraticuleY;
                colorEdit1.Color = axis.GraticuleColor;
                comboBoxStyles.SelectedItem = axis.GraticuleDashStyle;

                // A style that is not a NamedAxisStyle selects Custom. A named style checks the
                // matching button, and a name matching none of the three leaves the previous check
                // in place.
                AxisStyle style = editingAxis == NamedAxis.X ? axis.XAxisStyle : axis.YAxisStyle;
                NamedAxisStyle named = style as NamedAxisStyle;
                if (named == null)
                {
                    rbCustom.Checked = true;
                }
                else
                {
                    if (named.Name == AxisStyle.DecimalTicks.Name)
                    {
                        rbNormal.Checked = true;
                    }
                    if (named.Name == AxisStyle.Log10.Name)
                    {
                        rbLog.Checked = true;
                    }
                    if (named.Name == AxisStyle.Date.Name)
                    {
                        rbDates.Checked = true;
                    }
                }
            }

        }
        private void cbVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (axis != null && axis.Visible != cbVisible.Checked)
            {
                axis.Visible = cbVisible.Checked;
            }
        }

        private void cbShowBorder_CheckedChanged(object sender, EventArgs e)
        {
            if (axis != null && axis.DrawBorder != cbShowBorder.Checked)
            {
                axis.DrawBorder = cbShowBorder.Checked;
            }
        }

        private void numericUpDownPrecision_ValueChanged(object sender, EventArgs e)
        {
            // Only the branch for the current editingAxis runs, and the cast truncates the decimal
            // value to int.
            if (editingAxis == NamedAxis.X && axis.XDecimalPlaces != numericUpDownPrecision.Value)
            {
                axis.XDecimalPlaces = (int)numericUpDownPrecision.Value;
            }
            if (editingAxis == NamedAxis.Y && axis.YDecimalPlaces != numericUpDownPrecision.Value)
            {
                axis.YDecimalPlaces = (int)numericUpDownPrecision.Value;
            }
        }

        private void comboBoxAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Compares against the literal item text from the designer, so every other selection
            // means Y; the refresh then loads that side's values.
            if ((string)comboBoxAxis.SelectedItem == "X-Axis")
            {
                editingAxis = NamedAxis.X;
            }
            else
            {
                editingAxis = NamedAxis.Y;
            }
            updateContol();
        }

        private void cbGraticuleVisible_CheckedChanged(object sender, EventArgs e)
        {
            if(editingAxis == NamedAxis.X && axis.DrawGraticuleX != cbGraticuleVisible.Checked)
            {
                axis.DrawGraticuleX = cbGraticuleVisible.Checked;
            }
            if (editingAxis == NamedAxis.Y && axis.DrawGraticuleY != cbGraticuleVisible.Checked)
            {
                axis.DrawGraticuleY = cbGraticuleVisible.Checked;
            }
        }

        /// <summary>
        /// Replaces the edited side's style unless it already holds a named style with the same
        /// name. For example, with Y on Log10, checking Log leaves it untouched, while a style that
        /// is not a NamedAxisStyle is replaced.
        /// </summary>
        protected void trySetAxis(NamedAxisStyle style)
        {
            AxisStyle axisStyle = editingAxis == NamedAxis.X ? axis.XAxisStyle : axis.YAxisStyle;
            NamedAxisStyle namedStyle = axisStyle as NamedAxisStyle;
            if (editingAxis == NamedAxis.X)
            {
                if (namedStyle == null || namedStyle.Name != style.Name)
                {
                    axis.XAxisStyle = style;
                }
            }
            if (editingAxis == NamedAxis.Y)
            {
                if (namedStyle == null || namedStyle.Name != style.Name)
                {
                    axis.YAxisStyle = style;
                }
            }
        }

        private void rbNormal_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the button being unchecked, so only the newly checked
            // button applies its style.
            if (rbNormal.Checked)
            {
                trySetAxis(AxisStyle.DecimalTicks);
            }
        }

        private void rbLog_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLog.Checked)
            {
                trySetAxis(AxisStyle.Log10);
            }
        }

        private void rbDates_CheckedChanged(object sender, EventArgs e)
        {

            if (rbDates.Checked)
            {
                trySetAxis(AxisStyle.Date);
            }
        }

        private void rbCustom_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void colorEdit1_ColorChanged(object sender, EventArgs e)
        {
            // Unlike the other handlers, this assigns without comparing first.
            axis.GraticuleColor = colorEdit1.Color;
        }

        private void comboBoxStyles_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index means there is no item to draw, such as the closed box with nothing
            // selected, so only the background is painted.
            if (e.Index < 0)
            {
                e.DrawBackground();
                return;
            }
            Pen pen = new Pen(SystemColors.ControlText);
            pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)comboBoxStyles.Items[e.Index];
            pen.Width = 2;
            int ypos; // which y position to draw the line
            // For example, with Bounds.Y 20 and Height 15, integer division gives 20 + 7 = 27. The
            // line then spans the item's width less 5 pixels on each side.
            ypos = e.Bounds.Y + e.Bounds.Height / 2;

            e.DrawBackground();  // uses the item's BackColor by default
            e.Graphics.DrawLine(pen, new Point(e.Bounds.X + 5, ypos), new Point(e.Bounds.Right - 5, ypos));
            pen.Dispose();
        }

        private void comboBoxStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Drawing.Drawing2D.DashStyle dashStyle = (System.Drawing.Drawing2D.DashStyle)comboBoxStyles.SelectedItem;
            if (_axis.GraticuleDashStyle != dashStyle)
            {
                _axis.GraticuleDashStyle = dashStyle;
            }
        }

        
    }
}
