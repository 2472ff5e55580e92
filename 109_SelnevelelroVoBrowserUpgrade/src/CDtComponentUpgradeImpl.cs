/*
 * Migrates a user's browser data from an earlier version's local app-data folders into the current
 * version's folders. UpgradeUserData first reads BrowserUserDataUpgradeList.xml into
 * m_upgradeFileList through loadUpgradeDataList. It then walks that list in order and builds
 * source and destination paths for each entry. Each entry is handled in one of four ways: copy a
 * whole folder, copy one file and optionally edit it through a CDtEditUserData method found by
 * reflection, or hand it to the working-folder or checkout-folder helper. A failure in one entry
 * sets that entry's bit in a 32-bit mask and processing moves on, while failures that block every
 * entry return NG at once with ERRCODE_ALL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Upgrade;

namespace Selnevel.elroVo.Browser.Upgrade
{
    /// <summary>
    /// [IDtComponentUpgrade] ユーザーデータアップグレードの実装クラス
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        /// <summary>
        /// アップグレード結果
        /// </summary>
        private class CDtUpgradeInnerProcResult
        {
            /// <summary>
            /// Result starts true and ErrorCode starts 0, so a helper that reaches its end hands
            /// back success with no bits. On failure a helper stores the caller's incoming mask
            /// ORed with its own bit, so the caller can replace its mask with ErrorCode without
            /// losing earlier bits.
            /// </summary>
            public bool Result { get; set; }
            public uint ErrorCode { get; set; }
            public CDtUpgradeInnerProcResult()
            {
                Result = true;
                ErrorCode = (uint)0;
            }
        }


        #region アップグレード用定数
        /// <summary>
        /// アップグレードエラーコード:全コンポーネント共通
        /// </summary>
        private const String ERRCODE_ALL = "0xFFFFFFFFFFFF";
        /// <summary>
        /// アップグレードエラーコード
        /// </summary>
        private const UInt32 ERRBIT_ON  = 0x00000001;
        #endregion

        #region フィールド
        /// <summary>
        /// アップグレード対象ファイルリスト
        /// </summary>
        private IList<CDtUpdateFileList> m_upgradeFileList
                = new List<CDtUpdateFileList>();
        #endregion

        #region ログ変数
        /// <summary>
        /// ロガー
        /// </summary>
        internal CIwLogger m_logger = CIwLogManager.GetLogger("MBU");
        #endregion

        #region デフォルトコンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtComponentUpgradeImpl() { }
        #endregion

        #region アップグレードサービス関連
        /// <summary>
        /// Coverity向けはメソッドを分割してスタック長を減らす
        /// </summary>
        /// <param name="oldVersion"></param>
        /// <returns></returns>
        [System.CLSCompliant(false)]
        public CDtUpgradeResult UpgradeUserData(String oldVersion)
        {
            try
            {
                // The matching end log is in the finally block, so every exit is logged: the early
                // returns, the normal return, and any exception the per-entry catch blocks do not
                // handle.
                m_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                CDtUpgradeResult ret = new CDtUpgradeResult();
                // The result stays OK until something fails; the check on the mask after the loop
                // sets it again either way.
                ret.Result = UpgradeResultKinds.OK;

                // A null or empty old version gives NG with ERRCODE_ALL before anything is read or
                // copied, because every source path is built from it.
                if (String.IsNullOrEmpty(oldVersion))
                {                    
                    ret.Result = UpgradeResultKinds.NG;
                    ret.ErrorCode = ERRCODE_ALL;

                    return ret;
                }

                // If the list cannot be read or parsed, no entry can be processed, so the whole
                // upgrade is NG with ERRCODE_ALL.
                if (loadUpgradeDataList() == false)
                {
                    ret.Result = UpgradeResultKinds.NG;
                    ret.ErrorCode = ERRCODE_ALL;

                    return ret;
                }

                // Collects one bit per failed entry. For an entry whose Errorbit is 3, ERRBIT_ON
                // shifted left by 3 gives 0x8, which is ORed in. C# uses only the low five bits of
                // a uint shift count, so only Errorbit values 0 to 31 give distinct bits.
                UInt32 uiRet = 0; // 戻り値

                // One CDtEditUserData instance and its Type serve every file entry in the loop;
                // each edit method is looked up by the name given in the list.
                CDtEditUserData cEditUserData = new CDtEditUserData();
                Type                edtType = cEditUserData.GetType();

                // Numeric form of the old version string, used for the version comparisons below
                // and passed on to the copy helpers.
                double previousVersion = CDtBrowserUpgradeCommon.CheckPreviousVersion(oldVersion);

                foreach (CDtUpdateFileList fileList in m_upgradeFileList)
                {
                    // ユーザーデータ関連のパスを作成する
                    String srcPath = createPreviousLocalAppDataPath(fileList.Folder, oldVersion);
                    // Both path helpers return an empty string when building the path throws
                    // ArgumentException. In that case the method stops at this entry and returns
                    // NG with ERRCODE_ALL, discarding any bits already set in uiRet.
                    String dstPath = createCurrentLocalAppDataPath(fileList.Folder);

                    if (String.IsNullOrEmpty(srcPath) || String.IsNullOrEmpty(dstPath))
                    {
                        ret.Result = UpgradeResultKinds.NG;
                        ret.ErrorCode = ERRCODE_ALL;

                        return ret;
                    }

                    // ファイル情報を作成
                    String srcFolderPath = null;
                    String dstFolderPath = null;
                    // With no Folder, the files sit directly in the app-data path, which already
                    // ends in a separator. Otherwise Function names a subfolder under that path.
                    if (String.IsNullOrEmpty(fileList.Folder))
                    {
                        srcFolderPath = srcPath;
                        dstFolderPath = dstPath;
                    }
                    else
                    {
                        // Function is written with backslashes; replacing them with the platform
                        // separator keeps the path valid where that separator differs, and changes
                        // nothing on Windows.
                        String curFolder = fileList.Function.Replace('\\', Path.DirectorySeparatorChar);
                        String srcFolder = curFolder;
                        // For an old version below 4, e.g. 3.9, ToolBarList.xml is read from the
                        // old path plus MainWindow, while it is still written under the Function
                        // folder of the new path.
                        if ("ToolBarList.xml".Equals(fileList.UpdateFileName) && previousVersion < 4d) {
                            // 最新版ではファイルの名称以下のフォルダを変更している
                            // 3.9以下からアップグレード時は古いフォルダを見る
                            srcFolder = "MainWindow";
                        }
                        // Both folder paths end in a separator so the file name can be appended
                        // directly on the next lines.
                        srcFolderPath = srcPath + srcFolder + Path.DirectorySeparatorChar;
                        dstFolderPath = dstPath + curFolder + Path.DirectorySeparatorChar;
                    }
                    String srcFilePath = srcFolderPath + fileList.UpdateFileName;
                    // For CustomizeTabList.xml from a version below 4, the source is swapped just
                    // below for the prepared default file in the neutral data folder. The
                    // File.Exists check further down therefore tests that default file, not the
                    // user's old one.
                    String dstFilePath = dstFolderPath + fileList.UpdateFileName;

                    // CustomizeTabList.xmlをBrowser4.0未満からアップグレードする場合は、ファイルコピー元を切り替える。
                    if ("CustomizeTabList.xml".Equals(fileList.UpdateFileName) && previousVersion < 4d) {
                        // バージョン3.9以下からのアップグレードの場合は、あらかじめ用意しておいたファイルをコピーする
                        srcFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultCustomizeTabList.xml";
                    }

                    try
                    {
                        // An UpdateFileName of "*" means the whole folder is migrated rather than
                        // one file. This branch always ends with continue, so nothing after it
                        // runs for such entries.
                        if ("*".Equals(fileList.UpdateFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            // A missing source folder is not an error: the entry is skipped
                            // without setting its bit.
                            if (Directory.Exists(srcFolderPath) != true)
                            {
                                continue;
                            }

                            // 作業用フォルダの場合
                            if (CDtWorkingFolderConstants.IsLegacyWorkingFolderPath(dstFolderPath) == true)
                            {
                                // Working-folder entries copy to the path from
                                // CDtWorkingFolderConstants rather than to dstFolderPath. The
                                // helper gets the current mask and, on failure, returns it with
                                // its own bit added, so assigning ErrorCode back keeps earlier
                                // bits.
                                CDtUpgradeInnerProcResult tRet = upgradeUserDataWorkingFolder(fileList, srcFolderPath, oldVersion, uiRet);
                                if( tRet.Result == true)
                                {
                                    continue;
                                }
                                uiRet = tRet.ErrorCode;
                                continue;
                            }

                            // 問題ない場合にはフォルダ以下のファイルを全てコピーする。
                            //  conerty[fs_check_then_use]
                            // Browserのアップグレード実施中でiW-TagwriterWDTは起動していない。
                            if (CDtBrowserUpgradeCommon.CheckFolderCopySpace(srcFolderPath) == false)
                            {
                                // Free space is checked before copying; if the check fails,
                                // nothing in this folder is copied and only this entry's bit is
                                // set.
                                UInt32 errbit = ERRBIT_ON;
                                errbit <<= fileList.Errorbit;
                                uiRet |= errbit;
                                continue;
                            }
                            // The whole folder tree is copied with the old version passed through;
                            // the false argument differs from the true used for the working
                            // folder. A failed copy sets this entry's bit.
                            if (CDtBrowserUpgradeCommon.CopyAllDirectory(srcFolderPath,dstFolderPath,previousVersion, false) == false)
                            {
                                UInt32 errbit = ERRBIT_ON;
                                errbit <<= fileList.Errorbit;
                                uiRet |= errbit;
                                continue;
                            }
                            continue;
                        }

                        // When the source file exists, both branches below end with continue. The
                        // CompleteOpenBeginnersManual.ini step further down is therefore reached
                        // only when the source file is absent.
                        if (File.Exists(srcFilePath))
                        {
                            // Files outside the checkout-management folder are copied to
                            // dstFilePath here. Checkout-folder files go to
                            // upgradeUserDataCheckoutFolder instead.
                            if (CDtCheckoutFolderConstants.IsCheckoutManageFolderPath(dstFolderPath) == false)
                            {
                                // 問題ない場合にはファイルをコピーする。
                                // conerty[fs_check_then_use]
                                // Browserのアップグレード実施中でiW-TagwriterWDTは起動していない。
                                if (CDtBrowserUpgradeCommon.CheckFileCopySpace(srcFilePath) == false)
                                {
                                    // The space check comes before the copy, so a failed check
                                    // leaves the destination untouched and sets only this entry's
                                    // bit.
                                    UInt32 errbit = ERRBIT_ON;
                                    errbit <<= fileList.Errorbit;
                                    uiRet |= errbit;
                                    continue;
                                }
                                // copyUserDataFile rewrites or copies the file depending on the
                                // old version and then clears a read-only attribute; false from
                                // either step sets this entry's bit and skips the edit.
                                if (copyUserDataFile(srcFilePath, dstFilePath, previousVersion) == false)
                                {
                                    UInt32 errbit = ERRBIT_ON;
                                    errbit <<= fileList.Errorbit;
                                    uiRet |= errbit;
                                    continue;
                                }

                                // 他バージョンに依存する部分のファイルを編集する。

                                // 編集 : フラグが立っていて、編集メソッドが指定されている場合

                                if (fileList.NeedChange && !String.IsNullOrEmpty(fileList.EditMethodName))
                                {
                                    // GetMethod finds a public method of that name on
                                    // CDtEditUserData. It is called with the copied file path and
                                    // the old version string, so it must take those two arguments
                                    // and return a Boolean. If the name matches several overloads,
                                    // the AmbiguousMatchException is caught below and sets the
                                    // bit.
                                    MethodInfo info = edtType.GetMethod(fileList.EditMethodName);
                                    Object[] param = new Object[2];
                                    param[0] = dstFilePath;
                                    param[1] = oldVersion;

                                    // The cast needs a Boolean return. On false the copy is
                                    // deleted as noted, the bit is set and the loop carries on
                                    // with the next entry.
                                    if ((Boolean)info.Invoke(cEditUserData, param) != true)
                                    {
                                        // 編集処理に失敗した場合はコピーしたファイルを消してしまう。
                                        CDtBrowserUpgradeCommon.DeleteFile(dstFilePath);
                                        UInt32 errbit = ERRBIT_ON;
                                        errbit <<= fileList.Errorbit;
                                        uiRet |= errbit;
                                    }
                                }
                                continue;
                            }
                            else    // 作業チェックアウトフォルダの場合
                            {
                                // The helper receives the source and destination file paths and
                                // finds the checkout folder itself. Like the working-folder
                                // helper, on failure it returns the incoming mask with its own bit
                                // added.
                                CDtUpgradeInnerProcResult tRet = upgradeUserDataCheckoutFolder(fileList, srcFilePath, dstFilePath, oldVersion, uiRet);
                                if (tRet.Result == true)
                                {
                                    continue;
                                }
                                uiRet = tRet.ErrorCode;
                                continue;
                            }
                        }

                        // 作業完了保護機能申請が行われていないというファイルをオープン用ディレクトリに作製する。(存在しない場合)
                        if ("CompleteOpenBeginnersManual.ini".Equals(fileList.UpdateFileName) && !createCompleteOpenBeginnersManualFile(dstFilePath))
                        {
                            // Reached only when the source file was not found. The marker file is
                            // then written at the destination path, and failing to write it sets
                            // this entry's bit. For any other missing file nothing happens and no
                            // bit is set.
                            UInt32 errbit = ERRBIT_ON;
                            errbit <<= fileList.Errorbit;
                            uiRet |= errbit;
                        }
                    }
                    catch (ApplicationException exception)
                    {
                        // Each catch block here logs the exception, sets this entry's bit and lets
                        // the loop go on to the next entry. Exceptions of other types leave the
                        // loop and the method.
                        m_logger.LogErrorException(exception);

                        UInt32 errbit = ERRBIT_ON;
                        errbit <<= fileList.Errorbit;
                        uiRet |= errbit;
                    }
                    catch (ArgumentException exception)
                    {
                        m_logger.LogErrorException(exception);

                        UInt32 errbit = ERRBIT_ON;
                        errbit <<= fileList.Errorbit;
                        uiRet |= errbit;
                    }
                    catch (InvalidOperationException exception)
                    {
                        m_logger.LogErrorException(exception);

                        UInt32 errbit = ERRBIT_ON;
                        errbit <<= fileList.Errorbit;
                        uiRet |= errbit;
                    }
                    catch (MethodAccessException exception)
                    {
                        m_logger.LogErrorException(exception);

                        UInt32 errbit = ERRBIT_ON;
                        errbit <<= fileList.Errorbit;
                        uiRet |= errbit;
                    }
                    catch (AmbiguousMatchException exception)
                    {
                        m_logger.LogErrorException(exception);

                        UInt32 errbit = ERRBIT_ON;
                        errbit <<= fileList.Errorbit;
                        uiRet |= errbit;
                    }
                }

                // Any failed entry makes the result NG.
                if (uiRet > 0)
                {
                    ret.Result = UpgradeResultKinds.NG;
                    // The mask is written as 0x plus twelve lowercase hex digits, so a mask of 0x8
                    // becomes "0x000000000008".
                    ret.ErrorCode = "0x" + uiRet.ToString("x12", CultureInfo.InvariantCulture);
                }
                else
                {
                    ret.Result = UpgradeResultKinds.OK;
                }
                return ret;
            }
            finally
            {
                // Logged in finally so the end entry is written even when an uncaught exception
                // leaves the method.
                m_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アップグレードデータリストの読み込み
        /// </summary>
        /// <returns>読み込み結果</returns>
        private bool loadUpgradeDataList()
        {
            // Parses the list into m_upgradeFileList, appending entries without clearing the field
            // first. Exceptions of the caught kinds are logged and turned into false, and
            // UpgradeUserData then abandons the whole upgrade.
            try
            {
                // アップグレードリストの読み込み
                XmlDocument upgradeData = new XmlDocument();
                // The list is read from the neutral XML data folder, not from either version's
                // app-data folder.
                String upgradeFile = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "BrowserUserDataUpgradeList.xml";
                CDtXmlFileAccess cXmlFileAccess = new CDtXmlFileAccess();
                if (cXmlFileAccess.LoadXmlFile(ref upgradeData, upgradeFile))
                {
                    return false;
                }

                XmlNode userDataRoot = upgradeData.DocumentElement;
                // The root element must be named exactly UserData, compared ordinally and so
                // case-sensitively. Any other root, or no root at all, gives false.
                if (userDataRoot == null || userDataRoot.Name.Equals("UserData", StringComparison.Ordinal) != true)
                {
                    return false;
                }

                // Each child element describes one entry. Its text is the file name, and the
                // Folder, Function, NeedChange, EditMethodName and Errorbit attributes supply the
                // rest.
                foreach( XmlElement elm in userDataRoot.ChildNodes)
                {
                    String fileName = elm.InnerText;
                    String folderName = elm.GetAttribute("Folder");
                    String functionName = elm.GetAttribute("Function");
                    // Boolean.Parse accepts only true or false, ignoring case. A missing attribute
                    // yields an empty string and therefore a FormatException, which makes the
                    // whole load fail.
                    Boolean needChange = Boolean.Parse(elm.GetAttribute("NeedChange"));
                    String editMethod = null;
                    if (needChange)
                    {
                        // EditMethodName is read only when NeedChange is true; otherwise it stays
                        // null and the caller skips the edit step.
                        editMethod = elm.GetAttribute("EditMethodName");
                    }
                    // Errorbit picks the bit of the mask this entry sets on failure. A non-numeric
                    // value throws FormatException and a value beyond Int32 throws
                    // OverflowException; both end the load with false.
                    int errorbit = Int32.Parse(elm.GetAttribute("Errorbit"), CultureInfo.InvariantCulture);

                    CDtUpdateFileList list = new CDtUpdateFileList(fileName, folderName, functionName, needChange, editMethod, errorbit);
                    // Entries added before a failure stay in the list, but the caller returns NG
                    // at once when this method gives false.
                    m_upgradeFileList.Add(list);
                }
                return true;
            }
            catch (ArgumentNullException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (NotSupportedException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (FormatException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (OverflowException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
        }

        /// <summary>
        /// ユーザデータファイルのコピー
        /// </summary>
        /// <param name="i_srcFilePath">コピー元ファイルパス</param>
        /// <param name="i_dstFilePath">コピー先ファイルパス</param>
        /// <param name="i_oldVersion">旧バージョン</param>
        /// <returns>ファイルのコピー結果</returns>
        private bool copyUserDataFile(String i_srcFilePath, String i_dstFilePath, double i_oldVersion)
        {
            // Returns true only when the destination was written and its read-only attribute could
            // be cleared, since that last call's result is the method's result. The caught
            // exception types are logged and become false, which both callers turn into the
            // entry's error bit.
            try
            {
                // Directoryの存在チェック
                String dirPath = Path.GetDirectoryName(i_dstFilePath);
                // The destination folder may not exist yet in the new version's area, so it is
                // created first; CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(dirPath))
                {
                    m_logger.LogComment(15u, "CreateDirectory:{0} at {1}", dirPath, GetType().Name + "." + CIwLogger.GetMethodName());
                    Directory.CreateDirectory(dirPath);
                }

                // 以下のアップグレードが対象
                // 3 = IDE4.0 ~ Browser3.0
                if (i_oldVersion < (double)CDtBrowserUpgradeCommon.V300_VERION)
                {
                    // セキュリティ対応でXML宣言は不正な文字コードが指定されているため、XMLファイル読み込み後正しい文字コードに書き換えて
                    // ファイル出力するようにする
                    XmlDocument orgXmlDoc = new XmlDocument();

                    // Reached for old versions below V300_VERION: the file is parsed and saved
                    // again rather than copied byte for byte. An XmlException raised here is
                    // caught below and gives false. Newer versions take the plain copy in the else
                    // branch.
                    CDtXmlFileAccess.Load(ref orgXmlDoc, i_srcFilePath, false);
                    // The using block disposes the writer, closing the destination file before its
                    // read-only attribute is cleared.
                    using (XmlTextWriter xmlFileWriter = new XmlTextWriter(i_dstFilePath, Encoding.UTF8))
                    {
                        // Indented formatting means the saved file's whitespace layout can differ
                        // from the source even when its content is unchanged.
                        xmlFileWriter.Formatting = Formatting.Indented;
                        orgXmlDoc.Save(xmlFileWriter);
                    }
                }
                else
                {
                    // ファイルコピー
                    CIwFile.Copy(i_srcFilePath, i_dstFilePath);
                }

                // コピーしたファイルを 読み取り専用属性だった場合は 書き込み属性へ変更する
                return CDtBrowserUtility.RemoveReadonlyAttribute(i_dstFilePath);
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (IOException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (NotSupportedException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (UnauthorizedAccessException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (System.Security.SecurityException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
            catch (XmlException exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
        }

        /// <summary>
        /// 作業用フォルダのユーザデータファイルの移行処理
        /// </summary>
        /// <param name="i_updateFile">アップグレード情報</param>
        /// <param name="i_previousFolderPath">旧バージョンユーザデータファイルのパス</param>
        /// <param name="i_oldVersion">旧バージョン</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <returns>処理結果</returns>
        private CDtUpgradeInnerProcResult upgradeUserDataWorkingFolder(CDtUpdateFileList i_updateFile, 
                                                                       String i_previousFolderPath,
                                                                       String i_oldVersion,
                                                                       UInt32 i_errorCode)
        {
            // Copies the old working folder into the current one from CDtWorkingFolderConstants,
            // then moves the old error files. i_errorCode is the caller's mask so far. The first
            // failing step returns that mask with this entry's bit added and skips the remaining
            // steps.
            CDtUpgradeInnerProcResult ret = new CDtUpgradeInnerProcResult();
            double previousVersion = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_oldVersion);

            String dstFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
            UInt32 errbit = 0;

            // Only old versions below V440_VERION get the folder copy. For later versions the copy
            // is skipped and only the error-file step below runs.
            if (previousVersion < (double)CDtBrowserUpgradeCommon.V440_VERION)
            {
                // An empty working-folder path leaves no destination, so the entry fails before
                // any copy.
                if (String.IsNullOrEmpty(dstFolderPath))
                {
                    errbit = ERRBIT_ON;
                    errbit <<= i_updateFile.Errorbit;
                    ret.ErrorCode = i_errorCode | errbit;
                    ret.Result = false;
                    return ret;
                }

                // 問題ない場合にはフォルダ以下のファイルを全てコピーする。
                // conerty[fs_check_then_use]
                // Browserのアップグレード実施中でiW-TagwriterWDTは起動していない。
                if (CDtBrowserUpgradeCommon.CheckFolderCopySpace(i_previousFolderPath, dstFolderPath) == false)
                {
                    // This space check takes both source and destination, unlike the
                    // single-argument check used for ordinary folder entries.
                    errbit = ERRBIT_ON;
                    errbit <<= i_updateFile.Errorbit;
                    ret.ErrorCode = i_errorCode | errbit;
                    ret.Result = false;
                    return ret;
                }
                // The true argument differs from the false passed for ordinary folder entries.
                if (CDtBrowserUpgradeCommon.CopyAllDirectory(i_previousFolderPath, dstFolderPath, previousVersion, true) == false)
                {
                    errbit = ERRBIT_ON;
                    errbit <<= i_updateFile.Errorbit;
                    ret.ErrorCode = i_errorCode | errbit;
                    ret.Result = false;
                    return ret;
                }
            }

            // ユーザーエラーファイルを処理する
            String srcUserErrorfilePath = CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH;
            // The copy source is the error-files folder under the old version's local app-data
            // root. Despite their names, dstLegacyErrorfilePath is the source and
            // srcUserErrorfilePath the destination in the call below.
            String dstLegacyErrorfilePath = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local, i_oldVersion)
                                          + Path.DirectorySeparatorChar
                                          + CDtWorkingFolderConstants.ERROR_FILES_FOLDER_NAME
                                          + Path.DirectorySeparatorChar;

            // A missing old error-files folder is not a failure; the step is simply skipped.
            if (Directory.Exists(dstLegacyErrorfilePath) == true)
            {
                if (copyErrorFilesDirectory(dstLegacyErrorfilePath, srcUserErrorfilePath) == false)
                {
                    errbit = ERRBIT_ON;
                    errbit <<= i_updateFile.Errorbit;
                    ret.ErrorCode = i_errorCode | errbit;
                    ret.Result = false;
                    return ret;
                }
            }

            // Reaching here means success with ErrorCode still 0, even when the version check
            // skipped the folder copy.
            return ret;
        }

        /// <summary>
        /// 作業チェックアウトフォルダのユーザデータファイルの移行処理
        /// </summary>
        /// <param name="i_updateFile">アップグレード情報</param>
        /// <param name="i_previousFolderPath">旧バージョンユーザデータファイルのパス</param>
        /// <param name="i_currentFilePath">新バージョンユーザデータファイルのパス</param>
        /// <param name="i_oldVersion">旧バージョン</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <returns>処理結果</returns>
        private CDtUpgradeInnerProcResult upgradeUserDataCheckoutFolder(CDtUpdateFileList i_updateFile, 
                                                                        String i_previousFolderPath,
                                                                        String i_currentFilePath,
                                                                        String i_oldVersion,
                                                                        UInt32 i_errorCode)
        {   
            // i_previousFolderPath receives the caller's source file path and i_currentFilePath
            // the destination file path. The checkout folder path is fetched here and passed to
            // the edit method. As in the working-folder helper, the first failure returns the
            // incoming mask ORed with this entry's bit.
            CDtUpgradeInnerProcResult ret = new CDtUpgradeInnerProcResult();
            double previousVersion = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_oldVersion);

            // A CDtEditUserData instance separate from the caller's is created for each call.
            CDtEditUserData cEditUserData = new CDtEditUserData();
            Type edtType = cEditUserData.GetType();

            String dstFolderPath = CDtCheckoutFolderConstants.GetCheckoutFolderPath();
            UInt32 errbit = 0;

            // Without a checkout folder path the file is not copied and the entry fails.
            if (String.IsNullOrEmpty(dstFolderPath))
            {
                errbit = ERRBIT_ON;
                errbit <<= i_updateFile.Errorbit;
                ret.ErrorCode = i_errorCode | errbit;
                ret.Result = false;
                return ret;
            }

            // 問題ない場合にはファイルをコピーする。
            // conerty[fs_check_then_use]
            // Browserのアップグレード実施中でiW-TagwriterWDTは起動していない。
            if (CDtBrowserUpgradeCommon.CheckFileCopySpace(i_previousFolderPath, dstFolderPath) == false)
            {
                // Space for the source file is checked against the checkout folder before anything
                // is copied.
                errbit = ERRBIT_ON;
                errbit <<= i_updateFile.Errorbit;
                ret.ErrorCode = i_errorCode | errbit;
                ret.Result = false;
                return ret;
            }
            // Same copy as for ordinary files, including the version-dependent XML rewrite and
            // clearing the read-only attribute.
            if (copyUserDataFile(i_previousFolderPath, i_currentFilePath, previousVersion) == false)
            {
                errbit = ERRBIT_ON;
                errbit <<= i_updateFile.Errorbit;
                ret.ErrorCode = i_errorCode | errbit;
                ret.Result = false;
                return ret;
            }

            // 他バージョンに依存する部分のファイルを編集する。

            // 編集 : フラグが立っていて、編集メソッドが指定されている場合

            if (i_updateFile.NeedChange && !String.IsNullOrEmpty(i_updateFile.EditMethodName))
            {
                // Edit methods listed for checkout files receive a third argument, the checkout
                // folder path, so they must accept three parameters. Exceptions from the lookup or
                // the call are not caught here and propagate to UpgradeUserData.
                MethodInfo info = edtType.GetMethod(i_updateFile.EditMethodName);
                Object[] param = new Object[3];
                param[0] = i_currentFilePath;
                param[1] = i_oldVersion;
                param[2] = dstFolderPath;

                // False deletes the copied file, as in UpgradeUserData, and the entry fails with
                // its bit added to the mask.
                if ((Boolean)info.Invoke(cEditUserData, param) != true)
                {
                    // 編集処理に失敗した場合はコピーしたファイルを消してしまう。
                    CDtBrowserUpgradeCommon.DeleteFile(i_currentFilePath);
                    errbit = ERRBIT_ON;
                    errbit <<= i_updateFile.Errorbit;
                    ret.ErrorCode = i_errorCode | errbit;
                    ret.Result = false;
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// 作業用フォルダ以下の情報ファイルを辿って存在したファイルをコピーする
        /// </summary>
        /// <param name="i_srcFolder">コピー元フォルダ</param>
        /// <param name="i_dstFolder">コピー先フォルダ</param>
        /// <returns>フォルダ内のファイルコピー結果</returns>
        private bool copyErrorFilesDirectory(String i_srcFolder, String i_dstFolder)
        {
            // Copies every file and subfolder under i_srcFolder into i_dstFolder, recursing into
            // subfolders. The first failure anywhere in the tree stops the copy and returns false,
            // and files already copied stay in place.
            List<String>    fileList     = new List<String>();
            Boolean         returnCode;
            try 
            {
                // The destination is created up front so each level has a folder to copy into;
                // CreateDirectory also creates missing parents.
                if (!Directory.Exists(i_dstFolder))
                {
                    m_logger.LogComment(15u, "CreateDirectory:{0} at {1}", i_dstFolder, GetType().Name + "." + CIwLogger.GetMethodName());
                    Directory.CreateDirectory(i_dstFolder);
                }

                // Files and folders at this level are listed once, before any copying starts.
                fileList.AddRange(Directory.GetFileSystemEntries(i_srcFolder));
                foreach (String fileItem in fileList)
                {
                    if (Directory.Exists(fileItem) ==  true)
                    {
                        // A source subfolder named X is copied by a recursive call into X under
                        // the destination, which that call creates. A false from the call ends
                        // this level too.
                        if (copyErrorFilesDirectory(fileItem, Path.Combine(i_dstFolder, Path.GetFileName(fileItem))) == false)
                        {
                            return false;
                        }

                        continue;
                    }

                    // ファイル存在チェックは行わない
                    // 存在するかどうかは保証されずファイルコピー時チェックすることに任せる
                    String dstFileName = Path.Combine(i_dstFolder, Path.GetFileName(fileItem));
                    CIwFile.Copy(fileItem, dstFileName, true);
                }

                returnCode = true;               
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                returnCode = false;
            }
            catch (IOException exception)
            {
                m_logger.LogErrorException(exception);
                returnCode = false;
            }
            catch (NotSupportedException exception)
            {
                m_logger.LogErrorException(exception);
                returnCode = false;
            }
            catch (UnauthorizedAccessException exception)
            {
                m_logger.LogErrorException(exception);
                returnCode = false;
            }
            catch (System.Security.SecurityException exception)
            {
                m_logger.LogErrorException(exception);
                returnCode = false;
            }
            catch (XmlException exception)
            {
                m_logger.LogErrorException(exception);
                returnCode = false;
            }

            // Each caught exception type gives false after logging; exceptions of other types pass
            // to the caller.
            return returnCode;
        }

        /// <summary>
        /// 既に存在しているはずの前バージョンのAppDataPathを作成する
        /// </summary>
        /// <param name="i_folderName">旧バージョンユーザデータファイルのパス</param>
        /// <param name="i_previousVersion">旧バージョン</param>
        /// <returns>AppDataPath</returns>
        private String createPreviousLocalAppDataPath(String i_folderName, String i_previousVersion)
        {
            try
            {
                // The path is built for the Neutral locale and the given old version string. A
                // trailing separator is then added so file and folder names can be appended
                // directly.
                String folderPath = CIwAppEnvironment.GetLocalAppDataPath(
                    i_folderName,
                    LocaleType.Neutral,
                    i_previousVersion
                );

                return folderPath + Path.DirectorySeparatorChar;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);

                // The empty string signals failure; UpgradeUserData treats it as fatal for the
                // whole upgrade.
                return "";
            }
        }

        /// <summary>
        /// 存在しているとは思えない現在バージョンのAppDataPathを作成する
        /// </summary>
        /// <param name="i_folderName">新バージョンユーザデータファイルのパス</param>
        /// <returns>AppDataPath</returns>
        /// <remarks> 
        /// バージョン3.0は存在が確認できないので、
        /// 呼び元ではなくこのメソッドを使うようにして呼び元に負荷を押し付けないようにする
        /// </remarks> 
        private String createCurrentLocalAppDataPath(String i_folderName)
        {
            try
            {
                // Same as the previous-version helper but with no version argument, so the path is
                // for the running version; the folder is not checked or created here.
                String folderPath = CIwAppEnvironment.GetLocalAppDataPath(
                    i_folderName,
                    LocaleType.Neutral
                );

                return folderPath + Path.DirectorySeparatorChar;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);

                return "";
            }
        }

        /// <summary>
        /// 「作業完了保護機能申請が行われていない」という情報のファイルを作る
        /// </summary>
        /// <param name="i_fileName">情報ファイルのパス</param>
        /// <returns>情報ファイルの作成結果</returns>
        private bool createCompleteOpenBeginnersManualFile(String i_fileName)
        {
            // Writes a one-line marker file, creating its folder first. Any exception is logged
            // and gives false, which the caller turns into the entry's error bit.
            try
            {
                // Directoryの存在チェック
                String dirPath = Path.GetDirectoryName(i_fileName);
                if (!Directory.Exists(dirPath))
                {
                    m_logger.LogComment(15u, "CreateDirectory:{0} at {1}", dirPath, GetType().Name + "." + CIwLogger.GetMethodName());
                    Directory.CreateDirectory(dirPath);
                }

                // File.Create makes an empty file, replacing any existing one, and Close releases
                // the handle so the StreamWriter can open the same path.
                File.Create(i_fileName).Close();
                // With append set to false the writer overwrites the file, and the line is encoded
                // as UTF-16 little-endian.
                using (StreamWriter sw = new StreamWriter(i_fileName, false, Encoding.GetEncoding("utf-16LE")))
                {
                    sw.WriteLine("Complete request upgrade.");
                }

                return true;
            }
            catch (Exception exception)
            {
                m_logger.LogErrorException(exception);

                return false;
            }
        }
        #endregion
    }
}
