/*
 * Reads one cell at a time from the first band of a raster opened read-only through GDAL; each
 * read fills a one-element buffer kept for the object's life, and the dataset stays open until the
 * finalizer disposes it.
 */
using System;
using OSGeo.GDAL;

namespace TIME.DataTypes.IO
{
    /// <summary>
    /// Reads single cells of the first band of a GDAL file.
    /// </summary>
    public class GdalRasterStream
    {
        private Dataset _dataset;
        private Band _band;
        private double[] _double = new double[1];
        private float[] _float = new float[1];

        public GdalRasterStream(string filename)
        {
            GdalInterface.Register();
            _dataset = Gdal.Open(filename, Access.GA_ReadOnly);
            if (_dataset == null)
                throw new ApplicationException("GDAL could not open " + filename);
            _band = _dataset.GetRasterBand(1);
        }

        ~GdalRasterStream()
        {
            _dataset.Dispose();
        }

        public double ReadDouble(int row, int column)
        {
            // GDAL takes the column as x offset and the row as y offset, converting the band's
            // type into the buffer's type.
            _band.ReadRaster(column, row, 1, 1, _double, 1, 1, 0, 0);
            return _double[0];
        }

        public float ReadFloat(int row, int column)
        {
            _band.ReadRaster(column, row, 1, 1, _float, 1, 1, 0, 0);
            return _float[0];
        }
    }
}
