/*
 * Covers the parameter table, the label shown for a member, two drag-and-drop helpers and the
 * viewer's grouping of several data sets. TwoParams supplies two bounded parameters to both
 * ParamSetDataTable and MemberInfoItem. The drag tests build real controls, call CreateControl or
 * show a form, and then use on-screen item and node bounds as mouse positions.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.Optimisation;
using TIME.Visualisation.Layers;
using TIME.Winforms.DragDrop;
using TIME.Winforms.Parameters;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestListsViewerAndParameters
	{
		/// <summary>
		/// Declares zeta before alpha, so the table's alphabetical order (alpha row 0 with 2, zeta
		/// row 1 with 1) differs from declaration order.
		/// </summary>
		public class TwoParams : Model
		{
			[Parameter] [Minimum(0)] [Maximum(5)] public double zeta = 1;
			[Parameter] [Minimum(0)] [Maximum(5)] [Aka("Alpha value")] public double alpha = 2;
			public override void runTimeStep() { }
		}

		[Test]
		public void testParamSetDataTableListsParametersInNameOrder()
		{
			ParamSetDataTable t = new ParamSetDataTable();
			t.parameters = new ParameterSet(new TwoParams());
			Assert.AreEqual(2, t.Rows.Count);
			Assert.AreEqual(2.0, t.Rows[0][1]);
			Assert.AreEqual(1.0, t.Rows[1][1]);
		}

		[Test]
		public void testParamSetDataTableKeepsTheValueOfAClearedCell()
		{
			// Clearing a Value cell in the grid stores a null there: the parameter keeps its value.
			TwoParams model = new TwoParams();
			ParamSetDataTable t = new ParamSetDataTable();
			t.parameters = new ParameterSet(model);
			// The cleared cell reverts to the stored 2.0; the real value 3.0 set next reaches the
			// ParameterSet.
			t.Rows[0][1] = DBNull.Value;
			Assert.AreEqual(2.0, t.Rows[0][1]);
			t.Rows[0][1] = 3.0;
			Assert.AreEqual(3.0, t.parameters[typeof(TwoParams).GetField("alpha")]);
		}

		[Test]
		public void testMemberInfoItemShowsTheAkaName()
		{
			Assert.AreEqual("Alpha value", new MemberInfoItem(typeof(TwoParams).GetField("alpha")).ToString());
			// Without an Aka attribute the field name itself is shown.
			Assert.AreEqual("zeta", new MemberInfoItem(typeof(TwoParams).GetField("zeta")).ToString());
		}

		[Test]
		public void testControlDragToolFindsTheListItemUnderTheMouse()
		{
			ListBox list = new ListBox();
			list.Items.AddRange(new object[] { "a", "b" });
			// Without a handle the item rectangles have no real positions to hit.
			list.CreateControl();
			ControlDragTool tool = new ControlDragTool(null);
			tool.dragSource = list;
			// One pixel below item 1's top hits "b"; 40 pixels past its bottom is below every item
			// and gives null.
			int y = list.GetItemRectangle(1).Top + 1;
			Assert.AreEqual("b", tool.objectInListBox(list, new MouseEventArgs(MouseButtons.Left, 1, 2, y, 0)));
			Assert.IsNull(tool.objectInListBox(list, new MouseEventArgs(MouseButtons.Left, 1, 2, list.GetItemRectangle(1).Bottom + 40, 0)));
		}

		[Test]
		public void testTreeViewInDragPutsANodeDroppedOnTheTopOfAFirstChildBeforeIt()
		{
			TreeViewInDrag tree = new TreeViewInDrag();
			tree.Nodes.Add("A").Nodes.AddRange(new TreeNode[] { new TreeNode("a1"), new TreeNode("a2") });
			TreeNode b = tree.Nodes.Add("B");
			TreeNode b1 = b.Nodes.Add("b1");
			TreeNode b2 = b.Nodes.Add("b2");
			Form f = new Form();
			tree.Dock = DockStyle.Fill;
			f.Controls.Add(tree);
			f.Show();
			// Expanding and showing give the child nodes real Bounds to drop onto.
			tree.ExpandAll();
			// The drop point is just inside the top of b1, the first child, so b2 must end up
			// before it.
			tree.moveNode(b2, b1, new System.Drawing.Point(b1.Bounds.Left + 2, b1.Bounds.Top + 1));
			f.Close();

			Assert.AreSame(b2, b.Nodes[0]);
			Assert.AreSame(b1, b.Nodes[1]);
		}

		[Test]
		public void testBasicViewingControlGroupsSeveralDataIntoOneMultiLayer()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9 });
			TimeSeries b = new TimeSeries(new DateTime(2000, 1, 2), TimeStep.Daily, new double[] { 1, 3, 20 });
			BasicViewingControl bvc = new BasicViewingControl();
			// The two series start a day apart and span values 1 to 20; both go into one
			// MultiLayer whose North and South are the overall highest and lowest values.
			bvc.addData(new Data[] { a, b });
			AbstractViewerCtrl viewer = (AbstractViewerCtrl)typeof(BasicViewingControl).GetField("abstractViewerCtrl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bvc);
			MultiLayer ml = (MultiLayer)viewer.ViewControl.Canvas.Layers[0];
			Assert.AreEqual(2, ml.Layers.Length);
			Assert.AreEqual(20.0, ml.North);
			Assert.AreEqual(1.0, ml.South);
			Assert.AreEqual(new Data[] { a, b }, ml.dataSets);
		}
	}
}
