/*
 * Marks folders as watched hot folders and keeps three XML registries of them in step:
 * InputBarList.xml for send buttons, HotFolderList.xml for plain hot folders, and
 * WorkingFolderHFList.xml for working-folder entries. Marking a folder creates error and move
 * subfolders under it, writes a UTF-16LE desktop.ini holding an icon, the current domain, user and
 * machine and a type string, then sets System and Hidden on the ini and System on the folder.
 * Unmarking deletes the ini and clears those attributes again. Ownership checks read the ini back
 * through getUserInfo and compare it with the running account. Each registry file and desktop.ini
 * has its own static lock object, and most XML helpers follow a convention where true from
 * getXmlDocument or SaveXmlFile means failure. Three static flags make each bulk icon pass run at
 * most once per process after it succeeds.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ホットフォルダを使用する機能で使われる定数やデータの共通クラス
    /// </summary>
    public static class CDtHotFolderConstants
    {
        #region フィールド
        /// <summary>
        /// ホットフォルダ一覧ファイルへアクセスするときのロックオブジェクト
        /// </summary>
        private static object s_hotFolderXmlLockObject = new object();

        /// <summary>
        /// 入力バー一覧ファイルへアクセスするときのロックオブジェクト
        /// </summary>
        private static object s_inputBarXmlLockObject = new object();

        /// <summary>
        /// 作業フォルダ一覧ファイルへアクセスするときのロックオブジェクト
        /// </summary>
        private static object s_workingFolderXmlLockObject = new object();

        /// <summary>
        /// desktop.iniファイルへアクセスするときのロックオブジェクト
        /// </summary>
        private static object s_desktopIniLockObject = new object();

        /// <summary>
        /// ホットフォルダアイコン変更済み判定フラグ
        /// </summary>
        private static bool s_isChangeHotFolderIcon = false;

        /// <summary>
        /// 送信ホットフォルダアイコン変更済み判定フラグ
        /// </summary>
        private static bool s_isChangeSendHotFolderIcon = false;

        /// <summary>
        /// 作業フォルダホットフォルダアイコン変更済み判定フラグ
        /// </summary>
        private static bool s_isChangeWorkingFolderHFIcon = false;

        /// <summary>
        /// ホットフォルダ等のウォッチ可能状態（変更可能）
        /// </summary>
        public static readonly string VALID_WATCH_STATUS = "valid";

        /// <summary>
        /// ホットフォルダ等のウォッチ可能状態（変更不可）
        /// </summary>
        public static readonly string INVALID_WATCH_STATUS = "invalid";

        /// <summary>
        /// ホットフォルダ等のウォッチ停止状態
        /// </summary>
        public static readonly string STOP_WATCH_STATUS = "stop";

        /// <summary>
        /// ホットフォルダ等のウォッチ未設定状態
        /// </summary>
        public static readonly string NONE_WATCH_STATUS = "none";

        /// <summary>
        /// 隠しフォルダのdesktop.ini一行目のKeyword
        /// </summary>
        public static readonly string DESKTOP_INI_SHELLCLASS_KEYWORD = "[.ShellClassInfo]";

        /// <summary>
        /// 隠しフォルダのdesktop.ini二行目のKeyword
        /// </summary>
        public static readonly string DESKTOP_INI_ICON_KEYWORD = "IconFile=";

        /// <summary>
        /// 隠しフォルダのdesktop.ini三行目のKeyword
        /// </summary>
        public static readonly string DESKTOP_INI_ICONINDEX_KEYWORD = "IconIndex=0";

        /// <summary>
        /// 隠しフォルダのdesktop.ini四行目のKeyword（是正処理実施済み）
        /// </summary>
        public static readonly string DESKTOP_INI_ELROVO_KEYWORD = "[Selnevel Desktop Application]";

        /// <summary>
        /// 隠しフォルダのdesktop.ini五行目のKeyword（ホットフォルダ作成ユーザ）
        /// </summary>
        public static readonly string DESKTOP_INI_USER_KEYWORD = "User=";

        /// <summary>
        /// 隠しフォルダのdesktop.ini六行目のKeyword（ホットフォルダ作成マシン）
        /// </summary>
        public static readonly string DESKTOP_INI_MACHINE_KEYWORD = "Computer=";

        /// <summary>
        /// 隠しフォルダのdesktop.ini七行目のKeyword（作成したホットフォルダの種類）
        /// </summary>
        public static readonly string DESKTOP_INI_TYPE_KEYWORD = "Type=";

        /// <summary>
        /// 隠しフォルダのdesktop.ini作成したホットフォルダの種類
        /// </summary>
        public const string DESKTOP_INI_TYPE_KEYWORD_SEND = "Scan Folder";

        /// <summary>
        /// 隠しフォルダのdesktop.ini作成したホットフォルダの種類
        /// </summary>
        public const string DESKTOP_INI_TYPE_KEYWORD_HOTFOLDER = "Hot Folder";

        /// <summary>
        /// 隠しフォルダのdesktop.ini作成したホットフォルダの種類
        /// </summary>
        public const string DESKTOP_INI_TYPE_KEYWORD_WORKINGFOLDER = "My Tray";

        /// <summary>
        /// SB設定ダイアログからのSB設定を変更不可能にする値
        /// </summary>
        public static readonly int SBSETTING_ENDEDITPAGE_SETDEPT = 0;

        /// <summary>
        /// インプットバー設定ファイル（InputBarList.xml）FilePath
        /// </summary>
        public static readonly string INPUT_BAR_LIST_XML_FILE = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.INPUT_BAR_XML_FOLDER_NAME
                                                                            + Path.DirectorySeparatorChar
                                                                            + "InputBarList.xml";

        /// <summary>
        /// ホットフォルダ設定ファイル（HotFolderList.xml）FilePath
        /// </summary>
        public static readonly string HOT_FOLDER_LIST_XML_FILE = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.INPUT_BAR_XML_FOLDER_NAME
                                                                            + Path.DirectorySeparatorChar
                                                                            + "HotFolderList.xml";

        /// <summary>
        /// 作業フォルダホットフォルダ情報設定ファイル（WorkingFolderHFList.xml）FilePath
        /// </summary>
        public static readonly string WORKINGFOLDER_HF_LIST_XML_FILE = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                                            + CDtBrowserDataFileConstants.INPUT_BAR_XML_FOLDER_NAME
                                                                            + Path.DirectorySeparatorChar
                                                                            + "WorkingFolderHFList.xml";

        /// <summary>
        /// 入力バー情報設定ファイルの入力バー要素の指定文字列
        /// </summary>
        public static readonly string ELEMENT_INPUTBUTTON = "InputButton";

        /// <summary>
        /// ホットフォルダ，送信ホットフォルダ情報設定ファイルのホットフォルダ要素の指定文字列
        /// </summary>
        public static readonly string ELEMENT_HOTFOLDER = "HotFolder";

        /// <summary>
        /// 作業フォルダ情報設定ファイルの周回処理フォルダ要素の指定文字列
        /// </summary>
        public static readonly string ELEMENT_CIRCULAR_HF = "CircularHF";

        /// <summary>
        /// 作業フォルダ情報設定ファイルのユニフロー投入フォルダ要素の指定文字列
        /// </summary>
        public static readonly string ELEMENT_UNIFLOW_HF = "UniFlowHF";
        #endregion

        #region パブリック関数
        /// <summary>
        /// フォルダのアイコンを変更するメソッド
        /// </summary>
        /// <param name="i_changeFolderPath">アイコンを変更するフォルダパス</param>
        /// <param name="i_hotFolderType">i_changeFolderPathのフォルダのホットフォルダの種類</param>
        /// <returns>プロパティResultにDtResultType.Successを実施結果設定のCDtResultData</returns>
        public static CDtResultData ChangeHotFolderIcon(string i_changeFolderPath, DtHotFolderType i_hotFolderType)
        {
            // Passing true for overwrite skips the isDoChangeIconPath test, so an existing
            // desktop.ini is always rewritten here; the collection overload used by the bulk
            // passes passes false and leaves folders whose icon file still exists.
            return changeHotFolderIcon(i_changeFolderPath, i_hotFolderType, true);
        }

        /// <summary>
        /// フォルダを通常のアイコンに戻すメソッド
        /// </summary>
        /// <param name="i_changeFolderPath">アイコンを変更するフォルダパス</param>
        /// <returns>プロパティResultにDtResultType.Successを実施結果設定のCDtResultData</returns>
        public static CDtResultData BackToNormalIcon(string i_changeFolderPath)
        {
            // Stays at its constructed default unless the backup copy fails, in which case
            // copyFile's own result replaces it, or one of the caught exceptions sets Failure. A
            // folder without desktop.ini returns this default unchanged.
            CDtResultData returnData = new CDtResultData();

            try
            {
                // Start and end are logged with the class-qualified method name; the end entry in
                // finally also records the final Result.
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Built by plain concatenation; e.g. folder C:\HF gives C:\HF\ plus
                // DESKTOP_INI_NAME, and the backup is that same name with .bk appended, the name
                // CopyBackUpDesktopIni and changeHotFolderIcon also use.
                string found = i_changeFolderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
                string foundBackUp = found + ".bk";

                // Held across the whole backup, delete and attribute sequence, so getUserInfo,
                // isDoChangeIconPath and changeHotFolderIcon, which take the same lock, never see
                // a half-removed ini.
                lock (s_desktopIniLockObject)
                {
                    // When no desktop.ini exists nothing is touched, not even the folder's System
                    // attribute.
                    if (File.Exists(found))
                    {
                        // The .bk copy is made first so that a failed copy returns before anything
                        // is deleted; copyFile reports errors through its result instead of
                        // throwing.
                        returnData = copyFile(found, foundBackUp, true);
                        if (DtResultType.Failure.Equals(returnData.Result))
                        {
                            // バックアップに失敗したら終了
                            return returnData;
                        }

                        // Clears the Hidden and System flags that changeHotFolderIcon put on the
                        // ini before it is deleted.
                        setAttributes(found, System.IO.FileAttributes.Normal);
                        // deleteFile catches its own IO, NotSupported and access errors and
                        // returns false; that return value is not checked, so a failed delete does
                        // not change returnData.
                        deleteFile(found);
                        // The .bk copy made just above is removed as well, so a successful call
                        // leaves neither the ini nor its backup.
                        deleteFile(foundBackUp);

                        // The folder's attributes are read after the ini is gone; the System bit
                        // set by changeHotFolderIcon is what makes the shell honour desktop.ini,
                        // so clearing it returns the folder to a plain look.
                        System.IO.FileAttributes backupAttributes = System.IO.File.GetAttributes(i_changeFolderPath);
                        if ((backupAttributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System)
                        {
                            // XOR removes only the System bit because the test above proved it is
                            // set; e.g. Directory|System becomes Directory, while other bits such
                            // as Hidden or ReadOnly stay as they were.
                            setAttributes(i_changeFolderPath, backupAttributes ^ System.IO.FileAttributes.System);
                        }
                    }
                }
            }
            catch (System.IO.IOException ieEx)
            {
                // IOException, NotSupportedException and UnauthorizedAccessException become
                // Failure with no message data; any other exception type propagates to the caller
                // after the finally block logs the end.
                returnData.Result = DtResultType.Failure;
                CDtDefines.Logger.LogErrorException(ieEx);
            }
            catch (System.NotSupportedException nsEx)
            {
                returnData.Result = DtResultType.Failure;
                CDtDefines.Logger.LogErrorException(nsEx);
            }
            catch (System.UnauthorizedAccessException ueaEx)
            {
                returnData.Result = DtResultType.Failure;
                CDtDefines.Logger.LogErrorException(ueaEx);
            }
            finally
            {
                // Runs on every path, including the early return after a failed backup and every
                // caught exception, so the log always shows the final Result.
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "Result = {0}", returnData.Result);
            }

            return returnData;
        }

        /// <summary>
        /// フォルダのアイコンを変更可能か判定するメソッド
        /// </summary>
        /// <param name="i_owner">このウィンドウの関連オーナー</param>
        /// <param name="i_changeFolderPath">アイコンを変更するフォルダパス</param>
        /// <param name="i_changeType">アイコン変更タイプ</param>
        /// <returns>プロパティResultにフォルダ変更可能判定結果のCDtResultData</returns>
        public static CDtResultData CanChangeHotFolderIcon(Window i_owner, string i_changeFolderPath, DtChangeType i_changeType)
        {
            // Stays at its constructed default on the two pass paths: no owner data in
            // desktop.ini, or owner data that matches the current user, domain and machine.
            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // getUserInfo reads the ini under the desktop.ini lock and may throw IO errors,
                // which the catch blocks below turn into Failure with an MG_BRW_0001 message.
                CDtHotFolderInfo cdtFolderInfo = getUserInfo(i_changeFolderPath);
                // The comparison template is filled with the running account and an empty type;
                // the type is used by neither check below, so a folder typed as a send, hot or
                // working folder passes alike.
                CDtHotFolderInfo myHotFolderInfo = new CDtHotFolderInfo();
                myHotFolderInfo.PresetMyProperty(string.Empty);
                // True when user, domain and machine are all empty, e.g. no desktop.ini at all or
                // no application section in it, so the folder is treated as free to claim.
                if (cdtFolderInfo.IsEmptyWithoutTypeName())
                {
                    // CDT情報なし
                    return returnData;
                }
                else if (cdtFolderInfo.EqualsWithoutTypeName(myHotFolderInfo))
                {
                    // Type名以外がPC情報既存
                    return returnData;
                }

                // PC情報非存在
                returnData.Result = DtResultType.Failure;
                // Only Create and Edit lead to a prompt; each uses its own message ID with the
                // recorded machine name and user name as arguments.
                if (i_changeType.Equals(DtChangeType.Create))
                {
                    returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                        "MG_HFM_0004",
                                                                                        cdtFolderInfo.MachineName,
                                                                                        cdtFolderInfo.UserName);
                }
                else if (i_changeType.Equals(DtChangeType.Edit))
                {
                    returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                        "MG_HFM_0009",
                                                                                        cdtFolderInfo.MachineName,
                                                                                        cdtFolderInfo.UserName);
                }
                else
                {
                    // Any other change type returns Failure with no dialog shown and no
                    // ErrorMessageData set.
                    return returnData;
                }

                // Shows a modal prompt owned by i_owner; from here the user's answer, not the
                // ownership check, decides the outcome.
                CDtMessageBoxResultData resultData = CDtBrowserMessageBoxHelper.ShowMessageBox(i_owner, returnData.ErrorMessageData);

                // Yes overrides the owner mismatch and yields Success; every other MessageResult
                // becomes Cancel, so callers must tell Cancel apart from Failure.
                if (DtMessageResult.Yes.Equals(resultData.MessageResult))
                {
                    returnData.Result = DtResultType.Success;
                }
                else
                {
                    returnData.Result = DtResultType.Cancel;
                }
            }
            catch (System.IO.IOException ieEx)
            {
                // Each caught exception type maps to the same MG_BRW_0001 message with a distinct
                // error-code property, 003 to 007, so the log and dialog show which failure
                // occurred; ErrorType is Error in all of them.
                CDtDefines.Logger.LogErrorException(ieEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
            }
            catch (System.OutOfMemoryException oomEx)
            {
                CDtDefines.Logger.LogErrorException(oomEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("005"));
            }
            catch (System.UnauthorizedAccessException ueaEx)
            {
                CDtDefines.Logger.LogErrorException(ueaEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("006"));
            }
            catch (System.ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("007"));
            }
            finally
            {
                // Logs the final Result whether the method passed, prompted, or failed on an
                // exception.
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "Result = {0}", returnData.Result);
            }

            return returnData;
        }

        /// <summary>
        /// マイホットフォルダかどうかを調べるメソッド
        /// </summary>
        /// <param name="i_sourcePath">調べるフォルダパス</param>
        /// <returns>プロパティResultにDtResultType.Successならマイホットフォルダの実施結果設定のCDtResultData</returns>
        /// <remarks>desktop.iniが存在しない場合はマイホットフォルダ扱い</remarks>
        public static CDtResultData IsMyHotFolder(string i_sourcePath)
        {
            // Passing true means a folder with no owner data in desktop.ini counts as the user's
            // own.
            return checkMyHotFolder(i_sourcePath, true);
        }

        /// <summary>
        /// マイホットフォルダかどうかを調べるメソッド
        /// </summary>
        /// <param name="i_sourcePath">調べるフォルダパス</param>
        /// <param name="i_isContainNoUser">desktop.ini情報なしをマイホットフォルダ扱いにするか</param>
        /// <returns>プロパティResultにDtResultType.Successならマイホットフォルダの実施結果設定のCDtResultData</returns>
        public static CDtResultData IsMyHotFolder(string i_sourcePath, bool i_isContainNoUser)
        {
            // Lets the caller choose; false turns a missing or empty ini into Failure with an
            // MG_BRW_0001 message before the account comparison runs.
            return checkMyHotFolder(i_sourcePath, i_isContainNoUser);
        }

        /// <summary>
        /// マイホットフォルダかどうかを調べるメソッド
        /// </summary>
        /// <param name="i_sourcePath">調べるフォルダパス</param>
        /// <param name="i_desktopiniType">desktop.iniのType</param>
        /// <returns>プロパティResultにDtResultType.Successならマイホットフォルダの実施結果設定のCDtResultData</returns>
        public static CDtResultData IsMyHotFolder(string i_sourcePath, string i_desktopiniType)
        {
            // Starts at the constructed default, which is returned unchanged when the
            // working-folder check accepts the folder.
            CDtResultData returnData = new CDtResultData();

            // Type comparison ignores case. Hot Folder and Scan Folder go through
            // checkMyHotFolder, which ignores the recorded type; any other value, including My
            // Tray, empty or null, falls to IsMyReceiveFolder, which also requires the recorded
            // Type= to be My Tray.
            if (DESKTOP_INI_TYPE_KEYWORD_HOTFOLDER.Equals(i_desktopiniType, StringComparison.OrdinalIgnoreCase)
                || DESKTOP_INI_TYPE_KEYWORD_SEND.Equals(i_desktopiniType, StringComparison.OrdinalIgnoreCase))
            {
                // The one-argument overload treats a folder without owner data as the user's own.
                returnData = IsMyHotFolder(i_sourcePath);
            }
            else if (!IsMyReceiveFolder(i_sourcePath))
            {
                // This Failure carries no error type or message, unlike the failures produced by
                // checkMyHotFolder.
                returnData.Result = DtResultType.Failure;
            }

            return returnData;
        }

        /// <summary>
        /// マイ作業フォルダかどうかを調べるメソッド
        /// </summary>
        /// <param name="i_sourcePath">調べるフォルダパス</param>
        /// <returns>結果によって、真偽値を返す</returns>
        public static bool IsMyReceiveFolder(string i_sourcePath)
        {
            // Every path that completes assigns it, and the caught exceptions set it to false;
            // UnauthorizedAccessException and SecurityException are not among the caught types and
            // propagate.
            bool returnData = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Returns an all-empty info when the folder has no desktop.ini, which can never
                // equal the filled template below.
                CDtHotFolderInfo cdtFolderInfo = getUserInfo(i_sourcePath);
                CDtHotFolderInfo myHotFolderInfo = new CDtHotFolderInfo();

                // The template carries the running account plus My Tray as the type, so the Equals
                // call next needs all four fields to match.
                myHotFolderInfo.PresetMyProperty(DESKTOP_INI_TYPE_KEYWORD_WORKINGFOLDER);

                // All four fields compare case-insensitively; e.g. a folder written by this user
                // on this machine as Hot Folder fails because its type is not My Tray, and a
                // folder with no desktop.ini fails because its fields are empty.
                if (cdtFolderInfo.Equals(myHotFolderInfo))
                {
                    returnData = true;
                }
                else
                {
                    returnData = false;
                }
            }
            catch (System.ArgumentException ex1)
            {
                // Read failures are logged and reported as not owned, instead of being thrown to
                // the caller.
                CDtDefines.Logger.LogErrorException(ex1);
                returnData = false;
            }
            catch (System.IO.IOException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
                returnData = false;
            }
            catch (System.NotSupportedException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
                returnData = false;
            }
            catch (System.OutOfMemoryException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
                returnData = false;
            }
            finally
            {
                // The end entry records the boolean result on every path, including the exception
                // handlers.
                CDtDefines.Logger.LogFunctionEnd(
                                   "CDtHotFolderConstants." + CIwLogger.GetMethodName(),
                                   "Result = {0}", returnData);
            }

            return returnData;
        }

        /// <summary>
        /// マイ作業フォルダでないかどうかを調べるメソッド
        /// </summary>
        /// <param name="i_sourcePath">調べるフォルダパス</param>
        /// <returns>結果によって、真偽値を返す</returns>
        public static bool IsOtherReceiveFolder(string i_sourcePath)
        {
            // Every path that completes assigns it; the caught exceptions set false, and other
            // exception types propagate.
            bool returnData = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                CDtHotFolderInfo cdtFolderInfo = getUserInfo(i_sourcePath);
                CDtHotFolderInfo myHotFolderInfo = new CDtHotFolderInfo();
                // Same template as IsMyReceiveFolder: the running account plus My Tray.
                myHotFolderInfo.PresetMyProperty(DESKTOP_INI_TYPE_KEYWORD_WORKINGFOLDER);

                // Order matters: a folder owned by this account is never reported as another's,
                // whatever its type, so this check comes before the type check.
                if (cdtFolderInfo.EqualsWithoutTypeName(myHotFolderInfo))
                {
                    returnData = false;
                }
                else if (cdtFolderInfo.TypeName.Equals(myHotFolderInfo.TypeName, StringComparison.OrdinalIgnoreCase))
                {
                    returnData = true;
                }
                else
                {
                    returnData = false;
                }
            }
            catch (System.ArgumentException ex1)
            {
                // Read failures are logged and reported as not another's folder.
                CDtDefines.Logger.LogErrorException(ex1);
                returnData = false;
            }
            catch (System.IO.IOException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
                returnData = false;
            }
            catch (System.NotSupportedException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
                returnData = false;
            }
            catch (System.OutOfMemoryException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
                returnData = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                                   "CDtHotFolderConstants." + CIwLogger.GetMethodName(),
                                   "Result = {0}", returnData);
            }

            return returnData;
        }

        /// <summary>
        /// desktop.iniのバックアップファイルを作成する関数
        /// </summary>
        /// <param name="i_folderPath">desktop.iniファイルを配置したフォルダのパス</param>
        /// <param name="i_isBackUp">バックアップ処理ならTrue、リストアならFalse</param>
        /// <returns>成功ならTrue</returns>
        public static bool CopyBackUpDesktopIni(string i_folderPath, bool i_isBackUp)
        {
            // Stays true when the source file is absent, so a missing desktop.ini on backup, or a
            // missing .bk on restore, is not an error.
            bool returnData = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Backup and restore use the same two names; only the copy direction swaps.
                string foundPath = i_folderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
                string foundBackupPath = foundPath + ".bk";
                string source = string.Empty;
                string destination = string.Empty;

                // true copies desktop.ini to desktop.ini.bk; false copies the .bk back over
                // desktop.ini, which is how PresetHotFolder and the bulk icon pass undo a failed
                // icon change.
                if (i_isBackUp)
                {
                    source = foundPath;
                    destination = foundBackupPath;
                }
                else
                {
                    source = foundBackupPath;
                    destination = foundPath;
                }

                // Only the source is checked; the destination may already exist, and copyFile is
                // called with its force flag set to true.
                if (File.Exists(source))
                {
                    CDtResultData copyResult = copyFile(source, destination, true);

                    // copyFile catches its own exceptions and marks Failure, so this comparison,
                    // not the catch blocks below, is the usual way a failed copy shows up.
                    if (DtResultType.Failure.Equals(copyResult.Result))
                    {
                        returnData = false;
                    }
                }
            }
            catch (System.IO.DirectoryNotFoundException ex1)
            {
                // Each handler logs and maps the exception to false; the finally block logs the
                // end without a result value.
                CDtDefines.Logger.LogErrorException(ex1);
                returnData = false;
            }
            catch (System.IO.FileNotFoundException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
                returnData = false;
            }
            catch (PathTooLongException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
                returnData = false;
            }
            catch (System.IO.IOException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
                returnData = false;
            }
            catch (NotSupportedException ex5)
            {
                CDtDefines.Logger.LogErrorException(ex5);
                returnData = false;
            }
            catch (System.UnauthorizedAccessException ex6)
            {
                CDtDefines.Logger.LogErrorException(ex6);
                returnData = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            return returnData;
        }

        /// <summary>
        /// desktop.iniのバックアップファイルを削除する関数
        /// </summary>
        /// <param name="folderPath">フォルダのパス</param>
        /// <returns>成功ならTrue</returns>
        /// <remarks>
        /// バックアップファイルが存在しない場合も返値Trueなる
        /// 「バックアップファイルが存在せずに」削除処理が呼ばれることは想定されない
        /// ため、戻り値によるハンドリングは行われていない
        /// </remarks>
        public static bool DeleteBackUpDesktopIni(string folderPath)
        {
            // No catch blocks: deleteFile handles its own IO, access and NotSupported errors, so
            // only other exception types could escape from here.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                bool returnData = true;
                // The .bk name matches the one CopyBackUpDesktopIni and changeHotFolderIcon
                // create.
                string found = folderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME + ".bk";

                if (File.Exists(found) == true)
                {
                    // false only when deleteFile caught an error while removing the backup.
                    returnData = deleteFile(found);
                }

                return returnData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 全ホットフォルダのアイコンを変更するメソッド
        /// </summary>
        public static void ChangeAllHotFolderIcon()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // s_isChangeHotFolderIcon is set only after the list loaded, so a failed read lets
                // a later call try again; once it is set, this part is skipped for the rest of the
                // process.
                if (!s_isChangeHotFolderIcon)
                {
                    // ホットフォルダパスを取得
                    Collection<CDtHotFolderPathSet> hotFolderPathSetCollection = new Collection<CDtHotFolderPathSet>();
                    // GetHotFolderList returns true on failure, so the negation means the file was
                    // read, or did not exist and the list stays empty.
                    if (!GetHotFolderList(hotFolderPathSetCollection))
                    {
                        // The collection overload passes false for overwrite, so folders whose
                        // desktop.ini already names an existing icon file are left alone.
                        changeHotFolderIcon(hotFolderPathSetCollection, DtHotFolderType.HotFolder);
                        // Set even when single folders failed inside changeHotFolderIcon, since
                        // that overload reports no result back.
                        s_isChangeHotFolderIcon = true;
                    }
                }

                // The send list has its own flag, so one list can be done while the other is
                // retried on a later call.
                if (!s_isChangeSendHotFolderIcon)
                {
                    // 送信ホットフォルダパスを取得
                    Collection<CDtHotFolderPathSet> sendHotFolderPathSetCollection = new Collection<CDtHotFolderPathSet>();
                    // Entries come from InputBarList.xml; only buttons whose watch state is valid
                    // or invalid are included, so buttons marked none or stop are not given icons.
                    if (!GetSendHotFolderList(sendHotFolderPathSetCollection))
                    {
                        // Send hot folders are written with the Scan Folder type.
                        changeHotFolderIcon(sendHotFolderPathSetCollection, DtHotFolderType.Send);
                        s_isChangeSendHotFolderIcon = true;
                    }
                }
            }
            catch (System.UnauthorizedAccessException ex1)
            {
                // Exceptions from either pass are logged and swallowed; a throw in the first pass
                // skips the send pass for this call, and a flag set before the throw stays set.
                CDtDefines.Logger.LogErrorException(ex1);
            }
            catch (System.IO.IOException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
            }
            catch (ArgumentException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
            }
            catch (System.FormatException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 作業フォルダホットフォルダのアイコンを変更するメソッド
        /// </summary>
        public static void ChangeWorkingFolderHFIcon()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Same once-per-process guard as in ChangeAllHotFolderIcon, with its own flag.
                if (!s_isChangeWorkingFolderHFIcon)
                {
                    // ホットフォルダパスを取得
                    Collection<CDtHotFolderPathSet> wfhfPathSetCollection = GetWorkingFolderHFList();

                    // GetWorkingFolderHFList returns the collection it creates before its try
                    // block, so the result is not null even after a read error; an empty one makes
                    // changeHotFolderIcon return at once.
                    if (wfhfPathSetCollection != null)
                    {
                        // Marks each entry's source folder with the My Tray type.
                        changeHotFolderIcon(wfhfPathSetCollection, DtHotFolderType.WorkingFolder);
                        s_isChangeWorkingFolderHFIcon = true;
                    }
                }
            }
            catch (System.UnauthorizedAccessException ex)
            {
                // Exceptions are logged and swallowed, leaving the flag unset if the throw came
                // before it was assigned.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.FormatException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 入力バー一覧ファイルを作成する関数
        /// </summary>
        /// <param name="i_sendButtonData">登録する送信ボタンの設定</param>
        /// <param name="i_sendButtonDocument">入力バー一覧が構築されているXmlDocumentへの参照</param>
        /// <returns>登録に成功すると、XmlElementへの参照が返される。登録に失敗した場合はnullが返される。</returns>
        /// <exception cref="System.IO.IOException">
        /// 回復不能な読み取りエラーが生じました。</exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// 呼び出し元に、必要な信頼権限がありません。</exception>
        /// <exception cref="System.NotSupportedException">
        /// System.IO.FileMode 列挙体に無効な値が含まれています。</exception>
        /// <exception cref="System.Security.SecurityException">
        /// 呼び出し元に、必要な権限がありません。</exception>
        public static IXPathNavigable WriteInputBarListXml(CDtSBSettingSendButtonData i_sendButtonData, IXPathNavigable i_sendButtonDocument)
        {
            // Computed once so the same name is used by the start log, the error log and the end
            // log.
            string thisMethodName = "CDtHotFolderConstants." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogFunctionStart(thisMethodName, null);

                // A null button returns null, the documented failure value, without touching the
                // file. i_sendButtonDocument is expected to be a non-null XmlDocument, since the
                // as-cast result is used without a null check.
                if (i_sendButtonData == null)
                {
                    CDtDefines.Logger.LogError("i_sendButtonData is null at {0}", thisMethodName);
                    return null;
                }

                // Serialises the create-if-missing, load, modify and save steps against the other
                // readers and writers of InputBarList.xml that share s_inputBarXmlLockObject.
                lock (s_inputBarXmlLockObject)
                {
                    XmlDocument doc = i_sendButtonDocument as XmlDocument;
                    CDtXmlFileAccess access = new CDtXmlFileAccess();
                    // The parent of the list file is the input-bar data folder, created on first
                    // use.
                    DirectoryInfo info = Directory.GetParent(INPUT_BAR_LIST_XML_FILE);

                    if (!Directory.Exists(info.FullName))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "CreateDirectory:{0} at {1}", info.FullName, thisMethodName);
                        Directory.CreateDirectory(info.FullName);
                    }

                    // Seeds a file containing an empty InputButtons root, so that the load below
                    // has something to parse.
                    if (!File.Exists(INPUT_BAR_LIST_XML_FILE))
                    {
                        using (XmlTextWriter dtXmlIO = new XmlTextWriter(INPUT_BAR_LIST_XML_FILE, Encoding.UTF8))
                        {
                            dtXmlIO.Formatting = Formatting.Indented;
                            // WriteStartDocument emits the XML declaration, which records the
                            // UTF-8 encoding given to the writer.
                            dtXmlIO.WriteStartDocument();
                            dtXmlIO.WriteStartElement("InputButtons");
                            // The empty xmlns attribute puts the root in no namespace, matching
                            // the element names created below.
                            dtXmlIO.WriteAttributeString("xmlns", "");
                            // Writing an empty string closes the start tag, so the writer produces
                            // an explicit end tag instead of a self-closing root.
                            dtXmlIO.WriteString("");
                            dtXmlIO.WriteEndElement();
                            dtXmlIO.WriteEndDocument();
                        }
                    }

                    // The caller's document is loaded from disk only while it is still empty; an
                    // already-loaded document is used as it is, so earlier in-memory changes are
                    // kept and written back.
                    if (doc.DocumentElement == null)
                    {
                        // The load result is not checked; a load that leaves no root is caught by
                        // the DocumentElement test that follows.
                        access.LoadXmlFile(ref doc, INPUT_BAR_LIST_XML_FILE);
                    }

                    XmlNode documentElement = doc.DocumentElement;

                    // element stays null until chosen below: any WatchStatus other than none
                    // (valid, invalid, stop or empty) creates a fresh InputButton without
                    // searching for the uuid, while none searches the existing children for a
                    // matching uuid.
                    XmlElement element = null;
                    // Returns null, the failure value, when the file has no root element.
                    if (documentElement == null)
                    {
                        return element;
                    }

                    // 保存したいボタン一覧の先頭の名前を検索し、変更
                    if (!CDtHotFolderConstants.NONE_WATCH_STATUS.Equals(i_sendButtonData.WatchStatus))
                    {
                        // 新規作成時
                        element = doc.CreateElement(ELEMENT_INPUTBUTTON);
                    }
                    else
                    {
                        // SB設定ダイアログから修正
                        foreach (XmlElement inputButtonElement in documentElement.ChildNodes)
                        {
                            // Name and uuid comparisons are exact and case-sensitive. Only direct
                            // children of the root are scanned, and foreach casts each child to
                            // XmlElement, so the root is expected to hold only elements.
                            if (inputButtonElement.Name.Equals(ELEMENT_INPUTBUTTON)
                               && i_sendButtonData.InputButtonUuid.Equals(inputButtonElement.GetAttribute("uuid")))
                            {
                                // Reusing the found element keeps any attribute not overwritten
                                // below.
                                element = inputButtonElement;
                                // Rebinding a button that had been removed, and so marked none,
                                // turns it back to valid; the caller's object is changed as well,
                                // so the caller sees the new status.
                                i_sendButtonData.WatchStatus = CDtHotFolderConstants.VALID_WATCH_STATUS;
                                break;
                            }
                        }

                        // A uuid no longer in the document is registered as a fresh, valid element.
                        if (element == null)
                        {
                            // A uuid no longer present is written as a new valid element, the same
                            // as a first-time registration.
                            element = doc.CreateElement(ELEMENT_INPUTBUTTON);
                            i_sendButtonData.WatchStatus = CDtHotFolderConstants.VALID_WATCH_STATUS;
                        }
                    }

                    element.SetAttribute("uuid", i_sendButtonData.InputButtonUuid);
                    // The image name is fixed for every button; tooltip and myButtonName both take
                    // MyButtonName.
                    element.SetAttribute("image", "ibar_edit_button_n.png");
                    element.SetAttribute("tooltip", i_sendButtonData.MyButtonName);
                    element.SetAttribute("destFolderType", i_sendButtonData.DestinationFolderType);
                    // destPath is kept only when the destination folder type is the string 0; any
                    // other type stores an empty destPath, and searchHotFolderFromXml later
                    // matches removals against that stored value.
                    if (i_sendButtonData.DestinationFolderType.Equals("0"))
                    {
                        element.SetAttribute("destPath", i_sendButtonData.DestinatonPath);
                    }
                    else
                    {
                        element.SetAttribute("destPath", "");
                    }

                    element.SetAttribute("deviceType", i_sendButtonData.DeviceType);
                    element.SetAttribute("deviceName", i_sendButtonData.DeviceName);
                    // DEVICE_TYPE_LIST selects DeviceIPAddress, any other device type selects
                    // SourcePath; the attribute is named deviceIPAddress in both cases, so readers
                    // must look at deviceType to interpret it.
                    if (i_sendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST))
                    {
                        // 機器選択欄が一覧の場合、IPアドレス・MACアドレスを登録する
                        element.SetAttribute("deviceIPAddress", i_sendButtonData.DeviceIPAddress);
                    }
                    else
                    {
                        // 機器選択欄が接続機器の場合、接続機器のパスを登録する
                        element.SetAttribute("deviceIPAddress", i_sendButtonData.SourcePath);
                    }

                    element.SetAttribute("myButtonName", i_sendButtonData.MyButtonName);
                    element.SetAttribute("comment", i_sendButtonData.MyButtonComment);
                    // Adds the thirteen scan settings as invariant-culture strings, with the same
                    // attribute names UpdateInputBarListXml writes inline.
                    writeInputBarListScanSetting(element, i_sendButtonData);
                    element.SetAttribute("sourceFolderType", i_sendButtonData.SendFolderType);
                    // sourcePath is the chosen base folder with trailing separators removed, one
                    // separator, then DEVICE_FOLDER_NAME_HEADER and the uuid; e.g. base C:\Work\
                    // and uuid abc give C:\Work\<header>abc. SetWatchStatus and the removal search
                    // later find the button by this path.
                    if (i_sendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                    {
                        // 操作パネル設定の作業フォルダの直下に設定値のデバイス名で作成する。
                        string path = i_sendButtonData.LocalFolderPath;
                        path = CDtBrowserPathUtility.RemoveLastSeparatorChars(path);
                        element.SetAttribute(
                                        "sourcePath",
                                        path + Path.DirectorySeparatorChar
                                        + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER
                                        + i_sendButtonData.InputButtonUuid);
                    }
                    else
                    {
                        // Non-local folder types use ServerFolderPath with the same layout.
                        string path = i_sendButtonData.ServerFolderPath;
                        path = CDtBrowserPathUtility.RemoveLastSeparatorChars(path);
                        element.SetAttribute(
                                        "sourcePath",
                                        path + Path.DirectorySeparatorChar
                                        + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER
                                        + i_sendButtonData.InputButtonUuid);
                    }

                    element.SetAttribute("sendFormatType", i_sendButtonData.SendFormatType);
                    // userName stores SendFolderUID, not the Windows account name.
                    element.SetAttribute("userName", i_sendButtonData.SendFolderUID);
                    // Holds the caller's value, or valid when the none branch above rebound or
                    // recreated the element.
                    element.SetAttribute("watchStatus", i_sendButtonData.WatchStatus);

                    // Appending a node that is already in the tree moves it to the end, so an
                    // edited button changes position in the file; a new element is added last.
                    documentElement.AppendChild(element);
                    // The save result is not checked; the returned element is the in-memory node
                    // whether or not the file was written.
                    access.SaveXmlFile(doc, INPUT_BAR_LIST_XML_FILE);
                    return element;
                }
            }
            catch (System.IO.IOException ioEx)
            {
                // These four types are logged and rethrown unchanged, matching the exceptions
                // listed in the summary; the finally block still logs the end.
                CDtDefines.Logger.LogErrorException(ioEx);
                throw;
            }
            catch (System.UnauthorizedAccessException uaEx)
            {
                CDtDefines.Logger.LogErrorException(uaEx);
                throw;
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                throw;
            }
            catch (System.Security.SecurityException sEx)
            {
                CDtDefines.Logger.LogErrorException(sEx);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(thisMethodName, null);
            }
        }

        /// <summary>
        /// 入力バーにスキャン設定情報を書き込む
        /// </summary>
        /// <param name="i_documentElement">入力バー設定</param>
        /// <param name="i_sendButtonData">入力バー情報</param>
        private static void writeInputBarListScanSetting(XmlElement i_documentElement, CDtSBSettingSendButtonData i_sendButtonData)
        {
            // InvariantCulture makes each value's text independent of the current locale, so the
            // file reads the same on any machine.
            i_documentElement.SetAttribute(
                    "pushedMovement",
                    i_sendButtonData.PushedMovement.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "colorSetting",
                    i_sendButtonData.ColorSetting.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "resolution",
                    i_sendButtonData.Resolution.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "fileFormat",
                    i_sendButtonData.FileFormat.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "devideEveryPage",
                    i_sendButtonData.DevideEveryPage.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "highCompression",
                    i_sendButtonData.HighCompression.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "ocr",
                    i_sendButtonData.Ocr.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "outline",
                    i_sendButtonData.Outline.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "readerExtensions",
                    i_sendButtonData.ReaderExtensions.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "printStyle",
                    i_sendButtonData.PrintStyle.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "density",
                    i_sendButtonData.Density.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "manuscriptKind",
                    i_sendButtonData.ManuscriptKind.ToString(CultureInfo.InvariantCulture));
            i_documentElement.SetAttribute(
                    "ocrLanguage",
                    i_sendButtonData.OcrLanguage.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// 入力バー一覧ファイルを修正する関数
        /// </summary>
        /// <param name="uuid">修正したい入力バーのUUID</param>
        /// <param name="i_sendButtonData">修正する送信ボタンの設定データ</param>
        /// <param name="i_sendButtonDocument">入力バー一覧が構築されているXmlDocumentへの参照</param>
        public static void UpdateInputBarListXml(string uuid, CDtSBSettingSendButtonData i_sendButtonData, IXPathNavigable i_sendButtonDocument)
        {
            // Computed once and reused for every log call in this method.
            string thisMethodName = "CDtHotFolderConstants." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogFunctionStart(thisMethodName, null);

                // A null button logs an error and returns; nothing is changed or saved.
                if (i_sendButtonData == null)
                {
                    CDtDefines.Logger.LogError("i_sendButtonData is null at {0}", thisMethodName);
                    return;
                }

                lock (s_inputBarXmlLockObject)
                {
                    // Unlike WriteInputBarListXml this never reloads from disk; it edits the
                    // caller's document, whose root is expected to exist already.
                    XmlDocument doc = i_sendButtonDocument as XmlDocument;
                    XmlNode documentElement = doc.DocumentElement;
                    DirectoryInfo info = Directory.GetParent(INPUT_BAR_LIST_XML_FILE);

                    // The data folder is created if missing so the save below has somewhere to
                    // write.
                    if (!Directory.Exists(info.FullName))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "CreateDirectory:{0} at {1}", info.FullName, thisMethodName);
                        Directory.CreateDirectory(info.FullName);
                    }

                    // Creates the same empty InputButtons file that WriteInputBarListXml seeds
                    // when the file is missing; the document in memory is not reloaded from it.
                    if (!File.Exists(INPUT_BAR_LIST_XML_FILE))
                    {
                        using (XmlTextWriter dtXmlIO = new XmlTextWriter(INPUT_BAR_LIST_XML_FILE, Encoding.UTF8))
                        {
                            dtXmlIO.Formatting = Formatting.Indented;
                            dtXmlIO.WriteStartDocument();
                            dtXmlIO.WriteStartElement("InputButtons");
                            dtXmlIO.WriteAttributeString("xmlns", "");
                            dtXmlIO.WriteString("");
                            dtXmlIO.WriteEndElement();
                            dtXmlIO.WriteEndDocument();
                        }
                    }

                    // Only direct children of the root are scanned, each cast to XmlElement; the
                    // first InputButton whose uuid matches exactly is edited and saved, and the
                    // method returns. No match means no save.
                    foreach (XmlElement replaceChildElement in documentElement.ChildNodes)
                    {
                        if (replaceChildElement.Name.Equals(ELEMENT_INPUTBUTTON)
                            && replaceChildElement.GetAttribute("uuid").Equals(uuid))
                        {
                            XmlElement newInputButtonElement = replaceChildElement;

                            // An edit that is not a creation and whose EndPageNum equals
                            // SBSETTING_ENDEDITPAGE_SETDEPT (0) may change only destPath; every
                            // other case rewrites the full attribute set.
                            if (!(i_sendButtonData.IsCreate)
                                && (i_sendButtonData.EndPageNum == SBSETTING_ENDEDITPAGE_SETDEPT))
                            {
                                // Same rule as on creation: only destination type 0 keeps a path,
                                // and any other type clears destPath to an empty string.
                                if (i_sendButtonData.DestinationFolderType.Equals("0"))
                                {
                                    newInputButtonElement.SetAttribute("destPath", i_sendButtonData.DestinatonPath);
                                }
                                else
                                {
                                    newInputButtonElement.SetAttribute("destPath", "");
                                }
                            }
                            else
                            {
                                // The full rewrite mirrors WriteInputBarListXml but leaves uuid
                                // and image untouched and writes the scan settings inline.
                                newInputButtonElement.SetAttribute("tooltip", i_sendButtonData.MyButtonName);
                                newInputButtonElement.SetAttribute("destFolderType", i_sendButtonData.DestinationFolderType);
                                if (i_sendButtonData.DestinationFolderType.Equals("0"))
                                {
                                    newInputButtonElement.SetAttribute("destPath", i_sendButtonData.DestinatonPath);
                                }
                                else
                                {
                                    newInputButtonElement.SetAttribute("destPath", "");
                                }

                                newInputButtonElement.SetAttribute("deviceType", i_sendButtonData.DeviceType);
                                newInputButtonElement.SetAttribute("deviceName", i_sendButtonData.DeviceName);
                                if (i_sendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST))
                                {
                                    // 機器選択欄が一覧の場合、IPアドレス・MACアドレスを登録する
                                    newInputButtonElement.SetAttribute("deviceIPAddress", i_sendButtonData.DeviceIPAddress);
                                }
                                else
                                {
                                    // 機器選択欄が接続機器の場合、接続機器のパスを登録する
                                    newInputButtonElement.SetAttribute("deviceIPAddress", i_sendButtonData.SourcePath);
                                }

                                newInputButtonElement.SetAttribute("myButtonName", i_sendButtonData.MyButtonName);
                                newInputButtonElement.SetAttribute("comment", i_sendButtonData.MyButtonComment);
                                newInputButtonElement.SetAttribute(
                                        "pushedMovement",
                                        i_sendButtonData.PushedMovement.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "colorSetting",
                                        i_sendButtonData.ColorSetting.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "resolution",
                                        i_sendButtonData.Resolution.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "fileFormat",
                                        i_sendButtonData.FileFormat.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "devideEveryPage",
                                        i_sendButtonData.DevideEveryPage.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "highCompression",
                                        i_sendButtonData.HighCompression.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "ocr",
                                        i_sendButtonData.Ocr.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "outline",
                                        i_sendButtonData.Outline.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "readerExtensions",
                                        i_sendButtonData.ReaderExtensions.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "printStyle",
                                        i_sendButtonData.PrintStyle.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "density",
            i_sendButtonData.Density.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "manuscriptKind",
                                        i_sendButtonData.ManuscriptKind.ToString(CultureInfo.InvariantCulture));
                                newInputButtonElement.SetAttribute(
                                        "ocrLanguage",
                                        i_sendButtonData.OcrLanguage.ToString(CultureInfo.InvariantCulture));
                                // sourcePath is rebuilt from the current base folder and
                                // InputButtonUuid, not from the uuid parameter, so both are
                                // expected to name the same button.
                                newInputButtonElement.SetAttribute("sourceFolderType", i_sendButtonData.SendFolderType);
                                if (i_sendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                                {
                                    // 操作パネル設定の作業フォルダの直下に設定値のデバイス名で作成する。
                                    string path = i_sendButtonData.LocalFolderPath;
                                    path = CDtBrowserPathUtility.RemoveLastSeparatorChars(path);
                                    newInputButtonElement.SetAttribute(
                                                            "sourcePath",
                                                            path + Path.DirectorySeparatorChar
                                                            + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER
                                                            + i_sendButtonData.InputButtonUuid);
                                }
                                else
                                {
                                    string path = i_sendButtonData.ServerFolderPath;
                                    path = CDtBrowserPathUtility.RemoveLastSeparatorChars(path);
                                    newInputButtonElement.SetAttribute(
                                                            "sourcePath",
                                                            path + Path.DirectorySeparatorChar
                                                            + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER
                                                            + i_sendButtonData.InputButtonUuid);
                                }

                                newInputButtonElement.SetAttribute("sendFormatType", i_sendButtonData.SendFormatType);
                                newInputButtonElement.SetAttribute("userName", i_sendButtonData.SendFolderUID);
                                // Stored as given; unlike WriteInputBarListXml, nothing here turns
                                // none into valid.
                                newInputButtonElement.SetAttribute("watchStatus", i_sendButtonData.WatchStatus);
                            }

                            // newInputButtonElement is the same node as replaceChildElement, so
                            // the element stays at its position; the attribute edits were already
                            // made in place, and the method returns before the loop could continue
                            // over the changed child list.
                            documentElement.ReplaceChild(newInputButtonElement, replaceChildElement);

                            CDtXmlFileAccess access = new CDtXmlFileAccess();
                            // The save result is not checked; the method returns right after.
                            access.SaveXmlFile(doc, INPUT_BAR_LIST_XML_FILE);

                            return;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(thisMethodName, null);
            }
        }

        /// <summary>
        /// ホットフォルダリスト設定ファイルの書き出しを行う関数
        /// </summary>
        /// <param name="io_HFList">ホットフォルダリストを読み込んだIList</param>
        /// <returns>成功ならTrue</returns>
        public static bool WriteHotFolderList(IList io_HFList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Null returns false; an empty list still rewrites the file with an empty
                // HotFolders root.
                if (io_HFList == null)
                {
                    CDtDefines.Logger.LogWarning("io_HFList is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return false;
                }

                // The whole rewrite runs under the hot folder lock so GetHotFolderList and
                // SetWatchStatus never read a half-written file.
                lock (s_hotFolderXmlLockObject)
                {
                    // Opening the writer on the path truncates any existing file, so the list
                    // fully replaces the previous content; the parent folder is not created here,
                    // and a missing one surfaces as an IOException.
                    using (XmlTextWriter dtXmlIO = new XmlTextWriter(HOT_FOLDER_LIST_XML_FILE, Encoding.UTF8))
                    {
                        dtXmlIO.Formatting = Formatting.Indented;
                        dtXmlIO.WriteStartDocument();
                        dtXmlIO.WriteStartElement("HotFolders");
                        dtXmlIO.WriteAttributeString("xmlns", "");

                        // foreach casts each item to CDtHotFolderPathSet; the list is expected to
                        // hold only that type.
                        foreach (CDtHotFolderPathSet pathSet in io_HFList)
                        {
                            dtXmlIO.WriteStartElement(ELEMENT_HOTFOLDER);
                            dtXmlIO.WriteAttributeString("sourcePath", pathSet.HFSourcePath);
                            dtXmlIO.WriteAttributeString("destPath", pathSet.HFDestPath);
                            // Every entry is written as invalid whatever WatchStatus the list
                            // items carry, so earlier valid or stop states are not kept.
                            dtXmlIO.WriteAttributeString("watchStatus", INVALID_WATCH_STATUS);
                            dtXmlIO.WriteEndElement();
                        }

                        dtXmlIO.WriteEndElement();
                        dtXmlIO.WriteEndDocument();
                    }

                    // Reached only after the writer was disposed without an exception, i.e. the
                    // file was flushed and closed.
                    return true;
                }
            }
            catch (XmlException xmlEx)
            {
                // Each handler logs and returns false; since the file was truncated when the
                // writer opened, whatever was written before the failure remains on disk.
                CDtDefines.Logger.LogErrorException(xmlEx);
                return false;
            }
            catch (System.UnauthorizedAccessException uaEx)
            {
                CDtDefines.Logger.LogErrorException(uaEx);
                return false;
            }
            catch (System.IO.IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
                return false;
            }
            catch (NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                return false;
            }
            catch (System.Security.SecurityException sEx)
            {
                CDtDefines.Logger.LogErrorException(sEx);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ホットフォルダパスを変更する関数
        /// </summary>
        /// <param name="i_beforeHotFolderPathSet">変更前パス</param>
        /// <param name="i_afterHotFolderPathSet">変更後パス</param>
        /// <returns>成功ならDtHotFolderXmlResult.OK、「ファイルが見つからない」ならDtHotFolderXmlResult.LoadNG、「ホットフォルダが見つからない」ならDtIrregularResult.OtherNG</returns>
        public static DtHotFolderXmlResult EditHotFolderFromXml(CDtHotFolderPathSet i_beforeHotFolderPathSet, CDtHotFolderPathSet i_afterHotFolderPathSet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // The new path set is required; a null one returns OtherNG before the file is
                // read.
                if (i_afterHotFolderPathSet == null)
                {
                    CDtDefines.Logger.LogError("i_afterHotFolderPathSet is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return DtHotFolderXmlResult.OtherNG;
                }

                // Load, search, edit and save all run under the hot folder lock, so no other
                // writer of HotFolderList.xml can interleave.
                lock (s_hotFolderXmlLockObject)
                {
                    XmlNode retElement = null;
                    XmlDocument doc = new XmlDocument();

                    // getXmlDocument returns true on a failed load; a missing file returns false
                    // and leaves doc empty, which the root test below reports as LoadNG.
                    if (getXmlDocument(HOT_FOLDER_LIST_XML_FILE, ref doc))
                    {
                        return DtHotFolderXmlResult.LoadNG;
                    }

                    if (doc.DocumentElement == null)
                    {
                        return DtHotFolderXmlResult.LoadNG;
                    }

                    // ホットフォルダ検索
                    retElement = searchHotFolderFromXml(ELEMENT_HOTFOLDER, doc, i_beforeHotFolderPathSet) as XmlNode;

                    //パスを編集
                    XmlNode srcAttr = retElement.Attributes.GetNamedItem("sourcePath");
                    // searchHotFolderFromXml throws FormatException when no HotFolder element has
                    // both matching paths, which the handler below turns into OtherNG; a found
                    // element missing sourcePath or destPath gives a NullReferenceException, also
                    // OtherNG.
                    XmlNode desAttr = retElement.Attributes.GetNamedItem("destPath");
                    // Values are written straight into the existing attribute nodes, so the
                    // element keeps its place and its watchStatus.
                    srcAttr.Value = i_afterHotFolderPathSet.HFSourcePath;
                    desAttr.Value = i_afterHotFolderPathSet.HFDestPath;

                    // 構築したXMLを保存
                    if (retElement != null)
                    {
                        // Replacing the node with itself keeps it where it is; the edits above are
                        // already part of the document.
                        doc.DocumentElement.ReplaceChild(retElement, retElement);
                        CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                        // A true result from SaveXmlFile is treated as a failed save and reported
                        // as LoadNG; otherwise control leaves the lock and the method returns OK.
                        if (xmlAccess.SaveXmlFile(doc, HOT_FOLDER_LIST_XML_FILE))
                        {
                            return DtHotFolderXmlResult.LoadNG;
                        }
                    }
                }
            }
            catch (NullReferenceException nrEx)
            {
                // NullReferenceException, FormatException from a missing entry, XmlException and
                // IOException all become OtherNG after logging.
                CDtDefines.Logger.LogErrorException(nrEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            catch (FormatException fEx)
            {
                CDtDefines.Logger.LogErrorException(fEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            catch (XmlException xmlEx)
            {
                CDtDefines.Logger.LogErrorException(xmlEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            catch (IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            // Reached only after a successful save.
            return DtHotFolderXmlResult.OK;
        }

        /// <summary>
        /// 送信ボタン設定ファイルからホットフォルダリストを取得するメソッド
        /// </summary>
        /// <param name="io_HFList">設定をあるホットフォルダリストを取得するIList</param>
        /// <returns>取得に成功したらTrue（取得0件を含む）</returns>
        public static bool GetSendHotFolderList(IList io_HFList)
        {
            // Here true means failure; false covers a successful read, a missing file, an empty
            // root and a null argument.
            bool bRet = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                if (io_HFList == null)
                {
                    // A null list logs an error yet returns false, the same value as a successful
                    // read.
                    CDtDefines.Logger.LogError("io_HFList is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return bRet;
                }

                // Reading under the input-bar lock keeps it from interleaving with
                // WriteInputBarListXml, UpdateInputBarListXml and SetWatchStatus.
                lock (s_inputBarXmlLockObject)
                {
                    if (File.Exists(INPUT_BAR_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        // A load failure returns true at once, with nothing added to the list.
                        bRet = getXmlDocument(INPUT_BAR_LIST_XML_FILE, ref doc);
                        if (bRet)
                        {
                            return bRet;
                        }

                        XmlElement documentElement = doc.DocumentElement;
                        if (documentElement != null)
                        {
                            // XMLの値を設定
                            foreach (XmlElement nodeElement in documentElement.GetElementsByTagName(ELEMENT_INPUTBUTTON))
                            {
                                // GetElementsByTagName finds InputButton elements at any depth,
                                // not only direct children of the root.
                                if (nodeElement.Name.Equals(ELEMENT_INPUTBUTTON))
                                {
                                    // Only buttons watched as valid or invalid count as send hot
                                    // folders; stop and none entries, and a missing watchStatus,
                                    // which reads as an empty string, are skipped. This comparison
                                    // is case-sensitive, unlike the other status checks in this
                                    // class.
                                    if (nodeElement.GetAttribute("watchStatus").Equals(VALID_WATCH_STATUS, StringComparison.CurrentCulture)
                                        || nodeElement.GetAttribute("watchStatus").Equals(INVALID_WATCH_STATUS, StringComparison.CurrentCulture))
                                    {
                                        CDtHotFolderPathSet pathSet = new CDtHotFolderPathSet();
                                        pathSet.HFSourcePath = nodeElement.GetAttribute("sourcePath");
                                        pathSet.HFDestPath = nodeElement.GetAttribute("destPath");
                                        pathSet.WatchStatus = nodeElement.GetAttribute("watchStatus");
                                        // Items are appended to the caller's list; the list is not
                                        // cleared first.
                                        io_HFList.Add(pathSet);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Reflection.TargetException ex1)
            {
                // Every caught type logs and returns true, the failure value; items added before
                // the exception stay in the caller's list.
                CDtDefines.Logger.LogErrorException(ex1);
                bRet = true;
                return bRet;
            }
            catch (System.UnauthorizedAccessException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
                bRet = true;
                return bRet;
            }
            catch (System.IO.IOException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
                bRet = true;
                return bRet;
            }
            catch (System.ApplicationException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
                bRet = true;
                return bRet;
            }
            catch (System.ArgumentException ex5)
            {
                CDtDefines.Logger.LogErrorException(ex5);
                bRet = true;
                return bRet;
            }
            catch (System.Threading.AbandonedMutexException ex6)
            {
                CDtDefines.Logger.LogErrorException(ex6);
                bRet = true;
                return bRet;
            }
            catch (System.InvalidOperationException ex7)
            {
                CDtDefines.Logger.LogErrorException(ex7);
                bRet = true;
                return bRet;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
            // false here means the read finished, or there was no file to read.
            return bRet;
        }

        /// <summary>
        /// ホットフォルダリスト設定ファイルからホットフォルダリストを取得するメソッド
        /// </summary>
        /// <param name="io_HFList">設定をあるホットフォルダリストを取得するIList</param>
        /// <returns>取得に成功したらTrue（取得0件を含む）</returns>
        public static bool GetHotFolderList(IList io_HFList)
        {
            // Same true-on-failure convention as GetSendHotFolderList, without start and end
            // logging.
            bool bRet = false;
            try
            {
                if (io_HFList == null)
                {
                    CDtDefines.Logger.LogError("io_HFList is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return bRet;
                }

                lock (s_hotFolderXmlLockObject)
                {
                    // A missing HotFolderList.xml is not an error; the list stays as it was and
                    // false is returned.
                    if (File.Exists(HOT_FOLDER_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        bRet = getXmlDocument(HOT_FOLDER_LIST_XML_FILE, ref doc);
                        if (bRet)
                        {
                            return bRet;
                        }

                        XmlElement documentElement = doc.DocumentElement;
                        if (documentElement != null)
                        {
                            // XMLの値を設定
                            foreach (XmlElement nodeElement in documentElement.GetElementsByTagName(ELEMENT_HOTFOLDER))
                            {
                                // Unlike the send list, every HotFolder element is taken whatever
                                // its watchStatus, including stop.
                                if (nodeElement.Name.Equals(ELEMENT_HOTFOLDER))
                                {
                                    CDtHotFolderPathSet pathSet = new CDtHotFolderPathSet();
                                    pathSet.HFSourcePath = nodeElement.GetAttribute("sourcePath");
                                    pathSet.HFDestPath = nodeElement.GetAttribute("destPath");
                                    pathSet.WatchStatus = nodeElement.GetAttribute("watchStatus");
                                    io_HFList.Add(pathSet);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.UnauthorizedAccessException ex2)
            {
                // Only these three exception types are caught; each returns true, and any other
                // type propagates to the caller.
                CDtDefines.Logger.LogErrorException(ex2);
                bRet = true;
                return bRet;
            }
            catch (System.IO.IOException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
                bRet = true;
                return bRet;
            }
            catch (System.ArgumentException ex5)
            {
                CDtDefines.Logger.LogErrorException(ex5);
                bRet = true;
                return bRet;
            }

            return bRet;
        }

        /// <summary>
        /// 全ホットフォルダパス一覧を取得するメソッド
        /// </summary>
        /// <returns>取得したホットフォルダパス一覧</returns>
        /// <exception cref="System.FormatException">
        /// 指定されたXMLファイルの形式が不正です。詳細：ホットフォルダパス情報の読み込みに失敗。</exception>
        public static Collection<CDtHotFolderPathSet> GetAllHotFolderList()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Plain hot folders are added first, then send hot folders, each in file order.
                Collection<CDtHotFolderPathSet> pathSetCol = new Collection<CDtHotFolderPathSet>();

                // ホットフォルダパスを取得
                if (GetHotFolderList(pathSetCol))
                {
                    // A true result is a read failure; it becomes a FormatException whose text is
                    // the MG_BRW_0001 message with error code 301, the exception named in the
                    // method's documentation.
                    string message = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("301")).Message;
                    throw new FormatException(message);
                }

                // 送信ボタン設定ファイルからホットフォルダパスを取得
                Collection<CDtHotFolderPathSet> sendPathSetCol = new Collection<CDtHotFolderPathSet>();
                if (GetSendHotFolderList(sendPathSetCol))
                {
                    // The send list uses code 302, so the two read failures can be told apart in
                    // the message.
                    string message = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("302")).Message;
                    throw new FormatException(message);
                }

                // 送信ボタン設定ファイルとホットフォルダパスをマージ
                foreach (CDtHotFolderPathSet hotFolderPathSet in sendPathSetCol)
                {
                    // Merged without removing duplicates, so a folder listed in both files appears
                    // twice.
                    pathSetCol.Add(hotFolderPathSet);
                }

                return pathSetCol;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 作業フォルダ用ホットフォルダパス一覧を取得するメソッド
        /// </summary>
        /// <returns>取得した作業フォルダ用ホットフォルダパス一覧</returns>
        public static Collection<CDtHotFolderPathSet> GetWorkingFolderHFList()
        {
            // Created before the try, so it is returned even after an error; callers get an empty
            // or partly filled collection instead of an exception.
            Collection<CDtHotFolderPathSet> pathSetCol = new Collection<CDtHotFolderPathSet>();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                lock (s_workingFolderXmlLockObject)
                {
                    // Stays false when the file is absent, so a missing file yields an empty
                    // collection without error.
                    bool bRet = false;

                    // ホットフォルダパスを取得
                    if (File.Exists(WORKINGFOLDER_HF_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        // true means the load failed; the entries are read only when it is false.
                        bRet = getXmlDocument(WORKINGFOLDER_HF_LIST_XML_FILE, ref doc);
                        if (!bRet)
                        {
                            XmlElement documentElement = doc.DocumentElement;
                            if (documentElement != null)
                            {
                                // XMLの値を設定
                                foreach (XmlElement nodeElement in documentElement.ChildNodes)
                                {
                                    // Every direct child of the root is taken whatever its name,
                                    // e.g. both CircularHF and UniFlowHF; each child must be an
                                    // element because foreach casts it.
                                    CDtHotFolderPathSet pathSet = new CDtHotFolderPathSet();
                                    pathSet.HFSourcePath = nodeElement.GetAttribute("sourcePath");
                                    pathSet.HFDestPath = nodeElement.GetAttribute("destPath");
                                    pathSet.WatchStatus = nodeElement.GetAttribute("watchStatus");
                                    pathSetCol.Add(pathSet);
                                }
                            }
                        }
                    }

                    // A failed load becomes a FormatException with code 311 that the handler below
                    // only logs; the method still returns the collection, empty in that case.
                    if (bRet)
                    {
                        string message = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("311")).Message;
                        throw new FormatException(message);
                    }
                }
            }
            catch (System.UnauthorizedAccessException ex1)
            {
                // All handlers log only, so the caller always receives the collection.
                CDtDefines.Logger.LogErrorException(ex1);
            }
            catch (System.IO.IOException ex2)
            {
                CDtDefines.Logger.LogErrorException(ex2);
            }
            catch (ArgumentException ex3)
            {
                CDtDefines.Logger.LogErrorException(ex3);
            }
            catch (System.FormatException ex4)
            {
                CDtDefines.Logger.LogErrorException(ex4);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            return pathSetCol;
        }

        /// <summary>
        /// 全ホットフォルダの実施設定を変更する関数
        /// </summary>
        /// <param name="i_watchStatus">変更する実施設定</param>
        /// <returns>設定値の書き換えに失敗した場合は FALSE が返される。</returns>
        public static bool SetAllWatchStatus(string i_watchStatus)
        {
            try
            {
                // GetAllHotFolderList throws FormatException when either list file fails to load,
                // which the handler below turns into false.
                Collection<CDtHotFolderPathSet> hfPathSetList = GetAllHotFolderList();

                foreach (CDtHotFolderPathSet hfPathSet in hfPathSetList)
                {
                    // SetWatchStatus returns true on failure, so the loop stops at the first
                    // failed folder; folders already updated keep their new status.
                    if (SetWatchStatus(hfPathSet.HFSourcePath, i_watchStatus))
                    {
                        return false;
                    }
                }

                // true also for an empty list, where there was nothing to change.
                return true;
            }
            catch (FormatException fEx)
            {
                // Each caught type is logged and reported as false, the failure value of this
                // method.
                CDtDefines.Logger.LogErrorException(fEx);
                return false;
            }
            catch (XmlException xmlEx)
            {
                CDtDefines.Logger.LogErrorException(xmlEx);
                return false;
            }
            catch (IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
                return false;
            }
            catch (ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);
                return false;
            }
            catch (System.UnauthorizedAccessException uaEx)
            {
                CDtDefines.Logger.LogErrorException(uaEx);
                return false;
            }
            catch (NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                return false;
            }
            catch (System.Security.SecurityException sEx)
            {
                CDtDefines.Logger.LogErrorException(sEx);
                return false;
            }
        }

        /// <summary>
        /// 指定したホットフォルダの実施設定を変更する関数
        /// </summary>
        /// <param name="i_sourcePath">実施設定を変更するフォルダパス</param>
        /// <param name="i_watchStatus">設定する実施設定</param>
        /// <returns>設定値の書き換えに失敗した場合は FALSE が返される。</returns>
        public static bool SetWatchStatus(string i_sourcePath, string i_watchStatus)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "SourcePath={0} SetStatus={1}", i_sourcePath, i_watchStatus);

                // Carries the true-on-failure convention: false means the entry was updated,
                // already had the status, was not found, or its file did not exist.
                bool bRet = false;

                // Null, empty or whitespace paths log an error and return false.
                if (string.IsNullOrWhiteSpace(i_sourcePath))
                {
                    CDtDefines.Logger.LogError("i_sourcePath is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return bRet;
                }

                // The two files are updated one after the other, each under its own lock and never
                // both locks at once, so a failure in the second leaves the first already saved.
                lock (s_inputBarXmlLockObject)
                {
                    // 入力バーリスト設定ファイルの設定を変更
                    if (File.Exists(INPUT_BAR_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        // A load failure returns true before the hot folder list is looked at.
                        bRet = getXmlDocument(INPUT_BAR_LIST_XML_FILE, ref doc);
                        if (bRet)
                        {
                            return bRet;
                        }

                        XmlNode documentElement = doc.DocumentElement;
                        // element1 first holds the root and is then reused for the matched button.
                        XmlElement element1 = documentElement as XmlElement;

                        if (element1 == null)
                        {
                            // A document without a root element counts as a failure.
                            bRet = true;
                            return bRet;
                        }

                        // XMLの値を設定
                        foreach (XmlElement ibNodeElement in element1.GetElementsByTagName(ELEMENT_INPUTBUTTON))
                        {
                            // Matching on sourcePath is exact and case-sensitive, unlike
                            // searchHotFolderFromXml, which ignores case; e.g. C:\HF and c:\hf do
                            // not match here.
                            if (ibNodeElement.Name.Equals(ELEMENT_INPUTBUTTON)
                                && i_sourcePath.Equals(ibNodeElement.GetAttribute("sourcePath")))
                            {
                                element1 = ibNodeElement;

                                // 設定値が一緒であれば設定変更なし
                                if (string.IsNullOrEmpty(i_watchStatus) || i_watchStatus.Equals(element1.GetAttribute("watchStatus"), StringComparison.OrdinalIgnoreCase))
                                {
                                    // A null or empty status, or one equal to the stored value
                                    // ignoring case, ends the search without saving.
                                    break;
                                }

                                // Only the first matching button is updated; the loop breaks after
                                // saving.
                                element1.SetAttribute("watchStatus", i_watchStatus);
                                // Replacing the element with itself keeps it in place; the
                                // attribute was already changed on that node.
                                documentElement.ReplaceChild(element1, ibNodeElement);

                                CDtXmlFileAccess access = new CDtXmlFileAccess();
                                // bRet takes SaveXmlFile's result, which is true when the save
                                // failed.
                                bRet = access.SaveXmlFile(doc, INPUT_BAR_LIST_XML_FILE);
                                break;
                            }
                        }
                    }
                }

                // The same path is then looked up among the HotFolder entries, since a source path
                // can be registered in either file.
                lock (s_hotFolderXmlLockObject)
                {
                    // ホットフォルダ・送信ホットフォルダ情報設定ファイルの設定を変更
                    if (File.Exists(HOT_FOLDER_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        bRet = getXmlDocument(HOT_FOLDER_LIST_XML_FILE, ref doc);
                        if (bRet)
                        {
                            return bRet;
                        }

                        XmlNode documentElement = doc.DocumentElement;
                        XmlElement element1 = documentElement as XmlElement;

                        if (element1 == null)
                        {
                            bRet = true;
                            return bRet;
                        }

                        // XMLの値を設定
                        foreach (XmlElement hfNodeElement in element1.GetElementsByTagName(ELEMENT_HOTFOLDER))
                        {
                            // Same exact, case-sensitive match on sourcePath as for input buttons.
                            if (hfNodeElement.Name.Equals(ELEMENT_HOTFOLDER)
                                && i_sourcePath.Equals(hfNodeElement.GetAttribute("sourcePath")))
                            {
                                element1 = hfNodeElement;

                                // 設定値が一緒であれば設定変更なし
                                if (string.IsNullOrEmpty(i_watchStatus) || i_watchStatus.Equals(element1.GetAttribute("watchStatus"), StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }

                                element1.SetAttribute("watchStatus", i_watchStatus);
                                documentElement.ReplaceChild(element1, hfNodeElement);

                                CDtXmlFileAccess access = new CDtXmlFileAccess();
                                bRet = access.SaveXmlFile(doc, HOT_FOLDER_LIST_XML_FILE);
                                break;
                            }
                        }
                    }
                }

                // Returns the value left by the last step that assigned bRet.
                return bRet;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ホットフォルダから隠しフォルダ、隠し属性を削除する
        /// </summary>
        /// <param name="i_folderName">対象のフォルダパス</param>
        /// <returns>成功ならtrue</returns>
        public static CDtResultData DeleteHiddenAttribute(string i_folderName)
        {
            // Starts as Success; any caught exception turns it into Failure.
            CDtResultData returnData = new CDtResultData(DtResultType.Success);

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // GetAttributes throws an IOException if the error subfolder is missing, which
                // makes the result Failure and skips the move folder as well.
                string errPath = i_folderName + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.ERROR_FOLDER_NAME;
                System.IO.FileAttributes errAttribute = System.IO.File.GetAttributes(errPath);
                // Clears Hidden only when it is set; XOR on a bit known to be set removes just
                // that bit, e.g. Directory|Hidden becomes Directory.
                if ((errAttribute & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                {
                    setAttributes(errPath, errAttribute ^ System.IO.FileAttributes.Hidden);
                }

                // The move subfolder is the one CreateHotFolderSubFolder marks Hidden.
                string movePath = i_folderName + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.MOVE_FOLDER_NAME;
                System.IO.FileAttributes moveAttribute = System.IO.File.GetAttributes(movePath);
                if ((moveAttribute & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                {
                    setAttributes(movePath, moveAttribute ^ System.IO.FileAttributes.Hidden);
                }
            }
            catch (System.IO.IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.UnauthorizedAccessException uaEx)
            {
                // Only an access error carries a Warning with message data, MG_HFM_0017 and code
                // 031; the other failures set Failure alone.
                CDtDefines.Logger.LogErrorException(uaEx);
                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Warning;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                            "MG_HFM_0017",
                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            return returnData;
        }

        /// <summary>
        /// 指定されたフォルダ配下に、隠しフォルダを作成する。
        /// </summary>
        /// <param name="hotFolderPath">フォルダーのパス</param>
        /// <returns>成功：真</returns>
        public static CDtResultData CreateHotFolderSubFolder(string hotFolderPath)
        {
            string thisMethodName = "CDtHotFolderConstants." + CIwLogger.GetMethodName();

            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(thisMethodName, null);

                // An empty or null path fails with no message data, and callers such as
                // PresetHotFolder then supply their own message.
                if (string.IsNullOrEmpty(hotFolderPath))
                {
                    CDtDefines.Logger.LogError("hotFolderPath Empty");
                    returnData.Result = DtResultType.Failure;
                    return returnData;
                }

                // A folder that does not exist fails with message MG_SND_0041 and code 001.
                if (!System.IO.Directory.Exists(hotFolderPath))
                {
                    returnData.Result = DtResultType.Failure;
                    returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                            "MG_SND_0041",
                                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return returnData;
                }

                // The error and move subfolders are created directly under the hot folder;
                // DirectoryInfo.Create does nothing for a folder that already exists, so calling
                // this again on the same folder does not fail.
                System.IO.DirectoryInfo errorFolderInfo
                    = new System.IO.DirectoryInfo(hotFolderPath + System.IO.Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.ERROR_FOLDER_NAME);

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "CreateDirectory:{0} at {1}", errorFolderInfo.FullName, thisMethodName);
                // The error folder is left visible; only the move folder gets the Hidden bit.
                errorFolderInfo.Create();

                System.IO.DirectoryInfo panelMoveFolderInfo
                    = new System.IO.DirectoryInfo(hotFolderPath + System.IO.Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.MOVE_FOLDER_NAME);
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "CreateDirectory:{0} at {1}", panelMoveFolderInfo.FullName, thisMethodName);
                panelMoveFolderInfo.Create();
                // OR adds Hidden to whatever attributes the new folder has; assigning Attributes
                // on a DirectoryInfo writes straight to the file system.
                panelMoveFolderInfo.Attributes |= System.IO.FileAttributes.Hidden;
            }
            catch (System.IO.IOException ioEx)
            {
                // Every caught type sets Failure without message data.
                CDtDefines.Logger.LogErrorException(ioEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.UnauthorizedAccessException uaEx)
            {
                CDtDefines.Logger.LogErrorException(uaEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.Security.SecurityException sEx)
            {
                CDtDefines.Logger.LogErrorException(sEx);
                returnData.Result = DtResultType.Failure;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(thisMethodName, "Result = {0}", returnData.Result);
            }

            return returnData;
        }

        /// <summary>
        /// 作業フォルダパス情報ファイルから指定された情報を取得する
        /// </summary>
        /// <param name="i_elementName">取得対象の作業フォルダ分類の要素名文字列</param>
        /// <returns>指定された分類の作業フォルダパスの情報</returns>
        public static string GetWorkingFolderHF(string i_elementName)
        {
            // The result is an empty string for a missing file, a failed load, no root element, or
            // no element with the requested name.
            string returnData;

            // No catch blocks: IO and XML exceptions propagate after the end log.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                returnData = string.Empty;
                XmlDocument doc = new XmlDocument();

                lock (s_workingFolderXmlLockObject)
                {
                    // ホットフォルダパスを取得
                    if (File.Exists(WORKINGFOLDER_HF_LIST_XML_FILE))
                    {
                        if (getXmlDocument(WORKINGFOLDER_HF_LIST_XML_FILE, ref doc))
                        {
                            return returnData;
                        }

                        XmlElement documentElement = doc.DocumentElement;
                        if (documentElement == null)
                        {
                            return returnData;
                        }

                        // <WorkingFolderHF>直下に指定された要素が1つのみであることを想定
                        XmlNodeList retElements = documentElement.GetElementsByTagName(i_elementName);

                        // GetElementsByTagName searches all descendants; the first element whose
                        // name equals i_elementName exactly supplies sourcePath, and later ones
                        // are ignored.
                        if (retElements.Count > 0)
                        {
                            foreach (XmlElement nodeElement in retElements)
                            {
                                if (nodeElement.Name.Equals(i_elementName))
                                {
                                    // XMLの値を設定
                                    documentElement = nodeElement;
                                    // An element without sourcePath gives an empty string, the
                                    // same as not found.
                                    returnData = documentElement.GetAttribute("sourcePath");
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            return returnData;
        }

        /// <summary>
        /// 作業フォルダ用ホットフォルダリスト設定ファイルの全レコードのdestPath属性を動的に設定する
        /// </summary>
        public static void ReplaceWorkingFolderHFDestPath()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                XmlDocument doc = new XmlDocument();
                CDtXmlFileAccess access = new CDtXmlFileAccess();

                // Every read and write below happens under the working-folder lock shared with the
                // other WorkingFolderHFList.xml helpers.
                lock (s_workingFolderXmlLockObject)
                {
                    // A missing file, a failed load, no root element or no configured working
                    // folder each end the method without writing.
                    if (!File.Exists(WORKINGFOLDER_HF_LIST_XML_FILE))
                    {
                        return;
                    }

                    if (getXmlDocument(WORKINGFOLDER_HF_LIST_XML_FILE, ref doc))
                    {
                        return;
                    }

                    XmlNode documentElement = doc.DocumentElement;

                    XmlElement element = documentElement as XmlElement;
                    if (element == null)
                    {
                        return;
                    }

                    // The configured working folder path is the source of every destPath; an empty
                    // setting leaves the file untouched.
                    string confDestPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                    if (string.IsNullOrEmpty(confDestPath))
                    {
                        return;
                    }

                    Uri uriDestPath = new Uri(confDestPath);

                    // <WorkingFolderHF>直下にある全ノードを取得
                    XmlNodeList retElements = element.ChildNodes;

                    // 更新フラグ（不要な更新処理を抑止）
                    bool isUpdated = false;

                    // 取得したノードのdestPath属性を設定値の内容で置き換える
                    foreach (XmlElement node in retElements)
                    {
                        string destPath = node.GetAttribute("destPath");

                        if (string.Compare(uriDestPath.AbsoluteUri, destPath, StringComparison.OrdinalIgnoreCase) != 0
                         && string.Compare(confDestPath, destPath, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // The node is edited in place; replacing it with itself keeps its
                            // position.
                            element = node;
                            element.SetAttribute("destPath", uriDestPath.AbsoluteUri);
                            documentElement.ReplaceChild(element, node);
                            // Marks that at least one entry changed, so the file is written only
                            // when something differs.
                            isUpdated = true;
                        }
                    }

                    if (isUpdated)
                    {
                        // The save result is not checked.
                        access.SaveXmlFile(doc, WORKINGFOLDER_HF_LIST_XML_FILE);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 作業フォルダ用ホットフォルダ情報設定ファイルの書き込みを行う関数
        /// </summary>
        /// <param name="i_sourcePath">監視フォルダパス</param>
        /// <param name="i_elementName">作業フォルダ分類の要素名文字列</param>
        /// <returns>成功ならTrue</returns>
        public static bool WriteWorkingFolderHF(string i_sourcePath, string i_elementName)
        {
            // No catch blocks: Uri, file and XML exceptions propagate to the caller after the end
            // log.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Inside the method true means failure, following getXmlDocument and SaveXmlFile;
                // the success paths return true at the end.
                bool returnData = false;

                XmlDocument doc = new XmlDocument();
                CDtXmlFileAccess access = new CDtXmlFileAccess();

                // The whole read-modify-write runs under the working-folder lock.
                lock (s_workingFolderXmlLockObject)
                {
                    // 作業フォルダホットフォルダリスト設定ファイルがあるか
                    if (File.Exists(WORKINGFOLDER_HF_LIST_XML_FILE))
                    {
                        // 作業フォルダホットフォルダリスト設定ファイルのXml文書をロード
                        returnData = getXmlDocument(WORKINGFOLDER_HF_LIST_XML_FILE, ref doc);

                        if (returnData)
                        {
                            // Xml文書のロードに失敗
                            return returnData;
                        }

                        // documentElement and workingFolderHFListElement both start as the root;
                        // documentElement is later reused for the matched child.
                        XmlElement documentElement = doc.DocumentElement;
                        XmlNode workingFolderHFListElement = doc.DocumentElement;

                        XmlElement element = workingFolderHFListElement as XmlElement;
                        if (element == null)
                        {
                            returnData = true;
                            return returnData;
                        }

                        // Xml文書中で対象要素の存在チェック
                        XmlNodeList retElements = element.GetElementsByTagName(i_elementName);

                        // An element with that name at any depth counts as present; the first
                        // exact-name match is updated and any others are ignored.
                        if (retElements.Count > 0)
                        {
                            // 対象要素が存在する場合は要素を更新
                            foreach (XmlElement nodeElement in retElements)
                            {
                                if (nodeElement.Name.Equals(i_elementName))
                                {
                                    // The working folder path is read for the matched entry; an
                                    // empty setting marks failure and nothing is saved.
                                    string confDestPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                                    if (string.IsNullOrEmpty(confDestPath))
                                    {
                                        returnData = true;
                                        break;
                                    }

                                    documentElement = nodeElement;

                                    // 引数のパスで対象ノードの値を上書き
                                    documentElement.SetAttribute("sourcePath", i_sourcePath);

                                    Uri uriDestPath = new Uri(confDestPath);
                                    documentElement.SetAttribute("destPath", uriDestPath.AbsoluteUri);

                                    // A rewritten or new entry always starts as invalid, whatever
                                    // status it had before.
                                    documentElement.SetAttribute("watchStatus", INVALID_WATCH_STATUS);

                                    // 対象ノードを置き換える
                                    workingFolderHFListElement.ReplaceChild(documentElement, nodeElement);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // 対象要素が存在しない場合は新規作成
                            string confDestPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                            // A new element is appended under the root only when a working folder
                            // path is configured; otherwise failure is marked.
                            if (!string.IsNullOrEmpty(confDestPath))
                            {
                                // Xml文書中に存在しない対象要素を生成して追加
                                XmlElement newElement = doc.CreateElement(i_elementName);
                                newElement.SetAttribute("sourcePath", i_sourcePath);

                                Uri uriDestPath = new Uri(confDestPath);
                                newElement.SetAttribute("destPath", uriDestPath.AbsoluteUri);

                                newElement.SetAttribute("watchStatus", INVALID_WATCH_STATUS);

                                // 末尾の要素の後ろに要素追加
                                documentElement.AppendChild(newElement);
                            }
                            else
                            {
                                returnData = true;
                            }
                        }

                        // Saves only if nothing has failed so far; SaveXmlFile then decides the
                        // outcome.
                        if (!returnData)
                        {
                            // Xml文書を作業フォルダホットフォルダリスト設定ファイルに上書き保存
                            returnData = access.SaveXmlFile(doc, WORKINGFOLDER_HF_LIST_XML_FILE);
                        }

                        if (returnData)
                        {
                            // 失敗したら異常の値を返す
                            return false;
                        }
                    }
                    else
                    {
                        // With no file yet, a new document with a HotFolders root and the single
                        // element is built and saved.
                        XmlNode documentElement;

                        // 作業フォルダパス情報ファイルが存在しない場合は新規作成
                        string confDestPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                        if (!string.IsNullOrEmpty(confDestPath))
                        {
                            // The root is named HotFolders; the readers in this class look at
                            // DocumentElement without checking its name.
                            documentElement = doc.CreateElement("HotFolders");
                            doc.AppendChild(documentElement);

                            // Xml文書中に存在しない対象要素を生成して追加
                            XmlElement newElement = doc.CreateElement(i_elementName);
                            newElement.SetAttribute("sourcePath", i_sourcePath);

                            Uri uriDestPath = new Uri(confDestPath);
                            newElement.SetAttribute("destPath", uriDestPath.AbsoluteUri);

                            newElement.SetAttribute("watchStatus", INVALID_WATCH_STATUS);

                            // 末尾の要素の後ろに要素追加
                            documentElement.AppendChild(newElement);

                            // Xml文書を作業フォルダホットフォルダリスト設定ファイルに上書き保存
                            returnData = access.SaveXmlFile(doc, WORKINGFOLDER_HF_LIST_XML_FILE);
                        }
                        else
                        {
                            // Without a configured working folder no file is created and false is
                            // returned.
                            returnData = true;
                        }

                        if (returnData)
                        {
                            // XMLファイルの新規作成に失敗
                            return false;
                        }
                    }
                }

                // Reached when the update or creation was saved.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定したホットフォルダの実施設定を変更する関数（作業フォルダホットフォルダ専用）
        /// </summary>
        /// <param name="i_sourcePath">実施設定を変更するフォルダパス</param>
        /// <param name="i_watchStatus">設定する実施設定</param>
        /// <returns>設定値の書き換えに失敗した場合は FALSE が返される。</returns>
        public static bool SetStatusWorkingFolderHF(string i_sourcePath, string i_watchStatus)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "SourcePath={0} SetStatus={1}", i_sourcePath, i_watchStatus);

                // Unlike SetWatchStatus, this overload returns true on success and false on
                // failure; null, empty or whitespace paths return false.
                if (string.IsNullOrWhiteSpace(i_sourcePath))
                {
                    CDtDefines.Logger.LogError("i_sourcePath is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return false;
                }

                lock (s_workingFolderXmlLockObject)
                {
                    // 作業フォルダ一覧設定ファイルの設定を変更
                    if (File.Exists(WORKINGFOLDER_HF_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        // A failed load or a missing root returns false; a missing file returns
                        // true with nothing changed.
                        if (getXmlDocument(WORKINGFOLDER_HF_LIST_XML_FILE, ref doc))
                        {
                            return false;
                        }

                        XmlNode documentElement = doc.DocumentElement;

                        XmlElement element = documentElement as XmlElement;
                        if (element == null)
                        {
                            return false;
                        }

                        // XMLの値を設定
                        foreach (XmlElement whfNodeElement in element.ChildNodes)
                        {
                            // Any direct child whose sourcePath matches exactly and
                            // case-sensitively is taken, whatever its element name.
                            if (i_sourcePath.Equals(whfNodeElement.GetAttribute("sourcePath")))
                            {
                                element = whfNodeElement;

                                // 設定値が一緒であれば設定変更なし
                                if (string.IsNullOrEmpty(i_watchStatus) || i_watchStatus.Equals(element.GetAttribute("watchStatus"), StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }

                                // Only the first matching entry is changed; the loop breaks after
                                // saving.
                                element.SetAttribute("watchStatus", i_watchStatus);
                                documentElement.ReplaceChild(element, whfNodeElement);

                                CDtXmlFileAccess access = new CDtXmlFileAccess();
                                access.SaveXmlFile(doc, WORKINGFOLDER_HF_LIST_XML_FILE);
                                break;
                            }
                        }
                    }
                }

                // true also when no entry matched or the status was already the same.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 作業フォルダ用ホットフォルダリスト設定ファイルの設定を変更する関数
        /// </summary>
        /// <param name="i_elementName">DtWorkingFolderKind型の列挙型のフォルダ種類</param>
        /// <param name="i_watchStatus">設定する実施設定</param>
        /// <returns>設定値の書き換えに成功するとTrue</returns>
        public static bool SetStatusWorkingFolderHF(DtWorkingFolderKind i_elementName, string i_watchStatus)
        {
            try
            {
                // The enum value's name, from ToString, is the element name looked up, e.g. a
                // member named X matches elements named X.
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "WFKind={0} SetStatus={1}", i_elementName.ToString(), i_watchStatus);

                lock (s_workingFolderXmlLockObject)
                {
                    // 作業フォルダホットフォルダリスト設定ファイルの設定を変更
                    if (File.Exists(WORKINGFOLDER_HF_LIST_XML_FILE))
                    {
                        XmlDocument doc = new XmlDocument();
                        if (getXmlDocument(WORKINGFOLDER_HF_LIST_XML_FILE, ref doc))
                        {
                            return false;
                        }

                        XmlNode documentElement = doc.DocumentElement;

                        XmlElement element = documentElement as XmlElement;
                        if (element == null)
                        {
                            return false;
                        }

                        // XMLの値を設定
                        foreach (XmlElement whfNodeElement in element.ChildNodes)
                        {
                            // Only direct children of the root are checked, and the first with
                            // that exact name is updated.
                            if (whfNodeElement.Name.Equals(i_elementName.ToString()))
                            {
                                element = whfNodeElement;

                                // 設定値が一緒であれば設定変更なし
                                if (string.IsNullOrEmpty(i_watchStatus) || i_watchStatus.Equals(element.GetAttribute("watchStatus"), StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }

                                element.SetAttribute("watchStatus", i_watchStatus);
                                documentElement.ReplaceChild(element, whfNodeElement);

                                CDtXmlFileAccess access = new CDtXmlFileAccess();
                                access.SaveXmlFile(doc, WORKINGFOLDER_HF_LIST_XML_FILE);
                                break;
                            }
                        }
                    }
                }

                // true also when no element matched, the file was missing, or the status was
                // already the same.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 新しいホットフォルダを設定する関数
        /// </summary>
        /// <param name="i_folderPath">新規に作成するパス</param>
        /// <param name="i_oldFolderPath">変更前のパス</param>
        /// <param name="i_hotFolderType">新規に作成するパスのホットフォルダタイプ</param>
        /// <returns>プロパティに実施結果を設定したCDtResultData</returns>
        public static CDtResultData PresetHotFolder(string i_folderPath, string i_oldFolderPath, DtHotFolderType i_hotFolderType)
        {
            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Both paths must be non-null; i_oldFolderPath may equal i_folderPath or name a
                // folder that no longer exists.
                if ((i_oldFolderPath != null) && (i_folderPath != null))
                {
                    // ホットフォルダ配下に隠しフォルダを作成する
                    bool isBackup = false;
                    // Step one creates the error and move subfolders; a failure stops before
                    // desktop.ini is touched.
                    returnData = CreateHotFolderSubFolder(i_folderPath);
                    if (DtResultType.Failure.Equals(returnData.Result))
                    {
                        // 隠しフォルダが作成できなかったら終了
                        if (string.IsNullOrEmpty(returnData.ErrorMessageData.Message))
                        {
                            // Fills in a generic MG_BRW_0001 message with code 011 only when
                            // CreateHotFolderSubFolder left none, keeping its missing-folder
                            // message when it set one.
                            returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                "MG_BRW_0001",
                                                                                CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                        }

                        return returnData;
                    }

                    // Step two copies an existing desktop.ini to .bk so it can be restored if the
                    // icon change fails.
                    if (File.Exists(i_folderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME))
                    {
                        // desktop.iniファイルのバックアップ処理
                        if (!CopyBackUpDesktopIni(i_folderPath, true))
                        {
                            // A failed backup returns Failure with code 012 before the ini is
                            // rewritten.
                            CDtMessageData cdtMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                    "MG_BRW_0001",
                                                                                    CDtBrowserErrorCodeManager.Instance.GetProperty("012"));
                            returnData.Result = DtResultType.Failure;
                            returnData.ErrorType = DtResultErrorType.Error;
                            returnData.ErrorMessageData = cdtMessageData;
                            return returnData;
                        }

                        isBackup = true;
                    }

                    // Step three rewrites desktop.ini unconditionally with the current account and
                    // the given type.
                    returnData = ChangeHotFolderIcon(i_folderPath, i_hotFolderType);
                    if (DtResultType.Failure.Equals(returnData.Result))
                    {
                        // アイコンを変更できなかったら終了
                        CDtMessageData cdtMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                "MG_BRW_0001",
                                                                                CDtBrowserErrorCodeManager.Instance.GetProperty("013"));
                        returnData.Result = DtResultType.Failure;
                        returnData.ErrorType = DtResultErrorType.Error;
                        returnData.ErrorMessageData = cdtMessageData;

                        // Restores the original ini only when a backup was made; an ini created by
                        // this call is removed by changeHotFolderIcon itself when an exception
                        // occurs there.
                        if (isBackup)
                        {
                            // スキップした場合はバックアップファイルを復元
                            CopyBackUpDesktopIni(i_folderPath, false);
                        }

                        return returnData;
                    }

                    // Step four runs when the hot folder moved to a different existing folder: the
                    // old one loses its Hidden subfolder attributes and its desktop.ini. Paths are
                    // compared ignoring case, so C:\HF and c:\hf count as the same folder and it
                    // is left as is.
                    if (Directory.Exists(i_oldFolderPath) && !i_folderPath.Equals(i_oldFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // フォルダパスを指定して、再度同じパスを指定したら、隠しフォルダを削除しない。（エラーになる）
                        DeleteHiddenAttribute(i_oldFolderPath);
                        // The results of DeleteHiddenAttribute and BackToNormalIcon do not decide
                        // the outcome, since Result is set to Success right after.
                        returnData = BackToNormalIcon(i_oldFolderPath);
                    }

                    // Success even if cleanup of the old folder failed; the .bk of the new folder
                    // stays until PostsetHotFolder removes it.
                    returnData.Result = DtResultType.Success;
                }
                else
                {
                    // A null path yields Failure with code 014 and no file is touched.
                    CDtDefines.Logger.LogError("i_oldFolderPath or i_folderPath is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    CDtMessageData cdtMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("014"));
                    returnData.Result = DtResultType.Failure;
                    returnData.ErrorType = DtResultErrorType.Error;
                    returnData.ErrorMessageData = cdtMessageData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            return returnData;
        }

        /// <summary>
        /// ホットフォルダの後処理をする関数
        /// </summary>
        /// <param name="i_folderPath">設定を解除するパス</param>
        /// <returns>プロパティに実施結果を設定したCDtResultData</returns>
        public static CDtResultData PostsetHotFolder(string i_folderPath)
        {
            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Removes the .bk left by PresetHotFolder; DeleteBackUpDesktopIni returns true
                // when there is nothing to delete.
                if (!DeleteBackUpDesktopIni(i_folderPath))
                {
                    // Only a failed delete reports Failure, with code 015.
                    CDtMessageData cdtMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                            "MG_BRW_0001",
                                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("015"));
                    returnData.Result = DtResultType.Failure;
                    returnData.ErrorType = DtResultErrorType.Error;
                    returnData.ErrorMessageData = cdtMessageData;
                    return returnData;
                }

                returnData.Result = DtResultType.Success;
                return returnData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ホットフォルダの除去処理をする関数
        /// </summary>
        /// <param name="i_window">此のウィンドウの関連オーナー。</param>
        /// <param name="i_elementName">ホットフォルダ除去対象の要素名文字列</param>
        /// <param name="i_pathSet">除去するホットフォルダ情報</param>
        /// <param name="i_xmlFileName">ホットフォルダ除去対象のXMLファイル名</param>
        /// <returns>除去に成功するとTrue</returns>
        public static bool RemoveHF(Window i_window, string i_elementName, CDtHotFolderPathSet i_pathSet, string i_xmlFileName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                if (i_pathSet == null)
                {
                    CDtDefines.Logger.LogError("i_pathSet is null at {0}", "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                    return false;
                }

                // A null, empty or whitespace element name returns false before any file or lock
                // is touched.
                if (string.IsNullOrWhiteSpace(i_elementName))
                {
                    CDtDefines.Logger.LogWarning("i_elementName is NullOrWhiteSpace");
                    return false;
                }

                // The element name selects both the lock for the XML file and the desktop.ini type
                // used for the ownership check; i_xmlFileName is not looked at for this choice.
                object lockObject = null;
                string isMyHotFolderType = string.Empty;

                // CircularHF and UniFlowHF, in any case, use the working-folder lock and My Tray;
                // InputButton uses the input-bar lock and Scan Folder; every other name uses the
                // hot folder lock and Hot Folder.
                if (i_elementName.Equals(ELEMENT_CIRCULAR_HF, StringComparison.OrdinalIgnoreCase) ||
                   (i_elementName.Equals(ELEMENT_UNIFLOW_HF, StringComparison.OrdinalIgnoreCase)))
                {
                    lockObject = s_workingFolderXmlLockObject;
                    isMyHotFolderType = DESKTOP_INI_TYPE_KEYWORD_WORKINGFOLDER;
                }
                else if (i_elementName.Equals(ELEMENT_INPUTBUTTON, StringComparison.OrdinalIgnoreCase))
                {
                    lockObject = s_inputBarXmlLockObject;
                    isMyHotFolderType = DESKTOP_INI_TYPE_KEYWORD_SEND;
                }
                else
                {
                    lockObject = s_hotFolderXmlLockObject;
                    isMyHotFolderType = DESKTOP_INI_TYPE_KEYWORD_HOTFOLDER;
                }

                // 隠しフォルダを削除する
                CDtResultData isMyHFResultData = IsMyHotFolder(i_pathSet.HFSourcePath, isMyHotFolderType);

                // Subfolder attributes are cleared only for a folder this account owns that still
                // exists; for the Hot Folder and Scan Folder types a folder without desktop.ini
                // also counts as owned.
                if (DtResultType.Success.Equals(isMyHFResultData.Result) && Directory.Exists(i_pathSet.HFSourcePath))
                {
                    DeleteHiddenAttribute(i_pathSet.HFSourcePath);
                }

                // XMLファイルの指定データを削除する
                DtHotFolderXmlResult hotFolderXmlResult = removeHFFromXml(i_elementName, i_xmlFileName, lockObject, i_pathSet);

                // Any result but OK returns false; only OtherNG shows a message, while LoadNG
                // fails without one.
                if (!DtHotFolderXmlResult.OK.Equals(hotFolderXmlResult))
                {
                    if (hotFolderXmlResult.Equals(DtHotFolderXmlResult.OtherNG))
                    {
                        CDtMessageData cdtMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                        "MG_BRW_0001",
                                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("041"));

                        // A null owner shows the box directly; otherwise the call goes through the
                        // window's Dispatcher.Invoke, which runs it on that window's UI thread and
                        // waits, so RemoveHF can be called from a worker thread.
                        if (i_window == null)
                        {
                            CDtBrowserMessageBoxHelper.ShowMessageBox(i_window, cdtMessageData);
                        }
                        else
                        {
                            i_window.Dispatcher.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                                       i_window,
                                                       cdtMessageData);
                        }
                    }

                    return false;
                }

                // desktop.ini is removed only after the XML entry is gone, so a failed XML update
                // leaves the folder still marked.
                if (DtResultType.Success.Equals(isMyHFResultData.Result))
                {
                    // 指定されたフォルダから隠しフォルダとdesktop.iniを消す
                    BackToNormalIcon(i_pathSet.HFSourcePath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            // Reached after a successful XML update, whether or not the folder was owned.
            return true;
        }

        /// <summary>
        /// ホットフォルダの設定がされているかを判定する
        /// </summary>
        /// <returns>設定されていればtrue</returns>
        public static bool IsHotFolderSetting()
        {
            // ホットフォルダ設定ファイルからホットフォルダパスを取得
            if (GetAllHotFolderList().Count > 0)
            {
                // Any plain or send hot folder entry is enough; GetAllHotFolderList throws
                // FormatException when a list fails to load, and that exception is not caught
                // here.
                return true;
            }

            // 作業フォルダホットフォルダ設定ファイルからホットフォルダ情報を取得
            if (GetWorkingFolderHFList().Count > 0)
            {
                // Working-folder entries count too; that list comes back empty on errors instead
                // of throwing.
                return true;
            }

            return false;
        }

        /// <summary>
        /// desktop.iniが読み込み可能であるかをチェックする
        /// </summary>
        /// <param name="i_filePath">対象となるファイルパス</param>
        /// <returns>読み込み可能だったらTrue</returns>
        public static bool CanDesktopIniAccess(string i_filePath)
        {
            lock (s_desktopIniLockObject)
            {
                // Runs under the desktop.ini lock so the check does not overlap a rewrite or
                // delete by changeHotFolderIcon or BackToNormalIcon.
                return CDtAccessRightsConstants.CanFileAccessControl(i_filePath);
            }
        }
        #endregion

        #region プライベート関数
        /// <summary>
        /// 属性を設定する関数
        /// </summary>
        /// <param name="i_targetPath">属性を設定するパス</param>
        /// <param name="i_fileAttributes">設定する属性</param>
        /// <returns>成功ならTrue</returns>
        private static bool setAttributes(string i_targetPath, System.IO.FileAttributes i_fileAttributes)
        {
            // Most attribute changes in this class go through this wrapper, including the ones on
            // folders.
            return CDtFileAccessRights.SetAttributesWrap(i_targetPath, i_fileAttributes);
        }

        /// <summary>
        /// ファイルを削除する関数
        /// </summary>
        /// <param name="deleteFileName">削除するファイル名</param>
        /// <returns>成功ならtrue</returns>
        private static bool deleteFile(string deleteFileName)
        {
            // Starts true; only the three caught exception types turn it false.
            bool bRet = true;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Hidden, System and ReadOnly flags are cleared first, since File.Delete throws
                // UnauthorizedAccessException on a read-only file.
                setAttributes(deleteFileName, System.IO.FileAttributes.Normal);
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "DeleteFile:{0} at {1}", deleteFileName, "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                // File.Delete itself does not throw for a file that does not exist.
                File.Delete(deleteFileName);
            }
            catch (System.IO.IOException ieEx)
            {
                CDtDefines.Logger.LogErrorException(ieEx);
                bRet = false;
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                bRet = false;
            }
            catch (System.UnauthorizedAccessException ueaEx)
            {
                CDtDefines.Logger.LogErrorException(ueaEx);
                bRet = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            return bRet;
        }

        /// <summary>
        /// XMLファイルのロードとXmlDocument変数への格納を行う関数
        /// </summary>
        /// <param name="i_settingFileName">最終的にDocument作成対象とするXMLファイルのパス</param>
        /// <param name="o_xmlDocument">作成したDocumentを入れる変数</param>
        /// <returns>読み込みに失敗した場合はTrue</returns>
        private static bool getXmlDocument(string i_settingFileName, ref XmlDocument o_xmlDocument)
        {
            // false for a missing file, leaving o_xmlDocument as passed in; callers then see a
            // null DocumentElement or test File.Exists themselves.
            bool bRet = false;

            if (File.Exists(i_settingFileName))
            {
                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                // Takes LoadXmlFile's result directly, so true means the load failed.
                bRet = xmlAccess.LoadXmlFile(ref o_xmlDocument, i_settingFileName);
            }

            return bRet;
        }

        /// <summary>
        /// ファイルをコピーするメソッド
        /// </summary>
        /// <param name="i_source">コピー対象のファイル名</param>
        /// <param name="i_destination">コピー先のファイル名</param>
        /// <param name="i_isForce">強制コピー有無</param>
        /// <returns>プロパティResultに実施結果を設定したCDtResultData</returns>
        private static CDtResultData copyFile(string i_source, string i_destination, bool i_isForce)
        {
            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // Bak作成
                CIwFile.Copy(i_source, i_destination, i_isForce);
            }
            catch (System.IO.DirectoryNotFoundException dnfEx)
            {
                // Directory-not-found, file-not-found, path-too-long and NotSupported errors give
                // Failure with no message; the IOException subclasses are listed before
                // IOException so they match first.
                CDtDefines.Logger.LogErrorException(dnfEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.IO.FileNotFoundException fnfEx)
            {
                CDtDefines.Logger.LogErrorException(fnfEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.IO.PathTooLongException ptEx)
            {
                CDtDefines.Logger.LogErrorException(ptEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.IO.IOException ieEx)
            {
                // Other IO errors carry ErrorType Error with MG_BSR_0014 and code 021.
                CDtDefines.Logger.LogErrorException(ieEx);
                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                        "MG_BSR_0014",
                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                returnData.Result = DtResultType.Failure;
            }
            catch (System.UnauthorizedAccessException ueaEx)
            {
                // Access errors carry ErrorType Warning with MG_HFM_0017 and code 023.
                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Warning;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                            "MG_HFM_0017",
                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("023"));
                CDtDefines.Logger.LogErrorException(ueaEx);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "Result = {0}", returnData.Result);
            }

            return returnData;
        }

        /// <summary>
        /// マイホットフォルダかどうかを調べるメソッド
        /// </summary>
        /// <param name="i_sourcePath">調べるフォルダパス</param>
        /// <param name="i_isContainNoUser">desktop.ini情報なしをマイホットフォルダ扱いにするか</param>
        /// <returns>プロパティResultにDtResultType.Successならマイホットフォルダの実施結果設定のCDtResultData</returns>
        private static CDtResultData checkMyHotFolder(string i_sourcePath, bool i_isContainNoUser)
        {
            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                // ユーザー情報を取得
                CDtHotFolderInfo cdtFolderInfo = getUserInfo(i_sourcePath);
                CDtHotFolderInfo myHotFolderInfo = new CDtHotFolderInfo();
                // The template's type is Hot Folder, but only EqualsWithoutTypeName is used below,
                // so the recorded type never affects the result.
                myHotFolderInfo.PresetMyProperty(DESKTOP_INI_TYPE_KEYWORD_HOTFOLDER);

                // IsEmpty needs all four fields empty; an ini holding only a Type= line is not
                // empty and goes on to the account comparison.
                if (cdtFolderInfo.IsEmpty())
                {
                    if (i_isContainNoUser)
                    {
                        // Treated as owned when the caller allows folders without owner data.
                        return returnData;
                    }
                    else
                    {
                        // Execution continues to the comparison below, whose failure branch
                        // replaces this message with MG_HFM_0012 when the account does not match.
                        returnData.Result = DtResultType.Failure;
                        returnData.ErrorType = DtResultErrorType.Error;
                        returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                                "MG_BRW_0001",
                                                                                CDtBrowserErrorCodeManager.Instance.GetProperty("052"));
                    }
                }

                if (cdtFolderInfo.EqualsWithoutTypeName(myHotFolderInfo))
                {
                    return returnData;
                }

                // A different owner gives a Warning with MG_HFM_0012 naming the folder, machine,
                // user and code 053.
                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Warning;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                            "MG_HFM_0012",
                                                            i_sourcePath,
                                                            cdtFolderInfo.MachineName,
                                                            cdtFolderInfo.UserName,
                                                            CDtBrowserErrorCodeManager.Instance.GetProperty("053"));
            }
            catch (System.IO.IOException ieEx)
            {
                // Read errors from getUserInfo each map to MG_BRW_0001 with their own code, 054 to
                // 059, as ErrorType Error.
                CDtDefines.Logger.LogErrorException(ieEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("054"));
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("055"));
            }
            catch (System.OutOfMemoryException oomEx)
            {
                CDtDefines.Logger.LogErrorException(oomEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("056"));
            }
            catch (System.UnauthorizedAccessException ueaEx)
            {
                CDtDefines.Logger.LogErrorException(ueaEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("057"));
            }
            catch (System.Security.SecurityException secEx)
            {
                CDtDefines.Logger.LogErrorException(secEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("058"));
            }
            catch (System.ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);

                returnData.Result = DtResultType.Failure;
                returnData.ErrorType = DtResultErrorType.Error;
                returnData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                                        "MG_BRW_0001",
                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("059"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "Result = {0}", returnData.Result);
            }

            return returnData;
        }

        /// <summary>
        /// XMLファイルからホットフォルダを削除する関数
        /// </summary>
        /// <param name="i_elementName">ホットフォルダ除去対象の要素名文字列</param>
        /// <param name="i_xmlFileName">ホットフォルダ除去対象のXMLファイル名</param>
        /// <param name="i_lockObject">入力バー設定ファイル情報、ホットフォルダ情報、作業フォルダホットフォルダ情報設定ファイル情報の排他対象のオブジェクト</param>
        /// <param name="i_pathSet">除去するホットフォルダ設定</param>
        /// <returns>成功ならDtIrregularResult.OK、「ファイルが見つからない」ならDtHotFolderXmlResult.LoadNG、「ホットフォルダが見つからない」ならDtIrregularResult.OtherNG</returns>
        private static DtHotFolderXmlResult removeHFFromXml(string i_elementName, string i_xmlFileName, object i_lockObject, CDtHotFolderPathSet i_pathSet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                XmlElement retElement = null;
                XmlDocument doc = new XmlDocument();

                // Uses the lock object RemoveHF chose for this file, so the caller must pass the
                // one that matches i_xmlFileName.
                lock (i_lockObject)
                {
                    // A missing file loads nothing, so the root test below returns LoadNG.
                    if (getXmlDocument(i_xmlFileName, ref doc))
                    {
                        return DtHotFolderXmlResult.LoadNG;
                    }

                    XmlNode documentElement = doc.DocumentElement;

                    // A document without a root element gives LoadNG.
                    if (!(documentElement is XmlElement))
                    {
                        return DtHotFolderXmlResult.LoadNG;
                    }

                    // ホットフォルダ検索
                    retElement = searchHotFolderFromXml(i_elementName, doc, i_pathSet) as XmlElement;

                    // XMLからホットフォルダ削除
                    if (retElement != null)
                    {
                        // The input bar list keeps removed buttons and marks them none, which lets
                        // WriteInputBarListXml revive them by uuid; the other lists delete the
                        // element.
                        if (i_xmlFileName.Equals(INPUT_BAR_LIST_XML_FILE, StringComparison.OrdinalIgnoreCase))
                        {
                            retElement.SetAttribute("watchStatus", CDtHotFolderConstants.NONE_WATCH_STATUS);
                            // Replacing the element with itself keeps it in place; the status
                            // change is already applied.
                            documentElement.ReplaceChild(retElement, retElement);
                        }
                        else
                        {
                            doc.DocumentElement.RemoveChild(retElement);
                        }

                        CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                        // A failed save, signalled by true, is reported as LoadNG.
                        if (xmlAccess.SaveXmlFile(doc, i_xmlFileName))
                        {
                            return DtHotFolderXmlResult.LoadNG;
                        }
                    }
                }
            }
            catch (NullReferenceException nrEx)
            {
                // A missing attribute surfaces as NullReferenceException from
                // searchHotFolderFromXml and gives OtherNG, while its not-found FormatException
                // gives LoadNG.
                CDtDefines.Logger.LogErrorException(nrEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            catch (FormatException fEx)
            {
                CDtDefines.Logger.LogErrorException(fEx);
                return DtHotFolderXmlResult.LoadNG;
            }
            catch (XmlException xmlEx)
            {
                CDtDefines.Logger.LogErrorException(xmlEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            catch (IOException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
                return DtHotFolderXmlResult.OtherNG;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);
            }

            // OK also when no UniFlowHF element exists, since the search returns null for that
            // name and nothing is saved.
            return DtHotFolderXmlResult.OK;
        }

        /// <summary>
        /// ユーザー情報をdesktop.iniから取得する関数
        /// </summary>
        /// <param name="i_folderPath">取得するフォルダパス</param>
        /// <returns>ユーザー情報</returns>
        private static CDtHotFolderInfo getUserInfo(string i_folderPath)
        {
            // Reads owner data from desktop.ini as UTF-16LE. Lines before the application's own
            // section header (DESKTOP_INI_ELROVO_KEYWORD) are skipped. From that header on, every
            // later line is checked for the User=, Computer= and Type= prefixes, ignoring case, so
            // their order does not matter and a later duplicate overwrites an earlier one. A
            // missing file, or missing lines, leave the fields as empty strings. I/O exceptions
            // are not caught here and reach the caller.
            CDtHotFolderInfo returnData = new CDtHotFolderInfo();

            string found = i_folderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;

            // Held while reading so changeHotFolderIcon cannot rewrite the file mid-read.
            lock (s_desktopIniLockObject)
            {
                if (File.Exists(found) == false)
                {
                    return returnData;
                }

                // start turns true at the section header and stays true, so the header line itself
                // is also tested for the three prefixes.
                bool start = false;

                // desktop.iniファイルを開く
                using (StreamReader wReader = new StreamReader(found, Encoding.GetEncoding("utf-16LE")))
                {
                    while (wReader.EndOfStream == false)
                    {
                        string line = wReader.ReadLine();
                        if (line.StartsWith(DESKTOP_INI_ELROVO_KEYWORD, StringComparison.OrdinalIgnoreCase) || start)
                        {
                            start = true;

                            if (line.StartsWith(DESKTOP_INI_USER_KEYWORD, StringComparison.OrdinalIgnoreCase))
                            {
                                // User=行取得
                                string userLine = line.Substring(DESKTOP_INI_USER_KEYWORD.Length);
                                if (userLine.Contains(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)))
                                {
                                    try
                                    {
                                        returnData.DomainName = userLine.Substring(0, userLine.IndexOf(Path.DirectorySeparatorChar));
                                        returnData.UserName = userLine.Substring(userLine.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    }
                                    catch (ArgumentOutOfRangeException aoorEx)
                                    {
                                        // On a substring error the whole value becomes the user
                                        // name and DomainName stays empty.
                                        CDtDefines.Logger.LogErrorException(aoorEx);
                                        returnData.UserName = userLine;
                                    }
                                }
                                else
                                {
                                    // Without a separator the whole value is the user name and
                                    // DomainName stays empty, so it matches only an account whose
                                    // domain is also empty.
                                    returnData.UserName = userLine;
                                }
                            }

                            // The Computer= value is taken as written, e.g. Computer=PC1 gives
                            // PC1.
                            if (line.StartsWith(DESKTOP_INI_MACHINE_KEYWORD, StringComparison.OrdinalIgnoreCase))
                            {
                                // Computer=行取得
                                returnData.MachineName = line.Substring(DESKTOP_INI_MACHINE_KEYWORD.Length);
                            }

                            if (line.StartsWith(DESKTOP_INI_TYPE_KEYWORD, StringComparison.OrdinalIgnoreCase))
                            {
                                // desktop.ini七行目の取得
                                returnData.TypeName = line.Substring(DESKTOP_INI_TYPE_KEYWORD.Length);
                            }
                        }
                    }
                }
            }

            return returnData;
        }

        /// <summary>
        /// アイコン変更判定用desktop.iniの是正処理を行うメソッド
        /// </summary>
        /// <param name="i_desktopIniFileName">desktop.iniのファイルフルパス</param>
        /// <returns>アイコン変更の実施有無</returns>
        private static bool isDoChangeIconPath(string i_desktopIniFileName)
        {
            // Returns true when the icon should be written: no ini, no IconFile= line, or an
            // IconFile= path that does not exist.
            lock (s_desktopIniLockObject)
            {
                // 対象ファイルの有無
                if (!File.Exists(i_desktopIniFileName))
                {
                    // A missing ini always needs writing.
                    return true;
                }

                // ファイルの読み込み
                using (StreamReader fileReader = new StreamReader(i_desktopIniFileName, Encoding.GetEncoding("utf-16LE")))
                {
                    while (fileReader.EndOfStream == false)
                    {
                        string line = fileReader.ReadLine();

                        // Only the first IconFile= line decides, ignoring case; e.g.
                        // IconFile=C:\img\hotfolder.ico returns false if that file exists and true
                        // if it does not.
                        if (line.StartsWith(DESKTOP_INI_ICON_KEYWORD, StringComparison.OrdinalIgnoreCase)
                            && line.StartsWith(DESKTOP_INI_ICON_KEYWORD, StringComparison.OrdinalIgnoreCase))
                        {
                            // アイコンファイルの存在チェック
                            if (File.Exists(line.Substring(DESKTOP_INI_ICON_KEYWORD.Length)) == true)
                            {
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }

                    // desktop.iniにアイコン情報が無い場合もアイコン変更を行う
                    return true;
                }
            }
        }

        /// <summary>
        /// 指定された値をnodeから探索
        /// 見つかった場合はelementを返す
        /// 見つからなかった場合は、UniFlowHFの場合にnullを返す
        /// 見つからなかった場合はエラー
        /// </summary>
        /// <param name="i_elementName">検索対象の要素名</param>
        /// <param name="i_xmlDocument">検索対象のドキュメント</param>
        /// <param name="i_hotFolderPathSet">検索パスのSet</param>
        /// <returns>見つかった要素</returns>
        private static IXPathNavigable searchHotFolderFromXml(string i_elementName, IXPathNavigable i_xmlDocument, CDtHotFolderPathSet i_hotFolderPathSet)
        {
            XmlNode retElement = null;

            // A document that is not an XmlDocument skips the search and returns null.
            XmlDocument document = i_xmlDocument as XmlDocument;

            if (document != null)
            {
                // documentElement is used without a null test, so callers check the root first, as
                // removeHFFromXml and EditHotFolderFromXml do.
                XmlElement documentElement = document.DocumentElement;
                bool isSourcePath = false;
                bool isDestPath = false;

                // ホットフォルダタグを取得
                XmlNodeList hotFolders = documentElement.GetElementsByTagName(i_elementName);
                // Elements with the given name are searched at any depth in document order, and
                // the first match wins.
                for (int i = 0; i < hotFolders.Count; i++)
                {
                    // 抜き出してきた値に指定された値がないか調査
                    XmlNode hotFolder = hotFolders[i];
                    XmlAttributeCollection attributeCollection = hotFolder.Attributes;

                    // GetNamedItem returns null for a missing attribute, which then throws
                    // NullReferenceException at the comparison; callers map that to OtherNG.
                    XmlNode attrSourcePath = attributeCollection.GetNamedItem("sourcePath");
                    XmlNode attrDestPath = attributeCollection.GetNamedItem("destPath");

                    XmlNode attrWatchStatus = attributeCollection.GetNamedItem("watchStatus");

                    if (i_elementName.Equals(ELEMENT_INPUTBUTTON, StringComparison.OrdinalIgnoreCase))
                    {
                        // For input buttons, entries marked none were removed earlier and are
                        // skipped, so they are never matched again.
                        if (attrWatchStatus.Value.Equals(NONE_WATCH_STATUS, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                    }

                    // 送信元パスが指定ファイルから取得したパスと等しいか検索
                    isSourcePath = attrSourcePath.Value.Equals(i_hotFolderPathSet.HFSourcePath, StringComparison.OrdinalIgnoreCase);

                    // 送信先パスが指定ファイルから取得したパスと等しいか検索
                    isDestPath = attrDestPath.Value.Equals(i_hotFolderPathSet.HFDestPath, StringComparison.OrdinalIgnoreCase);

                    // A match normally needs both paths equal ignoring case; for CircularHF the
                    // source path alone is enough, and for UniFlowHF the first element found is
                    // taken without comparing paths.
                    if ((isSourcePath && isDestPath) || ((isSourcePath && i_elementName.Equals(ELEMENT_CIRCULAR_HF, StringComparison.OrdinalIgnoreCase)) || (i_elementName.Equals(ELEMENT_UNIFLOW_HF, StringComparison.OrdinalIgnoreCase))))
                    {
                        retElement = hotFolder;
                        break;
                    }

                    isSourcePath = false;
                }

                if (retElement == null)
                {
                    // Only UniFlowHF returns null when nothing matched; for every other name a
                    // missing entry is an error. This name test is case-sensitive, unlike the ones
                    // above.
                    if (i_elementName.Equals(ELEMENT_UNIFLOW_HF))
                    {
                        return null;
                    }
                    else
                    {
                        // The FormatException text includes the searched source path;
                        // EditHotFolderFromXml maps it to OtherNG and removeHFFromXml to LoadNG.
                        throw new System.FormatException(
                                    string.Format(Thread.CurrentThread.CurrentCulture,
                                                    "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                                    "HotFolder \"" + i_hotFolderPathSet.HFSourcePath + "\" isn't in XML file."));
                    }
                }
            }

            return retElement;
        }

        /// <summary>
        /// フォルダのアイコンを変更するメソッド
        /// </summary>
        /// <param name="i_changeFolderPath">アイコンを変更するフォルダパス</param>
        /// <param name="i_hotFolderType">i_changeFolderPathのフォルダのホットフォルダの種類</param>
        /// <param name="i_isOverwrite">上書きを許可するか</param>
        /// <returns>プロパティResultにDtResultType.Successを実施結果設定のCDtResultData</returns>
        private static CDtResultData changeHotFolderIcon(string i_changeFolderPath, DtHotFolderType i_hotFolderType, bool i_isOverwrite)
        {
            CDtResultData returnData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHotFolderConstants." + CIwLogger.GetMethodName(), null);

                string found = i_changeFolderPath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;
                string foundBackUp = found + ".bk";
                string thisSourceDomain = System.Environment.UserName;
                string thisSourceDesktop = System.Environment.UserDomainName;
                string thisSourceMachine = System.Environment.MachineName;

                // With overwrite off, an ini whose IconFile= points at an existing file is left as
                // it is and the default result is returned.
                if (!i_isOverwrite && !isDoChangeIconPath(found))
                {
                    // Desktop.iniがすでに存在し、上書き不許可ならスキップ
                    return returnData;
                }

                // Held for the backup, write and attribute changes, so readers such as getUserInfo
                // never see a partly written ini.
                lock (s_desktopIniLockObject)
                {
                    // Remembers whether this call created the ini, so only a file it created is
                    // deleted if a later step throws.
                    bool isCreateDesktopIni = false;

                    try
                    {
                        if (File.Exists(found))
                        {
                            // desktop.iniのバックアップ
                            returnData = copyFile(found, foundBackUp, true);
                            if (DtResultType.Failure.Equals(returnData.Result))
                            {
                                // バックアップに失敗したら終了
                                return returnData;
                            }

                            // Attributes are reset to Normal because a Hidden or System file
                            // cannot be opened for overwriting.
                            setAttributes(found, System.IO.FileAttributes.Normal);
                        }
                        else
                        {
                            // desktop.iniの作成
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Debug, "CreateFile:{0} at {1}", found, "CDtHotFolderConstants." + CIwLogger.GetMethodName());
                            // File.Create returns an open stream, closed at once so the writer
                            // below can open the file.
                            File.Create(found).Close();

                            isCreateDesktopIni = true;
                        }

                        // 元の属性値を保存しておく
                        System.IO.FileAttributes originFolderAttribute = System.IO.File.GetAttributes(i_changeFolderPath);
                        // The folder's and the file's current attributes are read before writing
                        // so System and Hidden can be added to them afterwards; for an existing
                        // ini this is Normal, set above.
                        System.IO.FileAttributes attribute = File.GetAttributes(found);

                        // append false truncates, so the ini is replaced entirely by seven lines
                        // in UTF-16LE, the encoding getUserInfo and isDoChangeIconPath read with.
                        using (StreamWriter wWriter = new StreamWriter(found, false, Encoding.GetEncoding("utf-16LE")))
                        {
                            // The first three lines form the shell section that gives the folder
                            // its icon; the icon path is IMAGE_DATA_FOLDER_PATH plus
                            // hotfolder.ico.
                            wWriter.WriteLine(DESKTOP_INI_SHELLCLASS_KEYWORD);
                            wWriter.WriteLine(DESKTOP_INI_ICON_KEYWORD + CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "hotfolder.ico");
                            wWriter.WriteLine(DESKTOP_INI_ICONINDEX_KEYWORD);
                            // The application section follows, holding the owner lines that
                            // getUserInfo reads back.
                            wWriter.WriteLine(DESKTOP_INI_ELROVO_KEYWORD);
                            wWriter.WriteLine(DESKTOP_INI_USER_KEYWORD + thisSourceDesktop + Path.DirectorySeparatorChar + thisSourceDomain);
                            wWriter.WriteLine(DESKTOP_INI_MACHINE_KEYWORD + thisSourceMachine);
                            // An unmatched type, such as None, writes an empty Type= line.
                            string desktopiniType = string.Empty;

                            if (i_hotFolderType == DtHotFolderType.Send)
                            {
                                desktopiniType = DESKTOP_INI_TYPE_KEYWORD_SEND;
                            }
                            else if (i_hotFolderType == DtHotFolderType.HotFolder)
                            {
                                desktopiniType = DESKTOP_INI_TYPE_KEYWORD_HOTFOLDER;
                            }
                            else if (i_hotFolderType == DtHotFolderType.WorkingFolder)
                            {
                                desktopiniType = DESKTOP_INI_TYPE_KEYWORD_WORKINGFOLDER;
                            }

                            wWriter.WriteLine(DESKTOP_INI_TYPE_KEYWORD + desktopiniType);
                        }

                        // The ini keeps its previous attributes with System and Hidden added.
                        setAttributes(found, attribute | System.IO.FileAttributes.System | System.IO.FileAttributes.Hidden);
                        // The folder gets the System bit, which the shell needs before it honours
                        // desktop.ini; BackToNormalIcon clears it again.
                        setAttributes(i_changeFolderPath, originFolderAttribute | System.IO.FileAttributes.System);
                    }
                    catch (Exception)
                    {
                        // On any exception an ini created by this call is deleted and the
                        // exception is rethrown to the handlers below; an existing ini is not
                        // restored here, and its .bk copy stays.
                        if (isCreateDesktopIni && File.Exists(found))
                        {
                            deleteFile(found);
                        }

                        throw;
                    }
                }

                return returnData;
            }
            catch (System.IO.IOException ioEx)
            {
                // IO, access, NotSupported, security and argument errors become Failure without
                // message data; other exception types propagate.
                CDtDefines.Logger.LogErrorException(ioEx);
                returnData.Result = DtResultType.Failure;
                return returnData;
            }
            catch (System.UnauthorizedAccessException ueaEx)
            {
                CDtDefines.Logger.LogErrorException(ueaEx);
                returnData.Result = DtResultType.Failure;
                return returnData;
            }
            catch (System.NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                returnData.Result = DtResultType.Failure;
                return returnData;
            }
            catch (System.Security.SecurityException secEx)
            {
                CDtDefines.Logger.LogErrorException(secEx);
                returnData.Result = DtResultType.Failure;
                return returnData;
            }
            catch (System.ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);
                returnData.Result = DtResultType.Failure;
                return returnData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHotFolderConstants." + CIwLogger.GetMethodName(), "Result = {0}", returnData.Result);
            }
        }

        /// <summary>
        /// フォルダのアイコンを変更するメソッド
        /// </summary>
        /// <param name="i_hotFolderPathSetCollection">アイコンを変更するフォルダパス</param>
        /// <param name="i_hotFolderType">i_changeFolderPathのフォルダのホットフォルダの種類</param>
        private static void changeHotFolderIcon(Collection<CDtHotFolderPathSet> i_hotFolderPathSetCollection, DtHotFolderType i_hotFolderType)
        {
            // ホットフォルダパスがなければ何もしない
            if (i_hotFolderPathSetCollection == null || i_hotFolderPathSetCollection.Count == 0)
            {
                // Null or empty input returns at once without touching any folder.
                return;
            }

            // ホットフォルダのタイプがなければ何もしない
            if (DtHotFolderType.None.Equals(i_hotFolderType))
            {
                // A None type returns without touching any folder.
                return;
            }

            // ホットフォルダパスの数だけ処理を行う
            foreach (CDtHotFolderPathSet pathSet in i_hotFolderPathSetCollection)
            {
                string found = pathSet.HFSourcePath + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.DESKTOP_INI_NAME;

                // すでにホットフォルダとして登録されているかチェック
                bool isBackup = false;

                // An existing ini is backed up first; if that fails, this folder is skipped and
                // the loop goes on.
                if (File.Exists(found))
                {
                    // desktop.iniファイルのバックアップ処理
                    if (!CopyBackUpDesktopIni(pathSet.HFSourcePath, true))
                    {
                        continue;
                    }

                    isBackup = true;
                }

                // Overwrite false: a folder whose ini already names an existing icon file is left
                // unchanged and counts as success, which then deletes its fresh .bk.
                CDtResultData returnData = changeHotFolderIcon(pathSet.HFSourcePath, i_hotFolderType, false);
                if (DtResultType.Failure.Equals(returnData.Result))
                {
                    // On failure the original ini is copied back from .bk; the .bk itself stays in
                    // the folder.
                    if (isBackup)
                    {
                        // スキップした場合はバックアップファイルを復元
                        CopyBackUpDesktopIni(pathSet.HFSourcePath, false);
                    }
                }
                else
                {
                    // バックアップファイルは使わないので削除
                    DeleteBackUpDesktopIni(pathSet.HFSourcePath);
                }
            }
        }
        #endregion

        #region インナークラス
        /// <summary>
        /// ユーザー情報をdesktop.iniから取得する構造体
        /// </summary>
        private class CDtHotFolderInfo
        {
            #region プロパティ
            /// <summary>
            /// ユーザー名プロパティ
            /// </summary>
            public string UserName
            {
                // Empty, never null, when absent from the ini, so the comparison methods call
                // Equals on it without a null test.
                get;
                set;
            }

            /// <summary>
            /// ドメイン名プロパティ
            /// </summary>
            public string DomainName
            {
                // Set only when the User= value contains a separator.
                get;
                set;
            }

            /// <summary>
            /// マシン名プロパティ
            /// </summary>
            public string MachineName
            {
                // Taken from the Computer= line, or from Environment.MachineName for a template.
                get;
                set;
            }

            /// <summary>
            /// ホットフォルダの種類プロパティ
            /// </summary>
            public string TypeName
            {
                // Empty in the templates used by CanChangeHotFolderIcon; only Equals and IsEmpty
                // look at it.
                get;
                set;
            }
            #endregion

            #region コンストラクタ
            /// <summary>
            /// ユーザー名、ドメイン名、マシン名を空文字で初期化するコンストラクタ
            /// </summary>
            public CDtHotFolderInfo()
            {
                // All four fields start empty, so a folder without desktop.ini yields an all-empty
                // info.
                UserName = string.Empty;
                DomainName = string.Empty;
                MachineName = string.Empty;
                TypeName = string.Empty;
            }
            #endregion

            #region パブリック関数
            /// <summary>
            /// プロパティに値を設定する関数
            /// </summary>
            /// <param name="i_typeName">desktop.iniのTypeの値</param>
            public void PresetMyProperty(string i_typeName)
            {
                // Fills a template from the running process's account and machine, for comparison
                // with what getUserInfo read.
                UserName = System.Environment.UserName;
                DomainName = System.Environment.UserDomainName;
                MachineName = System.Environment.MachineName;
                TypeName = i_typeName;
            }

            /// <summary>
            /// 引数情報と自身の持つ情報を比較する（タイプ名は比較に使わない）
            /// </summary>
            /// <param name="i_info">比較対象クラス</param>
            /// <returns>結果によって、真偽値を返す</returns>
            public bool EqualsWithoutTypeName(CDtHotFolderInfo i_info)
            {
                // Compares user, domain and machine ignoring case, leaving the type out.
                return (i_info.UserName.Equals(UserName, StringComparison.OrdinalIgnoreCase)
                        && i_info.DomainName.Equals(DomainName, StringComparison.OrdinalIgnoreCase)
                        && i_info.MachineName.Equals(MachineName, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// 引数情報と自身の持つ情報を比較する
            /// </summary>
            /// <param name="i_info">比較対象クラス</param>
            /// <returns>結果によって、真偽値を返す</returns>
            public bool Equals(CDtHotFolderInfo i_info)
            {
                // Adds the type to the comparison; used by IsMyReceiveFolder. It takes a
                // CDtHotFolderInfo parameter, so it does not override object.Equals.
                return (i_info.UserName.Equals(UserName, StringComparison.OrdinalIgnoreCase)
                        && i_info.DomainName.Equals(DomainName, StringComparison.OrdinalIgnoreCase)
                        && i_info.MachineName.Equals(MachineName, StringComparison.OrdinalIgnoreCase)
                        && i_info.TypeName.Equals(TypeName, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// 情報が設定されていないかどうかをチェックする（タイプ名は比較に使わない）
            /// </summary>
            /// <returns>設定されていなかったら真</returns>
            public bool IsEmptyWithoutTypeName()
            {
                // True for a folder without owner data even when a Type= line was read.
                return string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(DomainName) && string.IsNullOrEmpty(MachineName);
            }

            /// <summary>
            /// 情報が設定されていないかどうかをチェックする
            /// </summary>
            /// <returns>設定されていなかったら真</returns>
            public bool IsEmpty()
            {
                // True only when all four fields are empty.
                return string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(DomainName) && string.IsNullOrEmpty(MachineName) && string.IsNullOrEmpty(TypeName);
            }
            #endregion
        }
        #endregion
    }
}
