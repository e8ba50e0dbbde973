using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
namespace TIME.Tools.FileTools
{
    /// <summary>
    /// RecursiveList Class that gets a list of the directories and Files Recursivly
    /// </summary>
    public class RecursiveList
    {
        private static ArrayList directoryList = new ArrayList();
        private static ArrayList waitList = new ArrayList();

        /// <summary>
        /// Creates a List of Directories
        /// <example >onlick
        ///  fileDir.Items.Clear();
        ///  ArrayList myAL;
        ///  myAL = RecursiveList.recursiveDirectoryList(directoryListText.Text);
        ///  foreach (string s in myAL)
        ///  {
        ///      fileDir.Items.Add(s);
        ///  }
        ///    lblSummary.Text = "Number of Directories : " + myAL.Count;
        /// </example>
        /// </summary>
        /// <param name="rootDirectory">the root Directory to start looking through</param>
        /// <returns></returns>
        public static System.Collections.ArrayList recursiveDirectoryList(string rootDirectory)
        {
            directoryList = new ArrayList();
            waitList = new ArrayList();
            directoryList.Add(rootDirectory);
            getSubDirectories(rootDirectory);
            return directoryList;
        }

        /// <summary>
        /// Gets a list of all the Files in the current and child directories
        /// </summary>
        /// <example> onlcick
        ///fileDir.Items.Clear();
        ///    string[] myDir;
        ///    myDir = RecursiveList.recursiveFileList(directoryListText.Text);
        ///    foreach (string s in myDir)
        ///    {
        ///        fileDir.Items.Add(s);
        ///    }
        ///    lblSummary.Text = "Number of Files : " + myDir.Length;
        /// </example>
        ///  <param name="rootDirectory">the root Directory to start looking through</param>
        /// <returns>a string Arra</returns>
        public static string[] recursiveFileList(string rootDirectory)
        {
            directoryList = new ArrayList();
            waitList = new ArrayList();
            directoryList.Add(rootDirectory);

            getSubDirectories(rootDirectory);
            return filesForSubDirectories();
        }

        private static string[] filesForSubDirectories()
        {
            ArrayList temp = new ArrayList();
            foreach (string rootDirectory in directoryList)
            {
                string[] files = Directory.GetFiles(rootDirectory);
                foreach (string s in files)
                {
                    temp.Add(s);
                }
            }
            string[] returnString = new string[temp.Count];
            int i = 0;
            foreach (string s in temp)
            {
                returnString[i] = s;
                i++;
            }
            return returnString;
        }
        private static void getSubDirectories(string startDirectory)
        {
            while (startDirectory != null)
            {
            DirectoryInfo di = new DirectoryInfo(startDirectory);
            foreach (DirectoryInfo d in di.GetDirectories())
            {
                if (!directoryList.Contains(d.FullName))
                    directoryList.Add(d.FullName);
                if (d.GetDirectories().Length > 0)
                {
                    if (!waitList.Contains(d.FullName))
                        waitList.Add(d.FullName);
                }
                else
                {
                    waitList.Remove(d.FullName);
                }
                waitList.Remove(startDirectory);
            }
            startDirectory = waitList.Count > 0 ? (string)waitList[0] : null;
            }
        }
    }
}
