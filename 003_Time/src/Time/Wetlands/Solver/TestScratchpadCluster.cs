/*
 * Tests for the wetland cluster solver, built on a cube-shaped fake geometry (volume h³, area h²)
 * and a straight-line fake relationship f(x) = x / ratio, so each expected number can be worked by
 * hand. Most tests build a ConstantCluster from geometries plus any conveyance or outflow links.
 * They wrap it in a TimeStepCluster with a deltaT and per-cell inputs added through AddCell. They
 * then either evaluate a SolutionCluster at guessed levels or let Engine search for the levels.
 * Mass balance tests check residuals at fixed guesses, conveyance tests call
 * Conveyance.GetFlowFrom directly, and solver tests check that Engine settles on the levels whose
 * cubes match the volumes after flow.
 */
using NUnit.Framework;
using System;
using System.Collections.Generic;
using TIME.Science.Mathematics.Functions;

namespace TIME.Wetlands.Solver {
	
	[TestFixture]
	class TestScratchpadCluster {
		
		private const bool WriteEquilibriumFile = false;
		
		/// <summary>
		/// Selectors for CreateDefaultMultiCellConveyanceCluster: 1 links cell 0 to cell 1 with
		/// only the first direction flag set, 2 with only the second, and 3 with both; any other
		/// value adds no link at all.
		/// </summary>
		private const int UNIDIRECTIONAL_LEFT_TO_RIGHT_ONLY = 1;
		private const int UNIDIRECTIONAL_RIGHT_TO_LEFT_ONLY = 2;
		private const int BIDIRECTIONAL = 3;
		
		#region Derived Outputs
		
		/// <summary>
		/// Fixing cell 0 at height 2 makes SolutionCluster reject any other starting level with an
		/// ArgumentException whose exact message is checked, while a matching level must come back
		/// unchanged from both Level and EstimateNewLevel.
		/// </summary>
		[Test]
		public static void EngineDoesNotViolateFixedHeightRestriction() {
			ICellGeometry[] geometries = CreateDefaultGeometries(1);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0});
			TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
			// No evaporation, rain or inflow, and a last volume of 8, which is the fake geometry's
			// volume at the fixed height 2.
			timeStepCluster.AddCell(0, 0, 0, 0, 8);
			timeStepCluster.FixCell(0, 2);
			
			try {
				new SolutionCluster(timeStepCluster, new double[]{1});
				Assert.Fail("Expected an ArgumentException for a level that differs from the fixed height");
			} catch ( ArgumentException e) {
				Assert.AreEqual("Cell 0 is set to 1 but has a fixed height of 2",e.Message);
			}
			
			SolutionCluster solutionCluster = new SolutionCluster(timeStepCluster, new double[]{2});

