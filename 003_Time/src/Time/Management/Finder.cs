/*
 * Discovers types that derive from or implement a given base type, optionally carrying a marker
 * attribute, and turns them into instances or file-dialog filter strings. A Finder runs its search
 * once, in its constructor, over either one assembly or a process-wide list of exported types.
 * That list is gathered lazily from every loaded assembly except a lower-cased skip list, and any
 * assembly load clears it so the next read rebuilds it. Directory searches load every DLL not on
 * the skip list and cache the result per path. IOFinder builds DataFileIO instances from the types
 * it finds and rebuilds them as assemblies load.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;

namespace TIME.Management
{
    /// <summary>
    /// provides functionality to find suitable types within an assembly
    /// or appdomain.
    /// </summary>
	public class Finder
	{
        /// <summary>
        /// Passed to DirectoryInfo.GetFiles when a directory is scanned, so only files matching
        /// this pattern are tried as assemblies.
        /// </summary>
        public const string DLL_FILENAME_FILTER = "*.dll";
        // Dictionary that caches assemblies names and their assemblies, so that we don't load assemblies we don't have to.
        private static readonly Dictionary<string, Assembly[]> loadedAssemblies = new Dictionary<string, Assembly[]>();

        // A resource that stores all the types visible to this finder.
        internal static List<Type> allAvailableTypes;

        // the dlls that we do NOT have to look at as these dlls have shown that the finder throws an exceptions upon assembly
        // inspection.  We will not be missing any files as these are irrelevant to our project anyway.
        // DEPENDENCY:  If you add any new dll to the directory that is not relevant to the finder, you must add
        // it to this list of exceptions so the finder does not look at any types within that assembly.
        private static readonly string[] dllsThatAreIrrelevantToFinder =
         {"Accessibility.dll", "Alchemi.Core.dll", "antlr.astframe.dll", "antlr.runtime.dll", 
             "Antlr3.Runtime.dll", "Ascend.Design.dll", "Ascend.dll", "Ascend.Resources.dll", 
             "Ascend.Windows.Forms.dll", "AviFile.dll", "BalloonWindow.dll", "Boo.Lang.CodeDom.dll", 
             "Boo.Lang.Compiler.dll", "Boo.Lang.dll", "Boo.Lang.Extensions.dll", "Boo.Lang.Interpreter.dll", 
             "Boo.Lang.Parser.dll", "Boo.Lang.PatternMatching.dll", "Boo.Lang.Useful.dll", 
             "Boo.Microsoft.Build.Tasks.dll", "Boo.NAnt.Tasks.dll", "Castle.ActiveRecord.dll", 
             "Castle.Core.dll", "Castle.DynamicProxy2.dll", "CodeProjectWizardDemo.dll", "CSSLMS.dll", 
             "dforrt.dll", "EnvDTE.dll", "fbembed.dll", "firebird.msg", "FirebirdSql.Data.FirebirdClient.dll", 
             "Fujitsu.Fortran.dll", "Fujitsu.Fortran.Intrinsic.dll", "gdal_csharp.dll", "gdal_wrap.dll", 
             "gdal1.7.2.dll", "gdalconst_csharp.dll", "GLib.dll", "hasp_windows.dll", "hibernate.cfg.xml", 
             "HydstraWrapper.dll", "ib_util.dll", "ICSharpCode.SharpZipLib.dll", "icudt30.dll", "icuin30.dll", 
             "icuuc30.dll", "Iesi.Collections.dll", "Interop.ADOX.dll", "Kacher.dll", "libifcoremd.dll", 
             "libmmd.dll", "LinFu.DynamicProxy.dll", "log4net.dll", "MagicLocalLibrary.dll", "MathNet.Iridium.dll", 
             "Microsoft.DirectX.Direct3D.DLL", "Microsoft.DirectX.Direct3DX.DLL", "Microsoft.DirectX.dll", 
             "Microsoft.Office.Interop.Excel.dll", "Microsoft.Practices.EnterpriseLibrary.Common.DLL", 
             "Microsoft.Practices.EnterpriseLibrary.Validation.dll", 
             "Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WinForms.dll", 
             "Microsoft.Practices.ServiceLocation.dll", "Microsoft.Vbe.Interop.dll", "Microsoft.VisualBasic.dll", 
             "Microsoft.VisualBasic.PowerPacks.Vs.dll", "Microsoft.VisualStudio.OLE.Interop.dll", 
             "Microsoft.VisualStudio.Package.LanguageService.10.0.dll", "Microsoft.VisualStudio.ProjectAggregator.dll", 
             "Microsoft.VisualStudio.Shell.10.0.dll", "Microsoft.VisualStudio.Shell.9.0.dll", 
             "Microsoft.VisualStudio.Shell.Immutable.10.0.dll", "Microsoft.VisualStudio.Shell.Interop.10.0.dll", 
             "Microsoft.VisualStudio.Shell.Interop.8.0.dll", "Microsoft.VisualStudio.Shell.Interop.9.0.dll", 
             "Microsoft.VisualStudio.Shell.Interop.dll", "Microsoft.VisualStudio.TextManager.Interop.8.0.dll", 
             "Microsoft.VisualStudio.TextManager.Interop.dll", "msadox.dll", "msvcp80.dll", "msvcr80.dll", 
             "netlp.spe", @"NetronGraphLib.dll", "NHibernate.ByteCode.Castle.dll", "NHibernate.ByteCode.LinFu.dll", 
             "NHibernate.dll", @"nunit.framework.dll", "office.dll", "ogr_csharp.dll", "ogr_wrap.dll", 
             "osr_csharp.dll", "osr_wrap.dll", "pprn.dll", "ProjectionInfo.dll", "RELAX_DLL.dll", "shapelib.dll", 
             "Shapelib.dll", "SMDiagnostics.dll", "SQLite.dll", "SQLite.NET.dll", "SQLite3.dll", 
             "System.Configuration.dll", @"System.Data.dll", "System.Data.Entity.dll", "System.Data.OracleClient.dll", 
             "System.Data.SQLite.DLL", "System.Data.SqlXml.dll", "System.Design.dll", "System.DirectoryServices.dll", 
             "System.Drawing.Design.dll", "System.EnterpriseServices.dll", "System.IdentityModel.dll", 
             "System.Runtime.InteropServices.APIs.dll", "System.Runtime.Serialization.dll", 
             "System.ServiceModel.dll", "System.Transactions.dll", "System.Web.dll", "System.Web.RegularExpressions.dll", 
             "System.Web.Services.dll", "System.Windows.Forms.DataVisualization.dll", "System.Windows.Forms.TreeListView.dll", "System.Xml.dll", 
             "TUVienna.CS_Cup.Runtime.dll", "UtilityLibrary.Designers.dll", "UtilityLibrary.dll", 
             "UtilityLibrary.Win32.WindowsAPI.dll", "WaterUseModelLibrary_DLL.dll", "WeifenLuo.WinFormsUI.Docking.dll", 
             "ZedGraph.dll", "ZedGraph_v4.5.1.17624.dll" };


        //the actual array of types that this finder has found.
        private readonly Type[] typesList;

        /// <summary>
        /// private class used to lock thread access to make the AllAvailableTypes method thread safe.
        /// </summary>
        private static object objLock = new object();
        /// <summary>
        /// boolean indicated that we are in the process of regenerating the entire AllAvailableTypes list, and that we should not, therefore,
        /// set it to null when an assembly is loaded.  (It gets set when null is inadvertently caused by a search that 'imports' an assembly, thus allowing
        /// that assembly's objects to be considered in this available types list.
        /// </summary>
        private static bool generatingAllTypesList = false;
		
		/// <summary>
		/// Runs once before any static member is used, so the load handler is attached and the skip
		/// list is lower-cased before AllAvailableTypes or a directory scan compares names against
		/// it.
		/// </summary>
		static Finder()
		{
            // Every later assembly load, including those caused by this class's own LoadFrom
            // calls, may clear the shared type list.
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

            for(int i = 0; i < dllsThatAreIrrelevantToFinder.Length; i++)
			{
				// Entries are lower-cased in place because every lookup lower-cases the file or
				// module name first; a mixed-case entry would otherwise never match.
				dllsThatAreIrrelevantToFinder[i] = dllsThatAreIrrelevantToFinder[i].ToLower();
			}
		}

		/// <summary>
		/// With no assembly and no attribute, the search covers every shared type assignable to
		/// parentClass and leaves out abstract ones.
		/// </summary>
		public Finder (Type parentClass)
		{
			this._parent = parentClass;
			this._assembly = null;
			this._identifyingAttribute = null;
            // The fields must be set before this call, because BuildTypes uses the assembly to
            // choose between a single assembly and the shared list.
            typesList = BuildTypes(_identifyingAttribute, _parent, _assembly);
        }

		/// <summary>
		/// guesses appropriate types that are found in the application
		/// (TIME.exe, TIME.Core.dll) that extend or implement the specified parent class.
		/// </summary>
		/// <param name="parentClass">the type object representing the base from which the types this
		/// finder instance finds are derived from.
		/// <example>
		/// To find all the implementors of <coe>IVariable</coe>:
		/// <code>Finder variableFinder = new Finder(typeof(IVariable));</code>
		/// </example> 
		/// </param>
		public Finder (Type parentClass, Type identifyingAttribute)
        {
            // Only types that also carry identifyingAttribute, declared directly or inherited, are
            // kept.
            _parent = parentClass;
            _assembly = null;
            _identifyingAttribute = identifyingAttribute;
            typesList = BuildTypes(_identifyingAttribute, _parent, _assembly);
        }

        public Finder(Type parentClass, Type identifyingAttribute, bool allowAbstract)
        {
            _parent = parentClass;
            _assembly = null;
            _identifyingAttribute = identifyingAttribute;
            // Assigned before BuildTypes because the shared-list search reads
            // allowAbstractClasses; set afterwards, it would not affect typesList.
            allowAbstractClasses = allowAbstract;
            typesList = BuildTypes(_identifyingAttribute, _parent, _assembly);
        }

        /// <summary>
		/// finds appropriate types within the specified assembly object that extend or implement the specified parent class.
		/// </summary>
		/// <param name="parentClass">the type object representing the base from which the types this
		/// finder instance finds are derived from.</param>
		/// <param name="containingAssembly">the assembly object in which to search for the types.</param>
		public Finder (Type parentClass, Assembly containingAssembly)
		{
            // The single-assembly path passes no abstract flag, so abstract types in
            // containingAssembly are always excluded; a null assembly falls back to the shared
            // list.
            this._parent = parentClass;
			this._assembly = containingAssembly;
			this._identifyingAttribute = null;
            typesList = BuildTypes(_identifyingAttribute, _parent, _assembly);
        }


        /// <summary>
        /// Null whenever the finder searched the shared type list instead of one assembly.
        /// </summary>
        protected Assembly _assembly;

        /// <summary>
        /// Gets or sets the containing assembly if the finder has been constructed to search a specific assembly.  If the finder was constructed to 
        /// find an assembly from searching AllAvailableTypes, this property will be null. 
        /// </summary>
        public Assembly SearchedAssembly
        {
            get { return this._assembly; }
        }

        /// <summary>
        /// Null means no attribute filter was applied.
        /// </summary>
        protected Type _identifyingAttribute;
        public Type IdentifyingAttribute
        {
            get { return _identifyingAttribute; }
        }

        /// <summary>
        /// Every type this finder returns is assignable to this type.
        /// </summary>
        protected Type _parent;
        /// <summary>
        /// Gets the parent that the finder was constructed to find visible types from.
        /// </summary>
        public Type ParentClass
        {
            get { return _parent; }
        }

        /// <summary>
        /// False unless the three-argument constructor set it; it only affects searches of the
        /// shared list.
        /// </summary>
        private bool allowAbstractClasses;
        public bool AllowAbstractClasses
        {
            get { return allowAbstractClasses; }
        }



        /// <summary>
        /// Gets an array of all of the types that are available to find (that are in the files searched for types by the finder class).
        /// </summary>
        public static Type[] AllAvailableTypes
        {
            // Builds the shared list on first use, or after an assembly load cleared it, then
            // hands back a copy.
            get
            {

                Type[] resultList;

                // The lock serialises rebuilds, so two threads never fill the list at once, and
                // the copy is taken while the lock is still held.
                lock (objLock)
                {
                    // Null means the list was never built or CurrentDomain_AssemblyLoad cleared
                    // it.
                    if (allAvailableTypes == null)
                    {

                        // Inspecting types can make the runtime load further assemblies; this flag
                        // stops the load handler from clearing the list while it is being filled.
                        generatingAllTypesList = true;
                        //generate the list.
                        allAvailableTypes = new List<Type>();
                        // Only assemblies already loaded are scanned; nothing is read from disk
                        // here.
                        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            // The skip list holds lower-cased file names, so the manifest module
                            // name is lower-cased too; e.g. a module named Foo.DLL matches an
                            // entry foo.dll.
                            if (!dllsThatAreIrrelevantToFinder.Contains(assembly.ManifestModule.Name.ToLower()))
                            {
                                allAvailableTypes.AddRange(ContainedTypes(assembly));
                            }
                        }

                        // From here on, any assembly load clears the list again.
                        generatingAllTypesList = false;
                    }

                    // ToArray gives each caller its own array, so callers cannot alter the shared
                    // list.
                    resultList = allAvailableTypes.ToArray();
                }

                //return the list, it is thread safe, because we getting an array that is not accessed outside of the thread.
                return resultList;
            }
        }

        /// <summary>
        /// Returns the live array, so writing into it changes what later scans skip.
        /// </summary>
        public static string[] DllsThatAreIrrelevantToFinder
        {
            get { return dllsThatAreIrrelevantToFinder; }
        }


        #region Build Types Method/s

        /// <summary>
        /// event handler that sets all available Types List to null if the method files a flag to indicate that the list should be reset.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            //Antecdotal evidence shows that our gui assemblies don't get loaded into the appdomain until we've found a Type in TimeUtilities (probably the 
            //first time we find a UI-based Type.  This assembly load event handler gets called when those assemblies are loaded.
            //Because it's loaded after an existing instance of the allavailableTypes array is in memory, it is 'invisible' to the finder.
            //Thus, this method will invalidate the 'stale' cache, so that the next time it's called, it is re-created (and in that
            //re-creation, it will be re-created with these fresh / new / possibly missing assemblies.
            lock (objLock)
            if (!generatingAllTypesList)
            {
                //Changing the reference to null will force everyone (including this method below to recreate the list the next time it's accessed.
                allAvailableTypes = null;
            }
        }


        /// <summary>
        /// provides the building of the types array to the constructors in this class.
        /// </summary>
        /// <param name="identifyingAttribute">the particular attribute to require of the types.</param>
        /// <param name="parent">the base class of the types to search for.</param>
        /// <param name="assembly">the assembly to search within for the types.</param>
        /// <returns>any and all types found in the assembly that derive from the parent type.</returns>
        private Type[] BuildTypes(Type identifyingAttribute, Type parent, Assembly assembly)
        {
            // A non-null assembly restricts the search to that assembly; otherwise the shared list
            // is filtered with this finder's abstract setting.
            if (assembly != null)
            {
                // This path passes no abstract flag, so abstract types are never returned here.
                return subclassesInAssembly(identifyingAttribute, parent, assembly);
            }
            else
                return findTypes(identifyingAttribute, parent, AllAvailableTypes, this.allowAbstractClasses);

        }

        #endregion


        #region Static Methods

        #region Simplified Methods

        /// <summary>
		/// finds the types within the current appdomain that are derived from the parent class specifed and places them in an array.
		/// </summary>
		/// <param name="parentClass">the type representing the base from which the result types inherit or implement.</param>
		/// <returns>an array of types containing the types that are derived or inherit from the parent.</returns>
		public static Type[] typesInherting(Type parentClass)
		{
			// Builds a fresh Finder on every call, so the result reflects the shared list as it is
			// now.
			return new Finder(parentClass).types();
        }


        /// <summary>
        /// Narrows the subclasses of parentClass to those whose WorksWith attribute names
        /// typeWorksWith, or an ancestor of it when exactWorksWithMatch is false.
        /// </summary>
        public static Type[] FindTypes(Type parentClass, Type typeWorksWith, bool exactWorksWithMatch)
        {
            Finder finder = new Finder(parentClass);
            // inherit is false here, so only WorksWith attributes declared on each type itself
            // count, not those on its base classes.
            Type[] compatibleTypesResult =  compatibleTypes(typeWorksWith, finder.types(), exactWorksWithMatch, false);
            // Sorted by simple Name with string.CompareTo, so the order is culture-sensitive, and
            // types sharing a name in different namespaces have no fixed order among themselves.
            Array.Sort<Type>(compatibleTypesResult, (t1, t2) => t1.Name.CompareTo(t2.Name) );
            return compatibleTypesResult;
        }

        /// <summary>
        /// Builds an array of Types that are sub or super types of the parentClass and returns them.  The search for types
        /// are limited to the specified directory.
        /// </summary>
        /// <param name="parentClass">The parentClass that the types should either implement or derrive from.</param>
        /// <param name="directory">The directory to look for the types within.</param>
        /// <returns></returns>
        public static Type[] typesInherting(Type parentClass, DirectoryInfo directory)
        {
            // Null inputs give an empty array rather than an exception.
            if (directory == null || parentClass == null)
                return Type.EmptyTypes;
            List<Type> types = new List<Type>();

            //all the types
            foreach (Assembly assembly in assembliesInDirectory(directory))
            {
                // Assemblies come from the per-directory cache, so a second call for the same path
                // reuses them without reading the disk; abstract types are left out.
                types.AddRange(subclassesInAssembly(parentClass, assembly));
            }

            return types.ToArray();
        }

        /// <summary>
        /// Builds an array of Types that are sub or super types of the parentClass and returns them.
        /// </summary>
        /// <param name="parentClass">The parentClass that the types should either implement or derive from.</param>
        /// <param name="directoryPath">The directory to look for the types within.</param>
        /// <returns></returns>
        public static Type[] typesInherting(Type parentClass, string directoryPath)
        {
            // A missing directory returns empty before a DirectoryInfo is built, so this overload
            // never enters it into the directory cache.
            if (!Directory.Exists(directoryPath))
            {
                return Type.EmptyTypes;
            }

            // An existing directory goes through the cached directory search.
            return typesInherting(parentClass, new DirectoryInfo(directoryPath));
        }

        /// <summary>
        /// searches for a subclass of this finder with the same name as provided.
        /// </summary>
        /// <param name="name">the full name of the subclass to retrieve.</param>
        /// <returns>reference to a subclass with the name provided.</returns>
        public Type getSubclassByName(string name)
        {
            // Compares against FullName, which includes the namespace, so a bare class name never
            // matches; the first match in types() order wins, and null means none.
            foreach (Type t in types())
            {
                if (t.FullName == name)
                {
                    return t;
                }
            }
            return null;
        }

        #endregion



        #region Directory and File Info Methods

        /// <summary>
        /// Loads each DLL in the directory that is not on the skip list and remembers the result by
        /// full path for the rest of the process.
        /// </summary>
        private static Assembly[] assembliesInDirectory(DirectoryInfo directory)
		{
            //if we've seen this directory before, pull it from the cache.
            if (loadedAssemblies.ContainsKey(directory.FullName))
            {
                // A cached entry is returned even if the directory's contents have changed since.
                return loadedAssemblies[directory.FullName];
            }

            //convert to a list for convenience -- allows us to easily check 'contains' on list of irrelevant dlls
            List<string> dllsToSkip = new List<string>(dllsThatAreIrrelevantToFinder);


            //otherwise, no cache exists, we have to enumerate the directory, checking each assembly en route

            if (!directory.Exists)
            {
                //save to the cache a blank assembly list.
                loadedAssemblies[directory.FullName] = new Assembly[0];
            }
            else
            {

                //get all the files
                FileInfo[] fileInfos = directory.GetFiles(DLL_FILENAME_FILTER);
                // Collects only files that loaded; each LoadFrom raises AssemblyLoad, which clears
                // the shared type list so these assemblies appear on its next read.
                List<Assembly> assemblies = new List<Assembly>();

                //go down the list creating assemblies out of the files for inspection in a bit.
                foreach (FileInfo fi in fileInfos)
                {
                    //check to see if the particular filename is within the 'do-not-search' list.
                    if (!dllsToSkip.Contains(fi.Name.ToLower()))
                    {
                        //trap load exceptions when we're loading files.
                        try
                        {
                            //ok -- not in the do-not-search list, so go ahead and load the assembly.
                            Assembly newAssembly = Assembly.LoadFrom(fi.FullName);
                            // A file that fails to load, such as a native DLL, is skipped by the
                            // empty catch below without any log entry.
                            assemblies.Add(newAssembly);
                        }
                        catch
                        {
                            //on catching an exception, do nothing.
                        }
                    }
                }
                //convert to array the assembly list converted from the fileInfo list (and we know that the list will include the entry at the end of the dllsToSkip
                //iteration above.)
                loadedAssemblies[directory.FullName] = assemblies.ToArray();
            }

            // A directory that did not exist is cached as an empty array above, so it stays empty
            // for this path even if it is created later.
            return loadedAssemblies[directory.FullName];
		}



        /// <summary>
		/// finds all the types in the vector of FileInfo objects that are derived from the parent that is specified.
		/// </summary>
		/// <param name="parentClass">the Type object of the parent Class that the types being searched for are children of.</param>
		/// <param name="fileInfos">an array of fileinfo objects representing files to search for the children types within.</param>
		/// <returns>
		/// an array of types that are derived or inherit from the specific parent passed in and are found in the files specified by
		/// the file infos passed in.
		/// </returns>
		public static Type[] typesInherting(Type parentClass, FileInfo[] fileInfos)
		{
			// Unlike the directory overload, nothing is cached: every call loads each file again
			// through LoadFrom.
			List<Type> types = new List<Type>();

			//if the parent class is null, the calling method may not be checking the validity of the return types.
			if(fileInfos != null && parentClass != null)
			{
				//construct a new Finder that finds the types that are children of the parentClass parameter.
				Finder tempFinder;
                //go through the list of specified file infos.
				foreach(FileInfo fi in fileInfos)
				{
					try
					{
						// Each file gets its own single-assembly Finder, so no attribute filter
						// applies and abstract types are excluded.
						tempFinder = new Finder(parentClass, Assembly.LoadFrom(fi.FullName));
						types.AddRange(tempFinder.types());
					}
					catch(BadImageFormatException)
					{
					}
					catch(Exception) //handle weird errors here.
					{
					}
				}
			}
			// Files that fail to load or inspect are skipped, and null fileInfos or parentClass
			// gives an empty array.
			return types.ToArray();
        }

        #endregion

        #endregion

        /// <summary>
		/// provides access to the found types within the finder.
		/// </summary>
		/// <returns>an array of types that are hit from this finder's search criteria.</returns>
		public Type[] types()
		{
            // Clone makes a shallow copy: callers may rearrange or overwrite the array, but
            // typesList never changes after construction.
            return (Type[])typesList.Clone();
		}

		#region Static Search Methods

		/// <summary>
		/// finds all the sub classes and/or classes that implement the type specified as their parent class.
		/// </summary>
		/// <param name="parentClass">the parent type to search the assembly for children classes.</param>
		/// <param name="containingAssembly">the assembly to search within.</param>
		/// <returns>the type objects found within the assembly specifed that 
		/// implement or derive from the type specifed to search for.</returns>
		protected static Type[] subclassesInAssembly(Type parentClass, Assembly containingAssembly)
		{
            // Same search with no attribute filter.
            return subclassesInAssembly(null, parentClass, containingAssembly);
        }


        /// <summary>
        /// finds all the sub classes and/or classes that implement the type specified as their parent class.
        /// </summary>
        /// <param name="identifyingAttribute">The attribute identifying the type, by finding it, that should be 
        /// returned.</param>
        /// <param name="parentClass">the parent type to search the assembly for children classes.</param>
        /// <param name="containingAssembly">the assembly to search within.</param>
        /// <returns>the type objects found within the assembly specifed that 
        /// implement or derive from the type specifed to search for.</returns>
        protected static Type[] subclassesInAssembly(Type identifyingAttribute, Type parentClass, Assembly containingAssembly)
        {
            //if the assembly is null, we cannot find matching children, return an empty array.
            if (containingAssembly == null)
            {
                // A null assembly yields an empty array instead of an exception.
                return new Type[0];
            }
            //get all the types within the assembly.
            Type[] types = ContainedTypes(containingAssembly);

            //return the result of the find types method.
            return findTypes(identifyingAttribute, parentClass, types);
		}


        /// <summary>
        /// returns all of the publically available types in the containingAssembly representing explicitly public types, interface types, or value types.
        /// </summary>
        /// <param name="containingAssembly">Assembly to return all types available.</param>
        /// <returns>List of contained types.</returns>
        protected static Type[] ContainedTypes(Assembly containingAssembly)
        {
            //if the parameter is null, skip the search.
            if (containingAssembly == null)
            {
                // No assembly means no types, so callers can pass a null assembly without
                // checking.
                return new Type[0];
            }

            //trap exceptions that get thrown upon load of types,
            //which is buggy(?) in the API implementation.  I've checked this implementation against the real
            //.net API implementation, and it is 'buggy'.
            //so, this is the 'workaround'.
            Type[] types;
            // Every failure below is logged and yields an empty array, so one broken assembly
            // never stops a wider search.
            try
            {

                //Check to see if the containing assembly references TIME.Core -or any other TIME assembly at some point.
                //  If so, it won't be returned at all, because it is incompatible with this version.
                //  'version compatibility logic'
                if (VersionCompatibility.referencesTimeCore(containingAssembly) && !VersionCompatibility.sameTimeCore(containingAssembly))
                {
                    //no types (if the assembly references an incompatible version)
                    return new Type[0];
                }

                //an assembly being built dynamically gets all its types; any other dynamic assembly is ignored.
                if (containingAssembly is AssemblyBuilder)
                {
                    Module mod = containingAssembly.ManifestModule;
                    // For an assembly under construction, GetTypes is used, which also returns
                    // non-public types.
                    types = containingAssembly.GetTypes();
                }
                else if (!containingAssembly.IsDynamic)
                {
                    // Ordinary loaded assemblies contribute only their publicly visible types.
                    types = containingAssembly.GetExportedTypes();
                }
                else
                {
                    // Any other dynamic assembly is skipped, because GetExportedTypes is not
                    // supported on dynamic assemblies.
                    return new Type[0];
                }
                
            }
            catch (TypeLoadException e)
            {

                // Logged with the assembly's simple name only at debug level, so such a skip is
                // easy to miss.
                Log.WriteDebug(null, "While trying to load the assembly:" + containingAssembly.GetName().Name + " an error occured:" + Environment.NewLine + e.Message);
                return new Type[0];
            }
            catch (IOException e)
            {
                Log.WriteDebug(null, "While trying to load the assembly:" + containingAssembly.GetName().Name + " an error occured:" + Environment.NewLine + e.Message);
                return new Type[0];
            }
            catch (Exception e)
            {
                Log.WriteDebug(null, "While trying to load the assembly:" + containingAssembly.GetName().Name + " an error occured:" + Environment.NewLine + e.Message);
                return new Type[0];
            }

            // Reached only when the version check passed and one of the two type lists was read.
            return types;
        }


        /// <summary>
        /// goes through all the entries in the types array looking for types that are implementers/children of the parent class specified.
        /// </summary>
        /// <param name="identifyingAttribute">specific attribute to hit up for.</param>
        /// <param name="parentClass">the type to match found types against for deriving/implementing the parent.</param>
        /// <param name="theTypes">the array to search and examine types to determine whether there is a match.</param>
        /// <returns>an array of types that are derived from the parent or implementers of the parentclass</returns>
        public static Type[] findTypes(Type identifyingAttribute, Type parentClass, Type[] theTypes)
        {
            // This overload always excludes abstract types.
            return findTypes(identifyingAttribute, parentClass, theTypes, false);
        }


        /// <summary>
        /// goes through all the entries in the types enumerable looking for types that are implementers/children of the parent class specified.
        /// </summary>
        /// <param name="identifyingAttribute">specific attribute to hit up for.</param>
        /// <param name="parentClass">the type to match found types against for deriving/implementing the parent.</param>
        /// <param name="theTypes">the array to search and examine types to determine whether there is a match.</param>
        /// <param name="allowAbstract">whether we should return types that are abstract or not.</param>
        /// <returns>an array of types that are derived from the parent or implementers of the parentclass</returns>
        public static Type[] findTypes(Type identifyingAttribute, Type parentClass, IEnumerable<Type> theTypes, bool allowAbstract)
        {
            // A type is kept only when it passes all three tests below; e.g. with an interface as
            // parentClass, the interface itself is assignable but abstract, so it is dropped
            // unless allowAbstract is true.
            List<Type> foundTypes = new List<Type>(10);
            bool result;

            foreach (Type theType in theTypes)
            {
                // A null parentClass makes this false for every type, so the result is empty.
                result = inheritsImplementsOrEquals(theType, parentClass);

                //if an identifying attribute was specified, it must also have the attribute 
                if (identifyingAttribute != null)
                {
                    //need this in here because of odd loader issues.
                    try
                    {
                        // Passing true counts attributes declared on base classes as well.
                        result &= theType.GetCustomAttributes(identifyingAttribute, true).Length > 0;
                    }
                    catch
                    {
                        // A type whose attributes cannot be read is treated as lacking the
                        // attribute.
                        result = false;
                    }
                }
                // Interfaces count as abstract here, so they are kept only when allowAbstract is
                // true.
                result &= allowAbstract || !theType.IsAbstract;

                if (result)
                {
                    foundTypes.Add(theType);
                }
            }

            // The result keeps the order of theTypes.
            return foundTypes.ToArray();

        }

        #endregion


        #region find and instantiate types

        /// <summary>
        /// searches the current appdomain for types that derive from the specified parent class and returns
        /// a newly created instance of each discovered type.
        /// </summary>
        /// <param name="parentClass">the parent class to search for types derived from.</param>
        /// <returns>an arraylist containing an instance of each type found.</returns>
        public static ArrayList findTypesAndInstanciate(Type parentClass)
        {
            // Uses the shared-list search, so abstract types are already excluded.
            ArrayList results = new ArrayList();

            foreach (Type foundType in typesInherting(parentClass))
            {
                // Types marked with the ignore attribute are found but not instantiated.
                if (!TIME.Core.Metadata.IgnoreAttribute.HasIgnoreAttribute(foundType))
                {
                    // Requires a public parameterless constructor; if CreateInstance throws, the
                    // exception reaches the caller and no partial list is returned.
                    results.Add(Activator.CreateInstance(foundType));
                }
            }

            return results;
        }

        #endregion



        #region type worksWith methods

        /// <summary>
        /// Filters this finder's types by their WorksWith attributes; inherit controls whether
        /// attributes on base classes count.
        /// </summary>
        public Type[] typesWorkingWith(Type targetType, bool inherit)
        {
            return compatibleTypes(targetType, types(), false, inherit);
        }

        /// <summary>
        /// Defaults to a non-exact match with inherited attributes counted.
        /// </summary>
        public Type[] typesWorkingWith(Type targetType)
        {
            return compatibleTypes(targetType, types(), false, true);
        }

        /// <summary>
        /// Passes both flags through to compatibleTypes unchanged.
        /// </summary>
        public Type[] typesWorkingWith(Type targetType, bool ExactMatch, bool inherit)
        {
            return compatibleTypes(targetType, types(), ExactMatch, inherit);
        }

        /// <summary>
        /// Same defaults as typesWorkingWith(Type), applied to any array.
        /// </summary>
        public static Type[] compatibleTypes(Type testType, Type[] typesToCheck)
        {
            return compatibleTypes(testType, typesToCheck, false, true);
        }

        /// <summary>
        /// returns those types in the array provided which are compatible with the Type specified.
        /// </summary>
        /// <param name="testType">test type to compare equality against in the types-to-check</param>
        /// <param name="typesToCheck">array of types to test for compatibility with each other.</param>
        /// <param name="exactMatch">if True, only those TIME.Core.Metadata.WorksWithAttribute whose underlying Type are an exact match for
        /// the parameter <c>testType</c> will be considered.  Otherwise, if exact match is false, inherited subtypes are considered to be a match.</param>
        /// <returns></returns>
        public static Type[] compatibleTypes(Type testType, Type[] typesToCheck, bool exactMatch, bool inherit)
        {
            // Keeps the order of typesToCheck, and each type is added at most once, however many
            // of its attributes match.
            List<Type> toReturn = new List<Type>(5);
            foreach (Type checkType in typesToCheck)
            {
                if (compatibleType(testType, checkType, exactMatch, inherit))
                {
                    toReturn.Add(checkType);
                }
            }
            return toReturn.ToArray();
        }

        /// <summary>
        /// Defaults to a non-exact match with inherited attributes counted.
        /// </summary>
        public static bool compatibleType(Type testType, Type compatibleWith)
        {
            return compatibleType(testType, compatibleWith, false, true);
        }

        /// <summary>
        /// True when compatibleWith has a WorksWith attribute naming testType or, unless
        /// exactMatch, naming any class or interface testType is assignable to; e.g. an attribute
        /// naming Stream accepts FileStream when exactMatch is false.
        /// </summary>
        public static bool compatibleType(Type testType, Type compatibleWith, bool exactMatch, bool inherit)
        {
            try
            {
                // IsDefined avoids building attribute instances for types that have none.
                if (compatibleWith.IsDefined(typeof(TIME.Core.Metadata.WorksWithAttribute), inherit))
                {
                    TIME.Core.Metadata.WorksWithAttribute[] attributes = (TIME.Core.Metadata.WorksWithAttribute[])compatibleWith.GetCustomAttributes(typeof(TIME.Core.Metadata.WorksWithAttribute), inherit);
                    foreach (TIME.Core.Metadata.WorksWithAttribute a in attributes)
                    {
                        // Exact type identity; a subtype can pass only through the test below.
                        if (a.Type == testType)
                        {

                            return true;
                        }
                        // The attribute's type must be the ancestor: testType being an ancestor of
                        // a.Type does not count.
                        if (!exactMatch && inheritsImplementsOrEquals(testType, a.Type))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (System.IO.FileLoadException)
            {
                //GetCustomAttributes has bugs, so put in a sloppy catch block here.
            }
            catch (System.IO.FileNotFoundException)
            {
                //GetCustomAttributes has bugs, so put in a sloppy catch block here.
            }
            catch (System.TypeLoadException)
            {
                //GetCustomAttributes has bugs, so put in a sloppy catch block here.
            }
            catch (Exception e)
            {
                // Unexpected errors are written to standard error before being wrapped with the
                // type's name and rethrown.
                Console.Error.WriteLine(e.GetType().ToString());
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(e.StackTrace);
                Console.Error.WriteLine(e.TargetSite.ToString());
                Console.Error.WriteLine(e.Source);
                throw new Exception("Error examining type " + compatibleWith.Name, e);
            }
            // Also reached after the three caught loading failures above, so those types count as
            // incompatible.
            return false;
        }

        /// <summary>
        /// Uses the object's runtime type with the default non-exact, inherited test; a null object
        /// throws.
        /// </summary>
        public static bool compatibleType(Type testType, Object compatibleWith)
        {
            return compatibleType(testType, compatibleWith.GetType());
        }

        private static bool inheritsImplementsOrEquals(Type childType, Type parentType)
        {
            if (childType == null || parentType == null)
                return false;
            // IsAssignableFrom covers equality, base classes and implemented interfaces; null
            // arguments give false instead of throwing.
            return parentType.IsAssignableFrom(childType);
        }
        #endregion

        /// <summary>
        /// locates the type that is closest to the specified work with attribute. (Closest as in, the work with attribute specifies an
        /// object that is the manual child (as opposed to grandchild) of the specified Type we're searching with.
        /// </summary>
        /// <param name="workingWith">The working with type to look the type up for.</param>
        /// <param name="possibles">possible types to search</param>
        /// <returns>the type that is the manual child of the type specified in the working with attribute, or null if none match the criteria.</returns>
        public static Type findClosestType(Type workingWith, IEnumerable<Type> possibles)
        {
            // Picks the candidate whose WorksWith attribute names the nearest ancestor of
            // workingWith, as scored by calcDistance.
            Type closest = null;
            // Starting at Int32.MaxValue means unrelated attributes, which score Int32.MaxValue,
            // never win, so null is returned when no candidate is related.
            int distMin = Int32.MaxValue;

            foreach (Type possible in possibles)
            {
                // Passing true also reads WorksWith attributes inherited from the candidate's base
                // classes.
                TIME.Core.Metadata.WorksWithAttribute[] attributes = (TIME.Core.Metadata.WorksWithAttribute[])possible.GetCustomAttributes(typeof(TIME.Core.Metadata.WorksWithAttribute), true);
                foreach (TIME.Core.Metadata.WorksWithAttribute a in attributes)
                {
                    int dist = calcDistance(workingWith, a.Type);
                    // Strict comparison: on a tie, the candidate met first in possibles is kept.
                    if (dist < distMin)
                    {
                        closest = possible;
                        distMin = dist;
                    }
                }
            }
            return closest;
        }
        /// <summary>
        /// returns the number of subtypes currently between the two Types specified.  If the subtype is the immediate subtypes
        /// returns 0.  If the subtype has no lineage in common with the parent, returns Int32.MaxValue (2147483647)
        /// </summary>
        /// <param name="subtype">subtype to calculate</param>
        /// <param name="parent">parent to traverse up.</param>
        /// <returns>the 'distance' in immediate sub-types.</returns>
        public static int calcDistance(Type subtype, Type parent)
        {
            // Counts steps up the base-class chain from subtype to parent; e.g. for C derived from
            // B derived from A, calcDistance(C, A) steps C to B (1), then B to A (2), and returns
            // 2, while calcDistance(A, A) returns 0.
            int dist = 0;
            Type laterParent = subtype;
            // Any interface scores 1 without checking whether subtype implements it.
            if (parent.IsInterface)
            {
                dist = 1;
            }
            else if (parent == typeof(object))
            {
                // object sits above every class, so it scores just below the unrelated value and
                // loses to any nearer ancestor.
                dist = Int32.MaxValue - 1;
            }
            else
            {
                // Stops at parent or at the top of the chain, where BaseType is null.
                while (laterParent != parent && laterParent.BaseType != null)
                {
                    dist++;
                    laterParent = laterParent.BaseType;
                }
                if (parent != laterParent)
                {
                    // The walk reached the top without meeting parent, so the types count as
                    // unrelated.
                    dist = Int32.MaxValue;
                }
            }
            return dist;
        }
    }

    /// <summary>
    /// dictionary that is a type-type pairs, permitting queries of closest type, when closest is a sub-type of a specific type in the key.
    /// </summary>
    public class TypeToTypeDictionary : DictionaryBase
    {
        /// <summary>
        /// returns the value for the exact type provided in the parameter as the key exclusively.
        /// </summary>
        public Type this[Type keyType]
        {
            get
            {
                // A missing key gives null, because the Hashtable behind DictionaryBase returns
                // null for absent keys.
                return (Type)Dictionary[keyType];
            }
            set
            {
                Dictionary[keyType] = value;
            }
        }

        /// <summary>
        /// checks whether the specified type is an exact match for the key specified.
        /// </summary>
        /// <param name="keyType">the key in the collection to check for reference equality. type instances compare to same reference.</param>
        /// <returns>a bool determining whether an exact match is found in the keys for the type specified.</returns>
        public bool containsKey(Type keyType)
        {
            // Exact key only; a subtype of a stored key does not count.
            return Dictionary.Contains(keyType);
        }


        /// <summary>
        /// searches for the key in the collection that 'contains' or is a parent to the specified subtype.  Uses the 'IsAssignableType' method
        /// in the Type for this type's query, see the .NET documentation for more information.
        /// </summary>
        /// <param name="type">the child type to search for a parent to in the keys.</param>
        /// <returns>a value indicating whether the child type specified has a parent key in the dictionary.</returns>
        public bool containsKeyOrParent(Type type)
        {
            // Keys are enumerated in hash-table order, not in insertion order.
            foreach (Type parent in Dictionary.Keys)
            {
                //the key (parent) must be assignable from the child type
                if (parent.IsAssignableFrom(type))
                {
                    // True as soon as any key is the type itself, a base class of it, or an
                    // interface it implements.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// returns the Parent that 'is-a' (can be assigned from) the child type provided in the type argument.
        /// </summary>
        /// <param name="type">the child type to search for the parent in the keys in this collection.</param>
        /// <returns>the parent type that is assignable from the child type specified.</returns>
        public Type getParentType(Type type)
        {
            // If several keys are ancestors of type, the one returned depends on hash-table order,
            // not on how close the key is.
            foreach (Type parent in Dictionary.Keys)
            {
                //the key (parent) must be assignable from the child type
                if (parent.IsAssignableFrom(type))
                {
                    return parent;
                }
            }
            // Null when no key is an ancestor of type.
            return null;
        }
    }

    /// <summary>
    /// dictionary that is a type to types pairs.
    /// </summary>
    public class TypeToTypesDictionary : DictionaryBase
    {
        /// <summary>
        /// returns the value for the exact type provided in the parameter as the key exclusively.
        /// </summary>
        public Type[] this[Type keyType]
        {
            get
            {
                // A missing key gives null rather than an exception.
                return (Type[])Dictionary[keyType];
            }
            set
            {
                Dictionary[keyType] = value;
            }
        }

        /// <summary>
        /// Exact key only; unlike TypeToTypeDictionary, there is no ancestor lookup here.
        /// </summary>
        public bool containsKey(Type keyType)
        {
            return Dictionary.Contains(keyType);
        }
    }

    /// <summary>
    /// A generic version of the finder, intended to find implementers of the specific type in the angled brackets.
    /// </summary>
    /// <typeparam name="T">Which class of object should be found and instatiated.</typeparam>
    public class GenericFinder<T> : Finder where T : class
    {
        /// <summary>
        /// Constructs a generic finder that is able to return an array of the specified type.
        /// </summary>
        public GenericFinder()
            : base(typeof(T))
        {

        }

        /// <summary>
        /// Builds a List of available types of the given type.
        /// </summary>
        /// <returns></returns>
        public static List<T> FindAndInstantiateTypes()
        {
            // Builds a finder over the shared list for T, so abstract types are already excluded.
            GenericFinder<T> finder = new GenericFinder<T>();

            List<T> results = new List<T>();

            foreach (Type foundType in finder.types())
            {
                // A type without a public parameterless constructor throws MissingMethodException
                // and is skipped; any other exception from creation propagates.
                try
                {
                    if (!TIME.Core.Metadata.IgnoreAttribute.HasIgnoreAttribute(foundType))
                    {
                        // Every found type is assignable to T, so the as-cast yields the instance
                        // itself.
                        results.Add(Activator.CreateInstance(foundType) as T);
                    }
                }
                catch (MissingMethodException)
                {
                    /* no action on missing methods, e.g. purely static classes, doesn't need to be 
                     * instantiated          */
                }
            }
            return results;
        }
    }

    /// <summary>
    /// Finds FileIO types, from the shared list or from one assembly, and keeps one instance of
    /// each usable DataFileIO type in fileFilters. The methods below match those instances by
    /// extension or by data type and hand out fresh copies.
    /// </summary>
    public class IOFinder : Finder, IDisposable
    {

        /// <summary>
        /// public accessor to the file filter instances that this finder is configured to utilize/build.
        /// </summary>
        public DataFileIO[] fileFilters;

        /// <summary>
        /// the resource indicating whether the finder has been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Searches the shared list and fills fileFilters, then subscribes so the filters are
        /// rebuilt on every later assembly load until Dispose.
        /// </summary>
        public IOFinder()
            : base(typeof(FileIO))
        {
            //make sure we have the filters initialised.
            InitialiseFileFilters();
            // The subscription keeps this finder reachable from the AppDomain, so it stays alive
            // until Dispose detaches it.
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
        }

        /// <summary>
        /// Only the given assembly is searched, and no assembly-load subscription is made, so
        /// fileFilters stays as built here.
        /// </summary>
        public IOFinder(Assembly lookInAssembly)
            : base(typeof(FileIO), lookInAssembly)
        {
            InitialiseFileFilters();
        }

        /// <summary>
        /// Disposes of this resource, detaching it from the application domain's assembly load event.
        /// </summary>
        public void Dispose()
        {
            //it is completely safe to call a dispose multiple times.
            Dispose(!disposed);
            //flip indicator.
            disposed = true;

        }

        /// <summary>
        /// Called either to logically dispose of this object, or to remove the bindings from this
        /// object to manage memory.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first Dispose call passes true, so the handler is removed once. Removal
            // works with a new delegate because delegates over the same target and method compare
            // equal, and removing one never added, as after the single-assembly constructor, does
            // nothing.
            if (disposing)
            {

                //kill the handle on the currentdomain.
                AppDomain.CurrentDomain.AssemblyLoad -= new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);
            }
        }

        #region Public Methods

        /// <summary>
        /// gets a file filter instance for the provided file extension, or returns null if the extension
        /// specified has no filter instance.
        /// </summary>
        /// <param name="extension">the filter extension to get this file filter for.</param>
        /// <returns></returns>
        public DataFileIO filterFor(String extension)
        {
            // Returns a new instance of the first matching type in fileFilters order, so callers
            // never share the cached instance.
            foreach (DataFileIO fio in fileFilters)
            {
                if (compatibleExtension(fio, extension))
                {
                    // Every type in fileFilters has a public parameterless constructor, since
                    // InitialiseFileFilters admits no others.
                    return (DataFileIO)Activator.CreateInstance(fio.GetType()); 
                }
            }
            // Null when no filter matches the extension.
            return null;
        }

        /// <summary>
        /// indicates whether this io finder has a filter for the specified extension.
        /// </summary>
        /// <param name="extension">file extension to test and return true if exists, false if not.</param>
        /// <returns>whether or not this finder has found a finder instance for the specified extension.</returns>
        public bool hasFilterFor(String extension)
        {
            // Same test as filterFor, without creating an instance.
            foreach (DataFileIO fio in fileFilters)
            {
                if (compatibleExtension(fio, extension))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// compares the specified file extension, as well as the file name extension, and determines
        /// whether the file filter instance specified is a compatible match or not.  This method
        /// ignores case.
        /// </summary>
        /// <param name="io">The file filter io instance to operate with.</param>
        /// <param name="extension">the extension of the file to compare with.</param>
        /// <returns>whether the specified extension is compatible with this instance or not.</returns>
        public bool compatibleExtension(DataFileIO io, String extension)
        {
            // Both sides are upper-cased, so case does not matter, but the extension must
            // otherwise equal filter() exactly; a null extension throws.
            return io.filter().ToUpper().Equals(extension.ToUpper());
        }




        #endregion

        /// <summary>
        /// gets a file filter instance for a data type.
        /// </summary>
        /// <param name="dataType">the datatype to get the file filter instances for, for saving with that data type.</param>
        /// <returns></returns>
        public DataFileIO[] filtersFor(Type dataType)
        {
            // This local list shadows the fileFilters field, which is only read here.
            List<DataFileIO> fileFilters = new List<DataFileIO>();
            foreach (DataFileIO io in this.fileFilters)
            {
                // Each instance's worksWith decides whether it handles the data type.
                if (io.worksWith(dataType))
                {
                    // A fresh instance each time, so results share nothing with fileFilters or
                    // with earlier calls.
                    fileFilters.Add((DataFileIO)Activator.CreateInstance(io.GetType()));
                }
            }
            return fileFilters.ToArray();
        }

        /// <summary>
        /// calls filtersFor(Type) for all types in the list specified and returns the union of those instances found for all types.  No duplicate
        /// instances are returnes (eg, if two types both work with the same kind of DataFileIO instance, only one instance is returned).
        /// </summary>
        /// <param name="types">the types to get file filtersets for.</param>
        /// <returns></returns>
        public DataFileIO[] filtersFor(IEnumerable<Type> types)
        {
            // Results keep first-seen order across the given types.
            List<DataFileIO> fileFilters = new List<DataFileIO>(5);
            foreach (Type type in types)
            {
                foreach (DataFileIO io in filtersFor(type))
                {
                    // Duplicates are decided by Contains, which uses DataFileIO's Equals on the
                    // fresh instances returned by filtersFor(Type).
                    if (!fileFilters.Contains(io))
                    {
                        fileFilters.Add(io);
                    }
                }
            }
            return fileFilters.ToArray();
        }




        /// <summary>
        /// gets a datafileio specified by the filter string provided.
        /// </summary>
        /// <param name="filter">a filter of the format specified by the filterString in the dataFileIO class.</param>
        /// <param name="dataFileIOS">the datafileio types in question</param>
        /// <returns></returns>
        public DataFileIO dataFileIOFor(String filter, DataFileIO[] dataFileIOS)
        {
            //can be null
            foreach (DataFileIO fileIO in dataFileIOS)
            {
                // Case-sensitive, unlike compatibleExtension, and returns the instance from
                // dataFileIOS itself rather than a copy; null when none match.
                if (fileIO.filter().Equals(filter))
                {
                    return fileIO;
                }
            }
            //means there is an 'all' filter, and we are set with a file type.
            return null;
        }


        #region constructors

        /// <summary>
        /// initialises the file filters array to contain all the file filters discovered by
        /// the types method.
        /// </summary>
        public void InitialiseFileFilters()
        {
            // Rebuilds fileFilters from the types captured when the finder was constructed, so a
            // rebuild after an assembly load makes fresh instances of those same types.
            List<DataFileIO> filtersList = new List<DataFileIO>(10);
            //now we have a list of all the dataFileIO objects inside dataFileIOTypes
            //take each one, reflect it, and find the ones that have a default constructor
            //and add them to the public DataFileIO array that this finder contain.
            System.Reflection.ConstructorInfo constructorInfo;

            foreach (Type fileIOType in types())
            {
                if (!TIME.Core.Metadata.IgnoreAttribute.HasIgnoreAttribute(fileIOType))
                {
                    // GetConstructor with EmptyTypes finds only a public parameterless instance
                    // constructor; types without one are left out.
                    constructorInfo = fileIOType.GetConstructor(Type.EmptyTypes);
                    if (constructorInfo != null)
                    {
                        // The constructor runs here; if it throws, the exception propagates and
                        // fileFilters keeps its previous array.
                        Object fileIOInstance = constructorInfo.Invoke(new Object[] { });
                        // Found types are FileIO types; only those that are also DataFileIO are
                        // kept.
                        if (fileIOInstance is DataFileIO)
                        {
                            DataFileIO dataFileIOInstance = (DataFileIO)fileIOInstance;
                            filtersList.Add(dataFileIOInstance);
                        }
                    }
                }
            }

            //convert to array and return
            this.fileFilters = filtersList.ToArray();
        }
        #endregion

        /// <summary>
        /// Returns the filter string for the specified DataFileIO array, essentially calling each DataFileIO's filter
        /// string methods to build the total filter array and returning the string once built.
        /// </summary>
        /// <param name="filters"></param>
        /// <param name="includeCombinationFilter"></param>
        /// <returns></returns>
        public string filterStringFor(DataFileIO[] filters, bool includeCombinationFilter)
        {
            // Builds a dialog filter of description and pattern pairs separated by '|', optionally
            // preceded by one entry that matches every listed extension.
            String result;
            String filtersString = "";
            String csvFilter = "";
            foreach (DataFileIO io in filters)
            {
                // A filter whose FilterString contains the CSV reader's filter is held back and
                // inserted at the front below, so it is listed first.
                if (io.FilterString.Contains(TIME.DataTypes.IO.RealCSVFileReader.Filter))
                {
                    csvFilter = io.FilterString + '|';
                }
                else
                {
                    // Each pair ends with '|'; the last one is trimmed at the end.
                    filtersString = filtersString + io.FilterString + '|';
                }
            }
            //Remove the csv filter and put it where it belongs in the string (and make sure it's there first!)
            filtersString = filtersString.Insert(0, csvFilter);

            // The combined entry's label lists each filter() value.
            String combination = "All Known Files (";
            int i = 0;
            foreach (DataFileIO io in filters)
            {
                i++;
                combination = combination + io.filter() + "; ";
            }
            //if their are no extensions, just bail right away.
            if (i == 0)
            {
                // No filters means an empty string, whatever includeCombinationFilter says.
                return "";
            }

            //strip last bit extra
            if (combination != "")
            {
                combination = combination.TrimEnd(new char[] { ';', ' ' });
            }

            combination += ")|";
            foreach (DataFileIO io in filters)
            {
                // Builds the pattern half; e.g. filters with filter() values .a and .b give
                // *.a;*.b; which the trim below turns into *.a;*.b.
                combination = combination + "*" + io.filter() + ";";

            }
            //strip last bit extra
            if (combination != "")
            {
                combination = combination.TrimEnd(new char[] { ';' });
            }

            // The combined entry comes first, joined to the individual pairs by '|'.
            if (includeCombinationFilter)
            {
                result = combination + "|" + filtersString;
            }
            else
            {
                result = filtersString;
            }

            //strip last bit extra
            if (result != "")
            {
                // Removes the '|' left after the last pair.
                result = result.TrimEnd(new char[] { '|' });
            }
            return result;
        }

        /// <summary>
        /// returns a filter string containing the file filters for the specified DataFileIO array.  Includes only those representing
        /// the filters specified in the string array provided to the method.
        /// </summary>
        /// <param name="extensions">the extensions to include in the filter string.</param>
        /// <returns></returns>
        public string filterStringFor(String[] extensions)
        {
            // Adds pairs only for extensions with a known filter; unknown extensions are dropped,
            // so an empty result means none matched.
            String result = "";
            DataFileIO io;
            foreach (String extension in extensions)
            {
                io = filterFor(extension);
                if (io != null)
                {
                    // e.g. description() D and filter() .e give D(.e) |*.e| for this extension.
                    result += io.description() + "(" + io.filter() + ") |*" + io.filter() + "|";
                }
            }
            //strip last bit extra
            if (result != "")
            {
                result = result.TrimEnd(new char[] { '|' });
            }
            return result;
        }

        /// <summary>
        /// reinitialises the filters when a new assembly is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Runs on every assembly load in the AppDomain, on whichever thread caused it, and
            // refills fileFilters from this finder's existing type list.
            InitialiseFileFilters();
        }
    }
}
