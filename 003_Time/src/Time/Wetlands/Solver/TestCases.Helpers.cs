/*
 * Test helpers for a wetland water-level solver. Each TestStep overload builds a one-day
 * TimeStepCluster from a ConstantCluster, adds one, two or six cells with their previous volumes
 * and fluxes, solves a single step with the Engine and asserts the resulting levels. Two simple
 * cell geometries and two piecewise-linear level relationships give tests fixed inputs, and
 * TestConveyance checks that the conveyance relationship still yields the expected constant.
 */
using System;
using NUnit.Framework;
using TIME.Science.Mathematics.Functions;

namespace TIME.Wetlands.Solver {
    public partial class TestCases {

        private static void TestStep(String id, ConstantCluster cluster, Double expectedHeight, Double volumeLastT, Double evap = 0.0d, Double rainfall = 0.0d, Double inflow = 0.0d) {
            // we assume a step of exactly 1 day since inflows are defined per day
            var solveable = new TimeStepCluster(cluster, TimeSpan.FromDays(1).TotalSeconds);
            // Argument order is cell index, evaporation, rainfall, inflow, then the volume at the
            // end of the previous step.
            solveable.AddCell(0, evap, rainfall, inflow, volumeLastT);

            // The solver receives one value per cell in the array; the other arguments are the
            // same in all three helpers.
            SolutionCluster solution = Engine.SolveForSingleTimeStep(solveable, new double[] {0}, 30, 0.0000001, true);
            Assert.AreEqual(expectedHeight, solution.Level(0), 0.000001, "error at " + id);
        }

        /// <summary>
        /// Two-cell version: expected levels, previous volumes and fluxes come in pairs, one per
        /// cell, and precision sets the assertion tolerance.
        /// </summary>
        private static void TestStep(String id, ConstantCluster cluster, Double expectedHeight1, Double expectedHeight2, Double volumeLastT1, Double volumeLastT2,
                                     Double evap1 = 0.0d, Double evap2 = 0.0d,
                                     Double rainfall1 = 0.0d, Double rainfall2 = 0.0d,
                                     Double inflow1 = 0.0d, Double inflow2 = 0.0d,
                                     double precision = 0.000001) {
            // we assume a step of exactly 1 day since inflows are defined per day
            var solveable = new TimeStepCluster(cluster, TimeSpan.FromDays(1).TotalSeconds);
            solveable.AddCell(0, evap1, rainfall1, inflow1, volumeLastT1);
            solveable.AddCell(1, evap2, rainfall2, inflow2, volumeLastT2);

            SolutionCluster solution = Engine.SolveForSingleTimeStep(solveable, new double[] {0, 0}, 30, 0.0000001, true);

            // Both mismatches are printed before any assertion runs, because a failure on cell 0
            // would stop the method before cell 1 could be reported.
            if (Math.Abs(expectedHeight1-solution.Level(0)) > precision)
                Console.WriteLine("1\texpected:" + expectedHeight1 + "\tsolution:" + solution.Level(0) + "\tdifference:" + (expectedHeight1-solution.Level(0)) + "\tprecision: " + precision);
            if (Math.Abs(expectedHeight2 - solution.Level(1)) > precision)
                Console.WriteLine("2\texpected:" + expectedHeight2 + "\tsolution:" + solution.Level(1) + "\tdifference:" + (expectedHeight2-solution.Level(1)) + "\tprecision: " + precision);

            Assert.AreEqual(expectedHeight1, solution.Level(0), precision, "error at " + id);
            Assert.AreEqual(expectedHeight2, solution.Level(1), precision, "error at " + id);
        }

        /// <summary>
        /// Six-cell version with no evaporation, rainfall or inflow, so levels change only through
        /// exchange between cells and outflow.
        /// </summary>
        private static void TestStep(String id, ConstantCluster cluster, Double[] expectedHeights, Double[] volumeLastTimeSteps) {
            // assume step size equivalent to 1 day
            Assert.AreEqual(6, volumeLastTimeSteps.Length);
            Assert.AreEqual(6, expectedHeights.Length);
            Assert.AreEqual(6, cluster.CellCount);

            var solveable = new TimeStepCluster(cluster, TimeSpan.FromDays(1).TotalSeconds);
            solveable.AddCell(0, 0, 0, 0, volumeLastTimeSteps[0]);
            solveable.AddCell(1, 0, 0, 0, volumeLastTimeSteps[1]);
            solveable.AddCell(2, 0, 0, 0, volumeLastTimeSteps[2]);
            solveable.AddCell(3, 0, 0, 0, volumeLastTimeSteps[3]);
            solveable.AddCell(4, 0, 0, 0, volumeLastTimeSteps[4]);
            solveable.AddCell(5, 0, 0, 0, volumeLastTimeSteps[5]);

            // Cell 0 gets 5 in this array and the other five cells get 0.
            SolutionCluster solution = Engine.SolveForSingleTimeStep(solveable, new double[] {5, 0, 0, 0, 0, 0}, 30, 0.0000001, true);

            // The tolerance is 0.01 here, far looser than the 0.000001 used in the one- and
            // two-cell helpers.
            Assert.AreEqual(expectedHeights[0], solution.Level(0), 0.01, "error at " + id);
            Assert.AreEqual(expectedHeights[1], solution.Level(1), 0.01, "error at " + id);
            Assert.AreEqual(expectedHeights[2], solution.Level(2), 0.01, "error at " + id);
            Assert.AreEqual(expectedHeights[3], solution.Level(3), 0.01, "error at " + id);
            Assert.AreEqual(expectedHeights[4], solution.Level(4), 0.01, "error at " + id);
            Assert.AreEqual(expectedHeights[5], solution.Level(5), 0.01, "error at " + id);
        }