			Assert.AreEqual(2, solutionCluster.Level(0));
			Assert.AreEqual(2, solutionCluster.EstimateNewLevel(0));
		}
		
		/// <summary>
		/// Inputs passed to AddCell read back unchanged whatever the guess, while SurfaceArea and
		/// Volume follow the guessed level through FakeStoreGeometry: level 1 gives 1 and 1, level
		/// 2 gives 4 and 8.
		/// </summary>
		[Test]
		public static void CheckCanAccessDataInSingleCellCluster() {
			ICellGeometry[] geometries = CreateDefaultGeometries(1);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0});
			TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
			// The four values after the cell index come back as Evaporation, Rainfall, Inflow and
			// VolumeLastT, in that order.
			timeStepCluster.AddCell(0, 1, 2, 3, 4);

			SolutionCluster solutionCluster1 = new SolutionCluster(timeStepCluster, new double[]{1});
			SolutionCluster solutionCluster2 = new SolutionCluster(timeStepCluster, new double[]{2});

			Assert.AreEqual(solutionCluster1.Evaporation(0), 1);
			Assert.AreEqual(solutionCluster1.Rainfall(0), 2);
			Assert.AreEqual(solutionCluster1.Inflow(0), 3);
			Assert.AreEqual(solutionCluster1.VolumeLastT(0), 4);
			Assert.AreEqual(solutionCluster1.DeltaT(), 1);
			Assert.AreEqual(solutionCluster1.Level(0), 1);
			Assert.AreEqual(solutionCluster1.SurfaceArea(0), 1);
			Assert.AreEqual(solutionCluster1.Volume(0), 1);

			Assert.AreEqual(solutionCluster2.Evaporation(0), 1);
			Assert.AreEqual(solutionCluster2.Rainfall(0), 2);
			Assert.AreEqual(solutionCluster2.Inflow(0), 3);
			Assert.AreEqual(solutionCluster2.VolumeLastT(0), 4);
			Assert.AreEqual(solutionCluster2.DeltaT(), 1);
			Assert.AreEqual(solutionCluster2.Level(0), 2);
			Assert.AreEqual(solutionCluster2.SurfaceArea(0), 4);
			Assert.AreEqual(solutionCluster2.Volume(0), 8);
		}

		/// <summary>
		/// Each index must read its own inputs and level; cell 1 at level 3 gives area 9 and volume
		/// 27.
		/// </summary>
		[Test]
		public static void CheckCanAccessDataInMultiCellCluster() {
			ICellGeometry[] geometries = CreateDefaultGeometries(2);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0, 0});
			TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
			timeStepCluster.AddCell(0, 1, 2, 3, 4);
			timeStepCluster.AddCell(1, 2, 3, 4, 5);

			SolutionCluster solutionCluster1 = new SolutionCluster(timeStepCluster, new double[]{1, 2});
			SolutionCluster solutionCluster2 = new SolutionCluster(timeStepCluster, new double[]{2, 3});

			Assert.AreEqual(1, solutionCluster1.DeltaT());
			Assert.AreEqual(1, solutionCluster1.Evaporation(0));
			Assert.AreEqual(2, solutionCluster1.Rainfall(0));
			Assert.AreEqual(3, solutionCluster1.Inflow(0));
			Assert.AreEqual(4, solutionCluster1.VolumeLastT(0));
			Assert.AreEqual(1, solutionCluster1.Level(0));
			Assert.AreEqual(1, solutionCluster1.SurfaceArea(0));
			Assert.AreEqual(1, solutionCluster1.Volume(0));
			Assert.AreEqual(2, solutionCluster1.Evaporation(1));
			Assert.AreEqual(3, solutionCluster1.Rainfall(1));
			Assert.AreEqual(4, solutionCluster1.Inflow(1));
			Assert.AreEqual(5, solutionCluster1.VolumeLastT(1));
			Assert.AreEqual(2, solutionCluster1.Level(1));
			Assert.AreEqual(4, solutionCluster1.SurfaceArea(1));
			Assert.AreEqual(8, solutionCluster1.Volume(1));

			Assert.AreEqual(1, solutionCluster2.DeltaT());
			Assert.AreEqual(1, solutionCluster2.Evaporation(0));
			Assert.AreEqual(2, solutionCluster2.Rainfall(0));
			Assert.AreEqual(3, solutionCluster2.Inflow(0));
			Assert.AreEqual(4, solutionCluster2.VolumeLastT(0));
			Assert.AreEqual(2, solutionCluster2.Level(0));
			Assert.AreEqual(4, solutionCluster2.SurfaceArea(0));
			Assert.AreEqual(8, solutionCluster2.Volume(0));
			Assert.AreEqual(2, solutionCluster2.Evaporation(1));
			Assert.AreEqual(3, solutionCluster2.Rainfall(1));
			Assert.AreEqual(4, solutionCluster2.Inflow(1));
			Assert.AreEqual(5, solutionCluster2.VolumeLastT(1));
			Assert.AreEqual(3, solutionCluster2.Level(1));
			Assert.AreEqual(9, solutionCluster2.SurfaceArea(1));
			Assert.AreEqual(27, solutionCluster2.Volume(1));
		}

		#region DeltaT

		/// <summary>
		/// The expected residuals fit lastVolume + deltaT × (inflow + (rain − evaporation) × area)
		/// − volume at level 2 (area 4, volume 8): deltaT 1 gives 4 + 7 − 8 = 3, deltaT 2 gives 4 +
		/// 14 − 8 = 10, and deltaT 3 gives 17.
		/// </summary>
		[Test]
		public static void CheckMassBalanceInSingleCellClusterForChangingDeltaT() {

			ICellGeometry[] geometries = CreateDefaultGeometries(1);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0});

			for ( int i = 1 ; i < 4; i++ ) {
				
				// A new TimeStepCluster is built for each deltaT, and every one of them reuses the
				// same ConstantCluster.
				TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, i);
				timeStepCluster.AddCell(0, 1, 2, 3, 4);
			
				SolutionCluster solutionCluster = new SolutionCluster(timeStepCluster, new double[]{2});

				if ( i == 1 ) Assert.AreEqual(3, solutionCluster.MassBalance(0));
				if ( i == 2 ) Assert.AreEqual(10, solutionCluster.MassBalance(0));
				if ( i == 3 ) Assert.AreEqual(17, solutionCluster.MassBalance(0));

			}
		}

		#endregion
		
		#region Inflows
		
		/// <summary>
		/// At deltaT 1, raising inflow by one raises the residual by one: inflow 2 gives 4 + (2 + 8
		/// − 4) − 8 = 2, and inflow 3 gives 3.
		/// </summary>
		[Test]
		public static void CheckMassBalanceInSingleCellClusterForChangingInflow() {

			ICellGeometry[] geometries = CreateDefaultGeometries(1);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0});

			for ( int i = 2 ; i < 4; i++ ) {
				
				TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
				timeStepCluster.AddCell(0, 1, 2, i, 4);
			
				SolutionCluster solutionCluster = new SolutionCluster(timeStepCluster, new double[]{2});

				if ( i == 3 ) Assert.AreEqual(3, solutionCluster.MassBalance(0));
				if ( i == 2 ) Assert.AreEqual(2, solutionCluster.MassBalance(0));

			}
		}

		#endregion


		#region Height

		/// <summary>
		/// Residuals at levels 0 to 3: level 0 gives 4 + 3 = 7, level 1 gives 4 + 3 + 2 − 1 − 1 =
		/// 7, level 2 gives 3, and level 3 (area 9, volume 27) gives 4 + 3 + 18 − 9 − 27 = −11.
		/// With one cell, SumOfSquaresMassBalance is just that residual squared.
		/// </summary>
		[Test]
		public static void CheckMassBalanceInSingleCellClusterForChangingHeight() {

			ICellGeometry[] geometries = CreateDefaultGeometries(1);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0});

			TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
			timeStepCluster.AddCell(0, 1, 2, 3, 4);

			for ( int i = 0; i < 4; i++) {
				double[] guess = {i};
				SolutionCluster solutionCluster = new SolutionCluster(timeStepCluster, guess);
				Console.WriteLine ( "level = " + solutionCluster.Level(0) + "\t mass balance = " + solutionCluster.MassBalance(0));
				if ( i == 0 ) Assert.AreEqual(solutionCluster.MassBalance(0), 7);
				if ( i == 1 ) Assert.AreEqual(solutionCluster.MassBalance(0), 7);
				if ( i == 2 ) Assert.AreEqual(solutionCluster.MassBalance(0), 3);
				if ( i == 3 ) Assert.AreEqual(solutionCluster.MassBalance(0), -11);
				if ( i == 0 ) Assert.AreEqual(solutionCluster.SumOfSquaresMassBalance(), 49);
				if ( i == 1 ) Assert.AreEqual(solutionCluster.SumOfSquaresMassBalance(), 49);
				if ( i == 2 ) Assert.AreEqual(solutionCluster.SumOfSquaresMassBalance(), 9);
				if ( i == 3 ) Assert.AreEqual(solutionCluster.SumOfSquaresMassBalance(), 121);
			}
		}

		#endregion

		#region Height

		/// <summary>
		/// The expected values match 4 − volume − f(level) × deltaT with the outflow f(x) = x taken
		/// at the level, not the volume: level 2 gives 4 − 8 − 2 = −6, and level 3 gives 4 − 27 − 3
		/// = −26.
		/// </summary>
		[Test]
		public static void CheckMassBalanceInSingleCellClusterWithOutflowForChangingHeight() {

			ICellGeometry[] geometries = CreateDefaultGeometries(1);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0});
			theConstantCluster.AddOutflow(0, CreateStandardOutflow());

			TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
			timeStepCluster.AddCell(0, 0, 0, 0, 4);

			for ( int i = 0; i < 4; i++) {
				double[] guess = {i};
				SolutionCluster solutionCluster = new SolutionCluster(timeStepCluster, guess);
				Console.WriteLine ( "level = " + solutionCluster.Level(0) + "\t mass balance = " + solutionCluster.MassBalance(0));
				if ( i == 0 ) Assert.AreEqual(solutionCluster.MassBalance(0), 4);
				if ( i == 1 ) Assert.AreEqual(solutionCluster.MassBalance(0), 2);
				if ( i == 2 ) Assert.AreEqual(solutionCluster.MassBalance(0), -6);
				if ( i == 3 ) Assert.AreEqual(solutionCluster.MassBalance(0), -26);
			}
		}

		#endregion

		/// <summary>
		/// Both cells get the same inputs but guesses one apart, so cell 1 at guess i + 1 repeats
		/// the single-cell residual for that level. For example, level 4 (area 16, volume 64) gives
		/// 4 + 3 + 32 − 16 − 64 = −41, and the sum of squares adds both cells.
		/// </summary>
		[Test]
		public static void CheckMassBalanceInMultiCellCluster() {

			ICellGeometry[] geometries = CreateDefaultGeometries(2);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0, 0});

			TimeStepCluster timeStepCluster = new TimeStepCluster(theConstantCluster, 1d);
			timeStepCluster.AddCell(0, 1, 2, 3, 4);
			timeStepCluster.AddCell(1, 1, 2, 3, 4);

			for ( int i = 0; i < 4; i++) {
				double[] guesses = {i, i + 1};
				SolutionCluster solutionCluster = new SolutionCluster(timeStepCluster, guesses);
				if ( i == 0 ) Assert.AreEqual(7, solutionCluster.MassBalance(0));
				if ( i == 0 ) Assert.AreEqual(7, solutionCluster.MassBalance(1));
				if ( i == 0 ) Assert.AreEqual(7*7+7*7, solutionCluster.SumOfSquaresMassBalance());
				if ( i == 1 ) Assert.AreEqual(7, solutionCluster.MassBalance(0));
				if ( i == 1 ) Assert.AreEqual(3, solutionCluster.MassBalance(1));
				if ( i == 1 ) Assert.AreEqual(7*7+3*3, solutionCluster.SumOfSquaresMassBalance());
				if ( i == 2 ) Assert.AreEqual(3, solutionCluster.MassBalance(0));
				if ( i == 2 ) Assert.AreEqual(-11, solutionCluster.MassBalance(1));
				if ( i == 2 ) Assert.AreEqual(3*3+11*11, solutionCluster.SumOfSquaresMassBalance());
				if ( i == 3 ) Assert.AreEqual(-11, solutionCluster.MassBalance(0));
				if ( i == 3 ) Assert.AreEqual(-41, solutionCluster.MassBalance(1));
				if ( i == 3 ) Assert.AreEqual(11*11+41*41, solutionCluster.SumOfSquaresMassBalance());
			}
		}

		#endregion
		
		#region Conveyance
		
		/// <summary>
		/// The expected flows match f(w × a + (1 − w) × b) × (a − b), with f(x) = x / 1000, weight
		/// w = 0.5, and a and b the first two arguments: (2, 1) gives f(1.5) × 1 = 0.0015. The
		/// third argument picks the cell, and in each case below cell 1 gets the negated value of
		/// cell 0.
		/// </summary>
		[Test, Category("UnitTest")]
		public void TestSimpleConveyance() {
			
			Conveyance theConveyance = new Conveyance(0, 1, Relationship, 0.5, true, true);
			
			// Equal levels move nothing, including when both are at 0.
			Assert.AreEqual(0, theConveyance.GetFlowFrom(0,0,0), 0.000000001);
			Assert.AreEqual(0, theConveyance.GetFlowFrom(0,0,1), 0.000000001);
			Assert.AreEqual(0.0005, theConveyance.GetFlowFrom(1,0,0), 0.000000001);
			Assert.AreEqual(-0.0005, theConveyance.GetFlowFrom(1,0,1), 0.000000001);
			Assert.AreEqual(-0.0005, theConveyance.GetFlowFrom(0,1,0), 0.000000001);
			Assert.AreEqual(0.0005, theConveyance.GetFlowFrom(0,1,1), 0.000000001);
			Assert.AreEqual(0.0015, theConveyance.GetFlowFrom(2,1,0), 0.000000001);
			Assert.AreEqual(-0.0015, theConveyance.GetFlowFrom(2,1,1), 0.000000001);
			Assert.AreEqual(-0.0015, theConveyance.GetFlowFrom(1,2,0), 0.000000001);
			Assert.AreEqual(0.0015, theConveyance.GetFlowFrom(1,2,1), 0.000000001);
		}

		/// <summary>
		/// Weight 1 uses only the first level and weight 0 only the second: with (1, 2), weight 1
		/// gives f(1) × −1 = −0.001 and weight 0 gives f(2) × −1 = −0.002.
		/// </summary>
		[Test, Category("UnitTest")]
		public void TestWeightedConveyance() {
			
			Conveyance theConveyance = new Conveyance(0, 1, Relationship, 1, true, true);
			
			Assert.AreEqual(0, theConveyance.GetFlowFrom(0,0,0), 0.000000001);
			Assert.AreEqual(0, theConveyance.GetFlowFrom(0,0,1), 0.000000001);
			Assert.AreEqual(0.0020, theConveyance.GetFlowFrom(2,1,0), 0.000000001);
			Assert.AreEqual(-0.0020, theConveyance.GetFlowFrom(2,1,1), 0.000000001);
			Assert.AreEqual(-0.0010, theConveyance.GetFlowFrom(1,2,0), 0.000000001);
			Assert.AreEqual(0.0010, theConveyance.GetFlowFrom(1,2,1), 0.000000001);

			theConveyance = new Conveyance(0, 1, Relationship, 0, true, true);
			
			Assert.AreEqual(0.0010, theConveyance.GetFlowFrom(2,1,0), 0.000000001);
			Assert.AreEqual(-0.0010, theConveyance.GetFlowFrom(2,1,1), 0.000000001);
			Assert.AreEqual(-0.0020, theConveyance.GetFlowFrom(1,2,0), 0.000000001);
			Assert.AreEqual(0.0020, theConveyance.GetFlowFrom(1,2,1), 0.000000001);
		}

		#region Directional conveyance
		
		/// <summary>
		/// With only the first flag set, flow passes only when the first level is higher: (2, 1)
		/// still gives 0.0015 and (1, 2) gives 0. With only the second flag set, it passes only
		/// when the second level is higher.
		/// </summary>
		[Category("UnitTest")]
		[Test]
		public void TestDirectionalConveyance() {
			
			Conveyance theConveyance = new Conveyance(0, 1, Relationship, 0.5, true, false);
			
			Assert.AreEqual(0.0015, theConveyance.GetFlowFrom(2,1,0), 0.000000001);
			Assert.AreEqual(-0.0015, theConveyance.GetFlowFrom(2,1,1), 0.000000001);
			Assert.AreEqual(0, theConveyance.GetFlowFrom(1,2,0), 0.000000001);
			Assert.AreEqual(0, theConveyance.GetFlowFrom(1,2,1), 0.000000001);
			
			theConveyance = new Conveyance(0, 1, Relationship, 0.5, false, true);
			
			Assert.AreEqual(0, theConveyance.GetFlowFrom(2,1,0), 0.000000001);
			Assert.AreEqual(0, theConveyance.GetFlowFrom(2,1,1), 0.000000001);
			Assert.AreEqual(-0.0015, theConveyance.GetFlowFrom(1,2,0), 0.000000001);
			Assert.AreEqual(0.0015, theConveyance.GetFlowFrom(1,2,1), 0.000000001);
		}
		
		#endregion
		
		/// <summary>
		/// Each set of levels comes with last volumes that differ from level³ by exactly what the
		/// link moves in one step, so both residuals must be zero. For example, 1000.016 against
		/// 10³ and 215.984 against 6³ show 0.016 leaving the higher cell, and swapping the cells
		/// swaps the direction. Equal levels use last volumes of exactly level³.
		/// </summary>
		[Test]
		public static void CheckMassBalanceInMultiCellConveyanceCluster() {
			ParamaterisedCheckMassBalanceInMultiCellConveyanceCluster(0, 0, 0, 0);
			ParamaterisedCheckMassBalanceInMultiCellConveyanceCluster(1, 1, 1, 1);
			ParamaterisedCheckMassBalanceInMultiCellConveyanceCluster(10, 1000.016, 6, 215.984);
			ParamaterisedCheckMassBalanceInMultiCellConveyanceCluster(6, 215.984, 10, 1000.016);
		}
		
		[Test]
		public static void CheckEquilibriumUsingTimeStepDecomposition() {
			
			// 60·60·24·10 gives 864000 as the length of the single time step handed to
			// Engine.Solve.
			double time = 60*60*24*10;
			
			TimeStepCluster theCluster = CreateDefaultMultiCellConveyanceCluster(time, BIDIRECTIONAL);
			theCluster.AddCell(0,0,0,0,8000);
			theCluster.AddCell(1,0,0,0,0);
			// Only the per-cell summed residuals are printed; nothing in this test is asserted.
			List<SolutionCluster> solutionClusters = Engine.Solve(theCluster, new double[]{0,0}, 10, 0.0001, false, true, "1", 0.0001);
			
			double mb1 = SolutionCluster.SumMassBalance(solutionClusters,0);
			double mb2 = SolutionCluster.SumMassBalance(solutionClusters,1);
			double ssmb = SolutionCluster.SumMassBalance(solutionClusters);
			Console.WriteLine("MB1 = " + mb1);
			Console.WriteLine("MB2 = " + mb2);
		}
		
		
		[Category("IntegrationTest")]
		[Test]
		public static void TestEqulibirium() {
			// Starts from 8000 (level 20) in cell 0 and an empty cell 1, with steps of 864 and a
			// stopping gap of 1e-12.
			IterativeEqulibiriumTest(864, 8000, 0, 0.000000000001, false, true);
		}
		
		/// <summary>
		/// Steps the two-cell link forward one solve at a time, each step starting from the
		/// previous step's solved volumes, until the volumes meet. Each step must move equal and
		/// opposite flow through the two ends of the link and keep both residuals within 1. The
		/// step length halves whenever the volume gap fails to shrink, and the last assertion fails
		/// if the loop stopped because the step fell to Double.Epsilon.
		/// </summary>
		private static void IterativeEqulibiriumTest(double time = 864, double lastVolume1 = 8000, double lastVolume2 = 0, double precisison = 0.000000000001, bool printDebug = false, bool printCSV = false) {

			if (printCSV) {
				Console.WriteLine("level1,lastVolume1,volume1,level2,lastVolume2,volume2,flow,new difference,time,mb1,mb2");
			}

			// Starts one above the first gap, so the first step never counts as a failure to
			// shrink and never halves the step.
			double lastSumOfDifferences = Math.Abs(lastVolume1 - lastVolume2) + 1;
			bool continueToLookForEquilibrium = true;
			double totalTimeThusFar = 0;

			while (continueToLookForEquilibrium) {
				// Setup with the initial conditions
				TimeStepCluster highCluster = CreateDefaultMultiCellConveyanceCluster(time);
				highCluster.AddCell(0, 0, 0, 0, lastVolume1);
				highCluster.AddCell(1, 0, 0, 0, lastVolume2);
                    
				if (printDebug) {
					Console.WriteLine("testing\t[" + lastVolume1 + "]\t->[" + lastVolume2 + "]\t");
				}
				// Actually work out what the equilibrium is
				SolutionCluster theSolution = Engine.SolveForSingleTimeStep(highCluster, new double[]{0, 0}, 30, 0.000000000000001, false);
                   
				// Update the totals
				totalTimeThusFar = totalTimeThusFar + time;
				double mb1 = theSolution.MassBalance(0);
				double mb2 = theSolution.MassBalance(1);
				double level1 = theSolution.Level(0);
				double level2 = theSolution.Level(1);
				double volume1 = theSolution.Volume(0);
				double volume2 = theSolution.Volume(1);
				// Scaling Conveyance(0) by the step length gives the volume moved, which is
				// checked below against the other end of the link.
				double flow = theSolution.Conveyance(0) * time;
				// Holds the absolute gap between this step's starting volumes, not the solved
				// ones; it is squared only in the third stop test below.
				double sumOfDifferencesInVolumeSquared = Math.Abs(lastVolume1 - lastVolume2);
				
				// Write output lines
				if (printCSV) {
					Console.WriteLine(level1 + "," +
					                  lastVolume1 + "," +
					                  volume1 + "," +
					                  level2 + "," +
					                  lastVolume2 + "," +
					                  volume2 + "," +
					                  flow + "," +
					                  sumOfDifferencesInVolumeSquared + "," +
					                  time + "," +
					                  mb1 + "," +
					                  mb2);
				}
				
				if(printDebug) {
					Console.WriteLine("[" + lastVolume1 + "]\t->(" + flow + ")->\t[" + lastVolume2 + "]" + "\tdif=" + Math.Abs(lastVolume1 - lastVolume2) + "\t total=" + (lastVolume1 + lastVolume2));
				}
				
				// Flow at one end must equal the negated flow at the other end within 1e-5.
				Assert.AreEqual(flow, theSolution.Conveyance(1) * -(time), 0.00001);
				Assert.AreEqual(0, mb1, 1);
				Assert.AreEqual(0, mb2, 1);
				// The loop stops when the gap is at most 1e-12, when the step length is no longer
				// above Double.Epsilon, or when the squared gap no longer exceeds the step's
				// summed squared residuals.
				if (sumOfDifferencesInVolumeSquared <= 0.000000000001) {
					continueToLookForEquilibrium = false;
				} else if (time <= Double.Epsilon) {
					continueToLookForEquilibrium = false;
				} else if (sumOfDifferencesInVolumeSquared * sumOfDifferencesInVolumeSquared <= theSolution.SumOfSquaresMassBalance()) {
					continueToLookForEquilibrium = false;
				}

				// The solved volumes become the next step's starting volumes, and halving compares
				// this step's starting gap with the previous step's starting gap.
				if (continueToLookForEquilibrium) {
					lastVolume1 = volume1;
					lastVolume2 = volume2;
					if (sumOfDifferencesInVolumeSquared >= lastSumOfDifferences) {
						time = time/2;
						if ( printDebug ) {
							Console.WriteLine("time = "+time);
						}
					}
					lastSumOfDifferences = sumOfDifferencesInVolumeSquared;
				}				
			}
			// Fails the test if the loop ended through the step-length guard rather than by
			// closing the gap.
			Assert.IsTrue(time > Double.Epsilon);
		}
		
		/// <summary>
		/// Uses deltaT 1 and the bidirectional link, with no evaporation, rain or inflow, so any
		/// residual comes from the conveyance alone.
		/// </summary>
		private static void ParamaterisedCheckMassBalanceInMultiCellConveyanceCluster(double level1, double lastVolume1, double level2, double lastVolume2) {
			TimeStepCluster theCluster = CreateDefaultMultiCellConveyanceCluster();
			theCluster.AddCell(0, 0, 0, 0, lastVolume1);
			theCluster.AddCell(1, 0, 0, 0, lastVolume2);
			double[] guesses = {level1, level2};
			SolutionCluster solutionCluster = new SolutionCluster(theCluster, guesses);
			Assert.AreEqual(0, solutionCluster.MassBalance(0), 0.000000001);
			Assert.AreEqual(0, solutionCluster.MassBalance(1), 0.000000001);
		}

		/// <summary>
		/// Two fake cells with a single 0→1 link using f(x) = x / 1000. directionalBehaviour is
		/// compared against the int selectors above, so the default 3 sets both direction flags.
		/// </summary>
		private static TimeStepCluster CreateDefaultMultiCellConveyanceCluster(double deltaT = 1, double directionalBehaviour = 3) {
			ICellGeometry[] geometries = CreateDefaultGeometries(2);
			ConstantCluster theConstantCluster = new ConstantCluster(geometries, new double[]{0, 0});
			if ( directionalBehaviour == BIDIRECTIONAL ) {
				theConstantCluster.AddConveyanceLink(0, 1, CreateDefaultConveyanceRelationship(), true, true);
			} else if ( directionalBehaviour == UNIDIRECTIONAL_LEFT_TO_RIGHT_ONLY ) {
				theConstantCluster.AddConveyanceLink(0, 1, CreateDefaultConveyanceRelationship(), true, false);
			} else if ( directionalBehaviour == UNIDIRECTIONAL_RIGHT_TO_LEFT_ONLY ) {
				theConstantCluster.AddConveyanceLink(0, 1, CreateDefaultConveyanceRelationship(), false, true);
			}
			return new TimeStepCluster(theConstantCluster, deltaT);
		}

		/// <summary>
		/// Shared by the direct Conveyance tests; a ratio of 1000 turns levels of a few units into
		/// the small flows expected there.
		/// </summary>
		private static readonly FakeLinearPerPartFunction Relationship = new FakeLinearPerPartFunction(1000);

		/// <summary>
		/// Replaces the piecewise lookup with a straight line through the origin, f(x) = x / Ratio,
		/// so results can be worked by hand; a Ratio of 0 gives infinity or NaN under double
		/// division.
		/// </summary>
		class FakeLinearPerPartFunction : LinearPerPartFunction {
			private double Ratio;
			
			internal FakeLinearPerPartFunction(double ratio) {
				Ratio = ratio;
			}
			
			public override double f(double x) {
				return x/Ratio;
			}
		}

		/// <summary>
		/// Returns a fresh instance for each link, with the same ratio of 1000 as Relationship.
		/// </summary>
		private static LinearPerPartFunction CreateDefaultConveyanceRelationship() {
			return new FakeLinearPerPartFunction ( 1000 );
		}
		
		/// <summary>
		/// A ratio of 1 makes the outflow equal to its input, so level 2 gives an outflow of 2.
		/// </summary>
		private static LinearPerPartFunction CreateStandardOutflow() {
			return new FakeLinearPerPartFunction ( 1 );
		}

		#endregion

		/// <summary>
		/// Starting guesses run from 0 to 6 for cell 0 and are 0 or 2 for cell 1, and from each of
		/// them Engine must settle on levels 3 and 2 within 1e-7. The last volumes 27.0025 and
		/// 7.9975 are 3³ and 2³ offset by the 0.0025 the link moves from the higher cell in one
		/// step.
		/// </summary>
		[Test]
		public static void CheckFindsCorrectSolutionForMultiCellBidirectionalConveyanceCluster() {
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 3, 27.0025, 3, 2, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 3.1, 27.0025, 3, 2, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 2.9, 27.0025, 3, 2, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 0, 27.0025, 3, 2, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 6, 27.0025, 3, 2, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 0, 27.0025, 3, 0, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 0, 27.0025, 3, 0, 7.9975, 2, 30, 0.00000000000000000000001, 3, false);
		}

		
		[Test]
		[Ignore("Functionality not yet implemented")]
		public static void CheckFindsCorrectSolutionForHeightDifferentiatedMultiCellBidirectionalConveyanceCluster() {
			Assert.Fail("Not yet implemented");
		}

		/// <summary>
		/// Left to right reuses the bidirectional volumes, because cell 0 is higher and its flow is
		/// allowed. Right to left lets nothing leave the higher cell 0, so last volumes of 27 and 8
		/// must already equal 3³ and 2³.
		/// </summary>
		[Test]
		public static void CheckFindsCorrectSolutionForMultiCellUnidirectionalConveyanceCluster() {
			// left to right
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 3, 27.0025, 3, 2, 7.9975, 2, 30, 0.00000000000000000000001, UNIDIRECTIONAL_LEFT_TO_RIGHT_ONLY, true);
			// right to left
			ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster( 3, 27, 3, 2, 8, 2, 30, 0.00000000000000000000001, UNIDIRECTIONAL_RIGHT_TO_LEFT_ONLY, true);
		}

		#region Parameterised Test Methods

		/// <summary>
		/// Runs Engine from the two guesses and checks each level against its target within 1e-7;
		/// maxIterations and massBalancePrecision pass straight through to
		/// Engine.SolveForSingleTimeStep.
		/// </summary>
		private static void ParamaterisedCheckFindsCorrectSolutionForMultiCellConveyanceCluster(double guessLevel1, double volume1, double targetLevel1, double guessLevel2, double volume2, double targetLevel2, double maxIterations, double massBalancePrecision, int directionalBehaviour = 3, bool printDebug = false) {
			SolutionCluster solutionCluster = ParamaterisedFindMassBalance(new double[]{guessLevel1, guessLevel2}, new double[]{volume1, volume2}, new double[]{targetLevel1, targetLevel2}, maxIterations, massBalancePrecision, directionalBehaviour, printDebug);
			Assert.AreEqual(targetLevel1, solutionCluster.Level(0), 0.0000001);
			Assert.AreEqual(targetLevel2, solutionCluster.Level(1), 0.0000001);
		}
		
		/// <summary>
		/// Builds a two-cell cluster with deltaT 1 and the chosen link direction, adds each cell
		/// with only a last volume, and returns Engine's single-step solution. One cell is added
		/// per guess, so lastVolumes must be at least as long as initialGuesses.
		/// </summary>
		private static SolutionCluster ParamaterisedFindMassBalance(double[] initialGuesses, double[] lastVolumes, double[] targets, double maxIterations, double massBalancePrecision, int directionalBehaviour = 3, bool printDebug = false) {
			if (printDebug) {
				Console.Write("looking for answer for ");
				for(int i = 0; i < initialGuesses.Length; i++) {
					Console.Write(initialGuesses[i]+" ");
				}
				Console.WriteLine();
			}
			// The int selector is widened to double to match the helper's parameter, and the
			// values 1 to 3 still compare exactly.
			TimeStepCluster theCluster = CreateDefaultMultiCellConveyanceCluster(1, (double)directionalBehaviour);
			for (int i = 0; i < initialGuesses.Length; i++) {
				theCluster.AddCell(i, 0, 0, 0, lastVolumes[i]);
			}
		   return Engine.SolveForSingleTimeStep(theCluster, initialGuesses, maxIterations, massBalancePrecision, true);
		}
		
		#endregion

		#region Utility Methods

		/// <summary>
		/// Each cell gets its own FakeStoreGeometry instance.
		/// </summary>
		private static ICellGeometry[] CreateDefaultGeometries(int number) {
			ICellGeometry[] geometries = new ICellGeometry[number];
			for ( int i = 0 ; i < number; i++) {
				geometries[i] = new FakeStoreGeometry();
			}
			return geometries;
		}

		/// <summary>
		/// A cube-shaped store with volume h³ and area h², inverted by a cube root: height 3 gives
		/// volume 27 and area 9. Math.Pow returns NaN for a negative volume.
		/// </summary>
		class FakeStoreGeometry : ICellGeometry {

			public double volumeForHeight(double height) {
				return height * height * height;
			}

			public double heightForVolume(double volume) {
				return Math.Pow(volume, 1.0 / 3.0);
			}

			public double surfaceAreaForHeight(double height) {
				return height * height;
			}
		}

		#endregion

	}
}
