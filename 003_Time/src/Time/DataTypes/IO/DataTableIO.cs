/*
 * Reads and writes delimited text files as System.Data.DataTable objects, and builds a table from
 * Data series. Loading splits the first line and treats it as headings unless its first field
 * parses as a number. Each cell is then stored as a double if it parses, otherwise as a string,
 * and empty cells are left unset. Saving optionally writes column names and then every row still
 * in the table, separated by the given token. ConvertToTable gives each series its own uniquely
 * named column and pads shorter series with empty strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Management;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Handles the IO for ".csv" ".tab" and other simple file formats, loading/saving directly to ".NET" DataTable objects
    /// </summary>
    public class DataTableIO
    {
        /// <summary>
        /// All members are static, so instances are not needed outside the assembly.
        /// </summary>
        internal DataTableIO()
        {
        }

        #region CSV - Loader

        public static DataTable LoadFromCsv(string filename)
        {
            return LoadFromToken(filename, ",");
        }

        #endregion

        #region TAB - Loader

        public static DataTable LoadFromTabDelimited(string filename)
        {
            return LoadFromToken(filename, "\t");
        }

        #endregion

        #region Token Delimited Loader

        public static DataTable LoadFromToken(string filename, string seperator)
        {
            // The table is named after the full file path.
            DataTable table = new DataTable(filename);
            StreamReader fileReader = File.OpenText(filename);
            try
            {

            string line = fileReader.ReadLine();

            if (line == null)
            {
                throw new Exception("Error Reading Data fromfile [" + filename + "] into datatable");
            }
            string[] headings = GetElements(line, seperator.ToCharArray());


            if (headings.Length == 0)
            {
                throw new Exception("Error Reading Data fromfile [" + filename + "] into datatable");
            }



            double test;
            // Only the first field decides: "Date,Flow" is read as headings and "1.5,2" as data.
            // TryParse uses the current culture.
            bool hasHeadings = !double.TryParse(headings[0], out test);

            if (hasHeadings)
            { //the first line holds headings rather than numbers

                for (int i = 0; i < headings.Length; ++i)
                {
                    string head = headings[i];
                    table.Columns.Add(new DataColumn(head));
                }

                // A header with no data lines returns a table with columns but no rows.
                line = fileReader.ReadLine();
                if (line == null)
                {
                    fileReader.Close();
                    return table;
                }
                else
                    headings = GetElements(line, seperator.ToCharArray());
            }
            else
            {

                for (int i = 0; i < headings.Length; ++i)
                {
                    // A column added with no name gets a default name from the DataTable, such as
                    // "Column1".
                    table.Columns.Add(new DataColumn());
                }
            }

            int counter;

            // The number of columns is fixed by the first line, so each later line must have no
            // more fields than the first.
            while (line != null)
            {


                counter = -1;
                DataRow row = table.NewRow();
                for (int i = 0; i < headings.Length; ++i)
                {
                    string heading = headings[i];
                    counter++;
                    // Empty cells are skipped and keep DBNull.
                    if (!string.IsNullOrEmpty(heading))
                    {
                        double number;

                        // Columns have no declared type, so numbers and text can mix in one
                        // column.
                        if (double.TryParse(heading, out number))
                        {
                            row[counter] = number;
                        }
                        else
                        {
                            row[counter] = heading;
                        }
                    }


                }

                table.Rows.Add(row);

                line = fileReader.ReadLine();
                if (line != null) headings = GetElements(line, seperator.ToCharArray());
            }

            return table;
            }
            finally
            {
                fileReader.Close();
            }
        }

        #endregion

        #region Get Elements

        public static string[] GetElements(string line, char[] separator)
        {
            // Trim also removes tabs, so for tab-separated input "a\tb\t\t" yields only two
            // fields. Splitting ignores quotes, so a quoted comma still splits a field.
            line = line.Trim();
            string[] result = line.Split(separator);

            for (int i = 0; i < result.Length; ++i)
                result[i] = result[i].Trim();

            return result;
        }

        #endregion

        #region Save As CSV

        public static void SaveAsCsv(DataTable table, string filename, bool columnNames)
        {
            SaveAsToken(table, filename, columnNames, ",");
        }

        #endregion


        #region Save As TAB

        public static void SaveAsTabDelimited(DataTable table, string filename, bool columnNames)
        {
            SaveAsToken(table, filename, columnNames, "\t");
        }

        #endregion



        #region save as token

        public static void SaveAsToken(DataTable table, string filename, bool columnNames, string seperator)
        {
            // CreateText overwrites any existing file.
            StreamWriter writer = File.CreateText(filename);
            try
            {


            if (columnNames)
            {
                // Each name is followed by the separator and the last separator is removed
                // afterwards, so the table needs at least one column.
                string Line = "";
                // write the names separated by the separator
                for (int column = 0; column < table.Columns.Count; ++column)
                    Line += table.Columns[column].ColumnName + seperator;

                // remove the trailing separator
                Line = Line.Remove(Line.Length - seperator.Length, seperator.Length);
                writer.WriteLine(Line);
            }

            foreach (DataRow row in table.Rows)
            {
                // Deleted rows cannot be read by index, and detached rows are not part of the
                // table's data, so both are skipped.
                if (row.RowState != DataRowState.Deleted && row.RowState !=DataRowState.Detached)
                {
                    string Line = "";
                    // now use the item array to store info for a line
                    for (int column = 0; column < table.Columns.Count; ++column)
                    {
                        // Values are written with ToString and no quoting; DBNull writes as an
                        // empty field.
                        Line += row[column] + seperator;
                    }

                    // remove the trailing separator
                    Line = Line.Remove(Line.Length - seperator.Length, seperator.Length);
                    writer.WriteLine(Line);
                }
            }

            }
            finally
            {
                writer.Close();
            }
        }

        #endregion


        /// <summary>
        /// The sequence is enumerated once per row, so it must give the same series in the same
        /// order on every pass.
        /// </summary>
        public static DataTable ConvertToTable(IEnumerable<Data> datas)
        {
            DataTable table = new DataTable();
            Hashtable datasToDataColumn = new Hashtable();

            int maxItems = 0;
            foreach (Data d in datas)
            {
                string name = d.name;
                int count = 1;
                // Duplicate names get a suffix: three series named "Flow" become "Flow", "Flow_1"
                // and "Flow_2".
                while (table.Columns.Contains(name))
                {
                    name = d.name + "_" + count;
                    ++count;
                }
                DataColumn dCol = new DataColumn(name);
                datasToDataColumn[d] = dCol;
                table.Columns.Add(dCol);

                // The row count is the length of the longest series.
                maxItems = Math.Max(d.itemCount(), maxItems);
            }

            for (int i = 0; i < maxItems; ++i)
            {
                DataRow row = table.NewRow();
                foreach (Data d in datas)
                {
                    if (i < d.itemCount())
                    {
                        row[(DataColumn)datasToDataColumn[d]] = d[i];
                    }
                    else
                    {
                        // Series shorter than the longest are padded with empty strings.
                        row[(DataColumn)datasToDataColumn[d]] = "";
                    }

                }
                table.Rows.Add(row);

            }
            return table;
        }

    }
}
