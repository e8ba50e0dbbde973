/*
 * Opens the dBASE table that sits beside a geometry file and reports its column count and column
 * names. The table is named after that file and lives in the same folder. The constructor cleans
 * up the table name, moves the .dbf to the cleaned name when the two differ, and creates an ODBC
 * connection in a 64-bit process or an OLE DB connection otherwise. Every later call repeats the
 * same bitness test to pick the matching connection and command fields. Each query opens and
 * closes the connection itself, and the rename flags tell derived code whether the file must be
 * moved back to its original name.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Collections.Generic;
using TIME.Management;
using System.Data.Odbc;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// this class write DBF using Microsoft Data Access Components (MDAC)
    /// </summary>
    public class MDACDBFAccess : IDisposable
    {
        /// <summary>
        /// Column names longer than this are cut to this many characters by
        /// makeDBFAcceptableColumnName.
        /// </summary>
        public const int MAX_COL_NAME_LENGTH = 10;
        // refer to http://www.connectionstrings.com/dbase-4-0
        protected string tablename;
        /// <summary>
        /// Full path of the .dbf as it currently sits on disk; it changes whenever the constructor
        /// or columnCount renames the file.
        /// </summary>
        protected string tableFilename;
        /// <summary>
        /// Only one of connection and connection64 is created, chosen by bitness in the
        /// constructor; the other stays null.
        /// </summary>
        protected OleDbConnection connection;
        protected OleDbCommand command;

        protected OdbcConnection connection64;
        protected OdbcCommand command64;
        
        /// <summary>
        /// Set once columnCount has moved the file to a name of at most eight characters; it blocks
        /// a second rename, so the next failure is rethrown.
        /// </summary>
        protected bool _fileRenamedDueToFilenameLengthLimitation;
        protected bool _fileRenamedDueToInvalidCharacters;
        /// <summary>
        /// Path of the .dbf under its original, uncleaned name, which is where the file is moved
        /// back to.
        /// </summary>
        protected string _filenameToRestore = "";
        /// <summary>
        /// Each listed character is replaced by an underscore in table and column names.
        /// </summary>
        private static char[] badDBFChars = new char[]{
            '\\','*','/',':','\"',
                '?','<','>','|','\'',
                '(',')','%','^','.',
                ',','-',' ','Â','“'
        };
       
        public MDACDBFAccess(string geometryFile)
        {
            FileInfo fi = new FileInfo(geometryFile);
            string directory = fi.DirectoryName;
            string fn = fi.Name;
            // Strips the extension, so "roads.shp" becomes "roads".
            fn = fn.Remove(fn.Length - fi.Extension.Length, fi.Extension.Length);
            tablename = fn;
            tablename = makeDBFAcceptableTableName(tablename);
            _filenameToRestore = directory+"\\"+fn+".dbf";
            tableFilename = directory + "\\" + tablename + ".dbf";
            // Example: "my-roads.shp" gives table my_roads. An existing my-roads.dbf is moved to
            // my_roads.dbf, unless my_roads.dbf already exists, in which case an exception is
            // thrown rather than overwriting it.
            if (tablename != fn)
            {
                _fileRenamedDueToInvalidCharacters = true;
                if (File.Exists(_filenameToRestore))
                {
                    if (File.Exists(tableFilename))
                        throw new Exception("Could not create temporary DBF:" + tablename);
                    File.Move(_filenameToRestore, tableFilename);
                }
            }

            // Both connection strings use the folder as the data source, so each .dbf file in it
            // is addressed as a table by its name.
            if (OSCompatibility.RunningIn64Bit())
            {
                // refer to http://www.connectionstrings.com/dbase-4-0
                string connectionString =
                   @"Driver={Microsoft Access dBASE Driver (*.dbf, *.ndx, *.mdx)};DriverID=277;Dbq=" + directory + ";";
                connection64 = new OdbcConnection(connectionString);

            }
            else
            {
                string connectionString =
                    "Provider=Microsoft.Jet.OLEDB.4.0;" +
                    "Data Source=" + directory + ";" +
                    "Extended Properties=dBase 5.0";
                connection = new OleDbConnection(connectionString);
            }

        }

        protected void closeConnection()
        {
            // Uses the same bitness test as the constructor, so the field it closes is the one
            // that was created.
            if (OSCompatibility.RunningIn64Bit())
            {
                connection64.Close();
            }
            else
            {
                connection.Close();
            }
        }
        public static string makeDBFAcceptableTableName(string existing)
        {
            return replaceBadDBFCharacters(existing);
        }
        private static string replaceBadDBFCharacters(string existing)
        {
            string ret = existing;
            foreach (char c in badDBFChars)
            {
                ret = ret.Replace(c, '_');
            }
            return ret;
        }
        public static string makeDBFAcceptableColumnName(string existing)
        {
            // Example: "Mean-Flow Rate" becomes "Mean_Flow_Rate" and is then cut to ten
            // characters, giving "Mean_Flow_".
            string ret = replaceBadDBFCharacters(existing);
            if (ret.Length > MAX_COL_NAME_LENGTH) 
            {
                ret = ret.Remove(MAX_COL_NAME_LENGTH, ret.Length - MAX_COL_NAME_LENGTH);
            }
            return ret;
        }
        public bool databaseExist
        {
            get {
                // Checks the current path, which may be the renamed file rather than the original
                // one.
                return File.Exists(tableFilename);
            }
        }
        public int columnCount()
        {
            // Runs SELECT * only to read the field count, then closes the connection; returns 0
            // when neither connection exists.
            if (connection != null || connection64 != null)
            {
                try
                {
                    int fieldCount = 0;
                    if (OSCompatibility.RunningIn64Bit())
                    {
                        // refer to http://www.connectionstrings.com/dbase-4-0
                        command64 = new OdbcCommand("SELECT * FROM " + tablename, connection64);
                        connection64.Open();
                        OdbcDataReader datareader = command64.ExecuteReader();
                        fieldCount = datareader.FieldCount;
                    }
                    else
                    {
                        // refer to http://www.connectionstrings.com/dbase-4-0
                        command = new OleDbCommand("SELECT * FROM " + tablename, connection);
                        connection.Open();
                        OleDbDataReader datareader = command.ExecuteReader();
                        fieldCount = datareader.FieldCount;
                    }
                    closeConnection();
                    return fieldCount;
                }
                catch (System.Data.Common.DbException)
                {
                    // On the first DbException the file is renamed to the first eight characters
                    // of the table name and the count is retried. Because the flag is set before
                    // the retry, a second failure is rethrown, so the recursion goes at most one
                    // level deep. Example: table "catchments" is moved to "catchmen.dbf".
                    if (_fileRenamedDueToFilenameLengthLimitation)
                    {
                        throw;
                    }
                    else
                    {
                        closeConnection();
                        string originalFile = tableFilename;
                        string truncatedName = tablename.Substring(0, Math.Min(8, tablename.Length));
                        _fileRenamedDueToFilenameLengthLimitation = true;
                        FileInfo fi = new FileInfo(tableFilename);
                        tableFilename = fi.DirectoryName + "\\" + truncatedName + ".dbf";
                        File.Move(originalFile, tableFilename);
                        return columnCount();
                    }
                }
            }
            else
            {
                return 0;
            }
        }
        protected bool fileRenamedDuringIO
        {
            get
            {
                // True if the file was moved either because of invalid characters or because of
                // the eight-character retry.
                return _fileRenamedDueToFilenameLengthLimitation || _fileRenamedDueToInvalidCharacters;
            }
        }

        public string[] columnNames()
        {
            // Returns an empty array when no connection exists; otherwise the finally block closes
            // the connection even if the query fails.
            if (connection != null || connection64!=null)
            {
                string[] names;
                try
                {
                if (OSCompatibility.RunningIn64Bit())
                {
                    // refer to http://www.connectionstrings.com/dbase-4-0
                    command64 = new OdbcCommand("SELECT * FROM " + tablename, connection64);
                    connection64.Open();
                    OdbcDataReader datareader = command64.ExecuteReader();
                    names = new string[datareader.FieldCount];
                    for (int i = 0; i < names.Length; ++i)
                    {
                        names[i] = datareader.GetName(i);
                    }
                }
                else
                {
                    // refer to http://www.connectionstrings.com/dbase-4-0
                    command = new OleDbCommand("SELECT * FROM " + tablename, connection);
                    connection.Open();
                    OleDbDataReader datareader = command.ExecuteReader();
                    names = new string[datareader.FieldCount];
                    for (int i = 0; i < names.Length; ++i)
                    {
                        names[i] = datareader.GetName(i);
                    }
                }
                }
                finally
                {
                    closeConnection();
                }
                return names;
            }
            else
            {
                return new string[] { };
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Does nothing, since each query closes its own connection.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
