using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TIME.Tests.TestHelpers
{
    public static class PathHelper
    {
        private static readonly Regex backSlashes = new Regex("\\\\+");

        private static readonly Regex folderUpPattern = new Regex(@"(.*)(\\[0-9a-zA-Z_\-\+ ]+\\\.\.)(.*)");

        /// <summary>
        /// Search path from the current folder upwards
        /// </summary>
        /// <param name="path">Path to search for</param>
        /// <returns>Found or "C://path"</returns>
        public static string Find(string path)
        {
            return Find(path, ("C:\\" + path.Replace("..\\", "")).Replace("\\\\", "\\"));
        }

        /// <summary>
        /// Search path from the current folder upwards 
        /// </summary>
        /// <param name="path">Path to search for</param>
        /// <param name="alternatePath">Return if path not found</param>
        /// <returns>Found path or alternatePath</returns>
        public static string Find(string path, string alternatePath)
        {
            if (!path.StartsWith("\\"))
                path = "\\" + path;
            for (DirectoryInfo directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); directory != null;
                 directory = directory.Parent)
            {
                if (path.StartsWith("\\.."))
                {
                    path = path.Substring(3);
                    continue;
                }
                string foundPath = (directory.FullName + path);
                if (Directory.Exists(foundPath)) //	files are unzipped in local folders
                    return foundPath.Replace("\\\\", "\\");
            }
            return alternatePath;
        }

        public static string Find(string path, string alternatePath1, string alternatePath2)
        {
            var returnPath = Find(path, alternatePath1);
            if (Directory.Exists(returnPath))
                return returnPath;
            return alternatePath2;
        }

        public static string relativePathFromAssemblyCodeBase(Type typeInAssembly, string folderExpectedUpFromCodeBase,
                                                             string relativePathToFolder)
        {
            var folderUp = pathToFolderUp(folderExpectedUpFromCodeBase, assemblyCodeBaseDirectory(typeInAssembly));
            var path = Path.Combine(folderUp, relativePathToFolder);

            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException("Cannot not locate expected folder " + path);

            return ensureEndsWithDirectorySeparator(path);
        }

        public static string ShortenPath(string filePath)
        {
            var result = backSlashes.Replace(filePath, @"\");

            while (folderUpPattern.IsMatch(result))
                result = folderUpPattern.Match(result).Result("$1$3");

            if (filePath.StartsWith(@"\\"))
                result = @"\" + result;

            return result;
        }

        /// <summary>
        /// Retrieve full path to a folder up and starting from the assembly code base of the type 
        /// passed as parameter
        /// </summary>
        /// <param name="typeInAssembly"></param>
        /// <param name="folderShortName"></param>
        /// <returns>Full path to the folder</returns>
        public static string pathToFolderUpFromAssemblyCodeBase(Type typeInAssembly, string folderShortName)
        {
            return pathToFolderUp(folderShortName, assemblyCodeBaseDirectory(typeInAssembly));
        }

        /// <summary>
        /// Retrieve full path to a folder up and starting from a given directory
        /// </summary>
        /// <param name="folderShortName">Folder to bring up</param>
        /// <param name="startDirectory">Directory to start from</param>
        /// <returns>Full path to the folder</returns>
        public static string pathToFolderUp(string folderShortName, string startDirectory)
        {
            if (!Directory.Exists(startDirectory))
                throw new ArgumentException("Start directory '" + startDirectory + "' does not exists");

            var initialDirectory = new DirectoryInfo(startDirectory);
            var candidate = initialDirectory;
            while (candidate.GetDirectories(folderShortName).Length == 0)
            {
                candidate = candidate.Parent;
                if (candidate == null)
                    throw new DirectoryNotFoundException("Sub-folder " + folderShortName +
                                                         " not detected anywhere up from start directory '" +
                                                         initialDirectory.FullName + "'");
            }
            return ensureEndsWithDirectorySeparator(candidate.GetDirectories(folderShortName)[0].FullName);
        }

        /// <summary>
        /// Retrieve the full path of the code base of an assembly
        /// </summary>
        /// <param name="typeInAssembly">Assembly that is kwnown to contain the type passed as parameter</param>
        /// <returns>Full path of the assembly location</returns>
        public static string assemblyCodeBaseDirectory(Type typeInAssembly)
        {
            return Path.GetDirectoryName(Assembly.GetAssembly(typeInAssembly).CodeBase.Replace("file:///", string.Empty));
        }

        public static string pathToTIMEFolder()
        {
            var candidate = currentWorkingDirectory();            
            while (candidate.Name != "TIME")
            {
                foreach (var child in candidate.GetDirectories())
                    if (child.Name == "TIME")
                        return child.FullName;
                candidate = candidate.Parent;
                if (candidate == null)
                    throw new DirectoryNotFoundException("Folder TIME not detected anywhere up from executing directory:" + currentWorkingDirectory().FullName);
            }
            return candidate.FullName;
        }

        /// <summary>
        /// Retrieve the {TIME-folder}ModelAssemblyToTest.dll
        /// </summary>
        /// <returns>Absolute path to ModelAssemblyToTest.dll</returns>
        internal static string pathToTestModelAssembly()
        {
            var candidate = currentWorkingDirectory();
            while (candidate.GetDirectories("ModelAssemblyToTest").Length == 0)
                candidate = candidate.Parent;
            return candidate.GetDirectories("ModelAssemblyToTest")[0].FullName +
                   @"\bin\Debug\ModelAssemblyToTest.dll";
        }

        private static DirectoryInfo currentWorkingDirectory()
        {
            return new DirectoryInfo(".");
        }

        private static string ensureEndsWithDirectorySeparator(string directory)
        {
            string separator = Path.DirectorySeparatorChar + "";
            if (!directory.EndsWith(separator))
                return directory + separator;
            return directory;
        }
    }
}
