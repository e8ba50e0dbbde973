/*
 * Keeps a list of assembly file paths for one named register under Software\TIME in the current
 * user's registry hive, loads those assemblies, and answers type queries over them. The
 * constructor first probes whether the process can write under HKEY_LOCAL_MACHINE\SOFTWARE, then
 * reads each prefixed value of the current user's key and loads the named file. Three stores move
 * together: assemblyNamesCurrentUser, assembliesDict and the registry values; add and remove
 * change the in-memory pair, then append or rewrite registry values before calling the inherited
 * notify. DefaultModelRegistry picks the register name for the running executable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Microsoft.Win32;
using TIME.Core;
using System.Security.AccessControl;
using System.Security.Principal;

namespace TIME.Management
{
    /// <summary>
    /// Private helper class for internal TIME use.
    /// </summary>
    public class Register : Subject
        , ITypeFinder
    {
        /// <summary>
        /// Prefix of the registry value names that hold assembly paths, numbered from 1 (Assembly1,
        /// Assembly2, ...). findKey resets _rootValueName to this on every call, so a value set
        /// through rootValueName lasts only until the next registry access.
        /// </summary>
        protected const string DEFAULT_ROOT_VALUE_NAME_KEY = "Assembly";

        //two constants used for testing purposes, specfiy a string that's unique to the register being used,
        //typically these could be the usual subject of the tests (I.E. rainfall for the rainfall tests),
        //they are used to clean up the registry after the test
        internal const string DummyRegistryKeyForTestingPurposes = "DummyRegistryKeyForTestingPurposes1";
        /// <summary>
        /// add accepts either dummy name without a file on disk and maps it to the executing
        /// assembly, so a test can register a name that has no real file behind it.
        /// </summary>
        internal const string SecondDummyRegistryKeyForTestingPurposes = "DummyRegistryKeyForTestingPurposes2";

        /// <summary>
        /// Set once in the constructor from havePermission; findKey reads it to decide whether the
        /// LocalMachine key may be created or opened for writing.
        /// </summary>
        private readonly bool _localAdmin;
        protected string _keyName;
        protected string _rootValueName;
        /// <summary>
        /// Keyed by normalised file path, or by FullName for assemblies with no file location; the
        /// list and this dictionary can each hold names the other lacks.
        /// </summary>
        protected Dictionary<string, Assembly> assembliesDict;
        /// <summary>
        /// Names in the order they were read or added; this order sets the numbering when the
        /// registry values are rewritten.
        /// </summary>
        protected List<string> assemblyNamesCurrentUser;

        public Register(string keyName)
        {
            assemblyNamesCurrentUser = new List<string>(10);
            assembliesDict = new Dictionary<string, Assembly>(4);
            _keyName = keyName;
            // Must run before findAll, because findKey consults _localAdmin.
            _localAdmin = havePermission();
            // Opens the current user's key, creating it if absent, and loads each listed file; a
            // missing file or one that fails to load is logged, not thrown.
            findAll(Registry.CurrentUser, assemblyNamesCurrentUser);
        }

        public Dictionary<string, Assembly> AssembliesDict
        {
            get { return assembliesDict; }
        }

        public bool localAdmin
        {
            get { return _localAdmin; }
        }

        public string rootValueName
        {
            get { return _rootValueName; }
            set { _rootValueName = value; }
        }

        public string keyName
        {
            get { return _keyName; }
        }

        /// <summary>
        /// Counts names in the current-user list, not loaded assemblies: dynamic assemblies added
        /// by value are not counted, while a file that failed to load is.
        /// </summary>
        public int Count
        {
            get
            {
                return assemblyNamesCurrentUser.Count;
            }
        }

        /// <summary>
        /// Concatenates per-assembly results in dictionary order; an assembly whose image is
        /// rejected contributes nothing rather than ending the scan.
        /// </summary>
        public Type[] getAllTypes(Type parent)
        {
            List<Type> types = new List<Type>(10);
            Assembly[] assemblies = allAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                types.AddRange(getAllTypes(assembly, parent));
            }
            return types.ToArray();
        }

        /// <summary>
        /// Both checks must pass: the ACL check on HKLM\SOFTWARE, then a real write and delete of a
        /// throwaway value under SOFTWARE\TIME. Any exception in either step, including one from a
        /// null key returned by the writable open, gives false.
        /// </summary>
        public bool havePermission()
        {
            try
            {
                using (RegistryKey regKeyLocalMachineWithData = Registry.LocalMachine.OpenSubKey("SOFTWARE"))
                {
                    if (regKeyLocalMachineWithData == null)
                    {
                        return false;
                    }
                    if (!TestPermissions(regKeyLocalMachineWithData))
                    {
                        return false;
                    }
                }

                using (RegistryKey LocalMachineWithData = Registry.LocalMachine.OpenSubKey("SOFTWARE", true))
                using (RegistryKey timeKey = LocalMachineWithData.CreateSubKey("TIME"))
                {
                    string dummyKey = "TestKey";
                    // CreateSubKey leaves the TIME key in place even after the test value is
                    // deleted.
                    timeKey.SetValue(dummyKey, 1);
                    timeKey.DeleteValue(dummyKey, false);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// True when some access rule on the key names one of the current user's groups and grants
        /// all four of SetValue, CreateSubKey, Delete and ReadPermissions; a rule granting only
        /// some of them does not count. Explicit and inherited rules are both read, as NTAccount
        /// names so they compare with the translated group.
        /// </summary>
        private bool TestPermissions(RegistryKey registryKey)
        {
            if (registryKey == null)
            {
                return false;
            }
            var WindowsID = WindowsIdentity.GetCurrent();
            if (WindowsID == null)
            {
                return false;
            }
            var groups = WindowsID.Groups;
            if (groups == null)
            {
                return false;
            }
            var rules = registryKey.GetAccessControl(AccessControlSections.Access).GetAccessRules(true, true, typeof(NTAccount));
            var returnValue = false;
            foreach (AuthorizationRule rule in rules)
            {
                var ritem = rule as RegistryAccessRule;
                if (ritem != null)
                {
                    foreach (IdentityReference group in groups)
                    {
                        if (group.Translate(typeof(NTAccount)) == ritem.IdentityReference &&
                            (ritem.RegistryRights & (RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.Delete | RegistryRights.ReadPermissions)) == (RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.Delete | RegistryRights.ReadPermissions))
                        {
                            returnValue = true;
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Resolves Software\TIME\&lt;keyName&gt; under the given hive. For LocalMachine without
        /// admin rights it returns the existing key opened read-only, or null if absent; every
        /// other case returns CreateSubKey's writable key, creating the path if needed. The caller
        /// must close the returned key.
        /// </summary>
        protected RegistryKey findKey(RegistryKey rootKey)
        {

            string software = "Software";
            string softwarename = "TIME";
            if (rootKey == Registry.LocalMachine)
            {
                // Registry names are case-insensitive, so both spellings reach the same key.
                software = software.ToUpper();
            }

            string pathName = software + "\\" + softwarename + "\\" + _keyName;
            _rootValueName = DEFAULT_ROOT_VALUE_NAME_KEY;
            RegistryKey key = rootKey.OpenSubKey(pathName);

            if (key == null)
            {
                if (rootKey == Registry.LocalMachine && !_localAdmin)
                {
                    // if the registry key doesn't exist under LocalMachine and we
                    // don't have permission to create it, then signal that
                    return null;
                }
            }
            else if (rootKey == Registry.LocalMachine && !_localAdmin)
            {
                return key;
            }
            // A key opened read-only is closed and reopened writable through CreateSubKey.
            if (key != null)
            {
                key.Close();
            }
            return rootKey.CreateSubKey(pathName);
        }

        /// <summary>
        /// Only CurrentUser is mapped; All and any other scope throw, which is why remove turns All
        /// into CurrentUser before calling here.
        /// </summary>
        protected RegistryKey findKey(RegisterScope scope)
        {
            RegisterScope s = scope;
            switch (s)
            {
                case RegisterScope.CurrentUser:
                    return findKey(Registry.CurrentUser);
                default:
                    throw new ArgumentException("Can't find key for scope", "scope");
            }
        }
        
        /// <summary>
        /// Values without the prefix are ignored. Each value's text goes to add, which normalises
        /// it and skips names already loaded, so a path listed twice is kept once.
        /// </summary>
        protected void findAll(RegistryKey rootKey, List<string> assemblyNames)
        {
            RegistryKey key = findKey(rootKey);
            if ( key != null) 
            { // Key exists
                foreach (string valueKey in key.GetValueNames())
                {
                    if (valueKey.StartsWith(_rootValueName))
                    {
                        string assemblyName = key.GetValue(valueKey).ToString();
                        add(assemblyName, assemblyNames); 
                    }
                }
                key.Close();
            }
        }

        /// <summary>
        /// Rebuilds the key instead of deleting one value: all values are cleared and the remaining
        /// names rewritten from 1 upward, so numbering stays contiguous. Example: list [a, b, c],
        /// removing b leaves Assembly1=a, Assembly2=c.
        /// </summary>
        public void remove(string assembly, RegisterScope scope, bool notify)
        {
            assembly = processAssemblyNameArgument(assembly);
            if (scope == RegisterScope.CurrentUser || scope == RegisterScope.All)
            {
                assemblyNamesCurrentUser.Remove(assembly);
            }

            // The dictionary entry goes only once the name has left the list, so a scope that
            // leaves it listed keeps the assembly loaded.
            if (!assemblyNamesCurrentUser.Contains(assembly))
            {
                assembliesDict.Remove(assembly);
            }

            RegisterScope registryScope = scope == RegisterScope.All ? RegisterScope.CurrentUser : scope;
            clearRegistryKey(registryScope);

            buildRegistryFromAssemblyNames(registryScope);
            if (notify)
            {
                this.notify();
            }
        }
        
        public void remove(string assembly, RegisterScope scope)
        {
            remove(assembly, scope, true);
        }

        // removes an assembly by value (file location) from a certain register
        public void remove(Assembly assembly, RegisterScope scope, bool notify)
        {
            string assemblyLocation;
            try
            {
                // Location throws NotSupportedException for dynamic assemblies; add stored those
                // under FullName and never wrote them to the registry, so only the dictionary
                // entry is dropped.
                assemblyLocation = assembly.Location;
                remove(assemblyLocation, scope, notify);
            }
            catch (NotSupportedException)
            {
                assemblyLocation = assembly.FullName;
                assembliesDict.Remove(assemblyLocation);
                if (notify)
                {
                    this.notify();
                }
            }

            
        }

        /// <summary>
        /// Normalising here and again inside remove gives the same result, since a lower-cased name
        /// stays unchanged.
        /// </summary>
        public void remove(string assembly)
        {
            assembly = processAssemblyNameArgument(assembly);
            remove(assembly, RegisterScope.CurrentUser);
        }

        /// <summary>
        /// Example: on a case-insensitive file system with Dir\Rain.dll present, both checks find
        /// the file and the name becomes dir\rain.dll. A name that is not an existing file is
        /// lower-cased as well.
        /// </summary>
        private static string processAssemblyNameArgument(string assembly)
        {
            // names ignore case, as Windows paths do; a file that only its own spelling finds
            // (a case-sensitive file system) keeps its case
            return File.Exists(assembly) && !File.Exists(assembly.ToLower()) ? assembly : assembly.ToLower();
        }

        /// <summary>
        /// A scope other than CurrentUser throws in findKey before anything is deleted.
        /// </summary>
        protected void clearRegistryKey(RegisterScope whereTo)
        {
            using (RegistryKey key = findKey(whereTo))
            {
                clearRegistryKey(key);
            }
        }
        /// <summary>
        /// Deletes every value, including ones without the prefix; subkeys stay. A null key, as
        /// findKey returns for an absent LocalMachine key without rights, does nothing.
        /// </summary>
        protected static void clearRegistryKey(RegistryKey key)
        {
            if (key != null)
            {
                string[] valueNames = key.GetValueNames();
                foreach (string valueName in valueNames)
                {
                    key.DeleteValue(valueName);
                }
            }
        }

        /// <summary>
        /// Both hive keys are resolved before the switch, so with admin rights the LocalMachine key
        /// is created even for scope CurrentUser. A scope outside the two cases clears nothing, yet
        /// the dictionary is still pruned against the unchanged list and notify still runs.
        /// </summary>
        public void removeAll(RegisterScope whereFrom)
        {
            RegistryKey cu = findKey(Registry.CurrentUser);
            RegistryKey lm = findKey(Registry.LocalMachine);
            switch (whereFrom)
            {
                case RegisterScope.CurrentUser:
                    clearRegistryKey(cu);
                    assemblyNamesCurrentUser.Clear();
                    break;
                case RegisterScope.All:
                    clearRegistryKey(cu);
                    clearRegistryKey(lm);
                    assemblyNamesCurrentUser.Clear();
                    break;
            }
            if (cu != null) cu.Close();
            if (lm != null) lm.Close();

            // Keys are copied first because removing from a Dictionary while enumerating its Keys
            // throws. After a clear the list is empty, so every entry goes, dynamic assemblies
            // included.
            string[] assemblies = new string[assembliesDict.Keys.Count];
            assembliesDict.Keys.CopyTo(assemblies,0);
            foreach (string assembly in assemblies)
            {
                if(!assemblyNamesCurrentUser.Contains(assembly))
                    assembliesDict.Remove(assembly);
            }
            notify();
        }

        public void add( string assembly, RegisterScope whereTo)
        {
            assembly = processAssemblyNameArgument(assembly);
            add(assembly, whereTo, true);
        }

        /// <summary>
        /// Adds the given assemblies to the given register
        /// </summary>
        /// <param name="assemblies">assemblies to add</param>
        /// <param name="whereTo">location to add</param>
        /// <remarks>Note that notification is batched for add which helps both in terms of UI refreshes etc and async issues.
        /// Partly tested</remarks>
        public void add(string[] assemblies, RegisterScope whereTo)
        {
            foreach (string assembly in assemblies)
            {
                add(processAssemblyNameArgument(assembly), whereTo, false);
            }
            // Called once for the whole batch, even for an empty array.
            notify();
        }

        /// <summary>
        /// The in-memory add runs first and the registry gets a value only if the list grew. A
        /// scope other than CurrentUser adds nothing and then throws from findKey.
        /// </summary>
        public void add(string assembly, RegisterScope whereTo, bool notify)
        {
            assembly = processAssemblyNameArgument(assembly);
            if (whereTo == RegisterScope.All)
            {
                throw new ArgumentException("Cannot Add to scope All", "whereTo");
            }
            
            int countBefore = assemblyNamesCurrentUser.Count;
            switch (whereTo)
            {
                case RegisterScope.CurrentUser:
                    add(assembly, assemblyNamesCurrentUser);
                    break;
            }

            RegistryKey key = findKey(whereTo);
            if (assemblyNamesCurrentUser.Count > countBefore)
            {
                // The new number is one past the value count. Example: a key holding Assembly1 and
                // Assembly2 gets Assembly3. An already loaded name or a missing file leaves the
                // count unchanged, so nothing is written.
                key.SetValue(_rootValueName + (key.ValueCount + 1), assembly);
            }
            key.Close();

            if (notify)
            {
                this.notify();
            }
        }

        /// <summary>
        /// Acts only on names not yet in the dictionary. An existing file is appended to the list
        /// even when LoadFrom throws, leaving it without a dictionary entry; a missing file that is
        /// not a dummy name is only logged.
        /// </summary>
        private void add(string assemblyName, IList assemblyNameList)
        {
            assemblyName = processAssemblyNameArgument(assemblyName);
            if (!assembliesDict.ContainsKey(assemblyName))
            {
                if (File.Exists(assemblyName))
                {
                    try
                    {
                        assembliesDict[assemblyName] = Assembly.LoadFrom(assemblyName);
                    }
                    catch (Exception exception)
                    {
                        Log.WriteDebug(this, "Assembly failed to load: " + exception);
                    }
                    assemblyNameList.Add(assemblyName);

                    
                }
                else if (assemblyName.Equals(processAssemblyNameArgument(DummyRegistryKeyForTestingPurposes)) || assemblyName.Equals(processAssemblyNameArgument(SecondDummyRegistryKeyForTestingPurposes)))
                {
                    assemblyNameList.Add(assemblyName);
                    assembliesDict[assemblyName] = Assembly.GetExecutingAssembly();
                }
                else
                {
                    Log.WriteDebug(this,"Assembly file not found: " + assemblyName);
                }
            }
        }

        /// <summary>
        /// A dynamic assembly goes into the dictionary under FullName only, never into the list, so
        /// it is neither persisted nor counted.
        /// </summary>
        private void add(Assembly assembly, IList assemblyNameList)
        {
            string assemblyLocation;
            try
            {
                assemblyLocation = assembly.Location;
                add(assemblyLocation, assemblyNameList);
            }
            catch (NotSupportedException)
            {
                assemblyLocation = assembly.FullName;
                assembliesDict[assemblyLocation] = assembly;
            }

            
        }

        /// <summary>
        /// Unlike the string overload, writes no registry value; the name reaches the registry only
        /// when a later remove rewrites the key from the list.
        /// </summary>
        public void add(Assembly assembly, RegisterScope whereTo, bool notify)
        {
            if (whereTo == RegisterScope.All)
            {
                throw new ArgumentException("Cannot Add to scope All", "whereTo");
            }
            switch (whereTo)
            {
                case RegisterScope.CurrentUser:
                    add(assembly, assemblyNamesCurrentUser);
                    break;
            }
            if (notify)
            {
                this.notify();
            }
        }

        /// <summary>
        /// Appends after any existing values; remove clears the key first so the numbering starts
        /// at 1.
        /// </summary>
        protected void buildRegistryFromAssemblyNames(RegisterScope whereTo)
        {
            if (whereTo == RegisterScope.All)
            {
                throw new ArgumentException("Cannot add key-values to scope RegisterScope.All", "whereTo");
            }


            RegistryKey key = findKey(whereTo);
            switch (whereTo)
            {
                case RegisterScope.CurrentUser:
                    buildRegistryFromAssemblyNames(key, assemblyNamesCurrentUser);
                    break;
            }
            key.Close();

        }
        private void buildRegistryFromAssemblyNames(RegistryKey k, IList assemblyNames)
        {
            for (int i = 0; i < assemblyNames.Count; i++)
            {
                // ValueCount rises with each SetValue, so on an empty key names are numbered 1, 2,
                // 3 in list order.
                k.SetValue( _rootValueName + (k.ValueCount + 1), assemblyNames[i] );
            }
        }

        public Type[] getAllTypes(string assemblyName, Type parent)
        {
            // The dictionary indexer throws KeyNotFoundException for a name never loaded.
            return getAllTypes(getAssemblyFromName(assemblyName), parent);
        }
        public Type[] getAllTypes(Assembly assembly, Type parent)
        {
            
            Finder finder;
            try
            {
                 finder= new Finder(parent, assembly);
            }
            catch(BadImageFormatException)
            {
                // Finder's constructor can throw BadImageFormatException; that assembly then
                // yields an empty array.
                return Type.EmptyTypes;
            }
            return finder.types();
        }

        public string[] allAssemblyNames()
        {
            string[] fileNames = new string[assembliesDict.Keys.Count];
            assembliesDict.Keys.CopyTo(fileNames, 0);
            return fileNames;
        }

        /// <summary>
        /// All returns dictionary keys, which can include FullNames of dynamic assemblies and omit
        /// files that failed to load; CurrentUser returns a copy of the list; any other scope gives
        /// an empty array.
        /// </summary>
        public string[] allAssemblyNames(RegisterScope from)
        {
            switch (from)
            {
                case RegisterScope.All:
                    return allAssemblyNames();
                case RegisterScope.CurrentUser:
                    return assemblyNamesCurrentUser.ToArray();
                default:
                    return new string[0];
            }
        }

        public Assembly[] allAssemblies()
        {
            Assembly[] assemblies = new Assembly[assembliesDict.Count];
            assembliesDict.Values.CopyTo(assemblies, 0);
            return assemblies;
        }

        public bool has(string assembly)
        {
            assembly = processAssemblyNameArgument(assembly);
            return assembliesDict.ContainsKey(assembly);
        }

        public bool has(Assembly assembly)
        {
            // Linear search through the loaded assemblies.
            return assembliesDict.ContainsValue(assembly);
        }

        public Assembly getAssemblyFromName(string assemblyName)
        {
            assemblyName = processAssemblyNameArgument(assemblyName);
            return assembliesDict[assemblyName];
        }
    }

    public class DefaultModelRegistry
    {
        public static string REGISTRY_NAME = "Assemblies";

        /// <summary>
        /// Binds the register name to the executable path, the first command-line argument, under
        /// HKCU\Software\TIME\RegistryPaths: the first run stores the current REGISTRY_NAME, later
        /// runs read it back. REGISTRY_NAME reflects the stored value only after this has run.
        /// </summary>
        public static void determineRegistryName()
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("TIME");
            RegistryKey registryPathsKeys = rk.CreateSubKey("RegistryPaths");
            object commandLineRegistry = registryPathsKeys.GetValue(Environment.GetCommandLineArgs()[0]);
            if (commandLineRegistry == null)
            {
                registryPathsKeys.SetValue(Environment.GetCommandLineArgs()[0], REGISTRY_NAME);
            }
            else
            {
                REGISTRY_NAME = (string)commandLineRegistry;
            }
        }
    }
}
