/*
 * NUnit tests for the Raster grid type: how it maps world coordinates to rows and columns,
 * resizes, halves, extracts templates, copies regions and reports neighbours and extremes. Before
 * each test, SetUp builds two fresh 10-row by 5-column rasters with newTestRaster and stores them
 * in the inherited testRaster and testRaster2 fields, and TearDown clears them afterwards. Three
 * builder methods create small 5x5 rasters with known values and georeferencing, and some tests
 * chain them: createTestRaster feeds extractRasterTemplate, whose trimmed template then selects
 * cells from createTestRaster2 or createTestRaster3 through copyRegion. Row 0 is the northern row
 * throughout, so row indices grow southward while y grows northward.
 */
using System;
using System.Collections;
using NUnit.Framework;

using TIME.DataTypes;
using TIME.Core;

namespace TIME.Tests.DataTypesTests.RasterTests {
  [TestFixture]
  public class TestRaster : GenericRasterTests {

    /// <summary>
    /// Legend objects tied to category values 1 to 4 by createTestRaster1WithCatagories;
    /// testObjectForCell checks them with ReferenceEquals, so the raster must hand back these exact
    /// string instances.
    /// </summary>
    public const string OBJ_FOR_1 = "I am value 1";
    public const string OBJ_FOR_2 = "I am value 2";
    public const string OBJ_FOR_3 = "I am value 3";
    public const string OBJ_FOR_4 = "I am value 4";

    /// <summary>
    /// Runs before each test, so each test gets rasters that earlier tests have not resized or
    /// overwritten.
    /// </summary>
    [SetUp]
    protected override void SetUp() {
      testRaster = newTestRaster();
      testRaster2 = newTestRaster();
    }

    [TearDown]
    protected override void TearDown() {
      testRaster = null;
      testRaster2 = null;
    }

    /// <summary>
    /// Virtual, so a derived fixture can supply another raster; the 10 rows by 5 columns it gives
    /// are the 50 cells that testCorrectCount and testNewRaster expect, and testEquality matches
    /// its cell size of 250 and the inherited XLL and YLL corners.
    /// </summary>
    protected virtual Raster newTestRaster() {
      return new Raster(10, 5) {
        cellSize = 250, xllCorner = XLL, yllCorner = YLL
      };
    }

    /// <summary>
    /// Creates an 5x5 raster that looks like this:
    ///     * * * * *
    ///     1 1 2 2 3
    ///     1 1 2 2 2
    ///     4 2 2 2 4
    ///     4 4 4 4 4
    /// This method is used to test raster generation.
    /// Note: all comparisons must be to 0 places as raster stores values as floats.
    /// </summary>
    public Raster createTestRaster() {
      // One RasterCell is reused and moved by changing Row and Column before each setCell call.
      Raster res = new Raster(5,5);
      RasterCell cel = new RasterCell(0,0);

      // With cell size 3 this raster spans x 15 to 30 and y 36 to 51; the corners of
      // extractRasterTemplate and copyRegion results are checked against these values.
      res.xllCorner = 15.0; res.yllCorner = 36.0; 
      res.cellSize = 3; 
      //the null border
      cel.Row = 0;

      // The loop bound is testRaster.Columns, not res.Columns; it is 5 only because SetUp has just
      // built testRaster with 5 columns, so this builder must run after SetUp and before anything
      // resizes testRaster.
      for (cel.Column=0; cel.Column<testRaster.Columns; cel.Column++)
        res.setCell(cel, res.NullValue);

      //the 1s
      for (cel.Column = 0; cel.Column < 2; cel.Column++)
        for (cel.Row=1; cel.Row<3; cel.Row++)
        res.setCell(cel, 1.0);

      //the 2s
      for (cel.Column = 2; cel.Column < 4; cel.Column++)
        for (cel.Row = 1; cel.Row < 4; cel.Row++)
          res.setCell(cel, 2.0);      
      
      //the 4s
      cel.Row = 4;
      // Same bound as the null border loop above, so the same SetUp precondition applies.
      for (cel.Column = 0; cel.Column < testRaster.Columns; cel.Column++)
        res.setCell(cel, 4.0);
      //some 4s and 3s
      cel.Column = 4; cel.Row = 1; res.setCell(cel, 3.0);
      // These writes fill the cells the loops never reached: column 4 of rows 1 to 3, and columns
      // 0 and 1 of row 3, because the 1s loop covers only rows 1 and 2; row 3 thus ends as 4 2 2 2
      // 4.
      cel.Column = 4; cel.Row = 2; res.setCell(cel, 2.0);
      cel.Column = 4; cel.Row = 3; res.setCell(cel, 4.0);
      cel.Column = 0; cel.Row = 3; res.setCell(cel, 4.0);
      cel.Column = 1; cel.Row = 3; res.setCell(cel, 2.0);

      // All 25 cells have now been written, so no value here relies on how Raster(5,5) initialises
      // its cells.
      return res;
    }

