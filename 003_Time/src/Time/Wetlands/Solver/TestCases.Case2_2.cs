/*
 * Builds a two-cell cluster once and then walks it through a long, fixed sequence of TestStep
 * checks, each comparing the cluster against hard-coded expectations. Two geometries from
 * CreatePyramidalGeometries are wrapped in a ConstantCluster with one zero per cell, and a single
 * conveyance link joins cell 0 to cell 1 before the first check. The same cluster variable goes to
 * every call. Within a call, only the label and the two expected pairs change: the four zeros, the
 * zero, TenMegalitresPerDay and the tolerance stay fixed after the first call. Because calls with
 * identical inputs expect different numbers, treat the order of calls as part of the test. Across
 * the run, the expected volume total grows by about 10000 per unit of label.
 */
using TIME.DataTypes;
using NUnit.Framework;
using TIME.Core;

namespace TIME.Wetlands.Solver
{
    public partial class TestCases
    {
    /// <summary>
    /// NUnit finds the method through the Test attribute, and the IntegrationTest category lets a
    /// runner include or skip this long run by name. All of the checks sit in this one method, so
    /// NUnit reports one result for the whole sequence. Within this listing, the label string
    /// passed to each call is what tells the checks apart.
    /// </summary>
    [Category("IntegrationTest"), Test]       
    public static void Case_2_2()
        {
            // geometry
            var cGeometries = CreatePyramidalGeometries(2);
            // The second argument holds one value per cell, both zero. Its length of 2 matches the
            // count passed to CreatePyramidalGeometries, so adding a cell means growing both
            // together. The only cell indices valid for that count are 0 and 1, and those are the
            // ones the link below uses.
            var cluster = new ConstantCluster(cGeometries, new double[2] { 0, 0 });
            // Adds the one conveyance link in this setup, from index 0 to index 1, with the
            // relationship from CreateStandardConveyanceRelationship. It is the only link added,
            // so any movement between the cells that later expectations reflect goes through it.
            // It is added before the first TestStep, and that first check already expects the
            // total split 5000 and 5000.
            cluster.AddConveyanceLink(0, 1, CreateStandardConveyanceRelationship(), true, true);
        
            // The first check passes a tolerance of 1e-5, ten times looser than the 1e-6 used by
            // every later call. Its expected volumes of 5000 each sum to exactly 10000. Its
            // expected levels still differ by 0.0199598 (0.0299699306 minus 0.0100100937), so
            // equal volumes correspond to different levels in the two cells.
            TestStep("t=1",
                cluster,
                0.0100100937, 0.0299699306,
                5000, 5000,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-5);
        
            // Compared with the t=1 expectations, cell 1's volume rises by 9999.9504 while cell
            // 0's rises by only 10.05173, and the total becomes 20010.00213. Cell 1's level rises
            // 0.0199586 for that 9999.95 of volume. That is about 2.0e-6 per unit of volume, or
            // roughly 5.0e5 of volume per unit of level.
            TestStep("t=2",
                cluster,
                0.010031497, 0.0499285507,
                5010.05173, 14999.9504,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=2",
                cluster,
                0.010031497, 0.0499285507,
                5010.05173, 14999.9504,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 10.71262 over the previous expectations and cell 1 gains 9989.2883. The
            // pair still adds about 10000 per step, giving a total of 30010.00305, and cell 0's
            // share of each step has started to grow.
            TestStep("t=3",
                cluster,
                0.0100664339, 0.0698736343,
                5020.76435, 24989.238699999998,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // The step gains are now 17.48562 for cell 0 and 9982.5135 for cell 1, with a total of
            // 40010.00217. The cell 0 gain rises by about 7 per step at this stage: 10.05, then
            // 10.71, then 17.49.
            TestStep("t=4",
                cluster,
                0.0101168394, 0.0898032379,
                5038.24997, 34971.7522,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 0.1 here (0.10971566), while cell 0's is still
            // 0.0101844387, about one ninety-ninth of it. Cell 0 gains 25.2285 and cell 1 gains
            // 9974.7696, giving a total of 50010.00027.
            TestStep("t=5",
                cluster,
                0.0101844387, 0.10971566,
                5063.47847, 44946.5218,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's step gain grows to 33.83303 and cell 1's falls to 9966.1674. The total of
            // 60010.0007 keeps the pattern of about 10000 per label unit plus roughly 10.
            TestStep("t=6",
                cluster,
                0.010270793, 0.129609314,
                5097.3115, 54912.6892,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // The total of 70009.99312 is the first to fall just under 10000 times the label plus
            // 10. Gains this step are 43.22052 for cell 0 and 9956.7719 for cell 1.
            TestStep("t=7",
                cluster,
                0.0103773441, 0.149482788,
                5140.53202, 64869.4611,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 53.32851, so its gain has now grown more than fivefold since t=2. Cell
            // 1 gains 9946.6705, and the total is 80009.99213.
            TestStep("t=8",
                cluster,
                0.0105054264, 0.169334717,
                5193.86053, 74816.13160000001,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Step gains are 64.10551 and 9935.8902, giving a total of 90009.98784. The cell 0
            // gain now grows by roughly 11 per step.
            TestStep("t=9",
                cluster,
                0.0106562977, 0.189163849,
                5257.96604, 84752.02179999999,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // At t=10 cell 1's expected level, 0.208969025, is about 19.3 times cell 0's,
            // 0.0108311415. Cell 0 gains 75.51098 and cell 1 gains 9924.4842, giving a total of
            // 100009.98302.
            TestStep("t=10",
                cluster,
                0.0108311415, 0.208969025,
                5333.477019999999, 94676.506,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 87.50963 and cell 1 gains 9912.491 over the t=10 expectations. The
            // total is 110009.98365.
            TestStep("t=11",
                cluster,
                0.0110310831, 0.228749115,
                5420.98665, 104588.997,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // This is the first step in which cell 0's expected gain passes 100 (100.07048). Cell
            // 1 gains 9899.933, and the total is 120009.98713.
            TestStep("t=12",
                cluster,
                0.0112571898, 0.248503021,
                5521.05713, 114488.93000000001,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Gains are 113.16633 for cell 0 and 9886.825 for cell 1, giving a total of
            // 130009.97846. This is one of the lowest offsets over 10000 times the label in the
            // early run, at about 9.98.
            TestStep("t=13",
                cluster,
                0.0115104837, 0.268229767,
                5634.22346, 124375.755,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 126.77384 and cell 1 gains 9873.238, giving a total of 140009.9903. The
            // steady rise in cell 0's share is what separates one expectation set from the next.
            TestStep("t=14",
                cluster,
                0.0117919455, 0.287928314,
                5760.9973, 134248.99300000002,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Step gains are 140.87152 and 9859.131, giving a total of 150009.99282.
            TestStep("t=15",
                cluster,
                0.0121025152, 0.307597748,
                5901.868820000001, 144108.124,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level reaches 0.0124431 after a gain of 155.44033. Cell 1 gains
            // 9844.558, and the total is 160009.99115.
            TestStep("t=16",
                cluster,
                0.0124431, 0.327237213,
                6057.30915, 153952.682,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 170.46261 and cell 1 gains 9829.545. The total of 170009.99876 sits
            // within 0.002 of 170010.
            TestStep("t=17",
                cluster,
                0.0128145733, 0.346845764,
                6227.7717600000005, 163782.227,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Gains are 185.92214 and 9814.086, and the total of 180010.0069 is slightly above
            // 170010 plus 10000.
            TestStep("t=18",
                cluster,
                0.0132177792, 0.366422607,
                6413.693899999999, 173596.313,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 201.80464, the first gain over 200. Cell 1 gains 9798.188, and the
            // total is 190009.99954.
            TestStep("t=19",
                cluster,
                0.0136535349, 0.385966827,
                6615.49854, 183394.501,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 218.09531 and cell 1 gains 9781.906, giving a total of 200010.00085.
            // The level gap has grown to 0.39135512 (0.405477753 minus 0.0141226311).
            TestStep("t=20",
                cluster,
                0.0141226311, 0.405477753,
                6833.59385, 193176.407,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 234.78317, leaving about 9765 of the roughly 10000 step for cell 1. The
            // total is 210009.99702.
            TestStep("t=21",
                cluster,
                0.0146258373, 0.42495459,
                7068.37702, 202941.62,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 251.85442 and the total is 220010.00544. Cell 0's gain now grows by
            // about 17 per step.
            TestStep("t=22",
                cluster,
                0.0151638966, 0.444396545,
                7320.23144, 212689.774,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 269.29903 and the total is 230010.00147.
            TestStep("t=23",
                cluster,
                0.0157375336, 0.463802948,
                7589.53047, 222420.47100000002,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 287.10508 and the total is 240009.99755. Cell 1 still takes over 97
            // percent of each step's increase.
            TestStep("t=24",
                cluster,
                0.0163474522, 0.483173035,
                7876.63555, 232133.36200000002,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 305.26447 and the total is 250010.01002. Cell 0's volume, 8181.90002,
            // is about 3.4 percent of cell 1's 241828.11.
            TestStep("t=25",
                cluster,
                0.0169943371, 0.502506195,
                8181.900020000001, 241828.11000000002,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 323.76576 and the total is 260010.01478, one of the larger offsets
            // above 10000 times the label in this stretch.
            TestStep("t=26",
                cluster,
                0.0176788559, 0.521801636,
                8505.66578, 251504.34900000002,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 342.60082 and the total is 270009.9796.
            TestStep("t=27",
                cluster,
                0.0184016552, 0.541058838,
                8848.266599999999, 261161.71300000002,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 361.76109 and the total is 280009.98469.
            TestStep("t=28",
                cluster,
                0.0191633701, 0.560277161,
                9210.02769, 270799.957,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 381.23894 and the total is 290009.99863.
            TestStep("t=29",
                cluster,
                0.0199646225, 0.579455994,
                9591.26663, 280418.732,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected volume, 9992.29336, is just under 10000 after a gain of 401.02673.
            // The total is 300009.99336, and the level gap is 0.57778853.
            TestStep("t=30",
                cluster,
                0.0208060112, 0.598594543,
                9992.29336, 290017.7,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected volume passes 10000 here (10413.4083) after a gain of 421.11494.
            // The total is 310009.9663.
            TestStep("t=31",
                cluster,
                0.0216881256, 0.617692383,
                10413.4083, 299596.558,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 441.4987 and the total is 320009.967. Each gain is about 20 larger than
            // the one before.
            TestStep("t=32",
                cluster,
                0.0226115417, 0.636749023,
                10854.907000000001, 309155.06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 462.1697 and the total is 330009.9787.
            TestStep("t=33",
                cluster,
                0.0235768185, 0.655763794,
                11317.0767, 318692.902,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 483.1209 and the total is 340009.9756.
            TestStep("t=34",
                cluster,
                0.0245845013, 0.674736084,
                11800.1976, 328209.778,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 504.3459, the first gain over 500, so cell 1 now takes under 9500 of
            // each step. The total is 350009.9575.
            TestStep("t=35",
                cluster,
                0.0256351318, 0.693665527,
                12304.543500000002, 337705.414,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 525.8408 and the total is 360009.9803.
            TestStep("t=36",
                cluster,
                0.0267292309, 0.712551453,
                12830.384300000002, 347179.59599999996,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 547.5959 and the total is 370009.9992.
            TestStep("t=37",
                cluster,
                0.0278673077, 0.731393433,
                13377.9802, 356632.01900000003,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 569.6078 and the total is 380010.027.
            TestStep("t=38",
                cluster,
                0.0290498676, 0.750190979,
                13947.588, 366062.439,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 591.8712 and the total is 390010.0402.
            TestStep("t=39",
                cluster,
                0.0302773972, 0.768943481,
                14539.459200000001, 375470.581,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 614.378 and the total is 400010.0382. The level gap has reached
            // 0.75610008, and cell 1's level is about 25 times cell 0's.
            TestStep("t=40",
                cluster,
                0.0315503731, 0.787650452,
                15153.8372, 384856.201,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=41",
                cluster,
                0.0328692703, 0.806311584,
                15790.962200000002, 394219.055,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=42",
                cluster,
                0.0342345467, 0.824926392,
                16451.070799999998, 403558.96,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=43",
                cluster,
                0.0356466408, 0.843494324,
                17134.389900000002, 412875.641,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=44",
                cluster,
                0.037105999, 0.862014954,
                17841.1427, 422168.884,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Over the t=44 expectations, cell 0 gains 730.4096. The total is 450010.0293.
            TestStep("t=45",
                cluster,
                0.0386130524, 0.880487915,
                18571.5523, 431438.477,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=46",
                cluster,
                0.0401682129, 0.898912781,
                19325.8324, 440684.204,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=47",
                cluster,
                0.0417719002, 0.917289124,
                20104.1908, 449905.853,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=48",
                cluster,
                0.0434245148, 0.935616577,
                20906.8356, 459103.20999999996,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=49",
                cluster,
                0.0451264458, 0.953894592,
                21733.968699999998, 468276.093,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 851.8181 and cell 1 gains 9148.162. Cell 1's level rises 0.018228455
            // for that volume, about 5.02e5 of volume per unit of level. The total is 500010.0418.
            TestStep("t=50",
                cluster,
                0.0468780823, 0.972123047,
                22585.7868, 477424.255,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=51",
                cluster,
                0.0486797981, 0.990301392,
                23462.4786, 486547.577,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 1 here (1.0084292), while cell 0's is 0.0505319633.
            TestStep("t=52",
                cluster,
                0.0505319633, 1.0084292,
                24364.238699999998, 495645.844,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=53",
                cluster,
                0.0524349442, 1.02650623,
                25291.2483, 504718.81100000005,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=54",
                cluster,
                0.0543890839, 1.0445321,
                26243.688599999998, 513766.35699999996,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 978.0483 over t=54, giving a total volume of 27221.7369 for that cell.
            TestStep("t=55",
                cluster,
                0.0563947372, 1.06250635,
                27221.7369, 522788.269,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // This is the first step in which cell 0's gain passes 1000 (28225.5669 minus
            // 27221.7369, or 1003.83).
            TestStep("t=56",
                cluster,
                0.05845224, 1.08042883,
                28225.566899999998, 531784.424,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=57",
                cluster,
                0.0605619164, 1.09829932,
                29255.346299999997, 540754.639,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=58",
                cluster,
                0.0627240906, 1.11611707,
                30311.2392, 549698.792,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=59",
                cluster,
                0.0649390869, 1.13388232,
                31393.4078, 558616.638,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1108.6064 and the total is 600010.0712. This offset of about 10.07 over
            // 10000 times the label is one of the larger ones before t=100.
            TestStep("t=60",
                cluster,
                0.0672072067, 1.15159399,
                32502.014199999998, 567508.0569999999,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=61",
                cluster,
                0.0695287476, 1.16925244,
                33637.207, 576372.8030000001,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=62",
                cluster,
                0.0719040222, 1.18685706,
                34799.1409, 585210.8150000001,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=63",
                cluster,
                0.0743332977, 1.20440784,
                35987.9608, 594021.973,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=64",
                cluster,
                0.076816864, 1.22190417,
                37203.815500000004, 602806.091,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1243.0267 over the t=64 expectations.
            TestStep("t=65",
                cluster,
                0.0793550034, 1.23934619,
                38446.8422, 611563.049,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=66",
                cluster,
                0.0819479675, 1.25673303,
                39717.1783, 620292.725,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=67",
                cluster,
                0.0845960388, 1.27406494,
                41014.95740000001, 628994.873,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=68",
                cluster,
                0.0872994537, 1.29134143,
                42340.3168, 637669.495,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=69",
                cluster,
                0.0900584717, 1.30856238,
                43693.3746, 646316.406,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1380.8899 and the total is 700009.7505. The offset above 10000 times
            // the label has dropped to about 9.75.
            TestStep("t=70",
                cluster,
                0.0928733292, 1.32572754,
                45074.264500000005, 654935.4859999999,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=71",
                cluster,
                0.0957442703, 1.34283679,
                46483.1009, 663526.672,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=72",
                cluster,
                0.098671524, 1.35988953,
                47920.0058, 672089.783,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 0.1 here (0.101655312), 68 labels after cell 1 passed
            // the same level at t=5.
            TestStep("t=73",
                cluster,
                0.101655312, 1.37688562,
                49385.0975, 680624.695,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=74",
                cluster,
                0.104695854, 1.3938252,
                50878.4828, 689131.287,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1521.7934 over t=74.
            TestStep("t=75",
                cluster,
                0.107793373, 1.41070764,
                52400.2762, 697609.497,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=76",
                cluster,
                0.110948074, 1.42753284,
                53950.5844, 706059.1429999999,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=77",
                cluster,
                0.114160149, 1.44430078,
                55529.5105, 714480.164,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=78",
                cluster,
                0.117429794, 1.46101123,
                57137.1536, 722872.559,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=79",
                cluster,
                0.12075721, 1.4776637,
                58773.613000000005, 731236.0839999999,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1665.3709 and the total is 800009.7239. Cell 0 now takes about a sixth
            // of each step.
            TestStep("t=80",
                cluster,
                0.12414257, 1.49425854,
                60438.9839, 739570.74,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=81",
                cluster,
                0.127586067, 1.51079517,
                62133.358, 747876.404,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=82",
                cluster,
                0.131087875, 1.52727344,
                63856.8268, 756152.954,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=83",
                cluster,
                0.134648148, 1.54369312,
                65609.4818, 764400.33,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=84",
                cluster,
                0.138267059, 1.5600542,
                67391.3956, 772618.408,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1811.264 over t=84.
            TestStep("t=85",
                cluster,
                0.141944748, 1.57635657,
                69202.6596, 780807.1290000001,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=86",
                cluster,
                0.145681412, 1.59259985,
                71043.3502, 788966.431,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=87",
                cluster,
                0.149477158, 1.60878418,
                72913.5437, 797096.252,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=88",
                cluster,
                0.153332123, 1.62490918,
                74813.3163, 805196.472,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=89",
                cluster,
                0.15724649, 1.64097485,
                76742.7292, 813267.029,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 1959.1369 and the total is 900009.7881.
            TestStep("t=90",
                cluster,
                0.161220367, 1.65698096,
                78701.8661, 821307.922,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=91",
                cluster,
                0.165253876, 1.67292749,
                80690.7959, 829318.97,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=92",
                cluster,
                0.169347137, 1.68881433,
                82709.56420000001, 837300.2320000001,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=93",
                cluster,
                0.17350029, 1.70464111,
                84758.2397, 845251.526,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=94",
                cluster,
                0.177713409, 1.72040796,
                86836.8912, 853172.8520000001,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 2108.6731 over t=94.
            TestStep("t=95",
                cluster,
                0.181986633, 1.73611475,
                88945.5643, 861064.209,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=96",
                cluster,
                0.186320053, 1.75176123,
                91084.3048, 868925.4149999999,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=97",
                cluster,
                0.190713776, 1.76734753,
                93253.18909999999, 876756.47,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=98",
                cluster,
                0.195167877, 1.78287341,
                95452.2476, 884557.434,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=99",
                cluster,
                0.199682495, 1.79833887,
                97681.5262, 892328.125,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 2259.5596 and cell 1 gains 7740.4, giving a total of 1000009.6898. The
            // level gap has reached 1.60948612. Per step, cell 0's level rises 0.00457515 against
            // cell 1's 0.0154049.
            TestStep("t=100",
                cluster,
                0.204257645, 1.81374377,
                99941.0858, 900068.604,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected volume passes 100000 here (102230.957). That step adds 2289.87 to
            // cell 0 and 7710.205 to cell 1.
            TestStep("t=101",
                cluster,
                0.208893463, 1.82908813,
                102230.957, 907778.809,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=102",
                cluster,
                0.213589981, 1.8443717,
                104551.178, 915458.6179999999,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=103",
                cluster,
                0.21834729, 1.85959448,
                106901.787, 923108.032,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=104",
                cluster,
                0.223165619, 1.87475635,
                109282.822, 930727.051,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=105",
                cluster,
                0.228044693, 1.8898573,
                111694.38900000001, 938315.552,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=106",
                cluster,
                0.232984741, 1.90489734,
                114136.368, 945873.596,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=107",
                cluster,
                0.237985825, 1.91987634,
                116608.864, 953401.123,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=108",
                cluster,
                0.243047974, 1.93479431,
                119111.90000000001, 960898.132,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=109",
                cluster,
                0.248171234, 1.949651,
                121645.508, 968364.563,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 2564.201 over t=109, and the total is 1100010.063.
            TestStep("t=110",
                cluster,
                0.253355682, 1.96444666,
                124209.709, 975800.3539999999,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=111",
                cluster,
                0.258601318, 1.97918103,
                126804.52, 983205.566,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=112",
                cluster,
                0.263908142, 1.99385425,
                129429.96200000001, 990580.139,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 2 here (2.00846619), while cell 0's is 0.269276245.
            TestStep("t=113",
                cluster,
                0.269276245, 2.00846619,
                132086.02899999998, 997924.072,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected volume passes one million here (1.00523737e+06). From this point
            // its expectations are written in exponent form.
            TestStep("t=114",
                cluster,
                0.274705566, 2.02301697,
                134772.751, 1.0052373699999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=115",
                cluster,
                0.280196198, 2.03750635,
                137490.128, 1.0125199600000001e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=116",
                cluster,
                0.285748138, 2.05193457,
                140238.19, 1.01977191e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=117",
                cluster,
                0.291361389, 2.06630103,
                143016.937, 1.0269931599999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=118",
                cluster,
                0.297035919, 2.08060669,
                145826.37000000002, 1.03418372e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=119",
                cluster,
                0.302771851, 2.09485083,
                148666.489, 1.0413436300000001e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 2870.819 and the total is 1200010.088.
            TestStep("t=120",
                cluster,
                0.308569031, 2.10903369,
                151537.30800000002, 1.04847278e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=121",
                cluster,
                0.314427551, 2.12315479,
                154438.812, 1.05557129e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=122",
                cluster,
                0.320347351, 2.13721509,
                157370.987, 1.06263904e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=123",
                cluster,
                0.32632843, 2.15121411,
                160333.847, 1.0696761500000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=124",
                cluster,
                0.332370789, 2.16515161,
                163327.377, 1.0766826199999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=125",
                cluster,
                0.338474396, 2.17902783,
                166351.578, 1.08365833e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=126",
                cluster,
                0.344639191, 2.19284302,
                169406.433, 1.0906033900000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=127",
                cluster,
                0.350865143, 2.20659717,
                172491.913, 1.09751794e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=128",
                cluster,
                0.357152283, 2.22029004,
                175608.017, 1.10440186e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=129",
                cluster,
                0.363500549, 2.23392163,
                178754.715, 1.11125513e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 3177.307 and the total is 1300009.782.
            TestStep("t=130",
                cluster,
                0.369909851, 2.24749243,
                181932.022, 1.11807776e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=131",
                cluster,
                0.376380188, 2.26100171,
                185139.877, 1.1248698699999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=132",
                cluster,
                0.382911469, 2.27445044,
                188378.28100000002, 1.13163147e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=133",
                cluster,
                0.389503662, 2.28783838,
                191647.186, 1.13836255e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=134",
                cluster,
                0.396156738, 2.30116528,
                194946.579, 1.1450631099999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=135",
                cluster,
                0.402870605, 2.3144314,
                198276.443, 1.15173328e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=136",
                cluster,
                0.409645203, 2.32763672,
                201636.73400000003, 1.15837292e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=137",
                cluster,
                0.416480469, 2.34078149,
                205027.41999999998, 1.16498218e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=138",
                cluster,
                0.423376343, 2.35386572,
                208448.48599999998, 1.17156116e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=139",
                cluster,
                0.430332733, 2.36688916,
                211899.857, 1.17810974e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 3481.674 and the total is 1400009.581.
            TestStep("t=140",
                cluster,
                0.437349548, 2.37985254,
                215381.531, 1.18462805e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=141",
                cluster,
                0.444426697, 2.39275537,
                218893.448, 1.19111621e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=142",
                cluster,
                0.451564117, 2.4055979,
                222435.562, 1.1975739700000002e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=143",
                cluster,
                0.458761688, 2.41838037,
                226007.82799999998, 1.20400171e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=144",
                cluster,
                0.466019379, 2.43110254,
                229610.229, 1.21039929e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=145",
                cluster,
                0.473337097, 2.44376489,
                233242.706, 1.2167668499999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=146",
                cluster,
                0.48071463, 2.45636719,
                236905.212, 1.2231043699999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=147",
                cluster,
                0.488151947, 2.46890991,
                240597.67200000002, 1.22941187e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=148",
                cluster,
                0.495648926, 2.48139307,
                244320.038, 1.23568945e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 0.5 here (0.503205475).
            TestStep("t=149",
                cluster,
                0.503205475, 2.49381665,
                248072.28100000002, 1.24193726e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 3782.059 and the total is 1500009.61. The level gap is 1.99535919,
            // still widening but more slowly than before t=100.
            TestStep("t=150",
                cluster,
                0.510821472, 2.50618066,
                251854.34, 1.24815527e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=151",
                cluster,
                0.518496765, 2.5184856,
                255666.13799999998, 1.25434351e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=152",
                cluster,
                0.526231262, 2.53073096,
                259507.62900000002, 1.26050208e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=153",
                cluster,
                0.534024902, 2.54291724,
                263378.754, 1.26663086e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=154",
                cluster,
                0.54187738, 2.55504492,
                267279.449, 1.2727300999999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=155",
                cluster,
                0.549788757, 2.56711353,
                271209.625, 1.27879993e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=156",
                cluster,
                0.557758789, 2.57912354,
                275169.28099999996, 1.28484033e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=157",
                cluster,
                0.565787415, 2.59107495,
                279158.295, 1.29085132e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=158",
                cluster,
                0.57387439, 2.60296802,
                283176.60500000004, 1.29683301e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=159",
                cluster,
                0.582019714, 2.61480273,
                287224.152, 1.30278552e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 4076.69 and the total is 1600009.702.
            TestStep("t=160",
                cluster,
                0.590223022, 2.62657959,
                291300.842, 1.30870886e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=161",
                cluster,
                0.598484314, 2.63829834,
                295406.61600000004, 1.31460303e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=162",
                cluster,
                0.606803406, 2.64995898,
                299541.412, 1.32046826e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=163",
                cluster,
                0.615180176, 2.6615625,
                303705.109, 1.32630457e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=164",
                cluster,
                0.623614441, 2.6731084,
                307897.675, 1.33211206e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=165",
                cluster,
                0.632106018, 2.68459668,
                312119.019, 1.33789075e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=166",
                cluster,
                0.640654724, 2.69602832,
                316369.049, 1.34364075e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=167",
                cluster,
                0.649260437, 2.70740259,
                320647.705, 1.34936218e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=168",
                cluster,
                0.657922974, 2.71872021,
                324954.865, 1.35505505e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=169",
                cluster,
                0.666642212, 2.72998096,
                329290.466, 1.36071948e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 4363.953 and the total is 1700009.889.
            TestStep("t=170",
                cluster,
                0.675417786, 2.74118555,
                333654.419, 1.36635547e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=171",
                cluster,
                0.684249634, 2.7523335,
                338046.6, 1.37196326e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=172",
                cluster,
                0.693137573, 2.76342554,
                342466.949, 1.37754285e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=173",
                cluster,
                0.702081421, 2.77446143,
                346915.375, 1.38309448e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=174",
                cluster,
                0.711080994, 2.78544214,
                351391.754, 1.38861804e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=175",
                cluster,
                0.720135986, 2.79636719,
                355896.027, 1.39411377e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=176",
                cluster,
                0.729246338, 2.80723682,
                360428.07, 1.39958179e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=177",
                cluster,
                0.738411804, 2.81805127,
                364987.793, 1.4050220899999999e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=178",
                cluster,
                0.747632141, 2.82881104,
                369575.104, 1.41043469e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=179",
                cluster,
                0.756907166, 2.83951587,
                374189.87999999995, 1.41581982e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 4642.151 and the total is 1800009.761. The level gap of 2.08393 is
            // close to its largest value.
            TestStep("t=180",
                cluster,
                0.766236633, 2.8501665,
                378832.031, 1.42117773e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=181",
                cluster,
                0.775620544, 2.86076294,
                383501.46499999997, 1.42650842e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=182",
                cluster,
                0.78505835, 2.87130493,
                388198.059, 1.43181177e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=183",
                cluster,
                0.794549988, 2.88179321,
                392921.692, 1.4370881300000001e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=184",
                cluster,
                0.804095337, 2.89222778,
                397672.272, 1.44233752e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=185",
                cluster,
                0.81369397, 2.90260937,
                402449.707, 1.44756006e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=186",
                cluster,
                0.823345825, 2.91293774,
                407253.84500000003, 1.45275598e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=187",
                cluster,
                0.833050659, 2.92321289,
                412084.595, 1.45792529e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=188",
                cluster,
                0.842808167, 2.93343555,
                416941.864, 1.4630681199999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=189",
                cluster,
                0.852618164, 2.94360547,
                421825.5, 1.4681844500000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 4909.882 and the total is 1900009.922. Per step, cell 0's level now
            // rises 0.0099 against cell 1's 0.0101, so the two rates almost match.
            TestStep("t=190",
                cluster,
                0.862480347, 2.95372339,
                426735.382, 1.47327454e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // The level gap here is 2.091395019.
            TestStep("t=191",
                cluster,
                0.872394531, 2.96378955,
                431671.417, 1.4783386199999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // This has the largest level gap in the run, 2.091442935 (2.97380347 minus
            // 0.882360535). Cell 1's level rose 0.01001392 this step against cell 0's 0.009966004,
            // so the gap grew by only about 0.00005.
            TestStep("t=192",
                cluster,
                0.882360535, 2.97380347,
                436633.484, 1.48337659e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // This is the first step in which the level gap shrinks, to 2.091388119: cell 0 rises
            // 0.010017456 and cell 1 rises 0.00996264. The volume difference, 1488388.67 minus
            // 441621.429 or about 1046767, is also near its largest here.
            TestStep("t=193",
                cluster,
                0.892377991, 2.98376611,
                441621.429, 1.48838867e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // This is the first step in which cell 0's gain exceeds half of the roughly 10000 step
            // (446635.162 minus 441621.429, or 5013.733). From here cell 0 takes the larger share.
            TestStep("t=194",
                cluster,
                0.902446716, 2.99367725,
                446635.16199999995, 1.49337488e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 3 here (3.0035376).
            TestStep("t=195",
                cluster,
                0.912566406, 3.0035376,
                451674.561, 1.49833545e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=196",
                cluster,
                0.922736877, 3.01334741,
                456739.50200000004, 1.5032706300000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=197",
                cluster,
                0.932957886, 3.02310669,
                461829.80299999996, 1.50818042e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=198",
                cluster,
                0.943229126, 3.03281519,
                466945.435, 1.51306482e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=199",
                cluster,
                0.953550354, 3.04247437,
                472086.18200000003, 1.51792407e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 5165.771 and cell 1 gains 4834.35, giving a total of 2000010.373. The
            // level gap has eased to 2.08816185.
            TestStep("t=200",
                cluster,
                0.963921265, 3.0520835,
                477251.953, 1.52275842e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=201",
                cluster,
                0.974341614, 3.06164307,
                482442.596, 1.52756775e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=202",
                cluster,
                0.984811157, 3.07115356,
                487657.99, 1.5323524200000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=203",
                cluster,
                0.995329651, 3.08061523,
                492898.01, 1.5371124300000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 1 here (1.00589679), 152 labels after cell 1 did.
            TestStep("t=204",
                cluster,
                1.00589679, 3.09002808,
                498162.506, 1.5418479000000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=205",
                cluster,
                1.01651227, 3.09939258,
                503451.35500000004, 1.54655908e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=206",
                cluster,
                1.02717578, 3.10870898,
                508764.404, 1.55124597e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=207",
                cluster,
                1.03788708, 3.11797778,
                514101.501, 1.55590894e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=208",
                cluster,
                1.04864587, 3.12719922,
                519462.463, 1.56054797e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=209",
                cluster,
                1.0594519, 3.13637329,
                524847.229, 1.56516321e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 5408.447 and the total is 2100010.556.
            TestStep("t=210",
                cluster,
                1.07030493, 3.14550049,
                530255.676, 1.5697548800000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=211",
                cluster,
                1.08120471, 3.15458081,
                535687.622, 1.574323e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=212",
                cluster,
                1.09215063, 3.16361475,
                541142.9439999999, 1.5788676800000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=213",
                cluster,
                1.1031427, 3.17260254,
                546621.399, 1.5833891600000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=214",
                cluster,
                1.11418054, 3.18154443,
                552122.925, 1.5878875699999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=215",
                cluster,
                1.12526404, 3.19044141,
                557647.4, 1.59236304e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=216",
                cluster,
                1.13639258, 3.19929297,
                563194.6410000001, 1.5968159200000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=217",
                cluster,
                1.14756592, 3.20809961,
                568764.465, 1.60124609e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=218",
                cluster,
                1.15878394, 3.21686157,
                574356.75, 1.60565381e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=219",
                cluster,
                1.17004626, 3.22557935,
                579971.375, 1.61003918e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 5636.779 and the total is 2200010.624.
            TestStep("t=220",
                cluster,
                1.18135254, 3.23425317,
                585608.154, 1.61440247e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=221",
                cluster,
                1.19270227, 3.2428833,
                591266.907, 1.6187436500000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=222",
                cluster,
                1.20409546, 3.25146997,
                596947.51, 1.62306299e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=223",
                cluster,
                1.21553162, 3.26001416,
                602649.78, 1.62736072e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=224",
                cluster,
                1.22701038, 3.26851538,
                608373.535, 1.63163708e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=225",
                cluster,
                1.23853162, 3.27697412,
                614118.713, 1.63589197e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=226",
                cluster,
                1.25009473, 3.28539111,
                619885.071, 1.6401256099999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=227",
                cluster,
                1.26169971, 3.29376636,
                625672.424, 1.64433826e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=228",
                cluster,
                1.27334607, 3.30209985,
                631480.713, 1.64853003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=229",
                cluster,
                1.28503345, 3.31039258,
                637309.692, 1.6527010499999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 5849.549 and the total is 2300010.801.
            TestStep("t=230",
                cluster,
                1.29676147, 3.31864453,
                643159.241, 1.65685156e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=231",
                cluster,
                1.30853003, 3.32685596,
                649029.114, 1.6609815699999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=232",
                cluster,
                1.32033862, 3.33502734,
                654919.25, 1.66509143e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=233",
                cluster,
                1.33218689, 3.34315918,
                660829.468, 1.66918127e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=234",
                cluster,
                1.34407471, 3.35125171,
                666759.5830000001, 1.67325122e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=235",
                cluster,
                1.35600159, 3.35930469,
                672709.412, 1.67730139e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=236",
                cluster,
                1.36796729, 3.36731934,
                678678.833, 1.68133203e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=237",
                cluster,
                1.37997119, 3.37529565,
                684667.603, 1.68534338e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=238",
                cluster,
                1.39201306, 3.38323389,
                690675.5369999999, 1.68933545e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=239",
                cluster,
                1.40409265, 3.39113403,
                696702.515, 1.69330847e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 6045.837 and the total is 2400010.922. The offset over 10000 times the
            // label has grown to about 10.9.
            TestStep("t=240",
                cluster,
                1.41620959, 3.39899707,
                702748.352, 1.6972625699999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=241",
                cluster,
                1.4283634, 3.40682324,
                708812.866, 1.701198e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=242",
                cluster,
                1.44055408, 3.41461255,
                714895.874, 1.70511499e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=243",
                cluster,
                1.45278101, 3.42236572,
                720997.314, 1.70901355e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=244",
                cluster,
                1.46504382, 3.43008276,
                727116.882, 1.7128940399999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=245",
                cluster,
                1.47734216, 3.4377644,
                733254.395, 1.71675647e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=246",
                cluster,
                1.48967578, 3.44541064,
                739409.729, 1.72060107e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=247",
                cluster,
                1.50204419, 3.45302246,
                745582.703, 1.7244280999999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=248",
                cluster,
                1.51444727, 3.46059937,
                751773.132, 1.72823779e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=249",
                cluster,
                1.52688428, 3.46814233,
                757980.835, 1.73203003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 6224.792 and the total is 2500010.807. The level gap is 1.93629615.
            TestStep("t=250",
                cluster,
                1.53935522, 3.47565137,
                764205.6270000001, 1.7358051800000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=251",
                cluster,
                1.55185962, 3.4831272,
                770447.3269999999, 1.73956348e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=252",
                cluster,
                1.56439697, 3.49056982,
                776705.75, 1.74330518e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=253",
                cluster,
                1.57696716, 3.49797974,
                782980.7130000001, 1.7470301500000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=254",
                cluster,
                1.58956946, 3.50535718,
                789272.034, 1.75073877e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=255",
                cluster,
                1.60220386, 3.51270288,
                795579.529, 1.75443127e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=256",
                cluster,
                1.61486975, 3.52001709,
                801903.015, 1.75810779e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=257",
                cluster,
                1.62756689, 3.52730005,
                808242.31, 1.76176855e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=258",
                cluster,
                1.64029492, 3.534552,
                814597.2289999999, 1.7654137000000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=259",
                cluster,
                1.65305322, 3.54177368,
                820967.59, 1.7690433299999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 6385.559 and the total is 2600010.989, the largest offset of about 11
            // in this stretch.
            TestStep("t=260",
                cluster,
                1.66584167, 3.54896533,
                827353.149, 1.7726578399999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=261",
                cluster,
                1.67865979, 3.55612695,
                833753.784, 1.7762572000000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=262",
                cluster,
                1.69150732, 3.56325928,
                840169.25, 1.77984155e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=263",
                cluster,
                1.70438379, 3.57036279,
                846599.4260000001, 1.78341125e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=264",
                cluster,
                1.7172887, 3.57743799,
                853044.067, 1.78696655e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=265",
                cluster,
                1.73022192, 3.58448486,
                859502.991, 1.7905076900000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=266",
                cluster,
                1.74318286, 3.59150415,
                865976.074, 1.7940346700000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=267",
                cluster,
                1.75617126, 3.59849561,
                872463.0129999999, 1.7975478499999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=268",
                cluster,
                1.76918665, 3.60546021,
                878963.684, 1.80104712e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=269",
                cluster,
                1.78222876, 3.61239819,
                885477.905, 1.80453284e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 6527.588 and the total is 2700010.743.
            TestStep("t=270",
                cluster,
                1.79529712, 3.61930957,
                892005.493, 1.80800525e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=271",
                cluster,
                1.80839136, 3.62619531,
                898546.2039999999, 1.81146448e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=272",
                cluster,
                1.82151111, 3.63305566,
                905099.854, 1.81491077e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=273",
                cluster,
                1.83465601, 3.63989087,
                911666.321, 1.81834436e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=274",
                cluster,
                1.84782556, 3.64670142,
                918245.3, 1.82176538e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=275",
                cluster,
                1.86101941, 3.65348755,
                924836.67, 1.82517407e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=276",
                cluster,
                1.87423718, 3.66024976,
                931440.186, 1.8285704300000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=277",
                cluster,
                1.88747864, 3.66698804,
                938055.725, 1.83195496e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=278",
                cluster,
                1.90074316, 3.67370337,
                944683.044, 1.83532751e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=279",
                cluster,
                1.9140304, 3.68039624,
                951321.9600000001, 1.8386886e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 6650.269 and the total is 2800010.559.
            TestStep("t=280",
                cluster,
                1.92734021, 3.68706665,
                957972.229, 1.84203833e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=281",
                cluster,
                1.94067175, 3.69371509,
                964633.728, 1.84537683e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=282",
                cluster,
                1.95402502, 3.7003418,
                971306.213, 1.84870435e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=283",
                cluster,
                1.96739941, 3.70694727,
                977989.502, 1.852021e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=284",
                cluster,
                1.98079443, 3.71353198,
                984683.35, 1.85532715e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=285",
                cluster,
                1.99421008, 3.72009668,
                991387.634, 1.8586228e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=286",
                cluster,
                2.00764587, 3.72664087,
                998102.1730000001, 1.8619083299999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected volume passes one million here (1.00482672e+06), and from this
            // point both volumes are written in exponent form.
            TestStep("t=287",
                cluster,
                2.02110095, 3.73316577,
                1.0048267200000001e+06, 1.86518384e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=288",
                cluster,
                2.03457544, 3.73967139,
                1.0115610399999999e+06, 1.86844946e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=289",
                cluster,
                2.0480686, 3.7461582,
                1.0183049900000001e+06, 1.87170557e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains 6753.36 and the total is about 2.9000105e+06.
            TestStep("t=290",
                cluster,
                2.06158008, 3.75262646,
                1.0250583499999999e+06, 1.87495215e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=291",
                cluster,
                2.07510986, 3.7590769,
                1.0318209199999999e+06, 1.8781895799999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=292",
                cluster,
                2.08865747, 3.76550928,
                1.03859253e+06, 1.88141797e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=293",
                cluster,
                2.10222192, 3.77192505,
                1.04537305e+06, 1.88463745e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=294",
                cluster,
                2.11580347, 3.77832349,
                1.05216211e+06, 1.8878483900000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=295",
                cluster,
                2.12940112, 3.78470581,
                1.0589595899999999e+06, 1.8910509e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=296",
                cluster,
                2.14301489, 3.79107178,
                1.06576526e+06, 1.89424524e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=297",
                cluster,
                2.15664429, 3.79742261,
                1.07257898e+06, 1.89743152e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=298",
                cluster,
                2.17028906, 3.80375781,
                1.07940051e+06, 1.90060999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=299",
                cluster,
                2.18394849, 3.81007837,
                1.0862296099999999e+06, 1.9037808800000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6836.7 and cell 1 about 3163.3, giving a total of 3.00001049e+06.
            // Each cell's volume gain divided by its level gain (0.01367407 and 0.00630591) comes
            // to about 5.0e5. The level gap is 1.61876172.
            TestStep("t=300",
                cluster,
                2.19762256, 3.81638428,
                1.09306628e+06, 1.90694421e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=301",
                cluster,
                2.2113103, 3.82267651,
                1.09991003e+06, 1.91010034e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=302",
                cluster,
                2.22501196, 3.82895459,
                1.10676086e+06, 1.91324951e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=303",
                cluster,
                2.23872705, 3.83521973,
                1.11361853e+06, 1.9163918499999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=304",
                cluster,
                2.25245508, 3.84147192,
                1.12048291e+06, 1.91952747e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=305",
                cluster,
                2.26619556, 3.84771191,
                1.12735376e+06, 1.92265674e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=306",
                cluster,
                2.279948, 3.85393945,
                1.1342308299999998e+06, 1.92577979e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=307",
                cluster,
                2.29371216, 3.86015527,
                1.14111401e+06, 1.92889673e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=308",
                cluster,
                2.30748755, 3.86635986,
                1.1480029300000002e+06, 1.93200769e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=309",
                cluster,
                2.32127368, 3.87255347,
                1.15489746e+06, 1.93511316e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6899.9 and the total is 3.10001037e+06.
            TestStep("t=310",
                cluster,
                2.33507007, 3.87873682,
                1.16179736e+06, 1.93821301e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=311",
                cluster,
                2.34887695, 3.88491016,
                1.1687026400000001e+06, 1.94130774e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=312",
                cluster,
                2.3626936, 3.89107349,
                1.1756129200000002e+06, 1.94439746e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=313",
                cluster,
                2.37651953, 3.89722778,
                1.18252808e+06, 1.9474823e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=314",
                cluster,
                2.39035425, 3.90337305,
                1.189448e+06, 1.9505625e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=315",
                cluster,
                2.40419751, 3.90950977,
                1.19637231e+06, 1.95363818e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=316",
                cluster,
                2.41804883, 3.91563818,
                1.20330078e+06, 1.95670959e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=317",
                cluster,
                2.43190796, 3.92175903,
                1.2102334e+06, 1.95977698e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=318",
                cluster,
                2.44577466, 3.92787256,
                1.21716992e+06, 1.9628404500000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=319",
                cluster,
                2.45964771, 3.933979,
                1.22411011e+06, 1.9659002699999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6943.6 and the total is 3.20001025e+06.
            TestStep("t=320",
                cluster,
                2.47352783, 3.94007886,
                1.23105371e+06, 1.96895654e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=321",
                cluster,
                2.48741406, 3.94617261,
                1.23800073e+06, 1.97200952e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=322",
                cluster,
                2.5013064, 3.9522605,
                1.24495081e+06, 1.97505945e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=323",
                cluster,
                2.51520386, 3.95834277,
                1.25190381e+06, 1.97810632e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=324",
                cluster,
                2.52910645, 3.96442017,
                1.2588596199999999e+06, 1.98115051e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=325",
                cluster,
                2.54301367, 3.97049292,
                1.26581775e+06, 1.98419226e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=326",
                cluster,
                2.55692505, 3.97656128,
                1.27277832e+06, 1.98723169e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=327",
                cluster,
                2.57084058, 3.98262598,
                1.27974097e+06, 1.9902689200000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=328",
                cluster,
                2.58475952, 3.98868701,
                1.28670569e+06, 1.99330432e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=329",
                cluster,
                2.5986814, 3.99474512,
                1.29367212e+06, 1.99633789e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 4 here (4.00080005). Cell 0 gains about 6967.9, and
            // the total is 3.30000988e+06.
            TestStep("t=330",
                cluster,
                2.6126062, 4.00080005,
                1.30064001e+06, 1.9993698699999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=331",
                cluster,
                2.62653369, 4.00685303,
                1.3076095e+06, 2.0024005100000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=332",
                cluster,
                2.64046313, 4.01290381,
                1.3145802e+06, 2.00542993e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=333",
                cluster,
                2.6543938, 4.01895288,
                1.32155176e+06, 2.00845825e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=334",
                cluster,
                2.66832617, 4.02500049,
                1.32852417e+06, 2.01148584e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=335",
                cluster,
                2.68225903, 4.03104736,
                1.33549719e+06, 2.0145128200000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=336",
                cluster,
                2.69619287, 4.03709375,
                1.3424707e+06, 2.01753918e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=337",
                cluster,
                2.71012695, 4.0431394,
                1.3494445799999998e+06, 2.0205653099999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's step gain is near its largest at about 6973.88, the same as at t=337 and
            // t=339. Its level rises about 0.0139336, while cell 1's rises about 0.0060464.
            TestStep("t=338",
                cluster,
                2.72406055, 4.04918579,
                1.35641846e+06, 2.02359131e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=339",
                cluster,
                2.73799365, 4.05523242,
                1.3633923299999998e+06, 2.02661743e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's gain has dipped to about 6973.5, and the total is 3.40000976e+06.
            TestStep("t=340",
                cluster,
                2.75192603, 4.06128027,
                1.37036584e+06, 2.02964392e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=341",
                cluster,
                2.76585693, 4.06732935,
                1.37733899e+06, 2.03267078e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=342",
                cluster,
                2.77978638, 4.07337988,
                1.3843114000000001e+06, 2.03569836e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=343",
                cluster,
                2.79371387, 4.07943237,
                1.39128308e+06, 2.03872668e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=344",
                cluster,
                2.80763892, 4.0854873,
                1.3982537799999998e+06, 2.04175598e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=345",
                cluster,
                2.82156104, 4.09154517,
                1.40522327e+06, 2.0447863800000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=346",
                cluster,
                2.83548022, 4.09760596,
                1.41219128e+06, 2.0478183599999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=347",
                cluster,
                2.849396, 4.10366992,
                1.41915784e+06, 2.05085181e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=348",
                cluster,
                2.86330811, 4.10973779,
                1.42612268e+06, 2.0538869599999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=349",
                cluster,
                2.87721631, 4.11581006,
                1.43308569e+06, 2.05692383e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6961.1 and the total is 3.50000964e+06. The level gap has fallen
            // to 1.23076611.
            TestStep("t=350",
                cluster,
                2.89112012, 4.12188623,
                1.44004675e+06, 2.05996289e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=351",
                cluster,
                2.90501929, 4.12796729,
                1.44700562e+06, 2.06300415e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=352",
                cluster,
                2.91891333, 4.13405322,
                1.45396216e+06, 2.06604761e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=353",
                cluster,
                2.93280176, 4.14014502,
                1.46091614e+06, 2.06909375e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=354",
                cluster,
                2.94668457, 4.14624219,
                1.4678673099999998e+06, 2.0721425799999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=355",
                cluster,
                2.96056152, 4.15234521,
                1.47481567e+06, 2.07519409e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=356",
                cluster,
                2.97443164, 4.15845508,
                1.48176099e+06, 2.07824878e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=357",
                cluster,
                2.98829541, 4.16457129,
                1.48870312e+06, 2.0813066400000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 3 here (3.00215186), 163 labels after cell 1 did.
            TestStep("t=358",
                cluster,
                3.00215186, 4.17069482,
                1.4956418499999999e+06, 2.08436792e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=359",
                cluster,
                3.01600098, 4.17682568,
                1.50257703e+06, 2.0874328599999999e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6931.5 and the total is 3.60000976e+06.
            TestStep("t=360",
                cluster,
                3.02984253, 4.18296387,
                1.5095085399999998e+06, 2.0905012200000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=361",
                cluster,
                3.04367603, 4.18911084,
                1.51643628e+06, 2.0935734899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=362",
                cluster,
                3.05750098, 4.19526562,
                1.52335986e+06, 2.0966499000000001e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=363",
                cluster,
                3.07131763, 4.20142871,
                1.5302792999999998e+06, 2.0997304699999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=364",
                cluster,
                3.08512524, 4.20760156,
                1.53719446e+06, 2.10281519e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=365",
                cluster,
                3.09892358, 4.2137832,
                1.54410522e+06, 2.10590454e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=366",
                cluster,
                3.11271265, 4.21997461,
                1.55101135e+06, 2.10899854e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=367",
                cluster,
                3.1264917, 4.22617529,
                1.55791272e+06, 2.1120971700000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=368",
                cluster,
                3.1402605, 4.23238623,
                1.56480908e+06, 2.11520068e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=369",
                cluster,
                3.1540188, 4.23860742,
                1.5717003199999998e+06, 2.11830933e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6886.1 and the total is 3.70000953e+06.
            TestStep("t=370",
                cluster,
                3.1677666, 4.24483984,
                1.5785864300000002e+06, 2.1214231e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=371",
                cluster,
                3.18150342, 4.25108301,
                1.5854671600000001e+06, 2.1245422399999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=372",
                cluster,
                3.19522876, 4.2573374,
                1.5923424100000001e+06, 2.1276669899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=373",
                cluster,
                3.20894287, 4.26360352,
                1.59921204e+06, 2.13079736e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=374",
                cluster,
                3.22264526, 4.26988135,
                1.60607593e+06, 2.13393359e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=375",
                cluster,
                3.23633521, 4.27617139,
                1.6129339600000002e+06, 2.13707568e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=376",
                cluster,
                3.25001318, 4.28247363,
                1.61978577e+06, 2.14022363e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=377",
                cluster,
                3.26367822, 4.28878809,
                1.6266315899999999e+06, 2.14337793e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=378",
                cluster,
                3.27733032, 4.29511572,
                1.63347095e+06, 2.1465385700000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=379",
                cluster,
                3.29096973, 4.30145703,
                1.6403038299999998e+06, 2.1497055700000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6826.4 and the total is 3.8000094e+06.
            TestStep("t=380",
                cluster,
                3.30459521, 4.30781104,
                1.64713025e+06, 2.15287915e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=381",
                cluster,
                3.31820752, 4.3141792,
                1.65394995e+06, 2.15605957e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=382",
                cluster,
                3.33180566, 4.32056152,
                1.66076282e+06, 2.1592468299999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=383",
                cluster,
                3.34538965, 4.32695703,
                1.66756873e+06, 2.16244092e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=384",
                cluster,
                3.35895923, 4.33336768,
                1.6743675499999998e+06, 2.16564209e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=385",
                cluster,
                3.37251416, 4.33979297,
                1.6811590599999998e+06, 2.16885059e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=386",
                cluster,
                3.38605444, 4.34623242,
                1.68794336e+06, 2.17206616e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=387",
                cluster,
                3.39957983, 4.3526875,
                1.6947203399999999e+06, 2.17528931e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=388",
                cluster,
                3.41308936, 4.35915771,
                1.70148962e+06, 2.17852002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=389",
                cluster,
                3.4265835, 4.36564307,
                1.70825122e+06, 2.1817583e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6753.8 and the total is 3.90000939e+06.
            TestStep("t=390",
                cluster,
                3.44006177, 4.37214453,
                1.715005e+06, 2.18500439e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=391",
                cluster,
                3.45352441, 4.37866162,
                1.72175098e+06, 2.1882583000000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=392",
                cluster,
                3.4669707, 4.38519531,
                1.72848889e+06, 2.19152026e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=393",
                cluster,
                3.48040088, 4.39174561,
                1.7352188699999999e+06, 2.19479028e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=394",
                cluster,
                3.49381421, 4.39831201,
                1.74194055e+06, 2.1980686e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=395",
                cluster,
                3.50721069, 4.40489551,
                1.74865405e+06, 2.2013552199999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=396",
                cluster,
                3.52059058, 4.41149561,
                1.75535901e+06, 2.20465015e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=397",
                cluster,
                3.53395288, 4.41811328,
                1.76205554e+06, 2.2079536100000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=398",
                cluster,
                3.54729785, 4.42474805,
                1.76874341e+06, 2.2112656199999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=399",
                cluster,
                3.56062549, 4.43140088,
                1.7754226099999999e+06, 2.21458643e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6670.5 and the total is 4.00000916e+06. The level gap is
            // 0.86413525, and per-step level rises are 0.01331006 and 0.00666992.
            TestStep("t=400",
                cluster,
                3.57393555, 4.4380708,
                1.78209314e+06, 2.21791602e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=401",
                cluster,
                3.58722754, 4.44475879,
                1.78875476e+06, 2.22125439e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=402",
                cluster,
                3.60050122, 4.45146533,
                1.79540735e+06, 2.2246018099999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=403",
                cluster,
                3.61375684, 4.45818945,
                1.8020509e+06, 2.22795825e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=404",
                cluster,
                3.6269939, 4.46493213,
                1.8086853e+06, 2.23132373e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=405",
                cluster,
                3.64021265, 4.47169336,
                1.8153104200000002e+06, 2.2346984899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=406",
                cluster,
                3.6534126, 4.47847314,
                1.82192639e+06, 2.23808252e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=407",
                cluster,
                3.66659351, 4.48527197,
                1.82853296e+06, 2.24147583e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=408",
                cluster,
                3.67975586, 4.49208984,
                1.8351301300000001e+06, 2.2448786599999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=409",
                cluster,
                3.69289917, 4.49892725,
                1.8417179e+06, 2.24829102e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6578.1 and the total is 4.10000915e+06.
            TestStep("t=410",
                cluster,
                3.70602271, 4.50578369,
                1.84829602e+06, 2.2517131300000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=411",
                cluster,
                3.7191272, 4.51265967,
                1.85486438e+06, 2.2551447800000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=412",
                cluster,
                3.73221191, 4.51955469,
                1.8614231e+06, 2.25858618e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=413",
                cluster,
                3.7452771, 4.52646973,
                1.86797205e+06, 2.26203711e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=414",
                cluster,
                3.75832275, 4.53340381,
                1.87451123e+06, 2.2654980500000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=415",
                cluster,
                3.77134814, 4.5403584,
                1.88104053e+06, 2.26896875e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=416",
                cluster,
                3.784354, 4.54733301,
                1.88755981e+06, 2.27244946e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=417",
                cluster,
                3.79733936, 4.55432715,
                1.89406921e+06, 2.2759399400000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=418",
                cluster,
                3.81030469, 4.5613418,
                1.90056836e+06, 2.27944067e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=419",
                cluster,
                3.82324976, 4.56837695,
                1.9070575e+06, 2.28295166e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6479.0 and the total is 4.20000916e+06.
            TestStep("t=420",
                cluster,
                3.83617432, 4.57543213,
                1.9135365e+06, 2.2864726599999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=421",
                cluster,
                3.84907837, 4.5825083,
                1.92000525e+06, 2.2900039099999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=422",
                cluster,
                3.86196216, 4.58960498,
                1.92646375e+06, 2.29354541e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=423",
                cluster,
                3.87482495, 4.59672217,
                1.93291199e+06, 2.29709717e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=424",
                cluster,
                3.88766724, 4.60385986,
                1.9393498499999999e+06, 2.30065942e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=425",
                cluster,
                3.90048877, 4.61101855,
                1.94577747e+06, 2.3042319299999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=426",
                cluster,
                3.91328955, 4.61819824,
                1.9521947e+06, 2.30781494e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=427",
                cluster,
                3.92606934, 4.62539844,
                1.95860144e+06, 2.3114081999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=428",
                cluster,
                3.93882788, 4.63261963,
                1.96499768e+06, 2.31501196e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=429",
                cluster,
                3.95156567, 4.6398623,
                1.97138342e+06, 2.31862622e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6375.3 and the total is 4.30000965e+06.
            TestStep("t=430",
                cluster,
                3.96428247, 4.647125,
                1.9777586700000002e+06, 2.32225098e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=431",
                cluster,
                3.97697827, 4.65440918,
                1.98412341e+06, 2.32588623e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=432",
                cluster,
                3.98965283, 4.66171484,
                1.9904776600000001e+06, 2.32953198e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 4 here (4.0023064).
            TestStep("t=433",
                cluster,
                4.0023064, 4.66904199,
                1.99682129e+06, 2.33318848e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected volume passes two million here (2.00315442e+06).
            TestStep("t=434",
                cluster,
                4.01493872, 4.67639014,
                2.00315442e+06, 2.33685547e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=435",
                cluster,
                4.0275498, 4.68375928,
                2.00947693e+06, 2.3405331999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=436",
                cluster,
                4.04013965, 4.69114941,
                2.0157887e+06, 2.34422144e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=437",
                cluster,
                4.05270825, 4.69856055,
                2.0220899700000002e+06, 2.34792017e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=438",
                cluster,
                4.06525513, 4.70599365,
                2.0283803699999999e+06, 2.35162964e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=439",
                cluster,
                4.07778076, 4.71344824,
                2.0346601600000001e+06, 2.35534985e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6269.0 and the total is 4.40001001e+06.
            TestStep("t=440",
                cluster,
                4.0902854, 4.72092334,
                2.0409292e+06, 2.35908081e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=441",
                cluster,
                4.10276855, 4.7284209,
                2.04718774e+06, 2.36282227e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=442",
                cluster,
                4.11523047, 4.73593896,
                2.05343555e+06, 2.36657446e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=443",
                cluster,
                4.12767139, 4.74347852,
                2.05967285e+06, 2.3703374e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=444",
                cluster,
                4.14009082, 4.75103906,
                2.0658994100000001e+06, 2.3741108400000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=445",
                cluster,
                4.15248926, 4.75862061,
                2.07211548e+06, 2.37789502e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=446",
                cluster,
                4.16486621, 4.76622412,
                2.0783208000000003e+06, 2.3816896999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=447",
                cluster,
                4.17722119, 4.77384863,
                2.0845153800000001e+06, 2.3854951199999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=448",
                cluster,
                4.18955566, 4.78149414,
                2.09069922e+06, 2.38931128e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=449",
                cluster,
                4.20186914, 4.78916016,
                2.09687256e+06, 2.3931377e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6162.8 and the total is 4.50001001e+06. The level gap is
            // 0.58268604.
            TestStep("t=450",
                cluster,
                4.21416162, 4.79684766,
                2.1030354e+06, 2.39697461e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=451",
                cluster,
                4.22643213, 4.80455664,
                2.1091877399999998e+06, 2.40082227e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=452",
                cluster,
                4.23868213, 4.81228662,
                2.11532935e+06, 2.4046806599999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=453",
                cluster,
                4.25091113, 4.8200376,
                2.1214604499999997e+06, 2.40854956e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=454",
                cluster,
                4.26311963, 4.82780908,
                2.12758105e+06, 2.41242871e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=455",
                cluster,
                4.27530713, 4.83560156,
                2.13369141e+06, 2.41631836e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=456",
                cluster,
                4.28747363, 4.84341455,
                2.13979126e+06, 2.4202185100000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=457",
                cluster,
                4.29961963, 4.85124854,
                2.1458806199999996e+06, 2.4241291500000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=458",
                cluster,
                4.31174463, 4.85910352,
                2.1519597199999997e+06, 2.42805005e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=459",
                cluster,
                4.32384912, 4.866979,
                2.1580283200000003e+06, 2.4319814499999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 6058.1 and the total is 4.60000953e+06.
            TestStep("t=460",
                cluster,
                4.33593311, 4.874875,
                2.1640864299999997e+06, 2.4359231e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=461",
                cluster,
                4.34799658, 4.8827915,
                2.17013452e+06, 2.439875e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=462",
                cluster,
                4.36003955, 4.89072852,
                2.17617236e+06, 2.44383716e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=463",
                cluster,
                4.3720625, 4.89868604,
                2.18219995e+06, 2.44780957e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=464",
                cluster,
                4.38406494, 4.90666309,
                2.18821729e+06, 2.45179224e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=465",
                cluster,
                4.39604736, 4.91466113,
                2.19422461e+06, 2.45578491e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=466",
                cluster,
                4.40800977, 4.92267871,
                2.2002219200000004e+06, 2.4597878400000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=467",
                cluster,
                4.41995215, 4.93071582,
                2.20620898e+06, 2.4638007800000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=468",
                cluster,
                4.431875, 4.93877344,
                2.2121862800000003e+06, 2.4678234899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=469",
                cluster,
                4.44377783, 4.94685059,
                2.21815356e+06, 2.4718561999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5957.3 and the total is 4.70000977e+06.
            TestStep("t=470",
                cluster,
                4.45566113, 4.95494775,
                2.22411084e+06, 2.47589893e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=471",
                cluster,
                4.4675249, 4.96306396,
                2.23005859e+06, 2.47995142e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=472",
                cluster,
                4.47936914, 4.9712002,
                2.23599634e+06, 2.48401367e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=473",
                cluster,
                4.49119434, 4.97935547,
                2.24192432e+06, 2.48808569e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=474",
                cluster,
                4.503, 4.9875293,
                2.24784277e+06, 2.49216724e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=475",
                cluster,
                4.51478662, 4.99572217,
                2.25375146e+06, 2.4962583e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 5 here (5.00393457).
            TestStep("t=476",
                cluster,
                4.5265542, 5.00393457,
                2.25965063e+06, 2.5003588899999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=477",
                cluster,
                4.53830273, 5.01216553,
                2.2655402800000003e+06, 2.50446924e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=478",
                cluster,
                4.5500332, 5.02041602,
                2.27142065e+06, 2.50858887e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=479",
                cluster,
                4.56174414, 5.02868408,
                2.2772915e+06, 2.51271802e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5861.6 and the total is 4.80000953e+06.
            TestStep("t=480",
                cluster,
                4.57343701, 5.03697168,
                2.28315308e+06, 2.51685645e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=481",
                cluster,
                4.58511182, 5.04527686,
                2.28900537e+06, 2.52100415e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=482",
                cluster,
                4.59676807, 5.05359961,
                2.2948483899999997e+06, 2.52516089e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=483",
                cluster,
                4.60840625, 5.06194141,
                2.30068237e+06, 2.52932666e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=484",
                cluster,
                4.62002637, 5.07030127,
                2.3065073200000003e+06, 2.53350171e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=485",
                cluster,
                4.63162891, 5.07867871,
                2.31232324e+06, 2.53768579e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=486",
                cluster,
                4.64321387, 5.08707422,
                2.31813037e+06, 2.54187866e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=487",
                cluster,
                4.65478076, 5.09548682,
                2.3239284699999997e+06, 2.54608057e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=488",
                cluster,
                4.66633105, 5.1039165,
                2.32971777e+06, 2.55029102e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=489",
                cluster,
                4.67786377, 5.11236377,
                2.33549854e+06, 2.55451025e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5772.2 and the total is 4.90000879e+06.
            TestStep("t=490",
                cluster,
                4.68937891, 5.12082764,
                2.34127075e+06, 2.55873804e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=491",
                cluster,
                4.70087744, 5.12930908,
                2.34703418e+06, 2.56297437e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=492",
                cluster,
                4.71235938, 5.13780713,
                2.35278931e+06, 2.56721924e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=493",
                cluster,
                4.72382471, 5.14632227,
                2.35853589e+06, 2.57147266e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=494",
                cluster,
                4.73527295, 5.154854,
                2.36427417e+06, 2.57573438e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=495",
                cluster,
                4.74670508, 5.16340137,
                2.3700041500000004e+06, 2.58000439e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=496",
                cluster,
                4.75812109, 5.17196582,
                2.37572583e+06, 2.58428247e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=497",
                cluster,
                4.769521, 5.1805459,
                2.3814394499999997e+06, 2.58856885e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=498",
                cluster,
                4.7809043, 5.18914209,
                2.38714502e+06, 2.59286328e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=499",
                cluster,
                4.79227246, 5.19775391,
                2.39284253e+06, 2.59716577e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5689.9 and the total is 5.0000083e+06. The level gap is
            // 0.40275635, and per-step level rises are 0.01135254 and 0.00862744.
            TestStep("t=500",
                cluster,
                4.803625, 5.20638135,
                2.39853247e+06, 2.60147583e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=501",
                cluster,
                4.8149624, 5.21502441,
                2.4042143600000003e+06, 2.6057939499999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=502",
                cluster,
                4.82628369, 5.22368262,
                2.40988867e+06, 2.61011963e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=503",
                cluster,
                4.83759082, 5.23235547,
                2.41555518e+06, 2.6144531199999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=504",
                cluster,
                4.84888281, 5.24104346,
                2.4212141100000003e+06, 2.61879395e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=505",
                cluster,
                4.86015918, 5.24974658,
                2.4268657199999997e+06, 2.62314233e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=506",
                cluster,
                4.87142139, 5.25846484,
                2.43250977e+06, 2.62749829e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=507",
                cluster,
                4.88266895, 5.26719727,
                2.43814648e+06, 2.63186157e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=508",
                cluster,
                4.89390234, 5.27594385,
                2.44377588e+06, 2.6362321799999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=509",
                cluster,
                4.90512158, 5.28470459,
                2.44939819e+06, 2.64060986e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5615.2 and the total is 5.10000806e+06.
            TestStep("t=510",
                cluster,
                4.91632715, 5.29347949,
                2.45501343e+06, 2.64499463e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=511",
                cluster,
                4.92751855, 5.30226807,
                2.46062158e+06, 2.64938647e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=512",
                cluster,
                4.9386958, 5.3110708,
                2.4662229e+06, 2.65378516e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=513",
                cluster,
                4.94985986, 5.31988672,
                2.47181738e+06, 2.65819092e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=514",
                cluster,
                4.96101074, 5.32871631,
                2.47740503e+06, 2.66260327e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=515",
                cluster,
                4.97214844, 5.33755859,
                2.48298608e+06, 2.66702246e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=516",
                cluster,
                4.98327246, 5.34641504,
                2.4885603000000003e+06, 2.67144824e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=517",
                cluster,
                4.99438379, 5.35528369,
                2.4941279299999997e+06, 2.67588062e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 5 here (5.00548242), 42 labels after cell 1, down
            // from a lag of 163 at level 3.
            TestStep("t=518",
                cluster,
                5.00548242, 5.36416553,
                2.49968921e+06, 2.68031958e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=519",
                cluster,
                5.01656836, 5.37305908,
                2.5052439e+06, 2.68476465e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5548.6 and the total is 5.20000854e+06.
            TestStep("t=520",
                cluster,
                5.0276416, 5.38196582,
                2.51079248e+06, 2.68921606e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=521",
                cluster,
                5.03870264, 5.39088477,
                2.51633472e+06, 2.6936738299999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=522",
                cluster,
                5.04975146, 5.39981592,
                2.5218706100000003e+06, 2.69813794e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=523",
                cluster,
                5.06078809, 5.40875928,
                2.52740063e+06, 2.7026079099999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=524",
                cluster,
                5.07181299, 5.41771436,
                2.53292456e+06, 2.70708398e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=525",
                cluster,
                5.08282617, 5.42668115,
                2.5384423800000004e+06, 2.71156592e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=526",
                cluster,
                5.09382812, 5.43565918,
                2.54395459e+06, 2.71605396e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=527",
                cluster,
                5.10481787, 5.4446499,
                2.54946094e+06, 2.7205476100000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=528",
                cluster,
                5.11579639, 5.45365088,
                2.55496143e+06, 2.72504712e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=529",
                cluster,
                5.12676465, 5.46266309,
                2.5604563e+06, 2.72955225e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5489.5 and the total is 5.30000879e+06.
            TestStep("t=530",
                cluster,
                5.13772168, 5.47168652,
                2.5659458000000003e+06, 2.7340629899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=531",
                cluster,
                5.14866797, 5.4807207,
                2.57142969e+06, 2.7385791e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=532",
                cluster,
                5.15960303, 5.48976514,
                2.5769082e+06, 2.74310059e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=533",
                cluster,
                5.17052783, 5.49882031,
                2.58238135e+06, 2.74762744e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=534",
                cluster,
                5.18144189, 5.50788623,
                2.58784912e+06, 2.7521596700000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=535",
                cluster,
                5.1923457, 5.5169624,
                2.59331152e+06, 2.75669727e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=536",
                cluster,
                5.20323975, 5.52604883,
                2.59876904e+06, 2.76123975e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=537",
                cluster,
                5.21412354, 5.53514453,
                2.60422168e+06, 2.76578735e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=538",
                cluster,
                5.22499805, 5.54425049,
                2.60966895e+06, 2.7703398400000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=539",
                cluster,
                5.2358623, 5.5533667,
                2.61511157e+06, 2.77489746e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5437.5 and the total is 5.40000903e+06.
            TestStep("t=540",
                cluster,
                5.24671729, 5.5624917,
                2.62054907e+06, 2.77945996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=541",
                cluster,
                5.2575625, 5.57162598,
                2.6259821799999997e+06, 2.7840271e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=542",
                cluster,
                5.26839893, 5.58077051,
                2.63141016e+06, 2.78859888e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=543",
                cluster,
                5.27922559, 5.58992334,
                2.6368335e+06, 2.79317554e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=544",
                cluster,
                5.29004346, 5.59908545,
                2.6422522e+06, 2.7977565900000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=545",
                cluster,
                5.30085254, 5.60825684,
                2.64766675e+06, 2.80234229e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=546",
                cluster,
                5.31165283, 5.61743701,
                2.65307666e+06, 2.80693262e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=547",
                cluster,
                5.32244385, 5.626625,
                2.65848218e+06, 2.8115271e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=548",
                cluster,
                5.33322705, 5.63582178,
                2.6638833000000003e+06, 2.81612573e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=549",
                cluster,
                5.34400244, 5.64502734,
                2.66928027e+06, 2.8207287600000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5392.8 and the total is 5.50000928e+06. The level gap is
            // 0.29947266.
            TestStep("t=550",
                cluster,
                5.35476855, 5.65424121,
                2.6746731e+06, 2.8253361799999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=551",
                cluster,
                5.36552734, 5.66346289,
                2.68006177e+06, 2.82994775e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=552",
                cluster,
                5.37627686, 5.67269287,
                2.6854462899999996e+06, 2.83456323e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=553",
                cluster,
                5.38701904, 5.68193018,
                2.69082666e+06, 2.83918262e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=554",
                cluster,
                5.39775391, 5.69117529,
                2.6962031199999996e+06, 2.84380591e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=555",
                cluster,
                5.40847998, 5.7004292,
                2.7015756799999997e+06, 2.84843335e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=556",
                cluster,
                5.41919922, 5.70968945,
                2.7069443400000003e+06, 2.8530647e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=557",
                cluster,
                5.42991064, 5.7189585,
                2.7123090799999996e+06, 2.85769971e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=558",
                cluster,
                5.44061475, 5.72823438,
                2.71767017e+06, 2.86233862e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=559",
                cluster,
                5.45131152, 5.73751709,
                2.72302759e+06, 2.8669812e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5353.8 and the total is 5.60000855e+06.
            TestStep("t=560",
                cluster,
                5.46200146, 5.74680713,
                2.7283813499999996e+06, 2.8716271999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=561",
                cluster,
                5.47268408, 5.75610449,
                2.73373169e+06, 2.87627686e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=562",
                cluster,
                5.48335986, 5.76540869,
                2.73907837e+06, 2.88093018e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=563",
                cluster,
                5.49402881, 5.77471924,
                2.7444216300000004e+06, 2.8855869099999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=564",
                cluster,
                5.50469092, 5.78403711,
                2.74976147e+06, 2.89024707e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=565",
                cluster,
                5.51534717, 5.79336182,
                2.7550979e+06, 2.89491064e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=566",
                cluster,
                5.52599658, 5.80269189,
                2.76043115e+06, 2.89957739e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=567",
                cluster,
                5.53663916, 5.8120293,
                2.76576123e+06, 2.90424731e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=568",
                cluster,
                5.54727588, 5.82137305,
                2.77108789e+06, 2.9089206500000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=569",
                cluster,
                5.55790674, 5.83072217,
                2.77641162e+06, 2.91359717e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5320.6 and the total is 5.70000879e+06.
            TestStep("t=570",
                cluster,
                5.56853076, 5.84007813,
                2.78173218e+06, 2.91827661e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=571",
                cluster,
                5.57914893, 5.84943994,
                2.7870495599999996e+06, 2.92295923e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=572",
                cluster,
                5.58976074, 5.85880762,
                2.79236401e+06, 2.9276447800000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=573",
                cluster,
                5.60036768, 5.86818115,
                2.79767529e+06, 2.93233325e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=574",
                cluster,
                5.61096826, 5.87756055,
                2.80298389e+06, 2.93702466e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=575",
                cluster,
                5.62156299, 5.88694531,
                2.80828955e+06, 2.94171899e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=576",
                cluster,
                5.63215186, 5.89633594,
                2.81359229e+06, 2.94641602e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=577",
                cluster,
                5.64273535, 5.90573242,
                2.81889209e+06, 2.95111621e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=578",
                cluster,
                5.65331396, 5.91513379,
                2.82418921e+06, 2.95581909e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=579",
                cluster,
                5.66388672, 5.9245415,
                2.8294836399999997e+06, 2.96052466e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5291.5 and the total is 5.80000806e+06.
            TestStep("t=580",
                cluster,
                5.6744541, 5.93395361,
                2.83477515e+06, 2.96523291e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=581",
                cluster,
                5.68501709, 5.94337109,
                2.8400644499999997e+06, 2.96994385e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=582",
                cluster,
                5.69557422, 5.95279346,
                2.84535107e+06, 2.97465723e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=583",
                cluster,
                5.70612646, 5.96222119,
                2.85063501e+06, 2.97937329e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=584",
                cluster,
                5.71667432, 5.97165381,
                2.8559165e+06, 2.9840918e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=585",
                cluster,
                5.72721729, 5.98109082,
                2.86119556e+06, 2.98881274e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=586",
                cluster,
                5.73775488, 5.9905332,
                2.8664721700000004e+06, 2.99353613e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=587",
                cluster,
                5.7482876, 5.99998047,
                2.87174634e+06, 2.99826196e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 6 here (6.00943213, up from 5.99998047 at t=587).
            TestStep("t=588",
                cluster,
                5.75881641, 6.00943213,
                2.8770180700000003e+06, 3.00299023e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=589",
                cluster,
                5.76933984, 6.01888916,
                2.8822876e+06, 3.0077209499999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5267.1 and the total is 5.90000855e+06.
            TestStep("t=590",
                cluster,
                5.77985889, 6.02834961,
                2.88755469e+06, 3.01245386e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=591",
                cluster,
                5.79037402, 6.03781445,
                2.8928195799999996e+06, 3.01718896e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=592",
                cluster,
                5.80088428, 6.04728418,
                2.89808203e+06, 3.02192627e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=593",
                cluster,
                5.81139062, 6.0567583,
                2.9033425300000003e+06, 3.02666577e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=594",
                cluster,
                5.8218916, 6.06623633,
                2.90860083e+06, 3.03140747e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=595",
                cluster,
                5.83238916, 6.07571924,
                2.91385693e+06, 3.0361513699999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=596",
                cluster,
                5.84288281, 6.08520605,
                2.9191108400000003e+06, 3.04089746e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=597",
                cluster,
                5.85337158, 6.09469629,
                2.92436279e+06, 3.04564551e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=598",
                cluster,
                5.86385693, 6.10419141,
                2.92961255e+06, 3.05039551e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=599",
                cluster,
                5.87433838, 6.11368994,
                2.9348603500000002e+06, 3.05514771e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5245.9 and the total is 6.00000806e+06. The level gap is
            // 0.23837744.
            TestStep("t=600",
                cluster,
                5.88481543, 6.12319287,
                2.9401061999999997e+06, 3.05990186e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=601",
                cluster,
                5.89528906, 6.13269971,
                2.9453501e+06, 3.06465796e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=602",
                cluster,
                5.9057583, 6.14220996,
                2.95059204e+06, 3.06941602e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=603",
                cluster,
                5.91622412, 6.15172412,
                2.95583203e+06, 3.07417603e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=604",
                cluster,
                5.92668652, 6.16124219,
                2.96107007e+06, 3.07893799e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=605",
                cluster,
                5.93714404, 6.17076416,
                2.9663064e+06, 3.08370166e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=606",
                cluster,
                5.94759912, 6.18028857,
                2.97154077e+06, 3.08846729e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=607",
                cluster,
                5.95805029, 6.18981787,
                2.97677319e+06, 3.09323462e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=608",
                cluster,
                5.96849756, 6.19935059,
                2.98200415e+06, 3.09800391e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=609",
                cluster,
                5.97894189, 6.20888623,
                2.98723315e+06, 3.1027749e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=610",
                cluster,
                5.98938281, 6.21842529,
                2.9924604499999997e+06, 3.1075476100000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=611",
                cluster,
                5.99982031, 6.22796777,
                2.99768604e+06, 3.11232178e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 6 here (6.01025439), and its volume passes three
            // million (3.00290991e+06), 24 labels after cell 1 passed level 6.
            TestStep("t=612",
                cluster,
                6.01025439, 6.23751367,
                3.00290991e+06, 3.1170979e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=613",
                cluster,
                6.02068506, 6.2470625,
                3.0081323200000003e+06, 3.1218754899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=614",
                cluster,
                6.03111328, 6.25661475,
                3.0133530300000003e+06, 3.12665479e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=615",
                cluster,
                6.04153711, 6.26616992,
                3.01857202e+06, 3.13143555e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=616",
                cluster,
                6.05195801, 6.27572852,
                3.02378931e+06, 3.13621802e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=617",
                cluster,
                6.06237646, 6.28529004,
                3.02900513e+06, 3.1410022e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=618",
                cluster,
                6.0727915, 6.29485498,
                3.03421948e+06, 3.1457878400000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=619",
                cluster,
                6.08320361, 6.30442285,
                3.03943213e+06, 3.15057495e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5211.4 and the total is 6.20000708e+06, one of the smallest
            // offsets of about 7.1 in the late run.
            TestStep("t=620",
                cluster,
                6.09361328, 6.31399365,
                3.04464355e+06, 3.15536353e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=621",
                cluster,
                6.10401855, 6.32356738,
                3.04985327e+06, 3.16015381e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=622",
                cluster,
                6.11442188, 6.33314404,
                3.05506128e+06, 3.16494556e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=623",
                cluster,
                6.12482227, 6.34272412,
                3.06026807e+06, 3.16973877e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=624",
                cluster,
                6.13521973, 6.35230615,
                3.06547339e+06, 3.17453345e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=625",
                cluster,
                6.14561523, 6.36189209,
                3.07067749e+06, 3.17932935e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=626",
                cluster,
                6.15600732, 6.37147998,
                3.07588037e+06, 3.18412695e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=627",
                cluster,
                6.166396, 6.38107129,
                3.08108154e+06, 3.18892578e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=628",
                cluster,
                6.17678223, 6.39066455,
                3.08628125e+06, 3.19372607e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=629",
                cluster,
                6.18716602, 6.40026025,
                3.09147949e+06, 3.19852759e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=630",
                cluster,
                6.19754736, 6.40985938,
                3.09667676e+06, 3.20333032e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=631",
                cluster,
                6.20792627, 6.41946045,
                3.10187256e+06, 3.20813452e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=632",
                cluster,
                6.21830273, 6.42906445,
                3.1070671399999997e+06, 3.21293994e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=633",
                cluster,
                6.22867627, 6.43867041,
                3.1122605e+06, 3.21774658e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=634",
                cluster,
                6.23904688, 6.44827979,
                3.11745239e+06, 3.22255469e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=635",
                cluster,
                6.24941553, 6.45789111,
                3.1226430700000003e+06, 3.2273640100000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=636",
                cluster,
                6.25978174, 6.46750537,
                3.12783252e+06, 3.2321745599999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=637",
                cluster,
                6.27014551, 6.47712207,
                3.13302075e+06, 3.23698657e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=638",
                cluster,
                6.28050732, 6.48674121,
                3.13820776e+06, 3.2417998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=639",
                cluster,
                6.29086572, 6.4963623,
                3.1433938000000003e+06, 3.2466140100000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5184.6 and the total is 6.40000757e+06.
            TestStep("t=640",
                cluster,
                6.30122266, 6.50598535,
                3.14857837e+06, 3.2514292e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=641",
                cluster,
                6.31157666, 6.51561084,
                3.1537619600000004e+06, 3.2562456100000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=642",
                cluster,
                6.3219292, 6.52523877,
                3.15894409e+06, 3.26106323e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=643",
                cluster,
                6.3322793, 6.53486914,
                3.1641254899999998e+06, 3.26588208e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=644",
                cluster,
                6.34262646, 6.54450195,
                3.16930566e+06, 3.27070215e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=645",
                cluster,
                6.35297168, 6.55413623,
                3.1744846199999996e+06, 3.27552319e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=646",
                cluster,
                6.36331494, 6.56377295,
                3.17966235e+06, 3.28034521e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=647",
                cluster,
                6.37365625, 6.57341211,
                3.18483911e+06, 3.28516846e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=648",
                cluster,
                6.38399463, 6.58305371,
                3.19001489e+06, 3.28999268e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=649",
                cluster,
                6.39433154, 6.59269678,
                3.19518921e+06, 3.29481836e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // The total is 6.50000757e+06 and the level gap is 0.19767627.
            TestStep("t=650",
                cluster,
                6.40466602, 6.60234229,
                3.2003627899999996e+06, 3.29964478e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=651",
                cluster,
                6.41499854, 6.61198926,
                3.2055354e+06, 3.30447217e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=652",
                cluster,
                6.4253291, 6.62163916,
                3.21070679e+06, 3.3093007800000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=653",
                cluster,
                6.43565771, 6.63129053,
                3.2158772e+06, 3.31413037e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=654",
                cluster,
                6.44598438, 6.64094385,
                3.22104663e+06, 3.3189609400000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=655",
                cluster,
                6.45630908, 6.65059961,
                3.2262150900000003e+06, 3.32379248e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=656",
                cluster,
                6.46663135, 6.66025732,
                3.23138257e+06, 3.328625e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=657",
                cluster,
                6.47695215, 6.66991699,
                3.2365490700000003e+06, 3.33345874e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=658",
                cluster,
                6.487271, 6.67957812,
                3.2417146e+06, 3.33829346e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=659",
                cluster,
                6.49758838, 6.68924121,
                3.24687915e+06, 3.3431289099999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5163.8 and the total is 6.6000083e+06.
            TestStep("t=660",
                cluster,
                6.50790332, 6.69890625,
                3.25204297e+06, 3.34796533e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=661",
                cluster,
                6.51821631, 6.70857373,
                3.25720557e+06, 3.35280273e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=662",
                cluster,
                6.52852734, 6.71824268,
                3.26236719e+06, 3.35764111e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=663",
                cluster,
                6.53883643, 6.72791406,
                3.26752783e+06, 3.3624804699999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=664",
                cluster,
                6.54914404, 6.73758643,
                3.2726877399999998e+06, 3.3673208e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=665",
                cluster,
                6.55944971, 6.74726123,
                3.27784668e+06, 3.37216211e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=666",
                cluster,
                6.56975342, 6.7569375,
                3.28300464e+06, 3.37700415e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=667",
                cluster,
                6.58005566, 6.76661523,
                3.28816162e+06, 3.38184717e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=668",
                cluster,
                6.59035596, 6.77629541,
                3.29331787e+06, 3.38669092e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=669",
                cluster,
                6.60065479, 6.78597656,
                3.29847314e+06, 3.3915356399999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=670",
                cluster,
                6.61095166, 6.79565967,
                3.30362769e+06, 3.3963811e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=671",
                cluster,
                6.62124658, 6.80534473,
                3.30878125e+06, 3.40122754e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=672",
                cluster,
                6.63154053, 6.81503125,
                3.31393408e+06, 3.4060749499999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=673",
                cluster,
                6.64183252, 6.82471924,
                3.31908594e+06, 3.4109231e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=674",
                cluster,
                6.65212207, 6.83440918,
                3.32423706e+06, 3.41577197e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=675",
                cluster,
                6.66241016, 6.84410059,
                3.32938696e+06, 3.42062183e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=676",
                cluster,
                6.67269727, 6.85379346,
                3.33453638e+06, 3.42547217e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=677",
                cluster,
                6.68298193, 6.86348877,
                3.33968481e+06, 3.43032373e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=678",
                cluster,
                6.69326611, 6.87318457,
                3.34483252e+06, 3.4351760300000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=679",
                cluster,
                6.70354785, 6.8828833,
                3.3499794899999998e+06, 3.4400290500000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5146.2 and the total is 6.80000879e+06.
            TestStep("t=680",
                cluster,
                6.71382812, 6.89258252,
                3.35512573e+06, 3.44488306e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=681",
                cluster,
                6.72410693, 6.90228369,
                3.360271e+06, 3.44973755e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=682",
                cluster,
                6.73438477, 6.91198633,
                3.36541553e+06, 3.45459302e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=683",
                cluster,
                6.74466064, 6.92169043,
                3.3705595700000003e+06, 3.45944922e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=684",
                cluster,
                6.75493457, 6.93139648,
                3.37570264e+06, 3.46430615e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=685",
                cluster,
                6.76520801, 6.941104,
                3.38084497e+06, 3.46916406e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=686",
                cluster,
                6.77547949, 6.9508125,
                3.38598657e+06, 3.47402246e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=687",
                cluster,
                6.78574951, 6.96052246,
                3.39112744e+06, 3.47888159e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=688",
                cluster,
                6.79601807, 6.97023438,
                3.39626758e+06, 3.4837416999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=689",
                cluster,
                6.80628467, 6.97994775,
                3.40140698e+06, 3.48860229e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=690",
                cluster,
                6.81655078, 6.98966211,
                3.40654565e+06, 3.4934638699999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=691",
                cluster,
                6.82681445, 6.99937842,
                3.41168359e+06, 3.49832593e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 7 here (7.00909521).
            TestStep("t=692",
                cluster,
                6.83707764, 7.00909521,
                3.4168208e+06, 3.5031887199999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=693",
                cluster,
                6.84733887, 7.01881396,
                3.42195728e+06, 3.50805225e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=694",
                cluster,
                6.85759814, 7.02853418,
                3.42709302e+06, 3.5129165e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=695",
                cluster,
                6.86785693, 7.03825635,
                3.4322280300000003e+06, 3.5177814899999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=696",
                cluster,
                6.87811426, 7.04797949,
                3.4373623000000003e+06, 3.52264722e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=697",
                cluster,
                6.88837012, 7.05770361,
                3.4424960900000003e+06, 3.52751367e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=698",
                cluster,
                6.89862451, 7.0674292,
                3.44762915e+06, 3.53238062e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=699",
                cluster,
                6.90887744, 7.07715625,
                3.45276147e+06, 3.53724829e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5131.6 and the total is 7.00000977e+06. The level gap is
            // 0.16775537, and per-step level rises are 0.01025147 and 0.00972803.
            TestStep("t=700",
                cluster,
                6.91912891, 7.08688428,
                3.45789307e+06, 3.5421166999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=701",
                cluster,
                6.92937891, 7.09661377,
                3.4630239299999997e+06, 3.5469856e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=702",
                cluster,
                6.93962793, 7.10634473,
                3.4681543000000003e+06, 3.55185522e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=703",
                cluster,
                6.94987598, 7.11607715,
                3.47328394e+06, 3.5567255900000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=704",
                cluster,
                6.96012256, 7.12581006,
                3.47841284e+06, 3.5615964400000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=705",
                cluster,
                6.97036719, 7.13554541,
                3.48354126e+06, 3.56646802e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=706",
                cluster,
                6.98061133, 7.14528125,
                3.48866895e+06, 3.57134033e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=707",
                cluster,
                6.990854, 7.15501904,
                3.4937959e+06, 3.57621338e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0's expected level passes 7 here (7.00109521), 16 labels after cell 1.
            TestStep("t=708",
                cluster,
                7.00109521, 7.16475781,
                3.49892236e+06, 3.5810869099999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=709",
                cluster,
                7.01133545, 7.17449756,
                3.5040481e+06, 3.58596118e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=710",
                cluster,
                7.02157422, 7.18423828,
                3.50917334e+06, 3.59083594e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=711",
                cluster,
                7.03181152, 7.19398047,
                3.51429785e+06, 3.59571143e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=712",
                cluster,
                7.04204834, 7.20372461,
                3.51942188e+06, 3.6005874000000004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=713",
                cluster,
                7.05228369, 7.21346924,
                3.52454517e+06, 3.6054641100000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=714",
                cluster,
                7.06251758, 7.22321533,
                3.52966797e+06, 3.61034131e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=715",
                cluster,
                7.07275049, 7.23296191,
                3.53479004e+06, 3.61521924e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=716",
                cluster,
                7.08298242, 7.24271045,
                3.5399116199999996e+06, 3.6200976599999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=717",
                cluster,
                7.09321289, 7.25245996,
                3.54503271e+06, 3.62497656e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=718",
                cluster,
                7.10344238, 7.26221045,
                3.55015308e+06, 3.6298561999999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=719",
                cluster,
                7.11366992, 7.2719624,
                3.55527271e+06, 3.63473633e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5119.1 and the total is 7.20000879e+06.
            TestStep("t=720",
                cluster,
                7.12389697, 7.28171484,
                3.5603918499999996e+06, 3.63961694e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=721",
                cluster,
                7.13412354, 7.29146875,
                3.5655105e+06, 3.64449829e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=722",
                cluster,
                7.14434814, 7.30122363,
                3.57062866e+06, 3.64938013e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=723",
                cluster,
                7.15457178, 7.31097998,
                3.57574634e+06, 3.65426245e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=724",
                cluster,
                7.16479492, 7.3207373,
                3.58086328e+06, 3.6591455100000002e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=725",
                cluster,
                7.1750166, 7.33049609,
                3.58597998e+06, 3.66402905e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=726",
                cluster,
                7.18523633, 7.34025586,
                3.5910956999999997e+06, 3.66891333e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=727",
                cluster,
                7.19545605, 7.3500166,
                3.5962109400000004e+06, 3.6737981e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=728",
                cluster,
                7.20567432, 7.35977832,
                3.60132568e+06, 3.67868335e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=729",
                cluster,
                7.2158916, 7.36954102,
                3.60643994e+06, 3.6835690900000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=730",
                cluster,
                7.22610742, 7.37930518,
                3.61155371e+06, 3.6884553200000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=731",
                cluster,
                7.23632227, 7.38907031,
                3.61666675e+06, 3.69334229e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=732",
                cluster,
                7.24653613, 7.39883643,
                3.6217793e+06, 3.6982297399999998e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=733",
                cluster,
                7.25674902, 7.40860352,
                3.6268913600000003e+06, 3.70311768e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=734",
                cluster,
                7.26696094, 7.41837158,
                3.63200293e+06, 3.7080061e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=735",
                cluster,
                7.27717188, 7.42814062,
                3.63711401e+06, 3.71289502e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=736",
                cluster,
                7.28738232, 7.43791113,
                3.64222461e+06, 3.71778442e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=737",
                cluster,
                7.29759131, 7.44768262,
                3.6473347199999997e+06, 3.7226745600000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=738",
                cluster,
                7.30779834, 7.45745508,
                3.6524443400000003e+06, 3.72756519e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=739",
                cluster,
                7.31800439, 7.46722852,
                3.65755298e+06, 3.7324563e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5108.4 and the total is 7.40000928e+06.
            TestStep("t=740",
                cluster,
                7.32821045, 7.47700244,
                3.66266138e+06, 3.7373479e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=741",
                cluster,
                7.33841504, 7.48677783,
                3.66776929e+06, 3.74223975e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=742",
                cluster,
                7.34861914, 7.4965542,
                3.67287671e+06, 3.74713232e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=743",
                cluster,
                7.35882178, 7.50633154,
                3.67798389e+06, 3.75202539e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=744",
                cluster,
                7.36902393, 7.51610986,
                3.68309033e+06, 3.75691895e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=745",
                cluster,
                7.37922461, 7.52588916,
                3.68819653e+06, 3.76181299e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=746",
                cluster,
                7.3894248, 7.53566895,
                3.693302e+06, 3.76670752e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=747",
                cluster,
                7.39962402, 7.54544971,
                3.69840723e+06, 3.77160229e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=748",
                cluster,
                7.40982129, 7.55523193,
                3.7035117199999997e+06, 3.77649756e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=749",
                cluster,
                7.42001904, 7.56501465,
                3.70861572e+06, 3.7813935500000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // The total is 7.50000952e+06 and the level gap is 0.1445835.
            TestStep("t=750",
                cluster,
                7.43021533, 7.57479883,
                3.71371948e+06, 3.78629004e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=751",
                cluster,
                7.44041064, 7.5845835,
                3.71882275e+06, 3.79118677e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=752",
                cluster,
                7.45060498, 7.59436914,
                3.72392554e+06, 3.79608398e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=753",
                cluster,
                7.46079834, 7.60415576,
                3.72902783e+06, 3.80098169e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=754",
                cluster,
                7.47099121, 7.61394287,
                3.73412964e+06, 3.80587988e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=755",
                cluster,
                7.48118262, 7.62373145,
                3.73923096e+06, 3.81077856e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=756",
                cluster,
                7.49137305, 7.633521,
                3.74433179e+06, 3.81567773e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=757",
                cluster,
                7.5015625, 7.64331152,
                3.7494321300000004e+06, 3.82057739e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=758",
                cluster,
                7.51175098, 7.65310254,
                3.75453198e+06, 3.82547729e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=759",
                cluster,
                7.52193896, 7.66289404,
                3.7596313499999996e+06, 3.83037769e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5099.1 and the total is 7.60000903e+06.
            TestStep("t=760",
                cluster,
                7.53212598, 7.67268701,
                3.7647304699999997e+06, 3.83527856e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=761",
                cluster,
                7.54231201, 7.68248145,
                3.7698291e+06, 3.84017993e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=762",
                cluster,
                7.55249805, 7.69227539,
                3.77492725e+06, 3.84508179e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=763",
                cluster,
                7.56268213, 7.7020708,
                3.7800251500000004e+06, 3.8499838899999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=764",
                cluster,
                7.57286572, 7.71186719,
                3.78512231e+06, 3.8548864699999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=765",
                cluster,
                7.58304932, 7.72166357,
                3.7902192399999998e+06, 3.85978955e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=766",
                cluster,
                7.59323145, 7.73146143,
                3.79531616e+06, 3.86469263e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=767",
                cluster,
                7.6034126, 7.74126025,
                3.80041235e+06, 3.86959644e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=768",
                cluster,
                7.61359326, 7.75106006,
                3.80550806e+06, 3.87450073e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=769",
                cluster,
                7.62377246, 7.76086035,
                3.81060327e+06, 3.87940552e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=770",
                cluster,
                7.63395166, 7.77066113,
                3.81569824e+06, 3.88431055e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=771",
                cluster,
                7.64412939, 7.78046387,
                3.82079272e+06, 3.88921606e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=772",
                cluster,
                7.65430664, 7.7902666,
                3.82588672e+06, 3.89412207e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=773",
                cluster,
                7.66448291, 7.80006982,
                3.83098047e+06, 3.8990283200000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=774",
                cluster,
                7.6746582, 7.80987451,
                3.83607373e+06, 3.9039350599999996e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=775",
                cluster,
                7.68483301, 7.81967969,
                3.8411665e+06, 3.90884229e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=776",
                cluster,
                7.69500732, 7.82948584,
                3.8462590300000003e+06, 3.91374976e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=777",
                cluster,
                7.70518018, 7.83929297,
                3.8513510700000003e+06, 3.91865771e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=778",
                cluster,
                7.71535254, 7.84910059,
                3.85644263e+06, 3.92356616e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=779",
                cluster,
                7.72552393, 7.85890918,
                3.86153394e+06, 3.92847485e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 5090.8 and the total is 7.80000879e+06.
            TestStep("t=780",
                cluster,
                7.73569482, 7.86871826,
                3.8666247600000002e+06, 3.9333840300000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=781",
                cluster,
                7.74586475, 7.87852832,
                3.8717153299999996e+06, 3.93829346e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=782",
                cluster,
                7.75603369, 7.88833887,
                3.8768054200000004e+06, 3.94320337e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=783",
                cluster,
                7.76620264, 7.89815088,
                3.88189502e+06, 3.94811377e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=784",
                cluster,
                7.77637012, 7.90796338,
                3.88698438e+06, 3.9530244099999997e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=785",
                cluster,
                7.78653711, 7.91777588,
                3.89207324e+06, 3.9579355500000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=786",
                cluster,
                7.79670312, 7.92758984,
                3.89716187e+06, 3.96284692e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=787",
                cluster,
                7.80686914, 7.93740479,
                3.90225e+06, 3.96775879e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=788",
                cluster,
                7.81703369, 7.94721973,
                3.90733789e+06, 3.9726709e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=789",
                cluster,
                7.82719775, 7.95703564,
                3.91242529e+06, 3.9775835e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=790",
                cluster,
                7.83736084, 7.96685254,
                3.9175124499999997e+06, 3.98249634e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=791",
                cluster,
                7.84752393, 7.97666992,
                3.92259912e+06, 3.98740967e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=792",
                cluster,
                7.85768506, 7.98648828,
                3.9276855500000003e+06, 3.99232324e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=793",
                cluster,
                7.86784668, 7.99630713,
                3.93277148e+06, 3.9972373000000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 1's expected level passes 8 here (8.00612646).
            TestStep("t=794",
                cluster,
                7.87800684, 8.00612646,
                3.93785718e+06, 4.0021516100000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=795",
                cluster,
                7.8881665, 8.01594629,
                3.94294238e+06, 4.00706616e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=796",
                cluster,
                7.89832568, 8.02576709,
                3.94802734e+06, 4.0119812e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=797",
                cluster,
                7.90848389, 8.03558838,
                3.95311206e+06, 4.01689648e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=798",
                cluster,
                7.91864209, 8.04541113,
                3.95819629e+06, 4.02181201e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            TestStep("t=799",
                cluster,
                7.92879883, 8.05523389,
                3.96328027e+06, 4.0267282700000005e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // This is the last of the one-label-apart checks. Cell 0 gains about 5083.5 and cell 1
            // about 4916.3, giving a total of 8.0000083e+06. The level gap is 0.12610303, and
            // per-step level rises are 0.01015576 and 0.00982373.
            TestStep("t=800",
                cluster,
                7.93895459, 8.06505762,
                3.96836377e+06, 4.0316445300000003e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // The label jumps by 100 here, and the expected total rises by about 1,000,000 rather
            // than 10000, to 9.00000879e+06. Cell 0 takes about 506900 of that and cell 1 about
            // 493100. The level gap narrows from 0.12610303 to 0.09863477.
            TestStep("t=900",
                cluster,
                8.95169043, 9.0503252,
                4.47526416e+06, 4.52474463e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        
            // Over the 100 labels, cell 0 gains about 504830 and cell 1 about 495172, giving a
            // total of 1.000001025e+07. The level gap shrinks to 0.07940231, about 0.805 of its
            // value at t=900.
            TestStep("t=1000",
                cluster,
                9.96030859, 10.0397109,
                4.98009375e+06, 5.0199165e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 503522 and cell 1 about 496474, giving a total of
            // 1.100000586e+07. The level gap is 0.0653613.
            TestStep("t=1100",
                cluster,
                10.9663262, 11.0316875,
                5.483615720000001e+06, 5.516390140000001e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 502659 and cell 1 about 497346, giving a total of
            // 1.200001123e+07. The level gap is 0.0547744, about 0.838 of the previous gap.
            TestStep("t=1200",
                cluster,
                11.970626, 12.0254004,
                5.986274899999999e+06, 6.01373633e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 502056 and cell 1 about 497947, giving a total of
            // 1.300001416e+07. The level gap is 0.0465859.
            TestStep("t=1300",
                cluster,
                12.9737246, 13.0203105,
                6.48833105e+06, 6.51168311e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // Cell 0 gains about 501623 and cell 1 about 498377, giving a total of
            // 1.400001416e+07. The level gap is 0.0401143, about 0.861 of the previous gap, so
            // each 100-label ratio is a little closer to 1 than the last.
            TestStep("t=1400",
                cluster,
                13.9759609, 14.0160752,
                6.989954100000001e+06, 7.01006006e+06,
                0, 0, 0, 0, 
                0, TenMegalitresPerDay, 1e-6);
        
            // The final label step is 92, not 100. Cell 0 gains about 461213 (about 5013 per
            // label) and cell 1 about 458792, giving a total of 1.492001904e+07, which is 10000
            // times 1492 plus about 19. The levels end 0.035288 apart. Each cell's volume divided
            // by its level is close to 5.0017e5.
            TestStep("t=1492",
                cluster,
                14.89746, 14.932748,
                7.45116699e+06, 7.46885205e+06,
                0, 0, 0, 0,
                0, TenMegalitresPerDay, 1e-6);
        }
    }
}
