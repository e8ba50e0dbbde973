using System.Collections;

namespace TIME.DataTypes
{
  /// <summary>
  /// Class for recursive iteration and setup of raster iterators.  
  /// No position dependence (i.e. the behavior put in doForCell is consistent and 
  /// order independent) allowed.
  /// Defaults to Winding.Clockwise
  /// </summary>
  public class RecursiveRasterIterator
  {
    public Raster aRaster;//need these to avoid continuous passing of aRaster
    public BinaryMask binaryMask;
    public bool exceededMaxDepth;//set when the maximum depth is exceeded, can be checked by a wrapper 
    public bool avoidNull;
    public ArrayList recursionOrder;

    /// <summary>
    /// Constructor
    /// </summary>
    public RecursiveRasterIterator()
    {
      this.init();
    }

    protected void init()
    {
      this.exceededMaxDepth = false;
      this.avoidNull = true;
      this.recursionOrder = new ArrayList();
    }

    protected object recurse(Raster aRaster, RasterCell cell, DoForCell doForCell,
     Visit visit, object aValue)
    {
      int currentDepth = 0;
      this.exceededMaxDepth = false;
      return this.innerRecurse(aRaster, cell, doForCell, visit, aValue, int.MaxValue, currentDepth);
    }

    public object recurse(Raster aRaster, RasterCell cell, DoForCell doForCell,
      Visit visit, object aValue, int maxDepth)
    {
      int currentDepth = 0;
      this.exceededMaxDepth = false;
      return this.innerRecurse(aRaster, cell, doForCell, visit, aValue, maxDepth, currentDepth);
    }



    public ArrayList getOrderAllCells(Raster aRaster, Visit visit, object aValue, int maxDepth)
    {
      Raster rasterCopy;
      bool cellNull = false;
      rasterCopy = aRaster;
      this.binaryMask = new BinaryMask(aRaster.Rows, aRaster.Columns);
      this.binaryMask.fillTrue();
      this.recursionOrder = new ArrayList();

      int currentDepth = 0;
      this.exceededMaxDepth = false;
      DoForCell doForCellFunc = new DoForCell(nullMask);
      bool goAgain = false;

      // fix the recursion swath problem, by recursing again if there are multiple swaths
      do
      {
        currentDepth = 0;
        goAgain = false;
        foreach (RasterCell cell in rasterCopy.Enumerate(AbstractGrid.GridEnumerator.byColumnAndRow))
        {
          this.exceededMaxDepth = false;
          if (this.avoidNull)
          {
            cellNull = !rasterCopy.ValidCell(cell);
          }
          if (!cellNull)
          {
            this.innerRecurse(rasterCopy, cell, doForCellFunc, visit, aValue, maxDepth, currentDepth);
          }
          if (this.exceededMaxDepth == true)
          {
            goAgain = true;
          }
        }
      } while (goAgain == true);

      return this.recursionOrder;
    }

    public ArrayList getOrder(Raster aRaster, RasterCell cell, Visit visit, object aValue, int maxDepth)
    {
      Raster rasterCopy = (Raster)aRaster.copy();
      this.recursionOrder = new ArrayList();
      int currentDepth = 0;
      exceededMaxDepth = false;
      DoForCell doForCellFunc = new DoForCell(nullCell);
      this.innerRecurse(rasterCopy, cell, doForCellFunc, visit, aValue, maxDepth, currentDepth);
      return this.recursionOrder;
    }

    // a valid cell is either a valid cell of the raster when nulls are avoided,
    // or a cell inside the boundaries.
    protected bool validCell(Raster referenceRaster, RasterCell aCell)
    {
      if (this.avoidNull)
      {
        return referenceRaster.ValidCell(aCell);
      }
      else
      {
        return referenceRaster.inside(aCell);
      }
    }



    /// <summary>
    /// Mechanism which allows an operation to be applied cell by cell.
    /// </summary>
    public object innerRecurse(Raster aRaster, RasterCell cell, DoForCell doForCell,
      Visit visit, object aValue, int maxDepth, int currentDepth)
    {
      ArrayList neighbours;
      neighbours = cell.neighbours(Winding.Clockwise);
      currentDepth += 1;
      if (currentDepth > maxDepth)
      {
        this.exceededMaxDepth = true;
        return null;
      }

      foreach (RasterCell neighbour in neighbours)
      {
        if (this.binaryMask != null)
        {
          if (this.binaryMask.ValidCell(neighbour)
            && this.binaryMask[neighbour]
            && validCell(aRaster, neighbour)
            && visit(aRaster, cell, neighbour)
            && !this.exceededMaxDepth)
          {
            aValue = this.innerRecurse(aRaster, neighbour, doForCell, visit, aValue, maxDepth, currentDepth);
          }
        }
        else
        {
          if (validCell(aRaster, neighbour)
            && visit(aRaster, cell, neighbour)
            && !this.exceededMaxDepth)
          {
            aValue = this.innerRecurse(aRaster, neighbour, doForCell, visit, aValue, maxDepth, currentDepth);
          }
        }
      }
      //run this cell
      {
        if (!this.exceededMaxDepth)
        {
          if (this.binaryMask != null)
          {
            if (this.binaryMask[cell] == true)
            {
              RasterCell outCell;
              outCell = new RasterCell(cell.Row, cell.Column);
              this.recursionOrder.Add(outCell);
            }
          }
          else if (aRaster[cell] != aRaster.NullValue)
          {
            RasterCell outCell;
            outCell = new RasterCell(cell.Row, cell.Column);
            this.recursionOrder.Add(outCell);
          }
          return doForCell(cell, aRaster, aValue);
        }
        return null;
      }
    }

    ///The following two methods are not technically recursion, but involve iteration over selected rasters

    /// <summary>
    /// Wrapper that can be used as DoForCell, which sets a cell to its null value.
    /// </summary>
    public object nullCell(RasterCell aCell, Raster aRaster, object anObject)
    {
      aRaster[aCell] = aRaster.NullValue;
      return null;//don't need to return anything, but has to match the DoForCell delegate.
    }

    /// <summary>
    /// Wrapper for DoForCell that sets binaryMask to false
    /// </summary>
    public object nullMask(RasterCell aCell, Raster aRaster, object anObject)
    {
      this.binaryMask[aCell] = false;
      return null;
    }
  }
}
