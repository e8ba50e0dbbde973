/*
 * A tile of doubles that can swap its cell array for a gzip-compressed copy held in memory, and
 * back again. compressData writes every cell row-major through gzip only when the data changed or
 * no copy exists, then drops the array; uncompressData rebuilds the array and clears the flags.
 * Each read or write stamps lastAccessed with the current ticks and each write marks the tile
 * dirty, which discards the stale compressed copy. CompressedRasterState reads isCompressed and
 * lastAccessed to decide which tiles to load and evict.
 */
using System;
using System.IO;
using Ionic.Zlib;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// A double precision tile whose data can be kept gzip compressed in memory
  /// </summary>
  public class MemoryTile : MemoryRasterState
  {
    private bool _dirty;
    private byte[] compressedData;
    public bool isCompressed;
    public long lastAccessed;
    /// <summary>
    /// Weakly holds the array made by resize, so uncompressData can take it back without
    /// decompressing as long as it has not been collected.
    /// </summary>
    private WeakReference reference;

    public bool dirty
    {
      get { return this._dirty; }
      set
      {
        this._dirty = value;
        if (this._dirty)
        {
          this.compressedData = null;
        }
      }
    }

    private long compressedSize
    {
      get
      {
        if (this.compressedData == null)
        {
          return 0;
        }
        return this.compressedData.Length;
      }
    }

    public override double this[int row, int column]
    {
      get
      {
        this.lastAccessed = DateTime.Now.Ticks;
        return this._data[row * this._columns + column];
      }
      set
      {
        this.lastAccessed = DateTime.Now.Ticks;
        this.dirty = true;
        this._data[row * this._columns + column] = value;
      }
    }

    public override void resize(int rows, int columns)
    {
      this._rows = rows;
      this._columns = columns;
      this._data = new double[rows * columns];
      this.reference = new WeakReference(this._data);
    }

    public long getSize()
    {
      long size = this.compressedSize;
      if (this._data != null)
      {
        // Adds 8 bytes per double while the array is present, so a tile that has both forms counts
        // both.
        size += this._data.Length * 8;
      }
      return size;
    }

    public void uncompressData()
    {
      if (this.compressedData == null || !this.isCompressed)
      {
        return;
      }
      if (this.reference.Target != null)
      {
        this._data = (double[])this.reference.Target;
      }
      else
      {
        MemoryStream memoryStream = new MemoryStream(this.compressedData);
        GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Decompress);
        BinaryReader reader = new BinaryReader(zipStream);
        this._data = new double[this._rows * this._columns];
        for (int i = 0, count = this._rows * this._columns; i < count; i++)
        {
          double value = reader.ReadDouble();
          int column;
          // Undoes the row-major order of compressData: with 3 columns, value 7 goes to row 2,
          // column 1.
          int row = Math.DivRem(i, this._columns, out column);
          this._data[row * this._columns + column] = value;
        }
        reader.Close();
      }
      this.dirty = false;
      this.isCompressed = false;
    }

    public void compressData()
    {
      if (this.dirty || this.compressedData == null)
      {
        MemoryStream memoryStream = new MemoryStream();
        GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Compress);
        BinaryWriter writer = new BinaryWriter(zipStream);
        for (int row = 0; row < this._rows; row++)
        {
          for (int column = 0; column < this._columns; column++)
          {
            writer.Write(this._data[row * this._columns + column]);
          }
        }
        writer.Close();
        this.compressedData = memoryStream.ToArray();
      }
      this._data = null;
      this.isCompressed = true;
      // A stamp of 0 together with isCompressed marks the tile as no longer held decompressed.
      this.lastAccessed = 0;
      this.dirty = false;
    }

    public override void setCell(RasterCell cell, double val)
    {
      this._data[cell.Row * this._columns + cell.Column] = val;
      this.dirty = true;
      this.lastAccessed = DateTime.Now.Ticks;
    }

    public override double getCell(RasterCell cell)
    {
      this.lastAccessed = DateTime.Now.Ticks;
      return base.getCell(cell);
    }
  }
}
