/*
 * Checks a ConstantCluster wetland solver against fixed number sequences under NUnit. There is one
 * [Test] method per scenario, each in the IntegrationTest category so runs can include or exclude
 * it. Each method builds one or two cubic or pyramidal geometries and creates a single
 * ConstantCluster from them plus an array holding one zero per geometry. It may then attach an
 * outflow or a conveyance link, and passes that same solver to TestStep again and again with a
 * label and a set of numbers. Each test creates its own solver, which is the only state its calls
 * share. Labels often skip ahead, and the numbers at each label follow the label's number rather
 * than the count of calls made so far.
 */
using System.Linq;
using NUnit.Framework;

namespace TIME.Wetlands.Solver
{
    public partial class TestCases
    {
        /// <summary>
        /// Ten megalitres is 10,000 cubic metres, and 10,000 / 86,400 seconds in a day =
        /// 0.115740740..., so this is that daily volume expressed as a per-second rate. Multiplying
        /// back by 86,400 gives the 10,000 step in storageML between labels in Case_1_2 and
        /// Case_1_3.
        /// </summary>
        private const double TenMegalitresPerDay = 0.11574074074074074;
        /// <summary>
        /// Ten millimetres is 0.01 metres, and 0.01 / 86,400 = 1.1574e-07, so this is that daily
        /// depth expressed in metres per second.
        /// </summary>
        private const double TenMilimetresPerDay = 1.1574074074074074e-07;

        /// <summary>
        /// Single call on a one-geometry cubic setup with the rainfall, evaporation and outflow
        /// arguments all zero. Here timeSecs 5 and storageML 5,000,000 keep the 1,000,000-to-1
        /// ratio that the other cubic cases show between storageML and the preceding timeSecs.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_1()
        {
            // The argument is the number of geometries wanted, and it matches the length of the
            // array given to the constructor on the next line.
            var geometries = CreateCubicGeometries(1);
            // The second argument carries one entry per geometry. Every test here keeps its length
            // equal to the count passed to the geometry factory, and all entries are zero.
            var solver = new ConstantCluster(geometries,
                new double[]{0});

            // These locals are passed positionally, so their order in the TestStep call must match
            // the helper's parameter list.
            double timeSecs = 5;
            double storageML = 5.0e+06;
            double rainfallMmPerHr = 0;
            double evaporationMmPerHr = 0;
            double outflowML = 0;
            // The label string names the step. The solver passed here is the same object used by
            // every later call in this method.
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);
        }