    /// <summary>
    ///     * * * * *
    ///     1 6 7 8 3
    ///     1 3 9 8 2
    ///     9 5 8 0 4
    ///     * * * * *
    /// </summary>
    public Raster createTestRaster2() {
      // Same georeferencing as createTestRaster (x 15 to 30, y 36 to 51), so cells line up one to
      // one and copyRegion with a template taken from createTestRaster picks values at the same
      // row and column.
      Raster res = new Raster(5,5);
      RasterCell cel = new RasterCell(0,0);
      res.xllCorner = 15.0; res.yllCorner = 36.0; 
      res.cellSize = 3; 

      cel.Row = 0;
      for (cel.Column = 0; cel.Column < testRaster.Columns; cel.Column++)
        res.setCell(cel, res.NullValue); 
      
      // Rows 1 to 3 hold mostly distinct digits, so testCopyRegion can tell which source cell each
      // copied value came from.
      cel.Row = 1;
      cel.Column = 0; res.setCell(cel, 1);
      cel.Column = 1; res.setCell(cel, 6);
      cel.Column = 2; res.setCell(cel, 7);
      cel.Column = 3; res.setCell(cel, 8);
      cel.Column = 4; res.setCell(cel, 3);

      cel.Row = 2;
      cel.Column = 0; res.setCell(cel, 1);
      cel.Column = 1; res.setCell(cel, 3);
      cel.Column = 2; res.setCell(cel, 9);
      cel.Column = 3; res.setCell(cel, 8);
      cel.Column = 4; res.setCell(cel, 2);

      cel.Row = 3;
      cel.Column = 0; res.setCell(cel, 9);
      cel.Column = 1; res.setCell(cel, 5);
      cel.Column = 2; res.setCell(cel, 8);
      cel.Column = 3; res.setCell(cel, 0);
      cel.Column = 4; res.setCell(cel, 4);

      cel.Row = 4;
      for (cel.Column = 0; cel.Column < testRaster.Columns; cel.Column++)
        res.setCell(cel, res.NullValue); 

      return res;
    }

    /// <summary>
    /// The corner sits one cell east and one cell north of createTestRaster's (x 18 to 33, y 39 to
    /// 54), so row r, column c here covers the same ground as row r-1, column c+1 there; rows 0 and
    /// 1 are null and the data fills rows 2 to 4.
    /// </summary>
    public Raster createTestRaster3() {
      Raster res = new Raster(5,5);
      RasterCell cel = new RasterCell(0,0);
      res.xllCorner = 18.0; res.yllCorner = 39.0; 
      res.cellSize = 3; 

      cel.Row = 0;
      for (cel.Column = 0; cel.Column < testRaster.Columns; cel.Column++)
        res.setCell(cel, res.NullValue); 

      cel.Row = 1;
      for (cel.Column = 0; cel.Column < testRaster.Columns; cel.Column++)
        res.setCell(cel, res.NullValue);

      cel.Row = 2;
      cel.Column = 0; res.setCell(cel, 6);
      cel.Column = 1; res.setCell(cel, 7);
      cel.Column = 2; res.setCell(cel, 8);
      cel.Column = 3; res.setCell(cel, 3);
      cel.Column = 4; res.setCell(cel, 1);

      cel.Row = 3;
      cel.Column = 0; res.setCell(cel, 3);
      cel.Column = 1; res.setCell(cel, 9);
      cel.Column = 2; res.setCell(cel, 8);
      cel.Column = 3; res.setCell(cel, 2);
      cel.Column = 4; res.setCell(cel, 1);

      cel.Row = 4;
      cel.Column = 0; res.setCell(cel, 5);
      cel.Column = 1; res.setCell(cel, 8);
      cel.Column = 2; res.setCell(cel, 0);
      cel.Column = 3; res.setCell(cel, 4);
      cel.Column = 4; res.setCell(cel, 9);

      return res;
    }

