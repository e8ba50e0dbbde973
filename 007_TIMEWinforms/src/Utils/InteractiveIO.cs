/*
 * Loading and saving TIME data through file dialogs. The formats offered are the DataFileIO types
 * an IOFinder discovers: loading lists every known format, saving lists those that work with the
 * data's type, and the chosen file's extension picks the format that reads or writes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;

namespace TIME.Winforms.Utils
{
    public static class InteractiveIO
    {
        /// <summary>
        /// Asks for a file and loads it. Returns the data sets in the file, or null when the user
        /// cancels or the file cannot be read (the user is told why).
        /// </summary>
        public static Data[] Load()
        {
            using (IOFinder finder = new IOFinder())
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = finder.filterStringFor(finder.fileFilters, true);
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;

                DataFileIO io = finder.filterFor(Path.GetExtension(dialog.FileName));
                if (io == null)
                {
                    MessageBox.Show("No known file format for " + dialog.FileName, "Load");
                    return null;
                }
                try
                {
                    io.load(dialog.FileName);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Could not load " + dialog.FileName + ": " + e.Message, "Load");
                    return null;
                }
                return io.dataSets;
            }
        }

        /// <summary>
        /// Asks for one file (or several when multiple) in the formats that read the given types,
        /// and loads them. Returns the data sets of those types; dataInfo maps each to its file.
        /// Files that cannot be read are reported and skipped.
        /// </summary>
        public static Data[] Load(List<Type> types, out Hashtable dataInfo, bool multiple)
        {
            dataInfo = new Hashtable();
            List<Data> result = new List<Data>();
            using (IOFinder finder = new IOFinder())
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Multiselect = multiple;
                dialog.Filter = finder.filterStringFor(types.Contains(typeof(Data)) ? finder.fileFilters : finder.filtersFor(types), true);
                if (dialog.ShowDialog() != DialogResult.OK)
                    return result.ToArray();

                foreach (string name in dialog.FileNames)
                {
                    DataFileIO io = finder.filterFor(Path.GetExtension(name));
                    if (io == null)
                    {
                        MessageBox.Show("No known file format for " + name, "Load");
                        continue;
                    }
                    try
                    {
                        io.load(name);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Could not load " + name + ": " + e.Message, "Load");
                        continue;
                    }
                    foreach (Data d in io.dataSets)
                        foreach (Type t in types)
                            if (t.IsInstanceOfType(d))
                            {
                                result.Add(d);
                                dataInfo[d] = new FileInfo(name);
                                break;
                            }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Asks for one file in the formats that read type and loads it. Returns its data sets of
        /// that type, none when the user cancels.
        /// </summary>
        public static Data[] Load(Type type)
        {
            string filename;
            return interactiveLoad(type, out filename, false);
        }

        /// <summary>
        /// Asks for a file (or several when multiple) in the formats that read type, and loads
        /// it. Returns the data sets of that type; filename is the (first) file chosen, or null.
        /// </summary>
        public static Data[] interactiveLoad(Type type, out string filename, bool multiple)
        {
            Hashtable dataInfo;
            Data[] result = Load(new List<Type> { type }, out dataInfo, multiple);
            filename = null;
            foreach (FileInfo fi in dataInfo.Values)
            {
                filename = fi.FullName;
                break;
            }
            return result;
        }

        /// <summary>
        /// Asks, for each data set in turn, for a file to save it to, offering the formats that can
        /// write its type. A data set no format can write is reported and skipped.
        /// </summary>
        public static void Save(Data[] data)
        {
            using (IOFinder finder = new IOFinder())
            {
                foreach (Data d in data)
                {
                    DataFileIO[] filters = finder.filtersFor(d.GetType());
                    if (filters.Length == 0)
                    {
                        MessageBox.Show("No file format can save " + d.name + " (" + d.GetType().Name + ")", "Save");
                        continue;
                    }
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.Title = "Save " + d.name;
                    dialog.FileName = d.name;
                    dialog.Filter = finder.filterStringFor(filters, false);
                    if (dialog.ShowDialog() != DialogResult.OK)
                        continue;

                    DataFileIO io = finder.filterFor(Path.GetExtension(dialog.FileName));
                    if (io == null)
                    {
                        MessageBox.Show("No known file format for " + dialog.FileName, "Save");
                        continue;
                    }
                    try
                    {
                        io.use(d);
                        io.save(dialog.FileName);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Could not save " + dialog.FileName + ": " + e.Message, "Save");
                    }
                }
            }
        }

        /// <summary>
        /// Saves the data sets as Save does.
        /// </summary>
        public static void interactiveSave(Data[] data)
        {
            Save(data);
        }
    }
}
