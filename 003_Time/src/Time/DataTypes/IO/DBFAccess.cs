/*
 * Gives access to dBase tables beside a geometry file through native ShapeLib calls. The
 * constructor derives a table name from the geometry file name, replacing disallowed characters
 * with underscores. It prefers an existing .dbf named after the first eight characters. When the
 * chosen name differs from the original, it moves the original .dbf to the new name and keeps the
 * old path. columnCount and columnNames each open the table read-only, query it and close it
 * again, reusing the shared database handle field. A static helper also turns arbitrary text into
 * a legal column name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes.IO;
using TIME.Management;

namespace TIME.DataTypes.IO
{
    ///<summary>
    ///Class <c>DBFAccess</c> provides methods for accessing DBF files to help with maintenance of our dBase file formats
    ///</summary>
    public class DBFAccess
    {
        /// <summary>
        /// makeDBFAcceptableColumnName truncates names to this many characters.
        /// </summary>
        public const int MAX_COL_NAME_LENGTH = 10;
        /// <summary>
        /// Native handle shared by all methods; each open overwrites it, so only the most recently
        /// opened table can be closed through closeConnection.
        /// </summary>
        protected IntPtr database;
        protected string tablename;
        protected string tableFilename;
        protected bool _fileRenamedDueToInvalidCharacters = false;
        protected string _filenameToRestore = "";

        public DBFAccess(string geometryFile)
        {
            FileInfo f = new FileInfo(geometryFile);

            string mdir = f.DirectoryName;
            // Replace strips every occurrence of the extension text, so "rivers.shp" gives
            // "rivers".
            string name = f.Name.Replace(f.Extension, "");
            tablename = name;

            tablename = makeDBFAcceptableTableName(tablename);


            // Example: "catchment_a" is checked as "catchmen.dbf"; if that file exists it becomes
            // the table name.
            string tablenameToCheck = tablename.Substring(0, Math.Min(8, tablename.Length));

            // Paths are joined with a backslash.
            string filename = mdir + "\\" + tablenameToCheck + ".dbf";
            if (File.Exists(filename))
            {
                tablename = tablenameToCheck;
            }

            _filenameToRestore = mdir + "\\" + name + ".dbf";
            tableFilename = mdir + "\\" + tablename + ".dbf";
            // A rename happens when sanitising or truncation changed the name, e.g. "my rivers"
            // becomes "my_rivers".
            if (tablename != name)
            {
                _fileRenamedDueToInvalidCharacters = true;
                if (File.Exists(_filenameToRestore))
                {
                    if (File.Exists(tableFilename))
                    {
                        // Any file already at the target is deleted first, because File.Move
                        // throws when the destination exists.
                        File.Delete(tableFilename);
                        Log.WriteWarning(this, "Deleted temporary DBF:" + tablename);
                    }
                    File.Move(_filenameToRestore, tableFilename);
                }
            }
        }
        protected void closeConnection()
        {
            ShapeLib.DBFClose(database);
        }

        //Used to make Table Name upfront with not changes to the Table itself.
        public static string makeDBFAcceptableTableName(string existing)
        {
            return replaceBadDBFCharacters(existing);
        }

        /// <summary>
        /// Each bad character becomes one underscore, so the length never changes.
        /// </summary>
        private static string replaceBadDBFCharacters(string existing)
        {
            string strClean = existing;

            //Replace Bad String Chars
            foreach (char badChar in BadDBFChars)
            {
                strClean = strClean.Replace(badChar, '_');
            }
            return strClean;
        }


        //Makes a column name acceptable for a DBF file
        public static string makeDBFAcceptableColumnName(string existing)
        {
            string newName = replaceBadDBFCharacters(existing); //will not allow for column names with reserved characters

            if (newName.Length > MAX_COL_NAME_LENGTH)
            {
                // Keeps the first ten characters, e.g. "Rainfall Total" becomes "Rainfall_T".
                newName = newName.Remove(MAX_COL_NAME_LENGTH, newName.Length - MAX_COL_NAME_LENGTH);
            }
            return newName;

        }

        public bool databaseExist
        {
            get
            {
                return File.Exists(tableFilename);
            }
        }

        public int columnCount()
        {
            if (databaseExist)
            {
                // "rb" opens read-only; the handle is closed before returning so the file is not
                // held open between calls.
                database = ShapeLib.DBFOpen(tableFilename, "rb");
                int fieldCount = ShapeLib.DBFGetFieldCount(database);

                ShapeLib.DBFClose(database);
                return fieldCount;
            }
            return 0;
        }

        protected bool fileRenamedDuringIO { get { return _fileRenamedDueToInvalidCharacters; } }

        public string[] columnNames()
        {
            if (databaseExist)
            {
                database = ShapeLib.DBFOpen(tableFilename, "rb");

                int fieldCount = ShapeLib.DBFGetFieldCount(database);

                string[] result = new string[fieldCount];

                StringBuilder sb = new StringBuilder();
                int notused = 0;
                int otherunused = 0;
                for (int i = 0; i < fieldCount; ++i)
                {
                    ShapeLib.DBFGetFieldInfo(database, i, sb, ref notused, ref otherunused);
                    result[i] = sb.ToString();
                }
                ShapeLib.DBFClose(database);
                return result;
            }

            // No table file gives an empty array rather than null.
            return new string[0];
        }

        /// <summary>
        /// Variable <see cref="DBFAccess.BadDBFChars"/> ensures we do not write any bad characters into our DBF
        /// </summary>
        public static readonly char[] BadDBFChars = new[] { '\\', '*', '/', ':', '"', '?', '<', '>', '|', '\'', '(', ')', '%', '^', '.', ',', '-', ' ', 'Â', '“' };
    }
}
