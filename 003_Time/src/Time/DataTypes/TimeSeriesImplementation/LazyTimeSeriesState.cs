/*
 * Keeps a time series' values in a binary file and holds only a window of them in memory, sized as
 * a percentage of the record count. Each constructor points the state at a file and the byte
 * offset of its first value, sets the date range and then sizes the window. Reads and writes
 * through item and setItem load the window that covers the requested index on demand. Before a
 * different window is read, a window holding edits is written back at its old offset. Dispose and
 * the finalizer delete the file.
 */
using System;
using System.IO;
using TIME.Core;
using TIME.DataTypes.IO;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    public class LazyTimeSeriesState : StandardTimeSeriesState
    {
        /// <summary>
        /// Attaches to a file that already exists; startDataIndex is the byte offset at which the
        /// first value begins, and precision is the type the values are stored as.
        /// </summary>
        public LazyTimeSeriesState(String existingFileName, TimeStep timeStep,
           System.DateTime startDate, System.DateTime endDate, long startDataIndex, Precision precision = Precision.DOUBLE)
            : base(timeStep)
        {
            _fileName = existingFileName;
            _startDataIndex = startDataIndex;
            _precision = precision;
            _isDirty = false;
            _end = endDate;
            _start = startDate;
            // The window is sized from count, which is derived from start and end, so both dates
            // must be assigned before this call.
            calcOptWinSize();
        }

        /// <summary>
        /// This constructor is used when the file does not exist, so we need to
        /// create it.
        /// </summary>
        /// <param name="newFileName"></param>
        /// <param name="timeStep"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="missingData"></param>
        /// <param name="name"></param>
        /// <param name="units"></param>
        public LazyTimeSeriesState(String newFileName, TimeStep timeStep,
           System.DateTime startDate, System.DateTime endDate, 
           double missingData, String name, Unit units)
            : base(timeStep)
        {
            // Writes a fresh series spanning the dates to the new file, so a data block exists on
            // disk before any window is read from it.
            TimeSeries ts = new TimeSeries(startDate, endDate, timeStep);
            ts.NullValue = missingData;
            ts.name = name;
            ts.units = units;
            BinaryTimeSeriesIO serialised = new BinaryTimeSeriesIO();
            serialised.timeSeries = ts;
            
            serialised.save(newFileName);

            _fileName = newFileName;
            // The serialiser reports where its header ends, and that offset becomes the base for
            // every later seek.
            _startDataIndex = serialised.StartDataIndex;
            _isDirty = false;
            _end = endDate;
            _start = startDate;
            calcOptWinSize();
        }


        public LazyTimeSeriesState(System.DateTime startDate, TimeStep timeStep, int recordCount)
            : base(timeStep)
        {
            BinaryTimeSeriesIO serialised = new BinaryTimeSeriesIO();
            // The shadow file gets a unique path from the serialiser, and its name without the
            // extension becomes the series name.
            string filePath = serialised.getUniqueShadowFilePath();
            string name = System.IO.Path.GetFileNameWithoutExtension(filePath);
            TimeSeries ts = new TimeSeries(new StandardTimeSeriesState(timeStep));
            ts.init(startDate, timeStep, recordCount); //Init does NOT handle infinite length time series                       
            ts.NullValue = Data.DEFAULT_NULL_VALUE;
            ts.name = name;
            ts.End = timeStep.add(startDate, recordCount);
            
            serialised.timeSeries = ts;
            serialised.save(filePath);

            _fileName = filePath;
            _startDataIndex = serialised.StartDataIndex;
            _isDirty = false;
            _start = startDate;
            // The in-memory end is the time of the last record, recordCount-1 steps after the
            // start.
            _end = timeStep.add(startDate, recordCount-1);
            calcOptWinSize();
        }

        private void calcOptWinSize()
        {
            // A first index of -1 marks that no window is loaded yet, so the first access always
            // reads from the file.
            _firstWindowIndex = -1;
            // For example, 1000 records at 10 percent give a window of 100 values; 5 records give
            // 0.5, truncated to 0 and then raised to the minimum of 1.
            _windowSize = Math.Max(1, (int)(count * (WS_DATA_PERCENTAGE/ONE_HUNDRED)));
            values = new double[_windowSize];
            //since.net  takes care of buffer - file stream sync use buffer as large
            // as the readahead (desired number of values on read ahead).
            FS_BUFFER_SIZE = _windowSize;
        }

        private const double ONE_HUNDRED = 100.0;
        /// <summary>
        /// This percentage is read only when the window is sized during construction; a later
        /// change has no effect on the current window.
        /// </summary>
        public double WS_DATA_PERCENTAGE = 10.0;
        private int FS_BUFFER_SIZE;
        private FileStream fs;
        private BinaryReader br;
        private BinaryWriter bw;
        private String _fileName;
        private long _startDataIndex;
        private Precision _precision = Precision.DOUBLE;
        private int _firstWindowIndex;
        private int _windowSize;
        private bool _isDirty;

        // Bytes per stored value: 4 for INT and SINGLE, 8 for DOUBLE.
        private int valueSize
        {
            get { return _precision == Precision.INT || _precision == Precision.SINGLE ? sizeof(Int32) : sizeof(Double); }
        }
        
        public override double item(int i)
        {
            if (!isWithinWindow(i))
            {
                getValuesFromFile(i);
            }
           // The base state indexes into values, which holds only the window, so the absolute
           // index is shifted to a window position first.
           return base.item(convertToWindowIndex(i));
        }
        public override void setItem(int i, double v)
        {
            if (!isWithinWindow(i))
            {
                getValuesFromFile(i);
            }
            System.Diagnostics.Debug.Assert(isWithinWindow(i));
            base.setItem(convertToWindowIndex(i), v);
            // The edit lives only in the window until another window is loaded, which writes it
            // back to the file.
            _isDirty = true;
        }

        public override int count
        {
            get
            {
                return numSteps(start,end);
            }
        }

        private bool isWithinWindow(int index)
        {
            // The sentinel -1 means nothing is loaded, so every index falls outside the window.
            if(_firstWindowIndex == -1)
            {
                return false;
            }
            else
            {
                return index >= _firstWindowIndex
                    && index < (_firstWindowIndex + _windowSize);
            }
        }
        private bool isWithinData(int index)
        {
            return index >= 0 && index < (count);
        }

        private void getValuesFromFile(int index)
        {
            if (isWithinData(index))
            {
                try
                {
                    // The stream is opened anew for every window change, with no sharing, and
                    // closed in the finally block, so the file is not held open between accesses.
                    fs = new FileStream(_fileName, FileMode.Open, FileAccess.ReadWrite, 
                                        FileShare.None, FS_BUFFER_SIZE,
                                        FileOptions.SequentialScan);

                    if (_isDirty)
                    {
                        // The pending edits must be saved before _firstWindowIndex moves.
                        // Otherwise the old values would be written at the new window's offset.
                        saveValuesToFile();
                    }

                    br = new BinaryReader(fs);
               
                    //figure out the window boundaries, as we read from the file
                    if (index + _windowSize > count)
                    {
                        // The window is pulled back so it ends at the last record. With count 1000
                        // and window 100, index 950 gives a first index of 900, covering 900 to
                        // 999.
                        _firstWindowIndex = count - _windowSize;
                    }
                    else
                    {
                        _firstWindowIndex = index;
                    }

                    // Each value is a double of 8 bytes (an INT or SINGLE of 4), so window start
                    // 900 of doubles seeks to _startDataIndex + 7200.
                    fs.Seek(_startDataIndex + (_firstWindowIndex * valueSize), 
                            SeekOrigin.Begin); 
            
                    try
                    {
                        for (int i = 0; i < _windowSize; i++)
                        {
                            switch (_precision)
                            {
                                case Precision.INT: values[i] = br.ReadInt32(); break;
                                case Precision.SINGLE: values[i] = br.ReadSingle(); break;
                                default: values[i] = br.ReadDouble(); break;
                            }
                        }
                    }
                    //should never happen now...just in case
                    catch (EndOfStreamException)
                    {
                    }
                    _isDirty = false; //not dirty, since we just read from file
                }
                finally
                {
                    if (fs != null)
                {
                        fs.Close();
                    }
                }
            }
            else
            {
                // An index outside the data loads nothing and leaves the current window and its
                // dirty edits untouched.
                throw new System.IndexOutOfRangeException();
            }
        }

        private void saveValuesToFile()
        {
            try
            {
                // This relies on the caller's open fs, positioned anywhere; the writer is flushed
                // rather than closed so the same stream stays open for the read that follows.
                bw = new BinaryWriter(fs);
                // The write goes to the offset of the window as it still stands, before the caller
                // recomputes it.
                fs.Seek(_startDataIndex + (_firstWindowIndex * valueSize), SeekOrigin.Begin);
                for (int i = 0; i < _windowSize; i++)
                {
                    switch (_precision)
                    {
                        case Precision.INT: bw.Write((int)values[i]); break;
                        case Precision.SINGLE: bw.Write((float)values[i]); break;
                        default: bw.Write(values[i]); break;
                    }
                }
            }
            finally
            { 
                if (bw != null)
                {
                    bw.Flush();
                }
            }
            
            _isDirty = false;
            
        }


        private int convertToWindowIndex(int dataIndex)
        {
            return dataIndex - _firstWindowIndex;
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                //always call the base one
                if (disposing)
                {
                    //managed resources
                    try
                    {
                        //since the file may get accessed on multiple threads in the same process
                        //we need to know when to delete it and I don't think we should rely on 
                        // the destructor - unmanaged resource which does not actually handle this
                        // functionality. This state is self contained and only knows about it's own
                        // file so it should be responsible for deleting it. Note: a side affect of this
                        // methodology is that the file WILL get deleted when the Dispose is called
                        // on another TimeSeries object that is using it.
                        //  This provides a nice mechanism for TIMETest to get rid of these temp files
                        // though and will likely stay as the implementation.
                        if (File.Exists(this._fileName))
                        {
                            // The file is removed regardless of unsaved window edits, because the
                            // series is being released.
                            File.Delete(this._fileName);
                        }
                    }
                    finally
                    { //just in case
                        if (br != null)
                        {
                            br.Close();
                        }
                    }                    
                }
            }
            finally
            { //just in case
                // Base cleanup runs even if deleting the file or closing the reader throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            // The file is already gone after an explicit Dispose, so the finalizer's deletion is
            // no longer needed.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LazyTimeSeriesState()
        {
            //cleanup our file - just in case we irresponsbel users don't do 
            //so themselves
            try
            {
                // This is the fallback when Dispose was never called, so the temporary file does
                // not outlive the object.
                if (File.Exists(this._fileName))
                {
                    File.Delete(this._fileName);
                }
            }
            finally
            {   //just in case
                if (br != null)
                {
                    br.Close();
                }
            }
        }

        public override void init(System.DateTime startTime, int numEntries) {
          throw new Exception("init not done, don't do");
        }
        
        public override void init(System.DateTime startTime, System.DateTime endTime) {
          throw new Exception("init not done, don't do");
        }
        
        /// <summary>
        /// Start and end pass straight to the base state. Since count derives from them, changing
        /// either changes count without resizing the window or the file.
        /// </summary>
        public override System.DateTime start {
          get{return base.start;}
          set{base.start = value;}
        }
        
        public override System.DateTime end {
          get{return base.end;}
          set{base.end = value;}
        }

        public override TimeSeriesState Clone() {
          throw new NotImplementedException("Clone not done, don't do");
        }
      
    }
}
