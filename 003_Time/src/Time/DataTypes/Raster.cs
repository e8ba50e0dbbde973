using System;
using System.Collections.Generic;
using TIME.Core;
using System.Collections;
using System.Text;
using TIME.Science.Trigonometry;
using TIME.DataTypes.RasterImplementation;
using TIME.DataTypes.IO;
using OSGeo.GDAL;
using TIME.Core.Metadata;


namespace TIME.DataTypes
{
	/// <summary>
	/// DO NOT DIRECTLY PASS RASTER TO FUNCTIONS THAT TAKE DATA, pass (Data)Raster.
	/// </summary>
	[Serializable()]
	public class Raster:AbstractGrid, IDisposable 	
	{
		[UserOption()]
		[DisplayPath("Data", "Raster")]
		[Aka("Tile Height"), Summary("The default Raster tile height.")]
		public static int DEFAULT_TILE_HEIGHT = 256;

		[Aka("Tile Width"), Summary("The default Raster tile width.")]
		[DisplayPath("Data", "Raster")]
		[UserOption()]
		public static int DEFAULT_TILE_WIDTH = 256;

		[Aka("Select Large Raster Support Implementation"), Summary("Choose the type of large Raster support to use.")]
		[DisplayPath("Data", "Raster")]
		[UserOption()]
		public static largeRasterSupportType LARGE_RASTER_SUPPORT_TYPE = largeRasterSupportType.AmnesiaRaster;

		[Aka("Raster Threshold"),Summary("The default Raster threshold, where Rasters larger than this will use the current LargeRasterSupportType.")]
		[DisplayPath("Data", "Raster")]
		[UserOption()]
		public static int RASTER_THRESHOLD = 3932160;

		public enum largeRasterSupportType: int {CompressedMemory, DiskTriLine, MemoryBandDiskRasterState, AmnesiaRaster, GdalRaster, KacherRaster, HugeMemoryRaster};

		private bool contentDirty = false;
		public virtual bool ContentDirty {
			get { return contentDirty; }
			set { contentDirty = value; }
		}
		public int id;
		public virtual int Rating { get; set; }
		private static int rastersInMemory = 0;

		public const int DEFAULT_COLUMNS = 0;
		public const int DEFAULT_ROWS = 0;
		public const string RASTER_DP = "Raster";

		private int columns;
		private int rows;

		private RasterState state;

		public double xllCorner;
		public double yllCorner;
		private string _temporaryFileNameOnDisk = "";
		public Raster()
		{
            System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = Core.Data.DEFAULT_NULL_VALUE; 
			init(DEFAULT_ROWS,DEFAULT_COLUMNS);
			this.cellSize = 1;
		}

		/// <summary>
		/// Only for pausing functions
		/// </summary>
		public Raster(SpatialDescription e)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
            init(e.rows, e.columns);
            cellWidth = e.cellWidth;
			cellHeight = e.cellHeight;
			xllCorner = e.west;
			yllCorner = e.south;
		}

        public Raster(double west, double east, double south, double north, double horizontalResolution, double verticalResolution, bool nullifyData)
        {
            System.Threading.Interlocked.Increment(ref rastersInMemory);
            cellWidth = horizontalResolution;
            cellHeight = verticalResolution;
            xllCorner = west;
            yllCorner = south;
            int newRows = (int)((north - south) / verticalResolution);
            int newColumns = (int)((east - west) / horizontalResolution);
            resize(newRows, newColumns, nullifyData, Precision.DOUBLE);
        }
		
