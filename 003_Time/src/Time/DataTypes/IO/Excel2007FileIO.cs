/*
 * Excel time-series reader and writer that saves in the Open XML workbook format and reports the
 * .xlsx extension and its own description.
 */
using Microsoft.Office.Interop.Excel;
using TIME.Core.Metadata;



namespace TIME.DataTypes.IO
{
    [Ignore]
    public class Excel2007FileIO : ExcelFileIO
    {
        public Excel2007FileIO():base()
        {
            this.format = XlFileFormat.xlOpenXMLWorkbook;
        }

        public override string description()
        {
            return "Excel 2007 Time Series";
        }

        public override string filter()
        {
            return ".xlsx";
        }
    }
}
