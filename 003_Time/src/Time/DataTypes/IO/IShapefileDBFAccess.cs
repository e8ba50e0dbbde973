using TIME.Core;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// The attribute table stored beside a shapefile: one column per Data, one row per shape.
    /// </summary>
    public interface IShapefileDBFAccess
    {
        bool databaseExist { get; }
        int columnCount();
        string[] columnNames();
        void extractTableIntoDatas(Data[] datalist, IGeometry g);
        void createTable(Data[] data, IGeometry g);
        void restoreFilename();
    }
}