    /// <summary>
    /// Creates an 5x5 raster that looks like this:
    ///     * * * * *
    ///     1 1 2 2 3
    ///     1 1 2 2 2
    ///     4 2 2 2 4
    ///     4 4 4 4 4
    /// The object legend for this raster is.
    /// 1 - OBJ_FOR_1
    /// 2 - OBJ_FOR_2
    /// 3 - OBJ_FOR_3
    /// 4 - OBJ_FOR_4
    /// </summary>
    public Raster createTestRaster1WithCatagories() {
      // Builds on createTestRaster, so the same SetUp precondition applies; setCellObject ties
      // each category value to a legend object that objectForCell later finds from a cell's value.
      Raster ras = createTestRaster();
      ras.setCellObject(1, OBJ_FOR_1);  
      ras.setCellObject(2, OBJ_FOR_2);  
      ras.setCellObject(3, OBJ_FOR_3);  
      ras.setCellObject(4, OBJ_FOR_4);
      return ras;
    }
    /// <summary>
    /// Plain set-and-read checks of the cellSize property.
    /// </summary>
    [Test]
    public void testCellSize() {
      testRaster.cellSize = 15;
      Assert.AreEqual(testRaster.cellSize, 15, "set cell size to 15.0");
      testRaster.cellSize = 30;
      Assert.AreEqual(testRaster.cellSize, 30, "set cell size to 30.0");
    }

    /// <summary>
    /// With origin 0 and cell size 1, the column is the floor of x: 0.5 gives 0, 4.99 gives 4, and
    /// -0.1 and -1 both give -1. Off-grid values are not clamped, so x=5 returns column 5 on a
    /// 5-column raster.
    /// </summary>
    [Test]
    public void testColumnForX(){
      Raster test = new Raster(5,5);
      test.cellSize = 1;
      test.xllCorner = 0;
      test.yllCorner = 0;

      Assert.AreEqual(test.columnForX(0), 0, "Column at X=0 is 0");
      Assert.AreEqual(test.columnForX(0.5), 0, "Column at X=0.5 is 0");
      Assert.AreEqual(test.columnForX(1), 1, "Column at X=1 is 1");
      Assert.AreEqual(test.columnForX(5), 5, "Column at X=5 is 5");
      
      Assert.AreEqual(test.columnForX(-.1), -1, "Column at X=-0.1 is -1");
      Assert.AreEqual(test.columnForX(-.9), -1, "Column at X=-0.9 is -1");
      Assert.AreEqual(test.columnForX(-1), -1, "Column at X=-1 is -1");

      Assert.AreEqual(test.columnForX(4.99), 4, "Column at X=4.99 is 4");
    }


    /// <summary>
    /// The 2s of createTestRaster lie within rows 1 to 3 and columns 1 to 4, so the trimmed
    /// template is 3 rows by 4 columns. copyRegion then returns createTestRaster2's value wherever
    /// the template holds a 2 and null everywhere else.
    /// </summary>
    [Test]
    public void testCopyRegion() {
      RasterCell cell = new RasterCell(0,0);

      //Test same size region copy.
      Raster ras = createTestRaster(); // make a 5x5 raster.
      Raster ras2 = createTestRaster2();  // make a different 5x5 raster
      Raster clip = ras.extractRasterTemplate(2);  // make a template of the 2s
      clip.trim(); // trim the whitespace 
      Raster copyRegion = (Raster)ras2.copyRegion(clip);

      Assert.AreEqual(copyRegion.Rows, 3, "Raster height");
      Assert.AreEqual(copyRegion.Columns, 4, "Raster width");

      // Row 0 traces source row 1, columns 1 to 4: source values 1 2 2 3 make the template null 2
      // 2 null, so the copy reads null 7 8 null from createTestRaster2.
      cell.Row = 0; cell.Column = 0;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, copyRegion.getCell(cell), 0, "Checking cell 0,0");
      cell.Column = 1;
      Assert.AreEqual(7, copyRegion.getCell(cell), 0, "Checking cell 0,1");
      cell.Column = 2;
      Assert.AreEqual(8, copyRegion.getCell(cell), 0, "Checking cell 0,2");
      cell.Column = 3;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, copyRegion.getCell(cell), 0, "Checking cell 0,3");

