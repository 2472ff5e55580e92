#region File-Header
///-------------------------------------------------------------------------------------
/// <summary>
///   The data partially undertaken by Selnevel.elroVo.DMS.Local.CDtFSDItem of DMS.
/// </summary>
///-------------------------------------------------------------------------------------
#endregion
#region Import Namespace
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;
#endregion

namespace Selnevel.elroVo.DMS.Local.FSDItem
{
    ///=========================================================================
    /// <summary>
    /// Item data corresponding to each directory of local storage.
    /// </summary>
    /// <since>1.0.0.0</since>
    ///=========================================================================
    internal class CDtDirectoryInfoData : CDtAbstractFSDItemData
    {
        #region Variables
        /// <summary>original item data object of the directory.</summary>
        private CDtDirectoryInfo m_baseDirectory;

        /// <summary>original item data object of the folder iwn.</summary>
        private CDtFileInfo m_iwzFile;

        /// <summary>There is no relation to original item data object of the folder iwn, by copy of memory.</summary>
        private CDtFolderIwz m_iwz;

        /// <summary>Success/perform state of loading folder iwn.</summary>
        private bool m_iwzLoadError = false;
        #endregion

        #region Properties
        /// <summary>
        /// Item data object corresponding to each directory.
        /// </summary>
        /// <since>1.0.0.0</since>
        internal CDtDirectoryInfo DirInfo
        {
            get { return m_baseDirectory; }
        }
        #endregion

