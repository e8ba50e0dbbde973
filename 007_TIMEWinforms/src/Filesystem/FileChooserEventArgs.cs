/*
 * Event data that carries a chosen file's full path; FileName builds a FileInfo on each read to
 * return just the name.
 */
using System;
using System.IO;

namespace TIME.Winforms.Filesystem
{
    public class FileChooserEventArgs: EventArgs
    {
        string fileName;
        public FileChooserEventArgs(string fullFileName)
        {
            fileName = fullFileName;
        }

        public string FullName { get { return fileName; } }
        public string FileName { get { return new FileInfo(fileName).Name; } }
    }
}
