/*
 * Keeps per-library key/value settings in one XML file under local application data, grouped by
 * library root path. Save, get and remove each take the same static lock. Each loads the whole
 * file through LoadFromXml into a two-level dictionary (root path to a dictionary of key to value)
 * and works on it in memory; save and remove then write the whole structure back through
 * SaveToXml. Root paths and keys are matched without regard to case. A file that fails to parse as
 * XML is deleted; save and get then treat it as empty, while remove reports the failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// CDtLibraryConfigurationManager
    /// </summary>
    public sealed class CDtLibraryConfigurationManager
    {
        #region private field

        /// <summary>s_logger</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.LibCon");

        /// <summary>s_lockObject</summary>
        private static object s_lockObject = new object();

        /// <summary>s_xmlFilePath</summary>
        internal static string s_xmlFilePath = null;

        #endregion

        #region constructor

        /// <summary>CDtLibraryConfigurationManager</summary>
        private CDtLibraryConfigurationManager()
        {
        }

        #endregion

        #region save

        /// <summary>SaveLibraryConfiguration</summary>
        /// <param name="i_libraryData"></param>
        /// <param name="i_configurationKey"></param>
        /// <param name="i_configurationValue"></param>
        public static void SaveLibraryConfiguration(CDtLibraryData i_libraryData, string i_configurationKey, string i_configurationValue)
        {
            // Inserts or overwrites one setting for the library found by
            // i_libraryData.LibraryRootPath, then rewrites the whole file. A null or empty
            // i_configurationValue is accepted, and a null value is stored as a Param marked
            // IsNull. The finally block logs the end of the function even when an exception
            // leaves.
            try
            {
                s_logger.LogFunctionStart(CIwLogger.GetMethodName("SaveLibraryConfiguration"));

                // The lock covers validation, load, change and save, so two callers in this
                // process cannot load the same old content and then overwrite each other's change.
                lock (s_lockObject)
                {
                    // check argument
                    if (i_libraryData == null)
                    {
                        throw CDtArgumentException.NewInstance("Argument 'i_libraryDataa' is illegal. " +
                            "i_libraryData=[" + i_libraryData + "]");
                    }
                    if (string.IsNullOrEmpty(i_configurationKey))
                    {
                        throw CDtArgumentException.NewInstance("Argument 'i_configurationKey' is illegal. " +
                            "i_configurationKey=[" + i_configurationKey + "]");
                    }

                    // read dictionary from xml ( Dictionary<Library Root Path, Dictionary<Library Configuration Key,Library Configuration Value>> )
                    CDtXmlSerializableDictionary allLibraryConfigurationDictionary = null;
                    try
                    {
                        // When the file does not exist yet this is an empty dictionary, so the
                        // first save creates the file.
                        allLibraryConfigurationDictionary = LoadFromXml();
                    }
                    catch (XmlException xmlEx) // file syntax error exception
                    {
                        s_logger.LogErrorException(xmlEx);

                        // These three kinds of deletion failure are only logged, and execution
                        // continues to the save below.
                        try
                        {
                            // delete file
                            File.Delete(GetXmlFilePath());
                            s_logger.LogWarning("delete LibraryConfigurations.xml(path={0})", GetXmlFilePath());
                        }
                        catch (IOException ioEx)
                        {
                            s_logger.LogErrorException(ioEx);
                        }
                        catch (NotSupportedException notSupportEx)
                        {
                            s_logger.LogErrorException(notSupportEx);
                        }
                        catch (UnauthorizedAccessException unauthorEx)
                        {
                            s_logger.LogErrorException(unauthorEx);
                        }


                        // Starting from an empty dictionary means the save that follows writes a
                        // file holding only this one setting; the stored settings of every other
                        // library are gone.
                        allLibraryConfigurationDictionary = new CDtXmlSerializableDictionary();
                    }
                    catch (System.Exception ex)
                    {
                        // Any other read failure reaches the caller, so the file is left as it is.
                        s_logger.LogErrorException(ex);

                        // The original exception is kept as the inner exception, and its message
                        // is prefixed with "[save]".
                        throw CDtLibraryException.NewInstance(i_libraryData, "[save]" + ex.Message, ex);
                    }

                    // search disctionary( Dictionary<Library Configuration Key,Library Configuration Value )
                    CDtXmlSerializableDictionary libraryConfigurationDictionary = null;
                    // Root paths match case-insensitively: with a stored root "C:\Lib" and
                    // LibraryRootPath "c:\lib", the existing entry is reused under its stored
                    // spelling. SingleOrDefault throws InvalidOperationException if more than one
                    // stored root matches, for example two roots that differ only in case.
                    string libraryRootPath = allLibraryConfigurationDictionary.Keys.SingleOrDefault(x => x.Equals(i_libraryData.LibraryRootPath,
                        StringComparison.OrdinalIgnoreCase));

                    //ライブラリルート取得結果判断
                    if (libraryRootPath == null) // null:new
                    {
                        // The new inner dictionary is added to the outer one before it is filled.
                        // The setting added below still reaches the file, because both places hold
                        // the same object.
                        libraryConfigurationDictionary = new CDtXmlSerializableDictionary();
                        allLibraryConfigurationDictionary.Add(i_libraryData.LibraryRootPath, libraryConfigurationDictionary);
                    }
                    else
                    {
                        //ライブラリコンフィグ取得
                        libraryConfigurationDictionary = allLibraryConfigurationDictionary[libraryRootPath] as CDtXmlSerializableDictionary;

                        if(libraryConfigurationDictionary == null)
                        {
                            allLibraryConfigurationDictionary[libraryRootPath] = new CDtXmlSerializableDictionary();
                        }
                    }

                    // search key( Dictionary<Library Configuration Key/)
                    string configurationKey = libraryConfigurationDictionary.Keys.SingleOrDefault(x => x.Equals(i_configurationKey, StringComparison.OrdinalIgnoreCase));
                    // Keys also match case-insensitively. An existing key keeps its stored
                    // spelling and only its value changes: a stored "Mode" updated through "mode"
                    // stays "Mode". More than one case-variant match makes SingleOrDefault throw.
                    if (configurationKey == null) // null:new
                    {
                        libraryConfigurationDictionary.Add(i_configurationKey, i_configurationValue);
                    }
                    else
                    {
                        libraryConfigurationDictionary[configurationKey] = i_configurationValue;
                    }

                    // XMLファイルへ保存
                    try
                    {
                        // save xml file
                        SaveToXml(allLibraryConfigurationDictionary);
                    }
                    catch (System.Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                        // A write failure reaches the caller as CDtLibraryException; the changed
                        // dictionary exists only in memory and is dropped when the method leaves.
                        throw CDtLibraryException.NewInstance(i_libraryData, "[save]" + ex.Message, ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Every exception, including the argument errors, is logged here as well and
                // rethrown by the bare throw with its stack intact.
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(CIwLogger.GetMethodName("SaveLibraryConfiguration"));
            }
        }

        #endregion

        #region get

        /// <summary>get library configuration</summary>
        /// <param name="i_libraryData">library data</param>
        /// <returns>library configurations</returns>
        /// <exception cref="CDtArgumentException">Argument error</exception>
        /// <exception cref="CDtLibraryNotFoundException">Library is not managed by the generic library manager</exception>
        public static Dictionary<string, string> GetLibraryConfigurations(CDtLibraryData i_libraryData)
        {
            // Returns a new copy of one library's settings, so changes to the result never reach
            // the file. It requires IsGenericLibraryManager to be true and throws
            // CDtLibraryNotFoundException otherwise.
            try
            {
                s_logger.LogFunctionStart(CIwLogger.GetMethodName("GetLibraryConfigurations"));

                // Holding the lock keeps this read from running in the middle of a save or remove
                // made by another thread through this class.
                lock (s_lockObject)
                {
                    // check argument
                    if (i_libraryData == null)
                    {
                        throw CDtArgumentException.NewInstance("Argument 'i_libraryDataa' is illegal. " +
                            "i_libraryData=[" + i_libraryData + "]");
                    }
                    else if (!i_libraryData.IsGenericLibraryManager)
                    {
                        throw CDtLibraryNotFoundException.NewInstance(i_libraryData, "Argument 'i_libraryData' is illegal. This argument is what you made it.");
                    }

                    // read dictionary from xml ( Dictionary<Library Root Path, Dictionary<Library Configuration Key,Library Configuration Value>> )
                    CDtXmlSerializableDictionary allLibraryConfigurationDictionary = null;
                    try
                    {
                        allLibraryConfigurationDictionary = LoadFromXml();
                    }
                    catch (XmlException xmlEx) // file syntax error exception
                    {
                        s_logger.LogErrorException(xmlEx);

                        // As in the save path, deletion failures of these three kinds are only
                        // logged.
                        try
                        {
                            // delete file
                            File.Delete(GetXmlFilePath());
                            s_logger.LogWarning("delete LibraryConfigurations.xml(path={0})", GetXmlFilePath());
                        }
                        catch (IOException ioEx)
                        {
                            s_logger.LogErrorException(ioEx);
                        }
                        catch (NotSupportedException notSupportEx)
                        {
                            s_logger.LogErrorException(notSupportEx);
                        }
                        catch (UnauthorizedAccessException unauthorEx)
                        {
                            s_logger.LogErrorException(unauthorEx);
                        }


                        // After a malformed file is deleted, the caller gets an empty result that
                        // cannot be told apart from a library with no stored settings.
                        return new Dictionary<string, string>();
                    }
                    catch (System.Exception ex)
                    {
                        s_logger.LogErrorException(ex);

                        // Any other read failure is also turned into an empty result instead of
                        // being thrown.
                        return new Dictionary<string, string>();
                    }

                    // search disctionary( Dictionary<Library Configuration Key,Library Configuration Value )
                    CDtXmlSerializableDictionary libraryConfigurationDictionary = null;
                    // Same case-insensitive root path match as in the save path, including the
                    // throw when several stored roots match.
                    string libraryRootPath = allLibraryConfigurationDictionary.Keys.SingleOrDefault(x => x.Equals(i_libraryData.LibraryRootPath,
                        StringComparison.OrdinalIgnoreCase));
                    if (libraryRootPath == null) // null:new
                    {
                        // An unknown library reads as empty, and nothing is added to the file.
                        libraryConfigurationDictionary = new CDtXmlSerializableDictionary();
                    }
                    else
                    {
                        libraryConfigurationDictionary = allLibraryConfigurationDictionary[libraryRootPath] as CDtXmlSerializableDictionary;

                        // A stored entry that is not an inner dictionary also reads as empty.
                        if(libraryConfigurationDictionary == null)
                        {
                            libraryConfigurationDictionary = new CDtXmlSerializableDictionary();
                        }
                    }

                    // convert Dictionary<Key, Value>
                    return GetDictionary(libraryConfigurationDictionary);
                }
            }
            catch (System.Exception ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetLibraryConfigurations"));
            }
        }

        #endregion

        #region remove

        /// <summary>remove library configuration</summary>
        /// <param name="i_libraryData">library data</param>
        /// <returns>library configurations</returns>
        /// <exception cref="CDtArgumentException">Argument error</exception>
        /// <exception cref="CDtLibraryNotFoundException">Library is not managed by the generic library manager</exception>
        /// <exception cref="CDtLibraryException">Configuration file could not be read or saved</exception>
        internal static Dictionary<string, string> RemoveLibraryConfigurations(CDtLibraryData i_libraryData)
        {
            // Deletes every stored setting of one library and returns what was removed. When the
            // root path has no entry it returns null without writing. Like the get operation, it
            // requires IsGenericLibraryManager to be true.
            try
            {
                s_logger.LogFunctionStart(CIwLogger.GetMethodName("RemoveLibraryConfigurations"));

                lock (s_lockObject)
                {
                    // check argument
                    if (i_libraryData == null)
                    {
                        throw CDtArgumentException.NewInstance("Argument 'i_libraryDataa' is illegal. " +
                            "i_libraryData=[" + i_libraryData + "]");
                    }
                    else if (!i_libraryData.IsGenericLibraryManager)
                    {
                        throw CDtLibraryNotFoundException.NewInstance(i_libraryData, "Argument 'i_libraryData' is illegal. This argument is what you made it.");
                    }

                    // read dictionary from xml ( Dictionary<Library Root Path, Dictionary<Library Configuration Key,Library Configuration Value>> )

                    CDtXmlSerializableDictionary allLibraryConfigurationDictionary = null;
                    try
                    {
                        allLibraryConfigurationDictionary = LoadFromXml();
                    }
                    catch (XmlException xmlEx) // file syntax error exception
                    {
                        s_logger.LogErrorException(xmlEx);

                        try
                        {
                            // delete file
                            File.Delete(GetXmlFilePath());
                            s_logger.LogWarning("delete LibraryConfigurations.xml(path={0})", GetXmlFilePath());
                        }
                        catch (IOException ioEx)
                        {
                            s_logger.LogErrorException(ioEx);
                        }
                        catch (NotSupportedException notSupportEx)
                        {
                            s_logger.LogErrorException(notSupportEx);
                        }
                        catch (UnauthorizedAccessException unauthorEx)
                        {
                            s_logger.LogErrorException(unauthorEx);
                        }


                        // Read failures are thrown here: a malformed file is still deleted first
                        // and is then reported as CDtLibraryException with the XmlException
                        // inside.
                        throw CDtLibraryException.NewInstance(i_libraryData, "[save]" + xmlEx.Message, xmlEx);
                    }
                    catch (System.Exception ex)
                    {
                        s_logger.LogErrorException(ex);
                        // Any other read failure is wrapped the same way, and the file is neither
                        // deleted nor rewritten.
                        throw CDtLibraryException.NewInstance(i_libraryData, "[save]" + ex.Message, ex);
                    }

                    // search disctionary( Dictionary<Library Configuration Key,Library Configuration Value )
                    string libraryRootPath = allLibraryConfigurationDictionary.Keys.SingleOrDefault(x => x.Equals(i_libraryData.LibraryRootPath,
                        StringComparison.OrdinalIgnoreCase));
                    // The null return lets callers tell a library with no entry from one whose
                    // entry exists but holds no settings; the latter returns an empty dictionary.
                    if (libraryRootPath == null) // null:new
                    {
                        return null;
                    }
                    else
                    {
                        // The inner dictionary is taken before its root entry is removed, so its
                        // settings can still be returned after the save.
                        CDtXmlSerializableDictionary removedLibraryConfigurationDictionary = allLibraryConfigurationDictionary[libraryRootPath] as CDtXmlSerializableDictionary;
                        allLibraryConfigurationDictionary.Remove(libraryRootPath);

                        // XMLファイルへ保存
                        try
                        {
                            // save xml file
                            SaveToXml(allLibraryConfigurationDictionary);
                        }
                        catch (System.Exception ex)
                        {
                            s_logger.LogErrorException(ex);
                            // A write failure reaches the caller as CDtLibraryException, and the
                            // removed settings are not returned.
                            throw CDtLibraryException.NewInstance(i_libraryData, "[save]" + ex.Message, ex);
                        }

                        // Returns a plain copy of the removed settings.
                        return GetDictionary(removedLibraryConfigurationDictionary);
                    }
                }
            }
            catch (System.Exception ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(CIwLogger.GetMethodName("RemoveLibraryConfigurations"));
            }
        }

        #endregion

        #region convert

        /// <summary>get dictionary</summary>
        /// <param name="targetDictionary">target dictionary</param>
        /// <returns>dictionary</returns>
        private static Dictionary<string, string> GetDictionary(CDtXmlSerializableDictionary targetDictionary)
        {
            // Copies the settings into a Dictionary with the default comparer, so lookups on the
            // result are case-sensitive even though stored keys were matched case-insensitively.
            // Each value is cast to string: null stays null, and a value of any other type would
            // throw InvalidCastException.
            Dictionary<string, string> returnValue = new Dictionary<string, string>();

            foreach (string key in targetDictionary.Keys)
            {
                string value = (string)targetDictionary[key];
                returnValue.Add(key, value);
            }

            return returnValue;
        }

        #endregion

        #region xml

        /// <summary>SaveToXml</summary>
        /// <param name="allLibraryConfigurationDictionary"></param>
        internal static void SaveToXml(CDtXmlSerializableDictionary allLibraryConfigurationDictionary)
        {
            // Writes to the path from GetXmlFilePath; the two-argument overload takes any other
            // target path.
            SaveToXml(allLibraryConfigurationDictionary, GetXmlFilePath());
        }

        /// <summary>SaveToXml</summary>
        /// <param name="allLibraryConfigurationDictionary">
        /// all library configuration dictionary( Dictionary<Library Root Path, Dictionary<Library Configuration Key,Library Configuration Value>> )
        /// </param>
        internal static void SaveToXml(CDtXmlSerializableDictionary allLibraryConfigurationDictionary, string i_xmlPath)
        {
            string filePath = i_xmlPath;

            FileInfo info = new FileInfo(filePath);
            // The folder is created only when neither the file nor its directory exists.
            // DirectoryInfo.Create also makes any missing parent folders, so the first save can
            // create the whole Cabinets path.
            if (!info.Exists && !info.Directory.Exists)
            {
                info.Directory.Create();
            }

            MemoryStream ms = null;
            XmlTextWriter response = null;

            try
            {
                // The whole document is built in memory and handed to
                // CDtCommonFunctions.SaveXmlFile only when complete, so a failure while writing
                // elements happens before the file path is used.
                ms = new MemoryStream();
                response = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                response.Formatting = Formatting.Indented;

                // start document
                response.WriteStartDocument(true);

                // start node
                response.WriteStartElement("Configuration");

                // Each root path becomes one Library element inside Configuration. An entry whose
                // value is not an inner dictionary becomes null here, WriteLibraryConfiguration
                // writes nothing for it, and it disappears from the file.
                foreach (string key in allLibraryConfigurationDictionary.Keys)
                {
                    CDtXmlSerializableDictionary libraryConfigurationDictionary = allLibraryConfigurationDictionary[key] as CDtXmlSerializableDictionary;

                    WriteLibraryConfiguration(response, libraryConfigurationDictionary, key);
                }

                // end node
                response.WriteEndElement();

                // end document
                response.WriteEndDocument();

                // The writer buffers output; flushing puts every byte into ms before ToArray
                // copies them.
                response.Flush();

                CDtCommonFunctions.SaveXmlFile(ms.ToArray(), filePath);
            }
            finally
            {
                // Closing the XmlTextWriter also closes the MemoryStream it wraps, so ms is
                // cleared to skip the dispose below; ms is disposed directly only when the writer
                // was never created.
                if (response != null)
                {
                    response.Close();
                    ms = null;
                }

                if (ms != null)
                {
                    ms.Dispose();
                }
            }
        }

        /// <summary>write library configuration</summary>
        /// <param name="i_writer">xml writer</param>
        /// <param name="i_xmlDictionary">xml dictionary</param>
        /// <param name="i_key">key</param>
        public static void WriteLibraryConfiguration(XmlWriter i_writer, CDtXmlSerializableDictionary i_xmlDictionary, string i_key)
        {
            // Writes a Library element with a LibraryRootPath attribute and one Param element with
            // a Key attribute per setting. A null value, or one that is not a string, becomes an
            // empty Param with IsNull="true", which LoadFromXml reads back as null. An empty
            // string is written as empty text and reads back as "". A null writer or dictionary
            // writes nothing.
            if (i_writer != null && i_xmlDictionary != null)
            {
                // start node
                i_writer.WriteStartElement("Library");
                i_writer.WriteAttributeString("LibraryRootPath", i_key);

                foreach (string libConfKey in i_xmlDictionary.Keys)  // key:Library Configuration Key
                {
                    string value = i_xmlDictionary[libConfKey] as string; // value:Library Configuration Value

                    // start node
                    i_writer.WriteStartElement("Param");

                    // write key attribute
                    i_writer.WriteAttributeString("Key", libConfKey);

                    if (value == null)
                    {
                        // write IsNull attribute
                        i_writer.WriteAttributeString("IsNull", "true");
                    }
                    else
                    {
                        // write value
                        i_writer.WriteValue(value);
                    }

                    // end node
                    i_writer.WriteEndElement();
                }
                // end node
                i_writer.WriteEndElement();
            }
        }

        /// <summary>LoadFromXml</summary>
        /// <returns>all library configuration dictionary( Dictionary<Library Root Path, Dictionary<Library Configuration Key,Library Configuration Value>> )</returns>
        internal static CDtXmlSerializableDictionary LoadFromXml()
        {
            // The callers treat an XmlException from this method as a malformed file and delete
            // it.
            string filePath = GetXmlFilePath();
            // A missing file means no settings: an empty dictionary is returned, not an error.
            if (!System.IO.File.Exists(filePath))
            {
                return new CDtXmlSerializableDictionary();
            }

            CDtXmlSerializableDictionary rootDictionary = new CDtXmlSerializableDictionary();

            XmlDocument document = new XmlDocument();
            CIwFile.Load(ref document, filePath);

            MemoryStream ms = null;
            XmlTextReader reader = null;
            try
            {
                // memory stream( remove comment )
                ms = new MemoryStream();
                // The parsed document is written into memory and scanned from the start by a
                // forward-only reader.
                document.Save(ms);
                ms.Seek(0L, SeekOrigin.Begin);

                reader = new XmlTextReader(ms);
                // With XmlResolver set to null, the reader resolves no external resources such as
                // DTDs.
                reader.XmlResolver = null;

                CDtXmlSerializableDictionary libraryConfigurationDictionary = null; // Dictionary<Library Configuration Key,Library Configuration Value>

                // Element names match case-insensitively, and other elements such as Configuration
                // are passed over. Each Param goes into the dictionary of the most recent Library
                // element read before it. For a Library with LibraryRootPath "C:\Lib" holding a
                // Param with Key "Mode" and text "A", the result maps "C:\Lib" to {Mode: "A"}.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.LocalName.Equals("Library", StringComparison.OrdinalIgnoreCase))
                        {
                            // new libraryConfigurationDictionary
                            libraryConfigurationDictionary = new CDtXmlSerializableDictionary();

                            // add rootDictionary
                            string libraryRootPath = reader.GetAttribute("LibraryRootPath");
                            rootDictionary.Add(libraryRootPath, libraryConfigurationDictionary);
                        }
                        else if (reader.LocalName.Equals("Param", StringComparison.OrdinalIgnoreCase))
                        {
                            string libConfKey = reader.GetAttribute("Key");
                            string isNull = reader.GetAttribute("IsNull");
                            string libConfValue = null;
                            // Only the exact text "true" marks a null value. "True", or no
                            // attribute at all, reads the element text with ReadString, which
                            // gives "" for an empty Param.
                            if(!@"true".Equals(isNull))
                            {
                                libConfValue = reader.ReadString();
                            }

                            // add libraryConfigurationDictionary
                            libraryConfigurationDictionary.Add(libConfKey, libConfValue);
                        }
                    }
                }
            }
            finally
            {
                // Closing the XmlTextReader also closes the MemoryStream it reads, so ms is
                // cleared to skip a second dispose.
                if (reader != null)
                {
                    reader.Close();
                    ms = null;
                }

                if (ms != null)
                {
                    ms.Dispose();
                }
            }

            return rootDictionary;
        }

        /// <summary>GetXmlFilePath</summary>
        /// <returns>xml file path</returns>
        internal static string GetXmlFilePath()
        {
            // The path is built once and then cached: the local application data folder for "DMS"
            // with the neutral locale, plus Cabinets\LibraryConfiguration.xml.
            if (s_xmlFilePath == null)
            {
                s_xmlFilePath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + @"\" + "Cabinets" + @"\" + "LibraryConfiguration.xml";
            }

            return s_xmlFilePath;
        }

        #endregion

    }
}