        #region Instructor
        /// <summary>
        /// Instructor
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_info">Item data object corresponding to directory.</param>
        public CDtDirectoryInfoData(CDtDirectoryInfo i_info)
        {
            m_baseDirectory = i_info;

            // Although it is exception-free even if iwn file doesn't exist, it is wrong
            var iwzFilePath = m_baseDirectory.FullName + Path.DirectorySeparatorChar + "dt.iwn";

            // Exception related with reason of path of long setting of it 'argument length' not enter and other exception throw
            // dt.iwn is ignored and it advances instead.
            try
            {
                // If this throws PathTooLongException or FileNotFoundException, m_iwzFile stays
                // null and the folder counts as having no metadata file for HasIwzFile, GetIwz and
                // GetModifiedUtc. Any other exception leaves the constructor.
                m_iwzFile = new CDtFileInfo(iwzFilePath, true);
            }
            catch (PathTooLongException)
            {
                m_iwzFile = null;
            }
            catch (FileNotFoundException)
            {
                m_iwzFile = null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// To get value from iwz file after loading folder iwn, right after folder iwn was not loaded.
        /// Fail to load re-read without reading.
        /// </summary>
        /// <since>1.0.0.0</since>
        protected override CDtFileIwz GetIwz()
        {
            // null Either case attempting it is not attempted continuously while load error or folder iwn
            if (!m_iwzLoadError && m_iwz == null && m_iwzFile != null)
            {
                // The file is read at most once per instance. A loaded m_iwz is returned as
                // cached, and after a failed load m_iwzLoadError stops any retry, so later calls
                // return null without touching the disk.
                CDtFolderIwz iwz = null;
                try
                {
                    m_iwz = iwz = new CDtFolderIwz(m_iwzFile.FullName);
                    m_iwz.OpenFile(DtIwzFileOpenMode.Read);

                    //try getting iwz file informations.
                    m_iwz.LoadToMemory();

                    m_iwz.CloseFile();
                }
                catch (CDtDMSException ex)
                {
                    // When it is ignored while load error occurrence or item data object
                    catchException(ex);
                }
                catch (IOException ex)
                {
                    // When it is ignored while load error occurrence or item data object
                    catchException(ex);
                }
                catch (XmlException ex)
                {
                    catchException(ex);
                }
                finally
                {
                    try
                    {
                        // It is Loaded memory by copy, original item file data closes.
                        if (iwz != null)
                        {
                            // CloseFile does nothing once the file is closed, so repeating it
                            // after a normal load is harmless. The local reference outlives
                            // catchException clearing m_iwz, so the file is also closed after a
                            // caught failure, and when an exception of another type is on its way out.
                            iwz.CloseFile();
                        }
                    }
                    catch (IOException e)
                    {
                        // A failure to close is logged and swallowed, so values already loaded are
                        // still returned.
                        s_logger.LogComment(
                                            2u,
                                            "Ignore Exception : method={0} : ex={1} : message={2}",
                                            new object[]
                                            {
                                                MethodInfo.GetCurrentMethod().Name, e.GetType().Name,
                                                e.Message
                                            });
                    }
                    catch (ObjectDisposedException e)
                    {
                        s_logger.LogComment(
                                            2u,
                                            "Ignore Exception : method={0} : ex={1} : message={2}",
                                            new object[]
                                            {
                                                MethodInfo.GetCurrentMethod().Name, e.GetType().Name,
                                                e.Message
                                            });
                    }
                }
            }
            // Null when there is no metadata file or its load failed; RaisedException then holds
            // the cause of the failure.
            return m_iwz;
        }

        /// <summary>
        /// It returns the value of the specified measurement property.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_itemPropertyName">Measurement property name of acquisition object.</param>
        /// <param name="i_type">Value type which it returns of the argument <paramref name="i_itemPropertyName"/>.</param>
        /// <returns>When it can acquire, value. When it cannot acquire, null.</returns>
        public override object GetValue(string i_itemPropertyName, Type i_type)
        {
            // Name, location and dates come from the directory itself and never load the metadata
            // file.
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Name"))
            {
                return m_baseDirectory.Name;
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return m_baseDirectory.FullName;
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                // A folder has no extension or size, so these two are always null.
                return null;
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.FileLeafName"))
            {
                return m_baseDirectory.Name;
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                // CreationTime is local time; it is returned in UTC, like Modified.
                return m_baseDirectory.CreationTime.ToUniversalTime();
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                return null;
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                return GetModifiedUtc();
            }
            if (i_itemPropertyName.Equals("Selnevel.elroVo.FolderColor"))
            {
                // The colour is always requested as Color, whatever i_type says, and a null result
                // falls back to the item default colour.
                object color = GetIwzValue(i_itemPropertyName, typeof(Color));
                return color ?? CDtItem.COLOR_PROPERTY_DEFAULT_VALUE;
            }
            // Any other property is looked up with the caller's type.
            return GetIwzValue(i_itemPropertyName, i_type);
        }

        /// <summary>
        /// It returns Folder item applicable to the transfer request argument.
        /// DtIwzData is used from Cache if DtIwzData must be loaded newly
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_requestingProperties">List of measurement property who wants acquisition.</param>
        /// <param name="i_itemPropertyDefinition">Property definition of Cabinet library. In the case of non-obtaining, it is assumed that it is null.</param>
        /// <returns>Folder items which the item data object has.
        /// If appropriate item cannot be found, null is returned.
        /// If it is alignment, ItemProperties is null.</returns>
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            return GetFolderItem(i_requestingProperties, i_itemPropertyDefinition, i_silent);
        }

        /// <summary>
        /// Exception evacualtion sub-process corresponding to folder iwn directory load
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="ex">object of exception</param>
        private void catchException(global::System.Exception ex)
        {
            // Keeps the cause for the caller and marks the load as failed so GetIwz will not
            // retry. It also drops the half-loaded object so it is never handed out.
            this.RaisedException = ex;
            m_iwzLoadError = true;
            m_iwz = null;
        }

        /// <summary>
        /// In the case of it being the measurement property of folder iwn defined, it determined whether it was complement object unsuitable.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_property">Judging subject Measurement property of folder iwn defined.</param>
        /// <returns>True if measurements property is applied not at folder level. If it has applied is true.</returns>
        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // The Annotation prefix matches ignoring case; every other name must match exactly,
            // case included.
            return i_property.Item == "Selnevel.elroVo.HasAnnotation"
                || i_property.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase)
                || i_property.Item == "Selnevel.elroVo.Title"
                || i_property.Item == "Selnevel.elroVo.Text1"
                || i_property.Item == "Selnevel.elroVo.Text2"
                || i_property.Item == "Selnevel.elroVo.Text3"
                || i_property.Item == "Selnevel.elroVo.Text4"
                || i_property.Item == "Selnevel.elroVo.Text5"
                || i_property.Item == "Selnevel.elroVo.Comment"
                || i_property.Item == "Selnevel.elroVo.DateTime"
                || i_property.Item == "Selnevel.elroVo.Double1"
                || i_property.Item == "Selnevel.elroVo.Double2";
        }

        /// <summary>
        /// Update date of item acquisition
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <returns>Update date (pattern of UTC) of item which item data object has.</returns>
        protected override DateTime GetModifiedUtc()
        {
            //FolderIWZ missing, only directory modified date and time returned, datetime DiffreOK
            CDtFileSystemInfo fileInfo = m_baseDirectory;
            // The metadata file can be newer than the directory, so the later write time of the
            // two is used. For example, a directory written at 10:00 with dt.iwn written at 10:05
            // gives 10:05. Without the file, the directory time alone is used.
            if (m_iwzFile != null && m_iwzFile.LastWriteTime > m_baseDirectory.LastWriteTime)
            {
                fileInfo = m_iwzFile;
            }
            return fileInfo.LastWriteTime.ToUniversalTime();
        }

        /// <summary>
        /// It answers whether iwz file of measurement property are presence.
        /// Even if it is loaded or the load had been performed and the load had failed, it is responded
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <returns>When iwz file is present, it is true, and when it is absent it is false.</returns>
        public override bool HasIwzFile()
        {
            // True only if the file was found when this object was built; it says nothing about
            // whether the file loads.
            return m_iwzFile != null;
        }
        #endregion
    }
}
