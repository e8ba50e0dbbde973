using System;

namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// One layer of a data cube seen as a raster: cells are read from and written to the cube.
    /// </summary>
    public class DataCubeRasterState : RasterState
    {
        private DataCubeState _cube;
        private int _layer;

        public DataCubeRasterState(DataCubeState cube, int layer)
        {
            _cube = cube;
            _layer = layer;
            _rows = cube.rows;
            _columns = cube.columns;
        }

        public override double this[int row, int column]
        {
            get { return _cube.item(row, column, _layer); }
            set { _cube.setItem(row, column, _layer, value); }
        }

        public override double getCell(RasterCell cell)
        {
            return _cube.item(cell.Row, cell.Column, _layer);
        }

        public override void setCell(RasterCell cell, double val)
        {
            _cube.setItem(cell.Row, cell.Column, _layer, val);
        }

        /// <summary>
        /// A layer keeps the size of its cube.
        /// </summary>
        public override void resize(int rows, int columns)
        {
            throw new NotSupportedException("A layer of a data cube cannot be resized");
        }
    }
}
