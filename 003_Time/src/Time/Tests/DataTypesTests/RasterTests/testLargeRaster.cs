/*
 * Runs one shared set of large-raster checks against several storage strategies. Before each test
 * the abstract base puts the default precision, null value and large-raster type into static
 * settings. It then loads a DEM with a chosen tile size and checks both the raster's state class
 * and known cell values. Each subclass picks a storage type and precision and supplies the state
 * check, and the compressed fixture adds MemoryTile round-trip tests. A separate fixture checks
 * rasters loaded on demand in a paused state.
 */
using NUnit.Framework;
using TIME.Utility;
using TIME.Core;
using TIME.DataTypes;
using TIME.DataTypes.RasterImplementation;
using TIME.DataTypes.IO;
using System.IO;
using TIME.Tests.TestHelpers;
using TIME.Management;

namespace TIME.Tests.DataTypesTests.RasterTests
{
	/// <summary>
	/// Ignored because it is abstract; concrete fixtures below supply precision, null value,
	/// storage type and state check, and inherit every test here.
	/// </summary>
	[IgnoreAttribute( "Abstract Class" )]
	public abstract class TestLargeRaster:TestRaster
	{
		public abstract Precision RasterPrecision{ get; }

		public abstract double NullValue{ get; }

		/// <summary>
		/// Written into the static Raster.LARGE_RASTER_SUPPORT_TYPE before each test, selecting the
		/// storage that confirmRasterStateType then verifies.
		/// </summary>
		public abstract Raster.largeRasterSupportType RasterType{ get; }


		protected abstract void confirmRasterStateType( Raster r );

		/// <summary>
		/// The static settings are written before base.SetUp so anything it builds already uses
		/// them; being static, they stay in force until the next SetUp overwrites them.
		/// </summary>
		[SetUp] override protected void SetUp ()
		{
			Data.SetDefaultPrecision( RasterPrecision, NullValue );
			// With the threshold at zero, testRasterTypeUsedCorrectly expects even the small
			// raster from newTestRaster to get the large-raster state.
			Raster.RASTER_THRESHOLD = 0;
			Raster.LARGE_RASTER_SUPPORT_TYPE = RasterType;
			base.SetUp();
		}


		/// <summary>
		/// Sets the static default tile size, then loads dem.asc from the shared data folder,
		/// asserting the file exists and the reader yields exactly one Raster.
		/// </summary>
		protected Raster loadTestDEM ( int tileWidth, int tileHeight, int threshold )
		{
			Raster.DEFAULT_TILE_WIDTH = tileWidth;
			Raster.DEFAULT_TILE_HEIGHT = tileHeight;

			string demFile = AllTests.BasicDataFolder + "dem.asc";
			Assert.IsTrue( File.Exists( demFile ), "Input file should exist" );
			ArcAsciiRasterIO demRaster = new ArcAsciiRasterIO();
			demRaster.load( demFile );
			Assert.IsTrue( demRaster.dataSets.Length == 1 && demRaster.dataSets[0] is Raster, "Raster loaded incorrectly" );
			Raster r = ( Raster )demRaster.dataSets[0];
			return r;
		}


		[Test] public void testLargeRasterMath ()
		{
		}

		[Test] public void testLargeRasterState ()
		{
			// The four state tests differ only in tile size (4x4, 5x5, 3x3, 3x5) yet expect the
			// same two values, so tiling must not change what a read returns.
			Raster r = loadTestDEM( 4, 4, 10 );
			confirmRasterStateType( r );
			Assert.AreEqual( 151, r[1, 1], "Incorrect value" );
			Assert.AreEqual( 134, r[15, 15], "Incorrect value" );
		}

		[Test] public void testLargeRasterState2 ()
		{
			Raster r = loadTestDEM( 5, 5, 10 );
			confirmRasterStateType( r );
			Assert.AreEqual( 151, r[1, 1], "Incorrect value" );
			Assert.AreEqual( 134, r[15, 15], "Incorrect value" );
		}

		[Test] public void testLargeRasterState3 ()
		{
			Raster r = loadTestDEM( 3, 3, 10 );
			confirmRasterStateType( r );
			Assert.AreEqual( 151, r[1, 1], "Incorrect value" );
			Assert.AreEqual( 134, r[15, 15], "Incorrect value" );
		}

		[Test] public void testLargeRasterState4 ()
		{
			Raster r = loadTestDEM( 3, 5, 10 );
			confirmRasterStateType( r );
			Assert.AreEqual( 151, r[1, 1], "Incorrect value" );
			Assert.AreEqual( 134, r[15, 15], "Incorrect value" );
		}

		[Test] public void testRasterTypeUsedCorrectly ()
		{
			Raster r = newTestRaster();
			confirmRasterStateType( r );
		}
	}

	[TestFixture]
	public class TestCompressedLargeRaster:TestLargeRaster
	{
		public override Raster.largeRasterSupportType RasterType{ get{ return Raster.largeRasterSupportType.CompressedMemory; } }

		public override double NullValue{ get{ return -9999; } }


