using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;

namespace TIME.Winforms
{
    /// <summary>
    /// Turns what is dragged onto a control into TIME data: Data objects passed in the drag, and
    /// dropped files in any format an IOFinder knows, loaded by that format. One instance serves
    /// every control.
    /// </summary>
    public class DragDropManager
    {
        public static readonly DragDropManager instance = new DragDropManager();

        /// <summary>
        /// Raised as dropped files load.
        /// </summary>
        public event ProgressDelegate UpdateProgress;

        private DragDropManager()
        {
        }

        /// <summary>
        /// Whether drags of type t are read by this manager (every kind of Data).
        /// </summary>
        public bool CanHandleType(Type t)
        {
            return typeof(Data).IsAssignableFrom(t);
        }

        public bool hasFiles(DragEventArgs e)
        {
            return e.Data.GetDataPresent(DataFormats.FileDrop);
        }

        public FileInfo[] allFiles(DragEventArgs e)
        {
            List<FileInfo> files = new List<FileInfo>();
            if (hasFiles(e))
                foreach (string name in (string[])e.Data.GetData(DataFormats.FileDrop))
                    files.Add(new FileInfo(name));
            return files.ToArray();
        }

        /// <summary>
        /// Whether the drag holds data of type t: such Data objects, or a file whose format reads
        /// such data (the files are loaded to find out, and kept for the drop that follows).
        /// </summary>
        public bool containsType(DragEventArgs e, Type t)
        {
            return allInfoOfType(e, t).Count > 0;
        }

        /// <summary>
        /// The data of type t in the drag, each mapped to the file it was loaded from (null for
        /// Data objects passed in the drag).
        /// </summary>
        public Hashtable allInfoOfType(DragEventArgs e, Type t)
        {
            Hashtable result = new Hashtable();
            Hashtable all = allInfo(e);
            foreach (DictionaryEntry entry in all)
                if (t.IsInstanceOfType(entry.Key))
                    result[entry.Key] = entry.Value;
            return result;
        }

        /// <summary>
        /// Every Data in the drag, passed or loaded from its files.
        /// </summary>
        public Data[] allData(DragEventArgs e)
        {
            return (Data[])new ArrayList(allInfo(e).Keys).ToArray(typeof(Data));
        }

        // The files last loaded (names and times written) and what they held, so the drop after
        // a drag-enter does not load them again.
        private string loadedKey;
        private Hashtable loaded;

        private Hashtable allInfo(DragEventArgs e)
        {
            Hashtable result = new Hashtable();
            foreach (Data d in draggedData(e))
                result[d] = null;
            FileInfo[] files = allFiles(e);
            if (files.Length == 0)
                return result;
            string key = "";
            foreach (FileInfo fi in files)
                key += fi.FullName + "|" + (fi.Exists ? fi.LastWriteTimeUtc.Ticks : 0) + "|";
            if (key != loadedKey)
            {
                loaded = new Hashtable();
                using (IOFinder finder = new IOFinder())
                    foreach (FileInfo fi in files)
                    {
                        DataFileIO io = finder.filterFor(fi.Extension);
                        if (io == null)
                            continue;
                        io.UpdateProgress += onUpdateProgress;
                        try
                        {
                            io.load(fi.FullName);
                        }
                        catch (Exception)
                        {
                            // A file its format cannot read holds no data to drop.
                            continue;
                        }
                        finally
                        {
                            io.UpdateProgress -= onUpdateProgress;
                        }
                        foreach (Data d in io.dataSets)
                            loaded[d] = fi;
                    }
                loadedKey = key;
            }
            foreach (DictionaryEntry entry in loaded)
                result[entry.Key] = entry.Value;
            return result;
        }

        private static List<Data> draggedData(DragEventArgs e)
        {
            List<Data> result = new List<Data>();
            foreach (string format in e.Data.GetFormats())
            {
                object o = e.Data.GetData(format);
                if (o is Data)
                    result.Add((Data)o);
                else if (o is Data[])
                    result.AddRange((Data[])o);
            }
            return result;
        }

        private void onUpdateProgress(object sender, ProgressEventArgs args)
        {
            if (UpdateProgress != null)
                UpdateProgress(this, args);
        }
    }
}