        /// <summary>
        /// Volume is linear in height, while area grows from 1000 at height 0 to 1,000,000 at
        /// height 10 (99900 × 10 + 1000).
        /// </summary>
        private class PyramidGeometry : ICellGeometry {
            public double volumeForHeight(double height) {
                return 500500d*height;
            }
            
            public double heightForVolume(double volume) {
                return volume/500500;
            }
            
            /// <summary>
            /// Area depends on height and volume does not, so area is not the derivative of volume
            /// here.
            /// </summary>
            public double surfaceAreaForHeight(double height) {
                return height*(double)99900 + 1000;
            }
        }
        
        /// <summary>
        /// A constant area of 1,000,000 means a 1-unit change in height equals 1,000,000 units of
        /// volume; for example, volume 2,500,000 gives height 2.5.
        /// </summary>
        private class CubeGeometry : ICellGeometry {
            public double volumeForHeight(double height) {
                return height*1000000;
            }
            
            public double heightForVolume(double volume) {
                return volume/1000000;
            }
            
            public double surfaceAreaForHeight(double height) {
                return 1000000;
            }
        }
        
        /// <summary>
        /// Returns an array of number separate cube geometries, one per cell.
        /// </summary>
        private static ICellGeometry[] CreateCubicGeometries(int number = 1) {
            ICellGeometry[] retval = new ICellGeometry[number];
            for (int i = 0; i < number; i++) {
                retval[i] = new CubeGeometry();
            }
            return retval;
        }
        
        private static ICellGeometry[] CreatePyramidalGeometries(int number = 1) {
            ICellGeometry[] retval = new ICellGeometry[number];
            for (int i = 0; i < number; i++) {
                retval[i] = new PyramidGeometry();
            }
            return retval;
        }


        /// <summary>
        /// Outflow is 0 at level 0 and TenMegalitresPerDay at level 5.
        /// </summary>
        private static LinearPerPartFunction CreateStandardOutflow() {
            var outflow = new LinearPerPartFunction();
            outflow.Add(0.0d, 0);
            outflow.Add(5.0d, TenMegalitresPerDay);
            return outflow;
        }

        /// <summary>
        /// Conveyance is 0 at 0 and 0.051761 at 2.5.
        /// </summary>
        private static LinearPerPartFunction CreateStandardConveyanceRelationship() {
            var conveyance = new LinearPerPartFunction();
            conveyance.Add(0.0d, 0);
            conveyance.Add(2.5d, 0.051761);
            return conveyance;
        }
        
        
        [Category("IntegrationTest")]
        [Test]
        public static void TestConveyance() {
            // test if the standard conveyance relationship is as expected
            double constantConveyance = 0.1157411145833666;
            LinearPerPartFunction cr = CreateStandardConveyanceRelationship();
            double upperG = 5.0d;
            double lowerG = 0.0d;
            double change = upperG - lowerG;
            double sqrtChange = Math.Sqrt(change);
            // With a weight of 0.5 this is the midpoint, 2.5, which is the second point of the
            // standard relationship, so Qt should be exactly 0.051761.
            double gMid = (upperG*0.5 + lowerG*(1-0.5));
            double Qt = cr.f(gMid);
            
            Assert.AreEqual(0.051761, Qt, 0.000001, "Standard Conveyance Relationship utility method has been altered.");
            
            // Worked example: 0.051761 × √5 ≈ 0.051761 × 2.236068 ≈ 0.1157411, which matches
            // constantConveyance.
            double k = Qt*sqrtChange;
            Console.WriteLine(k / constantConveyance);
            Assert.AreEqual(constantConveyance, k, 0.00000001, "Conveyance expectations of test cases has been violated.");
        }
    }
}
