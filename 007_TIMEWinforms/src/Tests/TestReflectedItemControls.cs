/*
 * Checks the reflected-item editors against a small Holder object. A text field and a slider read
 * a member through ReflectedItem.NewItem and write edits straight back to it; the slider also
 * flags values outside the Minimum and Maximum attributes. NumEditor raises ValueChanged from
 * typed text, and the enum editor returns a combined flags value unchanged. Two more tests reach
 * private tree handling by reflection: space presses on a SelectionRecordItemControl record Rate
 * but not the int Count, and ObjectExplorer groups indexer values under one header node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using NUnit.Framework;
using TIME.Core.Metadata;
using TIME.Tools.Reflection;
using TIME.Winforms.GenericEditor;
using TIME.Winforms.ReflectedItems;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestReflectedItemControls
	{
		public class Holder
		{
			public string Name { get; set; }
			/// <summary>
			/// Rate is bounded 0 to 10, and the slider test expects 2 to count as inside that range
			/// and 12 as outside it.
			/// </summary>
			[Minimum(0), Maximum(10)]
			public double Rate { get; set; }
			public int Count { get; set; }
		}

		/// <summary>
		/// A property grid's context and drop-down service whose drop-down closes at once.
		/// </summary>
		class DropDownService : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			public IContainer Container { get { return null; } }
			public object Instance { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return null; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			/// <summary>
			/// Every service request is answered with this object, so the editor under test finds
			/// it as its IWindowsFormsEditorService.
			/// </summary>
			public object GetService(Type t) { return this; }
			public void CloseDropDown() { }
			/// <summary>
			/// Returns at once without showing anything, so the drop-down is closed as soon as it
			/// opens.
			/// </summary>
			public void DropDownControl(Control control) { }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
		}

		[Test]
		public void testTextFieldWritesBackAndSliderFlagsOutOfRange()
		{
			Holder h = new Holder { Name = "a", Rate = 2 };
			TextFieldControl text = new TextFieldControl();
			text.item = ReflectedItem.NewItem("Name", h);
			Assert.AreEqual("a", text.txtFieldValue.Text);
			// Setting Text alone is expected to write through to h.Name, with no further call.
			text.txtFieldValue.Text = "bc";
			Assert.AreEqual("bc", h.Name);

			SliderFieldControl slider = new SliderFieldControl();
			slider.item = ReflectedItem.NewItem("Rate", h);
			Assert.AreEqual(2.0, slider.Value);
			Assert.IsFalse(slider.ValueOutsideRange);
			// 12 lies above the Maximum of 10, yet the value is still stored in Rate and only
			// flagged.
			slider.Value = 12;
			Assert.AreEqual(12.0, h.Rate);
			Assert.IsTrue(slider.ValueOutsideRange);
			// An int member takes the value truncated.
			slider.item = ReflectedItem.NewItem("Count", h);
			slider.Value = 3.7;
			Assert.AreEqual(3, h.Count);

			NumEditor ne = new NumEditor();
			double seen = 0;
			ne.ValueChanged += delegate { seen = ne.Value; };
			// Typing the text must raise ValueChanged, with Value already parsed to 3.5 inside the
			// handler.
			ne.Text = "3.5";
			Assert.AreEqual(3.5, seen);
		}

		[Test]
		public void testEnumEditorKeepsAnUnnamedFlagsValue()
		{
			DropDownService svc = new DropDownService();
			// AnchorStyles has no single name for Top combined with Left.
			object value = AnchorStyles.Top | AnchorStyles.Left;
			Assert.AreEqual(value, new CrappyEnumEditor().EditValue(svc, svc, value));
		}

		/// <summary>
		/// Selects the root's child whose text is member and calls the private key handler with a
		/// space, as if the user pressed it on the tree.
		/// </summary>
		private static void pressSpaceOn(SelectionRecordItemControl src, string member)
		{
			// The field is looked up on ObjectExplorer because reflection does not find a private
			// base-class field through the derived type.
			System.Windows.Forms.TreeView tree = (System.Windows.Forms.TreeView)typeof(ObjectExplorer)
				.GetField("treeObject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(src);
			// If no child matches, the selection stays as it was and the space goes to whatever
			// node was selected before.
			foreach (System.Windows.Forms.TreeNode n in tree.Nodes[0].Nodes)
				if (n.Text == member)
					tree.SelectedNode = n;
			typeof(SelectionRecordItemControl).GetMethod("onKeyPressedTreeView", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(src, new object[] { new System.Windows.Forms.KeyPressEventArgs(' ') });
		}

		[Test]
		public void testSpaceRecordsOnlyDoubleMembers()
		{
			Holder h = new Holder { Name = "a", Rate = 2, Count = 3 };
			SelectionRecordItemControl src = new SelectionRecordItemControl();
			src.inspectedObject = h;
			// display builds the tree from the inspected object, so it must run before
			// pressSpaceOn looks for child nodes.
			src.display();
			pressSpaceOn(src, "Count");
			pressSpaceOn(src, "Rate");
			Assert.IsFalse(src.recorder.isRecording("Count", h));
			Assert.IsTrue(src.recorder.isRecording("Rate", h));
		}

		public class Indexed
		{
			private double[] values = { 1.5, 2.5 };
			public double this[int i] { get { return values[i]; } }
		}

		[Test]
		public void testObjectExplorerListsIndexedItemsUnderTheirHeader()
		{
			ObjectExplorer oe = new ObjectExplorer();
			// The root's only child is expected to be the indexer header, Item, with one node per
			// element: the two stored values give two.
			System.Windows.Forms.TreeNode root = oe.treeNode(new Indexed());
			Assert.AreEqual(1, root.Nodes.Count);
			Assert.AreEqual("Item", root.Nodes[0].Text);
			Assert.AreEqual(2, root.Nodes[0].Nodes.Count);
		}
	}
}
