/*
 * Tests MultiStageChannelGeometry, a channel cross-section built from stacked stages. Each stage
 * has a base height, a base width and a side slope, given as horizontal run per unit of depth on
 * each side. Areas, wetted perimeters, per-stage perimeters and hydraulic radius are checked
 * against hand-worked values, and discharge and flowDepth must invert each other over a range of
 * depths. deepCopy must also produce stage entries that are distinct objects with equal fields.
 * SetUp gives every test a fresh empty geometry.
 */
using System;
using TIME.Science.Hydrology.Channels;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

namespace TIME.Tests.ScienceTests.Hydrology.Channels
{
	public class TestChannelGeometry: TIMETestCase
	{
		/// <summary>
		/// Wall length per unit depth for a side slope of 1, that is sqrt(1 + 1*1).
		/// </summary>
		private readonly double SQRT_OF_TWO = Math.Sqrt(2.0);

		private MultiStageChannelGeometry _g;

		[SetUp] protected override void SetUp()
		{
			_g = new MultiStageChannelGeometry();
		}

		[TearDown] protected override void TearDown()
		{
			_g = null;
		}
		
		private void assertFlowDepthFctDischarge(double flow_depth)
		{
			try
			{
				double discharge = _g.discharge(flow_depth);
				// Round trip: a depth goes to discharge and back, and must return within
				// TEN_POWER_MINUS_FOUR.
				Assert.AreEqual( flow_depth, _g.flowDepth(discharge), TEN_POWER_MINUS_FOUR,
					"flow depth<->discharge relationship not a bijection, or there is another stuff up!");
			}
			catch( Exception e )
			{
				// Rethrows with the failing depth in the message, keeping the original exception
				// as the inner one.
				throw new Exception("failed for depth=" + flow_depth + " " + e.Message, e);
			}			
		}
		
		/**
		 * wetted area vs depth
		 */
		private void checkWettedArea(double depth, double expected)
		{
			Assert.AreEqual(expected, _g.area(depth), TEN_POWER_MINUS_TWELVE, "Wrong cross-sectional area for depth " + depth);
		}
		
		/**
		 * wetted perimeter vs depth
		 */
		private void checkWettedPerimeter(double depth, double expected)
		{
			Assert.AreEqual(expected, _g.wettedPerimeter(depth), TEN_POWER_MINUS_TWELVE, "Wrong wetted perimeter for depth " + depth);				
		}
		
		/**
		 * wetted perimeter of a single stage vs depth
		 */
		private void checkWettedPerimeter(int stageIndex, double depth, double expected)
		{
			Assert.AreEqual(expected, _g.wettedPerimeter(stageIndex, depth), TEN_POWER_MINUS_TWELVE,
				"Wrong wetted perimeter for stage " + stageIndex + " for depth " + depth);
		}
		
		/**
		 * test cloning MultistageChannelGeometry, including stages
		 */
		[Test] public void testCloningChannelGeometry()
		{
			MultiStageChannelGeometry m1 = new MultiStageChannelGeometry();
			for (var i = 0; i<4; ++i)
				m1.add( (double) i, 3.0 * ((double)i), 1d);
							
			MultiStageChannelGeometry mcpy = m1.deepCopy() as MultiStageChannelGeometry;	
			
			for(var i = 0; i < 4; ++i)
			{
				 StageChannelGeometryEntry originalStage = m1.stage(i), copiedStage = mcpy.stage(i);
				 // Equal fields alone would pass with a shallow copy, so reference inequality is
				 // asserted first.
				 Assert.IsTrue( ! object.ReferenceEquals(originalStage, copiedStage), "Stage description entries not deep cloned: same object!");
				 Assert.AreEqual(originalStage.height, copiedStage.height, TEN_POWER_MINUS_TWELVE, "Incorrect stage entry for height");
				 Assert.AreEqual(originalStage.baseWidth, copiedStage.baseWidth, TEN_POWER_MINUS_TWELVE, "Incorrect stage entry for baseWidth");
				 Assert.AreEqual(originalStage.slope, copiedStage.slope, TEN_POWER_MINUS_TWELVE, "Incorrect stage entry for slope");
			}
		}
		
