/*
 * Exercises the colour-scheme dialogs through their controls, private fields and handlers, which
 * are reached by name through reflection. SelectColorSchemeDialog is shown for the values 1 to 9
 * and polled until its boundary tags appear. The tests then classify into quantile bins, type
 * boundaries into a tag's text box, and check the scheme that the OK button yields. The Jenks
 * controller is checked on clustered data. ColorSchemeDialog's Continuous and Discrete tables are
 * edited cell by cell, to check that bad entries are put back and that overlapping ranges keep
 * Done disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Visualisation.Colors;
using TIME.Winforms.Designers;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestSelectColorScheme
	{
		/// <summary>
		/// Shows a dialog for the values 1 to 9 and waits for its distribution and default tags.
		/// </summary>
		static SelectColorSchemeDialog shownDialog()
		{
			SelectColorSchemeDialog dlg = new SelectColorSchemeDialog();
			dlg.data = new ArrayedData(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
			dlg.Show();
			// Polls up to 200 times at 10 ms, about two seconds, pumping messages so the tags the
			// dialog creates after showing can appear; if none do, the dialog is returned without
			// them and the tests' counts fail.
			for (int i = 0; i < 200 && tags(dlg).Count == 0; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return dlg;
		}

		/// <summary>
		/// The dialog's boundary tags, lowest boundary first.
		/// </summary>
		static ArrayList tags(SelectColorSchemeDialog dlg)
		{
			ArrayList result = new ArrayList();
			// Only direct children of the group box are searched, and the [0] throws if no group
			// box of that name exists.
			foreach (Control c in dlg.Controls.Find("classifyDataGroupBox", false)[0].Controls)
				if (c is ClassBoundaryTagControl)
					result.Add(c);
			// The sort puts the tags in boundary order, so callers do not rely on the order of the
			// Controls collection.
			result.Sort(new CompareClassBoundaryTagControls());
			return result;
		}

		static void raise(Control c, string method, EventArgs e)
		{
			// Calls one of Control's protected On methods directly, raising the event without real
			// input or focus.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		static System.Data.DataTable table(ColorSchemeDialog dlg, string name)
		{
			return ((System.Data.DataSet)typeof(ColorSchemeDialog).GetField("dataSet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Tables[name];
		}

		static void call(ColorSchemeDialog dlg, string method)
		{
			// Handlers get a null sender and EventArgs.Empty, so they must not use the sender.
			typeof(ColorSchemeDialog).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
		}

		[Test]
		public void testQuantileClassesGiveTheBinnedScheme()
		{
			SelectColorSchemeDialog dlg = shownDialog();
			// Before any classifying, the dialog shows three tags for the data 1 to 9.
			Assert.AreEqual(3, tags(dlg).Count);
			((RadioButton)dlg.Controls.Find("classifyRadioButton", true)[0]).Checked = true;
			((NumericUpDown)dlg.Controls.Find("numberOfBinsNumUpDown", true)[0]).Value = 4;
			((Button)dlg.Controls.Find("evenSamplesButton", true)[0]).PerformClick();
			List<double> maxima = new List<double>();
			foreach (ClassBoundaryTagControl t in tags(dlg))
				maxima.Add(t.dataClass.Max);
			// Four even-sample bins over 1 to 9 are expected to be 1 to 3, 4 to 5, 6 to 7 and 8 to
			// 9.
			CollectionAssert.AreEqual(new double[] { 3, 5, 7, 9 }, maxima);

			((Button)dlg.Controls.Find("okButton", true)[0]).PerformClick();
			Assert.AreEqual(DialogResult.OK, dlg.DialogResult);
			// On the range 1 to 9, 2 falls in the lowest bin and is expected to be white, 8 in the
			// highest and expected to be blue, and the hybrid scheme holds one sub-scheme per bin.
			Assert.AreEqual(Color.White.ToArgb(), dlg.colorScheme.colorFor(2, 1, 9).ToArgb());
			Assert.AreEqual(Color.Blue.ToArgb(), dlg.colorScheme.colorFor(8, 1, 9).ToArgb());
			Assert.AreEqual(4, ((HybridColorScheme)dlg.colorScheme).getSchemes().Count);
		}

		[Test]
		public void testJenksBreaksFallBetweenClusters()
		{
			SelectColorSchemeController controller = new SelectColorSchemeController();
			controller.Data = new ArrayedData(new double[] { 1, 2, 3, 50, 51, 52, 100, 101 });
			IList classes = controller.generateClassesUsingJenksMethod(3);
			// The breaks must fall in the gaps between clusters: 1 to 3, 50 to 52 and 100 to 101.
			Assert.AreEqual(1, ((DataClass)classes[0]).Min);
			Assert.AreEqual(new double[] { 3, 52, 101 }, new double[] {
				((DataClass)classes[0]).Max, ((DataClass)classes[1]).Max, ((DataClass)classes[2]).Max });
		}

		[Test]
		public void testTypedBoundaryChangesItsClassAndTabMovesOn()
		{
			SelectColorSchemeDialog dlg = shownDialog();
			ClassBoundaryTagControl first = (ClassBoundaryTagControl)tags(dlg)[0];
			// editUpperBound shows the tag's text box, which is its first child control.
			first.editUpperBound();
			TextBox tb = (TextBox)first.Controls[0];
			tb.Text = "4.5";
			// no window has the focus under Xvfb, so the key and the focus loss are raised directly
			raise(tb, "OnKeyUp", new KeyEventArgs(Keys.Tab));
			// Tab on the first tag's box is expected to open the next tag's box for editing.
			Assert.IsTrue(((Control)tags(dlg)[1]).Controls[0].Visible);
			// The typed 4.5 is taken into the class only when the box loses focus.
			raise(tb, "OnLostFocus", EventArgs.Empty);
			Assert.AreEqual(4.5, first.dataClass.Max);
			dlg.Close();
		}

		[Test]
		public void testTypedBoundaryMayEqualTheDataMaximum()
		{
			SelectColorSchemeDialog dlg = shownDialog();
			ClassBoundaryTagControl first = (ClassBoundaryTagControl)tags(dlg)[0];
			first.editUpperBound();
			((TextBox)first.Controls[0]).Text = "9";
			raise(first.Controls[0], "OnLostFocus", EventArgs.Empty);
			Assert.AreEqual(9.0, first.dataClass.Max);
			dlg.Close();
		}

		[Test]
		public void testContinuousMaxTypedIntoTheFirstRowMovesItLast()
		{
			ColorSchemeDialog dlg = new ColorSchemeDialog();
			dlg.colorScheme = new ContinuousColorScheme(Color.Red, 0, Color.Blue, 10);
			dlg.Show();
			System.Data.DataTable con = table(dlg, "Continuous");
			// The first row held 0 and red; typing max there is expected to move the 10 row up and
			// put the max row last, still red.
			con.Rows[0][0] = "max";
			Assert.AreEqual("10", con.Rows[0][0]);
			Assert.AreEqual("max", con.Rows[1][0]);
			Assert.AreEqual(Color.Red.ToArgb(), ((Color)con.Rows[1][1]).ToArgb());
			dlg.Close();
		}

		[Test]
		public void testContinuousTransparencyTakesOnlyAnAlpha()
		{
			ColorSchemeDialog dlg = new ColorSchemeDialog();
			dlg.colorScheme = new ContinuousColorScheme(Color.Red, 0, Color.Blue, 10);
			dlg.Show();
			System.Data.DataTable con = table(dlg, "Continuous");
			// Column 2 holds transparency: a non-number and a value above 255 both read back as
			// 255.
			con.Rows[0][2] = "abc";
			con.Rows[1][2] = "300";
			Assert.AreEqual("255", con.Rows[0][2]);
			Assert.AreEqual("255", con.Rows[1][2]);
			// Done builds the scheme from the table, so the corrected 255 becomes the alpha of the
			// maximum colour.
			call(dlg, "doneBtn_Click");
			Assert.AreEqual(255, ((ContinuousColorScheme)dlg.colorScheme).MaxColor.A);
		}

		[Test]
		public void testDiscreteEditsAfterASortAreStillChecked()
		{
			DiscreteColorScheme scheme = new DiscreteColorScheme();
			scheme.addRange(new RangeColorScheme(Color.Red, 0, 10));
			scheme.addRange(new RangeColorScheme(Color.Blue, 10, 20));
			ColorSchemeDialog dlg = new ColorSchemeDialog();
			dlg.colorScheme = scheme;
			dlg.Show();
			System.Data.DataTable dis = table(dlg, "Discrete");
			// 0...5 is accepted, while abc in the second row is rejected and that row keeps
			// 10...20.
			dis.Rows[0][0] = "0...5";
			dis.Rows[1][0] = "abc";
			Assert.AreEqual("10...20", dis.Rows[1][0]);
			// max is no number for the transparency cell and reads back as 255.
			dis.Rows[1][2] = "max";
			Assert.AreEqual("255", dis.Rows[1][2]);
			// overlaps 0...5, so Done goes off and a click on a cell leaves it off
			dis.Rows[1][0] = "3...20";
			Button done = (Button)dlg.Controls.Find("doneBtn", true)[0];
			Assert.IsFalse(done.Enabled);
			call(dlg, "dataGrid_CurrentCellChanged");
			Assert.IsFalse(done.Enabled);
			dlg.Close();
		}
	}
}
