/*
 * Reads cabinet definitions from an XML file into a dictionary of CDtCabinetsInfo. The nested
 * reader loads the file, streams it through an XmlTextReader and keeps each Cabinet element that
 * has both a root path and a handler file. ReadCabinets keys entries by a hash of the local path,
 * and ReadFaxCabinets keys them by the path itself. Both return a new dictionary that holds only
 * the entries read before any error, so it is empty if the file is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.iW.Common.Library.IO;
using System.Xml;
using System.IO;
using System.Globalization;

namespace Selnevel.elroVo.DMS.DBManager
{
    using Exception = System.Exception;
    internal static class CDtDbmCommonUtility
    {
        /// <summary>
        /// Derives from CDtCabinetsInfo so it can use the protected setters.
        /// </summary>
        private class CDtCabinetsReader : CDtCabinetsInfo
        {
            private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

            public static void ReadCabinets(string i_cabinetsXmlPath, IDictionary<string, CDtCabinetsInfo> o_results, bool i_useHash)
            {
                if (o_results == null)
                {
                    throw new ArgumentNullException("o_results", "o_results is null.");
                }

                MemoryStream memStr = null;
                XmlTextReader xtr = null;
                try
                {
                    CDtDbmLogging.LogFunctionStart("Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                        , i_cabinetsXmlPath, o_results.Count, i_useHash);

                    XmlDocument doc = new XmlDocument();
                    CIwFile.Load(ref doc, i_cabinetsXmlPath, false);

                    // The loaded document is saved into memory and read forward; with XmlResolver
                    // set to null, no external resources are resolved.
                    memStr = new MemoryStream();
                    doc.Save(memStr);
                    memStr.Seek(0, SeekOrigin.Begin);

                    xtr = new XmlTextReader(memStr);
                    xtr.XmlResolver = null;
                    xtr.ReadToDescendant("Cabinet");

                    // ReadToFollowing leaves the reader at end of file with an empty LocalName
                    // once no Cabinet remains, which ends the loop; if ReadToDescendant finds
                    // none, the loop never runs.
                    while (xtr.LocalName.Equals("Cabinet", StringComparison.OrdinalIgnoreCase))
                    {
                        // root要素
                        string root = xtr.GetAttribute("LibraryRootPath");
                        string hash = xtr.GetAttribute("ProtoclolHandlerassemblyFile");
                        string str_mode = xtr.GetAttribute("Mode");
                        if (str_mode == null)
                        {
                            // A missing Mode is read as 0.
                            str_mode = "0";
                        }

                        if (!string.IsNullOrWhiteSpace(root) && !string.IsNullOrWhiteSpace(hash))
                        {
                            string key = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(root);
                            // With i_useHash, as in ReadCabinets, the hash becomes the dictionary
                            // key; the local root path is stored either way.
                            string val = i_useHash ? CDtCommonFunctions.GetCabinetsHashCode(key) : key;

                            // A non-numeric Mode throws FormatException, which the general catch
                            // logs, ending the read with the entries added so far.
                            int mode = int.Parse(str_mode, CultureInfo.InvariantCulture);
                            if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(val))
                            {
                                // 追加
                                CDtCabinetsReader def = new CDtCabinetsReader();
                                def.LibraryKey = val;
                                def.LibraryRootPath = key;
                                def.ProtoclolHandlerAssemblyFile = hash;
                                def.LibraryMode = mode;

                                // A duplicate key makes Add throw, and the general catch ends the
                                // read with the earlier entries kept.
                                o_results.Add(val, (CDtCabinetsInfo)def);
                            }
                        }

                        // READ NEXT
                        xtr.ReadToFollowing("Cabinet");
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    s_log.LogComment(2, "not found cabinets file. '{0}'", i_cabinetsXmlPath == null ? "null" : Path.GetFileName(i_cabinetsXmlPath));
                }
                catch (FileNotFoundException)
                {
                    s_log.LogComment(2, "not found cabinets file. '{0}'", i_cabinetsXmlPath == null ? "null" : Path.GetFileName(i_cabinetsXmlPath));
                }
                catch (Exception )
                {
                    // Any other failure is logged by file name only and swallowed.
                    s_log.LogError("Cannot read cabinets. '{0}'",
                              i_cabinetsXmlPath == null ? "null" : Path.GetFileName(i_cabinetsXmlPath));
                }
                finally
                {
                    if (xtr != null)
                    {
                        // Closing the reader also closes the memory stream it wraps, so memStr is
                        // cleared to skip a second dispose.
                        xtr.Close();

                        memStr = null;
                    }
                    if (memStr != null)
                    {
                        memStr.Dispose();
                    }
                    CDtDbmLogging.LogFunctionEnd("Result1 = {0}", o_results.Count);
                }
            }
        }

        public static IDictionary<string, CDtCabinetsInfo> ReadCabinets()
        {
            Dictionary<string, CDtCabinetsInfo> result = new Dictionary<string, CDtCabinetsInfo>();
            CDtCabinetsReader.ReadCabinets(CDtDbmProperties.CABINETS_PATH, result, true);
            return result;
        }
        public static IDictionary<string, CDtCabinetsInfo> ReadFaxCabinets()
        {
            Dictionary<string, CDtCabinetsInfo> result = new Dictionary<string, CDtCabinetsInfo>();
            CDtCabinetsReader.ReadCabinets(CDtDbmProperties.FAX_CABINETS_PATH, result, false);
            return result;
        }
    }

    /// <summary>
    /// Key and mode have public setters, while root path and handler file are set through protected
    /// setters by the reader.
    /// </summary>
    public class CDtCabinetsInfo
    {
        private string m_libraryKey;
        private string m_libraryRootPath;
        private string m_protoclolHandlerAssemblyFile;
        private int m_libraryMode;

        public string LibraryKey
        {
            get { return m_libraryKey; }
            set { m_libraryKey = value; }
        }

        public string LibraryRootPath
        {
            get { return m_libraryRootPath; }
            protected set { m_libraryRootPath = value; }
        }

        public string ProtoclolHandlerAssemblyFile
        {
            get { return m_protoclolHandlerAssemblyFile; }
            protected set { m_protoclolHandlerAssemblyFile = value; }
        }

        public int LibraryMode
        {
            get { return m_libraryMode; }
            set { m_libraryMode = value; }
        }
    }
}
