using System;
using System.Linq;

namespace TIME.Tools.StringTools
{
    /// <summary>
    /// Methods for handling pattern expression.  
    /// </summary>
    public class PatternMatching
    {
        /// <summary>
        /// Compare two strings and determine how similar they are
        /// </summary>
        /// <param name="knownString">The truth in terms of what we are looking for.</param>
        /// <param name="compareString">The string to compare to the original.</param>
        /// <param name="caseSensative">Is the string comparison to be case sensative or insensitive</param>
        /// <returns>An integer with a number of changes per upper or lower case to get the two strings to match.
        /// The smaller the value the better the match.</returns>
        /// <remarks>Levenshtein Distance is defined as:
        /// Minimum cost of transforming s into t    
        //Punish (with a cost of 1) any insertion, deletion or substitution
        //Same as Edit distance where InsertCost = DeleteCost = SubstituteCost = 1
        // For case insensitive, set a cost of 1 for any case change
        /// </remarks>
        public static int LevenshteinDistance(string knownString, string compareString, bool caseSensative)
        {
            if (!caseSensative)
            {
                knownString = knownString.ToLower();
                compareString = compareString.ToLower();
            }
            if (knownString == compareString)
            {
                return 0;
            }
            //degenerate cases
            int sl = knownString.Length;
            int tl = compareString.Length;
            int[,] d = new int[sl + 1, tl + 1];
            if (sl == 0)
            {
                return tl;
            }
            if (tl == 0)
            {
                return sl;
            }
            // create tmp array to hold results
            // initialize array
            for (int i = 0; i <= sl; i++)
            {
                d[i, 0] = i;
            }
            for (int j = 0; j <= tl; j++)
            {
                d[0, j] = j;
            }
            for (int i = 1; i <= sl; i++)
            {
                for (int j = 1; j <= tl; j++)
                {
                    int cost = (compareString.Substring(j - 1, 1) == knownString.Substring(i - 1, 1)) ? 0 : 1;
                    d[i, j] = Math.Min(
                                        Math.Min(d[i - 1, j] + 1, // deletion
                                                    d[i, j - 1] + 1), // insertion
                                                    d[i - 1, j - 1] + cost); // substitution

                }
            }
            return d[sl, tl];
        }
        /// <summary>
        /// Based on levenshtein distance, produces a value between 0 and 1, where zero indicates a perfect match.
        /// </summary>
        /// <param name="knownString">The truth in terms of what we are looking for.</param>
        /// <param name="compareString">The string to compare to the original.</param>
        /// <param name="caseSensative">Is the string comparison to be case sensative or insensitive</param>
        /// <returns>An integer command of changes required per upper or lower case to go between the original string and this one.
        /// The smaller the value the better the match.</returns>
        /// <remarks>These is brute force approach which compensates for changes in indices in differenting strings</remarks>
        public static double weightedPatternMatch(string knownString, string compareString, bool caseSensative)
        {
            // Using Levenshtein with Weighting 
            double dist =(double)LevenshteinDistance(knownString, compareString, caseSensative);
            // Weighting = absolute difference between string lengths/max length of words
            double weight = Math.Abs(Math.Max(knownString.Length,compareString.Length)-Math.Min(knownString.Length,compareString.Length));
            
            // New value = distance-weight where weight is absoltue difference between lengths
            double weightedDistance = dist-weight;
            int minLength = Math.Min(knownString.Length, compareString.Length);
            return minLength == 0 ? weightedDistance : weightedDistance/minLength;
        }

       
    }
}
