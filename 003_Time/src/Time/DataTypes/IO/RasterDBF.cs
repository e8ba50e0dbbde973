/*
 * Loads a raster's attribute table from a DBF file into the raster's categories. Each record
 * becomes a hashtable of every field's name and value, stored under that record's value in the
 * chosen field, "VALUE" by default.
 */
using TIME.DataTypes;
using System.Collections;

namespace TIME.DataTypes.IO
{
    public class RasterDBF:DBFAccess
    {
        public RasterDBF(string rasterfn)
            : base(rasterfn)
        {
        }
        public void loadIntoRaster(Raster r, string fieldName)
        {
            // Existing categories are cleared first, so the table replaces them rather than adding
            // to them.
            r.Categories.Clear();

            database = ShapeLib.DBFOpen(tableFilename, "rb");

            int entityCount = ShapeLib.DBFGetRecordCount(database);

            int width = 0;
            int decCount = 0;


            for (int i = 0; i < entityCount; i++)
            {

                int VALFieldIndex = ShapeLib.DBFGetFieldIndex(database, fieldName);
                double val = ShapeLib.DBFReadDoubleAttribute(database, i, VALFieldIndex);
                

                Hashtable h = new Hashtable();

                int fieldCount = ShapeLib.DBFGetFieldCount(database);

                for (int x = 0; x < fieldCount; x++)
                {
                    System.Text.StringBuilder fieldNameStringBuilder = new System.Text.StringBuilder();
                    ShapeLib.DBFFieldType type = ShapeLib.DBFGetFieldInfo(database, x, fieldNameStringBuilder, ref width, ref decCount);

                    string fieldNameString = fieldNameStringBuilder.ToString();
                    object value;
                    // Double, integer, logical and string fields are read with the matching call,
                    // and any other field type is stored as null.
                    switch (type)
                    {
                        case (ShapeLib.DBFFieldType.FTDouble):
                            value = ShapeLib.DBFReadDoubleAttribute(database, i, x);
                            break;
                        case (ShapeLib.DBFFieldType.FTInteger):
                            value = ShapeLib.DBFReadIntegerAttribute(database, i, x);
                            break;
                        case (ShapeLib.DBFFieldType.FTLogical):
                            value = ShapeLib.DBFReadLogicalAttribute(database, i, x);
                            break;
                        case (ShapeLib.DBFFieldType.FTString):
                            value = ShapeLib.DBFReadStringAttributeSafe(database, i, x);
                            break;
                        default:
                            value = null;
                            break;

                    }
                    h[fieldNameString] = value;
                }

                // The key is the chosen field read as a double, so a later record with the same
                // key replaces an earlier one.
                r.Categories[val] = h;
            }

            closeConnection();
        }

        public void loadIntoRaster(Raster r)
        {
            loadIntoRaster(r, "VALUE");
        }
    }
}
