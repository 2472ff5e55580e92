/*
 * Supplies item property values for a file on the local file system, drawing on the file itself
 * and on an optional iwz file beside it. The abstract base turns any failure while reading an iwz
 * property into a null value. CDtFileInfoData finds the iwz file lazily and loads it into memory
 * once. It records a load error so later reads return null instead of retrying, and GetItem
 * rethrows that error unless told to stay silent. When a cabinet environment was given and a PDF's
 * iwz has an older version, loading also rewrites the iwz file as version 3.1 with a total page
 * count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Local.FSDItem
{
    using Exception = System.Exception;
    /*
     * 
     * 
     * アイテム用 抽象クラス 中
     * 
     * 
     */

    internal abstract class CDtAbstractFSDItemData : CDtAbstractItemData
    {
        /// <summary>
        /// Implementations return the loaded iwz, or null when there is none; a null iwz reads as
        /// no value.
        /// </summary>
        protected abstract CDtFileIwz GetIwz();
        protected abstract DateTime GetModifiedUtc();

        /// <summary>
        /// Every failure ends as null: GetIwzValueIgnoreException wraps any exception in
        /// CDtLocalIgnoreableException, which is caught here.
        /// </summary>
        protected object GetIwzValue(string i_itemPropertyName, Type i_type)
        {
            try
            {
                return GetIwzValueIgnoreException(i_itemPropertyName, i_type);
            }
            catch (CDtLocalIgnoreableException)
            {
                // iwzから値が取得できない場合は null を返す。
                return null;
            }
        }

        private object GetIwzValueIgnoreException(string i_itemPropertyName, Type i_type)
        {
            try
            {
                CDtFileIwz iwz = this.GetIwz();
                if (null == iwz)
                {
                    return null;
                }

                string strValue = null;

                // strValue is used only when GetProperty reports success; the string is then
                // converted to i_type, and a conversion failure is wrapped below like any other.
                bool isSuccess = iwz.GetProperty(i_itemPropertyName, ref strValue);
                if (false == isSuccess)
                {
                    return null;
                }

                return CDtItemPropertyXmlConverter.ConvertStringToItemPropertyValue(strValue, i_type);  
            }
            catch (Exception e)
            {
                // The message is empty; the original exception is kept as the inner exception.
                throw new CDtLocalIgnoreableException("", e);
            }
        }
    }


    /*
     * 
     * 
     * ファイル
     * 
     * 
     */
    internal class CDtFileInfoData : CDtAbstractFSDItemData
    {
        private CDtFileInfo m_baseFile;

        private CDtFileInfo m_iwzFile;
        /// <summary>
        /// Set once the lookup has run, whether or not a file was found, so File.Exists is checked
        /// at most once per instance and an iwz file created later is not seen.
        /// </summary>
        private bool m_iwzFileInitialized;

        //--- Flyoutサムネイル対応
        private CDtCabinetEnvironment m_env;

        private CDtFileIwz m_iwz;
        /// <summary>
        /// Set by catchException; once true, GetIwz makes no further load attempts and returns
        /// null.
        /// </summary>
        private bool m_iwzLoadError;
        internal CDtFileInfo IwzFile
        {
            get
            {
                if (false == this.m_iwzFileInitialized)
                {
                    // The iwz file is the base file's full path with CDtFileIwz.FileExtension
                    // appended.
                    string path = this.m_baseFile.FullName + CDtFileIwz.FileExtension;

                    if (File.Exists(path))
                    {
                        this.m_iwzFile = new CDtFileInfo(path);
                    }

                    this.m_iwzFileInitialized = true;
                }

                return this.m_iwzFile;
            }
        }

        internal CDtFileInfo FilInfo
        {
            get
            {
                return m_baseFile;
            }
        }
        /*--------------------------------
         * 
         *  コンストラクタ
         * 
         *-------------------------------*/
        public CDtFileInfoData(CDtFileInfo i_info)
        {
            m_baseFile = i_info;
        }

        public CDtFileInfoData(CDtFileInfo i_info, CDtCabinetEnvironment i_env)
        {
            m_baseFile = i_info;
            m_env = i_env;
        }

        /// <summary>
        /// Passing the iwz file marks the lookup done, so with a null i_iwz the instance has no iwz
        /// file and no disk check is made.
        /// </summary>
        public CDtFileInfoData(CDtFileInfo i_info, CDtFileInfo i_iwz)
            : this(i_info)
        {
            m_iwzFile = i_iwz;
            m_iwzFileInitialized = true;
        }

        public CDtFileInfoData(CDtFileInfo i_info, CDtFileInfo i_iwz, CDtCabinetEnvironment i_env)
            : this(i_info)
        {
            m_iwzFile = i_iwz;
            m_iwzFileInitialized = true;
            m_env = i_env;
        }

        /*****************************
         * 
         *  iwzを取得する。
         * 
         *****************************/
        protected override CDtFileIwz GetIwz()
        {
            // Loads only on the first call that finds an iwz file and no earlier error; later
            // calls return the cached m_iwz, or null after a failure.
            if (false == m_iwzLoadError && null == m_iwz && null != IwzFile)
            {
                CDtFileIwz iwz = null;
                try
                {
                    // The local iwz is kept so the finally block can close the file even after
                    // catchException clears m_iwz. The upgrade below needs m_env, which only the
                    // constructors taking i_env supply. Its version test is an ordinal,
                    // character-by-character string comparison: "3.0" sorts below "3.1", and "3.1"
                    // itself does not.
                    m_iwz = iwz = new CDtFileIwz(IwzFile.FullName);
                    m_iwz.OpenFile(DtIwzFileOpenMode.Read);
                    m_iwz.LoadToMemory();

                    // バージョン3.1より前のiwzを持つpdfは、Portalから参照された場合に限り
                    // サムネイル表示のためiwzを更新する。
                    if (m_env != null
                        && m_baseFile.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)
                        && String.Compare(m_iwz.IwzVersion, "3.1", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        // Flyout表示の為、Iwxのアップデートをここで行う。
                        updateIwxVersionToV310();
                    }

                    m_iwz.CloseFile();
                }
                catch (CDtDMSException ex)
                {
                    // Only CDtDMSException, IOException and XmlException are recorded; any other
                    // exception leaves GetIwz after the finally block has run.
                    this.catchException(ex);
                }
                catch (System.IO.IOException ex)
                {
                    this.catchException(ex);
                }
                catch (System.Xml.XmlException ex)
                {
                    this.catchException(ex);
                }
                finally
                {
                    // The local reference outlives catchException clearing m_iwz, so the file is
                    // also closed after a caught error.
                    if (iwz != null)
                    {
                        try
                        {
                            iwz.CloseFile();
                        }
                        catch (IOException)
                        {
                            // CloseFileの実装上IOExceptionはないと思う。念のためのワーニング用。
                            Debug.Assert(false);
                        }
                        catch (ObjectDisposedException)
                        {
                            // 上記と同じ
                            Debug.Assert(false);
                        }
                    }
                }
            }
            return this.m_iwz;
        }

        private void updateIwxVersionToV310()
        {
            try
            {
                #region "iwxインメモリ上のトータルページ数を算出"
                // The in-memory document is stamped 3.1 first; if a later step fails, the catch
                // below only logs, and the loaded m_iwz keeps the new version.
                m_iwz.XmlDoc.SelectSingleNode("/Root/Iwz").Attributes["Version"].Value = "3.1";

                // 処理中、PDFのページ数を取得できないケースがあるので
                // Nullable にしておく。
                long? totalPages = null;
                // The static lock serialises use of CDtAddRenderingHelper across all instances;
                // only page counting runs under it.
                lock (CDtAddRenderingHelper.s_lockObj)
                {
                    s_logger.LogComment(2u, "Lock Begin. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, this.m_baseFile.FullName);
                    using (CDtAddRenderingHelper helper = new CDtAddRenderingHelper(this.m_baseFile.FullName))
                    {
                        totalPages = helper.GetTotalPages();
                    }
                    s_logger.LogComment(2u, "Lock End. Method=[{0}]target=[{1}]", MethodBase.GetCurrentMethod().Name, this.m_baseFile.FullName);
                }

                // The property comes from the environment's definition and is cloned without
                // value; a page count that could not be obtained is written as null.
                CDtItemProperty totalPagesProperty = m_env.PropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.TotalPages");
                if (totalPagesProperty != null)
                {
                    totalPagesProperty = totalPagesProperty.CloneExceptValue();
                    if (totalPages.HasValue)
                    {
                        totalPagesProperty.Value = totalPages.Value;
                    }
                    else
                    {
                        totalPagesProperty.Value = null;
                    }
                }
                m_iwz.SetProperty(totalPagesProperty);
                #endregion

                #region "一時ファイルに保存して差し替える。"
                // The document is already in memory, so the iwz file is closed before it is
                // replaced on disk.
                this.m_iwz.CloseFile();

                CIwFileStreamData fileStream = null;
                string directoryName = Path.GetDirectoryName(m_iwz.FilePath);

                try
                {
                    // Create a file in the same directory as the source destination.
                    fileStream = CIwAppEnvironment.GetTempFileStream(directoryName, string.Empty, 0);

                    // Write the xml file to the destination file.
                    using (fileStream.FileStream)
                    {
                        ((XmlDocument)this.m_iwz.XmlDoc.Clone()).Save(fileStream.FileStream);
                    }

                    // Overwrite the destination file.
                    CIwFile.Replace(fileStream.Name, m_iwz.FilePath);
                }
                finally
                {
                    // File.Delete does not throw for a missing file, so this cleanup works whether
                    // or not the temporary file still exists after Replace; other delete errors
                    // are only logged.
                    if (fileStream != null)
                    {
                        try
                        {
                            // Delete the temporary file
                            File.Delete(fileStream.Name);
                        }
                        catch (Exception ex)
                        {
                            s_logger.LogWarning("temp file delete failed. target:[{0}]ex=[{1}]message=[{2}]",
                                                                fileStream.Name, ex.GetType().FullName, ex.Message);
                        }
                    }
                }

                // iwxファイルのタイムスタンプがiwxを更新したことによりファイルより過去の時間となっていると文書一覧上で最新の
                // 更新日時となっていないように見えてしまうので元のファイルのタイムスタンプと同一に変更する。
                m_iwzFile.LastWriteTimeUtc = m_baseFile.LastWriteTimeUtc;
                // m_iwzFile is non-null here, since GetIwz calls this method only after IwzFile
                // has found a file.
                m_iwzFile.LastWriteTime = m_baseFile.LastWriteTime;
                // Besides the info objects above, the time on disk is set too; with equal times,
                // GetModifiedUtc reports the base file, because it prefers the iwz file only when
                // strictly newer.
                File.SetLastWriteTimeUtc(m_iwzFile.FullName, m_baseFile.LastWriteTimeUtc);

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure in the update is logged and swallowed, so loading in GetIwz carries
                // on.
                s_logger.LogWarning("iwx update failed. target:[{0}]ex=[{1}]message=[{2}]", m_iwz.FilePath, ex.GetType().FullName, ex.Message);
            }
        }

        public override object GetValue(string i_itemPropertyName, Type i_type)
        {
            // Names are compared with ordinal, case-sensitive Equals; any name not matched here is
            // read from the iwz.
            if (i_itemPropertyName.Equals("Selnevel.elroVo.Name"))
            {
                string name = m_baseFile.Name;
                if (name.Contains("."))
                {
                    // Cuts at the last dot: "report.v2.pdf" gives "report.v2", and ".gitignore"
                    // gives an empty string.
                    return name.Substring(0, name.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    return name;
                }
            }

            if (i_itemPropertyName.Equals("Selnevel.elroVo.EncodedAbsLocation"))
            {
                return m_baseFile.FullName;
            }

            if (i_itemPropertyName.Equals("Selnevel.elroVo.FileExtension"))
            {
                string extention = m_baseFile.Extension;

                // Drops the leading dot, so ".pdf" becomes "pdf".
                if (extention.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    return extention.Substring(1);
                }
                else
                {
                    return extention;
                }
            }

            if (i_itemPropertyName.Equals("Selnevel.elroVo.FileLeafName"))
            {
                return m_baseFile.Name;
            }

            if (i_itemPropertyName.Equals("Selnevel.elroVo.Created"))
            {
                // Creation time is reported in UTC; Modified goes through GetModifiedUtc, which
                // also weighs the iwz file.
                return m_baseFile.CreationTime.ToUniversalTime();
            }

            if (i_itemPropertyName.Equals("Selnevel.elroVo.FileSize"))
            {
                return m_baseFile.Length;
            }

            if (i_itemPropertyName.Equals("Selnevel.elroVo.Modified"))
            {
                return GetModifiedUtc();
            }

            return GetIwzValue(i_itemPropertyName, i_type);
        }
 
        public override CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition, bool i_silent)
        {
            // The basic properties below repeat the derivations in GetValue (name without last
            // extension, extension without dot, UTC times) but are filled directly from
            // m_baseFile.
            CDtFileItem fileItem = new CDtFileItem(CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.m_baseFile.FullName)));

            CDtItemProperty fileLeafName = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileLeafName").CloneExceptValue();
            fileLeafName.Value = this.m_baseFile.Name;
            fileItem.BasicProperties.Add(fileLeafName);

            CDtItemProperty name = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Name").CloneExceptValue();
            string temp = this.m_baseFile.Name;
            if (temp.Contains("."))
            {
                name.Value = temp.Substring(0, temp.LastIndexOf(".", StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                name.Value = temp;
            }
            fileItem.BasicProperties.Add(name);

            CDtItemProperty fileType = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileExtension").CloneExceptValue();
            string ext = this.m_baseFile.Extension;
            if (ext.StartsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                fileType.Value = ext.Substring(1);
            }
            else
            {
                fileType.Value = ext;
            }
            fileItem.BasicProperties.Add(fileType);

            CDtItemProperty encAbsLocationProperty = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.EncodedAbsLocation").CloneExceptValue();
            encAbsLocationProperty.Value = this.m_baseFile.FullName;
            fileItem.BasicProperties.Add(encAbsLocationProperty);

            CDtItemProperty locationItem = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Location").CloneExceptValue();
            locationItem.Value = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonItemOperation.PathFullNameToLocation(this.m_baseFile.FullName));
            fileItem.BasicProperties.Add(locationItem);

            fileItem.FileType = DtItemType.FILE;

            CDtItemProperty createdTime = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Created").CloneExceptValue();
            createdTime.Value = this.m_baseFile.CreationTime.ToUniversalTime();
            fileItem.BasicProperties.Add(createdTime);

            CDtItemProperty modifiedTime = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Modified").CloneExceptValue();
            modifiedTime.Value = this.GetModifiedUtc();
            fileItem.BasicProperties.Add(modifiedTime);

            CDtItemProperty creator = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.FileSize").CloneExceptValue();
            creator.Value = this.m_baseFile.Length;
            fileItem.BasicProperties.Add(creator);

            CDtItemProperty itemId = i_itemPropertyDefinition.GetBasicItemProperty("Selnevel.elroVo.Id").CloneExceptValue();
            // The Id is the hash code of the item's Location, formatted with the invariant
            // culture.
            itemId.Value = fileItem.Location.GetHashCode().ToString(CultureInfo.InvariantCulture);
            fileItem.BasicProperties.Add(itemId);

            // プロパティのセット
            SetExtendProperties(fileItem, i_requestingProperties);

            // RaisedException is set by catchException when loading the iwz fails; unless
            // i_silent, it is thrown here and the built item is discarded.
            if (null != RaisedException && false == i_silent)
            {
                throw RaisedException;
            }

            return fileItem;
        }

        /*-------------------------------------
         * 
         * xml 取得に関わったエラー時の処理
         * 
         -------------------------------------*/
        private void catchException(Exception ex)
        {
            // Records the error for GetItem, blocks further load attempts and drops any partly
            // loaded iwz, so GetIwz returns null.
            RaisedException = ex;
            m_iwzLoadError = true;
            m_iwz = null;
        }

        protected override DateTime GetModifiedUtc()
        {
            CDtFileInfo fileTimestampOrig = m_baseFile;
            CDtFileInfo fileTimestampNew = IwzFile;
            // Takes the later of the two local LastWriteTime values. Example: base 10:00 and iwz
            // file 10:05 give 10:05 in UTC; equal times keep the base file.
            if (null != fileTimestampNew && fileTimestampNew.LastWriteTime > m_baseFile.LastWriteTime)
            {
                fileTimestampOrig = fileTimestampNew;
            }
            return fileTimestampOrig.LastWriteTime.ToUniversalTime();
        }

        public override bool HasIwzFile()
        {
            // Reading IwzFile runs the one-time lookup if it has not yet run.
            return (null != IwzFile);
        }

        protected override bool isSkippedExtensionProperty(CDtItemProperty i_property)
        {
            // フォルダーカラーは除外対象とする。
            return (i_property.Item == "Selnevel.elroVo.FolderColor");
        }
    }
}
