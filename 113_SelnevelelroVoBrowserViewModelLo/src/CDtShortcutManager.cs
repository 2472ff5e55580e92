/*
 * Chooses between the file shortcut reader, CDtShortcutReadWrite, and the folder shortcut reader,
 * CDtShortcutFolderReadWrite, then forwards reads, creation and checks to whichever one
 * m_shortcutObject holds. The reader is fixed by a constructor or picked lazily by getInstance
 * from a path, with file shortcuts tested before folder ones. ReadLocalShortcutFile(string[])
 * parses startup arguments with the /a, /b and /c switches, or detects a shortcut passed directly.
 * Both read paths replace a recorded path with its library's converted path and add the library
 * root. The static members write shortcut files, classify paths and clear the temporary Shortcut
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtShortcutManagerクラスです。
    /// </summary>
    public class CDtShortcutManager
    {
        #region フィールド
        /// <summary>
        /// 論理ビューのビューモデルを保持します。
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// ショートカットクラスを保持します。
        /// </summary>
        private object m_shortcutObject;

        /// <summary>
        /// 指定されたフォルダ、エディタを起動するスイッチ
        /// </summary>
        public const string SWITCH_COMMAND_LOCATION_FILE = "/a";

        /// <summary>
        /// iwcファイルパス指定のスイッチ
        /// </summary>
        public const string SWITCH_COMMAND_IWCFILE = "/b";

        /// <summary>
        /// 指定されたフォルダをアクティブ化するスイッチ
        /// </summary>
        public const string SWITCH_COMMAND_LOCATION_FOLDER = "/c";

        /// <summary>
        /// スタートアップを起動するスイッチ
        /// </summary>
        public const string SWITCH_COMMAND_STARTUP = "/s";

        /// <summary>
        /// テンポラリショートカットフォルダ名
        /// </summary>
        public const string SHORTCUT_TEMPFOLDER = "Shortcut";
        #endregion

        #region プロパティ
        /// <summary>
        /// テンポラリ上ショートカットファイルの名称(Full)です。
        /// </summary>
        public string TempShortcutFullPath
        {
            // Forwards to whichever reader is held, and returns an empty string when no reader is
            // held or the object is of neither reader type.
            get
            {
                if (this.m_shortcutObject == null)
                {
                    return "";
                }

                CDtShortcutReadWrite shortCutObj = this.m_shortcutObject as CDtShortcutReadWrite;
                CDtShortcutFolderReadWrite folderShortCutObj = this.m_shortcutObject as CDtShortcutFolderReadWrite;

                if (shortCutObj != null)
                {
                    return shortCutObj.TempShortcutFullPath;
                }

                if (folderShortCutObj != null)
                {
                    return folderShortCutObj.TempShortcutFullPath;
                }

                return "";
            }
        }

        /// <summary>
        /// iwcファイルパス指定で操作対象がありか
        /// </summary>
        public bool IsOperationByIwcFilePath { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// CDtShortcutManagerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        public CDtShortcutManager(CDtLogicViewModel i_logicViewModel)
        {
            // This constructor leaves m_shortcutObject null. ReadLocalShortcutFile(string) and
            // IsShortcutFile then pick a reader from their own path, while CreateShortcutFile does
            // nothing until a reader is set.
            this.m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// CDtShortcutManagerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        /// <param name="isFile">ファイル管理情報か</param>
        public CDtShortcutManager(CDtLogicViewModel i_logicViewModel, bool isFile)
        {
            this.m_logicViewModel = i_logicViewModel;

            // フォルダデリゲート
            if (isFile)
            {
                // True selects the file shortcut reader and false the folder one. The choice is
                // fixed for this instance, because lazy selection runs only while no reader is
                // held.
                this.m_shortcutObject = new CDtShortcutReadWrite(i_logicViewModel);
                return;
            }

            this.m_shortcutObject = new CDtShortcutFolderReadWrite(i_logicViewModel);
        }

        /// <summary>
        /// CDtShortcutManagerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        /// <param name="i_path">ショートカットファイルのパス名。</param>
        public CDtShortcutManager(CDtLogicViewModel i_logicViewModel, string i_path)
        {
            this.m_logicViewModel = i_logicViewModel;

            // If the path matches neither shortcut kind, m_shortcutObject stays null and later
            // calls retry the selection with their own path.
            this.getInstance(i_path);
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ショートカットファイルを読み込むメソッドです。
        /// </summary>
        /// <param name="commands">コマンドリストを指定します。</param>
        /// <returns>読み込んだファイルの名称とフルパス。</returns>
        public IList<string> ReadLocalShortcutFile(string[] commands)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + @"." + CIwLogger.GetMethodName());

                if (commands == null)
                {
                    // A null array goes through ValidateArgument, and its result replaces the
                    // array that the loop below reads.
                    commands = CDtBrowserUtility.ValidateArgument<string[]>(commands, "commands");
                }

                // ショートカット、iwlファイル以外で起動した場合はfalse
                this.IsOperationByIwcFilePath = false;

                // Both readers are created fresh for this call and are independent of
                // m_shortcutObject, so parsing arguments never changes which reader the manager
                // holds.
                CDtShortcutReadWrite shortCutObj = new CDtShortcutReadWrite(this.m_logicViewModel);
                CDtShortcutFolderReadWrite folderShortCutObj = new CDtShortcutFolderReadWrite(this.m_logicViewModel);

                // スイッチコマンド
                int nowSwitch = 0;
                List<string> startupValueList = new List<string>();

                // Switch tokens only set nowSwitch; the first non-switch value that follows a
                // switch decides the result and returns at once. Example: {"/b","F"} returns {"F"}
                // and sets IsOperationByIwcFilePath.
                foreach (string value in commands)
                {
                    // スイッチ引数コマンド /a、/c、/b、上記以外ならファイルパスと判断
                    if (value.Equals(SWITCH_COMMAND_LOCATION_FILE, StringComparison.OrdinalIgnoreCase))
                    {
                        nowSwitch = 1;
                    }
                    else if (value.Equals(SWITCH_COMMAND_IWCFILE, StringComparison.OrdinalIgnoreCase))
                    {
                        nowSwitch = 2;
                    }
                    else if (value.Equals(SWITCH_COMMAND_LOCATION_FOLDER, StringComparison.OrdinalIgnoreCase))
                    {
                        nowSwitch = 3;
                    }
                    else
                    {
                        if (nowSwitch == 1)
                        {
                            // With /a the value is returned unchanged. Example:
                            // {"/a","R\f","x","R"} gives {"R\f","R"}, because the value starts
                            // with commands[3], which is then appended as a second element.
                            startupValueList.Add(value);

                            // スタートアップを含んだ/aか
                            if (commands.Length > 3)
                            {
                                if (value.StartsWith(commands[3], StringComparison.OrdinalIgnoreCase))
                                {
                                    startupValueList.Add(commands[3]);
                                }
                            }

                            return startupValueList;
                        }
                        else if (nowSwitch == 2)
                        {
                            startupValueList.Add(value);
                            this.IsOperationByIwcFilePath = true;
                            return startupValueList;
                        }
                        else if (nowSwitch == 3)
                        {
                            // A separator can be appended only when the value equals commands[2],
                            // compared ignoring case. Example: {"x","/c","P"} gives
                            // {ConcatSeparator("P")}. Working and checkout folder names, values
                            // already ending in a separator, and blank values are kept as they
                            // are.
                            if (value.Equals(commands[2], StringComparison.OrdinalIgnoreCase))
                            {
                                string result = value;

                                // ワーキングフォルダ、チェックアウトフォルダ、パスの後ろに区切り文字✩既に入っているもの、ホームフォルダなしのパスの場合は自動で追加※Bug11628対応
                                if (!CDtBrowserPathUtility.EndsWithSeparator(value) &&
                                   !CDtBrowserCheckUtility.IsCheckoutFolderName(value) &&
                                   !CDtBrowserCheckUtility.IsWorkingFolderName(value) &&
                                   !string.IsNullOrWhiteSpace(value))
                                {
                                    result = CDtBrowserPathUtility.ConcatSeparator(value);
                                }

                                startupValueList.Add(result);
                            }
                            else
                            {
                                startupValueList.Add(value);
                            }

                            // スタートアップを含んだ/cか
                            if (commands.Length > 3)
                            {
                                // As with /a, a value starting with commands[3] gets commands[3]
                                // appended as a second element.
                                if (value.StartsWith(commands[3], StringComparison.OrdinalIgnoreCase))
                                {
                                    startupValueList.Add(commands[3]);
                                }
                            }

                            return startupValueList;
                        }
                        else
                        {
                            // アイコンからショートカットファイル起動の場合
                            if (shortCutObj.IsShortcutFile(value))
                            {
                                // Shortcut contents go through convertShortcutData, which, unlike
                                // ReadLocalShortcutFile(string), shows no message when the library
                                // lookup fails.
                                return convertShortcutData(shortCutObj.ReadLocalShortcutFile(value));
                            }
                            else if (folderShortCutObj.IsShortcutFile(value))
                            {
                                // アイコンからフォルダショートカットファイル起動の場合
                                return convertShortcutData(folderShortCutObj.ReadLocalShortcutFile(value));
                            }
                            else if (CDtBrowserCheckUtility.IsIwr(value)) // デスクトップからiwrファイル起動の場合 Bug9905対応
                            {
                                startupValueList.Add(value);
                                return startupValueList;
                            }
                        }
                    }
                }

                // Reached when no value was consumed, for example with an empty array or only
                // switch tokens; a single empty string then means nothing was found.
                startupValueList.Add("");
                return startupValueList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + @"." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ショートカットファイルを読み込むメソッドです。
        /// </summary>
        /// <param name="i_path">読み込みファイルのパスを指定します。</param>
        /// <returns>読み込みファイル情報のリストを返します。</returns>
        public IList<string> ReadLocalShortcutFile(string i_path)
        {
            // Returns null when getInstance finds no matching shortcut type or the reader returns no list. Otherwise
            // element 0 is the target. For lists of up to two elements it is resolved against the
            // library. Example: ["P"] with converted path "Q" and root "R" becomes ["Q","R"]. On
            // lookup failure a message is shown through Agent.Invoke and element 0 is cleared to
            // empty.
            if (this.m_shortcutObject == null)
            {
                // On first use the reader is chosen from this path and then kept for all later
                // calls, even ones with other paths.
                if (!this.getInstance(i_path))
                {
                    return null;
                }
            }

            IList<string> retList = null;

            CDtShortcutReadWrite shortCutObj = this.m_shortcutObject as CDtShortcutReadWrite;
            CDtShortcutFolderReadWrite folderShortCutObj = this.m_shortcutObject as CDtShortcutFolderReadWrite;

            if (shortCutObj != null)
            {
                // Each reader returns its own list; the folder reader always gives exactly one
                // element.
                retList = shortCutObj.ReadLocalShortcutFile(i_path);
            }
            else if (folderShortCutObj != null)
            {
                retList = folderShortCutObj.ReadLocalShortcutFile(i_path);
            }

            // URLスキーム対応高速化のため、引数の個数制限
            int paramCount = retList != null ? retList.Count : 0;
            // Lists longer than two skip library resolution and are returned exactly as read.
            if (retList != null && paramCount <= 2)
            {
                try
                {
                    // リストからライブラリ情報を取得する。Bug12050対応
                    CDtLibraryData libRec = CDtLibraryManager.GetInstance().GetLibrary(retList[0]);

                    if (libRec != null)
                    {
                        // 返還後パスが格納されているかチェック
                        string convPath = libRec.ConvertedPath;

                        // ルートパスが格納されているかチェック
                        string libPath = libRec.LibraryRootPath;

                        // 返還後パスとルートパスが取得できたら、ショートカットファイルで記録されているパスを返還後パスに更新する。
                        if (!string.IsNullOrEmpty(convPath) && !string.IsNullOrEmpty(libPath))
                        {
                            retList[0] = convPath;

                            // ライブラリパスを格納する。
                            if (paramCount == 1)
                            {
                                // The root is added only when the list had one element. A second
                                // element supplied by the reader is kept, and only element 0 is
                                // replaced.
                                retList.Add(libPath);
                            }
                        }
                    }
                    else
                    {
                        ShowMessageBoxDelegate showMSGBox = CDtBrowserMessageBoxHelper.ShowMessageBox;
                        // A null library record is treated as a lookup failure and reported with
                        // MG_ADR_0005 and Code001.
                        this.m_logicViewModel.Agent.Invoke(showMSGBox, new object[] { this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code001)) });
                        retList[0] = CDtBrowserConstants.EMPTY_STRING;
                    }
                }
                catch (CDtLibraryNotFoundException ex)
                {
                    // Bug11147対応
                    // 動作ログ
                    CDtDefines.Logger.LogErrorException(ex);

                    // エラーメッセージ表示
                    ShowMessageBoxDelegate showMSGBox = CDtBrowserMessageBoxHelper.ShowMessageBox;

                    // The EM_DIS_GET_FAIL_API return code maps to the fixed Code011. Any other
                    // code is taken directly from the exception, so the message shows the library
                    // layer's own code.
                    if (ex._ReturnCode.Equals(CDtErrorCode.EM_DIS_GET_FAIL_API))
                    {
                        this.m_logicViewModel.Agent.Invoke(showMSGBox, new object[] { this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code011)) });
                    }
                    else
                    {
                        this.m_logicViewModel.Agent.Invoke(showMSGBox, new object[] { this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)) });
                    }

                    retList[0] = CDtBrowserConstants.EMPTY_STRING;
                }
                catch (CDtLibraryResolveTimeoutException ex)
                {
                    // 動作ログ
                    CDtDefines.Logger.LogErrorException(ex);

                    // エラーメッセージ表示
                    ShowMessageBoxDelegate showMSGBox = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    // A resolution timeout gets its own message id, MG_ADR_0006, with Code021.
                    this.m_logicViewModel.Agent.Invoke(showMSGBox, new object[] { this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_ADR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code021)) });
                    retList[0] = CDtBrowserConstants.EMPTY_STRING;
                }
                catch (CIwException ex)
                {
                    // 動作ログ
                    CDtDefines.Logger.LogErrorException(ex);

                    // エラーメッセージの表示
                    ShowMessageBoxDelegate showMSGBox = CDtBrowserMessageBoxHelper.ShowMessageBox;
                    // Other CIwException failures share MG_FLV_0019 with Code031. Exceptions of
                    // other types are not caught here and reach the caller.
                    this.m_logicViewModel.Agent.Invoke(showMSGBox, new object[] { this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code031)) });
                    retList[0] = CDtBrowserConstants.EMPTY_STRING;
                }
            }

            return retList;
        }

        /// <summary>
        /// ショートカットファイルを作成します。
        /// </summary>
        /// <param name="i_rootNode">作成するショートカットファイルのライブラリ名を指定します。</param>
        /// <param name="i_path">ショートカットファイルに出力するパス名の値を指定します。</param>
        /// <param name="i_fileName">作成するショートカットファイルの名称を指定します。</param>
        /// <param name="i_isFile">ファイル管理のファイルかを指定します。</param>
        /// <param name="i_extension">作成するショートカットファイルの拡張子を指定します。</param>
        public void CreateShortcutFile(string i_rootNode, string i_path, string i_fileName, bool i_isFile, string i_extension)
        {
            if (this.m_shortcutObject == null)
            {
                // With no reader held, nothing is created and TempShortcutFullPath keeps returning
                // an empty string.
                return;
            }

            CDtShortcutReadWrite shortCutObj = this.m_shortcutObject as CDtShortcutReadWrite;
            CDtShortcutFolderReadWrite folderShortCutObj = this.m_shortcutObject as CDtShortcutFolderReadWrite;

            // Both paths are passed through ToUnmountedNetworkPath before either reader sees them.
            string path = CDtWNetFunctions.ToUnmountedNetworkPath(i_path);
            string rootNode = CDtWNetFunctions.ToUnmountedNetworkPath(i_rootNode);

            if (shortCutObj != null)
            {
                shortCutObj.CreateShortcutFile(rootNode, path, i_fileName, i_isFile, i_extension);
            }
            else if (folderShortCutObj != null)
            {
                // The folder reader receives only the path and file name; the root node, file flag
                // and extension are not used, and the file always gets the .iwlf extension.
                folderShortCutObj.CreateShortcutFile(path, i_fileName);
            }
        }

        /// <summary>
        /// ローカルショートカットファイルの出力を行います。
        /// </summary>
        /// <param name="i_shortcutPath">ローカルショートカットファイル。</param>
        /// <param name="i_rootNode">ショートカットファイルに出力するライブラリ名を指定します。</param>
        /// <param name="i_path">ショートカットファイルに出力するパス名の値を指定します。</param>
        public static void WriteLocalShortcutFile(string i_shortcutPath, string i_rootNode, string i_path)
        {
            Stream fs = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtShortcutManager." + CIwLogger.GetMethodName());

                string path = CDtWNetFunctions.ToUnmountedNetworkPath(i_path);
                string rootNode = CDtWNetFunctions.ToUnmountedNetworkPath(i_rootNode);
                // The shortcut file's own path decides the format: a file shortcut path is tested
                // before a folder one, and a path matching neither writes nothing.
                if (CDtShortcutReadWrite.IsShortcutFilePath(i_shortcutPath))
                {
                    // 拡張子を取得
                    string ext = Path.GetExtension(i_path);

                    // ドット除去
                    ext = ext.Replace(CDtBrowserConstants.STRING_PERIOD, CDtBrowserConstants.EMPTY_STRING);

                    // Create File Stream
                    fs = new FileStream(i_shortcutPath, FileMode.Create);

                    // The extension comes from the target path, not from the shortcut path.
                    // Example: a target ending in report.txt gives txt once the period is removed.
                    // The stream was opened with FileMode.Create, so an existing shortcut file is
                    // overwritten.
                    CDtShortcutReadWrite.WriteLocalShortcutFile(i_shortcutPath, fs, rootNode, path, true, ext);
                }
                else if (CDtShortcutFolderReadWrite.IsShortcutFilePath(i_shortcutPath))
                {
                    // The folder format records only the converted path; rootNode is not written.
                    CDtShortcutFolderReadWrite.WriteLocalShortcutFile(i_shortcutPath, path);
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace, and the finally block
                // still closes the stream and logs the end.
                throw;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }

                CDtDefines.Logger.LogFunctionEnd("CDtShortcutManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ショートカットファイルかどうかを判定する。
        /// </summary>
        /// <param name="i_path">読み込みファイルのパスを指定します。</param>
        /// <returns>ショートカットファイルの場合はtrue、以外はfalse</returns>
        public bool IsShortcutFile(string i_path)
        {
            if (this.m_shortcutObject == null)
            {
                // As in ReadLocalShortcutFile, a reader is picked on first use and kept. A manager
                // first asked about a folder shortcut therefore later tests file shortcut paths
                // with the folder reader, which rejects them.
                if (!this.getInstance(i_path))
                {
                    return false;
                }
            }

            CDtShortcutReadWrite shortCutObj = this.m_shortcutObject as CDtShortcutReadWrite;
            CDtShortcutFolderReadWrite folderShortCutObj = this.m_shortcutObject as CDtShortcutFolderReadWrite;

            if (shortCutObj != null)
            {
                return shortCutObj.IsShortcutFile(i_path);
            }
            else
            {
                // Both readers also read the file, so true means the file parsed, not only that
                // its path matched.
                return folderShortCutObj != null && folderShortCutObj.IsShortcutFile(i_path);
            }
        }

        /// <summary>
        /// 指定されたファイルパスがショートカットファイルのファイルパスかどうかを判断します。
        /// </summary>
        /// <param name="i_path">[in]ファイルパス</param>
        /// <returns>ショートカットファイルのファイルパスの場合はtrue、以外はfalse</returns>
        public static bool IsShortcutFilePath(string i_path)
        {
            // The order is file shortcut, then IsIwr, then folder shortcut. An IsIwr path is
            // accepted here, although getInstance accepts only the two shortcut kinds.
            if (CDtShortcutReadWrite.IsShortcutFilePath(i_path))
            {
                return true;
            }

            // iwr
            if (CDtBrowserCheckUtility.IsIwr(i_path))
            {
                return true;
            }

            // iwlf
            return CDtShortcutFolderReadWrite.IsShortcutFilePath(i_path);
        }

        /// <summary>
        /// ショートカットファイルの作成を行うテンポラリフォルダの削除を行います。
        /// </summary>
        public static void DeleteTemporaryFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtShortcutManager." + CIwLogger.GetMethodName());
                // This is the same folder that CDtShortcutFolderReadWrite.CreateShortcutFile
                // writes its temporary shortcuts into.
                string shortcutPath = CDtBrowserApplicationPathManager.TemporaryPath + Path.DirectorySeparatorChar + SHORTCUT_TEMPFOLDER;
                CDtBrowserUtility.DeleteTempFolder(shortcutPath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtShortcutManager." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ショートカットファイルかどうかを判定し、m_shortcutObjectにそれぞれのオブジェクトを格納する
        /// </summary>
        /// <param name="i_path">ショートカットファイルのパス名。</param>
        /// <returns>true:作成成功 false:作成失敗</returns>
        private bool getInstance(string i_path)
        {
            // Any previously held reader is replaced. On no match the field is reset to null, so a
            // failed selection also drops an earlier reader.
            if (CDtShortcutReadWrite.IsShortcutFilePath(i_path))
            {
                // ファイルデリゲート
                this.m_shortcutObject = new CDtShortcutReadWrite(this.m_logicViewModel);
                return true;
            }
            else if (CDtShortcutFolderReadWrite.IsShortcutFilePath(i_path))
            {
                // フォルダデリゲート
                this.m_shortcutObject = new CDtShortcutFolderReadWrite(this.m_logicViewModel);
                return true;
            }

            this.m_shortcutObject = null;
            return false;
        }
        /// <summary>
        /// ライブラリ情報を取得する。
        /// </summary>
        /// <param name="i_pathList">ライブラリ情報。</param>
        /// <returns>ライブラリ情報。</returns>
        private static IList<string> convertShortcutData(IList<string> i_pathList)
        {
            // Performs the same library mapping as ReadLocalShortcutFile(string), but every
            // exception is only logged and a null library record leaves the list unchanged.
            // Example: {"P","S"} with converted path "Q" and root "R" becomes {"Q","S"}.
            if (i_pathList != null && i_pathList.Count <= 2)
            {
                try
                {
                    CDtLibraryData libRec = CDtLibraryManager.GetInstance().GetLibrary(i_pathList[0]);

                    if (libRec != null)
                    {
                        // 返還後パスが格納されているかチェック
                        string convPath = libRec.ConvertedPath;

                        // ルートパスが格納されているかチェック
                        string libPath = libRec.LibraryRootPath;

                        // 返還後パスとルートパスが取得できたら、ショートカットファイルで記録されているパスを返還後パスに更新する。
                        if (!string.IsNullOrEmpty(convPath) && !string.IsNullOrEmpty(libPath))
                        {
                            i_pathList[0] = convPath;

                            // ライブラリパスを格納する。
                            if (i_pathList.Count == 1)
                            {
                                // The list is changed in place, and the same instance is returned
                                // to the caller.
                                i_pathList.Add(libPath);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // 動作ログ
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            return i_pathList;
        }
        #endregion
    }
}
