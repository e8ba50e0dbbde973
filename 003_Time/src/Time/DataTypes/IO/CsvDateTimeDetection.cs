/*
 * Picks the date parser and time step for a CSV time series from the first date strings sampled
 * from the file. CSVFileIO passes up to thirteen strings. An exact format detected from the first
 * string is tried first and checked against the thirteenth string when there is one. If that
 * fails, a culture-based parse is tried, with English (Australia) before the current culture. The
 * time step comes from the spacing of the first two dates, or is daily when only one date exists.
 * Formats or steps that cannot be detected raise LoadDataFileIOException.
 */
using System;
using System.Linq;

using TIME.Core;
using TIME.DataTypes.IO;
using TIME.Tools;
using System.Globalization;

namespace TIME.DataTypes.IO
{
    /// Detects the date-time format and time step of CSV time series files
    /// from the first dates found in the file.
    public class CsvDateTimeDetection
    {
        /// <summary>
        /// Both outputs start as null, so an empty sample leaves them null and the caller decides;
        /// CSVFileIO.detectDates throws when the formatter is null.
        /// </summary>
        public static void inspect(CSVFileIO filter, string[] firstDates, out TimeStep timeStep,
                                   out DateTimeFormatter formatter)
        {
            timeStep = null;
            formatter = null;

            // Caution, if one a user has a default culture that the legacy date format recognises, then that will get used.
            CultureInfo cultureRequiredForThisFileIfNotCurrent = null;
            var culturesToDetectWith = new CultureInfo[]
                                           {
                                               TimeTools.englishAustralia, CultureInfo.CurrentCulture
                                           };

            if (firstDates.Length == 0)
            {
                return;
            }

            // Firstly, see if this is the correct format
            string isoFormat = TimeTools.detectFormat (firstDates[0]);
            bool isValid = true;

            // An empty result means no exact format was found, which sends the sample straight to
            // culture detection.
            if (isoFormat != "")
            {
                formatter = new ExactDateTimeFormatter (isoFormat);
                // Index 12 is the thirteenth sample, so a format that fits the first date but not
                // later ones is rejected; only FormatException is caught, and any other parse
                // error propagates.
                if (firstDates.Length > 12)
                {
                    try
                    {
                        formatter.parse (firstDates[12]);
                        isValid = true;
                    }
                    catch (FormatException)
                    {
                        isValid = false;
                    }
                }

                if (isValid)
                {
                    if (firstDates.Length > 1)
                    {
                        timeStep = getTimeStep (formatter.parse (firstDates[0]),
                                                formatter.parse (firstDates[1]));
                    }
                    else
                    {
                        // A single date gives no spacing to measure, so the daily default is used.
                        timeStep = _defaultTimeStep;
                    }
                    return;
                }
                // Continue onto the next stage of the algorithm if this was not the correct format.
            }
            else
            {
                isValid = false;
            }

            if (!isValid)
            {
                // This only checks that the first date parses in one of the cultures; the culture
                // may be replaced below by the one detectTimeStep reports through its out
                // parameter.
                cultureRequiredForThisFileIfNotCurrent = TimeTools.detectFormat (firstDates[0], culturesToDetectWith);

                if (cultureRequiredForThisFileIfNotCurrent == null)
                {
                    throw new LoadDataFileIOException(filter, "Unrecognised date-time format: " + firstDates[0], "");
                }

                if (firstDates.Length > 12)
                {
                    // With thirteen samples, the first, second and thirteenth dates are used
                    // together, which lets a day/month ordering that only some cultures accept be
                    // told apart.
                    timeStep = TimeTools.detectTimeStep(firstDates[0],
                                                        firstDates[1],
                                                        firstDates[12],
                                                        culturesToDetectWith,
                                                        out cultureRequiredForThisFileIfNotCurrent);

                    if (timeStep == null)
                    {
                        formatter = null;
                        throw new LoadDataFileIOException(filter, "Date-time format and time step could not be detected unambiguously from the few first lines", "");
                    }

                    formatter = new CultureDateTimeFormatter(cultureRequiredForThisFileIfNotCurrent);
                }
                else // default case - because there is only one line of data and are unable to 
                          // compute the timeStep
                {
                    if (firstDates.Length == 1)
                    {
                        timeStep = _defaultTimeStep;
                        formatter = new CultureDateTimeFormatter(cultureRequiredForThisFileIfNotCurrent);
                    } else {

                        // Two to twelve samples: the step is taken from the first two dates parsed
                        // with the culture found above.
                        timeStep = getTimeStep(
                                        DateTime.Parse(firstDates[0], cultureRequiredForThisFileIfNotCurrent),
                                        DateTime.Parse(firstDates[1], cultureRequiredForThisFileIfNotCurrent)
                                        );

                        formatter = new CultureDateTimeFormatter(cultureRequiredForThisFileIfNotCurrent);

                        if (timeStep == null)
                        {
                            throw new LoadDataFileIOException(filter, "Unrecognised time step" + firstDates[0], "");
                        }
                    }
                }
            }
        }

        static TimeStep getTimeStep(DateTime date1, DateTime date2)
        {
            return TimeTools.getTimeStep(date1, date2);
        }

        /// <summary>
        /// Daily step used whenever only one date is available.
        /// </summary>
        private static readonly TimeStep _defaultTimeStep = TimeStep.Daily;
    }
}