		protected override void confirmRasterStateType( Raster r )
		{
			Assert.IsTrue( r.State is CompressedRasterState );
		}


		/// <summary>
		/// Builds a 3x3 MemoryTile with all nine cells set to val, the starting point of the tile
		/// tests.
		/// </summary>
		private static MemoryTile createBasicTile ( double val )
		{
			MemoryTile m = new MemoryTile();
			m.resize( 3, 3 );
			m[0, 0] = val; m[0, 1] = val; m[0, 2] = val; m[1, 0] = val; m[1, 1] = val;
			m[1, 2] = val; m[2, 0] = val; m[2, 1] = val; m[2, 2] = val;
			return m;
		}


		public override Precision RasterPrecision{ get{ return Precision.DOUBLE; } }

		[Test] public virtual void testCompressedRasterWithExponent ()
		{
			// Stores a tiny exponent value beside a large one, compresses every tile and reads the
			// tiny value back; at double precision it must match with no tolerance.
			Raster r = loadTestDEM( 3, 5, 250 );
			confirmRasterStateType( r );
			r[1, 1] = 1e-22;
			r[4, 4] = 7777;

			( ( CompressedRasterState )r.State ).compressAllTiles();
			Assert.AreEqual( 1e-22, r[1, 1], "Incorrect Value" );
		}

		[Test] public void testMemoryTileBasic ()
		{
			MemoryTile m = createBasicTile( 1 );
			m.compressData();
			m.uncompressData();
			Assert.AreEqual( 1, m[0, 0], "Value has changed" );
			Assert.AreEqual( 1, m[0, 1], "Value has changed" );
			Assert.AreEqual( 1, m[0, 2], "Value has changed" );
			Assert.AreEqual( 1, m[1, 0], "Value has changed" );
			Assert.AreEqual( 1, m[1, 1], "Value has changed" );
			Assert.AreEqual( 1, m[1, 2], "Value has changed" );
			Assert.AreEqual( 1, m[2, 0], "Value has changed" );
			Assert.AreEqual( 1, m[2, 1], "Value has changed" );
			Assert.AreEqual( 1, m[2, 2], "Value has changed" );
		}

		[Test] public void testMemoryTileDirtyFlag1 ()
		{
			MemoryTile m = createBasicTile( 1 );
			// A write to an uncompressed tile must set dirty, and compressData must clear it.
			m[1, 1] = 2;
			Assert.IsTrue( m.dirty, "Dirty Flag should be set." );
			Assert.IsFalse( m.isCompressed, "Tile should be uncompressed." );
			m.compressData();
			Assert.IsFalse( m.dirty, "Dirty Flag should not be set." );
		}

		[Test] public void testMemoryTileRetainsValue ()
		{
			MemoryTile m = createBasicTile( 1 );
			// One differing cell (6.3 among 1s) must survive a compress and decompress cycle
			// exactly.
			m[1, 1] = 6.3;
			m.compressData();
			m.uncompressData();
			Assert.AreEqual( 6.3, m[1, 1], "Value should not have changed" );
		}
	}

	/// <summary>
	/// Inherits the compressed storage type, null value and tests, changing only to single
	/// precision and the single-precision state class.
	/// </summary>
	public class TestLargeSingleCompressedRasters:TestCompressedLargeRaster
	{
		public override Precision RasterPrecision{ get{ return Precision.SINGLE; } }

		protected override void confirmRasterStateType( Raster r )
		{
			Assert.IsTrue( r.State is SingleCompressedRasterState );
		}

		[Test] public override void testCompressedRasterWithExponent ()
		{
			Raster r = loadTestDEM( 3, 5, 250 );
			confirmRasterStateType( r );
			r[1, 1] = 0.00000000001;
			r[4, 4] = 7777;

			( ( SingleCompressedRasterState )r.State ).compressAllTiles();
			// Uses a tolerance of 1e-12 because a single-precision float cannot hold 1e-11
			// exactly.
			Assert.AreEqual( 0.00000000001, r[1, 1], 0.000000000001, "Incorrect Value" );
		}
	}

	public class TestLargeDiskTriLineRasters:TestLargeRaster
	{
		public override Raster.largeRasterSupportType RasterType{ get{ return Raster.largeRasterSupportType.DiskTriLine; } }

		protected override void confirmRasterStateType( Raster r )
		{
			Assert.IsTrue( r.State is DiskTriLineRasterState );
		}

		public override Precision RasterPrecision{ get{ return Precision.DOUBLE; } }

		public override double NullValue{ get{ return -9999; } }
	}

	public class TestLargeDiskTriLineSingleRasters:TestLargeDiskTriLineRasters
	{
		public override Precision RasterPrecision{ get{ return Precision.SINGLE; } }

		/// <summary>
		/// Adds a precision check to the parent's state-class check, so this variant must use the
		/// tri-line state and report Precision.SINGLE.
		/// </summary>
		protected override void confirmRasterStateType( Raster r )
		{
			base.confirmRasterStateType( r );
			Assert.AreEqual( Precision.SINGLE, r.Precision, "Using Floats rather than Doubles." );
		}
	}

