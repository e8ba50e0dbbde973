/*
 * Splits text on separators and lays split text out as fixed-width columns. The single-separator
 * split optionally trims the separator from both ends and collapses repeats, then splits using the
 * separator as a regular expression. The multi-separator split applies it recursively, one
 * separator at a time. The ToStringTabular overloads split lines, work out or take column widths,
 * and all end in the string[][] overload that pads or cuts each cell.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace TIME.DataTypes.IO
{
    public class StringHelper
    {

        /// <summary>
        /// Standard acceptable newline strings
        /// </summary>
        public static string[] NEWLINES {
            get
            {
                // A new array on each call, so a caller may change it without affecting others.
                return new string[] { "\n", "\r\n" };
            }   
        }
        /// <summary>
        /// Splits the input string into substrings seperated by the given string
        /// </summary>
        /// <param name="str">the input string to split</param>
        /// <param name="separator">the separator delimiting the substrings</param>
        /// <returns>The substrings</returns>
        public static string[] split(string str, string separator, bool removeMult)
        {
            // With removeMult, separators are stripped and collapsed literally first, so no empty
            // entries appear: "  a  b " split on " " becomes "a b" and then a and b.
            if (removeMult)
            {
                str = Trim(str, separator);
                str = RemoveAdjacent(str, separator);
            }
            // Empty input gives an empty array rather than one empty string.
            if (str == "")
                return new string[] { };


            // Here the separator is a regular expression pattern, while Trim and RemoveAdjacent
            // match it literally, so characters such as '.' or '|' take their regex meaning only
            // at this step.
            Regex re = new Regex(separator);

            return re.Split(str);
        }
        public static string[] split(string str, string separator)
        {
            return split(str, separator, true);
        }
        public static string[] split(string str, string[] separators)
        {
            // Null text or a null separator list gives an empty array.
            if (str == null || separators == null)
                return new string[0];
            return split(new string[] { str }, separators);
        }
        /// <summary>
        /// Example: "a,b;c" with separators "," and ";". The inner call splits on ";" to give "a,b"
        /// and "c", and then each piece is split on "," to give a, b and c.
        /// </summary>
        private static string[] split(string[] strings, string[] separators)
        {
            List<string[]> processedStrings = new List<string[]>();
            List<string> outputStrings = new List<string>();
            if (strings == null || separators == null)
                return new string[0];
            // Base case of the recursion: with no separators left, the strings come back
            // unchanged.
            if (separators.Length == 0)
                return strings;

            string separator = separators[0];
            string[] newSeparators = new string[separators.Length - 1];
            Array.Copy(separators, 1, newSeparators, 0, newSeparators.Length);

            string[] segment;
            for (int i = 0; i < strings.Length; ++i)
            {
                segment = split(strings[i], newSeparators);

                for (int j = 0; j < segment.Length; ++j)
                {
                    // Uses the removeMult overload, so empty pieces between repeated separators
                    // are dropped.
                    processedStrings.Add(split(segment[j], separator));
                }
            }
            foreach (string[] segment2 in processedStrings)
            {
                for (int k = 0; k < segment2.Length; ++k)
                {
                    outputStrings.Add(segment2[k]);
                }
            }
            return outputStrings.ToArray();
        }
        /// <summary>
        /// Removes all instances of the given substring at the beginning and end of the input string
        /// </summary>
        /// <param name="str">the input string</param>
        /// <param name="toTrim">the substring to remove</param>
        /// <returns>the trimmed input string</returns>
        public static string Trim(string str, string toTrim)
        {
            // An empty toTrim would always match and never shorten s, so it returns at once.
            if (toTrim == "")
                return str;

            string s = str;

            // Strips whole copies from the front and then from the back, so Trim("--a--", "-")
            // gives "a".
            while (s.Length >= toTrim.Length &&
                   s != "" && s.Substring(0, toTrim.Length) == toTrim)
            {
                s = s.Substring(toTrim.Length, s.Length - toTrim.Length);
            }
            while (s.Length >= toTrim.Length &&
                   s != "" && s.Substring(s.Length - toTrim.Length, toTrim.Length) == toTrim)
            {
                s = s.Substring(0, s.Length - toTrim.Length);
            }
            return s;
        }
        /// <summary>
        /// Removes all instances of two or more occurances of the substring below
        /// </summary>
        /// <param name="str">the input string</param>
        /// <param name="substr">the substring to trim</param>
        /// <returns>the trimmed string</returns>
        public static string RemoveAdjacent(string str, string substr)
        {
            string doubled = substr + substr;
            string output = str;
            // A single Replace is not enough: "---" with "-" becomes "--" after one pass, so the
            // loop repeats until no doubled copy is left.
            while (output.IndexOf(doubled) != -1)
            {
                output = output.Replace(doubled, substr);
            }
            return output;
        }

        public static string ToStringTabular(string[] lines, string separator, bool removeMult)
        {
            return ToStringTabular(lines, TextAlign.Left, separator, removeMult);
        }
        /// <summary>
        /// Each column's width is its longest cell plus one, taken across all lines, which may have
        /// different cell counts. Example: lines "a bb" and "ccc d" give widths 4 and 3.
        /// </summary>
        public static string ToStringTabular(string[] lines, TextAlign textAlign, string separator, bool removeMult)
        {
            if(lines == null)
                return Environment.NewLine;
            StringBuilder sb = new StringBuilder();
            string[][] linesSplit = new string[lines.Length][];
            int[] linesWidths = null;
            int thisLength = 0;
            int maxColumns = 0;
            List<int> colWidths = new List<int>();
            string tmp;

            for (int i = 0; i < lines.Length; ++i)
            {
                tmp = Trim(lines[i], separator);
                if (removeMult)
                    tmp = RemoveAdjacent(tmp, separator);
                linesSplit[i] = split(tmp, separator, removeMult);
                // Holds this line's cell count only; colWidths grows whenever a line has more
                // cells than any line before it.
                maxColumns = linesSplit[i].Length;
                for (int k = 0; k < maxColumns; ++k)
                {
                    if (k < colWidths.Count)
                    {
                        thisLength = colWidths[k];
                        // The extra one leaves at least one space between columns.
                        colWidths[k] = Math.Max(thisLength, linesSplit[i][k].Length + 1);
                    }
                    else
                    {
                        colWidths.Add(linesSplit[i][k].Length + 1);                        
                    }
                }
            }
            linesWidths = colWidths.ToArray();
            sb.Append(ToStringTabular(linesSplit, textAlign, linesWidths));
            
            return sb.ToString();
        }

        public static string ToStringTabular(string str, string newline, string separator, bool removeMult)
        {
            // Lines are split with collapsing, so blank lines are dropped.
            string[] elements = split(str, newline);
            return ToStringTabular(elements, separator, removeMult);
        }
        public static string ToStringTabular(string str, string newline, string separator, TextAlign textAlign, bool removeMult)
        {
            string[] elements = split(str, newline);
            return ToStringTabular(elements, textAlign, separator, removeMult);
        }
        /// <summary>
        /// Uses caller-supplied widths, so any cell longer than its width is cut.
        /// </summary>
        public static string ToStringTabular(string[] lines, string separator, bool removeMult, TextAlign textAlign, int[] columnsWidths)
        {
            List<string[]> elements = new List<string[]>();
            for (int i = 0; i < lines.Length; ++i)
            {
                elements.Add(split(lines[i], separator, removeMult));
            }
            string[][] splitElements = elements.ToArray();
            return ToStringTabular(splitElements, textAlign, columnsWidths);
        }
        public static string ToStringTabular(string[][] elements, TextAlign textAlign, int[] columnsWidths)
        {
            if(elements == null)
                return Environment.NewLine;
            StringBuilder sb = new StringBuilder();
            int rows = elements.Length;
            // Cells beyond the number of widths are ignored.
            int cols = columnsWidths.Length;
            int superfluousness;
            int desieredWidth;
            string entry;
            for (int i = 0; i < rows; ++i)
            {
                for (int j = 0; j < cols; ++j)
                {
                    // A row with fewer cells stops early, with no padding for the missing columns.
                    if (j >= elements[i].Length)
                        break; // go to next row
                    desieredWidth = columnsWidths[j];
                    superfluousness = Math.Max(0, desieredWidth - elements[i][j].Length);
                    if (textAlign == TextAlign.Right)
                        sb.Append(' ', superfluousness);
                    // A cell at least as long as its width is cut to exactly that width, leaving
                    // no trailing space; for example "abcd" at width 3 becomes "abc".
                    if (superfluousness == 0) // then we have to cut off, no point in using a method to set length to 0
                        entry = elements[i][j].Substring(0, desieredWidth);
                    else
                        entry = elements[i][j];
                    sb.Append(entry);
                    if (textAlign == TextAlign.Left)
                        sb.Append(' ', superfluousness);
                }
                // Every row, including the last, ends with a newline.
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }
    }
    /// <summary>
    /// Left alignment pads after a cell and Right pads before it.
    /// </summary>
    public enum TextAlign
    {
        Left,
        Right
    }
}
