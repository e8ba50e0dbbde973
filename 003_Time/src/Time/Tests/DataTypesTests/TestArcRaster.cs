/*
 * Loads the soil ASCII grid through ArcAsciiRasterIO, checks its header values and sample cells,
 * and checks that the loaded data can be written back out.
 */
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes.IO;
using TIME.DataTypes.RasterImplementation;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;
using TIME.Management;

namespace TIME.Tests.DataTypesTests
{
	/// <summary>
	/// SetUp gives each test a fresh reader, so no loaded state carries from one test into the
	/// next.
	/// </summary>
	[ TestFixture ]
	public class TestArcRaster
	{
		private ArcAsciiRasterIO arcRaster;


		[SetUp]
		protected void SetUp ()
		{
			arcRaster = new ArcAsciiRasterIO();
		}

		[Test] public void testLoadSoil ()
		{
			string inputFile = AllTests.BasicDataFolder + "soil.asc";
			arcRaster.load( inputFile );
			Raster soil = arcRaster.Raster;
			Assert.AreEqual( 16, soil.Columns, "correct rows" );
			Assert.AreEqual( 16, soil.Rows, "correct columns" );
			Assert.AreEqual( 0, soil.xllCorner, "correct x origin" );
			Assert.AreEqual( 0, soil.yllCorner, "correct y origin" );
			Assert.AreEqual( 1, soil.cellSize, "correct cell size" );
			Assert.AreEqual( -9999, soil.NullValue, "correct null value" );
			// The single index is row times Columns plus column: with 16 columns, [15,0] is 15*16
			// = 240 and [15,10] is 240+10 = 250.
			Assert.AreEqual( 11, soil[0], "cell at origin" );
			Assert.AreEqual( 31, soil[15], "cell at [0,15]" );
			Assert.AreEqual( 29, soil[240], "cell at [15,0]" );
			Assert.AreEqual( 1, soil[250], "cell at [15,10]" );
			Assert.AreEqual( 29, soil[255], "cell at [15,15]" );
		}

		[Test] public void testSave ()
		{
			string inputFile = AllTests.BasicDataFolder + "soil.asc";
			string outputFile = AllTests.BasicDataFolder + "temp.asc";
			arcRaster.load( inputFile );
			Assert.IsTrue( arcRaster.canSave( outputFile ), "can save" );
			// Passes if canSave accepts the path and save raises no exception; the written file is
			// not read back.
			arcRaster.save( outputFile );
		}
	}
}
