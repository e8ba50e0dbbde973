using System;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using TIME.DataTypes;

namespace TIME.Tools.Spawning
{
    /// <summary>
    /// A procses that runs a GAMS Mode.
    /// </summary>
    public class GAMS : System.Diagnostics.Process
    {
        private readonly static object _gamslock = new object();

        Dictionary<int, string> returncodes;
        /// <summary>
        /// Instantiates a GAMS Process.
        /// </summary>
        public GAMS()
        {
            returncodes = createReturnCodesLookUp();
            // find the gams.exe
            _fileName = SearchforGAMSPath();
        }
        /// <summary>
        /// Instantiates a GAMS Process based on the GAMS Path.
        /// </summary>
        /// <param name="GAMSPath">Where the GAMS executable can be found.</param>
        public GAMS(string GAMSPath)
        {
            returncodes = createReturnCodesLookUp();
            _fileName = GAMSPath;
        }

        private string _extendedArguments = "";

        /// <summary>
        /// The Path to the GAMS executable.
        /// </summary>
        public string Path
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        /// <summary>
        /// The path to the GAMS Model.
        /// </summary>
        public string Model
        {
            get { return _modelName; }
            set { _modelName = value; }
        }
        /// <summary>
        /// Extended arguments to GAMS. Can be used to specify the input and output file. Can also
        /// be used to specify solution criteria.
        /// </summary>
        public string ExtendedArguments
        {
            get { return _extendedArguments; }
            set { _extendedArguments = value; }
        }
        private string _fileName = "";
        private string _modelName = "";
        private string _workingDirectory = "";
        /// <summary>
        /// Gets or sets the working directory of the model.
        /// </summary>
        public string WorkingDirectory
        {
            get { return _workingDirectory; }
            set { _workingDirectory = value; }
        }

        private string SearchforGAMSPath()
        {
            string programfiles = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            DirectoryInfo di = new DirectoryInfo(programfiles);
            DirectoryInfo[] gamspaths = di.GetDirectories("gams*");

            foreach (DirectoryInfo d in gamspaths)
            {
                FileInfo gams = new FileInfo(d.FullName + "\\" + "gams.exe");
                if (gams.Exists)
                {
                    return gams.FullName;
                }
            }
            // not found.
            return null;
        }
        /// <summary>
        /// Runs the GAMS Model based on the Model path directly
        /// </summary>
        /// <param name="ModelPath"></param>
        public void RunModel(string ModelPath)
        {
            _modelName = ModelPath;
            RunModel();
        }
        /// <summary>
        /// Runs the GAMS Model.  
        /// </summary>
        public void RunModel()
        {
            if (_fileName == null)
                throw new SystemException("GAMS Executable could not be located");
            if (_modelName == null)
                throw new SystemException("No model set");
            EnableRaisingEvents = true;
            // we need to re-direct the standard output and error out streams in order to 
            // display GAMS output and error to the console.
           this.StartInfo.UseShellExecute = false;
           StartInfo.RedirectStandardOutput = true;
           StartInfo.RedirectStandardError = true;
           StartInfo.CreateNoWindow = true;
           StartInfo.FileName = _fileName;
           StartInfo.Arguments =  TIME.DataTypes.FileIO.getShortName(_modelName) +" " + _extendedArguments;
           StartInfo.WorkingDirectory = _workingDirectory;
           this.Exited += new EventHandler(process_Exited);
           // GAMS is not thread safe so we need to wrap this as a critical section
           //    - If one model is currently running it will not be allowed to launch another GAMS instance
            bool lockTaken = false; // used to specify whether the monitor succeeded upon exiting
            object gamslock = _gamslock; // auxiliary variable for the lock object.
            try
            {
                // Attempt to enter lock us in. In the event of an exception, 
                // lockTaken specifies whether or not we succeeded.
                Monitor.Enter(gamslock, ref lockTaken);
                this.Start();

                BeginErrorReadLine();
                BeginOutputReadLine();

                WaitForExit();

            }
            finally
            {
                // only exit the monitor if we entered it originally
                if (lockTaken)
                    Monitor.Exit(_gamslock);
            }
        }

        void process_Exited(object sender, EventArgs e)
        {
        }

        private Dictionary<int, string> createReturnCodesLookUp()
        {
            Dictionary<int, string> codes = new Dictionary<int, string>();
            string desc0 = "GAMS Return: ";
            codes.Add(0, desc0 + "Normal Return");
            codes.Add(1, "Solver is to be called");
            codes.Add(2, desc0 + "Model Compilation Error");
            codes.Add(3, desc0 + "Execution Error");
            codes.Add(4, desc0 + "System Limits Were Reached");
            codes.Add(5, desc0 + "File Error");
            codes.Add(6, desc0 + "Parameter Error");
            codes.Add(7, desc0 + "Licencing Error");
            codes.Add(8, desc0 + "GAMS System Error");
            codes.Add(9, desc0 + "Unable to start GAMS");
            codes.Add(10, desc0 + "User Interrupt");
            codes.Add(11, desc0 + "Driver Error");
            return codes;
        }


    }
}
