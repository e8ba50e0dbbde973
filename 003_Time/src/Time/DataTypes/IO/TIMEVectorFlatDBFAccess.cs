using System;
using System.IO;
using TIME.Core;
using TIME.DataTypes.IO;


namespace TIME.DataTypes.IO
{
    /// <summary>
    /// TIMEVectorFlatDBFAccess is a DB specific implementation of the IShapefileDBFAccess interface
    /// indended to allow for the write, and read access to <shpname>.datt
    /// </summary>
    public class TIMEVectorFlatDBFAccess : IShapefileDBFAccess
    {
        /// <summary>Name of the file at which to read</summary>
        private readonly string _fileName;

        /// <summary>
        /// Constructor takes the shapefile name / the possible location of the .datt file on disk
        /// </summary>
        /// <param name="shpfile">The shape filename</param>
        public TIMEVectorFlatDBFAccess (string shpfile) 
        { 
            // Substring remove the last 4 characters e.g '.shp'
            _fileName = shpfile.Substring(0, shpfile.Length - 4) + "datt";
        }

        /// <summary>
        /// Property that indicates if the database exists
        /// </summary>
        public bool databaseExist 
        {
            get { return File.Exists(_fileName); } 
        }
        
        public void extractTableIntoDatas(Data[] datalist, IGeometry g) 
        {
            // Note, it is assumed that the same .shp file was used to create the table
            // that is extracted from this file, but its not checked.
            // If the file doesn't exist then an exception is thrown

            if (!databaseExist)
                throw new Exception("File does not exist: " + _fileName);

            FileStream fs = null;
            try
            {
            /// extract where datt is located
                fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);

            /// Get the number of columns and rows
                int col_count = br.ReadInt32();
                br.ReadInt32();

            /// If the number of columns is not the same the datalist
            /// throw an exception
            if (datalist.Length != col_count)
                throw new ArgumentException("Data count is incompatable", "datalist");

            /// Set the names of the Data list
            for (int i = 0; i < col_count; i++)
            {
                datalist[i].name = br.ReadString();
            }

            /// Set the values for the data list
            for (int i = 0; i < col_count; i++)
            {
                Type t = Type.GetType(br.ReadString());

                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Boolean:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i].setObjectByIndex(r, br.ReadBoolean());
                        }
                        break;
                    case TypeCode.Byte:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadByte();
                        }
                        break;
                    case TypeCode.Char:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i].setObjectByIndex(r, br.ReadChar());
                        }
                        break;
                    case TypeCode.DBNull:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = datalist[i].NullValue;
                        }
                        break;
                    case TypeCode.DateTime:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i].setObjectByIndex(r, Convert.ToDateTime(br.ReadString()));
                        }
                        break;
                    case TypeCode.Decimal:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i].setObjectByIndex(r, br.ReadDecimal());
                        }
                        break;
                    case TypeCode.Double:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadDouble();
                        }
                        break;
                    case TypeCode.Empty:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = datalist[i].NullValue;
                        }
                        break;
                    case TypeCode.Int16:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadInt16();
                        }
                        break;
                    case TypeCode.Int32:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadInt32();
                        }
                        break;
                    case TypeCode.Int64:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadInt64();
                        }
                        break;
                    case TypeCode.Object:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = datalist[i].NullValue;
                        }
                        break;
                    case TypeCode.SByte:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadSByte();
                        }
                        break;
                    case TypeCode.Single:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadSingle();
                        }
                        break;
                    case TypeCode.String:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i].setObjectByIndex(r, br.ReadString());
                        }
                        break;
                    case TypeCode.UInt16:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadUInt16();
                        }
                        break;
                    case TypeCode.UInt32:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadUInt32();
                        }
                        break;
                    case TypeCode.UInt64:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = br.ReadUInt64();
                        }
                        break;
                    default:
                        for (int r = 0; r < datalist[i].geometry.count(); r++)
                        {
                            datalist[i][r] = datalist[i].NullValue;
                        }
                        break;
                }
            }
            br.Close();
            fs.Close();
            }
            catch (Exception e)
            {
                throw new ArgumentException("Failed to read TIMEFlatDBF file", e);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }


        /// <summary>
        /// Writes data and geometry to the .datt file
        /// </summary>
        /// <param name="data">data array with at least one Data and all Data contain the same dimensions</param>
        /// <param name="g">geometry</param>
        public void createTable(Data[] data, IGeometry g)
        {
            FileStream fs = null;
            try
            {
                if (databaseExist)
                    File.Delete(_fileName);

                fs = new FileStream(_fileName, FileMode.CreateNew, FileAccess.Write);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(data.GetLength(0));
                bw.Write(data[0].geometry.count());

                int count = 0;
                string name;

                // Write the Field names
                foreach(Data d in data)
                {
                    name = d.name;
                    if(name == string.Empty)
                    { 
                        name = "Column_" + count;
                        count++;
                    }

                    bw.Write(name);
                }

                // Write the Column attributes
                foreach (Data d in data)
                {
                    if (d.classified)
                    {
                        double x = d[0];
                        bw.Write(d.Categories[x].GetType().ToString());
                        for (int i = 0; i < d.geometry.count(); i++)
                        {
                            x = d[i];
                            bw.Write(d.Categories[x].ToString());
                        }
                    }
                    else
                    {
                        bw.Write(d[0].GetType().ToString());
                        for (int i = 0; i < d.geometry.count(); i++)
                        {
                            bw.Write(d[i]);
                        }
                    }
                }

                bw.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                throw new ArgumentException("Failed to write file: ", e);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Reads the number of columns in this database - used to initialize the IData[]
        /// </summary>
        /// <returns>Amount of columns in the table</returns>
        public int columnCount()
        {
            /// Create a file readers
            FileStream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);

            /// readn the amount of columns
            int cnt = br.ReadInt32();
            br.Close();
            fs.Close();
            return cnt;
        }

        /// <summary>
        /// Reads the column names this database - used to initialize the IData[]
        /// </summary>
        /// <returns>Column names</returns>
        public String[] columnNames()
        {
            /// Create a file readers
            FileStream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);

            /// readn the amount of columns
            int cnt = br.ReadInt32();
            if (cnt < 0 || cnt > fs.Length)
            {
                br.Close();
                fs.Close();
                throw new InvalidDataException("Invalid column count in " + _fileName);
            }
            String[] names = new String[cnt];

            /// Skip the rows count
            br.ReadInt32();

            /// Read the names in
            for (int i = 0; i < cnt; i++)
            {
                names[i] = br.ReadString();
            }
            br.Close();
            fs.Close();
            return names;
        }

        public void restoreFilename() { }
    }
}
