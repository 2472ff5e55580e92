/*
 * Reads and writes single annotation settings, each stored as an XML element named after a
 * SettingDatas value. Two files are involved: a per-user file and a locale-dependent default file.
 * Read tries the user file first; if it cannot be loaded, the value comes from the default file
 * and then from the built-in values in getDefinedSettingsValue. Write takes a named, machine-wide
 * mutex, copies the default file into the user location when the user file is missing, and then
 * lets writeSettings load or build the document, set the element and save it. The overloads that
 * take a file path skip the mutex, the copy and the default-file fallback.
 */
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
    using Selnevel.iW.Common.Library;
    using System.Globalization;
    using System.Security.AccessControl;
    using System.Security.Principal;

    internal class CDtAnnotationSystemSettingData : IDtAnnotationSystemSettingData, IDisposable
    {
        /// <summary>
        /// Holds the path of DefaultSystemSettings.xml, which is never written here. It is only
        /// read as a fallback and copied to seed the user file.
        /// </summary>
        private readonly string m_defaultSystemSettingDataFileFullPath;

        /// <summary>
        /// Holds the path of UserSystemSettings.xml, the only file that Write(tag, data) changes.
        /// </summary>
        private readonly string m_userSystemSettingDataFileFullPath;

        /// <summary>
        /// Non-null only from getAnnotationDataAccessRights until
        /// releaseAnnotationDataAccessRights, or until Dispose, clears it. Because the mutex is
        /// named, it is shared by every instance and process that uses the same name.
        /// </summary>
        private Mutex m_annotationSystemSettingDataAccessMutex;

        /// <summary>
        /// Set once by Dispose(bool), so any later call returns early.
        /// </summary>
        private bool m_disposed;

        /// <summary>This file version can be included in the Setting File</summary>
        public const int SETTING_XML_MAJOR_VERSION = 1;

        /// <summary>
        /// Used with the major and revision numbers as the FileVersion attributes when
        /// writeSettings builds a new document.
        /// </summary>
        public const int SETTING_XML_MINOR_VERSION = 0;

        public const int SETTING_XML_REVISION = 0;

        /// <summary>Constructor</summary>
        public CDtAnnotationSystemSettingData() : this(CDtAnnotationFolderControl.GetFolderPath(DtAnnotationFolderControls.Temporary))
        {
        }

        /// <summary>Constructor</summary>
        public CDtAnnotationSystemSettingData(string i_temporaryFolderPath)
        {
            // The default file sits in a folder chosen by the current locale, so each locale can
            // supply different defaults.
            string l_settingsFilePath = CDtAnnotationFolderControl.GetCommonFolderPath(LocaleType.Current);
            m_defaultSystemSettingDataFileFullPath = System.IO.Path.Combine(l_settingsFilePath, "DefaultSystemSettings.xml");

            // The user file sits in a locale-neutral folder, so a user keeps one file whatever the
            // locale.
            l_settingsFilePath = CDtAnnotationFolderControl.GetFolderPath(DtAnnotationFolderControls.LocalApplicationDataNeutral);
            m_userSystemSettingDataFileFullPath = System.IO.Path.Combine(l_settingsFilePath, "UserSystemSettings.xml");
        }

        /// <summary>Acquiring data</summary>
        /// <param name="i_tagInquiry">Tag to be acquired</param>
        public string Read(SettingDatas i_tagInquiry)
        {
            string l_returnData = null;

            try
            {
                XmlDocument l_document;
                // Starts true and turns false only when the user file fails to load; in that case
                // the fallback value stands and readXmlData is skipped.
                var l_existSettingFile = true;
                l_document = new XmlDocument();

                bool l_loadFile = false;
                try
                {
                    // Any failure other than out-of-memory is swallowed here and treated as if no
                    // user file exists, whether the file is missing, the XML is invalid or access
                    // is denied.
                    CIwFile.Load(ref l_document, m_userSystemSettingDataFileFullPath);

                    l_loadFile = true;
                }
                catch (OutOfMemoryException l_memOutEx)
                {
                    // Out-of-memory is logged and rethrown rather than hidden behind the fallback.
                    CDtDefines.LOGGER.LogErrorException(l_memOutEx);
                    throw;
                }
                catch (Exception)
                {
                }

                if (l_loadFile == false)
                {
                    l_existSettingFile = false;

                    // An element in the default file with empty text counts as missing. Example:
                    // no user file and no <AuthorMode> in the defaults makes getDefaultSettingData
                    // return empty, so the result is "LogonName".
                    l_returnData = this.getDefaultSettingData(i_tagInquiry);
                    if (string.IsNullOrEmpty(l_returnData))
                    {
                        l_returnData = this.getDefinedSettingsValue(i_tagInquiry);
                    }
                }

                if (l_existSettingFile)
                {
                    // Once the user file has loaded, a tag missing from it falls back to the
                    // built-in values, not to the default file.
                    l_returnData = this.readXmlData(i_tagInquiry, l_document);
                }
            }
            catch (Exception l_ex)
            {
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw;
            }

            return l_returnData;
        }

        /// <summary>Acquiring data in the settings file</summary>
        /// <param name="i_tagInquiry">Tag to be acquired</param>
        /// <param name="i_filePath">File path</param>
        public string Read(SettingDatas i_tagInquiry, string i_filePath)
        {
            string l_returnData = null;

            try
            {
                XmlDocument l_document = new XmlDocument();

                // No fallback exists in this overload: any exception from loading or reading is
                // logged and passed on to the caller.
                CIwFile.Load(ref l_document, i_filePath);

                l_returnData = this.readXmlData(i_tagInquiry, l_document);
            }
            catch (Exception l_ex)
            {
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw;
            }

            return l_returnData;
        }

        /// <summary>Writing data</summary>
        /// <param name="i_tagInquiry">Tag of the data do be written</param>
        /// <param name="i_writeData">Data to be written out</param>
        public void Write(SettingDatas i_tagInquiry, string i_writeData)
        {
            try
            {
                // The mutex is taken before the existence check, so the check, the copy and the
                // save happen while the same named mutex is held.
                this.getAnnotationDataAccessRights();

                FileInfo l_annotationSystemSettingFileInfo;
                var l_existSettingFile = false;
                l_annotationSystemSettingFileInfo = new FileInfo(this.m_userSystemSettingDataFileFullPath);
                if (!l_annotationSystemSettingFileInfo.Exists)
                {
                    // If no default file exists, the user file is still missing afterwards, the
                    // flag stays false and writeSettings builds a document from scratch.
                    this.copySystemSettingData();

                    FileInfo l_fileInfo = new FileInfo(this.m_userSystemSettingDataFileFullPath);
                    if (l_fileInfo.Exists)
                    {
                        l_existSettingFile = true;
                    }
                }
                else
                {
                    l_existSettingFile = true;
                }

                this.writeSettings(
                    i_tagInquiry,
                    i_writeData,
                    this.m_userSystemSettingDataFileFullPath,
                    l_existSettingFile);
            }
            catch (Exception l_ex)
            {
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw;
            }
            finally
            {
                // Runs even when the write throws, so the mutex is not left held. If no mutex was
                // created, the release does nothing.
                this.releaseAnnotationDataAccessRights();
            }
        }

        /// <summary>Writing data in the settings file</summary>
        /// <param name="i_tagInquiry">Tag of the data do be written</param>
        /// <param name="i_writeData">Data to be written out</param>
        /// <param name="i_filePath">File path</param>
        public void Write(SettingDatas i_tagInquiry, string i_writeData, string i_filePath)
        {
            try
            {
                // Writes the given file directly, without the mutex and without copying any
                // default file.
                bool l_existSettingFile = File.Exists(i_filePath);

                this.writeSettings(i_tagInquiry, i_writeData, i_filePath, l_existSettingFile);
            }
            catch (Exception l_ex)
            {
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw;
            }
        }

        /// <summary>
        /// Only LocalApplicationDataNeutral maps to a path; every other value returns an empty
        /// string.
        /// </summary>
        public string GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls i_folderControls)
        {
            var l_returnData = string.Empty;

            if (i_folderControls == DtAnnotationFolderControls.LocalApplicationDataNeutral)
            {
                l_returnData = this.m_userSystemSettingDataFileFullPath;
            }

            return l_returnData;
        }

        /// <summary>Releases the resources</summary>
        public void Dispose()
        {
            // Dispose(true) waits for and releases the mutex, but only if the field still holds
            // one.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Returns the setting data in the settings file.</summary>
        /// <param name="i_tagInquiry">Target tag</param>
        /// <returns>Returns the setting value</returns>
        private string getDefinedSettingsValue(SettingDatas i_tagInquiry)
        {
            // Tags without a built-in value return an empty string.
            var l_returnData = string.Empty;

            if (i_tagInquiry == SettingDatas.OP_ResolutionOfSnippedPageImage)
            {
                // The invariant culture keeps the text as plain "96" under any regional setting.
                l_returnData = 96.ToString(CultureInfo.InvariantCulture);
            }
            else if (SettingDatas.AuthorMode == i_tagInquiry)
            {
                // Stores the enum member name, so the text is "LogonName".
                l_returnData = DtAuthorMode.LogonName.ToString();
            }
            else if (SettingDatas.AuthorName == i_tagInquiry)
            {
                l_returnData = string.Empty;
            }

            return l_returnData;
        }

        /// <summary>Acquisition of Annotation system settings file access rights</summary>
        private void getAnnotationDataAccessRights()
        {
            try
            {
                bool createdNew = false;
                MutexSecurity mutexSecurity = new MutexSecurity();
                // Grants full control to the world SID so that processes running under other
                // accounts can open the same named mutex.
                MutexAccessRule accessRight = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                mutexSecurity.AddAccessRule(accessRight);

                // Created without initial ownership, whether this call created the mutex or opened
                // an existing one; ownership comes only from the WaitOne below.
                this.m_annotationSystemSettingDataAccessMutex = new Mutex(false, "elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.SystemSettings.xml", out createdNew, mutexSecurity);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (this.m_annotationSystemSettingDataAccessMutex != null)
                {
                    try
                   {
                       // Waits with no timeout. An AbandonedMutexException means a previous owner
                       // ended without releasing; ownership is still granted, so it is ignored and
                       // the write goes ahead.
                       this.m_annotationSystemSettingDataAccessMutex.WaitOne();
                   }
                    catch (AbandonedMutexException)
                   {
                   }
                }
            }
        }

        /// <summary>The file access rights for the Annotation system settings are exempt</summary>
        private void releaseAnnotationDataAccessRights()
        {
            try
            {
                if (this.m_annotationSystemSettingDataAccessMutex != null)
               {
                   // ReleaseMutex has to run on the thread that called WaitOne in
                   // getAnnotationDataAccessRights. Close then frees the handle.
                   this.m_annotationSystemSettingDataAccessMutex.ReleaseMutex();
                   this.m_annotationSystemSettingDataAccessMutex.Close();
               }
            }
            finally
            {
                // Cleared in finally so that a failed release leaves no handle for Dispose to use
                // again.
                this.m_annotationSystemSettingDataAccessMutex = null;
            }
        }

        /// <summary>In case the Annotation test setting file does not exist, the default-setting file is copied.
        /// In case there is no default-setting file either, creates a new file.</summary>
        private void copySystemSettingData()
        {
            // Checked again here because this method does nothing when the user file already
            // exists.
            FileInfo l_userFileInfo = new FileInfo(this.m_userSystemSettingDataFileFullPath);
            if (!l_userFileInfo.Exists)
            {
                FileInfo l_defaultFileInfo = new FileInfo(this.m_defaultSystemSettingDataFileFullPath);
                if (l_defaultFileInfo.Exists)
                {
                    // Copies with overwrite. When the default file is also missing, nothing is
                    // created here.
                    l_defaultFileInfo.CopyTo(this.m_userSystemSettingDataFileFullPath, true);

                    FileInfo l_fileInfo = new FileInfo(this.m_userSystemSettingDataFileFullPath);
                    // A read-only default file yields a read-only copy. Setting Normal clears that
                    // flag and any other attributes, so the later save into the user file is not
                    // blocked.
                    if (l_fileInfo.IsReadOnly)
                    {
                        l_fileInfo.Attributes = FileAttributes.Normal;
                    }
                }
            }
        }

        /// <summary>Returns the setting data in the default-setting file.</summary>
        /// <param name="i_tagInquiry">Target tag</param>
        /// <returns>Returns the setting value</returns>
        private string getDefaultSettingData(SettingDatas i_tagInquiry)
        {
            // Returns empty rather than null, so Read's IsNullOrEmpty check moves on to the
            // built-in values.
            string l_returnData = string.Empty;

            FileInfo l_fileInfo = new FileInfo(this.m_defaultSystemSettingDataFileFullPath);
            if (l_fileInfo.Exists)
            {
                XmlDocument l_document = new XmlDocument();
                CIwFile.Load(ref l_document, this.m_defaultSystemSettingDataFileFullPath);

                // GetElementsByTagName searches the whole document at any depth, and only the
                // first match is used.
                XmlNodeList l_nodeListSettingData = l_document.GetElementsByTagName(i_tagInquiry.ToString());
                if (l_nodeListSettingData.Count > 0)
                {
                    l_returnData = l_nodeListSettingData[0].InnerText;
                }
            }
            return l_returnData;
        }

        /// <summary>It is a Dispose handling</summary>
        /// <param name="i_disposeManaged">True when called from Dispose</param>
        private void Dispose(bool i_disposeManaged)
        {
            // The lock stops two concurrent Dispose calls from both trying to release the mutex.
            lock (this)
            {
                if (this.m_disposed)
                {
                    return;
                }

                if (i_disposeManaged && this.m_annotationSystemSettingDataAccessMutex != null)
                {
                    try
                    {
                        // ReleaseMutex requires the calling thread to own the mutex, so ownership
                        // is taken first; a wait on an abandoned mutex still grants ownership.
                        this.m_annotationSystemSettingDataAccessMutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                    }
                    finally
                    {
                        this.m_annotationSystemSettingDataAccessMutex.ReleaseMutex();
                        this.m_annotationSystemSettingDataAccessMutex.Close();
                        this.m_annotationSystemSettingDataAccessMutex = null;
                    }
                }

                // Set even when no mutex was held, so disposal happens only once.
                this.m_disposed = true;
            }
        }

        /// <summary>Writing Processing of the settings file</summary>
        /// <param name="i_tagInquiry">Tag of the data do be written</param>
        /// <param name="i_writeData">Data to be written out</param>
        /// <param name="i_filePath">File path</param>
        /// <param name="i_existSettingFile">Flag of Controlling setting file's existence</param>
        private void writeSettings(SettingDatas i_tagInquiry, string i_writeData, string i_filePath, bool i_existSettingFile)
        {
            XmlDocument l_annotationSystemSettingDocument = new XmlDocument();

            bool l_loadFile = false;

            if (i_existSettingFile)
            {
                try
                {
                    // Only an XmlException makes the file be deleted and rebuilt; other load
                    // failures propagate to the public Write methods, which log and rethrow them.
                    CIwFile.Load(ref l_annotationSystemSettingDocument, i_filePath);
                }
                catch (XmlException)
                {
                    // In case of XML verification failure, the corresponding file is deleted to be recreated. 
                    CIwFile.Delete(i_filePath);
                    // Here l_loadFile means "build a fresh skeleton", not that a file was loaded.
                    l_loadFile = true;
                }
            }
            else
            {
                l_loadFile = true;
            }

            if (l_loadFile)
            {
                // Delacration is added.
                XmlDeclaration l_declare = l_annotationSystemSettingDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                l_annotationSystemSettingDocument.AppendChild(l_declare);

                // node <SettingData>
                XmlElement l_element = l_annotationSystemSettingDocument.CreateElement("SettingData");

                // node <FileVersion>
                XmlElement l_childElement = l_annotationSystemSettingDocument.CreateElement("FileVersion", null);

                XmlAttribute l_major = l_annotationSystemSettingDocument.CreateAttribute("Major", null);
                XmlAttribute l_minor = l_annotationSystemSettingDocument.CreateAttribute("Minor", null);
                XmlAttribute l_revision = l_annotationSystemSettingDocument.CreateAttribute("Revision", null);
                // These single-digit values format the same under any culture.
                l_major.Value = SETTING_XML_MAJOR_VERSION.ToString(CultureInfo.CurrentCulture);
                l_minor.Value = SETTING_XML_MINOR_VERSION.ToString(CultureInfo.CurrentCulture);
                l_revision.Value = SETTING_XML_REVISION.ToString(CultureInfo.CurrentCulture);

                l_childElement.SetAttributeNode(l_major);
                l_childElement.SetAttributeNode(l_minor);
                l_childElement.SetAttributeNode(l_revision);

                l_element.AppendChild(l_childElement);

                l_annotationSystemSettingDocument.AppendChild(l_element);
            }

            // Finds the tag at any depth; if it is missing, it is added under the root. Example:
            // writing AuthorName "Ann" to a new file gives <SettingData><FileVersion Major="1"
            // Minor="0" Revision="0" /><AuthorName>Ann</AuthorName></SettingData>.
            XmlNodeList l_settingNodeList = l_annotationSystemSettingDocument.GetElementsByTagName(i_tagInquiry.ToString());
            XmlNode l_node;
            if (l_settingNodeList.Count == 0)
            {
                l_node = l_annotationSystemSettingDocument.CreateNode(XmlNodeType.Element, i_tagInquiry.ToString(), null);

                XmlElement l_xmlElement = l_annotationSystemSettingDocument.DocumentElement;
                l_xmlElement.AppendChild(l_node);
            }
            else
            {
                l_node = l_settingNodeList[0];
            }

            // Empty or whitespace-only data is stored as a CDATA section, so a value of " " is
            // kept as <![CDATA[ ]]>. Other text goes through InnerText, which escapes characters
            // such as < and &.
            if (string.IsNullOrWhiteSpace(i_writeData))
            {
                XmlCDataSection l_msgContent = l_annotationSystemSettingDocument.CreateCDataSection(i_writeData);
                l_node.InnerXml = l_msgContent.OuterXml;
            }
            else
            {
                l_node.InnerText = i_writeData;
            }

            // The whole document is saved back to the same path, replacing the earlier contents.
            CIwFile.Save(l_annotationSystemSettingDocument, i_filePath);

            l_annotationSystemSettingDocument = null;
        }

        /// <summary>XML Read-out processing</summary>
        /// <param name="i_tagInquiry">Tag to be acquired</param>
        /// <param name="i_document">Document</param>
        /// <returns>Value of a specified tag</returns>
        private string readXmlData(SettingDatas i_tagInquiry, XmlDocument i_document)
        {
            string l_returnData = null;

            // Only the first element with the tag's name is read, at any depth in the document.
            XmlNodeList l_nodeListSettingData = i_document.GetElementsByTagName(i_tagInquiry.ToString());
            if (l_nodeListSettingData.Count > 0)
            {
                // A tag that is present but empty returns an empty string and does not fall back
                // to the built-in value.
                l_returnData = l_nodeListSettingData[0].InnerText;
            }
            else
            {
                // A missing tag returns the built-in value, for example "96" for
                // OP_ResolutionOfSnippedPageImage.
                l_returnData = this.getDefinedSettingsValue(i_tagInquiry);
            }

            return l_returnData;
        }
    }
}
