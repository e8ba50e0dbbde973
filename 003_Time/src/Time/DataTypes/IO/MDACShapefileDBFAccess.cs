/*
 * Reads a shapefile's attribute table into Data columns and writes Data columns out as a new
 * attribute table, building on the base class's connection and rename handling. Reading fills one
 * Data per field, row by row, then closes the connection and moves the .dbf back to its original
 * name if it was renamed. Writing deletes any existing table and builds a CREATE TABLE statement
 * from the Data names and types. It then inserts one row per item through writeDataRow while the
 * connection opened by createTable is still open, and closes it afterwards. columnType and
 * dataEntry supply the column types and literal values, and both branch on whether a Data is
 * classified.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using TIME.Core;
using TIME.Management;

namespace TIME.DataTypes.IO
{
    public class MDACShapefileDBFAccess: MDACDBFAccess, IShapefileDBFAccess
    {
                
        // refer to http://www.connectionstrings.com/dbase-4-0
        public OdbcCommand com;

        public MDACShapefileDBFAccess(string shpfile)
            : base(shpfile)
        {
        }
        public void extractTableIntoDatas(global::TIME.Core.Data[] datalist, global::TIME.Core.IGeometry g)
        {
            if (connection != null || connection64 != null)
            {
                // Cleaning an already cleaned name leaves it unchanged.
                tablename = makeDBFAcceptableTableName(tablename);
                #region commandparams64
                if (OSCompatibility.RunningIn64Bit())
                {
                    command64 = new OdbcCommand("SELECT * FROM " + tablename, connection64);
                    connection64.Open();
                    OdbcDataReader datareader = command64.ExecuteReader();
                    // The number of Data objects must equal the number of fields. On a mismatch,
                    // the reader and connection are closed before throwing, so nothing is left
                    // open.
                    if (datalist.Length != datareader.FieldCount)
                    {
                        datareader.Dispose();
                        closeConnection();
                        throw new ArgumentException("Data count is incompatable.", "datalist");
                    }

                    // Row index shared by every column: row r of the table goes to item r of each
                    // Data.
                    int readCount = 0;

                    while (datareader.Read())
                    {
                        for (int i = 0; i < datalist.Length; ++i)
                        {
                            object oValue = datareader.GetValue(i);
                            // The name is reassigned on every row and ends up as the field name.
                            datalist[i].name = datareader.GetName(i);
                            // Double, Int32, Single and byte values are stored as doubles, Int16
                            // values are widened to int, and anything else (text, DBNull and so
                            // on) is stored as an object at the row index.
                            if (oValue is Double || oValue is Int32 || oValue is Single || oValue is byte)
                            {
                                datalist[i][readCount] = System.Convert.ToDouble(oValue);
                            }
                            else if (oValue is Int16)
                            {
                                short character = (short)oValue;
                                datalist[i][readCount] = (int)character;
                            }
                            else
                            {
                                datalist[i].setObjectByIndex(readCount, oValue);
                            }
                        }
                        readCount += 1;

                    }
                    datareader.Dispose();
                }
                #endregion
                else
                {
                    // Same reading logic as the 64-bit branch, using the OLE DB reader.
                    command = new OleDbCommand("SELECT * FROM " + tablename, connection);
                    connection.Open();
                    OleDbDataReader datareader = command.ExecuteReader();
                    if (datalist.Length != datareader.FieldCount)
                    {
                        datareader.Dispose();
                        closeConnection();
                        throw new ArgumentException("Data count is incompatable.", "datalist");
                    }

                    int readCount = 0;

                        while (datareader.Read())
                        {
                            for (int i = 0; i < datalist.Length; ++i)
                            {
                                object oValue = datareader.GetValue(i);
                                datalist[i].name = datareader.GetName(i);
                                if (oValue is Double || oValue is Int32 || oValue is Single || oValue is byte)
                                {
                                    datalist[i][readCount] = System.Convert.ToDouble(oValue);
                                }
                                else if (oValue is Int16)
                                {
                                    short character = (short)oValue;
                                    datalist[i][readCount] = (int)character;
                                }
                                else
                                {
                                    datalist[i].setObjectByIndex(readCount, oValue);
                                }
                            }
                            readCount += 1;
                        }
                    datareader.Dispose();
                }
                closeConnection();
                // Moves the file back to its original name only after the read has finished, so
                // the renamed file stays in place while the table is open.
                restoreFilename();
            }
        }
        /// <summary>
        /// Moves the current .dbf back to its original path when either rename flag is set, and
        /// does nothing otherwise.
        /// </summary>
        public void restoreFilename()
        {
            if (fileRenamedDuringIO)
                File.Move(tableFilename, _filenameToRestore);
        }

        #region IDatabase Members

        /// <summary>
        /// data must contain at least one Data, because the row count is taken from data[0]; every
        /// Data is expected to have at least that many items.
        /// </summary>
        public void createTable(TIME.Core.Data[] data, IGeometry g)
        {
            FileInfo ft = new FileInfo(tableFilename);
            string fnOnly = DataFileIO.filenameOnly(ft);
            // Builds the eight-character variant of the file name in the same folder, for example
            // "catchments.dbf" becomes "catchmen.dbf".
            string temporaryFilename = fnOnly.Substring(0, Math.Min(8, fnOnly.Length));
            temporaryFilename = ft.DirectoryName + "\\" + temporaryFilename + ".dbf";
            // Both files are deleted first, so CREATE TABLE starts from scratch and any file found
            // under the short name at the end must have come from this write.
            if (File.Exists(tableFilename))
                File.Delete(tableFilename);
            if (File.Exists(temporaryFilename))
                File.Delete(temporaryFilename);
            string colCreate = "";
            for (int i = 0; i < data.Length; ++i)
            {
                string colName = data[i].name;
                // An unnamed column gets a positional name, for example Column_3 for the fourth
                // Data.
                if (colName == "")
                    colName = "Column_" + i;
                // Uniqueness is checked against the column definitions built so far in colCreate.
                colName = getValidColumnName(colCreate, colName);
                if (colCreate == "")
                {
                    // Definitions accumulate as "Flow real , Rain real ", and columnExists later
                    // reads names back out of this string.
                    colCreate = colCreate + colName + " " + columnType(data[i])+" ";
                }
                else
                {
                    colCreate = colCreate + ", " + colName + " " + columnType(data[i]) + " ";

                }

            }
            // The table name was already cleaned in the constructor; these replacements repeat
            // part of that cleaning.
            tablename = tablename.Replace(' ', '_');
            tablename = tablename.Replace('-', '_');
            try
            {
            #region writeCommandParams
            if (OSCompatibility.RunningIn64Bit())
            {
                connection64.Open();
                command64 = new OdbcCommand("CREATE TABLE " + tablename + " ( " + colCreate + " ) ", connection64);
                command64.ExecuteNonQuery();
            }
            else
            {
                connection.Open();
                command = new OleDbCommand("CREATE TABLE " + tablename + " ( " + colCreate + " ) ", connection);
                command.ExecuteNonQuery();
            }
            #endregion
            // One INSERT per item index, run while the connection opened above is still open.
            for (int i = 0; i < data[0].itemCount(); i++)
                writeDataRow(data, i);
            }
            catch
            {
                // Closes the connection on any failure in create or insert before rethrowing.
                closeConnection();
                throw;
            }
               
            closeConnection();
            // If a file with the eight-character name exists now, it was created by this write, so
            // it is moved to the original .dbf path.
            if (File.Exists(temporaryFilename))
            {
                File.Move(temporaryFilename, _filenameToRestore);
            }
        }

        /// <summary>
        /// Example: two Data named "Flow" give "Flow" and then "Flo1", and a third gives "Flo2". At
        /// postfix 10 the last two characters are replaced, so "Flo9" becomes "Fl10".
        /// </summary>
        private string getValidColumnName(string columns, string colname)
        {
            colname = makeDBFAcceptableColumnName(colname);
            double postfix = 1;
            //see if this is unique from other columns
            while (columnExists(columns, colname))
            {
                int numberOfDigits = getNumberOfDigits(postfix);
                // The loop stops if the suffix has more digits than the name. It also stops at
                // postfix 10000, because getNumberOfDigits then returns int.MaxValue. In either
                // case the check below throws if the name still clashes.
                if (numberOfDigits > colname.Length)
                    break;
                // The suffix replaces the name's last characters rather than being appended, so
                // the name never grows past its cleaned length of at most ten characters.
                colname = colname.Remove(colname.Length - numberOfDigits, numberOfDigits);
                colname = colname.Insert(colname.Length, postfix.ToString());
                ++postfix;
            }
            if (columnExists(columns, colname))
                throw new Exception("Could not produce unique column names");
            return colname;
        }
        private static bool columnExists(string columns, string colname)
        {
            // Splits the definitions on commas and compares the first word of each, exactly and
            // case-sensitively; "Flow real , Flo1 real " yields Flow and Flo1.
            return columns.Split(',').Select(c => c.Trim().Split(' ')[0]).Contains(colname);
        }
        private static int getNumberOfDigits(double d)
        {
            // Only 1 to 4 digits are counted; any absolute value of 10000 or more returns
            // int.MaxValue.
            double dabs = Math.Abs(d);
            if (dabs >= 0 && dabs < 10)
                return 1;
            if (dabs >= 10 && dabs < 100)
                return 2;
            if (dabs >= 100 && dabs < 1000)
                return 3;
            if (dabs >= 1000 && dabs < 10000)
                return 4;
            return int.MaxValue;
        }

        public string columnType(Data d)
        {
                // Classified Data become text columns; all others become real (floating-point)
                // columns.
                if (d.classified == true)
                {
                    return "string";
                }
                else
                {
                    return "real";
                }
        }
        /// <summary>
        /// Produces the SQL literal for item i of a Data.
        /// </summary>
        public string dataEntry(Data d, int i)
        {
                if (d.classified == true)
                {
                    if (d.getObjectByIndex(i) == null)
                    {
                        // A null classified item becomes an empty quoted string.
                        return "''";
                    }
                    else                  
                    {
                        string formatted_entry = d.getObjectByIndex(i).ToString();
                        // Make sure any quotes in string entries are escaped before inserting them into dbf columns
                        string double_quoted_entry = "";
                        // Each single quote is doubled so the value stays one SQL string, for
                        // example O'Brien becomes 'O''Brien'.
                        foreach (char c in formatted_entry)
                        {
                            if (c == '\'')
                                double_quoted_entry += '\'';// twice '
                            double_quoted_entry += c;
                        }
                        return "'" + double_quoted_entry + "'";
                    }
                }
                else
                {
                    // Invariant culture keeps a '.' decimal separator, for example 1.5, whatever
                    // the machine's locale.
                    return System.Convert.ToString(d[i], System.Globalization.CultureInfo.InvariantCulture);
                }
        }
		/// <summary>
		/// Needs the connection already open, as createTable leaves it. Values are listed by
		/// position with no column names, so data must be in the same order used in CREATE TABLE.
		/// </summary>
		public void writeDataRow(Data[] data, int num)
		{
            string strInsert = "";
			for( int i = 0 ; i < data.Length ; i++)
			{
                if (strInsert != "")
                {
                    strInsert = strInsert + ", " + dataEntry(data[i], num);
                }
                else
                {
                    strInsert += dataEntry(data[i], num);
                }
            }
            if (OSCompatibility.RunningIn64Bit())
            {
                command64 = new OdbcCommand("insert into " + tablename + " values ( " + strInsert + " ) ", connection64);
                command64.ExecuteNonQuery();

                command64.Dispose();
            }
            else
            {
                command = new OleDbCommand("insert into " + tablename + " values ( " + strInsert + " ) ", connection);
                command.ExecuteNonQuery();

                command.Dispose();
            }
		}
        /// <summary>
        /// Does nothing; connections are closed by the methods that open them.
        /// </summary>
        public override void Dispose()
        {
        }

        #endregion
    }
}
