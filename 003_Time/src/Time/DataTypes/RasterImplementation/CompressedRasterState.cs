/*
 * Splits the raster into fixed-size tiles, each a MemoryTile kept gzip compressed, and keeps at
 * most as many tiles decompressed as the raster has tile columns. Every read or write goes through
 * loadTile, which finds the tile holding the cell and, if it is compressed, evicts the least
 * recently accessed tiles with purgeTile until there is room, then decompresses it with addTile.
 * The cell is then addressed inside that tile by its offset from the tile's corner.
 * unCompressedTiles and _uncompressedTileCount together track the decompressed tiles and are
 * changed together.
 */
using System;

namespace TIME.DataTypes.RasterImplementation
{
  public class CompressedRasterState : RasterState
  {
    private int _maxNumberLoadedTiles = 0;
    private int _uncompressedTileCount = 0;

    public int maxNumberLoadedTiles
    {
      get { return this._maxNumberLoadedTiles; }
    }
    public int uncompressedTileCount
    {
      get { return this._uncompressedTileCount; }
    }

    /// <summary>
    /// Shared by every lookup to hold the cell's position inside its tile, so a call does not
    /// allocate; overlapping calls would overwrite each other's position.
    /// </summary>
    private RasterCell tempCell = new RasterCell();
    private int tileHeight = Raster.DEFAULT_TILE_HEIGHT;
    private int tileWidth = Raster.DEFAULT_TILE_WIDTH;
    private MemoryTile[,] memoryTiles;
    private MemoryTile[] unCompressedTiles;

    public override Core.Precision Precision
    {
      get
      {
        return Core.Precision.DOUBLE;
      }
    }

    public override double this[int row, int col]
    {
      get
      {
        return this.getCell(row, col);
      }
      set
      {
        this.setCell(row, col, value);
      }
    }

    public override double getCell(RasterCell cell)
    {
      return this.getCell(cell.Row, cell.Column);
    }

    public double getCell(int row, int col)
    {
      MemoryTile tile = loadTile(row, col);
      int tileRow = row / this.tileHeight;
      int tileCol = col / this.tileWidth;
      // With a tile height of 100, row 250 falls in tile row 2 and sits at row 50 of that tile;
      // columns work the same way with the tile width.
      this.tempCell.Row = row - (this.tileHeight * tileRow);
      this.tempCell.Column = col - (this.tileWidth * tileCol);
      return tile.getCell(this.tempCell);
    }

    public override void setCell(RasterCell cell, double val)
    {
      this.setCell(cell.Row, cell.Column, val);
    }

    private void setCell(int row, int col, double val)
    {
      MemoryTile tile = loadTile(row, col);
      int tileRow = row / this.tileHeight;
      int tileCol = col / this.tileWidth;
      this.tempCell.Row = row - (this.tileHeight * tileRow);
      this.tempCell.Column = col - (this.tileWidth * tileCol);
      tile.setCell(this.tempCell, val);
    }

    public int getNumberOfUncompressedTiles()
    {
      return this._uncompressedTileCount;
    }

    public void compressAllTiles()
    {
      for (int i = 0; i < this.unCompressedTiles.Length; i++)
      {
        if (this.unCompressedTiles[i] != null)
        {
          this.unCompressedTiles[i].compressData();
          this.unCompressedTiles[i] = null;
          this._uncompressedTileCount--;
        }

      }
      // Once every slot has been cleared, the count is forced to zero so that it agrees with the
      // now empty unCompressedTiles.
      if (this._uncompressedTileCount != 0)
      {
        this._uncompressedTileCount = 0;
      }
    }

    public override void resize(long sizeY, long sizeX, Core.Precision precision)
    {
      this.resize((int)sizeY, (int)sizeX);
    }

    public override void resize(int rows, int columns)
    {
      this._rows = rows;
      this._columns = columns;

      // Ceiling keeps a partial tile at the right or bottom edge: 250 columns at a tile width of
      // 100 need 3 tile columns.
      int tileCols = (int)Math.Ceiling((double)columns / this.tileWidth);
      int tileRows = (int)Math.Ceiling((double)rows / this.tileHeight);

      // The cap on decompressed tiles equals the number of tile columns, and unCompressedTiles has
      // exactly that many slots to hold them.
      this._maxNumberLoadedTiles = tileCols;
      this.unCompressedTiles = new MemoryTile[tileCols];

      // Indexed [tile column, tile row]; every tile starts full size and compressed, so no cell
      // data is held decompressed right after a resize.
      this.memoryTiles = new MemoryTile[tileCols, tileRows];
      for (int i = 0; i < this.memoryTiles.GetLength(0); i++)
      {
        for (int j = 0; j < this.memoryTiles.GetLength(1); j++)
        {
          MemoryTile tile = new MemoryTile();
          tile.resize(this.tileHeight, this.tileWidth);
          tile.compressData();
          this.memoryTiles[i, j] = tile;
        }
      }
      this._uncompressedTileCount = 0;
    }

    protected MemoryTile loadTile(int row, int col)
    {
      int tileRow = row / this.tileHeight;
      int tileCol = col / this.tileWidth;
      MemoryTile tile = this.memoryTiles[tileCol, tileRow];
      if (tile == null)
      {
        throw new Exception("Attempted to load a tile that doesn't exist");
      }
      else
      {
        if (tile.isCompressed)
        {
          // Evicts until the count is below the cap; the break ends the loop when there is nothing
          // left to evict.
          while (this._uncompressedTileCount >= this._maxNumberLoadedTiles)
          {
            this.purgeTile();
            if (this._uncompressedTileCount == 0)
            {
              break;
            }
          }
          this.addTile(tile);
        }
        return tile;
      }
    }

    private void purgeTile()
    {
      long minAccess = long.MaxValue;
      int minTileIndex = -1;
      int tileLimit = this.unCompressedTiles.Length;
      for (int i = 0; i < tileLimit; i++)
      {
        MemoryTile tile = this.unCompressedTiles[i];
        if (tile != null)
        {
          if (tile.lastAccessed < minAccess)
          {
            minAccess = tile.lastAccessed;
            minTileIndex = i;
          }
        }
      }

      // minAccess stays at long.MaxValue only when every slot is empty, and then there is no tile
      // to compress.
      if (minAccess < long.MaxValue)
      {
        this._uncompressedTileCount--;
        this.unCompressedTiles[minTileIndex].compressData();
        this.unCompressedTiles[minTileIndex] = null;
      }
      else
      {
        throw new Exception("No tile to purge");
      }
    }

    private void addTile(MemoryTile tile)
    {
      int tileLimit = this.unCompressedTiles.Length;
      for (int i = 0; i < tileLimit; i++)
      {
        if (this.unCompressedTiles[i] == null)
        {
          this.unCompressedTiles[i] = tile;
          break;
        }
      }
      // The tile takes the first empty slot, which loadTile has freed by purging beforehand.
      tile.uncompressData();
      this._uncompressedTileCount++;
    }
  }
}
