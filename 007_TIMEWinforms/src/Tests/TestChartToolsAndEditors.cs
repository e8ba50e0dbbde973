/*
 * NUnit tests that build chart views, tools, editor pages and data operations, then check what
 * user actions do to them. Many reach private fields and event handlers by reflection, so they can
 * click, select or type the way a user would without real input. The checks are made on the
 * ViewControl's canvas, menus and data, or on the edited objects. Temporary files and the registry
 * key a test creates are removed in finally blocks, so a failed test leaves none behind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Visualisation;
using TIME.Visualisation.Decorators;
using TIME.Visualisation.Layers;
using TIME.Winforms.DataCalculator;
using TIME.Winforms.ViewEditing;

namespace TIME.Winforms.Tests
{
    [TestFixture]
    public class TestChartToolsAndEditors
    {
        /// <summary>
        /// Lets a test call the tool's dragDrop handler directly with a hand-made DragEventArgs,
        /// without any mouse drag.
        /// </summary>
        private class DropTool : ViewControlDropTool
        {
            public void Drop(DragEventArgs e) { dragDrop(this, e); }
        }

        /// <summary>
        /// Builds a 2×2 raster with a and b in the first row and c and d in the second. In the
        /// tests, RasterCell(1, 1) reads d and RasterCell(1, 0) reads c.
        /// </summary>
        private static Raster raster(double a, double b, double c, double d)
        {
            return new Raster(new double[,] { { a, b }, { c, d } });
        }

        [Test]
        public void DroppedFileBecomesALayer()
        {
            // The name is made unique for each run. The .flt extension is what DragDropManager
            // passes to IOFinder to choose the raster format that reads the file.
            string file = Path.Combine(Path.GetTempPath(), "drop" + Guid.NewGuid().ToString("N") + ".flt");
            ESRIBinaryRasterIO io = new ESRIBinaryRasterIO();
            io.use(raster(1, 2, 3, 4));
            io.save(file);
            try
            {
                ViewControl vc = new ViewControl();
                DropTool tool = new DropTool();
                vc.addTool(tool);
                DataObject data = new DataObject(DataFormats.FileDrop, new string[] { file });
                DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                // This loads the file to answer the question. DragDropManager caches the result by
                // file name and write time, so the drop below reuses that load.
                Assert.IsTrue(DragDropManager.instance.containsType(e, typeof(Raster)));
                tool.Drop(e);
                Assert.AreEqual(1, vc.Canvas.count);
                Assert.IsInstanceOf(typeof(RasterLayer), vc.Canvas.item(0));
                // The value 4 at cell (1, 1) is d from raster(1, 2, 3, 4), which shows the cells
                // were read back from the file and not just that a layer was made.
                Assert.AreEqual(4.0, ((Raster)vc.Data[0]).getCell(new RasterCell(1, 1)));
            }
            finally
            {
                File.Delete(file);
                // File.Delete does not throw for a missing file, so the header beside the raster
                // is removed whether or not save wrote one.
                File.Delete(Path.ChangeExtension(file, ".hdr"));
            }
        }

        [Test]
        public void AxisToolSwitchesTheAxisStyle()
        {
            ViewControl vc = new ViewControl();
            ViewControlAxisTool tool = new ViewControlAxisTool();
            vc.addTool(tool);
            // Off and then on again, so the asserted style comes from setting enabled to true
            // while the tool sits on vc.
            tool.enabled = false;
            tool.enabled = true;
            Assert.AreSame(tool.EnabledStyle, vc.Canvas.YAxisStyle);
            tool.enabled = false;
            Assert.AreSame(tool.DisabledStyle, vc.Canvas.YAxisStyle);
        }

        [Test]
        public void AxisToolTakenOffItsViewCanBeSwitchedOff()
        {
            ViewControl vc = new ViewControl();
            ViewControlAxisTool tool = new ViewControlAxisTool();
            vc.addTool(tool);
            // The tool is switched off while it is on no view. Once it is added back, enabling it
            // must still set the canvas's axis style.
            vc.removeTool(tool);
            tool.enabled = false;
            vc.addTool(tool);
            tool.enabled = true;
            Assert.AreSame(tool.EnabledStyle, vc.Canvas.YAxisStyle);
        }

        [Test]
        public void PropertiesFormHasATabPerDecoratorAndLayer()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(raster(1, 2, 3, 4)));
            GraphPropertiesForm form = new GraphPropertiesForm();
            form.target = vc;
            TabControl pages = (TabControl)typeof(GraphPropertiesForm).GetField("propertyPages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            int decorators = 0;
            // Counts how many ViewDecorator wrappers sit around the inner view by following each
            // decorator's View.
            for (TIME.Visualisation.View v = vc.View; v is ViewDecorator; v = ((ViewDecorator)v).View)
                decorators++;
            // One tab is expected for each decorator plus one for the single raster layer, and
            // that layer's tab comes last as a PropertyPage.
            Assert.AreEqual(decorators + 1, pages.TabPages.Count);
            Assert.IsInstanceOf(typeof(PropertyPage), pages.TabPages[pages.TabPages.Count - 1]);
        }

        [Test]
        public void ViewControlEditorPagesChangeTheView()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(raster(1, 2, 3, 4)));
            ViewControlEditor editor = new ViewControlEditor(vc);
            ListBox pages = (ListBox)typeof(ViewControlEditor).GetField("listBoxPages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            List<string> titles = new List<string>();
            foreach (IVCEditor page in pages.Items)
                titles.Add(page.Title);
            CollectionAssert.IsSubsetOf(new string[] { "Axis", "Backgrounds", "Labels", "Legend" }, titles);
            // Selecting the Legend page in the list is what the editor reacts to, just as a user's
            // click would be.
            pages.SelectedIndex = titles.IndexOf("Legend");
            PositionControl position = (PositionControl)typeof(VCEditLegend).GetField("positionControl1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pages.SelectedItem);
            position.Position = Position.Right;
            // Setting the position on the page's own control must move the legend that is actually
            // on vc.
            Assert.AreEqual(Position.Right, VCEditorHelper.FindLegend(vc).Position);
        }

        /// <summary>
        /// Puts a "Recent" item in a menu strip on form f and attaches a RecentHistoryStrip to it
        /// with the prefix "file".
        /// </summary>
        private static RecentHistoryStrip historyOn(Form f)
        {
            ToolStripMenuItem parent = new ToolStripMenuItem("Recent");
            MenuStrip menu = new MenuStrip();
            menu.Items.Add(parent);
            f.Controls.Add(menu);
            RecentHistoryStrip history = new RecentHistoryStrip();
            history.Prefix = "file";
            history.Form = f;
            history.ParentMenu = parent;
            return history;
        }

        [Test]
        public void RecentHistoryKeepsItsListInTheUserStore()
        {
            // The test expects the strip to store its list under this key. Both forms are plain
            // Form instances, so they share it. The key is cleared before and after the test, so a
            // list left by an earlier run cannot affect the result.
            string key = @"Software\" + Application.ProductName + @"\UserApplication\" + typeof(Form).FullName;
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            try
            {
                Form first = new Form();
                RecentHistoryStrip history = historyOn(first);
                first.Show();
                history.RecentlyUsed("a.txt");
                history.RecentlyUsed("b.txt");
                // Using a.txt again is expected to move it to the front without making a second
                // entry, so the list becomes a.txt, b.txt.
                history.RecentlyUsed("a.txt");
                first.Close();

                Form second = new Form();
                RecentHistoryStrip again = historyOn(second);
                second.Show();
                // The second form's strip must read the list written when the first form closed.
                CollectionAssert.AreEqual(new string[] { "a.txt", "b.txt" }, again.History);
                second.Close();
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(key, false);
            }
        }

        [Test]
        public void RecentHistoryListsInlineInAContextMenu()
        {
            MenuItem recent = new MenuItem("Recent");
            ContextMenu menu = new ContextMenu(new MenuItem[] { recent, new MenuItem("Exit") });
            RecentHistory history = new RecentHistory();
            history.ParentMenu = recent;
            history.RecentlyUsed("a.txt");
            // With no style set, the history entry lands between Recent and Exit, so the menu has
            // 3 items and the entry is numbered from "1. ".
            Assert.AreEqual(3, menu.MenuItems.Count);
            Assert.AreEqual("1. a.txt", menu.MenuItems[1].Text);
        }

        [Test]
        public void FullScreenViewClosesCleanly()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(raster(1, 2, 3, 4)));
            FullScreenViewControl full = new FullScreenViewControl(vc);
            full.Show();
            // Lets the queued window messages run so the form is fully shown before it is closed.
            Application.DoEvents();
            full.Close();
            // Closing a form opened with Show disposes it.
            Assert.IsTrue(full.IsDisposed);
        }

        [Test]
        public void ClosingFullScreenKeepsTheOriginalChart()
        {
            ViewControl vc = new ViewControl { EnableFullScreenOption = true };
            vc.AddLayer(new TimeSeriesLayer(new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[12]), Color.Blue));
            vc.AddLayer(new TimeSeriesLayer(new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[12]), Color.Red));
            Form form = new Form();
            form.Controls.Add(vc);
            form.Show();
            ((MenuItem)typeof(ViewControl).GetField("_fullScreenMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vc)).PerformClick();
            // The full-screen form is the most recently opened one, so it is taken from the end of
            // Application.OpenForms.
            Form full = Application.OpenForms[Application.OpenForms.Count - 1];
            Assert.IsInstanceOf(typeof(FullScreenViewControl), full);
            full.Close();
            // Both series layers must still be on the original chart after the full-screen copy
            // closes.
            Assert.AreEqual(2, vc.Canvas.Layers.Count);
            form.Close();
        }

        [Test]
        public void ShowSaveTwiceGivesOneSaveItem()
        {
            ViewControl vc = new ViewControl();
            vc.ShowSave = true;
            vc.ShowSave = true;
            // Turning ShowSave on a second time must not add a second Save entry.
            Assert.AreEqual(1, menuTexts(vc).FindAll(delegate(string t) { return t == "Save"; }).Count);
            vc.addTool(new ViewControlAxisTool());  // builds the menu afresh
            List<string> items = menuTexts(vc);
            Assert.AreEqual(1, items.FindAll(delegate(string t) { return t == "Save"; }).Count);
            // A rebuilt menu must also keep its standard Copy Graph and Properties entries.
            CollectionAssert.Contains(items, "Copy Graph");
            CollectionAssert.Contains(items, "Properties");
        }

        private static List<string> menuTexts(ViewControl vc)
        {
            List<string> items = new List<string>();
            foreach (MenuItem m in vc.ContextMenu.MenuItems)
                items.Add(m.Text);
            return items;
        }

        [Test]
        public void PositionControlPicksTheClickedEdge()
        {
            PositionControl pc = new PositionControl();
            // At 64×64 pixels, the click at (2, 32) below sits at the middle of the left edge.
            pc.Size = new Size(64, 64);
            int changes = 0;
            pc.PositionChanged += delegate { changes++; };
            typeof(PositionControl).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pc, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 32, 0) });
            Assert.AreEqual(Position.Left, pc.Position);
            // Exactly one PositionChanged is expected for the single click.
            Assert.AreEqual(1, changes);
        }

        [Test]
        public void RasterMultiplierOperationMultipliesCellByCell()
        {
            Raster a = raster(1, 2, 3, 4);
            // Cell (1, 0) of b holds the raster null value. The checks expect 1×2 = 2 at (0, 0),
            // 4×10 = 40 at (1, 1), and null wherever either input is null.
            Raster b = raster(2, 2, rasterNullValue, 10);
            Raster product = (Raster)new MulitResolutionRasterMulitplierMultipleDataOperation().calculate(a, b);
            Assert.AreEqual(2.0, product.getCell(new RasterCell(0, 0)));
            Assert.AreEqual(40.0, product.getCell(new RasterCell(1, 1)));
            Assert.AreEqual(product.NullValue, product.getCell(new RasterCell(1, 0)));
        }

        [Test]
        public void MergeFillsTheLeftNullsFromTheRight()
        {
            // Cells (0, 1) and (1, 1) are -1, which becomes a's null value on the next line.
            // Merging must fill (0, 1) with the right raster's 6 and keep a's 3 at (1, 0).
            Raster a = raster(1, -1, 3, -1);
            a.NullValue = -1;
            Raster merged = (Raster)new MergeDataOperation().calculate(a, raster(5, 6, 7, 8));
            Assert.AreEqual(6.0, merged.getCell(new RasterCell(0, 1)));
            Assert.AreEqual(3.0, merged.getCell(new RasterCell(1, 0)));
        }

        [Test]
        public void GradientEditorKeepsItsPreviewAtTheEditorsSize()
        {
            GradientEditor editor = new GradientEditor();
            editor.Size = new Size(150, 66);
            Panel preview = (Panel)typeof(GradientEditor).GetField("preview", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            // With the editor 66 pixels high, the preview is expected to be 36, which is 30 pixels
            // less.
            Assert.AreEqual(36, preview.Height);
        }

        [Test]
        public void RemovingALabelListsTheRestByName()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(raster(1, 2, 3, 4)));
            VCEditLabels page = new VCEditLabels();
            page.ViewControl = vc;
            BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
            // Clicks Add and then Remove on the page through its private handlers, as a user
            // would.
            typeof(VCEditLabels).GetMethod("btnAdd_Click", f).Invoke(page, new object[] { null, EventArgs.Empty });
            typeof(VCEditLabels).GetMethod("btnRemove_Click", f).Invoke(page, new object[] { null, EventArgs.Empty });
            ListBox list = (ListBox)typeof(VCEditLabels).GetField("listBoxLabels", f).GetValue(page);
            Assert.AreEqual(4, list.Items.Count);
            // After the removal, the remaining 4 labels stay listed, and the selection shows the
            // one named Title.
            Assert.AreEqual("Title", list.GetItemText(list.SelectedItem));
        }

        /// <summary>
        /// Gives NumberPropertyControl a plain int property to read and write by reflection.
        /// </summary>
        private class IntHolder
        {
            public int Value { get; set; }
        }

        [Test]
        public void NumberPropertyControlTakesATypedNegativeNumber()
        {
            IntHolder holder = new IntHolder();
            holder.Value = 3;
            NumberPropertyControl control = new NumberPropertyControl(typeof(IntHolder).GetProperty("Value"), holder);
            TextBox box = (TextBox)typeof(NumberPropertyControl).GetField("textBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            // Empty text must not count as a change.
            box.Text = "";
            Assert.IsFalse(control.changed);
            // The text is built up as it is typed: a lone "-" first, then "5". The property is
            // written only when applyChange runs.
            box.Text = "-";
            box.Text += "5";
            Assert.IsTrue(control.changed);
            control.applyChange();
            Assert.AreEqual(-5, holder.Value);
        }

        [Test]
        public void ALabelAddedAfterARemovalGetsItsOwnName()
        {
            ViewControl vc = new ViewControl();
            vc.AddLayer(new RasterLayer(raster(1, 2, 3, 4)));
            VCEditLabels page = new VCEditLabels();
            page.ViewControl = vc;
            BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
            MethodInfo add = typeof(VCEditLabels).GetMethod("btnAdd_Click", f);
            add.Invoke(page, new object[] { null, EventArgs.Empty });
            add.Invoke(page, new object[] { null, EventArgs.Empty });
            ListBox list = (ListBox)typeof(VCEditLabels).GetField("listBoxLabels", f).GetValue(page);
            // Index 4 is the first of the two added labels, so removing it leaves the other added
            // label at index 4.
            list.SelectedIndex = 4;
            typeof(VCEditLabels).GetMethod("btnRemove_Click", f).Invoke(page, new object[] { null, EventArgs.Empty });
            add.Invoke(page, new object[] { null, EventArgs.Empty });
            Assert.AreEqual(6, list.Items.Count);
            // The label added next, at index 5, must not repeat the name of the label still at
            // index 4.
            Assert.AreNotEqual(list.GetItemText(list.Items[4]), list.GetItemText(list.Items[5]));
        }

        /// <summary>
        /// An Observer that counts its update calls, to show that the layer notified its
        /// subscribers.
        /// </summary>
        private class Counter : TIME.Core.Observer
        {
            public int count;
            public void update(TIME.Core.Subject s) { count++; }
        }

        [Test]
        public void ShowPointsInTheLayerEditorRedrawsWithPoints()
        {
            TimeSeriesLayer layer = new TimeSeriesLayer(new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9, 3 }), Color.Red);
            ViewControl vc = new ViewControl();
            vc.Size = new Size(200, 150);
            vc.AddLayer(layer);
            ViewEditing.LayerEditors.TimeSeriesLayerEditor editor = new ViewEditing.LayerEditors.TimeSeriesLayerEditor();
            editor.setLayer(layer);
            // Lime is used only as the point fill, so any lime pixel in the drawn image must come
            // from a drawn point.
            layer.Points.PointFill = Color.Lime;
            Counter counter = new Counter();
            // The check box below is ticked through its private field, and the layer must notify
            // the counter at least once.
            layer.subscribe(counter);
            ((CheckBox)typeof(ViewEditing.LayerEditors.TimeSeriesLayerEditor).GetField("cbShowPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor)).Checked = true;
            Assert.Greater(counter.count, 0);
            Bitmap image = new Bitmap(200, 150);
            vc.drawToImage(image);
            int lime = 0;
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (image.GetPixel(x, y).ToArgb() == Color.Lime.ToArgb())
                        lime++;
            Assert.Greater(lime, 0);
        }

        /// <summary>
        /// The null value of a freshly made raster, used to put a null cell into a test raster.
        /// </summary>
        private static double rasterNullValue { get { return new Raster(1, 1).NullValue; } }

        [Test]
        public void ColorSchemeDialogSaveWritesTheSchemeToItsFile()
        {
            // GetTempFileName creates an empty file, which the saved scheme then overwrites and
            // which is deleted after loading.
            string file = Path.GetTempFileName();
            BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
            Designers.ColorSchemeDialog dlg = new Designers.ColorSchemeDialog();
            dlg.colorScheme = new TIME.Visualisation.Colors.ContinuousColorScheme(Color.Red, 0, Color.Blue, 10);
            ((SaveFileDialog)typeof(Designers.ColorSchemeDialog).GetField("saveFileDialog", f).GetValue(dlg)).FileName = file;
            // The private save dialog's FileName is set on the line before, so the Save button
            // handler writes the scheme to file.
            typeof(Designers.ColorSchemeDialog).GetMethod("saveBtn_Click", f).Invoke(dlg, new object[] { null, EventArgs.Empty });
            TIME.Visualisation.Colors.ColorScheme loaded = TIME.Visualisation.Colors.ColorScheme.load(file);
            File.Delete(file);
            // Read back from the file, the scheme must map 10 in the range 0 to 10 to blue, its
            // upper colour.
            Assert.AreEqual(Color.Blue.ToArgb(), loaded.colorFor(10, 0, 10).ToArgb());
        }
    }
}
