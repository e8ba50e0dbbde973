/*
 * Reads and writes profile data as comma-separated text, one depth layer per row. ProfilesFromFile
 * groups consecutive rows by Id into Profile objects. The sampling writers pick a lambda per
 * profile from the candidates, get fitted values from GetPycqgen, and write them either resampled
 * onto given layers or as one row per array element. Single-lambda overloads wrap the lambda in a
 * one-element array and forward, and SampleStdToFile forwards with DepthLayer.StdDepthLayers.
 * Every writer creates or overwrites its target file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace ProfileSplineLib
{
    public static class UtilityFunctions
    {
        public const double DEFAULT_S2 = 0.0025; //ISRIC recommendation

        public static IEnumerable<Profile> ProfilesFromFile(string filename)
        {
            string line;
            List<Profile> profiles = new List<Profile>();
            Profile p = null;

            using (StreamReader sr = File.OpenText(filename))
            {
                while ((line = sr.ReadLine()) != null) { 

                    // Any line that throws is skipped by the empty catch below, including the
                    // header row, since int.Parse fails on its UpperDepth text, and any row with
                    // fewer than four fields.
                    try
                    {
                        var parts = line.Split(',');

                        var id = parts[0];

                        //Header for the input should be 
                        //Id,UpperDepth,LowerDepth,Value

                        DepthLayer l = new DepthLayer()
                        {
                            UpperBound = int.Parse(parts[1]),
                            LowerBound = int.Parse(parts[2]),
                            Value = double.Parse(parts[3])
                        };

                        // Only rows of exactly six fields carry an error pair; with five or seven
                        // fields, everything past the fourth is ignored. If an error field fails
                        // to parse, the whole row is dropped, because the exception comes before
                        // the layer is added.
                        if (parts.Count() == 6)
                        {
                            l.HasUncertainty = true;
                            l.LowErrorValue = double.Parse(parts[4]);
                            l.HighErrorValue = double.Parse(parts[5]);
                        }

                        // Rows are grouped by runs of equal Id rather than by lookup: ids A,A,B,A
                        // give three profiles, two of them with Id A.
                        if (p == null || p.ID != id)
                        {
                            p = new Profile();
                            p.ID = id;
                            profiles.Add(p);
                        }
                        p.DepthLayers.Add(l);
                    }
                    catch { }
                }
            }
            return profiles;
        }

        public static void SampleDepthsToFile(IEnumerable<Profile> profiles, IEnumerable<DepthLayer> depthLayers, double lambda, double s2, string filename)
        {
            // Wraps the lambda so the array overload's per-profile selection runs over a single
            // candidate.
            double[] lambdas = new double[] { lambda };
            SampleDepthsToFile(profiles, depthLayers, lambdas, s2, filename);
        }

        /// <summary>
        /// Std sample layers are 
        /// 0-5,5-15,15-30,30-60,60-100,100-200
        /// </summary>
        public static void SampleStdToFile(IEnumerable<Profile> profiles, double lambda, double s2, string filename)
        {
            double[] lambdas = new double[] { lambda };
            SampleStdToFile(profiles, lambdas, s2 ,filename);
        }

        public static void SampleStdToFile(IEnumerable<Profile> profiles, double[] lambdas, double s2, string filename)
        {
            SampleDepthsToFile(profiles, DepthLayer.StdDepthLayers(), lambdas, s2, filename);
        }

        public static void SampleDepthsToFile(IEnumerable<Profile> profiles, IEnumerable<DepthLayer> depthLayers, double[] lambdas, double s2, string filename)
        {
            using (StreamWriter sw = File.CreateText(filename))
            {

                //Write a header
                sw.WriteLine("Id,UpperDepth,LowerDepth,Value,Lambda,tsme");

                foreach (var profile in profiles)
                {
                    // The lambda is chosen separately for each profile, so rows of different
                    // profiles may show different Lambda values; the chosen one goes to GetPycqgen
                    // with the same s2.
                    var lambda = profile.FindLeastErrorLambda(lambdas, s2);
                    double tsme;
                    // tsme comes back through the out parameter and is repeated on every row
                    // written for this profile.
                    var depthValues = profile.GetPycqgen(lambda, s2, out tsme);

                    //Obtain resampled depths
                    var resampled = profile.ResampleDepthLayers(depthValues, depthLayers);

                    // One row per layer returned by ResampleDepthLayers, in the order it returns
                    // them.
                    foreach (var depth in resampled)
                    {
                        var parts = new List<string>();
                        parts.Add(profile.ID);

                        parts.Add(depth.UpperBound.ToString());
                        parts.Add(depth.LowerBound.ToString());
                        // ToString uses the invariant culture, so a comma decimal separator cannot
                        // split a value into two CSV fields.
                        parts.Add(depth.Value.ToString(CultureInfo.InvariantCulture));
                        parts.Add(lambda.ToString(CultureInfo.InvariantCulture));
                        parts.Add(tsme.ToString(CultureInfo.InvariantCulture));
                        var line = String.Join(",",parts.ToArray());

                        sw.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// Support for printing centimeterwise layers instead of bounds layers
        /// </summary>
        public static void CentimeterLayersToFile(IEnumerable<Profile> profiles, double lambda, double s2, string filename)
        {
            double[] lambdas = new double[] { lambda };
            CentimeterLayersToFile(profiles, lambdas, s2, filename);
        }

        public static void CentimeterLayersToFile(IEnumerable<Profile> profiles, double[] lambdas, double s2, string filename)
        {
            using (StreamWriter sw = File.CreateText(filename))
            {

                //Write a header
                sw.WriteLine("Id,UpperDepth,LowerDepth,Value,Lambda,tsme");

                foreach (var profile in profiles)
                {

                    // Same lambda choice and fit as SampleDepthsToFile, but with no resampling
                    // step.
                    var lambda = profile.FindLeastErrorLambda(lambdas, s2);
                    double tsme;
                    var depthValues = profile.GetPycqgen(lambda, s2, out tsme);

                    // Array index i is written as depths i to i+1, so a three-element result gives
                    // rows 0-1, 1-2 and 2-3 regardless of the profile's own layer bounds.
                    for (int i = 0; i < depthValues.Length; i++)
                    {
                        var parts = new List<string>();
                        parts.Add(profile.ID);

                        parts.Add(i.ToString());
                        parts.Add((i+1).ToString());
                        parts.Add(depthValues[i].ToString(CultureInfo.InvariantCulture));
                        parts.Add(lambda.ToString(CultureInfo.InvariantCulture));
                        parts.Add(tsme.ToString(CultureInfo.InvariantCulture));
                        var line = String.Join(",", parts.ToArray());
                        sw.WriteLine(line);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Create a SoilProfileFile as a csv that has depth column in this order
        /// ID,UpperDepth,LowerDepth,Value
        /// </summary>
        /// <param name="filename">the filename where we should save the profiles</param>
        /// <param name="profiles">Profiles to print to file</param>
        public static void ProfilesToFile(IEnumerable<Profile> profiles, string filename)
        {
            using (StreamWriter sw = File.CreateText(filename))
            {

                //Write a header
                sw.WriteLine("Id,UpperDepth,LowerDepth,Value");
                foreach (var profile in profiles)
                {
                    // Writes only Id, bounds and Value and drops the error values, so reading this
                    // file back with ProfilesFromFile gives layers with HasUncertainty false; the
                    // header row is skipped there by the parse failure.
                    foreach (var depth in profile.DepthLayers)
                    {
                        var parts = new List<string>();
                        parts.Add(profile.ID);

                        parts.Add(depth.UpperBound.ToString());
                        parts.Add(depth.LowerBound.ToString());
                        parts.Add(depth.Value.ToString(CultureInfo.InvariantCulture));
                        var line = String.Join(",", parts.ToArray());

                        sw.WriteLine(line);
                    }
                }
            }
        }
    }
}