		[Test] public void testMultistageChannelGeometry()
		{
			// smallest stage entrty is the last added
			StageChannelGeometryEntry smallestStage = new StageChannelGeometryEntry(0, 1, 1);
			_g.add( new StageChannelGeometryEntry(1.0, 4.0, 1.0) );
			_g.add( new StageChannelGeometryEntry(2.0, 7.0, 1.0) );
			_g.add( smallestStage );

			// Stages are added out of order; stage(0) must be the one with the lowest base.
			checkReferenceEquals("Stage at index 0 not expected one: stages should be sorted by height of base!",
				_g.stage(0), smallestStage);
			
			// compute expected results manually
			double evalDepth = 1.5;
			// Stage 0 (width 1, slope 1) holds area 2 at depth 1 with top width 3; stage 1 adds
			// 0.5 of depth at a mean width of (4+5)/2 = 4.5.
			double areaAtEvalDepth = 2.0 + 4.5 * 0.5;
			// Perimeter at 1.5: the stage 0 bottom is 1 and its sides 2*sqrt2. The ledge onto
			// stage 1 is 4 - 3 = 1, and the stage 1 sides add 2*0.5*sqrt2, giving 2 + 3*sqrt2.
			double wetPerimAtEvalDepth = 2.0 + 3.0 * SQRT_OF_TWO;
			
			// At depth 0.5, area is width*d + slope*d*d = 0.5 + 0.25 = 0.75; at 2.5 it is 7 +
			// 7*0.5 + 0.25 = 10.75.
			checkWettedArea(0.5, 0.75);
			checkWettedArea(1.5, areaAtEvalDepth);
			checkWettedArea(2.0, 7.0);
			checkWettedArea(2.5, 10.75);
			checkWettedPerimeter(0.5, 1.0 + SQRT_OF_TWO);
			
			// weird side-by-side computation for wet perim
			checkWettedPerimeter(0, 0.5, 1.0 + SQRT_OF_TWO);
			checkWettedPerimeter(1.5, wetPerimAtEvalDepth);
			// A single stage's perimeter counts the ledge not covered by the stage below plus its
			// own wetted sides: for stage 1 at depth 1.5, that is 1 + 2*0.5*sqrt2.
			checkWettedPerimeter(1, 1.5, 1.0 + SQRT_OF_TWO);
			checkWettedPerimeter(2.0, 2.0 + 4.0 * SQRT_OF_TWO);
			// At exactly 2.0 the 1-wide ledge onto stage 2 (width 7 over a top width of 6) is not
			// yet wetted; just above 2.0 it is counted, adding 1.
			checkWettedPerimeter(2.00000000000003, 3.0 + 4.0 * SQRT_OF_TWO);
			checkWettedPerimeter(2.5, 3.0 + 5.0 * SQRT_OF_TWO);
			
			// hydraulic radius
			Assert.AreEqual(areaAtEvalDepth / wetPerimAtEvalDepth, _g.hydraulicRadius(evalDepth), 
				TEN_POWER_MINUS_TWELVE, "Wrong hydraulic radius");
			
			// consist. i.e. discharge +[ flow depth fct. fct. dis = identity
			for(var depth = 0.0; depth < 3.0; depth +=TEN_POWER_MINUS_ONE)
					assertFlowDepthFctDischarge(depth);
					
			// Now, areas with NonvertcalWalls
			_g.Clear();
			// Sloped case: stage 0 reaches top width 1.1 + 2*0.5 = 2.1 at depth 1, leaving a ledge
			// of 6.6 - 2.1 = 4.5 onto stage 1.
			double b1 = 1.1; double b2 = 6.6;
			double slope1 = 0.5; double slope2 = 3.0;
			_g.add( 0, b1, slope1);
			_g.add( 1, b2, slope2 );	// non-contiguous
			// Each wall length per unit depth is sqrt(1 + slope*slope).
			double wider1 = Math.Sqrt( 1 + slope1 * slope1 );
			double wider2 = Math.Sqrt( 1 + slope2 * slope2 );
			checkWettedPerimeter(0.5,b1 + wider1);
			checkWettedPerimeter(1.5,b1 + 2.0*wider1 + (b2 - b1 - 2.0*slope1) + wider2);
			checkWettedPerimeter(3.0,b1 + 2.0*wider1 + (b2 - b1 - 2.0*slope1) + 4.0*wider2);
			
			double y = 3.0; double x1 = 2.0; double x2 = 1.0;
			// With depth 3, the 1 unit in stage 0 contributes b1*1 + slope1*1*1, and the 2 units
			// in stage 1 contribute b2*2 + slope2*2*2.
			checkWettedArea(y, b1*x2 + slope1*x2 + b2*x1 + x1*slope2*x1);
		}
	}
}