		public Raster(int rows, int columns)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = TIME.Core.Data.DEFAULT_NULL_VALUE;
			init(rows, columns);
			this.cellSize = 1;
		}

		public Raster(int rows, int columns,bool writeNulls)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = TIME.Core.Data.DEFAULT_NULL_VALUE;
			resize(rows, columns, writeNulls);
			this.cellSize = 1;
		}

		public Raster(Raster src)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = src.NullValue;
			init(src.Rows, src.Columns, src.Precision);
			cellHeight = src.cellHeight;
			cellWidth = src.cellWidth;
			xllCorner = src.xllCorner;
			yllCorner = src.yllCorner;
		}
		public Raster(Core.Precision precision, double defaultNullValue)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = defaultNullValue;
			init(0,0, precision);
			cellSize = 1;
		}

		public Raster(Core.Precision precision, double defaultNullValue, int rows, int columns)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = defaultNullValue;
			init(rows, columns, precision);
			cellSize = 1;
		}
		public Raster(RasterState initialState, int rows, int columns )
		{
			// for internal use only, enables more control over raster creation with regards to diskrasters etc.
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.Rows = rows;
			this.Columns = columns;
			this.cellSize = 1;
			this.state = initialState;
			this.NullValue = Core.Data.DEFAULT_NULL_VALUE;
		}


		/// <summary>
		/// Class constructor used by the 'ToString' function
		/// </summary>
		/// <param name="arrayDescribingRaster">Grid row and column dimensions, and values</param>
		public Raster(double[,] arrayDescribingRaster)
		{
			System.Threading.Interlocked.Increment(ref rastersInMemory);
			this.NullValue = Core.Data.DEFAULT_NULL_VALUE;
			init(arrayDescribingRaster.GetUpperBound(0) + 1, arrayDescribingRaster.GetUpperBound(1) + 1);
			this.cellSize = 1;

			for (int i = 0; i <= arrayDescribingRaster.GetUpperBound(0); i++)
			{
				for (int j = 0; j <= arrayDescribingRaster.GetUpperBound(1); j++)
				{
					this[i, j] = arrayDescribingRaster[i, j];
				}
			}
		}

		[Obsolete("Obsolete, use Data.SetDefaultPrecision() instead.",true)]
		public static bool USE_SINGLE_PRECISION_RASTERS{
			get{throw new System.Exception();}
		}
		public static int RastersInMemory
		{
			get { return rastersInMemory; }
		}

        public override Core.Precision Precision
		{
            get { return state.Precision; }
		}
		public RasterState State{
			get{ return state;}
		}

		public override int Columns
		{
			get
			{
                if (state is PausedRasterState)
                    return ((PausedRasterState)state).Columns;
                else
				    return this.columns;
			}
			set
			{
                if (state is PausedRasterState)
                    ((PausedRasterState)state).SetColumns(value);
                else
                    resize(this.Rows, value);
			}
		}

		public override int Rows
		{
			get
			{
                if (state is PausedRasterState)
                    return ((PausedRasterState)state).Rows;
                else
				    return this.rows;
			}
			set
			{
                if (state is PausedRasterState)
                    ((PausedRasterState)state).SetRows(value);
				else
                    resize(value, columns);
			}
		}

		/// <summary>
		/// True when the cells hold measured values, false when they hold keys of Categories.
		/// </summary>
		public bool continuousData
		{
			get { return !classified; }
		}

		public double cellSize
		{
			get
			{
				if (this._cellWidth != this._cellHeight)
					throw new System.Exception("Cannot use cell size. Uneven cell width and height");
				return this._cellWidth;
			}
			set
			{
				this._cellWidth = value;
				this._cellHeight = value;
                notify();
			}
		}

		public string TemporaryFileNameOnDisk
		{
			get
			{
				return this._temporaryFileNameOnDisk;
			}
			set
			{
				this._temporaryFileNameOnDisk = value;
			}
		}

		virtual public void Dispose()
		{
#if DEBUG 
            if (!(state is PausedRasterState) && state!= null)
				state.Dispose();
#endif
		}

        public override Data blankData()
        {
            Raster answer = new Raster(Rows, Columns);
            answer.cellWidth = cellWidth;
            answer.cellHeight = cellHeight;
            answer.xllCorner = xllCorner;
            answer.yllCorner = yllCorner;

            if (answer.NullValue != NullValue)
            {
                if (answer.state is KacherRasterState)
                {
                    KacherRasterState krs = ((KacherRasterState)answer.state);
                    krs.fastUniform(NullValue);
                }
                else
                {
                    answer.uniform(NullValue);
                }
                answer.NullValue = NullValue;
            }
            return answer;
        }

		public override int count()
		{
			return Rows*Columns;
		}

		public override bool IsCompatibleWith(IGeometry other)
		{
			if(other is Raster)
			{
				Raster raster = (Raster)other;
				return raster.Rows == this.Rows &&
					raster.Columns == this.Columns &&
					raster.xllCorner == this.xllCorner &&
					raster.yllCorner == this.yllCorner &&
					raster.cellWidth == this.cellWidth &&
					raster.cellHeight == this.cellHeight;
			}

			return false;
		}

		public override string description(int i)
		{
			return this.cellForItem(i).ToString();
		}

		/// <summary>
		/// Useful for running on the grid
		/// </summary>
		public override void setCell(int row, int col , double val)
		{
			this[row,col] = val;
		}

		~Raster()
		{
			System.Threading.Interlocked.Decrement(ref rastersInMemory);
		}

		public Raster halve()
		{
			return subsample(2,1.0);
		}
		
		public Raster subsample(int factor, double nullThreshold)
		{
			if(factor < 1)
			{
				throw new System.OverflowException();
			}
			
			Raster twin = new Raster(Rows / factor, Columns / factor);
			twin.cellWidth = factor * cellWidth;
			twin.cellHeight = factor * cellHeight;
			twin.xllCorner = xllCorner;
			twin.yllCorner = yllCorner;
			twin.NullValue = NullValue;
			
			Raster template;
			
			RasterCell templateStart = new RasterCell();
			RasterCell twinIndex = new RasterCell();
			RasterCell templateWidth = new RasterCell(factor-1, factor-1);
			
			templateStart.Column = 0;
			while(templateStart.Column < Columns-1)
			{
				twinIndex.Column = templateStart.Column / factor;
				templateStart.Row = 0;
				while(templateStart.Row < Rows-1)
				{
					template = this.rectangularTemplate(templateStart, templateStart + templateWidth);
					template.uniform(0);
					Raster region = (Raster)copyRegion(template);
					twinIndex.Row = templateStart.Row / factor;
					
					double ratio = (double)region.countEqual(region.NullValue) / region.count();
					if(ratio >= nullThreshold)
					{
						twin[twinIndex] = twin.NullValue;
					}
					else
					{
						twin[twinIndex] = region.average();
					}
					
					templateStart.Row += factor;
				}
				templateStart.Column += factor;
			}
			return twin;
		}

		public void copyFrom(Raster other, bool ignoreNulls)
		{
			if(other == null)
				return;

            bool oldSilence = this.silence;
			this.silence = true;
			NullValue = other.NullValue;

			if(this.IsCompatibleWith(other))
			{
				for(int c = 0; c < other.count(); ++c)
				{
					this[c] = other[c];

					other.copyPeripheralDataTo(this); // catches cases where categories are different.
				}
			}
			else
			{
				RasterCell scanWhat = new RasterCell(0,0);
				Coordinate scanCoord = new Coordinate(0,0);
				Coordinate halfCell = new Coordinate(cellWidth/2, cellHeight/2);
				RasterCell sampleQueryAt = new RasterCell(0,0);
				for(scanWhat.Row = 0; scanWhat.Row < Rows; ++scanWhat.Row)
				{
					scanCoord.N = yForRow(scanWhat.Row) + halfCell.N;	
					sampleQueryAt.Row = other.rowForY(scanCoord.N);
					if((sampleQueryAt.Row < 0) || (sampleQueryAt.Row > other.Rows))
						continue;

					for(scanWhat.Column = 0; scanWhat.Column < Columns; ++scanWhat.Column)
					{
						scanCoord.E = xForColumn(scanWhat.Column) + halfCell.E;
						sampleQueryAt.Column = other.columnForX(scanCoord.E);
						if((sampleQueryAt.Column < 0) || (sampleQueryAt.Column > other.Columns))
							continue;

						if(other.inside(sampleQueryAt))
						{
							double value = other[sampleQueryAt];

							if(ignoreNulls)
							{
								if(value != other.NullValue)
									this[scanWhat] = value;
							}
							else
							{
								if(value == other.NullValue)
									this[scanWhat] = this.NullValue;
								else
									this[scanWhat] = value;
							}
							if (this[scanWhat] != this.NullValue)
							{
								if (other.classified)
									this.Categories[other[sampleQueryAt]] = other.Categories[other[sampleQueryAt]];
							}
						}
						else if(!ignoreNulls)
							this[scanWhat] = NullValue;
					}
				}
			}
			silence = oldSilence;
		}

		public void copyFrom(Raster other)
		{
            copyFrom(other, false);
		}

		protected virtual void init(int initialRows, int initialColumns, Core.Precision precision )
		{
			resize(initialRows, initialColumns, true, precision);
		}

		protected virtual void init(int initialRows, int initialColumns)
		{
			resize(initialRows, initialColumns);
		}

		public virtual void resize(int rows, int columns)
		{
            resize(rows, columns, true);
		}
		
		internal void resize(int rows, int columns, bool initialiseValues)
		{
            Core.Precision p = (state == null) ? Core.Data.DefaultPrecision : state.Precision;
            resize(rows, columns, initialiseValues, p);
            contentDirty = true;
		}

        internal void resize(int rows, int columns, bool initialiseValues, Core.Precision precision)
		{
            this.rows = rows;
            this.columns = columns;

            if (state == null || state.Precision != precision)
                state = (precision == Core.Precision.DOUBLE) ? (RasterState)new MemoryRasterState() : new SinglePrecisionRasterState();
            state = getState(state, Rows * Columns >= RASTER_THRESHOLD);
            state.resize(Rows, Columns);

			if (initialiseValues)
            {
                if (state is KacherRasterState)
                {
                    KacherRasterState krs = ((KacherRasterState)state);
                    krs.fastUniform(NullValue);
                }
                else
                {
				    uniform(NullValue);
                }
            }
		}

        public static RasterState getState(RasterState state, bool rowsColumnsGreaterOrEqualThreshold)
        {
            Core.Precision p = (state == null) ? Core.Data.DefaultPrecision : state.Precision;
			if (rowsColumnsGreaterOrEqualThreshold)
			{
				switch (LARGE_RASTER_SUPPORT_TYPE)
				{
					case largeRasterSupportType.CompressedMemory:
						if (p == Core.Precision.DOUBLE)
						{
							state = new CompressedRasterState();
						}
						else
						{
							state = new SingleCompressedRasterState();
						}
						return state;
					case largeRasterSupportType.DiskTriLine:
                        state = new DiskTriLineRasterState(p);
						return state;
                    case largeRasterSupportType.MemoryBandDiskRasterState:
                        state = new MemoryBandDiskRasterState(p);
                        return state;
					case largeRasterSupportType.AmnesiaRaster:
						if (!(state is AmnesiaRasterState))
						{
							state = new AmnesiaRasterState();
						}
						return state;
					case largeRasterSupportType.GdalRaster:
						if (!(state is GdalRasterState))
						{
							state = new GdalRasterState();
						}
						return state;
                    case largeRasterSupportType.KacherRaster:
                        if (!(state is KacherRasterState))
                        {
                            state = new KacherRasterState();
                        }
                        return state;
					case largeRasterSupportType.HugeMemoryRaster:
						if(!(state is HugeRasterState))
						{
							state = new HugeRasterState();
						}
						return state;
					default:
						throw new System.ArgumentException("Not a recognised large Raster Support Type", LARGE_RASTER_SUPPORT_TYPE.ToString());
				}

			}
			else
			{
				if (p == Core.Precision.DOUBLE)
				{
					state = new MemoryRasterState();
					return state;
				}
				else
				{
					state = new SinglePrecisionRasterState();
					return state;
				}
			}
        }
		
		internal void SetRasterState(RasterState rasterState)
		{
			// Keep the old state if the row count and col count are the same.
			if (this.State.Rows != rasterState.Rows || this.State.Columns != rasterState.Columns)
			{	
				rasterState.resize(this.Rows, this.Columns);
				RasterCell v = new RasterCell();
				for (v.Column = 0; v.Column < this.Columns; v.Column++)
				{
					for (v.Row = 0; v.Row < this.Rows; v.Row++)
					{
						rasterState[v.Row, v.Column] = this.state[v.Row, v.Column];
					}
				}
			}
			this.state = rasterState;
		}
		public static Raster operator +(Raster lhs, Raster rhs)
		{
			return TIME.Core.Data.add(lhs, rhs) as Raster;
		}

		public static Raster operator -(Raster lhs, Raster rhs)
		{
			return TIME.Core.Data.subtract(lhs, rhs) as Raster;
		}

		public virtual void negate()
		{
			for(int r = 0; r < Rows; ++r)
			{
				for(int c = 0; c < Columns; ++c)
				{
					double val = this[r,c];
					this[r,c] = (val == NullValue) ? val : -(val);
				}
			}
		}

		public bool ValidCell(RasterCell v)
		{
			return v!=null && inside(v) && this[v] != NullValue;
		}

		public bool ValidCell(int row, int col)
		{
			return inside(row, col) && this[row, col] != NullValue;
		}

		/// <summary>
		/// Returns an list of cells representing non null neighbouring cells, wound clockwise
		/// </summary>
		public ArrayList neighbours(RasterCell v)
		{
			ArrayList n = new ArrayList(6);
			RasterCell [] twins = v.neighboursArray(Winding.Clockwise);
			foreach(RasterCell w in twins)
				if(ValidCell(w))
					n.Add(w);
			return n;
		}

		public ArrayList allNeighbours(RasterCell v){
			ArrayList n = new ArrayList(6);
			RasterCell [] twins = v.neighboursArray(Winding.Clockwise);
			foreach(RasterCell w in twins)
				if(inside(w))
					n.Add(w);
			return n;
		}
		
		public ArrayList adjacentNeighbours(RasterCell v)
		{
			ArrayList n = new ArrayList(4);
			ArrayList twins = neighbours(v);
			foreach(RasterCell w in twins)
				if(RasterCell.adjacentDirection((int)(w-v).direction()))
					n.Add(w);
			return n;
		}
		
		public ArrayList diagonalNeighbours(RasterCell v)
		{
			ArrayList n = new ArrayList(4);
			ArrayList twins = neighbours(v);
			foreach(RasterCell w in twins)
				if(RasterCell.diagonalDirection((int)(w-v).direction()))
					n.Add(w);
			return n;
		}
		
		public RasterCell highest(ArrayList vectors)
		{
			double max = double.MinValue;
			RasterCell maxVector = null;
			double test;
			
			foreach(RasterCell v in vectors)
			{
				test = getCell(v);
				if(test > max)
				{
					max = test;
					maxVector = v;
				}
			}
			return maxVector;
		}
		
		public RasterCell lowest(ArrayList vectors)
		{
			double min = double.MaxValue;
			RasterCell minVector = null;
			double test;
			
			foreach(RasterCell v in vectors)
			{
				test = getCell(v);
				if(test < min)
				{
					min = test;
					minVector = v;
				}
				
			}
			return minVector;
		}
		
		protected override void match(AbstractGrid other)
		{
			resize(other.Rows, other.Columns);
			xllCorner = other.west;
			yllCorner = other.south;
			
			_cellHeight = other.cellHeight;
			_cellWidth = other.cellWidth;
            notify();
		}
		
		public void insertRegion(Raster region)
		{
			RasterCell fromCell = new RasterCell(0, 0);

			for (fromCell.Column = 0; fromCell.Column < region.Columns; ++fromCell.Column)
			{
				for (fromCell.Row = 0; fromCell.Row < region.Rows; ++fromCell.Row)
				{
					double value = region.getCell(fromCell);

					if (value != region.NullValue)
					{
						RasterCell toCell = cellForCoordinate(region.cellCenter(fromCell));
						setCell(toCell, value);
#if DEBUG
						if (toCell == null)
							throw new Exception("Null!");
#endif
					}
				}
			}
		}

		public Coordinate getNearestCell(Coordinate selectedCoordinate, double targetValue)
		{
			RasterCell selectedCell = cellForCoordinate(selectedCoordinate);
			return this.getNearestCell(selectedCell, targetValue);
		}

        /// <summary>
        /// Sometimes you have to start from a source point
        /// that is outside the boundaries off the raster because the digitised boundary
        /// is rough. This method will return the cells that are too far left, right
        /// up or down and then resumes from the adjusted position to start looking 
        /// for the cells that contain the targetValues.
        /// </summary>
        public Coordinate getNearestCellUnbounded(Coordinate selectedCoordinate, double targetValue)
        {
            RasterCell selectedCell = cellForCoordinateUnbounded(selectedCoordinate);
            return this.getNearestCell(selectedCell, targetValue);
        }

		public Coordinate getNearestCell(RasterCell selectedCell, double targetValue)
		{
			Coordinate answer = null;
			double distance = double.MaxValue;
			for(int r = 0; r < Rows; r++)
			{
				for(int c = 0; c < Columns; c++)
				{
					if(this[r,c] == targetValue)
					{ 
						Coordinate center = cellCenterRowCol(r, c);
						Coordinate from = cellCenter(selectedCell);
						double dist = center.distanceTo(from);
						if(dist < distance)
						{
							distance = dist; 
							answer = center;
						}
					}
				}
			}
			return answer;
		}

		public Coordinate getNearestCellOnVector(RasterCell selectedCell, double targetValue, double angle)
		{
			Coordinate cellCentre = coordinatesForCell(selectedCell);
			Coordinate answer = coordinatesForCell(selectedCell);
			double cellDistance;
			if(cellWidth < cellHeight)
				cellDistance = cellWidth;
			else
				cellDistance = cellHeight;

			double distance = 0;
			while(inside(cellForCoordinate(answer)))
			{
				distance += cellDistance;
				answer = TrigFunctions.CoordinateForDistanceAndAngle(distance, angle, cellCentre);
				if(cellForCoordinate(answer) == null)
					return getNearestCellOnVectorBruteForce(selectedCell, targetValue, angle);

				if(this[cellForCoordinate(answer).Row, cellForCoordinate(answer).Column] == targetValue)
					return answer;
			}

			return null;
		}

		private Coordinate getNearestCellOnVectorBruteForce(RasterCell selectedCell, double targetValue, double angle)
		{
			Coordinate cellCentre = coordinatesForCell(selectedCell);
			Coordinate answer = coordinatesForCell(selectedCell);
			double cellDistance;
			Coordinate nearest = new Coordinate();
			double nearestDistance = double.MaxValue;
			if(cellWidth < cellHeight)
				cellDistance = cellWidth;
			else
				cellDistance = cellHeight;

			double distance = 0;
			while(this.inside(cellForCoordinate(answer)))
			{
				distance += cellDistance;
				answer = TrigFunctions.CoordinateForDistanceAndAngle(distance, angle, cellCentre);
				RasterCell tmp = cellForCoordinate(answer);
				if(tmp==null)
					return nearest;

				Coordinate closeBy = getNearestCell(answer, targetValue);
				if(closeBy == null)
					return null;
				double newDist = closeBy.distanceTo(cellCentre);
				if (newDist < nearestDistance )
				{
					nearest = closeBy;
					nearestDistance = newDist;
				}
			}

			// return the closest cell value that has not been nulled
			// if all the cells have been nulled then return 0,0 cell value.
			return nearest;
		}

		public Raster MajoritySmoothing(int threshold)
		{
			Raster classified = (Raster)geometry.blankData();

			RasterCell centreCell = new RasterCell();

			if (threshold < 2){
				threshold = 2;
			}

			if (threshold > 8)
			{
				threshold = 8;
			}

			for (centreCell.Row = 0; centreCell.Row < this.Rows; ++centreCell.Row)
			{
				for (centreCell.Column = 0; centreCell.Column < this.Columns; ++centreCell.Column)
				{
					if (this[centreCell.Row, centreCell.Column] != this.NullValue)
					{   double results = mostOccuring(neighbours(centreCell), threshold);
					if(results == NullValue)
						classified[centreCell.Row, centreCell.Column] = this[centreCell.Row, centreCell.Column];
					else
						classified[centreCell.Row, centreCell.Column] = results;
					}
					else
					{   
						classified[centreCell.Row, centreCell.Column] = this.NullValue;
					}
				}
			}
			return classified;
		}
		
		private double mostOccuring(ArrayList cells, int threshold)
		{
			int count = 0;
			double mostCommon = 0;
			int counted = 0;

			foreach(RasterCell cell in cells)
			{	
				double test = this[cell.Row, cell.Column];
				foreach(RasterCell next in cells)
				{
					double m = this[next.Row, next.Column];
					if(test == m)
						count++;
				}
				count--;
				if (count > counted)
				{
					mostCommon = test;
					counted = count;
				}
				count =0;
			}
			if(counted >= threshold)
				return mostCommon;
			else
				return NullValue;
		}
		
		public Raster getChanges(Raster orignal)
		{
			if(!IsCompatibleWith(orignal))
				return null;
			Raster r = (Raster)blankData();
			RasterCell v = new RasterCell();
			for (v.Row = 0; v.Row < Rows; v.Row++)
				for (v.Column = 0; v.Column < Columns; v.Column++)
				{
					if (this[v] == orignal[v])
					{
						r[v] = NullValue;
					}
					else if (this[v] != orignal[v])
					{
						r[v] = 1.0;
					}
				}
			return r;
		}
		
		public Raster rectangularTemplate(Coordinate pointA, Coordinate pointB)
		{
			RasterCell a = cellForCoordinate(pointA);
			RasterCell b = cellForCoordinate(pointB);
			if(a == null || b == null)
				return null;
			return rectangularTemplate(a,b);
		}
		

		public Raster rectangularTemplate(RasterCell a, RasterCell b)
		{
			int rows = Math.Abs(a.Row - b.Row) + 1;
			int columns = Math.Abs(a.Column - b.Column) + 1;
			RasterCell upLeft = new RasterCell(Math.Max(a.Row, b.Row), Math.Min(a.Column, b.Column));
			Coordinate upLeftCoord = coordinatesForCell(upLeft);
			Raster result = new Raster(rows, columns);
			result.xllCorner = upLeftCoord.E;
			result.yllCorner = upLeftCoord.N;
			result.cellWidth = cellWidth;
			result.cellHeight = cellHeight;
			result.NullValue = NullValue;
			result.uniform(0);
			return result;
		}
		
		/// <summary>
		/// Copies the values from 'this', and other-sundries from 'that'. everythng in 'this'
		/// is orphaned.
		/// </summary>
		public void copyEverythingFrom(Raster other)
		{
			this.copyPeripheralDataOnlyFrom(other);
			this.copyFrom(other);
		}
		
		/// <summary>
		/// Gives 'this' a new raster state of the precision of 'that' (a paused state is shared), and copies
		/// other-sundries from 'that'. everythng in 'this' will be lost.
		/// </summary>
		public void copyPeripheralDataOnlyFrom(Raster otherRaster){
			state = (otherRaster.state is PausedRasterState) ? otherRaster.state : getState(otherRaster.state, false);
			otherRaster.copyPeripheralDataTo(this);
            Columns = otherRaster.Columns;
            Rows = otherRaster.Rows;
		}
		
		public TIME.Core.Data copy(double val)
		{
			TIME.Core.Data copied = blankData();
			for(int count = 0; count < copied.itemCount(); count++)
			{
				
				if(this[count] == val)
					copied[count] = val;
				else
					copied[count] = copied.NullValue;
				
			}
			return copied;
		}
		
		public Raster extractRasterTemplate(double val)
		{
			return (Raster)copy(val);
		}
		
		
		public void extractFrom(RasterCell v, Raster result)
		{
			for(int r = 0; r < result.Rows; r++)
				for(int c = 0; c < result.Columns; c++)
				{
					RasterCell current = new RasterCell(v.Row + r, v.Column + c);
					if(ValidCell(current))
						result[r, c] = this[current];
					else
						result[r, c] = result.NullValue;
				}
		}
		
		public Raster extractFrom(RasterCell v, int rows, int columns)
		{
			Raster r = new Raster(rows, columns);
			extractFrom(v, r);
			return r;
		}
		
		
		public Raster extractSquareWindowAround(int row, int column, int windowradius)
		{
			int windowsize = (2*windowradius) + 1;
			Raster result = new Raster(windowsize, windowsize);
			result.NullValue = this.NullValue;

			for (int i = -windowradius; i <= windowradius; i++)
			{
				for (int j = -windowradius; j <= windowradius; j++)
				{
					if (this.Rows - 1 < row + i || row + i < 0 || this.Columns - 1 < column + j || column + j < 0)
						result[i + windowradius, j + windowradius] = this.NullValue;
					else
						result[i + windowradius, j + windowradius] = this[row + i, column + j];
					}
				}
			
			return result;

		}
		
		
		public Raster copyWhereOtherRasterNotNoData(Raster raster)
		{
			Raster clip = (Raster)blankData();
			RasterCell v = new RasterCell(0, 0);
			for (v.Row = 0; v.Row < this.Rows; v.Row++)
			{
				for (v.Column = 0; v.Column < this.Columns; v.Column++)
					{
						Coordinate coord = new Coordinate(xForColumn(v.Column),yForRow(v.Row));
						RasterCell cell = raster.cellForCoordinate(coord);
						
						if(raster.ValidCell(cell))
						{
							double val = raster[cell];
							if (val != raster.NullValue)
							{
								clip[v] = this[v];
							}
							else
							{
								clip[v] = clip.NullValue;
							}
						}
					}
				}
			return clip;

		}
		
		
		public Raster copyWhereBetween(Raster raster, double valLow, double valHigh)
		{
			
			Raster clip = (Raster)blankData();
			RasterCell v = new RasterCell(0, 0);
			for (v.Row = 0; v.Row < this.Rows; v.Row++)
			{
				for (v.Column = 0; v.Column < this.Columns; v.Column++)
				{
					if (raster[v] > valLow && raster[v] < valHigh)
					{
						clip[v] = this[v];
					}
					else
					{
						clip[v] = clip.NullValue;
					}
				}
			}
			return clip;

		}
		
		
		public Raster makeAllOneValue(Raster raster, double newVal)
		{
			Raster clip = (Raster)blankData();
			RasterCell v = new RasterCell(0, 0);
			for (v.Row = 0; v.Row < this.Rows; v.Row++)
			{
				for (v.Column = 0; v.Column < this.Columns; v.Column++)
					if (raster[v] != raster.NullValue)
					{
						clip[v] = newVal;
					}
					else
					{
						clip[v] = clip.NullValue;
					}
				}
			return clip;

		}
		
		
		public Raster noDataToOneValue(Raster raster, double newVal)
		{
			Raster clip = (Raster)blankData();
			RasterCell v = new RasterCell(0, 0);
			for (v.Row = 0; v.Row < this.Rows; v.Row++)
			{
				for (v.Column = 0; v.Column < this.Columns; v.Column++)
					if (raster[v] == raster.NullValue)
					{
						clip[v] = newVal;
					}
					else
					{
						clip[v] = this[v];
					}
				}
			return clip;

		}
		
		
		
		public int occurrences(double val)
		{
			return this.countEqual(val);
		}
		
		public double areaEqual(double val)
		{
			return (this.countEqual(val)) * this.cellArea();
		}
		
		
		public void trim()
		{
			int lowBoundariesX = Columns;
			int highBoundariesX = 0;
			int lowBoundariesY = Rows;
			int highBoundariesY = 0;
			RasterCell v = new RasterCell(0,0);
			double val;
			for (v.Row = 0; v.Row < Rows; v.Row++)
			{
				for (v.Column = 0; v.Column < Columns; v.Column++)
				{
					val = this.getCell(v);
					
					if(val != NullValue)
					{
						lowBoundariesX = Math.Min(v.Column, lowBoundariesX);
						highBoundariesX = Math.Max(v.Column, highBoundariesX);
						lowBoundariesY = Math.Min(v.Row, lowBoundariesY);
						highBoundariesY = Math.Max(v.Row, highBoundariesY);
					}
				}
			}

			Coordinate upLeft = coordinatesForCell(new RasterCell(highBoundariesY, lowBoundariesX));
			
			xllCorner = upLeft.E;
			yllCorner = upLeft.N;

			RasterState oldState = state;
			state = new MemoryRasterState();
			int newRows = Math.Max((highBoundariesY-lowBoundariesY)+1 , 0);
			int newColumns = Math.Max((highBoundariesX-lowBoundariesX)+1 , 0);
			resize(newRows, newColumns);
			for (v.Row = 0; v.Row < Rows; v.Row++)
			{
				for (v.Column = 0; v.Column < Columns; v.Column++)
				{
					setCell(v, oldState[v.Row+lowBoundariesY ,v.Column+ lowBoundariesX]);
				}
			}
		}

        public string ToString(int numDecimal)
        {
            // Handle negative
            numDecimal = Math.Max(0, numDecimal);

            StringBuilder sb = new StringBuilder();
            string formatStr = "N" + numDecimal;
            const string sep = "\t";

            sb.Append(Environment.NewLine);
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Columns; c++)
                {
                    double val = this[r, c];

                    if (val == this.NullValue)
                        sb.Append("<nodata>");
                    else
                        sb.Append(val.ToString(formatStr));
                    sb.Append(sep);
                }
                sb.Append(Environment.NewLine);
            }
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

		/** Make  a resampled version of the raster at a new cell size equal to the 'newCellSize' passed.
		 * Uses nearest neighbour sampling. This works slowly atm - has to visit every cell in the upper resolution
		 * raster to sample it's median.
		 * */
		public Raster resample(double newCellSize)
		{
			//calculate number of rows to give the new raster:
			int newRows = (int)((Rows * cellHeight) / newCellSize);
			//calculate number of columns to give the new raster:
			int newColumns = (int)((Columns * cellWidth) / newCellSize);

			Raster r = new Raster(newRows, newColumns);
			r.cellSize = newCellSize;
			r.xllCorner = xllCorner;
			r.yllCorner = yllCorner;
			r.NullValue = NullValue;

			RasterCell i = new RasterCell();
			for(i.Row = 0; i.Row < r.Rows; i.Row++)
			{
				for(i.Column = 0; i.Column < r.Columns; i.Column++)
				{
					r[i] = this[r.cellCenter(i)];
				}
			}
			return r;
		}
        /** Make  a resampled version of the raster at a new cell Width and a height
* Uses bilinear interpolation. This works slowly atm - has to visit every cell in the
* new raster to interpolate it.
* */
        public Raster resampleBiLinear(double newCellWidth, double newCellHeight)
        {
            //calculate number of rows to give the new raster:
            int newRows = (int)((Rows * cellHeight) / newCellHeight);
            //calculate number of columns to give the new raster:
            int newColumns = (int)((Columns * cellWidth) / newCellWidth);

            Raster r = new Raster(newRows, newColumns);
            r.cellWidth = newCellWidth;
            r.cellHeight = newCellHeight;
            r.xllCorner = xllCorner;
            r.yllCorner = yllCorner;
            r.NullValue = NullValue;

            RasterCell i = new RasterCell();
            for (i.Row = 0; i.Row < r.Rows; i.Row++)
            {
                for (i.Column = 0; i.Column < r.Columns; i.Column++)
                {
                    Coordinate cellCenter = new Coordinate(r.coordinatesForCell(i).E, r.coordinatesForCell(i).N);
                    r[i] = interpolate(cellCenter);
                }
            }
            return r;
        }
        public double interpolate(Coordinate cellCenter)
        // takes coordinates as parameter and calculates bilinearly interpolated value of the raster-cell containing the coordinates
        {
            //Wikipedia: en.wikipedia.org/wiki/Bilinear_interpolation
            Coordinate cellPoint1, cellPoint3, cellPoint2, cellPoint4;
            RasterCell point1, point2, point3, point4;
            double fraq_upperRow, fraq_rightCol;


            RasterCell cellOf_cellCenter = cellForCoordinate(cellCenter);
            if (cellOf_cellCenter == null) return NullValue;
            Coordinate cellCoord = coordinatesForCell(cellOf_cellCenter);

            if (cellCenter.E >= cellCoord.E + cellWidth / 2.0 && cellCenter.N >= cellCoord.N + cellHeight / 2.0)//1.quadrant
            { cellPoint1 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(-1, 1)));
            cellPoint3 = new Coordinate(cellCoord.E, cellCoord.N);
            cellPoint2 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(0, 1)));
            cellPoint4 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(-1, 0))); 
            }

            else if (cellCenter.E >= cellCoord.E + cellWidth / 2.0 && cellCenter.N < cellCoord.N + cellHeight / 2.0)//4.quadrant
            { cellPoint1 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(0, 1)));
            cellPoint3 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(1, 0)));
            cellPoint2 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(1, 1)));
            cellPoint4 = new Coordinate(cellCoord.E, cellCoord.N);
            }

            else if (cellCenter.E < cellCoord.E + cellWidth / 2.0 && cellCenter.N >= cellCoord.N + cellHeight / 2.0)//2.quadrant
            { cellPoint1 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(-1, 0)));
            cellPoint3 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(0, -1)));
            cellPoint2 = new Coordinate(cellCoord.E, cellCoord.N);
            cellPoint4 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(-1, -1)));
            }

            else //3.quadrant
            { cellPoint1 = new Coordinate(cellCoord.E, cellCoord.N);
            cellPoint3 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(1, -1)));
            cellPoint2 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(1, 0)));
            cellPoint4 = coordinatesForCell(cellOf_cellCenter.add(new RasterCell(0, -1)));
            }


            point1 = cellForCoordinateUnbounded(cellPoint1);
            point2 = cellForCoordinateUnbounded(cellPoint2);
            point3 = cellForCoordinateUnbounded(cellPoint3);
            point4 = cellForCoordinateUnbounded(cellPoint4);

            cellPoint1.E = cellPoint1.E + cellWidth / 2.0; cellPoint2.E = cellPoint2.E + cellWidth / 2.0; cellPoint3.E = cellPoint3.E + cellWidth / 2.0; cellPoint4.E = cellPoint4.E + cellWidth / 2.0;
            cellPoint1.N = cellPoint1.N + cellHeight / 2.0; cellPoint2.N = cellPoint2.N + cellHeight / 2.0; cellPoint3.N = cellPoint3.N + cellHeight / 2.0; cellPoint4.N = cellPoint4.N + cellHeight / 2.0;

            fraq_rightCol = (cellCenter.E - cellPoint3.E) / (cellPoint2.E - cellPoint3.E); fraq_upperRow = (cellCenter.N - cellPoint3.N) / (cellPoint4.N - cellPoint3.N);


            if (ValidCell(cellOf_cellCenter))
            {
                double value1, value2, value3, value4;

                if (!ValidCell(point2)) value1 = extrapolate(point2);
                else value1 = getCell(point2);

                if (!ValidCell(point1)) value4 = extrapolate(point1);
                else value4 = getCell(point1);

                if (!ValidCell(point3)) value2 = extrapolate(point3);
                else value2 = getCell(point3);

                if (!ValidCell(point4)) value3 = extrapolate(point4);
                else value3 = getCell(point4);

                return ((1.0 - fraq_rightCol) * (1.0 - fraq_upperRow)) * value2 + (fraq_rightCol * fraq_upperRow) * value4 //x and y are replacable
                    + (fraq_rightCol * (1.0 - fraq_upperRow)) * value1 + ((1.0 - fraq_rightCol) * fraq_upperRow) * value3;
            }
            return NullValue;


        }

        /// <summary>
        /// Extrapolates a value for a specified cell from its valid neighbours and their reflections.
        /// </summary>
        /// <param name="aCell">Specified cell for calculation</param>
        /// <returns>Value of a cell that is extrapolated from its neighbour cells</returns>
        public double extrapolate(RasterCell aCell)
        {
         int n = 0;
            double meanValue = 0;
            RasterCell vectorDifference;
            RasterCell reflection;
            ArrayList neighboursOfCell = this.neighbours(aCell);
            foreach (RasterCell neighbourCell in neighboursOfCell)
            {
                vectorDifference = neighbourCell.subtract(aCell);
                reflection = neighbourCell.add(vectorDifference);
                if (ValidCell(reflection))
                {  meanValue = meanValue + ((getCell(neighbourCell)) + (getCell(neighbourCell) - (getCell(reflection))));
                }
                else
                {  meanValue = meanValue + getCell(neighbourCell); }
                n++; 
            }

            if (n <= 0)
                return NullValue;
            else
                return meanValue / n;
     }

		/// <summary>
		/// Returns value associated with a cell if it has a legal category otherwise a blank.
		/// </summary>
		/// <param name="cell">RasterCell reference</param>
		public object objectForCell(RasterCell cell)
		{
			return this.cellObject(this[cell]);
		}

		public void floodFill(int row, int column, bool lookAtDiagonalNeighbours, double newValue)
		{
			RasterCell[] area = identifyArea(row, column, lookAtDiagonalNeighbours);
			setCells(area, newValue);
		}
		
		public void setCells(RasterCell[] cells, double val)
		{
			foreach(RasterCell cell in cells)
			{
				this[cell.Row, cell.Column] = val;
			}
		}


        //brute forcer's edge-finder
		public RasterCell [] identifyArea(int row, int column, bool lookAtDiagonalNeighbours)
		{
			List<RasterCell> finalCells = new List<RasterCell>(); // we keep this.
			Raster markedCells;
			Queue explore = new Queue(500);
			
			markedCells= (Raster)blankData();
			markedCells.uniform(markedCells.NullValue);
			
			RasterCell explored = new RasterCell(row,column);
			double val = this[explored];
			explore.Enqueue(explored);
			markedCells[explored] = 1;
			while(explore.Count > 0)
			{
				RasterCell current = (RasterCell)explore.Dequeue();
				finalCells.Add(current);
				ArrayList test;
				if(lookAtDiagonalNeighbours)
					test = this.neighbours(current);
				else
					test = this.adjacentNeighbours(current);
                for (int i = 0; i<test.Count; i++)
                {
                    RasterCell twin = (RasterCell)test[i];
                    
					if(markedCells[twin] == markedCells.NullValue && this[twin] == val)
					{ 
						markedCells[twin] = 1;
						explore.Enqueue(twin);
					}
				}
			}
			GC.Collect();
			GC.WaitForPendingFinalizers();

			return finalCells.ToArray();
		}
		
		/// <summary>
		/// Replaces value 'from' with 'to' in a rectangular selection bounded by 'lowerLeft' & 'upperRight'.
		/// </summary>
		public void replace(int from, int to, RasterCell lowerLeft, RasterCell upperRight)
		{
			for(int outer = lowerLeft.Row; outer <= upperRight.Row; outer++)
			{
				for(int inner = lowerLeft.Column; inner <= upperRight.Column; inner++)
				{
					if(this[outer, inner] == from)
					{
						this[outer, inner] = to;
					}
				}
			}
		}

		/// <summary>
		/// Only used by the pausing functions.
		/// </summary>
		public SpatialDescription getExtent()
		{
            return new SpatialDescription{
				cellHeight = this.cellHeight,
                cellWidth = this.cellWidth,
                columns = this.Columns,
                rows = this.Rows,
                south = this.yllCorner,
                west = this.xllCorner};
		}

		/// <summary>
		/// Only used by the pausing functions.
		/// </summary>
        public void SetExtent(SpatialDescription extent)
		{
			if(extent.rows != Rows || extent.columns != Columns)
				resize(extent.rows, extent.columns);
			cellHeight = extent.cellHeight;
			cellWidth = extent.cellWidth;
			yllCorner = extent.south;
			xllCorner = extent.west;
		}

		public Raster intersect(Raster other)
		{
			SpatialDescription sum = getExtent() + other.getExtent();
			Raster answer = new Raster(sum);
		
	
			// How many zeros do we need to represent all values in 'other'?
			int digits = (int)Math.Floor(Math.Log10(other.Max))+1;
			
			// We can use this to construct a composite value representing the intersect of both
			// input rasters.
			int width = (int)Math.Pow(10, digits);
			
			for(int r = 0; r < answer.Rows;++r)
			{
				for(int c = 0; c < answer.Columns;++c)
				{
					Coordinate coord = answer.cellCenterRowCol(r, c);
					RasterCell current = cellForCoordinate(coord);
					RasterCell currentOther = other.cellForCoordinate(coord);

					if(!this.ValidCell(current) || !other.ValidCell(currentOther))
					{
						answer[r,c] = answer.NullValue;
						continue;
					}
					
					double valCurrent = this[current];
					double valOther = other[currentOther];
					answer[r, c] = (valCurrent * width) + valOther;
				}
			}
			answer.trim(); 
			return answer;
		}
        public bool firstGlanceIsContinuous()
        {
            //Examine there first 100 cells
            int count = 0;
            ArrayList values = new ArrayList();
            for (int i = 0; i < this.count(); i++)
            {
                //First exclude NoData cells
                if (this[i] != this.NullValue)
                {
                    count++;
                    //Then look for new values
                    if (!values.Contains(this[i]))
                        values.Add(this[i]);
                    if (count >= 100)
                        break;
                }
            }
            //if there are over 50 different categories then it is continuous
            //else it is a classified data set
            if (values.Count >= 50)
                return true;
            else
                return false;
        }

        public bool firstGlanceIsClassified()
        {
            //is it not continuous
            return (!firstGlanceIsContinuous());
        }

        [Obsolete("'isBlank' is not appropiate for 'NotNullCount == 0' Please just use \"NotNullCount == 0\"", true)]
        public bool isBlank()
        {
            return NotNullCount > 0;
        }

		/// <summary>
		/// Create a raster template (raster) and return the result obtained by performing an operation (o)
		/// on the values in the orginal raster (this) with the template raster centred on the target cell 
		/// with row and column numbers ((rows - 1)/2, (columns - 1)/2).
		/// </summary>
		/// <param name="o">e.g. delegate Operation Sum' see class Core.Common</param>
		/// <returns>The result raster.</returns>
		public Raster uniformTemplateOperation(int rows, int columns, Operation o){

			if(columns < 1){
				throw new System.OverflowException();
			}
			if(rows < 1){
				throw new System.OverflowException();
			}
			Raster template =  new TIME.DataTypes.Raster(rows, columns);
			template.uniform(1); //fill with 1's
			RasterCell middleOfTemplate = new RasterCell((rows-1)/2, (columns-1)/2);
			return templateOperation(template, middleOfTemplate, o);
		}

		public Raster templateOperation(Raster t, RasterCell centre, Operation o){
			Raster result = (Raster)blankData();
			Raster tempWorkingArea = new Raster(t.Rows, t.Columns);
			foreach(RasterCell rc in Enumerate(GridEnumerator.byColumnAndRow)){
				if(this[rc] == NullValue){
					result[rc] = result.NullValue;
				}else{
					extractFrom(rc - centre, tempWorkingArea);
					tempWorkingArea.multiplyBy(t);
					result[rc] = o(tempWorkingArea);
				}
			}
            return result;
		}

		public override double this[int i]
		{
			get
			{
				return this[i/Columns, i%Columns];
			}
			set
			{
				this[i/Columns, i%Columns] = value;
			}
		}
        
        public override double this[int row, int column]
        {
            get
            {
                return state[row, column];
            }

            set
            {
                state[row, column] = value;
                this.minCacheValid = false;
                this.maxCacheValid = false;
                contentDirty = true;
            }
        }

		public override double west
		{
			get
			{
				return xllCorner;
			}
		}

		public override double east
		{
			get
			{
				return xllCorner + (cellWidth * Columns);
			}
		}
		
		public override double south
		{
			get
			{
				return yllCorner;
			}
		}

		public override double north
		{
			get
			{
				return yllCorner + (cellHeight * Rows);
			}
		}
		
		public Raster byScalar(double scalar)
		{
			return (Raster)((TIME.Core.Data)this * scalar);
		}

        public virtual void multiply(double m)
        {
            for (int r = 0; r < Rows; ++r)
            {
                for (int c = 0; c < Columns; ++c)
                {
                    double val = this[r, c];
                    if (val != NullValue)
                        this[r,c] = m*val;

                }
            }
        }

        public virtual void add(Raster r)
        {
            if (r == null) return;
            double rNullValue = (r.Precision == Core.Precision.DOUBLE) ? r.NullValue : (float)r.NullValue;
            double nullValue = (Precision == Core.Precision.DOUBLE) ? NullValue : (float)NullValue;
            for (int row = 0; row < Rows; row++)
            {
                for (int col = 0; col < Columns; col++)
                {
                    this[row, col] = (this[row, col] == nullValue || r[row, col] == rNullValue) ? NullValue : this[row, col] + r[row, col];
                }
            }

        }

		public virtual void add(double p)
		{
			for(int r = 0; r < Rows; ++r)
			{
				for(int c = 0; c < Columns; ++c)
				{
					double val = this[r,c];
					if(val != NullValue)
						this[r,c] = val + p;
				}
			}
		}

        #region Gdal Function for Raster
        public Dataset GdalDataSet
        {
            get;
            set;
        }
        public string GdalFileName
        {
            get;
            set;
        }

        public Raster(string inPathName, bool isReadOnly, int cols, int rows)
        {
            System.Threading.Interlocked.Increment(ref rastersInMemory);
            GdalInterface.Register();
            NullValue = Core.Data.DEFAULT_NULL_VALUE;
            if (isReadOnly || System.IO.Directory.Exists(inPathName))
                GdalDataSet = Gdal.Open(inPathName, Access.GA_ReadOnly);
            else
                GdalDataSet = Gdal.Open(inPathName, Access.GA_Update);

            GdalFileName = inPathName;

            resize(rows, cols, GdalDataSet, isReadOnly);
        }
        internal void resize(int rows, int columns, Dataset ds, bool isReadOnly)
        {
            this.rows = rows;
            this.columns = columns;

            GdalDataSet = ds;            
            state = getState(state, rows, columns, ds, false);
        }
        public static RasterState getState(RasterState state, int rows, int columns, Dataset inDS, bool isReadOnly)
        {
            Core.Precision p = (state == null) ? Core.Data.DefaultPrecision : state.Precision;
            if (rows * columns >= RASTER_THRESHOLD)
            {
                switch (LARGE_RASTER_SUPPORT_TYPE)
                {
                    case largeRasterSupportType.CompressedMemory:
                        if (p == Core.Precision.DOUBLE)
                        {
                            state = new CompressedRasterState();
                        }
                        else
                        {
                            state = new SingleCompressedRasterState();
                        }
                        return state;
                    case largeRasterSupportType.DiskTriLine:
                        state = new DiskTriLineRasterState(p);
                        return state;
                    case largeRasterSupportType.MemoryBandDiskRasterState:
                        state = new MemoryBandDiskRasterState(p);
                        return state;

                    case largeRasterSupportType.GdalRaster:
                        state = new GdalRasterState(p, inDS);
                        return state;
                    case largeRasterSupportType.AmnesiaRaster:
                        if (!(state is AmnesiaRasterState))
                        {
                            state = new AmnesiaRasterState();
                        }
                        state.resize(rows, columns, p);
                        return state;
                    case largeRasterSupportType.KacherRaster:
                        if (!(state is KacherRasterState))
                        {
                            state = new KacherRasterState();
                        }
                        state.resize(rows, columns, p);
                        return state;
                    case largeRasterSupportType.HugeMemoryRaster:
                        if (!(state is HugeRasterState))
                        {
                            state = new HugeRasterState();
                        }
                        state.resize(rows, columns, p);
                        return state;
                    default:
                        throw new System.ArgumentException("Not a recognised large Raster Support Type", LARGE_RASTER_SUPPORT_TYPE.ToString());
                }

            }
            else
            {
                if (p == Core.Precision.DOUBLE)
                {
                    state = new MemoryRasterState();
                    state.resize(rows, columns);
                    return state;
                }
                else
                {
                    state = new SinglePrecisionRasterState();
                    state.resize(rows, columns);
                    return state;
                }



            }
        }
        #endregion
    }
}
