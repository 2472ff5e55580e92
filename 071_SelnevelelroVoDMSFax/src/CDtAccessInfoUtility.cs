namespace Selnevel.elroVo.DMS.Fax
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Versioning;
    using System.Threading;
    using System.Windows;
    using System.Xml;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Fax.IwzToolkit;
    using Selnevel.elroVo.DMS.Utility;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// Class of Utility for DtAccessInfoCommonAdapterFax.
    /// </summary>
    internal static class CDtAccessInfoUtility
    {
        #region constants
        private const int MAX_RETRY_COUNT_MIN = 3;

        private const int RETRY_INTERVAL = 100;
        #endregion

        #region variables
        /// <summary>
        /// This is read once, when the class is first used. Later changes to the Fax limit setting
        /// are not seen until the process restarts.
        /// </summary>
        private static uint s_limitBreak = setLimitBreak();
        #endregion

        #region property
        /// <summary>
        /// Gets a value indicating whether to stop processes that check dependencies with other libraries.
        /// </summary>
        /// <value>
        /// <c>true</c> if to stop processes that check dependencies with other libraries; otherwise, <c>false</c>.
        /// </value>
        internal static bool RelativeLibrariesCheckBreak
        {
            get
            {
                // Only bit 0x20 matters here, so 0x20 and 0x21 both give true.
                return (s_limitBreak & 0x20) == 0x20;
            }
        }
        #endregion

        /// <summary>
        /// Exists library settings in parent folder.
        /// </summary>
        /// <param name="i_targetPath">The target path.</param>
        /// <param name="i_glossaryDic">The glossary dic.</param>
        /// <param name="i_isOnce">if set to <c>true</c> [i_is once].</param>
        /// <param name="i_includeFax">if set to <c>true</c> [i_include fax].</param>
        /// <returns>
        ///   <c>true</c> if Exists; otherwise, <c>false</c>.
        /// </returns>
        internal static bool ExistsLibrarySettingsInParent(string i_targetPath, ResourceDictionary i_glossaryDic, bool i_isOnce, bool i_includeFax)
        {
            // GetParent returns null for a root path, which ends the upward walk with false.
            DirectoryInfo parentDirInfo = Directory.GetParent(i_targetPath);
            if (parentDirInfo == null)
            {
                return false;
            }

            // With i_isOnce set, only the target folder itself is scanned. Otherwise the scan
            // starts at the parent and climbs upward, so the target's own files are never checked.
            string root = i_isOnce ? i_targetPath : parentDirInfo.FullName;
            DirectoryInfo dirInfo = new DirectoryInfo(root);
            // Only files directly inside root are listed, not subfolders. This throws if root does
            // not exist or cannot be read.
            FileInfo[] fileInfoList = dirInfo.GetFiles();

            if (i_includeFax)
            {
                // The name match is exact and case-sensitive. The fax file is tested before the
                // other two, so its message wins when several settings files share a folder.
                int count = fileInfoList.Where(x => x.Name.Equals("dtFax.iwu")).Count();
                if (count != 0)
                {
                    string libraryName = getGlossaryDicValue("GL_FLV_0018_0020", i_glossaryDic);
                    string menuLibraryD = getGlossaryDicValue("GL_FLV_0018_0020", i_glossaryDic);
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0008", menuLibraryD, libraryName, root, "DMF070012");
                    return true;
                }
            }

            int settingCount = fileInfoList.Where(x => x.Name.Equals("dt.iwu")).Count();
            if (settingCount != 0)
            {
                string libraryName = getGlossaryDicValue("GL_FLV_0018_0020", i_glossaryDic);
                string documentLibraryD = getGlossaryDicValue("GL_FLV_0018_0009", i_glossaryDic);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0290", documentLibraryD, libraryName, root, "DMF070012");
                return true;
            }

            settingCount = fileInfoList.Where(x => x.Name.Equals("dtConverter.iwu")).Count();
            if (settingCount != 0)
            {
                string libraryName = getGlossaryDicValue("GL_FLV_0018_0020", i_glossaryDic);
                string menuLibraryD = getGlossaryDicValue("GL_FLV_0017_0016", i_glossaryDic);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0290", menuLibraryD, libraryName, root, "DMF070012");
                return true;
            }

            // Each call moves one level up and lists that folder, so a path five levels deep costs
            // up to five directory listings. The walk stops at the first settings file found or at
            // a root.
            return i_isOnce ? false : ExistsLibrarySettingsInParent(root, i_glossaryDic, false, i_includeFax);
        }

        /// <summary>
        /// Exists hidden or system items.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if [exists hidden system] [the specified target]; otherwise, <c>false</c>.
        /// </returns>
        internal static bool ExistsHiddenOrSystemItems(string target)
        {
            FileSystemInfo info = new DirectoryInfo(target);

            // The all-bits-set value (-1) is treated as having no usable attributes, and the
            // result is false.
            if (info.Attributes == (FileAttributes)(-1))
            {
                return false;
            }

            bool isHidden = FileAttributes.Hidden.Equals(info.Attributes & FileAttributes.Hidden);

            // Don't care System and Compress.
            try
            {
                // A target that is itself a drive root is never reported as hidden, even with its
                // Hidden bit set. DriveInfo throws ArgumentException for UNC paths, so network
                // folders fall through to the Hidden test.
                DriveInfo driveInfo = new DriveInfo(target);
                if (driveInfo.RootDirectory.FullName.Equals(info.FullName))
                {
                    return false;
                }
            } 
            catch (ArgumentException)
            {
                // it is network directory
            }

            return isHidden;
        }

        /// <summary>
        /// Creates the library settings.
        /// </summary>
        /// <param name="i_accessInfo">The i_access info.</param>
        /// <param name="i_activeSpan">The i_active span.</param>
        /// <param name="i_libraryId">The i_library id.</param>
        /// <param name="i_checkActiveSpan">if set to <c>true</c> [i_check active span].</param>
        /// <param name="i_activeSpanDisplayTable">The i_active span display table.</param>
        /// <returns>True when created</returns>
        [ResourceExposure(ResourceScope.AppDomain)]
        internal static bool CreateLibrarySettings(CDtLibraryAccessInfo i_accessInfo, int? i_activeSpan, string i_libraryId, bool i_checkActiveSpan, IDictionary<DtActiveSpan, string> i_activeSpanDisplayTable)
        {
            CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "libraryId={0}, activeSpan={1}", i_libraryId, i_activeSpan);

            string targetPath = i_accessInfo.LibraryRootPath;

            try
            {
                createSettingFile(targetPath, i_activeSpan, i_libraryId, i_checkActiveSpan, i_activeSpanDisplayTable);
            }
            catch (XmlException ex)
            {
                // An XmlException means the existing settings file cannot be parsed. After the
                // message, the file is deleted and creation runs exactly once more.
                CDtLogging.LogErrorException(ex);

                // XML形式が不正
                // 設定ファイルが壊れているので、作り直す
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0360", "DMF070014");

                // Only one rebuild is attempted. Any exception here, including another
                // XmlException, is logged and propagates, and the end-of-function log is skipped.
                try
                {
                    // Resource Acquisition用のIwz オブジェクトを生成
                    CDtCabinetIwz cabinetIwz = createCabinetIwz(targetPath);

                    // XMLが壊れているから存在していないと思うけど一応チェックしておく
                    if (File.Exists(cabinetIwz.FilePath))
                    {
                        CDtCommonItemOperation.DotnetFileDeleteWrapper(cabinetIwz.FilePath);
                    }

                    // 設定ファイルを作り直す
                    createSettingFile(targetPath, i_activeSpan, i_libraryId, i_checkActiveSpan, i_activeSpanDisplayTable);
                }
                catch (Exception ex2)
                {
                    CDtLogging.LogErrorException(ex2);
                    throw;
                }
            }

            CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

            // The result is always true when the method returns, because failure is reported only
            // by exception.
            return true;
        }

        /// <summary>
        /// Creates the library id.
        /// </summary>
        /// <returns>Created library id</returns>
        internal static string CreateLibraryId()
        {
            // Resource Acquisitionライブラリとして作成日時をライブラリIDとする
            return "Fax_" + DateTime.Now.ToString("yyyyMMddHHmmss", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Gets the glossary dic value.
        /// </summary>
        /// <param name="i_glId">The i_gl id.</param>
        /// <param name="i_glossaryDic">The i_glossary dic.</param>
        /// <returns>Value</returns>
        private static string getGlossaryDicValue(string i_glId, ResourceDictionary i_glossaryDic)
        {
            // A missing key falls back to the key itself, so the message still shows some text. A
            // non-string value yields null. i_glossaryDic must not be null.
            if (i_glossaryDic[i_glId] == null)
            {
                return i_glId;
            }

            return i_glossaryDic[i_glId] as string;
        }

        /// <summary>
        /// Sets the limit break.
        /// </summary>
        /// <returns>Value of setting contents</returns>
        private static uint setLimitBreak()
        {
            CDtLimitBreak limitBreak = new CDtLimitBreak("Fax");
            return limitBreak.LimitValue;
        }

        /// <summary>
        /// Creates the setting file.
        /// </summary>
        /// <param name="i_targetPath">The i_target path.</param>
        /// <param name="i_activeSpan">The i_active span.</param>
        /// <param name="i_libraryId">The i_library id.</param>
        /// <param name="i_checkActiveSpan">if set to <c>true</c> [i_check active span].</param>
        /// <param name="i_activeSpanDisplayTable">The i_active span display table.</param>
        [ResourceExposure(ResourceScope.AppDomain)]
        private static void createSettingFile(string i_targetPath, int? i_activeSpan, string i_libraryId, bool i_checkActiveSpan, IDictionary<DtActiveSpan, string> i_activeSpanDisplayTable)
        {
            // Resource Acquisition用のIwz オブジェクトを生成
            CDtCabinetIwz cabinetIwz = createCabinetIwz(i_targetPath);

            // ライブラリIdの設定
            string libraryId = i_libraryId;

            // cabファイルが戻っていない可能性があるので、存在チェックして戻るのを待つ
            foreach (int index in Enumerable.Range(1, MAX_RETRY_COUNT_MIN))
            {
                // Up to MAX_RETRY_COUNT_MIN (3) checks are made, 100 ms apart, so the wait is at
                // most about 200 ms before a new file is created. libraryId stays set only when
                // the file had to be created; a file that already exists keeps the library ID it
                // has stored.
                try
                {
                    // xmlの存在チェック。なければsleep
                    cabinetIwz.IsIwzFileExist();

                    // すでにXMLが存在している場合はライブラリIdの設定を未実施に。
                    libraryId = null;

                    // 存在していたのでリトライ抜ける
                    break;
                }
                catch (CDtDMSNotFoundException)
                {
                    // The sleep happens only after attempts 1 and 2, and the third miss creates
                    // the file instead.
                    if (index < MAX_RETRY_COUNT_MIN)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }

                    // If creation fails, any partly written file is deleted before rethrowing, so
                    // a later call does not find it and try to load it.
                    try
                    {
                        // XMLの作成(新規作成)を行う
                        cabinetIwz.CreateNewIwz();
                    }
                    catch (Exception)
                    {
                        // 上書きできない状況で失敗していたのでファイル削除(Lockエラーなど発生していた場合削除されている)
                        if (File.Exists(cabinetIwz.FilePath))
                        {
                            CDtCommonItemOperation.DotnetFileDeleteWrapper(cabinetIwz.FilePath);
                        }

                        throw;
                    }

                    // 存在していなかったので新規作成、戻っていないということは初めてLibrary側で作成する時
                    libraryId = i_libraryId;
                    break;
                }
            }

            // Iwzの読み込み
            cabinetIwz.Load();

            // 既に同じ値が入っていたら上書きチェック
            bool isOverWrite = true;
            // With the check off, the span is written without asking.
            if (i_checkActiveSpan)
            {
                // This may show a Yes/No dialog. Answering No keeps the stored span, but a new
                // library ID is still written.
                isOverWrite = checkActiveSpanOverwrite(cabinetIwz, i_activeSpan, i_activeSpanDisplayTable);
            }

            // cabinetの属性書き換え
            updateCabinetProperty(cabinetIwz, i_activeSpan, isOverWrite, libraryId);
        }

        /// <summary>
        /// Creates the cabinet iwz.
        /// </summary>
        /// <param name="i_target">The i_target.</param>
        /// <returns>Object of CDtCabinetIwz</returns>
        private static CDtCabinetIwz createCabinetIwz(string i_target)
        {
            string target = i_target;

            // A separator is appended so that "C:\Lib" and "C:\Lib\" both give "C:\Lib\dtFax.iwu".
            if (!target.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                target += @"\";
            }

            // Resource Acquisition用のIwz オブジェクトを生成
            return new CDtResourceAcquisitionCabinetIwz(target + "dtFax.iwu", typeof(CDtResourceAcquisitionCabinetIwz));
        }

        /// <summary>
        /// Checks the ActiveSpan overwrite.
        /// </summary>
        /// <param name="i_targetIwz">The i_target iwz.</param>
        /// <param name="i_activeSpan">The i_active span.</param>
        /// <param name="i_activeSpanDisplayTable">The i_active span display table.</param>
        /// <returns>True when over write</returns>
        private static bool checkActiveSpanOverwrite(CDtCabinetIwz i_targetIwz, int? i_activeSpan, IDictionary<DtActiveSpan, string> i_activeSpanDisplayTable)
        {
            bool isOverWrite = true;

            // With no requested span there is nothing to compare, and the result stays true.
            if (i_activeSpan.HasValue && i_activeSpan.HasValue)
            {
                CDtItemProperty cabItemProperty = i_targetIwz.GetCabinetProperty("Selnevel.elroVo.FaxActiveSpan");

                // ActiveSpanが存在した場合は内容の差分を確認して書き換えるかの確認をする
                if (cabItemProperty != null && cabItemProperty.Value != null)
                {
                    // The stored value is parsed with the invariant culture, and a non-numeric or
                    // out-of-range value throws here.
                    int currentActiveSpanValue = Convert.ToInt32(cabItemProperty.Value, CultureInfo.InvariantCulture);
                    // The dialog appears only when the stored and requested spans differ. Equal
                    // values return true without asking.
                    if (currentActiveSpanValue != i_activeSpan.Value)
                    {
                        // This shows the table's display name when the stored number is a defined
                        // DtActiveSpan that has an entry. Otherwise it shows the raw number, such
                        // as "30".
                        string existantDurationDispalyValue = Enum.IsDefined(typeof(DtActiveSpan), currentActiveSpanValue) && i_activeSpanDisplayTable.ContainsKey((DtActiveSpan)currentActiveSpanValue) ? i_activeSpanDisplayTable[(DtActiveSpan)currentActiveSpanValue] : currentActiveSpanValue.ToString(CultureInfo.InvariantCulture);

                        /* アクティブ保存期間のダイアログ表示の確認 */
                        isOverWrite = (CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0035", existantDurationDispalyValue, "DMF070113").MessageResult == DtMessageResult.Yes);
                    }
                }
            }

            return isOverWrite;
        }

        /// <summary>
        /// Updates the cabinet property.
        /// </summary>
        /// <param name="iwz">The iwz.</param>
        /// <param name="activeSpan">The active span.</param>
        /// <param name="isOverwrite">if set to <c>true</c> [is overwrite].</param>
        /// <param name="libraryId">The library id.</param>
        private static void updateCabinetProperty(CDtCabinetIwz iwz, int? activeSpan, bool isOverwrite, string libraryId)
        {
            // Cabinetの書き換え対象の属性をList型で定義
            IList<CDtItemProperty> cabProperties = new List<CDtItemProperty>();

            if (activeSpan.HasValue && activeSpan.HasValue)
            {
                // If the property is missing from the file, nothing is added and the span is not
                // written.
                CDtItemProperty cabItemProperty = iwz.GetCabinetProperty("Selnevel.elroVo.FaxActiveSpan");

                // ActiveSpanが存在した場合かつ上書きする場合
                if (cabItemProperty != null && isOverwrite)
                {
                    cabItemProperty.Value = Convert.ToInt64(activeSpan.Value, CultureInfo.InvariantCulture);
                    cabProperties.Add(cabItemProperty);
                }
            }

            // A null libraryId means the file already existed, so its stored ID is left unchanged.
            if (!string.IsNullOrEmpty(libraryId))
            {
                // ライブラリIdの設定を確認する。
                CDtItemProperty cabItemProperty = iwz.GetCabinetProperty("Selnevel.elroVo.FaxLibraryId");

                if (cabItemProperty != null)
                {
                    cabItemProperty.Value = libraryId;
                    cabProperties.Add(cabItemProperty);
                }
            }

            // The file is saved only when at least one property was changed. With nothing to
            // write, it is left untouched.
            if (cabProperties.Count > 0)
            {
                // 設定書き込み
                iwz.SetCabinetProperty(cabProperties);

                // Iwzの保存
                iwz.Save();
            }
        }
    }
}
