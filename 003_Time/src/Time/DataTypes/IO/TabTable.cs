/*
 * Loads and saves a DataTable as tab-delimited text by passing the file name to DataTableIO rather
 * than using the supplied streams. It exposes no data sets or geometry and ignores data given to
 * useData.
 */
using System.Data;
using System.IO;
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(DataTable))]
    public class TabTable : DataFileIO
    {
        /// <summary>
        /// Inner table.
        /// </summary>
        public DataTable table;
        /// <summary>
        /// Indicatex whether column headers should be written.
        /// </summary>
        public bool columnHeaders;
        
        /// <summary>
        /// Headers are written unless columnHeaders is cleared before save.
        /// </summary>
        public TabTable()
        {
            columnHeaders = true;
        }
     
        public override string filter()
        {
            return ".tdt"; 
        }

        public override string description()
        {
            return "Tab Delimited Text File";
        }

        public override Core.Data[] dataSets
        {
            get { return null; }
        }

        public override Core.IGeometry geometry
        {
            get { return null; }
        }

        protected override void useData(Core.Data d)
        {
            
        }

        public override void load(FileReader reader)
        {
            string fileName = reader.FileName;
            // Replaces table with the file's contents.
            table = DataTableIO.LoadFromTabDelimited(fileName);           
        }

        public override void save(FileWriter writer)
        {
            string fileName = writer.FileName;
            DataTableIO.SaveAsTabDelimited(table, fileName, columnHeaders);
        }

        /// <summary>
        /// Saving needs an assigned table and an existing target directory.
        /// </summary>
        public override bool canSave(string filename)
        {
            FileInfo fi = new FileInfo(filename);
            return (table != null)&&(fi.Directory.Exists);
        }
    }

}