	public class TestMemoryBandDiskRasterState:TestLargeRaster
	{
		public override Raster.largeRasterSupportType RasterType{ get{ return Raster.largeRasterSupportType.MemoryBandDiskRasterState; } }

		protected override void confirmRasterStateType( Raster r )
		{
			Assert.IsTrue( r.State is MemoryBandDiskRasterState );
		}

		public override Precision RasterPrecision{ get{ return Precision.DOUBLE; } }

		public override double NullValue{ get{ return -9999; } }
	}

	public class TestSingleMemoryBandDiskRasterState:TestMemoryBandDiskRasterState
	{
		public override Precision RasterPrecision{ get{ return Precision.SINGLE; } }

		/// <summary>
		/// Chains to the state-class check, then requires the state's SinglePrecisionRaster flag to
		/// be set.
		/// </summary>
		protected override void confirmRasterStateType( Raster r )
		{
			base.confirmRasterStateType( r );
			Assert.IsTrue( ( ( MemoryBandDiskRasterState )r.State ).SinglePrecisionRaster,
				"Using Floats rather than Doubles." );
		}
	}

	[TestFixture]
	public class TestPausedRasterState:TIMETestCase
	{
		private Raster rasterLoaded;
		private string filePath;

		/// <summary>
		/// Each test starts from raster.asc in memory and a binary copy saved beside it in the data
		/// folder.
		/// </summary>
		[SetUp]
		public void Setup ()
		{
			rasterLoaded = ( Raster )NonInteractiveIO.Load( Path.Combine( AllTests.BasicDataFolder, "raster.asc" ) )[0];
			string fileName = "testPausedRasterFile.flt";
			filePath = Path.Combine( AllTests.BasicDataFolder, fileName );
			NonInteractiveIO.Save( filePath, rasterLoaded );
		}


		[Test] [Category( "Slow" )] public void testDelayedLoadingAndSaving ()
		{
			// LOAD_ON_DEMAND is static: the file is written with it off, then it is turned on so
			// the next load yields a paused state.
			ESRIBinaryRasterIO.LOAD_ON_DEMAND = false;
			NonInteractiveIO.Save( filePath, rasterLoaded );
			ESRIBinaryRasterIO.LOAD_ON_DEMAND = true;

			//now load and try saving.
			Raster rasterReloaded = ( Raster )NonInteractiveIO.Load( filePath )[0];
			PausedRasterState pausedState = rasterReloaded.State as PausedRasterState;
			// A fresh load must be sleeping; reading one cell must wake it, and saving and
			// reloading must then give equal data.
			Assert.AreEqual( true, pausedState.Sleeping );
			double temp = rasterReloaded[0, 0];
			Assert.AreEqual( false, pausedState.Sleeping );
			NonInteractiveIO.Save( filePath, rasterReloaded );
			Raster renewRasterReloaded = ( Raster )NonInteractiveIO.Load( filePath )[0];
			TestCaseHelper.AssertDataComparable( "Rasters are not equal?", rasterReloaded, renewRasterReloaded );
			File.Delete( filePath );
		}

		[Test] public void testFilterSwitching ()
		{
			ESRIBinaryRasterIO.LOAD_ON_DEMAND = true; //turn on loading on demand.
			// Installs a paused state on the already loaded raster; saving must then produce a
			// file that reloads equal to the in-memory raster.
			PausedRasterState pausedRasterState = new PausedRasterState( rasterLoaded, new ESRIBinaryRasterIO(),
				Path.Combine( AllTests.BasicDataFolder, "raster.asc" ) );
			rasterLoaded.SetRasterState( pausedRasterState );
			//now save with the paused raster.
			NonInteractiveIO.Save( filePath, rasterLoaded );
			Raster rasterReloaded = ( Raster )NonInteractiveIO.Load( filePath )[0];
			TestCaseHelper.AssertDataComparable( "Rasters are not equal?", rasterLoaded, rasterReloaded );
			File.Delete( filePath );
		}

		[Test] public void testSwappingStatesBetweenRasters ()
		{
		}

		[Test] public void testSave ()
		{
			// Reloads paused with on-demand loading on and saves to a second file without reading
			// any cell first; the twice-reloaded raster must equal the original.
			ESRIBinaryRasterIO.LOAD_ON_DEMAND = false;
			string newFile = filePath;
			NonInteractiveIO.Save( newFile, rasterLoaded );

			ESRIBinaryRasterIO.LOAD_ON_DEMAND = true; //turn on loading on demand.			
			Raster rasterReloaded = ( Raster )NonInteractiveIO.Load( newFile )[0];
			string newRasterFile = Path.Combine( AllTests.BasicDataFolder, "raster.flt" );
			NonInteractiveIO.Save( newRasterFile, rasterReloaded );
			Raster renewRasterReloaded = ( Raster )NonInteractiveIO.Load( newRasterFile )[0];
			TestCaseHelper.AssertDataComparable( "Rasters are not equal?", rasterLoaded, renewRasterReloaded );
			File.Delete( filePath );
		}
	}
}
