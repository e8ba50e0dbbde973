/*
 * Drives MainForm end to end through NUnit. Each test writes a three-profile CSV to a fresh temp
 * folder, shows the form, and imports the file by filling tbFilename and clicking btnImport. The
 * tests then reach private controls and handlers by reflection. Selecting a list entry charts that
 * profile, and the tests check the fitted curve against Profile.GetPycqgen, along with the canvas
 * extents, the zoom and pan tools, the layer legend and the rendered bitmap. Get and Call only
 * work after SetUp has created the form; TearDown closes the form and removes the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using ProfileSplineLib;
using TIME.Core;
using TIME.DataTypes;
using TIME.Visualisation;
using TIME.Visualisation.Layers;
using TIME.Winforms;

namespace GUITool.Tests
{
    [TestFixture]
    public class MainFormTests
    {
        /// <summary>
        /// A unique folder per test, so files left by one run cannot feed another; TearDown deletes
        /// it together with its contents.
        /// </summary>
        private string dir;
        private MainForm form;

        [SetUp]
        public void SetUp()
        {
            dir = Path.Combine(Path.GetTempPath(), "guitool" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Three profiles, P1 to P3, in file order. P2 starts at 5 cm rather than 0, and the ID
            // changes between rows, which is what makes the import split them into three profiles.
            File.WriteAllLines(Path.Combine(dir, "profiles.csv"), new[] {
                "Id,UpperDepth,LowerDepth,Value",
                "P1,0,10,1.2", "P1,10,30,1.8", "P1,30,60,2.6", "P1,60,100,2.1",
                "P2,5,20,10", "P2,20,50,14", "P2,50,90,9",
                "P3,0,15,30", "P3,15,40,25", "P3,40,80,18" });
            form = new MainForm();
            form.Show();
            // Lets the form process its pending load and paint messages before a test touches its
            // controls.
            Application.DoEvents();
        }

        [TearDown]
        public void TearDown()
        {
            form.Close();
            form.Dispose();
            Directory.Delete(dir, true);
            // MainForm closes TestVCEditor.txt as soon as it has opened it; the collection only
            // finalizes what the closed form leaves behind before the next MainForm is made.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Reads a private instance field of MainForm by name and casts it. With a wrong name,
        /// GetField returns null and the GetValue call throws.
        /// </summary>
        private T Get<T>(string field)
        {
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Invokes a private instance method on any object, looked up on the object's runtime type.
        /// The args must match the method's parameters or Invoke fails.
        /// </summary>
        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Runs the import the way a user would and returns the list that the imported profiles
        /// land in.
        /// </summary>
        private ListBox Import()
        {
            Get<TextBox>("tbFilename").Text = Path.Combine(dir, "profiles.csv");
            Get<Button>("btnImport").PerformClick();
            return Get<ListBox>("listBoxInput");
        }

        private Canvas Canvas
        {
            get { return Get<ViewControl>("viewControl1").Canvas; }
        }

        private double[] Curve()
        {
            // Layer 2 is the 'Pycgen (cms)' layer. Its x axis holds the fitted values, which are
            // compared one for one with the array GetPycqgen returns.
            return ((GraphLayer)Canvas.Layers[2]).xAxis.ToArray();
        }

        [Test]
        public void ImportFitsAndChartsEachProfileInTheSameThreeLayers()
        {
            ListBox list = Import();
            CollectionAssert.AreEqual(new[] { "P1", "P2", "P3" }, list.Items.Cast<Profile>().Select(p => p.ID).ToArray());

            // Selecting P2 charts it. The fit uses the lambda and s2 currently shown in cbLambda
            // and nudS2, so the test reads them back to recompute the expected curve.
            list.SelectedIndex = 1;
            Layer[] layers = Canvas.Layers.ToArray();
            CollectionAssert.AreEqual(new[] { "Original", "Std Depths", "Pycgen (cms)" }, layers.Select(l => l.Name).ToArray());
            Profile p2 = (Profile)list.Items[1];
            double lambda = double.Parse((string)Get<ComboBox>("cbLambda").SelectedItem);
            double s2 = (double)Get<NumericUpDown>("nudS2").Value;
            CollectionAssert.AreEqual(p2.GetPycqgen(lambda, s2), Curve());

            // default extents: West 0, North 0, South 200 and East twice the layers' east
            Assert.AreEqual(0, Canvas.West);
            Assert.AreEqual(0, Canvas.North);
            Assert.AreEqual(200, Canvas.South);
            Assert.AreEqual(2 * layers.Max(l => l.East), Canvas.East, 1e-9);

            list.SelectedIndex = 2;
            CollectionAssert.AreEqual(layers, Canvas.Layers.ToArray(), "the same three layers are updated");
            CollectionAssert.AreEqual(((Profile)list.Items[2]).GetPycqgen(lambda, s2), Curve());

            // Picking another lambda must refit the selected profile without reselecting it.
            Get<ComboBox>("cbLambda").SelectedIndex = 0;
            lambda = double.Parse((string)Get<ComboBox>("cbLambda").SelectedItem);
            CollectionAssert.AreEqual(((Profile)list.Items[2]).GetPycqgen(lambda, s2), Curve(), "a new lambda refits");
        }

        [Test]
        public void ZoomUndoAndResetChangeTheExtent()
        {
            Import().SelectedIndex = 0;
            double east = Canvas.East, south = Canvas.South;
            ViewControlZoomTool zoom = Get<ViewControlZoomTool>("viewControlZoomTool1");

            // Zooming by a factor of 0.5 around the centre narrows the visible width and records a
            // step that Undo restores.
            zoom.ZoomPoint(new Coordinate(east / 2, south / 2), 0.5);
            Assert.Less(Canvas.East - Canvas.West, east, "zoomed in");
            Assert.IsTrue(zoom.CanUndo);
            zoom.Undo();
            Assert.AreEqual(east, Canvas.East, 1e-9);
            Assert.AreEqual(south, Canvas.South, 1e-9);

            // Any other extent would do here; the pan tool's double-click handler is then invoked
            // directly, with the form as sender.
            Canvas.ZoomToFit(1, 10, 2, 20);
            Call(Get<ViewControlPanTool>("viewControlPanTool1"), "doubleClick", form, EventArgs.Empty);
            Assert.AreEqual(east, Canvas.East, 1e-9, "a double click resets the extent");
        }

        [Test]
        public void LayerManagerHidesMovesAndRemovesLayers()
        {
            Import().SelectedIndex = 0;
            LayerLegendControl05 manager = Get<LayerLegendControl05>("layerLegendControl051");
            TreeView tree = (TreeView)typeof(LayerLegendControl05).GetField("legendView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            Layer[] layers = Canvas.Layers.ToArray();
            Assert.AreEqual(3, tree.Nodes.Count);

            // A point 10 pixels left of the node's text bounds falls on the node's check image.
            TreeNode first = tree.Nodes.Cast<TreeNode>().First(n => n.Tag == layers[0]);
            Call(manager, "legendView_MouseDown", tree, new MouseEventArgs(MouseButtons.Left, 1, first.Bounds.Left - 10, first.Bounds.Top + 2, 0));
            Assert.IsFalse(layers[0].visible, "the check image hides the layer");

            // Moves layer 0 from its node index to the next index; the legend must reorder
            // Canvas.Layers to match.
            Call(manager, "moveLayer", layers[0], null, first.Index, null, first.Index + 1);
            Assert.AreNotEqual(0, Canvas.Layers.IndexOf(layers[0]), "moved in Canvas.Layers");

            // Delete acts on the selected node, so the third layer's node is selected first.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Tag == layers[2]);
            Call(manager, "deleteBtn_Click", manager, EventArgs.Empty);
            CollectionAssert.DoesNotContain(Canvas.Layers, layers[2]);
            Assert.AreEqual(2, tree.Nodes.Count);
        }

        [Test]
        public void BarOutlinesStayThinSoTheBarsShow()
        {
            Import().SelectedIndex = 0;
            ViewControl vc = Get<ViewControl>("viewControl1");
            using (Bitmap img = new Bitmap(vc.Width, vc.Height))
            {
                vc.drawToImage(img, Color.White);
                // Counts near-black pixels, meaning those whose channel sum is under 150. For a
                // 400 by 300 control, that is 120000 pixels, so fewer than 2400 may be dark.
                int black = 0;
                for (int x = 0; x < img.Width; x++)
                    for (int y = 0; y < img.Height; y++)
                    {
                        Color c = img.GetPixel(x, y);
                        if (c.R + c.G + c.B < 150) black++;
                    }
                Assert.Less(black, img.Width * img.Height / 50, "outlines one or two pixels wide");
            }
        }
            [Test]
        public void ZoomBoxKeepsTheDepthGrowingDownward()
        {
            Import().SelectedIndex = 0;
            ViewControl vc = Get<ViewControl>("viewControl1");
            ViewControlZoomTool zoom = Get<ViewControlZoomTool>("viewControlZoomTool1");
            zoom.enabled = true;
            // These are the screen pixels for world points (0.5, 10) and (1.5, 60), so the box
            // spans depths 10 to 60 on the vertical axis.
            Point from = vc.screenPixel(new Coordinate(0.5, 10)), to = vc.screenPixel(new Coordinate(1.5, 60));
            Call(vc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            // Each pass sets the named mode flag and the 'active' flag, then releases the mouse.
            // 'active' is looked up on ViewControlPanTool, the type that declares it. After the
            // zoom-in pass, a new box from 20 to 30 is started for the zoom-out pass.
            foreach (string flag in new[] { "ZoomingIn", "ZoomingOut" })
            {
                typeof(ViewControlZoomTool).GetField(flag, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(zoom, true);
                typeof(ViewControlPanTool).GetField("active", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(zoom, true);
                Call(vc, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
                if (flag == "ZoomingIn")
                {
                    Assert.AreEqual(10, Canvas.ViewNorth, 0.5, "the box's top stays at the top");
                    Assert.AreEqual(60, Canvas.ViewSouth, 0.5);
                    from = vc.screenPixel(new Coordinate(0.5, 20));
                    to = vc.screenPixel(new Coordinate(1.5, 30));
                    Call(vc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                }
            }
            // zooming out shrinks the view (10 to 60) into the box (20 to 30): five times as deep
            Assert.AreEqual(-40, Canvas.ViewNorth, 5);
            // Box 20 to 30 sits (20 - 10) / 50 = 0.2 of the way down the old view, and the new
            // view is 50 * 5 = 250 deep. Depth 10 keeps that 0.2 position, so north = 10 - 0.2 *
            // 250 = -40 and south = -40 + 250 = 210.
            Assert.AreEqual(210, Canvas.ViewSouth, 5);
            // Invoked on the zoom tool, the double-click handler goes back past both box zooms to
            // the default extent.
            Call(zoom, "doubleClick", form, EventArgs.Empty);
            Assert.AreEqual(0, Canvas.ViewNorth, 1e-9, "Undo Zoom returns to the full extent");
            Assert.AreEqual(200, Canvas.ViewSouth, 1e-9);
        }
    }
}
