using System;
using System.Linq;
using System.IO;
using Ionic.Zip;
namespace TIME.Tools.FileTools
{
    /// <summary>
    /// Class that zips/compresses/decompresses multiple files using the Ionic DotNetZip library
    /// </summary>
    public class Zip
    {
        public string FileName
        {
            private get;
            set;
        }

        public bool RemoveInputFiles
        {
            private get;
            set;
        }

        public string[] FilesToZip
        {
            private get;
            set;
        }

        public Ionic.Zlib.CompressionLevel CompressionLevel
        {
            private get;
            set;
        }

        public string Directory
        {
            private get;
            set;
        }

        /// <summary>
        /// Takes files from this.FilesToZip and compresses all into File of path this.FileName. If this.RemoveInputFiles is true, delete source files after compression.
        /// </summary>
        public void ZipFiles()
        {
            if (FilesToZip.Length < 1)
            {
                throw new ArgumentException("Input file list(FilesToZip) cannot be empty", "FilesToZip");
            }

            if (string.IsNullOrEmpty(FileName))
            {
                throw new ArgumentException("Output file name cannot be empty", "FileName");
            }

            if (File.Exists(FileName))
            {
                //instead of adding file to the zip archive it will just delete the existing file
                File.Delete(FileName);
            }

            using (var file = new ZipFile())
            {
                file.AddFiles(FilesToZip, "");
                file.CompressionLevel = CompressionLevel;
                file.Name = FileName;
                file.Save();
            }

            if (RemoveInputFiles)
            {
                //Removes the source files used to create the zipped file
                foreach (string s in FilesToZip)
                {
                    if (File.Exists(s))
                        File.Delete(s);
                }
            }
        }

        /// <summary>
        /// Unzips the zipped file FileName to the Directory string..
        /// </summary>
        public void UnZipFile()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                throw new ArgumentException("Input file name(the zip file to decompress) cannot be empty", "FileName");
            }

            if (string.IsNullOrEmpty(Directory))
            {
                throw new ArgumentException("Directory name(where the zip file will be decompressed) cannot be empty", "Directory");
            }
            using (var zf = ZipFile.Read(FileName))
            {
                zf.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                zf.ExtractAll(Directory);
            }
        }
    }
}
