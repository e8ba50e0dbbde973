/*
 * Tests the profile spline library. The tests cover reading and writing profile CSV files, fitting
 * a per-centimetre curve with Profile.GetPycqgen and GetPycquad, resampling onto standard depth
 * layers, choosing lambda by least error, and the CSV exports. SetUp gives each test a fresh temp
 * folder for its files. MakeProfile builds profiles from flat (upper, lower, value) integer
 * triples.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;

namespace ProfileSplineLib.Tests
{
    [TestFixture]
    public class ProfileSplineTests
    {
        private string dir;

        [SetUp]
        public void SetUp()
        {
            dir = Path.Combine(Path.GetTempPath(), "splinetest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Reads the integers three at a time as upper bound, lower bound and value, so the count
        /// must be a multiple of three. For example, (0, 10, 10, 10, 30, 20) gives layer 0-10 with
        /// value 10 and layer 10-30 with value 20.
        /// </summary>
        private static Profile MakeProfile(string id, params int[] upperLowerValue)
        {
            Profile p = new Profile() { ID = id };
            for (int i = 0; i < upperLowerValue.Length; i += 3)
                p.DepthLayers.Add(new DepthLayer() { UpperBound = upperLowerValue[i], LowerBound = upperLowerValue[i + 1], Value = upperLowerValue[i + 2] });
            return p;
        }

        [Test]
        public void ProfilesFromFileSkipsBadLinesAndSplitsOnIdChange()
        {
            // The header and the 'not,a,layer,row' line are dropped, and the six-field row carries
            // low and high error values. The last A row starts a new profile because the ID
            // changed from B; it is not merged into the first A.
            string path = Write("in.csv",
                "Id,UpperDepth,LowerDepth,Value",
                "A,0,10,1.5",
                "A,10,30,2.5,2.0,3.0",
                "not,a,layer,row",
                "B,5,20,7",
                "A,0,5,9");
            var profiles = UtilityFunctions.ProfilesFromFile(path).ToList();

            CollectionAssert.AreEqual(new[] { "A", "B", "A" }, profiles.Select(p => p.ID).ToArray());
            Assert.AreEqual(2, profiles[0].DepthLayers.Count);
            Assert.AreEqual(1.5, profiles[0].DepthLayers[0].Value);
            Assert.IsFalse(profiles[0].DepthLayers[0].HasUncertainty);
            DepthLayer withError = profiles[0].DepthLayers[1];
            Assert.IsTrue(withError.HasUncertainty);
            Assert.AreEqual(2.0, withError.LowErrorValue);
            Assert.AreEqual(3.0, withError.HighErrorValue);
            // A profile's bounds come from its layers; B has one layer, 5 to 20.
            Assert.AreEqual(5, profiles[1].GetUpperBound());
            Assert.AreEqual(20, profiles[1].GetLowerBound());
        }

        [Test]
        public void FitKeepsLayerMeansAndResamplesStdLayers()
        {
            Profile p = MakeProfile("P", 0, 10, 10, 10, 30, 20, 30, 60, 40);
            double tsme;
            // A tiny lambda lets the curve follow the layers closely; tsme receives the fit error
            // alongside the curve.
            double[] fit = p.GetPycqgen(0.00001, UtilityFunctions.DEFAULT_S2, out tsme);

            // One value per centimetre, from 0 up to the 60 cm lower bound.
            Assert.AreEqual(60, fit.Length);
            // the curve's mean over a layer (trapezoids between whole centimetres) is the measured value
            for (int i = 0; i < 2; i++)
            {
                DepthLayer l = p.DepthLayers[i];
                double area = 0;
                for (int d = l.UpperBound; d < l.LowerBound; d++)
                    area += (fit[d] + fit[d + 1]) / 2;
                Assert.AreEqual(l.Value, area / (l.LowerBound - l.UpperBound), 0.05);
            }
            // a constant profile is reproduced exactly
            double[] flat = MakeProfile("F", 0, 10, 7, 10, 30, 7).GetPycqgen(1, UtilityFunctions.DEFAULT_S2);
            Assert.AreEqual(30, flat.Length);
            foreach (double v in flat)
                Assert.AreEqual(7.0, v, 1e-9);

            // Each standard layer's value is the mean of the fitted centimetres inside it, so 0-5
            // averages fit[0..4] and 30-60 averages fit[30..59]. Layers 60-100 and 100-200 lie
            // below the 60 cm curve and get -9999.
            var std = p.ResampleStdDepthLayers(fit).ToList();
            CollectionAssert.AreEqual(new[] { 0, 5, 15, 30, 60, 100 }, std.Select(l => l.UpperBound).ToArray());
            CollectionAssert.AreEqual(new[] { 5, 15, 30, 60, 100, 200 }, std.Select(l => l.LowerBound).ToArray());
            Assert.AreEqual(fit.Take(5).Average(), std[0].Value, 1e-9);
            Assert.AreEqual(fit.Skip(30).Take(30).Average(), std[3].Value, 1e-9);
            Assert.AreEqual(-9999.0, std[4].Value);
            Assert.AreEqual(-9999.0, std[5].Value);
            // the curve is smooth: no jump of the size of a layer step between neighbouring centimetres
            for (int i = 1; i < fit.Length; i++)
                Assert.Less(Math.Abs(fit[i] - fit[i - 1]), 5.0);
        }

        [Test]
        public void FitAddsSurfaceLayerWhenProfileStartsBelowZero()
        {
            // The layers are 10-20 and 20-40, so the profile starts 10 cm below the surface.
            Profile p = MakeProfile("P", 10, 20, 5, 20, 40, 15);
            double[] fit = p.GetPycqgen(0.1, UtilityFunctions.DEFAULT_S2);

            // The curve still starts at 0 cm, with 40 values covering 0 to 40, and its surface
            // value lies near the first layer's 5.
            Assert.AreEqual(40, fit.Length);
            Assert.AreEqual(2, p.DepthLayers.Count, "the surface layer is added to a copy only");
            Assert.AreEqual(5.0, fit[0], 1.0);
        }

        [Test]
        public void FindLeastErrorLambdaPicksSmallestError()
        {
            Profile p = MakeProfile("P", 0, 10, 10, 10, 30, 20, 30, 60, 40, 60, 100, 25);
            double[] lambdas = { 10, 0.1, 1 };
            double best = double.MaxValue, bestLambda = double.NaN;
            // The expected choice is the lambda with the smallest tsme at s2 = 1.0; the strict
            // less-than keeps the first one on a tie.
            foreach (double l in lambdas)
            {
                double tsme;
                p.GetPycqgen(l, 1.0, out tsme);
                if (tsme < best) { best = tsme; bestLambda = l; }
            }
            Assert.AreEqual(bestLambda, p.FindLeastErrorLambda(lambdas, 1.0));
            // With no lambdas to try, the result is 0.0.
            Assert.AreEqual(0.0, p.FindLeastErrorLambda(new double[0], 1.0));
        }

        [Test]
        public void GetPycquadFitsContiguousLayers()
        {
            Profile p = MakeProfile("P", 0, 10, 10, 10, 30, 20, 30, 60, 40);
            double tsme;
            // GetPycquad works on the layers directly and returns one value per layer rather than
            // per centimetre.
            double[] s = Profile.GetPycquad(p.DepthLayers, 0.00001, UtilityFunctions.DEFAULT_S2, out tsme);

            // one smoothed value per layer, close to the layer values when lambda is small
            Assert.AreEqual(3, s.Length);
            Assert.AreEqual(10.0, s[0], 0.01);
            Assert.AreEqual(20.0, s[1], 0.01);
            Assert.AreEqual(40.0, s[2], 0.01);
            // a large lambda pulls the values towards each other
            double[] smooth = Profile.GetPycquad(p.DepthLayers, 100, UtilityFunctions.DEFAULT_S2, out tsme);
            Assert.Greater(smooth[0], s[0]);
            Assert.Less(smooth[2], s[2]);
        }

        [Test]
        public void SampleStdToFileWritesStdLayersWithLambda()
        {
            var profiles = new[] { MakeProfile("P", 0, 10, 10, 10, 30, 20, 30, 60, 40) };
            string outFile = Path.Combine(dir, "std.csv");
            UtilityFunctions.SampleStdToFile(profiles, 0.1, UtilityFunctions.DEFAULT_S2, outFile);

            string[] lines = File.ReadAllLines(outFile);
            Assert.AreEqual("Id,UpperDepth,LowerDepth,Value,Lambda,tsme", lines[0]);
            // The file holds the header plus the six standard layers, 0-5 through 100-200. The
            // last one lies below the 60 cm profile and carries -9999.
            Assert.AreEqual(7, lines.Length);
            string[] first = lines[1].Split(',');
            Assert.AreEqual("P", first[0]);
            Assert.AreEqual("0", first[1]);
            Assert.AreEqual("5", first[2]);
            Assert.AreEqual(0.1, double.Parse(first[4]));
            Assert.AreEqual("-9999", lines[6].Split(',')[3]);
        }

        [Test]
        public void SampleStdToFileKeepsSixFieldsUnderACommaDecimalCulture()
        {
            var profiles = new[] { MakeProfile("P", 0, 10, 10, 10, 30, 20, 30, 60, 40) };
            string outFile = Path.Combine(dir, "std.csv");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture writes 0.1 as 0,1, which would add a field to each comma-separated
            // row. The file must still have six fields per row and use a dot decimal.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                UtilityFunctions.SampleStdToFile(profiles, 0.1, UtilityFunctions.DEFAULT_S2, outFile);
            }
            finally
            {
                // Restored in finally so that a failure cannot leave the culture set for later
                // tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            foreach (string line in File.ReadAllLines(outFile))
                Assert.AreEqual(6, line.Split(',').Length, line);
            Assert.AreEqual("0.1", File.ReadAllLines(outFile)[1].Split(',')[4]);
        }

        [Test]
        public void SampleDepthsToFileUsesLeastErrorLambdaPerProfile()
        {
            Profile p = MakeProfile("P", 0, 10, 10, 10, 30, 20, 30, 60, 40, 60, 100, 25);
            double[] lambdas = { 10, 0.1, 1 };
            string outFile = Path.Combine(dir, "depths.csv");
            // Boundaries 0, 50 and 100 make two layers, 0-50 and 50-100, so the file holds a
            // header and two rows.
            var layers = DepthLayer.CreateDepthLayers(new[] { 0, 50, 100 });
            UtilityFunctions.SampleDepthsToFile(new[] { p }, layers, lambdas, 1.0, outFile);

            string[] lines = File.ReadAllLines(outFile);
            Assert.AreEqual(3, lines.Length);
            // Column 4 holds the lambda that FindLeastErrorLambda picks for this profile at s2 =
            // 1.0.
            double expected = p.FindLeastErrorLambda(lambdas, 1.0);
            Assert.AreEqual(expected, double.Parse(lines[1].Split(',')[4]));
            Assert.AreEqual("50", lines[2].Split(',')[1]);
        }

        [Test]
        public void CentimeterLayersToFileWritesOneRowPerCentimetre()
        {
            Profile p = MakeProfile("P", 0, 10, 10, 10, 30, 20);
            string outFile = Path.Combine(dir, "cm.csv");
            UtilityFunctions.CentimeterLayersToFile(new[] { p }, 0.1, UtilityFunctions.DEFAULT_S2, outFile);

            string[] lines = File.ReadAllLines(outFile);
            // The profile reaches 30 cm, so the file holds 30 one-centimetre rows plus the header.
            Assert.AreEqual(31, lines.Length);
            double[] fit = p.GetPycqgen(0.1, UtilityFunctions.DEFAULT_S2);
            // Index 13 skips the header, so this is data row 13: centimetre 12 to 13, whose value
            // is fit[12].
            string[] row = lines[13].Split(',');
            Assert.AreEqual("12", row[1]);
            Assert.AreEqual("13", row[2]);
            Assert.AreEqual(fit[12], double.Parse(row[3]), 1e-9);
        }

        [Test]
        public void ProfilesToFileReadsBack()
        {
            var profiles = new[] { MakeProfile("A", 0, 10, 1, 10, 20, 2), MakeProfile("B", 0, 5, 3) };
            string outFile = Path.Combine(dir, "profiles.csv");
            // Writes the profiles in the format the reader parses, so reading back yields the same
            // IDs, bounds and values. A and B stay apart because their IDs differ.
            UtilityFunctions.ProfilesToFile(profiles, outFile);

            var back = UtilityFunctions.ProfilesFromFile(outFile).ToList();
            Assert.AreEqual(2, back.Count);
            Assert.AreEqual("B", back[1].ID);
            Assert.AreEqual(2, back[0].DepthLayers.Count);
            Assert.AreEqual(20, back[0].DepthLayers[1].LowerBound);
            Assert.AreEqual(2.0, back[0].DepthLayers[1].Value);
        }
    }
}
