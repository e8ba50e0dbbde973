namespace TIME.DataTypes.RasterImplementation
{
  using System;
  using System.Text;
  using System.IO;
  using TIME.DataTypes.IO;

  /// <summary>
  /// PausedRasterState represents an empty raster that can be loaded
  /// with raster data at a later time
  /// </summary>
  public class PausedRasterState : RasterState, IDisposable
  {
    /// <summary>
    /// shadow cache folders in my temp folder. 
    /// e.g. C:\DOCUME~1\ADMINI~1\LOCALS~1\TEMP/TIME_Data_TEMP/tk412mb3.3pg/
    /// </summary>
    static string shadowCacheFolder;

    private RasterState _activeState;
    protected bool _dirty;
    private ESRIBinaryRasterIO _fileIOFilter;
    private string _originalDataPath;
    private string _shadowDataPath;
    private bool sleeping = true;

    /// <summary>
    /// Constructor. These cases are possible:
    ///  * empty constructor
    ///  * activeRaster contains data in state memory and not fileIOFilter - this happens when
    ///    we resize() the raster and allocate a new Raster's Data() to be written to the 
    ///    .pausedBuffer state (see resize(). The Dirty flag is set to true.
    ///  * fileIOFilter - the dataStructures contains only the source
    ///    path, that is to be read later from the file. The file can contain any number of 
    ///    bands, at which time we load the raster into the paused state.
    ///    Dirty flag is assigned the value of false.
    /// normally we let the Raster constructor supply the DEFAULT_PART arg but
    /// I need to make sure that we load the paused state before using it.
    /// in other words. we need the dataDescription.bands
    /// </summary>
    /// <param name="activeRaster"></param>
    /// <param name="fileIOFilter"></param>
    /// <param name="originalFilePath"></param>
    public PausedRasterState(Raster activeRaster, ESRIBinaryRasterIO fileIOFilter, string originalFilePath)
    {
      // first lets create a memory cache.
      // normally PausedRasterState should stay empty

      if (activeRaster == null)
      {
        this._activeState = Raster.getState(null, false);
        this._dirty = false; // we don't want to write out empty raster with IO filter
      }
      else
      {
        this._activeState = activeRaster.State;

        this._rows = activeRaster.Rows;
        this._columns = activeRaster.Columns;
        this.sleeping = false;
        this._dirty = true;
      }
      this._fileIOFilter = fileIOFilter;
      this.createShadowCache(originalFilePath);
      this._originalDataPath = originalFilePath;

      // lets write out the shadow data.
      if (!this.sleeping)
      {
        this._fileIOFilter.Raster = activeRaster;
        this._fileIOFilter.save(new FileWriter(this.ShadowDataPath));
      }
    }

    /// <summary>
    /// Setter - useful to override the supplied arg in the constructor
    /// </summary>
    /// <param name="rows"></param>
    public void SetRows(int rows)
    {
      this._rows = rows;
    }

    /// <summary>
    /// setter - useful to override the supplied arg in the constructor
    /// </summary>
    /// <param name="columns"></param>
    public void SetColumns(int columns)
    {
      this._columns = columns;
    }

    /// <summary>
    /// Getter - because this state may be written to the buffer, we don't want
    /// to read from the buffer, because it doesn't contain the data[,]
    /// </summary>
    public bool Sleeping
    {
      get
      {
        return this.sleeping;
      }
    }

    /// <summary>
    /// By default, we want to substitute the buffered state with meaningful (atm only SinglePrecision)
    /// raster state
    /// </summary>
    public override double this[int row, int column]
    {
      get
      {
        return this.getCell(new RasterCell(row, column));
      }
      set
      {
        this.setCell(new RasterCell(row, column), value);
      }
    }

    /// <summary>
    /// getter, if we need to write the _fileIOFilter.save(targeFLtFilePath)
    /// </summary>
    public bool Dirty
    {
      get { return this._dirty; }
      set { this._dirty = value; }
    }

    /// <summary>
    /// we need this to feed back to the filter -> fileIOFilter.save(this.ShadowDataPath)
    /// </summary>
    public string ShadowDataPath
    {
      get
      {
        return this._shadowDataPath;
      }
    }

    #region Helper Methods

    /// <summary>
    /// Checks for an existing shadow cache, creates a new one if needed and
    /// handles copying the original file to a shadow cache.
    /// </summary>
    /// <param name="originalFilePath"></param>
    private void createShadowCache(string originalFilePath)
    {
      // first deal with exceptions -
      // if the originalFilePath is not given
      // lets use the standard file name
      // however logically, if it's not given there should not be an issue
      // when cleaning up.
      if (originalFilePath == null)
      {
        originalFilePath = "raster.flt";
      }

      // we want to create the shadow directory ones per application
      if (!Directory.Exists(shadowCacheFolder))
      {
        TIME.DataTypes.RasterImplementation.PausedRasterState.shadowCacheFolder =
          Path.Combine(
          Path.Combine(Path.GetTempPath(), "TIME_Data_TEMP"),
            Path.GetRandomFileName() + @"\");
        Directory.CreateDirectory(shadowCacheFolder);
      }

      // so since we have avoided cleaning up after the other states, lets ensure
      // that we don't overlap - so we created a folder with a random name, + random file name to avoid overlaps
      string shadowFileName = Path.GetFileName(originalFilePath);
      this._shadowDataPath = Path.Combine(shadowCacheFolder, this.getRandomNameWithoutDot() + shadowFileName);

      if (File.Exists(originalFilePath))
      {
        File.Copy(originalFilePath, this._shadowDataPath);
      }
    }

    /// <summary>
    /// Generates a random file name to ensure there are no collisions recurring
    /// from calls to Path.GetRandomFileName().
    /// </summary>
    /// <returns></returns>
    private string getRandomNameWithoutDot()
    {
      StringBuilder r = new StringBuilder(Path.GetRandomFileName());
      r.Replace('.', '_');
      return r.ToString();
    }

    /// <summary>
    /// We need to read the original file when the state becomes active,
    /// and write the data into the state itself. This is useful to set the
    /// state's properties, such as Rows, Columns, CellSize, NullValue and
    /// so.
    /// </summary>
    /// <param name="rows"></param>
    /// <param name="columns"></param>
    public override void resize(int rows, int columns)
    {
      if (this.sleeping == true)
      {
        this.sleeping = false;
        this._rows = rows;
        this._columns = columns;

        // resize the active state
        this._activeState.resize(this._rows, this._columns);

        // read data from the shadow directory, rather than original file
        this._fileIOFilter.readData(new FileReader(this._shadowDataPath), this._shadowDataPath);
      }
      else
      {
        this._activeState.resize(this._rows, this._columns);
      }
    }

    /// <summary>
    /// getCell is another way to trigger sleeping state off when reading data from the active state.
    /// </summary>
    /// <param name="cell"></param>
    /// <returns></returns>
    public override double getCell(RasterCell cell)
    {
      if (this.sleeping == true)
      {
        this.sleeping = false;
        this.resize(this._rows, this._columns);

        // read data from the shadow directory, rather than original file
        this._fileIOFilter.readData(new FileReader(this._shadowDataPath), this._shadowDataPath);
        this._dirty = false; // the state may have been made dirty by resize(), but we already have the data
      }

      return this._activeState.getCell(cell);
    }

    /// <summary>
    /// setCell is another way to trigger sleeping state off when writing data to the active state.
    /// </summary>
    /// <param name="v"></param>
    /// <param name="val"></param>
    public override void setCell(RasterCell v, double val)
    {
      if (this.sleeping == true)
      {
        this.sleeping = false;

        // we need to have the rows and columns for the methods below
        this.resize(this._rows, this._columns);

        // we don't need to make the state dirty here because
        // resize() takes care of that.
        this._fileIOFilter.readData(new FileReader(this._shadowDataPath), this._shadowDataPath);
      }

      // atm no need to call resize, passthru directly to the data state and initialize dirty
      this._activeState.setCell(v, val);

      if (this._dirty == false)
      {
        this._dirty = true;
      }
    }

    /// <summary>
    /// implementation of IDisposable.Dispose()
    /// </summary>
    public void Dispose()
    {
      try
      {
        this.cleanUpOnExit();
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Calls cleanUpOnExit() when the object becomes dereferenced
    /// </summary>
    ~PausedRasterState()
    {
      try
      {
        this.cleanUpOnExit();
      }
      catch
      {
        // a finalizer must not throw: a shadow file or folder still in use is left behind
      }
    }

    /// <summary>
    /// Any cleanup code should be added here.
    /// We need to release the lock on the file and delete it
    /// so that we don't litter my Temp drive when making it simulations
    /// </summary>
    private void cleanUpOnExit()
    {
      // call _fileIOFilter.readData to release the lock on the file - no need, we are deleting the file anyway

      // delete the data file
      if (File.Exists(this._shadowDataPath))
      {
        File.Delete(this._shadowDataPath);
        System.Threading.Thread.Sleep(500);

        // if we don't have a shadow cache for the filter file extention(e.g.*.flt), purge it
        if (Directory.GetFiles(shadowCacheFolder, "*" + this._fileIOFilter.filter()).Length == 0)
        {
          Directory.Delete(shadowCacheFolder, true);
        }
      }
    }
  }
  #endregion
}