        /// <summary>
        /// Three calls on one cubic solver with only the outflow argument set. Between labels
        /// timeSecs rises by 0.01 and storageML by 10,000. Each storageML is 1,000,000 times the
        /// previous label's timeSecs, for example 5.01 at t=1 becoming 5.01e6 at t=2.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_2()
        {
            var geometries = CreateCubicGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});

            double timeSecs = 5.01;
            double storageML = 5.0e+06;
            double rainfallMmPerHr = 0;
            double evaporationMmPerHr = 0;
            // TenMegalitresPerDay × 86,400 = 10,000, the same amount storageML grows by from each
            // label to the next in this method.
            double outflowML = TenMegalitresPerDay;
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Only the numbers change between calls; the solver is not recreated. Any state it
            // keeps therefore carries from t=1 into t=2.
            timeSecs = 5.02;
            storageML = 5.01e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Continues the pattern: storageML 5.02e6 is 1,000,000 × 5.02, the timeSecs given at
            // t=2.
            timeSecs = 5.03;
            storageML = 5.02e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);
        }
        
        /// <summary>
        /// Pyramidal counterpart of Case_1_2, fed the same outflow constant over many labels.
        /// storageML at label n is about (n − 1) × 10,000; for example, t=2 gives 10,000.0429 and
        /// t=503 gives 5.02e6. Meanwhile timeSecs climbs roughly 0.02 per label, from 0.0199801064
        /// at t=1 to 10.0499521 at t=503.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_3()
        {
            // The shape differs from the cubic cases, so timeSecs no longer tracks storageML by a
            // fixed 1,000,000 factor here.
            var geometries = CreatePyramidalGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});

            // Starts from zero storage at t=1 while timeSecs is already slightly above zero.
            double timeSecs = 0.0199801064;
            double storageML = 0.0;
            double rainfallMmPerHr = 0;
            double evaporationMmPerHr = 0;
            // Every label in this method passes the same outflow constant, with rainfall and
            // evaporation kept at zero.
            double outflowML = TenMegalitresPerDay;
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // storageML 10,000.0429 is one day's worth of TenMegalitresPerDay (0.11574 × 86,400 =
            // 10,000), plus a small remainder.
            timeSecs = 0.0399601288;
            storageML = 10000.0429;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0599401474;
            storageML = 20000.0439;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.079920166;
            storageML = 30000.0439;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=4", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0999001846;
            storageML = 40000.042;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=5", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.11988020299999999;
            storageML = 50000.042;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=6", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.139860229;
            storageML = 60000.0381;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=7", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.15984025600000001;
            storageML = 70000.04579999999;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=8", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // The labels jump from t=8 to t=499 with no calls in between. The numbers still follow
            // the label, since 498 × 10,000 = 4.98e6, so any label edit here needs a matching
            // change to these values.
            timeSecs = 9.97003125;
            storageML = 4.9800009799999995e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=499", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 9.99001172;
            storageML = 4.9900009799999995e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=500", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Here timeSecs first passes 10 and storageML first passes 5,000,000, and the
            // 10,000-per-label pattern holds across both.
            timeSecs = 10.0099912;
            storageML = 5.0000009799999995e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=501", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 10.0299717;
            storageML = 5.0100009799999995e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=502", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Last label in this method: 502 × 10,000 = 5.02e6, which matches the storageML given
            // apart from the small 0.98 remainder carried from earlier labels.
            timeSecs = 10.0499521;
            storageML = 5.0200009799999995e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            outflowML = TenMegalitresPerDay;
            TestStep("t=503", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

        }

        /// <summary>
        /// Pyramidal setup with a rainfall argument and no outflow; storageML falls instead of
        /// rising. It goes from 5.005e6 at t=1 to 4.99502e6 at t=2 and 4.98506e6 at t=3, drops of
        /// about 9,980 and 9,960 that shrink as storage falls. By t=1798 it reaches 134,193.771,
        /// with timeSecs at 0.2676.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_4()
        {
            var geometries = CreatePyramidalGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});

            // The first label already sits near the t=500 numbers of Case_1_3 (timeSecs close to
            // 10, storageML close to 5e6), but this solver is new.
            double timeSecs = 9.98005957;
            double storageML = 5.005e+06;
            // The per-second depth constant is passed unchanged at every label of this method.
            double rainfallMmPerHr = TenMilimetresPerDay;
            double evaporationMmPerHr = 0;
            double outflowML = 0;
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Both timeSecs and storageML decrease from t=1, the reverse of the outflow-driven
            // cases above.
            timeSecs = 9.96015918;
            storageML = 4.99502002e+06;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 9.94029785;
            storageML = 4.98505957e+06;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Jump from t=3 straight to t=1798. The values here belong to that label number, not
            // to the fourth call.
            timeSecs = 0.267565521;
            storageML = 134193.771;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=1798", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);
        }

        /// <summary>
        /// Pyramidal setup with only the evaporation argument nonzero. storageML starts at 0 and
        /// climbs with a growing step per label: 10.02 from t=1 to t=2, about 10.1 per label by
        /// t=10, and about 383 per label between t=1824 and t=1827. timeSecs rises from 2.002e-05
        /// to 0.3753.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_5()
        {
            var geometries = CreatePyramidalGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});

            // At t=1 storageML is 0 while timeSecs is a tiny positive value.
            double timeSecs = 2.002e-05;
            double storageML = 0;
            double rainfallMmPerHr = 0.0;
            // The same per-second depth constant as Case_1_4, but passed in the evaporation slot
            // instead of rainfall.
            double evaporationMmPerHr = TenMilimetresPerDay;
            double outflowML = 0;
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // storageML 10.0200009 is the growth over the first label step from an empty start.
            timeSecs = 4.00823e-05;
            storageML = 10.0200009;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 6.01656e-05;
            storageML = 20.0611837;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 8.03012e-05;
            storageML = 30.1128719;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=4", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // The labels now jump by ten. From t=4 (30.11) to t=10 (90.89) is about 10.1 per
            // label, only slightly more than the first step.
            timeSecs = 0.000201979;
            storageML = 90.8895507;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=10", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.000408073008;
            storageML = 193.839803;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=20", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.000618303239;
            storageML = 298.843592;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=30", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.000832815289;
            storageML = 405.994564;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=40", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00105164623;
            storageML = 515.29634;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=50", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00127489901;
            storageML = 626.8152;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=60", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0015026468;
            storageML = 740.569413;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=70", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00173500097;
            storageML = 856.634796;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=80", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00197203577;
            storageML = 975.03078;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=90", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00221386814;
            storageML = 1095.83068;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=100", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // From here the labels jump by a hundred. The gap per hundred labels widens from about
            // 1,350 (t=100 to t=200) to about 6,700 (t=900 to t=1000).
            timeSecs = 0.0049171648;
            storageML = 2446.12265;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=200", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00821851158;
            storageML = 4095.14952;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=300", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0122501202;
            storageML = 6108.93726;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=400", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0171731358;
            storageML = 8568.01701;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=500", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0231850109;
            storageML = 11570.9333;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=600", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0305264606;
            storageML = 15237.9913;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=700", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0394920616;
            storageML = 19716.3601;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=800", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0504397659;
            storageML = 25184.7305;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=900", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0638095894;
            storageML = 31862.9246;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=1000", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Jump from t=1000 to t=1824, followed by four consecutive labels whose storageML
            // steps are about 382.6, 383.3 and 384.1.
            timeSecs = 0.372964142;
            storageML = 186285.98;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=1824", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.373730042;
            storageML = 186668.549;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=1825", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // The step between consecutive labels keeps growing slightly: 187,051.88 − 186,668.549
            // = 383.33.
            timeSecs = 0.374497406;
            storageML = 187051.88;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=1826", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.375266296;
            storageML = 187435.959;
            rainfallMmPerHr = 0.0;
            evaporationMmPerHr = TenMilimetresPerDay;
            outflowML = 0.0;
            TestStep("t=1827", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);


        }

        /// <summary>
        /// Cubic setup with a rainfall argument; storageML falls by exactly 10,000 per label.
        /// storageML at t=n is 10,000,000 − (n − 1) × 10,000, and timeSecs is 10 − 0.01 × n. Each
        /// storageML also equals 1,000,000 times the previous label's timeSecs. The last two labels
        /// show what happens once the level reaches zero.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_6()
        {
            var geometries = CreateCubicGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});

            // t=1 pairs timeSecs 9.99 (10 − 0.01) with storageML 1.0e7.
            double timeSecs = 9.99;
            double storageML = 1.0e+07;
            // The rainfall slot carries the same constant at every label in this method.
            double rainfallMmPerHr = TenMilimetresPerDay;
            double evaporationMmPerHr = 0;
            double outflowML = 0;
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 9.98;
            storageML = 9.99e+06;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 9.97;
            storageML = 9.98e+06;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Jump from t=3 to t=997. Here 10,000,000 − 996 × 10,000 = 40,000, and 10 − 0.01 × 997
            // = 0.03.
            timeSecs = 0.03;
            storageML = 40000.0;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=997", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.02;
            storageML = 30000.0;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=998", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.01;
            storageML = 20000.0;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=999", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // At t=1000 timeSecs reaches 0 while storageML is 10,000, which is 1,000,000 × the
            // 0.01 given at t=999.
            timeSecs = 0;
            storageML = 10000.0;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=1000", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // The trend would give timeSecs −0.01 at t=1001. Instead timeSecs is held at 0 and
            // storageML is 0 (1,000,000 × 0), so this label covers the case of stepping past
            // empty.
            timeSecs = 0;
            storageML = 0;
            rainfallMmPerHr = TenMilimetresPerDay;
            evaporationMmPerHr = 0;
            outflowML = 0;
            TestStep("t=1001", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

        }
        /// <summary>
        /// Cubic setup with an outflow attached to the solver and all per-call flow arguments zero.
        /// timeSecs shrinks by a near-constant factor of about 0.998004 per label (4.99002002 / 5),
        /// so 5 × 0.998004^1000 ≈ 0.678 matches the t=1000 value. storageML is 1,000,000 × the
        /// previous label's timeSecs throughout.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_7()
        {
            var geometries = CreateCubicGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});
            // The outflow is attached to geometry index 0, the only geometry here. It is added
            // after construction and before the first TestStep call, so it is in place for every
            // label.
            solver.AddOutflow(0, CreateStandardOutflow());


            // The outflowML argument stays 0 here, so the decay below comes from the outflow
            // attached above rather than from this argument.
            double timeSecs = 4.99002002;
            double storageML = 5.0e+06;
            double rainfallMmPerHr = 0;
            double evaporationMmPerHr = 0;
            double outflowML = 0;
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // From here only timeSecs and storageML are reassigned. Rainfall, evaporation and
            // outflowML keep the zeros set for t=1.
            timeSecs = 4.98006006;
            // storageML 4,990,020.02 is 1,000,000 × the 4.99002002 given at t=1.
            storageML = 4.9900200200000005e+06;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.97012012;
            storageML = 4.98006006e+06;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.96019971;
            storageML = 4.97012012e+06;
            TestStep("t=4", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.95029883;
            storageML = 4.96019971e+06;
            TestStep("t=5", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.94041846;
            storageML = 4.95029883e+06;
            TestStep("t=6", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.93055713;
            storageML = 4.94041846e+06;
            TestStep("t=7", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.92071582;
            storageML = 4.930557130000001e+06;
            TestStep("t=8", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.91089404;
            storageML = 4.92071582e+06;
            TestStep("t=9", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.90109229;
            storageML = 4.91089404e+06;
            TestStep("t=10", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Jump from t=10 to t=20. Here 4.90109229 × 0.998004^10 ≈ 4.8042, which agrees with
            // the 4.80413965 given, so the values follow the ten skipped labels.
            timeSecs = 4.80413965;
            // storageML 4,813,748.05 matches 1,000,000 × the timeSecs of the unlisted label t=19
            // (4.90109229 × 0.998004^9 ≈ 4.8137).
            storageML = 4.81374805e+06;
            TestStep("t=20", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.70910547;
            storageML = 4.71852393e+06;
            TestStep("t=30", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.61595068;
            storageML = 4.62518262e+06;
            TestStep("t=40", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.52463916;
            storageML = 4.53368848e+06;
            TestStep("t=50", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.43513428;
            storageML = 4.44400439e+06;
            TestStep("t=60", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.34739941;
            storageML = 4.35609424e+06;
            TestStep("t=70", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.26140039;
            storageML = 4.26992334e+06;
            TestStep("t=80", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.17710205;
            storageML = 4.1854565399999996e+06;
            TestStep("t=90", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.09447095;
            storageML = 4.10266016e+06;
            TestStep("t=100", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Hundred-label jumps. A factor of 0.998004^100 ≈ 0.819 takes 4.09447095 to about
            // 3.353, matching 3.35293994.
            timeSecs = 3.35293994;
            storageML = 3.35964551e+06;
            TestStep("t=200", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 2.74570288;
            storageML = 2.75119434e+06;
            TestStep("t=300", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // t=400 is skipped. Two hundred-label factors, 0.819² ≈ 0.671, take 2.74570288 to
            // about 1.841.
            timeSecs = 1.84123254;
            storageML = 1.84491504e+06;
            TestStep("t=500", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 1.50777539;
            storageML = 1.51079102e+06;
            TestStep("t=600", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 1.23470923;
            storageML = 1.23717871e+06;
            TestStep("t=700", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 1.01109662;
            storageML = 1.0131187699999999e+06;
            TestStep("t=800", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.827981018;
            storageML = 829636.963;
            TestStep("t=900", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.678028809;
            storageML = 679384.8879999999;
            TestStep("t=1000", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Jump from t=1000 to t=1827. Here 0.678 × 0.998004^827 ≈ 0.130, in line with
            // 0.129910385.
            timeSecs = 0.129910385;
            storageML = 130170.19699999999;
            TestStep("t=1827", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

        }

        /// <summary>
        /// Pyramidal counterpart of Case_1_7 with the same attached outflow. Both timeSecs and
        /// storageML fall by about 0.99602 per label (4.96027783 / 4.98009961), which is about
        /// 0.671 per hundred labels. At every label storageML is about 502,500 × timeSecs.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_1_8()
        {
            var geometries = CreatePyramidalGeometries(1);
            var solver = new ConstantCluster(geometries,
                new double[]{0});
            // The outflow goes on index 0, the single geometry, before any TestStep call.
            solver.AddOutflow(0, CreateStandardOutflow());

            // 4.98009961 × 502,500 ≈ 2,502,500, the storageML given here. The same ratio holds
            // down to t=1800.
            double timeSecs = 4.98009961;
            double storageML = 2.5025e+06;
            double rainfallMmPerHr = 0;
            double evaporationMmPerHr = 0;
            double outflowML = 0;
            // The three flow arguments are zero for this call, and later calls in this method
            // reuse them unchanged.
            TestStep("t=1", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.96027783;
            storageML = 2.49253979e+06;
            TestStep("t=2", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.94053564;
            storageML = 2.48261914e+06;
            TestStep("t=3", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.92087158;
            storageML = 2.47273804e+06;
            TestStep("t=4", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.90128564;
            storageML = 2.46289624e+06;
            TestStep("t=5", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.88177783;
            storageML = 2.45309351e+06;
            TestStep("t=6", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.86234766;
            storageML = 2.44332983e+06;
            TestStep("t=7", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.84299463;
            storageML = 2.43360498e+06;
            TestStep("t=8", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.82371924;
            storageML = 2.42391895e+06;
            TestStep("t=9", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.80452051;
            storageML = 2.41427148e+06;
            TestStep("t=10", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.61668457;
            storageML = 2.31988403e+06;
            TestStep("t=20", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.43619043;
            storageML = 2.22918604e+06;
            TestStep("t=30", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.26275488;
            storageML = 2.14203442e+06;
            TestStep("t=40", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 4.09609961;
            storageML = 2.0582900400000003e+06;
            TestStep("t=50", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 3.93595898;
            storageML = 1.9778194600000002e+06;
            TestStep("t=60", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 3.78208032;
            storageML = 1.90049536e+06;
            TestStep("t=70", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 3.63421777;
            storageML = 1.82619434e+06;
            TestStep("t=80", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 3.49213599;
            storageML = 1.75479834e+06;
            TestStep("t=90", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 3.3556084;
            storageML = 1.68619324e+06;
            TestStep("t=100", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // From t=100 to t=200: 3.3556084 × 0.671 ≈ 2.252, matching 2.25202295, so the
            // per-hundred factor stays steady.
            timeSecs = 2.25202295;
            storageML = 1.13164148e+06;
            TestStep("t=200", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 1.51138135;
            storageML = 759469.177;
            TestStep("t=300", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 1.01432111;
            storageML = 509696.35000000003;
            TestStep("t=400", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.680733154;
            storageML = 342068.39;
            TestStep("t=500", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.456855103;
            storageML = 229569.687;
            TestStep("t=600", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.306605408;
            storageML = 154069.214;
            TestStep("t=700", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.205769455;
            storageML = 103399.147;
            TestStep("t=800", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.138097153;
            storageML = 69393.8522;
            TestStep("t=900", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0926798325;
            storageML = 46571.6095;
            TestStep("t=1000", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0621990204;
            storageML = 31255.0335;
            TestStep("t=1100", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0417434654;
            storageML = 20976.0704;
            TestStep("t=1200", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0280151978;
            storageML = 14077.6396;
            TestStep("t=1300", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0188009529;
            storageML = 9447.48783;
            TestStep("t=1400", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.0126176348;
            storageML = 6340.37018;
            TestStep("t=1500", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00846809483;
            storageML = 4255.20802;
            TestStep("t=1600", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            timeSecs = 0.00568312407;
            storageML = 2855.7648700000004;
            TestStep("t=1700", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);

            // Last label: 0.00381412196 × 502,500 ≈ 1,916.6, the storageML given.
            timeSecs = 0.00381412196;
            storageML = 1916.59653;
            TestStep("t=1800", solver, timeSecs, storageML, rainfallMmPerHr,
                     evaporationMmPerHr, outflowML);


        }

        /// <summary>
        /// Two pyramidal geometries joined by one conveyance link, driven through the 13-argument
        /// TestStep overload. That overload takes two storages, one outflow, a rainfall,
        /// evaporation and groundwater value per geometry, and a tolerance. At every label timeSecs
        /// + storage0ML is about 5, and storage1ML + outflow0ML is about 2,502,500. Both pairs
        /// reach even halves by t=300 and stay there to t=1800.
        /// </summary>
        [Test]
        [Category("IntegrationTest")]
        public static void Case_2_1()
        {
            // The count is 2, and the array below and the link indices all refer to these two
            // geometries.
            var geometries = CreatePyramidalGeometries(2);
            // One zero per geometry, two entries to match the count above.
            var solver = new ConstantCluster(geometries,
                new double[]{0,0});
            // The link runs from index 0 to index 1 and is added before the first TestStep call,
            // so it applies from t=1 onward.
            solver.AddConveyanceLink(0, 1, CreateStandardConveyanceRelationship(), true, true);

            // At t=1: 4.98009961 + 0.019900341 = 4.99999995, and storage1ML holds the full
            // 2,502,500 while outflow0ML is still 0.
            double timeSecs = 4.98009961;
            double storage0ML = 0.019900341;
            double storage1ML = 2.5025e+06;
            double rainfallMmPerHr = 0;
            double evaporationMmPerHr = 0;
            double groundwaterInflowML = 0;
            double outflow0ML = 0;
            // The tolerance exists only in this overload. It is 1e-6 for most labels and is
            // loosened at t=3 and from t=300 onward.
            double allowedError = 1e-6;
            // Each rainfall, evaporation and groundwater value is passed twice, once per geometry,
            // with the same number for both.
            TestStep("t=1", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.96027881;
            storage0ML = 0.0397210007;
            storage1ML = 2.49253979e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            // outflow0ML 9,960.12 is about 2,502,500 − 2,492,539.79, the storage1ML at this label,
            // so the pair still sums to about 2,502,500.
            outflow0ML = 9960.120200000001;
            allowedError = 1e-6;
            TestStep("t=2", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.94053809;
            storage0ML = 0.0594619865;
            storage1ML = 2.48261963e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 19880.3616;
            // t=3 is the only label before t=300 that uses 1e-5 instead of 1e-6.
            allowedError = 1e-5;
            TestStep("t=3", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.92087646;
            storage0ML = 0.079123291;
            storage1ML = 2.47273926e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 29760.7231;
            allowedError = 1e-6;
            TestStep("t=4", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.90129492;
            storage0ML = 0.0987049179;
            storage1ML = 2.4628986799999997e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 39601.2077;
            allowedError = 1e-6;
            TestStep("t=5", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.88179248;
            storage0ML = 0.118206871;
            storage1ML = 2.4530979e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 49401.813500000004;
            allowedError = 1e-6;
            TestStep("t=6", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.86237012;
            storage0ML = 0.137629135;
            storage1ML = 2.44333716e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 59162.5404;
            allowedError = 1e-6;
            TestStep("t=7", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.84302783;
            storage0ML = 0.156971725;
            storage1ML = 2.43361621e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 68883.3847;
            allowedError = 1e-6;
            TestStep("t=8", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.82376465;
            storage0ML = 0.176234634;
            storage1ML = 2.4239353000000003e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 78564.3463;
            allowedError = 1e-6;
            TestStep("t=9", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.80458154;
            storage0ML = 0.195417877;
            storage1ML = 2.41429419e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 88205.4367;
            allowedError = 1e-6;
            TestStep("t=10", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            // At t=20: 4.61713086 + 0.382868286 ≈ 4.999999, and 2,320,076.42 + 182,423.111 ≈
            // 2,502,499.5, so both sums still hold.
            timeSecs = 4.61713086;
            storage0ML = 0.382868286;
            storage1ML = 2.32007642e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 182423.111;
            allowedError = 1e-6;
            TestStep("t=20", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.43764746;
            storage0ML = 0.56235199;
            storage1ML = 2.22984619e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 272653.44200000004;
            allowedError = 1e-6;
            TestStep("t=30", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.26612988;
            storage0ML = 0.733869873;
            storage1ML = 2.14360303e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 358896.82;
            allowedError = 1e-6;
            TestStep("t=40", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 4.10257666;
            storage0ML = 0.897422791;
            storage1ML = 2.0613461900000002e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 441153.656;
            allowedError = 1e-6;
            TestStep("t=50", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 3.94698779;
            storage0ML = 1.0530116;
            storage1ML = 1.98307532e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 519424.438;
            allowedError = 1e-6;
            TestStep("t=60", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 3.7993623;
            storage0ML = 1.2006377;
            storage1ML = 1.90879016e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 593709.8389999999;
            allowedError = 1e-6;
            TestStep("t=70", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 3.65969897;
            storage0ML = 1.340302;
            storage1ML = 1.8384901099999999e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 664010.315;
            allowedError = 1e-6;
            TestStep("t=80", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 3.52799634;
            storage0ML = 1.47200549;
            storage1ML = 1.77217456e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 730326.294;
            allowedError = 1e-6;
            TestStep("t=90", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 3.40425244;
            storage0ML = 1.59574976;
            storage1ML = 1.70984253e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 792658.569;
            allowedError = 1e-6;
            TestStep("t=100", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            // At t=200 storage1ML is 1,305,350 and outflow0ML is 1,197,151, both close to the
            // 1,251,250 midpoint they settle on next.
            timeSecs = 2.60401685;
            storage0ML = 2.39598608;
            storage1ML = 1.3053501e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 1.19715137e+06;
            allowedError = 1e-6;
            TestStep("t=200", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            // 1.25e6 = average of the next two. The second one is delayed a tad from 
            // the first.
            timeSecs = 2.50000195;
            // 2.49999878 + 2.50000195 = 5.00000073. The timeSecs and storage0ML pair now split
            // their sum of about 5 in half, just as storage1ML and outflow0ML split 2,502,500.
            storage0ML = 2.49999878;
            storage1ML = 1.25125098e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 1.25124939e+06;
            // 1e-4 for every label from here on, so the settled values are given to a looser
            // tolerance than the approach toward them.
            allowedError = 1e-4;
            TestStep("t=300", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            // t=400 repeats the t=300 numbers exactly, so any movement after settling would stand
            // out against these.
            timeSecs = 2.50000195;
            storage0ML = 2.49999878;
            storage1ML = 1.25125098e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 1.25124939e+06;
            allowedError = 1e-4;
            TestStep("t=400", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 2.50000195;
            storage0ML = 2.49999878;
            storage1ML = 1.25125098e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 1.25124939e+06;
            allowedError = 1e-4;
            TestStep("t=500", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 2.50000195;
            storage0ML = 2.49999878;
            storage1ML = 1.25125098e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 1.25124939e+06;
            allowedError = 1e-4;
            TestStep("t=600", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);

            timeSecs = 2.50000195;
            storage0ML = 2.49999878;
            storage1ML = 1.25125098e+06;
            rainfallMmPerHr = 0;
            evaporationMmPerHr = 0;
            groundwaterInflowML = 0;
            outflow0ML = 1.25124939e+06;
            allowedError = 1e-4;
            // Jump from t=600 to t=1800 with the numbers unchanged, covering a long run with
            // nothing changing.
            TestStep("t=1800", solver, timeSecs, storage0ML, storage1ML, outflow0ML,
                     rainfallMmPerHr, rainfallMmPerHr, evaporationMmPerHr, evaporationMmPerHr,
                     groundwaterInflowML, groundwaterInflowML, allowedError);
        }
    }
}
