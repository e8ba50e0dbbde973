/*
 * Tests of the time-series file formats: CSV, Excel xls and xlsx, binary and multi-binary, SWAT,
 * SILO, IQQM, multiple-daily, NSFM monthly and CSV data tables, plus CSV line splitting and the
 * format list from IOFinder. Round-trip tests build a short daily series with the series helper,
 * save it, load it with a new IO object, and compare values, dates and names. Parsing tests write
 * a small text file and check what loads. All files go in AllTests.BasicDataFolder, and tests that
 * share a file name overwrite it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Office.Interop.Excel;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Management;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.IOTests
{
    public class TestTimeSeriesFileFormats : TIMETestCase
    {
        /// <summary>
        /// Appends the name with no separator, so BasicDataFolder has to end with one.
        /// </summary>
        private static string tempFile(string name)
        {
            return AllTests.BasicDataFolder + name;
        }

        private static TimeSeries series(string name, double first)
        {
            // Three daily values from 30 January 2000; the caller sets the first so series can be
            // told apart, and the other two are fractional and negative.
            TimeSeries ts = new TimeSeries(new DateTime(2000, 1, 30), TimeStep.Daily, new double[] { first, 2.25, -3.5 });
            ts.name = name;
            return ts;
        }

        [Test]
        public void testCsvSavesLabelledSeriesAndReadsThemBack()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.cdt");
            CSVFileIO io = new CSVFileIO();
            io.use("rain", series("a", 1.5));
            io.use("evap", series("b", 7));
            io.save(fn);

            io = new CSVFileIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            TimeSeries evap = (TimeSeries)io.dataSets[1];
            // Loaded names join the file name without its extension and the label with a hyphen.
            Assert.AreEqual("TestTimeSeriesFileFormats-evap", evap.name);
            Assert.AreEqual(new DateTime(2000, 1, 30), evap.Start);
            Assert.IsTrue(evap.timeStep.isSameTimeStepAs(TimeStep.Daily));
            Assert.AreEqual(new double[] { 7, 2.25, -3.5 }, evap.ToArray());
        }

        [Test]
        public void testCsvRowWithExtraColumnAddsSeries()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.csv");
            // The second data row has one more field than the header; a second series is expected
            // for it, null on 1 January where the field is absent.
            File.WriteAllText(fn, "Date,Rain\n2000-01-01,1\n2000-01-02,2,5\n");
            CSVFileIO io = new CSVFileIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            TimeSeries extra = (TimeSeries)io.dataSets[1];
            Assert.AreEqual(new double[] { extra.NullValue, 5 }, extra.ToArray());
        }

        [Test]
        public void testExcelWorkbookLoadsIntoNamedSeriesAndSavesAsXlsAndXlsx()
        {
            string fn = tempFile("TestExcel.xls");
            // Drives Excel through COM interop, so Excel has to be installed; cells are written
            // one by one into the first sheet.
            Application excel = new Application();
            Workbook book = excel.Workbooks.Add();
            Worksheet sheet = (Worksheet)book.Worksheets[1];
            sheet.Cells[1, 1] = "Date";
            sheet.Cells[1, 2] = "mm";
            sheet.Cells[1, 3] = "Flow";
            for (int i = 0; i < 5; i++)
            {
                sheet.Cells[i + 2, 1] = new DateTime(2001, 2, 26).AddDays(i);
                sheet.Cells[i + 2, 2] = i * 1.5;
                sheet.Cells[i + 2, 3] = 100.0 + i;
            }
            // xlWorkbookNormal saves in the binary .xls format.
            book.SaveAs(fn, XlFileFormat.xlWorkbookNormal);

            ExcelFileIO io = new ExcelFileIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            TimeSeries rain = (TimeSeries)io.dataSets[0], flow = (TimeSeries)io.dataSets[1];
            Assert.AreEqual("TestExcel-mm", rain.name);
            Assert.AreEqual("TestExcel-Flow", flow.name);
            // The column header mm becomes both part of the series name and its units.
            Assert.AreEqual("mm", rain.units.ToString());
            // Five days from 26 February 2001 end on 2 March, since 2001 has a 28-day February.
            Assert.AreEqual(new DateTime(2001, 3, 2), rain.End);
            Assert.IsTrue(rain.timeStep.isSameTimeStepAs(TimeStep.Daily));
            Assert.AreEqual(new double[] { 0, 1.5, 3, 4.5, 6 }, rain.ToArray());
            Assert.AreEqual(new double[] { 100, 101, 102, 103, 104 }, flow.ToArray());

            // The first pass saves the loaded object unchanged, with both series; the second gives
            // a new Excel2007FileIO only the flow series.
            foreach (ExcelFileIO format in new ExcelFileIO[] { io, new Excel2007FileIO() })
            {
                string saved = tempFile("TestExcelSaved" + format.filter());
                if (format != io)
                    format.use(flow);
                format.save(saved);
                // 0x50 is P, the start of the xlsx zip signature; 0xD0 starts the compound file
                // signature of xls.
                Assert.AreEqual(format is Excel2007FileIO ? 0x50 : 0xD0, File.ReadAllBytes(saved)[0], "a zip (xlsx) or a compound document (xls)");
                ExcelFileIO again = new ExcelFileIO();
                again.load(saved);
                // Flow is the last series in both saved files.
                TimeSeries last = (TimeSeries)again.dataSets[again.dataSets.Length - 1];
                Assert.AreEqual(flow.Start, last.Start, saved);
                Assert.AreEqual(flow.ToArray(), last.ToArray(), saved);
                if (format == io)
                    Assert.AreEqual("mm", ((TimeSeries)again.dataSets[0]).units.ToString(), "the labels are saved");
            }
        }

        [Test]
        public void testBinaryTimeSeriesRoundTrip()
        {
            string fn = tempFile("TestTimeSeriesFileFormats" + new BinaryTimeSeriesIO().filter());
            BinaryTimeSeriesIO io = new BinaryTimeSeriesIO();
            io.use(series("rain", 1.5));
            io.save(fn);

            io = new BinaryTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(new double[] { 1.5, 2.25, -3.5 }, io.timeSeries.ToArray());
        }

        [Test]
        public void testBinaryTimeSeriesKeepsItsPrecision()
        {
            string fn = tempFile("TestTimeSeriesFileFormatsPrecision" + new BinaryTimeSeriesIO().filter());
            foreach (TIME.Core.Precision precision in new[] { TIME.Core.Precision.INT, TIME.Core.Precision.SINGLE })
            {
                BinaryTimeSeriesIO io = new BinaryTimeSeriesIO();
                io.use(series("rain", 1.5));
                io.Precision = precision;
                io.save(fn);
                // INT and SINGLE both store 4 bytes per value, so the file is the header counted
                // by StartDataIndex plus 3 × 4 = 12 bytes.
                Assert.AreEqual(io.StartDataIndex + 3 * 4, new FileInfo(fn).Length, "three 4-byte values");

                io = new BinaryTimeSeriesIO();
                io.load(fn);
                Assert.AreEqual(precision, io.Precision);
                // INT keeps 1.5, 2.25 and −3.5 as 1, 2 and −3, that is, truncated toward zero.
                Assert.AreEqual(precision == TIME.Core.Precision.INT ? new double[] { 1, 2, -3 } : new double[] { 1.5, 2.25, -3.5 }, io.timeSeries.ToArray());
                // Item 0 is set and the whole array is read again; item 1 is floored so the check
                // fits both precisions, with 2 or 2.25 both giving 2.
                io.timeSeries[0] = 5;
                io.timeSeries.ToArray();
                Assert.AreEqual(new double[] { 5, 2 }, new double[] { io.timeSeries[0], Math.Floor(io.timeSeries[1]) }, "an edit is written back in place");
            }
        }

        [Test]
        public void testMultiBinaryLoadsSeriesArraysOnly()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.mbt");
            TimeSeries rain = series("rain", 1.5);
            rain.units = TIME.Core.Unit.parse("mm/day");
            // Units and a category are set, and the category is checked after loading.
            rain.Categories.Add(1.5, "wet");
            MultiBinaryTimeSeriesIO io = new MultiBinaryTimeSeriesIO();
            io.use("rain", rain);
            // The same 7 is passed to both save and load.
            io.save(fn, 7);
            io = new MultiBinaryTimeSeriesIO();
            io.load(fn, 7);
            Assert.AreEqual(rain.ToArray(), ((TimeSeries)io.dataSets[0]).ToArray());
            Assert.AreEqual("wet", io.dataSets[0].Categories[1.5]);

            // The file is replaced by the int 7, one zero byte and a serialized Version, so a load
            // finds an object other than a series array.
            using (FileStream fs = new FileStream(fn, FileMode.Create))
            {
                new BinaryWriter(fs).Write(7);
                fs.WriteByte(0);
                new BinaryFormatter().Serialize(fs, new Version(1, 2));
            }
            Assert.Throws<SerializationException>(delegate { io.load(fn, 7); }, "a file holding no series array");
        }

        [Test]
        public void testSwatPcpKeepsSeriesSideBySide()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.pcp");
            SwatPCPTimeSeriesIO io = new SwatPCPTimeSeriesIO();
            io.use(new TimeSeries(new DateTime(2000, 1, 30), TimeStep.Daily, new double[] { 1.5, 0, 4 }));
            io.use(new TimeSeries(new DateTime(2000, 1, 30), TimeStep.Daily, new double[] { 7, 12.5, 0.5 }));
            // Two series over the same three days are written side by side; the second is read
            // back as data set 1.
            io.save(fn);

            io = new SwatPCPTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            Assert.AreEqual(new double[] { 7, 12.5, 0.5 }, ((TimeSeries)io.dataSets[1]).ToArray());
        }

        [Test]
        public void testSiloColumnsBecomeNamedSeries()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.silo2006");
            // The file has a quoted station line, a header and two days; the second Rain value
            // 12,5 uses a decimal comma and is expected as 12.5. Date and Day give no series,
            // leaving T.Max, Rain and FAO56, with FAO56 taken as Pet.
            File.WriteAllText(fn, "\"Station 1\"\nDate Day T.Max Rain FAO56\n20000101 1 30.5 0.0 6.1\n20000102 2 31.0 12,5 6.4\n");
            Silo2006StandardIO io = new Silo2006StandardIO();
            io.load(fn);
            Assert.AreEqual(3, io.dataSets.Length);
            Assert.AreEqual(new double[] { 0, 12.5 }, ((TimeSeries)io.dataSets[1]).ToArray());
            Assert.AreEqual("FAO56", io.Pet.name);

            // 2 January is missing, so loading is expected to throw with the 20000103 row named in
            // the details.
            File.WriteAllText(fn, "Date Day Rain\n20000101 1 0.0\n20000103 3 1.0\n");
            try
            {
                io.load(fn);
                Assert.Fail("A missing day is an error");
            }
            catch (LoadDataFileIOException e)
            {
                StringAssert.Contains("20000103", e.details);
            }
        }

        [Test]
        public void testSplitCSVLineKeepsCommasInQuotes()
        {
            // Quoted fields keep their commas, a doubled quote becomes one, and the trailing comma
            // makes a last empty field.
            Assert.AreEqual(new string[] { "Date", "Rain, mm", "say \"hi\"", "" },
                DataFileIO.splitCSVLine("Date,\"Rain, mm\",\"say \"\"hi\"\"\","));
        }

        [Test]
        public void testFiltersForTypesListsEachFormatOnce()
        {
            DataFileIO[] once = new IOFinder().filtersFor(typeof(TimeSeries));
            // Passing TimeSeries twice has to give the same number of formats as passing it once.
            DataFileIO[] twice = new IOFinder().filtersFor(new Type[] { typeof(TimeSeries), typeof(TimeSeries) });
            Assert.Greater(once.Length, 1);
            Assert.AreEqual(once.Length, twice.Length);
        }

        [Test]
        public void testIQQMDailySeriesNotStartingInJanuaryReadsBackEqual()
        {
            string fn = AllTests.BasicDataFolder + "TestTimeSeriesReadersKeepData.iqqm";
            // The series starts mid-March and has a null at item 3, and both are expected to
            // survive the IQQM save and load.
            TimeSeries ts = new TimeSeries(new DateTime(2000, 3, 15), TimeStep.Daily, new double[] { 5, 0, 12, 3, 7 });
            ts[3] = ts.NullValue;
            IQQMTimeSeriesIO io = new IQQMTimeSeriesIO();
            io.use(ts);
            io.save(fn);

            io = new IQQMTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(ts.Start, io.timeSeries.Start);
            Assert.AreEqual(ts.ToArray(), io.timeSeries.ToArray());
        }

        [Test]
        public void testMultipleDailyReadsTheLastLine()
        {
            string fn = AllTests.BasicDataFolder + "TestTimeSeriesReadersKeepData.mddat";
            // The last line has no newline and Flag holds text; all three rows are expected, with
            // only Rain and Evap as series.
            File.WriteAllText(fn, "Date Rain Evap Flag\n20000101 1.5 0.5 A\n20000102 0 0.25 A\n20000103 2 0.75 A");
            MultipleDailyTimeSeriesIO io = new MultipleDailyTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            Assert.AreEqual(new double[] { 1.5, 0, 2 }, ((TimeSeries)io.dataSets[0]).ToArray());
            Assert.AreEqual(new double[] { 0.5, 0.25, 0.75 }, ((TimeSeries)io.dataSets[1]).ToArray());
        }

        [Test]
        public void testMultipleDailyReadsANumericLastColumn()
        {
            string fn = AllTests.BasicDataFolder + "TestTimeSeriesReadersKeepData.mddat";
            // With a numeric Flag column there are still just two series, since Flag is not taken
            // as one.
            File.WriteAllText(fn, "Date Rain Evap Flag\n20000101 1.5 0.5 1\n20000102 0 0.25 1\n");
            MultipleDailyTimeSeriesIO io = new MultipleDailyTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(2, io.dataSets.Length);
            Assert.AreEqual(new double[] { 0.5, 0.25 }, ((TimeSeries)io.dataSets[1]).ToArray());
        }

        [Test]
        public void testDataTableKeepsColumnsOfBlankCells()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.csv");
            // The header's first cell is blank, and so is the B cell of row r1; that cell loads as
            // DBNull and all three columns remain.
            File.WriteAllText(fn, ",A,B\nr1,1,\nr2,3,4\n");
            System.Data.DataTable table = DataTableIO.LoadFromCsv(fn);
            Assert.AreEqual(3, table.Columns.Count);
            Assert.AreEqual(new object[] { "r1", "1", DBNull.Value }, table.Rows[0].ItemArray);
            Assert.AreEqual("4", table.Rows[1]["B"]);
        }

        [Test]
        public void testNsfmMissingMonthKeepsLaterMonths()
        {
            string fn = tempFile("TestTimeSeriesFileFormats.dat");
            // The −999.9 February value is expected to load as the null value, with March still
            // read after it.
            File.WriteAllText(fn, "Station\n2000 1      1.5\n2000 2      -999.9\n2000 3      3.5\n");
            NSFMMonthlyTimeSeriesIO io = new NSFMMonthlyTimeSeriesIO();
            io.load(fn);
            Assert.AreEqual(new double[] { 1.5, io.timeSeries.NullValue, 3.5 }, io.timeSeries.ToArray());
        }
    }
}