      // Source row 2 holds 1 2 2 2 in columns 1 to 4, so only the first cell is null and the rest
      // copy 9 8 2.
      cell.Row = 1; cell.Column = 0;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, copyRegion.getCell(cell), 0, "Checking cell 1,0");
      cell.Column = 1;
      Assert.AreEqual(9, copyRegion.getCell(cell), 0, "Checking cell 1,1");
      cell.Column = 2;
      Assert.AreEqual(8, copyRegion.getCell(cell), 0, "Checking cell 1,2");
      cell.Column = 3;
      Assert.AreEqual(2, copyRegion.getCell(cell), 0, "Checking cell 1,3");

      // Row 2 traces source row 3: template 2 2 2 null selects 5 8 0 from createTestRaster2 and
      // leaves the last cell null.
      cell.Row = 2; cell.Column = 0;
      Assert.AreEqual(5, copyRegion.getCell(cell), 0, "Checking cell 2,0");
      cell.Column = 1;
      Assert.AreEqual(8, copyRegion.getCell(cell), 0, "Checking cell 2,1");
      cell.Column = 2;
      Assert.AreEqual(0, copyRegion.getCell(cell), 0, "Checking cell 2,2");
      cell.Column = 3;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, copyRegion.getCell(cell), 0, "Checking cell 2,3");

      // The copy takes the template's georeferencing, not the 15/36 corner of the full source
      // raster.
      Assert.AreEqual(18, copyRegion.xllCorner, 0, "xllcorner");
      Assert.AreEqual(39.0, copyRegion.yllCorner, 0, "yllcorner");
      Assert.AreEqual(3, copyRegion.cellSize, 0, "cellsize");

      //Test copy with null padding the new raster.
      Raster ras3 = createTestRaster3();  

      // createTestRaster3 is offset one cell from the raster the template came from; only the
      // output size is checked, and it stays the template's 4 columns by 3 rows.
      copyRegion = (Raster)ras3.copyRegion(clip);
      Assert.AreEqual(4.0, copyRegion.Columns, 0, "Raster width");
      Assert.AreEqual(3.0, copyRegion.Rows, 0, "Raster height");
    }
   
    #region EquivalenceAssertions

    /// <summary>
    /// Returns false at the first difference, and also when either argument is null or not a
    /// Raster. Corners must agree within 1e-12, Precision is compared with Object.Equals so two
    /// nulls count as equal, and cell values are left to equalData; cell size is not among the
    /// checked fields.
    /// </summary>
    private static bool AreRastersEqual(object meObj, object obj){
      Raster ras = obj as Raster;
      Raster me = meObj as Raster;
      if(ras==null)
        return false;
      if(me == null)
       return false;
      if(me.Columns!=ras.Columns)
        return false;
      if(me.Rows != ras.Rows)
        return false;
      if(Math.Abs(me.xllCorner-ras.xllCorner)>1e-12)
        return false;
      if(Math.Abs(me.yllCorner - ras.yllCorner) > 1e-12)
        return false;
      if(!Object.Equals(me.Precision, ras.Precision))
        return false;
      if(!me.equalData(ras))
        return false;

      return true;
    }
    #endregion
    [Test]
    public void testCorrectCount() {
      Assert.IsTrue(testRaster.count() == 50);
      // resize takes rows then columns, so the count becomes 12 x 6 = 72.
      testRaster.resize(12, 6);
      Assert.IsTrue(testRaster.count() == 72);
    }

    /// <summary>
    /// resize(50, 25) gives 50 rows and 25 columns, confirming the argument order rows then
    /// columns.
    /// </summary>
    [Test]
    public void testCorrectDimensions() {
      Assert.AreEqual(testRaster.Rows, 10, "Correct rows before resize");
      Assert.AreEqual(testRaster.Columns, 5, "Correct columns before resize");
      testRaster.resize(50, 25);
      Assert.AreEqual(testRaster.Rows, 50, "Correct rows after resize");
      Assert.AreEqual(testRaster.Columns, 25, "Correct columns after resize");
    }
    /// <summary>
    /// A default Raster is not compatible with testRaster. Once its rows, columns, cell size and
    /// corners are set to match, IsCompatibleWith accepts it, and the raster returned by blankData
    /// is accepted too.
    /// </summary>
    [Test]
    public void testEquality() {
      Raster ras = new Raster();
      Assert.IsFalse(ras.IsCompatibleWith(testRaster), "rasters not compatible");
      ras.resize(10, 5);
      ras.cellSize = 250;
      ras.xllCorner = XLL;
      ras.yllCorner = YLL;
      Assert.IsTrue(ras.IsCompatibleWith(testRaster), "rasters compatible");
      Raster blank = (Raster)testRaster.blankData();
      Assert.IsTrue(blank.IsCompatibleWith(testRaster), "blank raster compatible");
    }
    /// <summary>
    /// resize(6, 10) gives 6 rows and 10 columns, so east = 50 + 10 x 10 = 150 and north = 100 + 6
    /// x 10 = 160, while west and south are the lower-left corner itself.
    /// </summary>
    [Test]
    public void testExtent() {
      Raster ras = new Raster();
      ras.resize(6, 10);
      ras.xllCorner = 50;
      ras.yllCorner = 100;
      ras.cellSize = 10;
      Assert.AreEqual( ras.west, 50, "west");
      Assert.AreEqual( ras.east, 150, "east");
      Assert.AreEqual( ras.north, 160, "north");
      Assert.AreEqual( ras.south, 100, "south");
    }

    /// <summary>
    /// extractRasterTemplate(2) keeps the cells equal to 2 and nulls the rest, and trim then
    /// shrinks the raster to the box around the non-null cells: source rows 1 to 3 and columns 1 to
    /// 4.
    /// </summary>
    [Test]
    public void testExtractRasterTemplate() {
      RasterCell cell = new RasterCell(0, 0);
      Raster ras = createTestRaster(); // make a 5x5 raster.
      Raster clip = ras.extractRasterTemplate(2);  // make a template of the 2s
      clip.trim(); // trim the whitespace 
      //test to see that blank values are trimmed.

      Assert.AreEqual(4.0, clip.Columns, 0, "Raster width");
      Assert.AreEqual(3.0, clip.Rows, 0, "Raster height");

      //check region corners
      cell.Column = 1;
      cell.Row = 0;

      // Clip row r, column c is source row r+1, column c+1, so this cell is source cell (1,2).
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);
      cell.Column = 2;

      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);
      cell.Column = 1;
      cell.Row = 1;
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);

      cell.Column = 2;
      cell.Row = 1;
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);

      cell.Column = 3;
      cell.Row = 1;
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);
      cell.Column = 0;
      cell.Row = 2;
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);
      cell.Column = 1;
      cell.Row = 2;
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);
      cell.Column = 2;
      cell.Row = 2;
      Assert.AreEqual(2.0, clip.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);

      //check region edges..

      cell.Column = 0;
      // These four corners are null because their source cells (1,1), (2,1), (1,4) and (3,4) hold
      // 1, 1, 3 and 4 rather than 2.
      cell.Row = 0;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, clip.getCell(cell), 0, "Cell value");
      cell.Column = 0;
      cell.Row = 1;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, clip.getCell(cell), 0, "Cell value");
      cell.Column = 3;
      cell.Row = 0;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, clip.getCell(cell), 0, "Cell value");
      cell.Column = 3;
      cell.Row = 2;
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, clip.getCell(cell), 0, "Cell value");

      //check dimensions
      Assert.AreEqual(18, clip.xllCorner, 0, "xllcorner");
      // The lower-left corner moves to x 15 + 1 x 3 = 18 and y 36 + 1 x 3 = 39, because trimming
      // removed one column on the west and one row (source row 4) on the south.
      Assert.AreEqual(39.0, clip.yllCorner, 0, "yllcorner");
      Assert.AreEqual(3, clip.cellSize, 0, "cellsize");
    }

    /// <summary>
    /// With cell size 50 and corner (10, 6), the raster spans x 10 to 260 and y 6 to 256. Each
    /// probe is the lower-left corner of a cell: (10, 206) falls in row 0, column 0, and (10, 6)
    /// falls in row 4.
    /// </summary>
    [Test]
    public void testGetCellForCoordinate() {
      Raster ras = new Raster(5, 5);
      ras.cellSize = 50;
      ras.xllCorner = 10;
      ras.yllCorner = 6;
      Assert.AreEqual(ras.cellForCoordinate(new Coordinate(ras.west, ras.north - ras.cellSize)),
          new RasterCell(0, 0), "Top Left corner is [r0,c0]");
      Assert.AreEqual(ras.cellForCoordinate(new Coordinate(ras.west, ras.south)),
          new RasterCell(4, 0), "Bottom Left corner is [r4,c0]");
      Assert.AreEqual(ras.cellForCoordinate(new Coordinate(ras.east - ras.cellSize, ras.north - ras.cellSize)),
          new RasterCell(0, 4), "Top Right corner is [r0,c4]");
      Assert.AreEqual(ras.cellForCoordinate(new Coordinate(ras.east - ras.cellSize, ras.south)),
          new RasterCell(4, 4), "Bottom Right corner is [r4,c4]");
    }

    /// <summary>
    /// Category("Slow") lets NUnit runs include or exclude this test by category.
    /// </summary>
    [Test, Category("Slow")]
    public void testGetCellForCoordinate_2() {
      double west = 138.6, east = 153.6, south = -39.097, north = -24.647;
      double cell_size = 0.05;
      // Sizes traced: columns = round(15 / 0.05 + 1) = 301 and rows = round(14.45 / 0.05 + 1) =
      // 290, so top_row is 289.
      int num_columns = (int)Math.Round((east - west)/cell_size + 1);
      int num_rows = (int)Math.Round((north - south)/cell_size + 1);
      Raster my_ras = new Raster(num_rows, num_columns);
      my_ras.xllCorner = west;
      my_ras.yllCorner = south;
      my_ras.cellSize = 0.05;
      Coordinate my_coordinate = new Coordinate(145.25, -25.697);
      RasterCell my_raster_cell = my_ras.cellForCoordinateUnbounded(my_coordinate);
      int top_row = num_rows - 1;
      // (145.25 - 138.6) / 0.05 = 133 puts the point exactly on a column boundary, and the test
      // expects column 133, not 132; for x 145.2 the same sum gives 132.
      Assert.AreEqual(133, my_raster_cell.Column);
      // (-25.697 + 39.097) / 0.05 = 268 rows up from the south edge; rows count from the top, so
      // the row is 289 - 268 = 21.
      Assert.AreEqual(top_row - 268, my_raster_cell.Row);
      my_coordinate = new Coordinate(145.2, -25.697);
      my_raster_cell = my_ras.cellForCoordinateUnbounded(my_coordinate);
      Assert.AreEqual(132, my_raster_cell.Column);
      Assert.AreEqual(top_row - 268, my_raster_cell.Row);
    }

    /// <summary>
    /// coordinatesForCell returns a cell's lower-left corner, the inverse of the probes in
    /// testGetCellForCoordinate: row 0 gives N = 256 - 50 = 206, and the last column gives E = 260
    /// - 50 = 210.
    /// </summary>
    [Test]
    public void testGetCoordinateForCell() {
      Raster ras = new Raster(5, 5);
      ras.cellSize = 50;
      ras.xllCorner = 10;
      ras.yllCorner = 6;
      RasterCell cell = new RasterCell(0, 0);
      Coordinate coord = new Coordinate(ras.west, ras.north - ras.cellSize);
      Assert.AreEqual(ras.coordinatesForCell(cell), coord, "Top Left corner is " + coord);
      // cell and coord are changed in place, so each step alters only the axis that differs from
      // the previous corner.
      cell.Row = ras.Rows-1;
      coord.N = ras.south;
      Assert.AreEqual(ras.coordinatesForCell(cell), coord, "Bottom Left corner " + coord);
      cell.Column = ras.Columns-1;
      coord.E = ras.east - ras.cellSize;
      Assert.AreEqual(ras.coordinatesForCell(cell), coord, "Bottom Right corner " + coord);
      cell.Row = 0;
      coord.N = ras.north - ras.cellSize;
      Assert.AreEqual(ras.coordinatesForCell(cell), coord, "Top Right corner is " + coord);
    }

    /// <summary>
    /// The 6 x 8 raster of 12-unit cells spans x 50 to 146 and y 100 to 172. Halving doubles the
    /// cell size to 24 and gives 3 rows by 4 columns, which cover the same 96 by 72 extent.
    /// </summary>
    [Test]
    public void testHalve() {
      Raster ras = new Raster(6, 8);
      ras.xllCorner = 50;
      ras.yllCorner = 100;
      ras.cellSize = 12;
      ras.uniform(13);
      Raster halved = ras.halve();
      //extra tests on east and north borders to demonstrate no displacement in outer boundaries
      Assert.AreEqual(ras.east, halved.east, 1e-12,
        "eastern Bound unchanged");
      Assert.AreEqual(ras.west, halved.west, 1e-12,
         "western Bound unchanged");
      Assert.AreEqual(ras.north, halved.north, 1e-12,
         "northern Bound unchanged");
      Assert.AreEqual(ras.south, halved.south, 1e-12,
        "southern Bound unchanged");
      Assert.AreEqual(24, halved.cellSize, 1e-12, "Cellsize doubled");
      Assert.AreEqual(halved.Columns, 4, "Columns halved");
      Assert.AreEqual(halved.Rows, 3, "Rows halved");
      // checkAll comes from the base fixture; a uniform input of 13 must still read 13 in every
      // cell of the coarser grid.
      checkAll(halved, 13);  //check that all values are still the same as was uniformed             
    }

    /// <summary>
    /// Virtual, so derived fixtures can override it. By (row, column), the values are (0,0) = -10,
    /// (0,1) = 10, (1,0) = 15 and (1,1) = 5, so lowest and highest over the list must return (0,0)
    /// and (1,0).
    /// </summary>
    [Test]
    public virtual void testHighAndLow() {
      testRaster.resize(2, 2);
      RasterCell bottom_left = new RasterCell(0, 0);
      RasterCell top_left = new RasterCell(0, 1);
      RasterCell bottom_right = new RasterCell(1, 0);
      RasterCell top_right = new RasterCell(1, 1);
      testRaster.setCell(bottom_left, -10);
      testRaster.setCell(top_left, 10);
      testRaster.setCell(bottom_right, 15);
      testRaster.setCell(top_right, 5);
      ArrayList list = new ArrayList(4);
      list.Add(bottom_left);
      list.Add(top_left);
      list.Add(bottom_right);
      list.Add(top_right);
      Assert.AreEqual(testRaster.lowest(list), bottom_left, "Minimum at ll");
      Assert.AreEqual(testRaster.highest(list), bottom_right, "Maximum at ul");
    }

    /// <summary>
    /// On a 4 x 4 grid of zeros with the four corners nulled, neighbours counts the up to eight
    /// surrounding cells that lie on the grid and are not null. A corner has 3 such cells, all
    /// holding 0. Cell (1,1) has 8, of which only (0,0) is null, giving 7; a null cell still gets
    /// its neighbours listed.
    /// </summary>
    [Test]
    public void testNeighbours() {
      testRaster.resize(4, 4);
      testRaster.NullValue = Data.DEFAULT_NULL_VALUE;
      testRaster.uniform(0);
      RasterCell bottom_left = new RasterCell(0, 0);
      RasterCell top_left = new RasterCell(3, 0);
      RasterCell bottom_right = new RasterCell(0, 3);
      RasterCell top_right = new RasterCell(3, 3);
      testRaster.setCell(bottom_left, testRaster.NullValue);
      testRaster.setCell(top_left, testRaster.NullValue);
      testRaster.setCell(bottom_right, testRaster.NullValue);
      testRaster.setCell(top_right, testRaster.NullValue);
      Assert.AreEqual(testRaster.neighbours(bottom_left).Count, 3, "lower  left corner has 3 neighbours");
      Assert.AreEqual(testRaster.neighbours(top_left).Count, 3, "uppper left corner has 3 neighbours");
      Assert.AreEqual(testRaster.neighbours(bottom_right).Count, 3, "lower  right corner has 3 neighbours");
      Assert.AreEqual(testRaster.neighbours(top_right).Count, 3, "uppper right corner has 3 neighbours");
      Assert.AreEqual(testRaster.neighbours(new RasterCell(1, 1)).Count, 7, "[1,1] has 7 neighbours");
      Assert.IsTrue(!testRaster.neighbours(new RasterCell(1, 1)).Contains(bottom_left), "[0,0] isn't a non-null neighbour of [1,1]");
      Assert.IsTrue(testRaster.neighbours(new RasterCell(1, 1)).Contains(new RasterCell(0, 1)), "[0,1] is a non-null neighbour of [1,1]");
      Assert.IsTrue(testRaster.neighbours(new RasterCell(1, 1)).Contains(new RasterCell(1, 0)), "[1,0] is a non-null neighbour of [1,1]");
    }

    [Test]
    public void testNewRaster() {
      Assert.IsTrue(testRaster.count() == 50);
    }
    /// <summary>
    /// In createTestRaster, (1,1) holds 1, (1,4) holds 3 and (4,4) holds 4, so objectForCell must
    /// map each value through the legend set by setCellObject.
    /// </summary>
    [Test]
    public void testObjectForCell() {
      Raster catRast = createTestRaster1WithCatagories();
      RasterCell aCell = new RasterCell(1,1);
      RasterCell bCell = new RasterCell(1,4);
      RasterCell cCell = new RasterCell(4,4);
      Assert.IsTrue(Object.ReferenceEquals(catRast.objectForCell(aCell),OBJ_FOR_1),"Object for cell finding 1");
      Assert.IsTrue(Object.ReferenceEquals(catRast.objectForCell(bCell), OBJ_FOR_3), "Object for cell finding 3");
      Assert.IsTrue(Object.ReferenceEquals(catRast.objectForCell(cCell), OBJ_FOR_4), "Object for cell finding 4");
    }
    /// <summary>
    /// Even a resize to the same 10 x 5 size discards the data: each of the 50 cells, filled with
    /// its own flat index through Ras[i], must read as NullValue afterwards.
    /// </summary>
    [Test]
    public void testRasterResize() {
      Raster Ras = newTestRaster();
      for (int i = 0; i < Ras.itemCount(); i++) {
        Ras[i] = i;
      }
      Ras.resize(Ras.Rows, Ras.Columns);
      for (int i = 0; i < Ras.itemCount(); i++) {
        Assert.IsTrue(Ras[i] == Ras.NullValue, "Set to null after resize");
      }
    }
    /// <summary>
    /// Growing to 10 x 10 does not carry the old 5s over; every cell, old and new, must read as
    /// NullValue.
    /// </summary>
    [Test]
    public void testResize() {
      for (int i = 0; i < testRaster.count(); i++) {
        testRaster[i] = 5;
      }
      testRaster.resize(10, 10);
      checkAll(testRaster, testRaster.NullValue);
    }

    /// <summary>
    /// Rows count down from the top: with 5 rows of size 1, the row is 4 minus the floor of y. So y
    /// 0.5 gives 4, 4.99 gives 0, 5 gives -1, and -0.1 gives 4 - (-1) = 5. Results outside 0 to 4
    /// are returned as they are.
    /// </summary>
    [Test]
    public void testRowForY() {
      Raster test = new Raster(5,5);
      test.cellSize = 1;
      test.xllCorner = 0;
      test.yllCorner = 0;
      
      Assert.AreEqual(test.rowForY(0), 4, "Row at Y=0 is 4");
      Assert.AreEqual(test.rowForY(0.5), 4, "Row at Y=0.5 is 4");
      Assert.AreEqual(test.rowForY(1), 3, "Row at Y=1 is 3");
      Assert.AreEqual(test.rowForY(5), -1, "Row at Y=5 is -1");
      Assert.AreEqual(test.rowForY(6), -2, "Row at Y=6 is -2");
      Assert.AreEqual(test.rowForY(4.99), 0, "Row at Y=4.99 is 0");

      Assert.AreEqual(test.rowForY(-0.1), 5, "Row at Y=-0.1 is 5");
      Assert.AreEqual(test.rowForY(-0.9), 5, "Row at Y=-0.9 is 5");
      Assert.AreEqual(test.rowForY(-1), 5, "Row at Y=-1 is 5");
    }
    /// <summary>
    /// Confirms createTestRaster built what its summary shows: the 2s in rows 1 to 3 of columns 2
    /// and 3, the extra 2s at (3,1) and (2,4), the corners, and that a new Raster's NullValue
    /// equals Data.DEFAULT_NULL_VALUE.
    /// </summary>
    [Test]
    public void testTestRaster() {
      RasterCell cell = new RasterCell(0, 0);
      Raster ras = createTestRaster();
      //test standard dimensions
      Assert.AreEqual(5.0, ras.Columns, 0, "Raster width");
      Assert.AreEqual(5.0, ras.Rows, 0, "Raster height");
      //test standard data is stored
      for (cell.Column = 2; cell.Column < 4; cell.Column++) {
        for (cell.Row = 1; cell.Row < 4; cell.Row++) {
          Assert.AreEqual(2.0, ras.getCell(cell), 0, "Value of cell with coord " + cell.Row + "," + cell.Column);
        }
      }
      cell.Column = 1;
      cell.Row = 3;
      Assert.AreEqual(2.0, ras.getCell(cell), 0, "Value of cell");
      cell.Column = 4;
      cell.Row = 2;
      Assert.AreEqual(2.0, ras.getCell(cell), 0, "Value of cell");
      //test standard metadata is stored in object
      Assert.AreEqual(15.0, ras.xllCorner, 0, "xllcorner");
      Assert.AreEqual(36.0, ras.yllCorner, 0, "yllcorner");
      Assert.AreEqual(Data.DEFAULT_NULL_VALUE, ras.NullValue, 0, "Null value");
    }

    /// <summary>
    /// ValidCell is false both for a cell off the grid, such as (5,4), whose row 5 is past the last
    /// of 5 rows, and for an on-grid cell holding NullValue. (0,0) is valid while it holds 0 and
    /// stops being valid once it is set to null.
    /// </summary>
    [Test]
    public void testValidCell() {
      testRaster.resize(5, 5);
      testRaster.NullValue = Data.DEFAULT_NULL_VALUE;
      testRaster.uniform(0);
      Assert.IsTrue(testRaster.inside(new RasterCell(0, 0)), "[0,0] is inside");
      Assert.AreEqual(0, testRaster[new RasterCell(0, 0)], 1e-14, "[0,0] == 0");
      Assert.IsTrue(testRaster.ValidCell(new RasterCell(0, 0)), "[0,0] should be Valid");
      Assert.IsTrue(!testRaster.ValidCell(new RasterCell(5, 4)), "[5,4] not valid");
      testRaster.setCell(new RasterCell(0, 0), testRaster.NullValue);
      Assert.IsTrue(!testRaster.ValidCell(new RasterCell(0, 0)), "[0,0] Not Valid");
      Assert.IsTrue(!testRaster.ValidCell(new RasterCell(5, 4)), "[5,4] not valid");
    }
  }
}
