using System;
using System.Collections;
using System.Collections.Generic;
using TIME.Core.Metadata;
using TIME.Management;

namespace TIME.Tools.GraphControlSettings
{
    using System.Xml;
    using System.Reflection;

    /// <summary>
    /// FormsLocation Settings IO
    /// This class defines the IO Methods for the 
    /// formLocation class
    /// </summary>
    public static class FormLocationSettingsIO
    {
        /// <summary>
        /// Saves the Form Settings to designated Location
        /// </summary>
        /// <param name="fileName">File path to save</param>
        /// <param name="fls">Forms Settings Element</param>
        public static void SaveLocationSettings(string fileName, FormLocationSettings fls)
        {
            XmlTextWriter xmlWriter;
            try
            {
                if (System.IO.File.Exists(fileName))
                    System.IO.File.Delete(fileName);
                xmlWriter = new XmlTextWriter(fileName, null);
            }
            catch
            {
                TIME.Management.Log.WriteError(null, "Unable to Form settings.");
                return;
            }
            //writing the xml
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument(true);
            xmlWriter.WriteComment("This file maintains the \"Form Size Setting Defaults\".");
            xmlWriter.WriteStartElement("FormLocationSettingsList");
            xmlWriter.WriteStartElement("Size");
            xmlWriter.WriteAttributeString("Width", fls.Width.ToString());
            xmlWriter.WriteAttributeString("Height", fls.Height.ToString());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }

        /// <summary>
        /// Private method called by the "get" methods.
        /// </summary>
        /// <param name="doc">the xml doc to read</param>
        /// <param name="formLocationSettings">the structure to fill</param>
        private static void FillLocationSettings(XmlDocument doc, FormLocationSettings formLocationSettings)
        {
            if (doc == null)
            {
                return;
            }

            IEnumerator xmlEnumerator = doc.DocumentElement.ChildNodes.GetEnumerator();
            while (xmlEnumerator.MoveNext())
            {
                XmlNode node = (XmlNode)xmlEnumerator.Current;
                SetValueToLocationSettingsClass(node, formLocationSettings);
            }
        }

        /// <summary>
        /// Finds and fills an appropriate value to the Location Settings Class
        /// </summary>
        /// <param name="node"></param>
        /// <param name="formLocationSettings"></param>
        static public void SetValueToLocationSettingsClass(XmlNode node, FormLocationSettings formLocationSettings)
        {
            if (node.LocalName == "Size")
            {
                formLocationSettings.Width = Int32.Parse(node.Attributes.GetNamedItem("Width").Value);
                formLocationSettings.Height = Int32.Parse(node.Attributes.GetNamedItem("Height").Value);
            }
        }

        /// <summary>
        /// Loads The Defaults from the Embedded XML File
        /// </summary>
        /// <param name="fls">the FormLocationSettings to hold these Properties</param>
        public static void LoadLocationSettingDefaults(FormLocationSettings fls)
        {
            System.IO.Stream xmlStream = Assembly.GetAssembly(typeof(FormLocationSettings)).GetManifestResourceStream("TIME.Tools.GraphControlSettings.FormLocationSettingsDefault.xml");
            if (xmlStream == null)
            {
                Management.Log.WriteError(null, "Could not find Location Setting Default resource.");
                return;
            }

            XmlDocument myXmlDocument = new XmlDocument();

            try
            {
                myXmlDocument.Load(xmlStream);
            }
            catch
            {
                Log.WriteError(null, "Unable to load form location Settings.");
                return;
            }
            finally
            {
                xmlStream.Dispose();
            }
            FillLocationSettings(myXmlDocument, fls);
        }

        /// <summary>
        /// Loads the Location Properity Settings from Local Source. If no local txt file exists use the defaults from the resource, Finally, if nothing else is available use the sysem defaults stored on file.
        /// </summary>
        /// <param name="fileName">Full Path to file</param>
        /// <param name="fls">GraphLocationSetting Object to fill</param>
        public static void LoadLocationSetting(string fileName, FormLocationSettings fls)
        {

            if (!System.IO.File.Exists(fileName))
            {
                Log.WriteInfo(null, "No Location Settings file found. Using system defaults.");
                LoadLocationSettingDefaults(fls);
                return;
            }  
            XmlDocument myXmlDocument = new XmlDocument();
            myXmlDocument.XmlResolver = null;

            try
            {
                myXmlDocument.Load(fileName);
            }
            catch
            {
                Log.WriteError(null, "Unable to load form location settings. Using system defaults.");
                LoadLocationSettingDefaults(fls);
                return;
            }

            FillLocationSettings(myXmlDocument, fls);
        }   

        public static System.Type findType(string typeName, Type parentType)
        {
            System.Type returnValue;
            returnValue = System.Type.GetType(typeName, false);
            if (returnValue != null)
            { return returnValue; }

            string typeNameTofind = typeName.Split(new char[] { ' ', ',' })[0];

            var ttFinder = new TIME.Management.Finder(parentType);
            returnValue = ttFinder.getSubclassByName(typeNameTofind);
            if (returnValue == null)
            {
                returnValue = TIME.Core.Metadata.PreviousNamesAttribute.FindType(typeNameTofind, ttFinder.types());
            }
            if (returnValue == null)
            {
                string[] typeParts = typeName.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                throw (new System.Exception("Couldn't find valid Type for type:" + typeNameTofind + " in assembly: " + (typeParts.Length > 1 ? typeParts[1] : "(unspecified)") + ". Assemblies (e.g. DLL files) may be invalid or not loaded, or the type is deprecated."));
            }
            return returnValue;
        }

        public static string getTypeName(Type t)
        {
            if (t.Assembly.GetName().Name == "System")
            {
                return (t.AssemblyQualifiedName);
            }
            else
            {
                return (t.FullName + ", " + t.Assembly.GetName().Name);
            }
        }
    }
}
