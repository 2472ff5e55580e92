namespace Selnevel.elroVo.DMS.Therefore
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml;
    using System.Windows;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// The validation class for library access information.
    /// </summary>
    public class CDtLibraryValidator
    {
        /// <summary>
        /// Set through SetNameRestrict or filled with an empty list before the dialog uses it.
        /// </summary>
        internal IList<string> NameRestrict { get; set; }

        /// <summary>
        /// Determines whether [is valid library name] [the specified i_name].
        /// </summary>
        /// <param name="i_name">The name.</param>
        /// <returns>
        ///   <c>true</c> if [is valid library name] [the specified i_name]; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsValidLibraryName(string i_name)
        {
            // Only null or empty names are rejected; a name of spaces passes.
            if (string.IsNullOrEmpty(i_name))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0025", "EDMT070001");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is duplicated path] [the specified i_library path].
        /// </summary>
        /// <param name="i_libraryPath">The library path.</param>
        /// <returns><c>true</c> if duplicated; otherwise, <c>false</c>.</returns>
        internal static bool IsDuplicatedPath(string i_libraryPath)
        {
            try
            {
                // The registered libraries are read from DMS\Cabinets\Cabinets.xml under the local
                // application data path.
                var file = CIwAppEnvironment.GetLocalAppDataPath("DMS") + Path.DirectorySeparatorChar + "Cabinets" + Path.DirectorySeparatorChar + "Cabinets.xml";
                MemoryStream memoryStream = null;
                XmlTextReader xmlTextReader = null;
                
                try
                {
                    // Load "cabinets.xml"
                    var doc = new XmlDocument();
                    // The document is written back into a memory stream so it can be scanned
                    // forward with a reader, one Cabinet element at a time.
                    CIwFile.Load(ref doc, file, false);

                    // XmlDocumentの内容をMemoryStreamに複写する。
                    memoryStream = new MemoryStream();
                    doc.Save(memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    // Callerが存在するサーバのlibraryRootPathと、引数で渡されたlibraryRootPathを検査する。
                    xmlTextReader = new XmlTextReader(memoryStream);
                    // No external resources are resolved while reading.
                    xmlTextReader.XmlResolver = null;
                    xmlTextReader.ReadToDescendant("Cabinet");

                    string libraryRootPath = null;
                    // When no further Cabinet element is found, LocalName no longer equals
                    // "Cabinet" and the loop ends.
                    while (xmlTextReader.LocalName.Equals("Cabinet", StringComparison.OrdinalIgnoreCase))
                    {
                        libraryRootPath = xmlTextReader.GetAttribute("LibraryRootPath");
                        // The helper returns false on a match, so the negation means "same path as
                        // an existing cabinet". Cabinets without a LibraryRootPath are skipped.
                        if (!string.IsNullOrEmpty(libraryRootPath) && !isDuplicatedPath(i_libraryPath, libraryRootPath))
                        {
                            CDtLogging.LogComment("Input library path is duplicated.");

                            // Displays the message box when duplicate.
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0026", i_libraryPath, "EDMT070054");
                            return true;
                        }

                        xmlTextReader.ReadToFollowing("Cabinet");
                    }
                }
                finally
                {
                    if (xmlTextReader != null)
                    {
                        xmlTextReader.Close();
                        // After the reader is closed the stream is left to it; the stream is
                        // disposed directly only when no reader was created.
                        memoryStream = null;
                    }

                    if (memoryStream != null)
                    {
                        memoryStream.Dispose();
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
                // File of cabinets.xml can not be found(=do not connect to the library still)
                CDtLogging.LogComment("not found 'cabinets.xml'.");
            }
            catch (FileNotFoundException)
            {
                // File of cabinets.xml can not be found(=do not connect to the library still)
                CDtLogging.LogComment("not found 'cabinets.xml'.");
            }
            catch (Exception)
            {
                // Occur unexpected error.
                CDtLogging.LogErrorComment(
                    typeof(CDtAccessInfoRegisterDialog), "Cannot read cabinets.xml", 1);

                // Displays the message box when accesses failure cabinets.xml.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0019", "EDM%070055");
                // Any other read failure counts as a duplicate, so the caller does not accept the
                // path.
                return true;
            }

            // Also reached when the cabinet list or its folder is missing, since then no library
            // is registered yet.
            return false;
        }

        /// <summary>
        /// Determines whether [is duplicated path] [the specified i_library path].
        /// </summary>
        /// <param name="i_libraryPath">The library path.</param>
        /// <param name="i_registeredLibraryPath">The registered library path.</param>
        /// <returns><c>true</c> if [is duplicated path] [the specified i_library path]; otherwise, <c>false</c>.</returns>
        private static bool isDuplicatedPath(string i_libraryPath, string i_registeredLibraryPath)
        {
            // Returns false only when both paths are non-empty and equal after normalising; an
            // empty side always gives true.
            if (!string.IsNullOrEmpty(i_libraryPath) && !string.IsNullOrEmpty(i_registeredLibraryPath))
            {
                string localLibraryRootPath = i_libraryPath;
                string remoteLibraryRootPath = i_registeredLibraryPath;
                const string stringBackSlash = "/";

                if (!localLibraryRootPath.EndsWith(stringBackSlash, StringComparison.OrdinalIgnoreCase))
                {
                    localLibraryRootPath += stringBackSlash;
                }

                if (!remoteLibraryRootPath.EndsWith(stringBackSlash, StringComparison.OrdinalIgnoreCase))
                {
                    remoteLibraryRootPath += stringBackSlash;
                }

                if (localLibraryRootPath.Equals(remoteLibraryRootPath, StringComparison.OrdinalIgnoreCase))
                {
                   return false; 
                }
            }

            return true;
        }
    }
}
