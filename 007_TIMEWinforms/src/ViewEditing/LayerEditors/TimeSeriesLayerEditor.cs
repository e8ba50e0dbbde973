/*
 * Edits how a TimeSeriesLayer is drawn, through a panel with a Line page and a Points page.
 * setLayer must be called first: it stores the layer in tsl and copies the layer's current values
 * into the controls. After that, each control's change handler writes its value straight back to
 * the layer, and skips the write when the layer already holds that value. Both combo boxes are
 * owner-drawn, so their items show as a sample dashed line or a symbol preview. The shape list is
 * rebuilt on every setLayer.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using TIME.Visualisation;
using TIME.Management;
using TIME.Visualisation.Layers;
using TIME.Visualisation.Symbols;
using TIME.Core.Metadata;

namespace TIME.Winforms.ViewEditing.LayerEditors
{
    [WorksWith(typeof(TimeSeriesLayer))]
    public partial class TimeSeriesLayerEditor : UserControl, IDetailedLayerEditor
    {
        /// <summary>
        /// Null until setLayer runs. The two DrawItem handlers check it because owner drawing can
        /// happen before a layer has been set.
        /// </summary>
        protected TimeSeriesLayer tsl;

        public TimeSeriesLayerEditor()
        {
            InitializeComponent();
            comboBoxStyles.Items.Clear();
            // Every DashStyle value becomes an item, in enum order. This lets the selection
            // handler and the draw handler cast items straight back to DashStyle.
            Array dashStyleValues = Enum.GetValues(typeof(DashStyle));
            for (int i = 0; i < dashStyleValues.Length; i++)
            {
                comboBoxStyles.Items.Add(dashStyleValues.GetValue(i));
            }
        }

        #region IDetailedLayerEditor Members

        public void setLayer(Layer l)
        {
            // The as-cast gives null for any other layer type, so the throw happens before any
            // control is touched.
            tsl = l as TimeSeriesLayer;

            if (tsl == null)
                throw new Exception("The method or operation is not implemented.");
            setupControl();
        }

        public Control getControl()
        {
            return this;
        }

        private void setupControl()
        {
            // Setting these controls raises their change handlers. Each handler finds the layer
            // already equal and writes nothing.
            colorEditLine.Color = tsl.lineColor;
            // NumericUpDown.Value must lie between Minimum and Maximum. The designer sets neither,
            // so the range is the default 0 to 100, and a width outside it makes this assignment
            // throw.
            nudLineWidth.Value = tsl.PenWidth;
            cbAntiAlias.Checked = tsl.smoothingMode == SmoothingMode.AntiAlias;
            comboBoxStyles.SelectedItem = tsl.dashStyle;

            // The combo must be filled before SelectedItem is set below. The layer's own symbol
            // object is item 0, so the reference match selects it.
            FillSymbolCombo(tsl.Points.Symbol);
            cbShowPoints.Checked = tsl.Points.DrawPoints;
            nudPointSize.Value = tsl.Points.PointSize;
            colorEditPointFill.Color = tsl.Points.PointFill;
            colorEditPointOutline.Color = tsl.Points.PointOutline;
            comboBoxPointShape.SelectedItem = tsl.Points.Symbol;
        }
        #endregion

        private void colorEditLine_ColorChanged(object sender, EventArgs e)
        {
            if (tsl.lineColor != colorEditLine.Color)
            {
                tsl.lineColor = colorEditLine.Color;
            }
        }

        private void nudLineWidth_ValueChanged(object sender, EventArgs e)
        {
            // The width is compared as a decimal. The int cast truncates, so a value of 2.7 would
            // be stored as 2.
            if ((decimal)tsl.PenWidth != nudLineWidth.Value)
            {
                tsl.PenWidth = (int)nudLineWidth.Value;
            }
        }

        private void comboBoxStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No selection gives null, and nothing is written in that case.
            if (comboBoxStyles.SelectedItem != null)
            {
                tsl.dashStyle = (DashStyle)comboBoxStyles.SelectedItem;
            }
        }

        private void cbAntiAlias_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecked always maps to None. A layer using some other smoothing mode shows as
            // unchecked, and toggling the box then leaves it at AntiAlias or None.
            SmoothingMode newMode = SmoothingMode.None;
            if (cbAntiAlias.Checked)
            {
                newMode = SmoothingMode.AntiAlias;
            }

            if (tsl.smoothingMode != newMode)
            {
                tsl.smoothingMode = newMode;
            }
        }

        private void comboBoxStyles_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when the box has no item to draw. Nothing is painted then, not even the
            // background.
            if (e.Index != -1 && tsl != null)
            {
                using (Pen p = new Pen(SystemColors.ControlText))
                {
                p.DashStyle = (DashStyle)comboBoxStyles.Items[e.Index];
                p.Width = 2;
                Int32 midY;
                // This is the vertical centre of the item. With Y = 20 and Height = 15, integer
                // division gives midY = 27. The line is inset 5 pixels from each side.
                midY = e.Bounds.Y + e.Bounds.Height / 2;

                e.DrawBackground();
                e.Graphics.DrawLine(p, new Point(e.Bounds.X + 5, midY), new Point(e.Bounds.Right - 5, midY));
                }
            }
        }

        /// <summary>
        /// Show or hide the points
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowPoints.Checked != tsl.Points.DrawPoints)
            {
                tsl.Points.DrawPoints = cbShowPoints.Checked;
            }
        }

        private void nudPointSize_ValueChanged(object sender, EventArgs e)
        {
            if (nudPointSize.Value != tsl.Points.PointSize)
            {
                tsl.Points.PointSize = (int)nudPointSize.Value;
            }
        }

        private void colorEditPointOutline_ColorChanged(object sender, EventArgs e)
        {
            if (tsl.Points.PointOutline != colorEditPointOutline.Color)
            {
                tsl.Points.PointOutline = colorEditPointOutline.Color;
            }
        }

        private void colorEditPointFill_ColorChanged(object sender, EventArgs e)
        {
            if (tsl.Points.PointFill != colorEditPointFill.Color)
            {
                tsl.Points.PointFill = colorEditPointFill.Color;
            }
        }

        private void comboBoxPointShape_SelectedIndexChanged(object sender, EventArgs e)
        {
            SymbolGraphic sg = comboBoxPointShape.SelectedItem as SymbolGraphic;
            // The comparison is by reference. Picking the instance the layer already uses writes
            // nothing, while a new instance of the same type is still assigned.
            if (sg != null && !object.ReferenceEquals(tsl.Points.Symbol, sg))
            {
                tsl.Points.Symbol = sg;
            }
        }

        private void comboBoxPointShape_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1 || tsl == null)
                return;
            // The preview uses the layer's current fill colour, so it follows fill changes on the
            // next redraw.
            SymbolControl.DrawSymbolGraphicListItem(
                e.Graphics,
                comboBoxPointShape.Items[e.Index] as SymbolGraphic,
                e.Bounds,
                tsl.Points.PointFill,
                e.Font);
        }

        protected void FillSymbolCombo(SymbolGraphic existing)
        {
            // Each type Finder reports, except the type of the existing symbol, gets one new
            // instance from its parameterless constructor. Each shape therefore appears once, and
            // the existing symbol keeps its own settings.
            Finder f = new Finder(typeof(SymbolGraphic));
            Type[] sgs = f.types();
            comboBoxPointShape.Items.Clear();
            comboBoxPointShape.Items.Add(existing);
            foreach (Type t in sgs)
            {
                if (!existing.GetType().Equals(t))
                {
                    System.Reflection.ConstructorInfo cInfo = t.GetConstructor(new Type[0]);
                    SymbolGraphic sg = cInfo.Invoke(new object[0]) as SymbolGraphic;
                    comboBoxPointShape.Items.Add(sg);
                }
            }
        }
    }
}
