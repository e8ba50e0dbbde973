/*
 * Drives the data-input and grid controls without a user: each test builds a control, sets its
 * public fields or reaches private members by reflection, calls the handler a click or edit would
 * run, and then checks the bound TimeSeries, DataTable or array. InputControl and FileControl
 * write into whatever object and FieldInfo they are given, so a fresh Holder stands in as that
 * target each time. Tests whose controls need real window handles place the control on a shown
 * Form and close it before asserting. CSV inputs are written under fixed names in the system temp
 * folder and left there.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Winforms.Prototyping;

namespace TIME.Winforms.Tests
{
	[TestFixture]
	public class TestDataInputAndGrids
	{
		/// <summary>
		/// Target object for the input controls, which set its public rain field through a
		/// FieldInfo; each test makes its own so no series leaks between tests.
		/// </summary>
		public class Holder { public TimeSeries rain; }

		/// <summary>
		/// Reads a private instance field by name; GetField returns null for a wrong name, so a
		/// renamed field shows up here as a NullReferenceException.
		/// </summary>
		private static object field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		[Test]
		public void testInputControlLoadsAFileIntoTheFieldWithItsUnits()
		{
			string file = Path.Combine(Path.GetTempPath(), "inputcontrol.csv");
			// The header's second column is "mm"; the assertions below expect it to become the
			// series units, and the three data rows to become three values.
			File.WriteAllText(file, "Date,mm\n01/03/2001,0.5\n02/03/2001,12\n03/03/2001,3\n");
			Holder h = new Holder();
			InputControl ic = new InputControl();
			ic.obj = h;
			ic.field = typeof(Holder).GetField("rain");
			((OpenFileDialog)field(ic, "openFileDialog1")).FileName = file;
			// what the open dialog's OK button runs
			typeof(InputControl).GetMethod("loadFile", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(ic, new object[] { null, new CancelEventArgs() });

			Assert.AreEqual(3, h.rain.count());
			// Index 1 is the second data row, 12.
			Assert.AreEqual(12, h.rain[1]);
			Assert.AreEqual("mm", h.rain.units.ToString());
			Assert.AreEqual(file, ic.filename);
		}

		[Test]
		public void testFileControlKeepsEachLoadedSeriesWithItsFile()
		{
			string two = Path.Combine(Path.GetTempPath(), "filecontrol2.csv");
			string one = Path.Combine(Path.GetTempPath(), "filecontrol1.csv");
			// One file has two value columns (a, b) and the other has one (c), so the assertions
			// can tell which file and which column a series came from.
			File.WriteAllText(two, "Date,a,b\n01/03/2001,1,10\n02/03/2001,2,20\n");
			File.WriteAllText(one, "Date,c\n01/03/2001,100\n02/03/2001,200\n");
			Holder h = new Holder();
			FileControl fc = new FileControl();
			fc.obj = h;
			fc.field = typeof(Holder).GetField("rain");
			MethodInfo load = typeof(FileControl).GetMethod("loadFile", BindingFlags.Instance | BindingFlags.NonPublic);
			fc.openFileDialog1.FileName = two;
			load.Invoke(fc, new object[] { null, new CancelEventArgs() });
			// Loading a second file replaces the field's series with this file's series, so
			// rain[0] is 100; the earlier file's series stays in the fileName list.
			fc.openFileDialog1.FileName = one;
			load.Invoke(fc, new object[] { null, new CancelEventArgs() });

			Assert.AreEqual(100, h.rain[0]);
			// Selecting list entry 0 must put the first file's series back into the field; its
			// first value 1 comes from column a, the first value column.
			fc.fileName.SelectedIndex = 0;
			Assert.AreEqual(1, h.rain[0]);
		}

		[Test]
		public void testFileControlAddPutsTheItemAtItsIndex()
		{
			Holder h = new Holder();
			FileControl fc = new FileControl();
			fc.obj = h;
			fc.field = typeof(Holder).GetField("rain");
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 1 });
			TimeSeries b = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2 });
			// Both calls insert at index 0, so b ends up at 0 and pushes a to 1.
			fc.add(0, a);
			fc.add(0, b);
			fc.fileName.SelectedIndex = 1;
			// AreSame checks that the stored series object itself is assigned, not a copy.
			Assert.AreSame(a, h.rain);
			fc.fileName.SelectedIndex = 0;
			Assert.AreSame(b, h.rain);
		}

		[Test]
		public void testInterpolatedFunctionCtrlTakesAnEditBeforeItHasAFunction()
		{
			InterpolatedFunctionCtrl ctrl = new InterpolatedFunctionCtrl();
			DataTable points = (DataTable)field(ctrl, "dataTablePoints");
			// No function has been assigned to the control yet; the edit of column 1 must still be
			// accepted and kept.
			points.Rows.Add(new object[] { 1.0, 2.0 });
			points.Rows[0][1] = 5.0;
			Assert.AreEqual(5.0, points.Rows[0][1]);
		}

		[Test]
		public void testTableDataTakesACellChosenAfterARedraw()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9 });
			a.name = "A";
			TableData td = new TableData();
			Form f = new Form();
			f.Controls.Add(td);
			// Showing the form gives the grid a handle, so setting CurrentCell below behaves as on
			// screen.
			f.Show();
			td.readOnly = false;
			td.add(a);
			td.redrawGrid();  // clears the table the grid is showing
			td.grid.CurrentCell = new DataGridCell(1, 0);
			// Row 1 holds the series' second value (4); writing 40 into the table must reach a[1].
			td.table.Rows[1][0] = 40.0;
			f.Close();

			Assert.AreEqual(40, a[1]);
		}

		[Test]
		public void testTableData05EditsFlowBackIntoTheSeries()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9 });
			a.name = "A";
			TableData05 td = new TableData05();
			Form f = new Form();
			td.Dock = DockStyle.Fill;
			f.Controls.Add(td);
			f.Show();
			td.add(a);
			td.grid.ReadOnly = false;
			// TableData05 keeps the series in its last column, so both the current cell and the
			// edit use Columns.Count - 1.
			td.grid.CurrentCell = td.grid.Rows[1].Cells[td.table.Columns.Count - 1];
			td.table.Rows[1][td.table.Columns.Count - 1] = 40.0;
			f.Close();

			Assert.AreEqual(40, a[1]);
		}

		[Test]
		public void testTableData05RedrawsAChangedSeriesAndKeepsTheChange()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9 });
			TableData05 td = new TableData05();
			Form f = new Form();
			f.Controls.Add(td);
			f.Show();
			td.add(a);
			// The current cell sits on the very cell that changes next, so the redraw must not
			// write the grid's old 9 back over the new value.
			td.grid.CurrentCell = td.grid.Rows[2].Cells[0];
			a[2] = 7;
			a.notify();
			f.Close();
			// Both checks together: the table shows 7 after notify, and the series still holds 7
			// afterwards.
			Assert.AreEqual(7.0, td.table.Rows[2][0]);
			Assert.AreEqual(7, a[2]);
		}

		[Test]
		public void testTableDataShowsAShorterSeriesBesideALongerOne()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4 });
			a.name = "A";
			TimeSeries b = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 1, 3, 5, 7 });
			b.name = "B";
			TableData td = new TableData();
			Form f = new Form();
			f.Controls.Add(td);
			f.Show();
			td.readOnly = false;
			// CreateHeadersAutomatically is on and there are two series, so the asserts read B
			// from column 2.
			td.CreateHeadersAutomatically = true;
			td.add(a);
			td.add(b);  // the dates come from A, the rows from B
			// Row 3 lies past A's two values; choosing a cell there must not lengthen A, which the
			// last assertion checks stays at 2.
			td.grid.CurrentCell = new DataGridCell(3, 1);  // below the end of A
			f.Close();

			// The table follows the longer series: 4 rows, with B's last value 7 at row 3.
			Assert.AreEqual(4, td.table.Rows.Count);
			Assert.AreEqual(7.0, td.table.Rows[3][2]);
			Assert.AreEqual(2, a.count());
		}

		[Test]
		public void testTableDataStatisticsSkipEmptyCells()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 0, 8 });
			// Marks the middle value empty, so statistics should use only 2 and 8: mean (2 + 8) /
			// 2 = 5, sum 10.
			a[1] = a.NullValue;
			TableData td = new TableData();
			Form f = new Form();
			f.Controls.Add(td);
			f.Show();
			td.add(a);
			string shown = null;
			// The statistics message box is modal, so this Windows Forms timer, whose ticks the
			// box's message loop still dispatches, reads its text and closes it every 200 ms until
			// one is found.
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 200;
			closer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					// Mono's message box keeps its message in msgbox_text.
					FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					// Forms without that field are not the message box and are skipped.
					if (text == null)
						continue;
					shown = (string)text.GetValue(open);
					open.Close();
					break;
				}
			};
			closer.Start();
			try
			{
				typeof(TableData).GetMethod("mi_statistics_Click", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(td, new object[] { null, EventArgs.Empty });
			}
			finally
			{
				// Runs even if the handler throws, so the timer and form never outlive the test.
				closer.Stop();
				f.Close();
			}
			StringAssert.Contains("Mean = 5", shown);
			StringAssert.Contains("Sum = 10", shown);
		}

		[Test]
		public void testTableData05IgnoresADeletedSeries()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9 });
			a.name = "A";
			TimeSeries b = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 1, 3, 5 });
			b.name = "B";
			TableData05 td = new TableData05();
			Form f = new Form();
			f.Controls.Add(td);
			f.Show();
			td.add(a);
			td.add(b);
			// After del, notifying a must not re-add it or change the table: one column remains,
			// holding b's first value 1.
			td.del(a);
			a[0] = 40;
			a.notify();  // a series the view no longer shows changes
			f.Close();

			Assert.AreEqual(1, td.table.Columns.Count);
			Assert.AreEqual(1.0, td.table.Rows[0][0]);
		}

		[Test]
		public void testTableDataDataControlTogglesTheCheckedItemsSeries()
		{
			TimeSeries a = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 2, 4, 9 });
			a.name = "A";
			TimeSeries b = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] { 1, 3, 5 });
			b.name = "B";
			TableData td = new TableData();
			td.add(a);
			td.add(b);
			TableDataDataControl list = new TableDataDataControl();
			list.tableDataControl = td;
			list.add(a);
			list.add(b);
			// td already holds a and b; adding them to the list control must leave the count at 2.
			Assert.AreEqual(2, td.Data.Count);

			list.listBox.SelectedIndex = 0;
			// Unchecking item 1 removes b from td.Data; checking it again restores it after a,
			// keeping the list's order.
			list.listBox.SetItemChecked(1, false);
			CollectionAssert.AreEqual(new object[] { a }, td.Data);
			list.listBox.SetItemChecked(1, true);
			CollectionAssert.AreEqual(new object[] { a, b }, td.Data);
		}

		[Test]
		public void testTwoDDataGridTakesAClearedCellAndANewRow()
		{
			TwoDDataGrid g = new TwoDDataGrid();
			double[,] values = { { 1, 2 }, { 3, 4 } };
			// Table column 0 is not part of the array: the asserts map table column c to array
			// column c - 1, so Rows[1][2] is values[1,1].
			g.twoDimArray = values;
			DataTable t = (DataTable)g.DataSource;
			// A cleared cell becomes DBNull; the assert on values[0,0] expects the array value to
			// stay 1.0 instead of failing or being zeroed.
			t.Rows[0][1] = DBNull.Value;  // the user clears a cell
			DataRow added = t.NewRow();
			// The new row has no array row behind it; editing it must not throw, and the 2×2 array
			// keeps its size.
			t.Rows.Add(added);  // the user types into the new row
			added[1] = 9.0;
			t.Rows[1][2] = 8.0;

			Assert.AreEqual(1.0, values[0, 0]);
			Assert.AreEqual(8.0, values[1, 1]);
		}

		[Test]
		public void testComboboxIDCtrlReportsOnlyTheUsersChoice()
		{
			ComboboxIDCtrl cb = new ComboboxIDCtrl();
			Form f = new Form();
			f.Controls.Add(cb);
			f.Show();
			ComboboxIDList items = new ComboboxIDList();
			items.Add(new ComboBoxID(1, "one"));
			items.Add(new ComboBoxID(2, "two"));
			int raised = 0;
			cb.selectedIndexChanged += delegate { raised++; };
			cb.dataSource = items;
			// Setting the data source and the selection from code must not raise
			// selectedIndexChanged, so raised stays 0.
			cb.selectedItem = items[1];
			Assert.AreEqual(0, raised);

			((ComboBox)field(cb, "comboBox")).SelectedIndex = 0;
			f.Close();
			// Changing the inner combo box's index, as a user would, raises the event exactly once
			// and moves selectedItem to ID 1.
			Assert.AreEqual(1, raised);
			Assert.AreEqual(1, cb.selectedItem.ID);
		}
	}
}
