/*
 * Checks the viewer controls by calling their private handlers and reading their private fields
 * through reflection. The tests cover dropping a named time series onto a viewer and the easting
 * shown in the status bar under the mouse. They also cover a right-click on a legend that has no
 * view control, and a layers control that must raise no visibility change when the canvas
 * notifies. The last two check that the raster mapper leaves a cleared mapping as no data, and
 * that the formats offered for rasters include one.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;
using TIME.Visualisation.Layers;

namespace TIME.Winforms.Tests
{
    [TestFixture]
    public class TestViewers
    {
        private static TimeSeries series(params double[] values)
        {
            // Values are laid out one per daily step from a fixed start, so only their count and
            // order matter to the tests.
            return new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, values);
        }

        private static void raise(Control c, string method, EventArgs e)
        {
            // Protected On handlers are called directly, so events fire without real input.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        [Test]
        public void testTimeSeriesViewerShowsADroppedSeries()
        {
            TimeSeriesViewerCtrl viewer = new TimeSeriesViewerCtrl(series(1, 2, 3));
            TimeSeries flow = series(10, 15, 9);
            flow.name = "flow";
            // The drop carries an array of Data holding the one series; the viewer is expected to
            // take it as its series and show its name as the title.
            raise(viewer.ViewControl, "OnDragDrop", new DragEventArgs(new DataObject(new Data[] { flow }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.AreSame(flow, viewer.timeSeries);
            Assert.AreEqual("flow", viewer.title.Text);
        }

        [Test]
        public void testBasicViewingControlStatusBarShowsThePositionUnderTheMouse()
        {
            BasicViewingControl bvc = new BasicViewingControl();
            bvc.addData(new Raster(new double[,] { { 1, 2 }, { 3, 4 } }));
            Form form = new Form();
            bvc.Dock = DockStyle.Fill;
            form.Controls.Add(bvc);
            form.Show();
            try
            {
                AbstractViewerCtrl viewer = (AbstractViewerCtrl)typeof(BasicViewingControl).GetField("abstractViewerCtrl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bvc);
                // A paint is forced first, so the mouse move lands on a drawn view.
                viewer.ViewControl.Refresh();
                // A move to the centre of the view should put an easting, prefixed with E:, into
                // the sbpE panel.
                raise(viewer.ViewControl, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, viewer.ViewControl.Width / 2, viewer.ViewControl.Height / 2, 0));
                StatusBarPanel east = (StatusBarPanel)typeof(BasicViewingControl).GetField("sbpE", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bvc);
                StringAssert.StartsWith("E: ", east.Text);
            }
            finally
            {
                form.Close();
            }
        }

        [Test]
        public void testLayerLegendRightClickWithoutViewControlDoesNothing()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(new Raster(new double[,] { { 1, 2 }, { 3, 4 } })));
            LayerLegendControl05 legend = new LayerLegendControl05();
            legend.Canvas = vc.Canvas;
            // The legend has a Canvas but no view control; the right-click must return without
            // throwing, and that is all the test checks.
            typeof(LayerLegendControl05).GetMethod("legendView_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(legend, new object[] { legend, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
        }

        [Test]
        public void testLayersControlRebuildRaisesNoVisibilityChange()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(new Raster(new double[,] { { 1, 2 }, { 3, 4 } })));
            vc.AddLayer(new RasterLayer(new Raster(new double[,] { { 5, 6 }, { 7, 8 } })));
            LayersControl layers = new LayersControl();
            layers.ViewControl = vc;
            int changes = 0;
            layers.LayerVisibilityChanged += delegate { changes++; };
            // Any LayerVisibilityChanged raised while the control responds to notify fails the
            // test.
            vc.Canvas.notify();
            Assert.AreEqual(0, changes);
        }

        [Test]
        public void testRasterMapperLeavesAnUnmappedValueAsNoData()
        {
            RasterMapper mapper = new RasterMapper();
            BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
            // The mapper is prepared by hand: originalRaster is set, then loadData and
            // fillDataGrid fill its table, in that order.
            typeof(RasterMapper).GetField("originalRaster", any).SetValue(mapper, new Raster(new double[,] { { 1, 2 }, { 2, 1 } }));
            typeof(RasterMapper).GetMethod("loadData", any).Invoke(mapper, null);
            typeof(RasterMapper).GetMethod("fillDataGrid", any).Invoke(mapper, null);
            System.Data.DataTable table = (System.Data.DataTable)typeof(RasterMapper).GetField("dataTable", any).GetValue(mapper);
            MethodInfo create = typeof(RasterMapper).GetMethod("CreateBtn_Click", any);
            // One value is first mapped to 5.0 and created, so a mapping is on record before it is
            // cleared.
            table.Rows[1][1] = 5.0;
            create.Invoke(mapper, new object[] { mapper, EventArgs.Empty });
            // The user clears the New cell of value 2 and presses Create again.
            table.Rows[1][1] = DBNull.Value;
            create.Invoke(mapper, new object[] { mapper, EventArgs.Empty });
            Raster made = (Raster)typeof(RasterMapper).GetField("newRaster", any).GetValue(mapper);
            // The cell of value 1 carries through as 1.0, while both cells of value 2, at (0, 1)
            // and (1, 0), become the raster's null value.
            Assert.AreEqual(1.0, made[0, 0]);
            Assert.AreEqual(made.NullValue, made[0, 1]);
            Assert.AreEqual(made.NullValue, made[1, 0]);
        }

        [Test]
        public void testRasterFormatsAreOfferedForRasters()
        {
            // RasterMapper's Open and Save offer the formats that work with Raster.
            DataFileIO[] formats = new IOFinder().filtersFor(typeof(Raster));
            // At least one format offered for Raster must have .asc as its filter.
            Assert.Contains(".asc", Array.ConvertAll(formats, io => io.filter()));
        }
    }
}
