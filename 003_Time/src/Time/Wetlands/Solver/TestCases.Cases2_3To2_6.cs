/*
 * Runs the water-balance solver through two complete scenarios and holds two unfinished ones. Each
 * runnable case builds a two-cell cluster from a geometry factory and a zero-filled inflow array.
 * It then wires a conveyance link, and in one case an outflow, and calls TestStep repeatedly on
 * that one cluster. Each call passes a label, the expected depth, fraction, volume and flow, six
 * zeros and a tolerance. The cluster is never rebuilt between calls, so each check starts from the
 * state the earlier calls left. The calls must therefore stay in order, and removing or reordering
 * one means recomputing every later reference.
 */
using NUnit.Framework;

namespace TIME.Wetlands.Solver
{
    /// <summary>
    /// Test cases for the solver
    /// </summary>
    public partial class TestCases
    {
        /// <summary>
        /// Test case 2.3.  This is one volume-based cell connected to an outflow by a conveyance link.
        /// Lateral inflow is 0.05 m^s^-1,
        /// see pg 29 of wetlands lib vs code document.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_2_3()
        {
            // Two pyramidal geometries give the cluster cells 0 and 1, so every cell index passed
            // to AddOutflow and AddConveyanceLink below must be 0 or 1.
            ICellGeometry[] geom = CreatePyramidalGeometries(2);

            // A new double array is zero-filled, so both cells receive no lateral inflow in this
            // run; its length matches the two geometries passed with it.
            double[] lateralInflow = new double[2];
            ConstantCluster cluster = new ConstantCluster(geom, lateralInflow);

            // The outflow sits on cell 1, the downstream end of the link added next. This is the
            // only setup difference from Case_2_6 apart from geometry, and with it the fraction
            // peaks and then falls instead of levelling off.
            cluster.AddOutflow(1, CreateStandardOutflow());

            // Links cell 0 to cell 1 with the shared conveyance relationship; the two true flags
            // are passed to the cluster unchanged.
            cluster.AddConveyanceLink(0, 1, CreateStandardConveyanceRelationship(), true, true);

            // In this case each expected volume and flow equal the depth and fraction one step
            // earlier times 500500. At t=1 the volume 2502500 is 5 × 500500 and the flow is 0,
            // matching a depth of 5 and a fraction of 0 before the first step.
            double expectedDepth = 4.98009961;
            double expectedFrac = 0.0198209782;
            double expectedSed = 2502500.0;
            double expectedFlow1 = 0;
            // Every call passes six zeros after the flow and a 1e-6 tolerance. Because the cluster
            // carries over, this first check also fixes the starting point for every later
            // reference.
            TestStep("t=1", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow1, 0, 0, 0, 0, 0, 0, 1e-6);

            // The one-step lag traced: 4.98009961 × 500500 ≈ 2492539.79, the volume expected here,
            // and 0.0198209782 × 500500 ≈ 9920.3997, the flow expected here.
            expectedDepth = 4.96027881;
            expectedFrac = 0.0394834099;
            expectedSed = 2492539.79;
            double expectedFlow2 = 9920.39967;
            TestStep("t=2", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow2, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.94053906;
            expectedFrac = 0.0589877625;
            expectedSed = 2482619.63;
            double expectedFlow3 = 19761.446;
            TestStep("t=3", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow3, 0, 0, 0, 0, 0, 0, 1e-6);

            // Early depth drops shrink slowly, from about 0.0199 per step at t=1 to about 0.0197
            // by t=4, while the fraction rises by a little less each step.
            expectedDepth = 4.92087891;
            expectedFrac = 0.0783345566;
            expectedSed = 2472739.75;
            double expectedFlow4 = 29523.3746;
            TestStep("t=4", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow4, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.90129932;
            expectedFrac = 0.0975242767;
            expectedSed = 2462899.89; // 4.92087891 × 500500, as the rule above says (it read 2462899.0)
            double expectedFlow5 = 39206.4438;
            TestStep("t=5", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow5, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.88180029;
            expectedFrac = 0.116557449;
            expectedSed = 2453100.34;
            double expectedFlow6 = 48810.9016;
            TestStep("t=6", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow6, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.86238184;
            expectedFrac = 0.13543457;
            expectedSed = 2443341.06;
            double expectedFlow7 = 58337.0018;
            TestStep("t=7", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow7, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.84304443;
            expectedFrac = 0.154156174;
            expectedSed = 2433622.07;
            double expectedFlow8 = 67785.0037;
            TestStep("t=8", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow8, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.8237876;
            expectedFrac = 0.172722778;
            expectedSed = 2423943.6;
            double expectedFlow9 = 77155.1666;
            TestStep("t=9", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow9, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.80461182;
            expectedFrac = 0.191134888;
            expectedSed = 2414305.66;
            double expectedFlow10 = 86447.7463;
            TestStep("t=10", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow10, 0, 0, 0, 0, 0, 0, 1e-6);

            // Checkpoints now lie ten time units apart. The depth falls 0.187 from t=10, about ten
            // early single-step drops of roughly 0.0198, so these references describe the state at
            // the labelled time.
            expectedDepth = 4.61731738;
            expectedFrac = 0.366878998;
            expectedSed = 2320158.2;
            double expectedFlow20 = 175165.817;
            TestStep("t=20", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow20, 0, 0, 0, 0, 0, 0, 1e-6);

            // The lag still holds across the wider spacing: 2230083.98 / 500500 ≈ 4.4557. That
            // lies just above the t=30 depth, as expected for the step before t=30, and not near
            // the t=20 depth.
            expectedDepth = 4.43816309;
            expectedFrac = 0.527787964;
            expectedSed = 2230083.98;
            double expectedFlow30 = 256430.206;
            TestStep("t=30", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow30, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.26713623;
            expectedFrac = 0.674455322;
            expectedSed = 2144079.35;
            double expectedFlow40 = 330536.163;
            TestStep("t=40", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow40, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.10416895;
            expectedFrac = 0.807503906;
            expectedSed = 2062113.04;
            double expectedFlow50 = 397794.189;
            TestStep("t=50", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow50, 0, 0, 0, 0, 0, 0, 1e-6);

            // From t=60 on, the flow is held in one reused local instead of a new variable per
            // checkpoint; only the value passed to TestStep matters.
            expectedDepth = 3.94914551;
            expectedFrac = 0.927578918;
            expectedSed = 1984129.39;
            double expectedFlow = 458526.306;
            TestStep("t=60", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // The fraction passes 1 here (1.03534106) and keeps rising while the depth keeps
            // falling.
            expectedDepth = 3.80190918;
            expectedFrac = 1.03534106;
            expectedSed = 1910052.0;
            expectedFlow = 513062.5;
            TestStep("t=70", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 3.66226929;
            expectedFrac = 1.13145984;
            expectedSed = 1839786.74;
            expectedFlow = 561737.549;
            TestStep("t=80", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 3.53000244;
            expectedFrac = 1.21660779;
            expectedSed = 1773223.51;
            expectedFlow = 604888.062;
            TestStep("t=90", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 3.40486133;
            expectedFrac = 1.29145496;
            expectedSed = 1710239.62;
            expectedFlow = 642849.548;
            TestStep("t=100", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 3.28657983;
            expectedFrac = 1.35666577;
            expectedSed = 1650702.76;
            expectedFlow = 675955.078;
            TestStep("t=110", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 3.17487524;
            expectedFrac = 1.4128938;
            expectedSed = 1594471.92;
            expectedFlow = 704532.288;
            TestStep("t=120", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 3.0694519;
            expectedFrac = 1.46077844;
            expectedSed = 1541399.9;
            expectedFlow = 728901.978;
            TestStep("t=130", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 2.97000757;
            expectedFrac = 1.50094312;
            expectedSed = 1491335.69;
            expectedFlow = 749376.953;
            TestStep("t=140", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 2.87623438;
            expectedFrac = 1.53398999;
            expectedSed = 1444125.24;
            expectedFlow = 766259.949;
            TestStep("t=150", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 2.78782227;
            expectedFrac = 1.56050098;
            expectedSed = 1399613.65;
            expectedFlow = 779843.018;
            TestStep("t=160", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 2.7044624;
            expectedFrac = 1.58103271;
            expectedSed = 1357646.12;
            expectedFlow = 790406.189;
            TestStep("t=170", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 2.62584937;
            expectedFrac = 1.59611853;
            expectedSed = 1318069.58;
            expectedFlow = 798217.651;
            TestStep("t=180", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 2.55168359;
            expectedFrac = 1.60626514;
            expectedSed = 1280733.76;
            expectedFlow = 803532.166;
            TestStep("t=190", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // Around t=200 the fraction and flow reach their largest references in this case
            // (1.61195166 and 806591.125). At every later checkpoint both fall, while the depth
            // keeps falling too.
            expectedDepth = 2.48167188;
            expectedFrac = 1.61195166;
            expectedSed = 1245491.33;
            expectedFlow = 806591.125;
            TestStep("t=200", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // Checkpoints now jump by 100 time units. The tolerance stays at 1e-6 through the end
            // of this case, unlike Case_2_6.
            expectedDepth = 1.95354285;
            expectedFrac = 1.50924915;
            expectedSed = 979812.622;
            expectedFlow = 756333.191;
            TestStep("t=300", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 1.60948767;
            expectedFrac = 1.29283521;
            expectedSed = 807009.338;
            expectedFlow = 648188.904;
            TestStep("t=400", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 1.35258228;
            expectedFrac = 1.07736462;
            expectedSed = 678107.605;
            expectedFlow = 540235.535;
            TestStep("t=500", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 1.1476615;
            expectedFrac = 0.890529175;
            expectedSed = 575328.979;
            expectedFlow = 446566.498;
            TestStep("t=600", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.98019873;
            expectedFrac = 0.734586365;
            expectedSed = 491349.579;
            expectedFlow = 368369.537;
            TestStep("t=700", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.84201001;
            expectedFrac = 0.606018127;
            expectedSed = 422055.298;
            expectedFlow = 303894.989;
            TestStep("t=800", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.727367004;
            expectedFrac = 0.500489349;
            expectedSed = 364570.282;
            expectedFlow = 250972.778;
            TestStep("t=900", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.631866821;
            expectedFrac = 0.414018005;
            expectedSed = 316686.035;
            expectedFlow = 207607.346;
            TestStep("t=1000", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.552003052;
            expectedFrac = 0.343202606;
            expectedSed = 276643.463;
            expectedFlow = 172093.46;
            TestStep("t=1100", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.484945099;
            expectedFrac = 0.285204926;
            expectedSed = 243022.873;
            expectedFlow = 143007.614;
            TestStep("t=1200", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.428400543;
            expectedFrac = 0.237685516;
            expectedSed = 214674.591;
            expectedFlow = 119176.811;
            TestStep("t=1300", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.3805065;
            expectedFrac = 0.198720444;
            expectedSed = 190664.383;
            expectedFlow = 99636.1313;
            TestStep("t=1400", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.339749908;
            expectedFrac = 0.166733383;
            expectedSed = 170233.322;
            expectedFlow = 83595.0699;
            TestStep("t=1500", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.304899841;
            expectedFrac = 0.140435043;
            expectedSed = 152763.916;
            expectedFlow = 70407.0435;
            TestStep("t=1600", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 0.274950531;
            expectedFrac = 0.118777016;
            expectedSed = 137751.953;
            expectedFlow = 59546.2914;
            TestStep("t=1700", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // Last check: depth 0.249 and fraction 0.101 are both still falling, so this case ends
            // before any steady state. Any appended check needs references that continue this
            // trajectory.
            expectedDepth = 0.249083191;
            expectedFrac = 0.100901085;
            expectedSed = 124786.598;
            expectedFlow = 50582.2639;
            TestStep("t=1800", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);
     }

        /// <summary>
        /// Test case 2.4.  This is one depth-based cell connected to an outflow by a conveyance link.
        /// Rainfall is 0.05 m^s^-1,
        /// see pg 33 of wetlands lib vs code document.
        /// </summary>
        public static void Case_2_4()
        {
            // Same two-cell pyramidal setup as Case_2_3, but no conveyance link is added, so
            // nothing here connects cell 0 to cell 1.
            ICellGeometry[] geom = CreatePyramidalGeometries(2);

            // As in Case_2_3, the inflow array is all zeros.
            double[] lateralInflow = new double[2];
            ConstantCluster cluster = new ConstantCluster(geom, lateralInflow);

            // Only an outflow on cell 1 is attached before the method stops.
            cluster.AddOutflow(1, CreateStandardOutflow());

            // Assert.Fail throws NUnit's AssertionException, so the cluster is never stepped. The
            // method has no [Test] attribute, so NUnit does not discover it, and it fails only
            // when called directly.
            Assert.Fail("not yet implemented");
        }

        /// <summary>
        /// Test case 2.5.  This is two depth-based cells connected by a link governed 
        /// by a rating curve.
        /// Lateral inflows are 0 m^s^-1,
        /// see pg 37 of wetlands lib vs code document.
        /// </summary>
        public static void Case_2_5()
        {
            // Identical setup to Case_2_4: two pyramidal geometries, zero inflows and an outflow
            // on cell 1, with no link between the cells.
            ICellGeometry[] geom = CreatePyramidalGeometries(2);

            double[] lateralInflow = new double[2];
            ConstantCluster cluster = new ConstantCluster(geom, lateralInflow);

            cluster.AddOutflow(1, CreateStandardOutflow());

            // Ends like Case_2_4: Assert.Fail throws before any step, and without a [Test]
            // attribute NUnit does not run it.
            Assert.Fail("not yet implemented");
        }

        /// <summary>
        /// Test case 2.6.  This is one volume-based cell connected to an outflow by a conveyance link.
        /// Lateral inflow is 0.05 m^s^-1,
        /// see pg 42 of wetlands lib vs code document.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_2_6()
        {
            // Cubic geometries replace the pyramidal ones, and the factor between the lagged depth
            // and the expected volume becomes 1e6 instead of the 500500 seen in Case_2_3.
            ICellGeometry[] geom = CreateCubicGeometries(2);

            // Zero-filled again, so no water enters either cell from outside.
            double[] lateralInflow = new double[2];
            ConstantCluster cluster = new ConstantCluster(geom, lateralInflow);

            // No outflow is attached, so water can only move between the two cells. The expected
            // depth and fraction always sum to about 5 (4.99002002 + 0.00998001957 at t=1,
            // 2.90182935 + 2.09816919 at t=300), and both approach 2.5.
            cluster.AddConveyanceLink(0, 1, CreateStandardConveyanceRelationship(), true, true);

            // As in Case_2_3, volume and flow lag one step. At t=1 the volume 5e+6 is 5 × 1e6 and
            // the flow is 0, the depth and fraction before the first step.
            double expectedDepth = 4.99002002;
            double expectedFrac = 0.00998001957;
            double expectedSed = 5e+6;
            double expectedFlow1 = 0;
            TestStep("t=1", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow1, 0, 0, 0, 0, 0, 0, 1e-6);

            // Lag traced: the volume 4.99002002e+6 is the t=1 depth 4.99002002 × 1e6, and the flow
            // 9980.01957 is the t=1 fraction 0.00998001957 × 1e6.
            expectedDepth = 4.98006006;
            expectedFrac = 0.0199400616;
            expectedSed = 4.99002002e+6;
            double expectedFlow2 = 9980.01957;
            TestStep("t=2", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow2, 0, 0, 0, 0, 0, 0, 1e-6);

            // Early on, the depth's excess over 2.5 shrinks by a factor of roughly 0.996 per step:
            // 2.49002002 at t=1 becomes 2.48006006 at t=2 and 2.47012012 here.
            expectedDepth = 4.97012012;
            expectedFrac = 0.0298801231;
            expectedSed = 4.98006006e+6;
            double expectedFlow3 = 19940.0616;
            TestStep("t=3", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow3, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.9602002;
            expectedFrac = 0.0398002052;
            expectedSed = 4.97012012e+6;
            double expectedFlow4 = 29880.1231;
            TestStep("t=4", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow4, 0, 0, 0, 0, 0, 0, 1e-6);

            expectedDepth = 4.9502998;
            expectedFrac = 0.0497003098;
            expectedSed = 4.96020020e+6;
            double expectedFlow5 = 39800.2052;
            TestStep("t=5", cluster, expectedDepth, expectedFrac,
                expectedSed, expectedFlow5, 0, 0, 0, 0, 0, 0, 1e-6);

            // From here each checkpoint declares fresh locals, but the values follow the same lag;
            // for example, 4.95029980e+6 is the t=5 depth times 1e6.
            double expectedDepth2 = 4.94041943;
            double expectedFrac2 = 0.0595804253;
            double expectedSed2 = 4.95029980e+6;
            double expectedFlow6 = 49700.3098;
            TestStep("t=6", cluster, expectedDepth2, expectedFrac2,
                expectedSed2, expectedFlow6, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth3 = 4.93055908;
            double expectedFrac3 = 0.069440567;
            double expectedSed3 = 4.94041943e+6;
            double expectedFlow7 = 59580.4253;
            TestStep("t=7", cluster, expectedDepth3, expectedFrac3,
                expectedSed3, expectedFlow7, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth4 = 4.92071875;
            double expectedFrac4 = 0.0792807236;
            double expectedSed4 = 4.93055908e+6;
            double expectedFlow8 = 69440.567;
            TestStep("t=8", cluster, expectedDepth4, expectedFrac4,
                expectedSed4, expectedFlow8, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth5 = 4.91089893;
            double expectedFrac5 = 0.0891009064;
            double expectedSed5 = 4.92071875e+6;
            double expectedFlow9 = 79280.7236;
            TestStep("t=9", cluster, expectedDepth5, expectedFrac5,
                expectedSed5, expectedFlow9, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth6 = 4.90109863;
            double expectedFrac6 = 0.0989011078;
            double expectedSed6 = 4.91089893e+6;
            double expectedFlow10 = 89100.9064;
            TestStep("t=10", cluster, expectedDepth6, expectedFrac6,
                expectedSed6, expectedFlow10, 0, 0, 0, 0, 0, 0, 1e-6);

            // Ten-unit checkpoints begin. The depth drops 0.0969 from t=10 (4.90109863 to
            // 4.80419531), about ten early single-step drops of roughly 0.0099.
            double expectedDepth7 = 4.80419531;
            double expectedFrac7 = 0.19580426;
            double expectedSed7 = 4.81379590e+6;
            double expectedFlow20 = 186203.842;
            TestStep("t=20", cluster, expectedDepth7, expectedFrac7,
                expectedSed7, expectedFlow20, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth8 = 4.70929004;
            double expectedFrac8 = 0.290709534;
            double expectedSed8 = 4.71869092e+6;
            double expectedFlow30 = 281308.899;
            TestStep("t=30", cluster, expectedDepth8, expectedFrac8,
                expectedSed8, expectedFlow30, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth9 = 4.61638232;
            double expectedFrac9 = 0.383616821;
            double expectedSed9 = 4.62558301e+6;
            double expectedFlow40 = 374416.016;
            TestStep("t=40", cluster, expectedDepth9, expectedFrac9,
                expectedSed9, expectedFlow40, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth10 = 4.52547363;
            double expectedFrac10 = 0.474526428;
            double expectedSed10 = 4.53447461e+6;
            double expectedFlow50 = 465525.36;
            TestStep("t=50", cluster, expectedDepth10, expectedFrac10,
                expectedSed10, expectedFlow50, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth11 = 4.43656152;
            double expectedFrac11 = 0.56343811;
            double expectedSed11 = 4.44536279e+6;
            // The flow local declared at t=60 is reused by every later checkpoint in this case.
            double expectedFlow = 554636.841;
            TestStep("t=60", cluster, expectedDepth11, expectedFrac11,
                expectedSed11, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth12 = 4.34964697;
            double expectedFrac12 = 0.65035199;
            double expectedSed12 = 4.35824854e+6;
            expectedFlow = 641750.488;
            TestStep("t=70", cluster, expectedDepth12, expectedFrac12,
                expectedSed12, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth13 = 4.26472998;
            double expectedFrac13 = 0.735268494;
            double expectedSed13 = 4.27313184e+6;
            expectedFlow = 726866.699;
            TestStep("t=80", cluster, expectedDepth13, expectedFrac13,
                expectedSed13, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth14 = 4.18181152;
            double expectedFrac14 = 0.818187134;
            double expectedSed14 = 4.19001318e+6;
            expectedFlow = 809985.107;
            TestStep("t=90", cluster, expectedDepth14, expectedFrac14,
                expectedSed14, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth15 = 4.10088965;
            double expectedFrac15 = 0.899108215;
            double expectedSed15 = 4.10889209e+6;
            expectedFlow = 891106.018;
            TestStep("t=100", cluster, expectedDepth15, expectedFrac15,
                expectedSed15, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth16 = 4.02196558;
            double expectedFrac16 = 0.978032043;
            double expectedSed16 = 4.02976807e+6;
            expectedFlow = 970229.553;
            TestStep("t=110", cluster, expectedDepth16, expectedFrac16,
                expectedSed16, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth17 = 3.94504004;
            double expectedFrac17 = 1.0549585;
            double expectedSed17 = 3.95264258e+6;
            expectedFlow = 1.04735571e+6;
            TestStep("t=120", cluster, expectedDepth17, expectedFrac17,
                expectedSed17, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth18 = 3.87011133;
            double expectedFrac18 = 1.12988745;
            double expectedSed18 = 3.8775144e+6;
            expectedFlow = 1.12248438e+6;
            TestStep("t=130", cluster, expectedDepth18, expectedFrac18,
                expectedSed18, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth19 = 3.79718018;
            double expectedFrac19 = 1.20281909;
            double expectedSed19 = 3.8043833e+6;
            expectedFlow = 1.19561584e+6;
            TestStep("t=140", cluster, expectedDepth19, expectedFrac19,
                expectedSed19, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // At t=150 the volume and flow are 3.73324976e+6 and 1.26675012e+6; their sum, about
            // 5e+6, still mirrors the sum of the depth and fraction.
            double expectedDepth20 = 3.72624634;
            double expectedFrac20 = 1.27375366;
            double expectedSed20 = 3.73324976e+6;
            expectedFlow = 1.26675012e+6;
            TestStep("t=150", cluster, expectedDepth20, expectedFrac20,
                expectedSed20, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth21 = 3.65730884;
            double expectedFrac21 = 1.3426908;
            double expectedSed21 = 3.66411279e+6;
            expectedFlow = 1.33588696e+6;
            TestStep("t=160", cluster, expectedDepth21, expectedFrac21,
                expectedSed21, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth22 = 3.59036865;
            double expectedFrac22 = 1.40963123;
            double expectedSed22 = 3.5969729e+6;
            expectedFlow = 1.4030271e+6;
            TestStep("t=170", cluster, expectedDepth22, expectedFrac22,
                expectedSed22, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth23 = 3.52542505;
            double expectedFrac23 = 1.47457434;
            double expectedSed23 = 3.53182959e+6;
            expectedFlow = 1.46816992e+6;
            TestStep("t=180", cluster, expectedDepth23, expectedFrac23,
                expectedSed23, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth24 = 3.46247876;
            double expectedFrac24 = 1.53752063;
            double expectedSed24 = 3.46868359e+6;
            expectedFlow = 1.5313158e+6;
            TestStep("t=190", cluster, expectedDepth24, expectedFrac24,
                expectedSed24, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth25 = 3.40152905;
            double expectedFrac25 = 1.59847021;
            double expectedSed25 = 3.40753418e+6;
            expectedFlow = 1.59246509e+6;
            TestStep("t=200", cluster, expectedDepth25, expectedFrac25,
                expectedSed25, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // Hundred-unit checkpoints: by t=300 the depth's excess over 2.5 has fallen to about
            // 0.40, from 2.5 before the first step.
            double expectedDepth26 = 2.90182935;
            double expectedFrac26 = 2.09816919;
            double expectedSed26 = 2.90583838e+6;
            expectedFlow = 2.09415991e+6;
            TestStep("t=300", cluster, expectedDepth26, expectedFrac26,
                expectedSed26, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            double expectedDepth27 = 2.60160913;
            double expectedFrac27 = 2.39839185;
            double expectedSed27 = 2.60362524e+6;
            expectedFlow = 2.39637573e+6;
            TestStep("t=400", cluster, expectedDepth27, expectedFrac27,
                expectedSed27, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-6);

            // The extra trailing zero leaves the value unchanged at 2.50091626e+6, which is the
            // depth one step earlier times 1e6.
            double expectedDepth28 = 2.50084082;
            double expectedFrac28 = 2.49915894;
            double expectedSed28 = 2.500916260e+6;
            expectedFlow = 2.49908374e+6;
            // The tolerance widens to 1e-4 from this checkpoint on. Here depth and fraction lie
            // within about 0.0009 of 2.5, and volume and flow within about 920 of 2.5e+6.
            TestStep("t=500", cluster, expectedDepth28, expectedFrac28,
                expectedSed28, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-4);

            // By t=600 depth and fraction differ from 2.5 by only about 3e-6 (2.50000293 and
            // 2.49999707) and still sum to 5.
            double expectedDepth29 = 2.50000293;
            double expectedFrac29 = 2.49999707;
            double expectedSed29 = 2.50000293e+6;
            expectedFlow = 2.49999707e+6;
            TestStep("t=600", cluster, expectedDepth29, expectedFrac29,
                expectedSed29, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-4);

            // t=1800 repeats the t=600 references exactly, checking that the cluster holds this
            // steady state for 1200 more time units at the 1e-4 tolerance.
            double expectedDepth30 = 2.50000293;
            double expectedFrac30 = 2.49999707;
            double expectedSed30 = 2.50000293e+6;
            expectedFlow = 2.49999707e+6;
            TestStep("t=1800", cluster, expectedDepth30, expectedFrac30,
                expectedSed30, expectedFlow, 0, 0, 0, 0, 0, 0, 1e-4);
        }
    }
}
