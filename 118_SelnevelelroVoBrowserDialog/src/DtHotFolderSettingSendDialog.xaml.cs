/*
 * Runs a dialog that picks a send (source) folder and a destination folder for a hot folder,
 * checks them, and saves the pair to the hot folder list. The constructor unpacks an object array
 * from the dialog data, keeping the existing list, a folder-check delegate, the previous paths and
 * a logic view model. If both previous paths are empty the dialog is in create mode, otherwise in
 * edit mode. The browse and OK handlers both pass the source folder through checkSourceFolder. OK
 * then checks the destination (design server only), prepares the folder, adds or edits the list
 * entry, finishes the folder setup and closes with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Browser.BrowserLib;
using System.ComponentModel;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using System.Collections;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 送信個別フォルダ設定ダイアログを表します。
    /// </summary>
    public sealed partial class CDtHotFolderSettingSendDialog : CDtDialogBase
    {
        /// <summary>
        /// ロジックビューモデルです。
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// 編集状態です。
        /// </summary>
        private DtChangeType m_changeType;

        /// <summary>
        /// 設定前のパスです。
        /// </summary>
        private CDtHotFolderPathSet m_beforePathSet;
        
        /// <summary>
        /// ホットフォルダリストです。
        /// </summary>
        private IList<CDtHotFolderPathSet> m_hfList;

        /// <summary>
        /// 送信ホットフォルダパスセットを設定/取得します。
        /// </summary>
        public CDtHotFolderPathSet HFPathSetSend { get; set; }

        /// <summary>
        /// フォルダ有無確認デリゲートを設定/取得します。
        /// </summary>
        public FolderCheckDelegate FolderCheckDelegate { get; set; }
       
        /// <summary>
        /// クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtHotFolderSettingSendDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The try/finally pairs the start and end log entries, so the end entry is written
            // even if setup throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // リソースマージ
                (this as FrameworkElement).Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // 初期化
                this.InitializeComponent();

                // Focus starts on the source browse button, since the source folder is normally
                // chosen first.
                this.m_referenceSourceFolderButton.Focus();
                // Both path sets are always created, so the OK handler and checkSourceFolder can
                // read their properties even when no dialog data was passed.
                this.HFPathSetSend = new CDtHotFolderPathSet();
                this.m_beforePathSet = new CDtHotFolderPathSet();

                // Both text boxes share the same length limit from the data file constants.
                this.m_sourceFolderTextBox.MaxLength = CDtBrowserDataFileConstants.COMMON_MAX_LENGTH;
                this.m_destFolderTextBox.MaxLength = CDtBrowserDataFileConstants.COMMON_MAX_LENGTH;

                // ダイアログデータ
                object[] data = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
                // Without an object array, the list, delegate and view model stay null and the
                // change type keeps its default value, so no list entry is added or edited on OK.
                if (data != null)
                {
                    // 送信ホットフォルダリスト
                    IList<CDtHotFolderPathSet> hfList = data[(int)CDtHotFolderSettingSendDialogDataIndex.HFLIST] as IList<CDtHotFolderPathSet>;
                    // A list of the wrong type is ignored, leaving m_hfList null; create mode
                    // later adds to this same list object, so the caller sees the new entry.
                    if (hfList != null)
                    {
                        this.m_hfList = hfList;
                    }
                    // フォルダ有無確認デリゲート
                    FolderCheckDelegate i_folderCheckDeligate = data[(int)CDtHotFolderSettingSendDialogDataIndex.FOLDERCHECKDELEGATE] as FolderCheckDelegate;
                    // The delegate is only stored when the slot holds a FolderCheckDelegate; the
                    // OK handler invokes it for design server browsers.
                    if (i_folderCheckDeligate != null)
                    {
                        this.FolderCheckDelegate = i_folderCheckDeligate;
                    }
                    // ホットフォルダパスセット
                    this.m_beforePathSet.HFSourcePath = data[(int)CDtHotFolderSettingSendDialogDataIndex.BEFORE_SOURCEPATH] as string;
                    // The as casts give null for a missing or non-string slot, which counts as
                    // empty in the mode test below.
                    this.m_beforePathSet.HFDestPath = data[(int)CDtHotFolderSettingSendDialogDataIndex.BEFORE_DESTPATH] as string;
                    // ロジックビューモデル
                    this.m_logicViewModel = data[(int)CDtHotFolderSettingSendDialogDataIndex.LOGIC_VIEW_MODEL] as CDtLogicViewModel;
 
                    // Create mode needs both previous paths null or empty. If either one is set,
                    // the dialog is in edit mode, and the previous paths later name the entry to
                    // replace.
                    if (string.IsNullOrEmpty(this.m_beforePathSet.HFSourcePath) &&
                        string.IsNullOrEmpty(this.m_beforePathSet.HFDestPath))
                    {
                        this.m_changeType = DtChangeType.Create;
                    }
                    else
                    {
                        this.m_changeType = DtChangeType.Edit;
                    }
                    // The text boxes start from the previous paths, so an edit begins with the
                    // current values and a create begins empty.
                    this.m_sourceFolderTextBox.Text = this.m_beforePathSet.HFSourcePath;
                    this.m_destFolderTextBox.Text = this.m_beforePathSet.HFDestPath;

                    // OKボタン
                    this.okButtonEnable();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 送信フォルダ参照ボタンを押されたときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void referenceSourceFolderButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Logging wraps the whole handler, so the end entry is also written on the early
            // returns.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                CDtFormsFolderBrowserDialogHelper formsHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();

                // データ作成
                CDtFormsFolderBrowserDialogInfo info = new CDtFormsFolderBrowserDialogInfo(this.m_sourceFolderTextBox.Text);

                // 戻り値
                CDtResultData result = null;

                // The picker is shown again for as long as checkSourceFolder answers ReInputError.
                // Each time it reopens at the folder just rejected, so the user can pick a nearby
                // folder.
                while (true)
                {
                    // ダイアログ表示
                    if (formsHelper.ShowDialog(info) != System.Windows.Forms.DialogResult.OK)
                    {
                        // Cancelling the picker leaves the text box and OK button state unchanged.
                        return;
                    }

                    string folderPath = info.SelectedFolder;

                    // 送信フォルダチェック
                    result = this.checkSourceFolder(folderPath);
                    // ReInputError means the check has already shown its message and wants another
                    // choice. Success and Error both leave the loop.
                    if (!DtResultType.ReInputError.Equals(result.Result))
                    {
                        break;
                    }

                    // The rejected folder becomes the picker's starting folder for the next pass.
                    info.DefaultFolder = folderPath;
                }
                // Error comes back from checkSourceFolder only when the icon-change check fails;
                // its message is already shown, so the selection is dropped.
                if (DtResultType.Error.Equals(result.Result))
                {
                    return;
                }

                // The text box takes the folder only after it passed the checks.
                this.m_sourceFolderTextBox.Text = info.SelectedFolder;
                this.m_referenceSourceFolderButton.Focus();

                // OKボタン
                this.okButtonEnable();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 受信フォルダ参照ボタンを押されたときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void referenceDestFolderButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the finally block can dispose the browser even if
            // showing it throws.
            CDtFolderBrowserDialog folderBrowser = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                folderBrowser = new CDtFolderBrowserDialog();

                // The title comes from localized resources by key.
                folderBrowser.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_SND_0013_0001");
                // The browser opens at the current destination text. The destination is not
                // checked here; only the OK handler checks it, on design servers.
                folderBrowser.InitialDirectory = this.m_destFolderTextBox.Text;

                Window window = Window.GetWindow(this);
                // The owning window is passed so the browser is modal to this dialog. Any result
                // other than OK leaves the text as it was.
                if (folderBrowser.ShowBrowserDialog(window) != DtBrowserDialogResult.OK)
                {
                    return;
                }
                this.m_destFolderTextBox.Text = folderBrowser.SelectedPath;
                this.m_referenceDestFolderButton.Focus();

                // OKボタン
                this.okButtonEnable();
            }
            finally
            {
                // The browser is disposed on every exit path, including the early return after a
                // cancel.
                if (folderBrowser != null)
                {
                    folderBrowser.Dispose();
                    folderBrowser = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// OKボタンを押されたときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // This starting object is replaced by the first checkSourceFolder result.
                CDtResultData resultData = new CDtResultData();

                // ホットフォルダパスセット
                this.HFPathSetSend.HFSourcePath = this.m_sourceFolderTextBox.Text.Trim();
                // The trimmed source text is made an absolute path without a trailing separator,
                // e.g. "C:\Hot\" becomes "C:\Hot" and a relative name is resolved against the
                // current directory. If normalizing throws, the error is logged and the trimmed
                // text is kept, so checkSourceFolder below still judges it.
                try
                {
                    this.HFPathSetSend.HFSourcePath = System.IO.Path.GetFullPath(this.HFPathSetSend.HFSourcePath).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                }
                catch(ArgumentException exp)
                {
                    CDtDefines.Logger.LogErrorException(exp);
                }
                catch (PathTooLongException exp)
                {
                    CDtDefines.Logger.LogErrorException(exp);
                }
                catch (NotSupportedException exp)
                {
                    CDtDefines.Logger.LogErrorException(exp);
                }
                catch (System.Security.SecurityException exp)
                {
                    CDtDefines.Logger.LogErrorException(exp);
                }
                // The destination is only trimmed, not normalized like the source.
                this.HFPathSetSend.HFDestPath = this.m_destFolderTextBox.Text.Trim();

                // 送信フォルダチェック
                resultData = this.checkSourceFolder(this.HFPathSetSend.HFSourcePath);
                // checkSourceFolder shows its own messages. Any non-Success result, including
                // ReInputError, keeps the dialog open without saving.
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    return;
                }

                // デザインサーバの環境であるかのチェック
                if (DtBrowserType.DesignServer.Equals(this.m_logicViewModel.Agent.Browser.Type))
                {
                    // 送信先設定チェック  
                    DtSBSettingResult settingResult = (DtSBSettingResult)this.Dispatcher.Invoke(this.FolderCheckDelegate as Delegate, this.HFPathSetSend.HFDestPath, m_logicViewModel);
                    // Success continues to the save. Each known failure shows its own message and
                    // error code and keeps the dialog open.
                    if (DtSBSettingResult.Success == settingResult)
                    {
                        // 正常の場合は何もしない
                    }
                    // 存在チェックエラーの場合
                    else if (DtSBSettingResult.ExistsError == settingResult)
                    {
                        // Destination existence check failed.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0039", CDtBrowserErrorCodeManager.Instance.GetProperty("007")));
                        return;
                    }
                    // それ以外の異常の場合
                    else if (DtSBSettingResult.AnotherError == settingResult)
                    {
                        // Any other destination check failure.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0040", CDtBrowserErrorCodeManager.Instance.GetProperty("008")));
                        return;
                    }
                    // アップロード未実行エラーの場合
                    else if (DtSBSettingResult.NotUploadError == settingResult)
                    {
                        // The upload has not been run yet, so the destination cannot be used.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0273", CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
                        return;
                    }
                    // 他社製品　取込先指定エラーの場合
                    else if (DtSBSettingResult.NotSupportedLibraryError == settingResult)
                    {
                        // The destination names an import target the library does not support.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0366", CDtBrowserErrorCodeManager.Instance.GetProperty("012")));
                        return;                       
                    }
                    else
                    {
                        // A result value not listed above stops the save without a message.
                        return;
                    }
                }
                else
                {
                    // Other browser types have no destination check and go on to save.
                }
                
                // ホットフォルダの退避(可能であるなら)
                resultData = CDtHotFolderConstants.PresetHotFolder(this.HFPathSetSend.HFSourcePath, this.m_beforePathSet.HFSourcePath, DtHotFolderType.Send);
                if (DtResultType.Success.Equals(resultData.Result))
                {
                    // Create mode adds the new path set to the shared list and writes the whole
                    // list out.
                    if (DtChangeType.Create.Equals(this.m_changeType))
                    {
                        // ホットフォルダリスト情報追加
                        this.m_hfList.Add(this.HFPathSetSend);

                        // ホットフォルダリスト情報書き込み
                        if (CDtHotFolderConstants.WriteHotFolderList(this.m_hfList as System.Collections.IList) == false)
                        {
                            // If the write fails, the entry is taken out again, so the in-memory
                            // list matches what is stored.
                            this.m_hfList.Remove(this.HFPathSetSend);

                            // 書き込みに失敗したらエラー表示して処理中断
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("004")));
                            // The false flag is passed when the folder's desktop.ini backup is
                            // copied back on this failure path, before returning with the dialog
                            // still open.
                            CDtHotFolderConstants.CopyBackUpDesktopIni(this.HFPathSetSend.HFSourcePath, false);
                            return;
                        }
                    }
                    else if (DtChangeType.Edit.Equals(this.m_changeType))
                    {
                        // ホットフォルダリスト情報更新
                        DtHotFolderXmlResult hotFolderXmlResult = CDtHotFolderConstants.EditHotFolderFromXml(this.m_beforePathSet, this.HFPathSetSend);
                        // Results other than OK and LoadNG show no message but still stop the
                        // save.
                        if (hotFolderXmlResult != DtHotFolderXmlResult.OK)
                        {
                            // Only LoadNG shows a write error message. Every non-OK result still
                            // restores the desktop.ini backup and returns.
                            if (hotFolderXmlResult == DtHotFolderXmlResult.LoadNG)
                            {
                                // XMLファイル書き込みエラー
                                CDtBrowserMessageBoxHelper.ShowMessageBox(this, CDtBrowserMessageBoxHelper.GetMessageData("MG_BRW_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("005")));
                            }
                            CDtHotFolderConstants.CopyBackUpDesktopIni(this.HFPathSetSend.HFSourcePath, false);
                            return;
                        }
                    }

                }
                else
                {
                    // アクセス権限エラー
                    if (DtResultType.Error.Equals(resultData.Result))
                    {
                        // Only an Error result from the preparation shows its message and stops.
                        // Other non-Success results skip the list update and still carry on to
                        // finish the setup and close.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                        return;
                    }
                }

                // Runs once the list is saved (or skipped), finishing the folder setup before the
                // dialog closes.
                CDtHotFolderConstants.PostsetHotFolder(this.HFPathSetSend.HFSourcePath);

                // Result and DialogResult are both set so that callers can read either one, and
                // the closing handler sees a value other than None.
                this.Result = DtBrowserDialogResult.OK;
                this.DialogResult = true;

                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// キャンセルボタンを押されたときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // Cancel sets both results before closing, so the closing handler leaves Result
                // alone.
                this.Result = DtBrowserDialogResult.Cancel;
                this.DialogResult = false;

                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ウィンドウを閉じるときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">CancelEventArgs クラス</param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing by another route, such as the title bar, still leaves Result at None; here
            // it is turned into Cancel, so the caller never sees None after closing.
            if (DtBrowserDialogResult.None == this.Result)
            {
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// 送信フォルダテキストボックスのテキストが変更されときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void sourceFolderTextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // OKボタン
            this.okButtonEnable();
        }

        /// <summary>
        /// 受信フォルダテキストボックスのテキストが変更されたときに発生します。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void destFolderTextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // OKボタン
            this.okButtonEnable();
        }

        /// <summary>
        /// OKボタン有効・無効です。
        /// </summary>
        private void okButtonEnable()
        {           
            // Called from the constructor, the browse handlers and both TextChanged handlers, so
            // the button follows every change to the text.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

                // 送受フォルダテキストボックスの文字列が空の場合
                if (string.IsNullOrEmpty(this.m_sourceFolderTextBox.Text) ||
                    string.IsNullOrEmpty(this.m_destFolderTextBox.Text))
                {
                    // OK needs both boxes to be non-empty. Text made only of spaces still enables
                    // it; the OK handler trims that text and checks the source folder.
                    this.m_okButton.IsEnabled = false;
                }
                else
                {
                    this.m_okButton.IsEnabled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 共有設定中であるか確認します。
        /// </summary>
        /// <param name="sourcePath">ホットフォルダ送信パス</param>
        /// <returns>true : 共有設定中である、false : 共有設定中でない</returns>
        private static bool checkSettingHotFolder(string sourcePath)
        {
            // The result starts as false, so a caught failure counts as "not in shared setting".
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(typeof(CDtHotFolderSettingSendDialog).Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                // The filename restriction XML is read on every call and passed to the file search
                // below.
                IXPathNavigable restrictXml = CDtAccessRightsConstants.ReadFileNameRestrictXml();
                // The folder counts as in shared setting when this search returns at least one
                // file; a null or empty list means it does not.
                ArrayList cannotChangeFilePathList = CDtAccessRightsConstants.GetFilesHotFolder(sourcePath, restrictXml, false);
                if (cannotChangeFilePathList != null && cannotChangeFilePathList.Count > 0)
                {
                    result = true;
                }
            }
            catch (IOException exp)
            {
                // IO, access and argument failures while reading or searching are logged and
                // treated as "not in shared setting", so they never block the folder choice. Other
                // exception types are not caught here.
                CDtDefines.Logger.LogErrorException(exp);
                result = false;
            }
            catch (UnauthorizedAccessException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                result = false;
            }
            catch (ArgumentException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(typeof(CDtHotFolderSettingSendDialog).Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
            return result;
        }
        
        /// <summary>
        /// ホットフォルダのアクセス権のチェックを行います。
        /// </summary>
        /// <param name="sourcePath">ホットフォルダ送信パス</param>
        /// <returns>チェック結果</returns>
        private static CDtResultData checkHotFolderAccessRights(string sourcePath)
        {
            // This starting Success result is replaced by the length check result unless that
            // check throws.
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Success;
            try
            {
                // The length check runs first. An Error from it is returned at once, and the
                // access and restriction checks are skipped.
                resultData = CDtAccessRightsConstants.CheckHotFolderLength(sourcePath);
                if (resultData.Result.Equals(DtResultType.Error))
                {
                    return resultData;
                }
            }
            catch (ArgumentException exp)
            {
                // If the length check throws, the starting result is marked Error with message
                // MG_HFM_0005. Only the error code differs between the three exception types (021,
                // 022, 023).
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                return resultData;
            }
            catch (FormatException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("022"));
                return resultData;
            }
            catch (OverflowException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("023"));
                return resultData;
            }

            // Access rights are checked only after the length check passed, and then the folder
            // restrictions. The first Error result is returned.
            resultData = CDtAccessRightsDialogConstants.CheckHotFolderAccessRights(sourcePath);
            if (resultData.Result.Equals(DtResultType.Error))
            {
                return resultData;
            }
            resultData = CDtAccessRightsDialogConstants.CheckFolderRestrict(sourcePath);
            if(resultData.Result.Equals(DtResultType.Error))
            {
                return resultData;
            }
            
            // When neither check fails, the result of the restriction check is returned.
            return resultData;
        }

        /// <summary>
        /// 送信フォルダチェックを行います。
        /// </summary>
        /// <param name="i_sourceFolder">送信フォルダ</param>
        /// <returns>処理チェック結果</returns>
        private CDtResultData checkSourceFolder(string i_sourceFolder)
        {
            try
            {
                // The folder being checked is written to the start log entry.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "FolderPath = {0}", i_sourceFolder);

                CDtResultData retResult = new CDtResultData();

                // フォルダが存在しない場合
                if (!System.IO.Directory.Exists(i_sourceFolder))
                {
                    // A folder that does not exist shows a message and gives ReInputError, which
                    // makes the browse handler reopen the picker.
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("010"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    retResult.Result = DtResultType.ReInputError;

                    return retResult;
                }

                // 編集対象の送信ホットフォルダパスと参照した送信フォルダパスが異なる場合
                if (!string.Equals(this.m_beforePathSet.HFSourcePath, i_sourceFolder, StringComparison.OrdinalIgnoreCase))
                {
                    // ホットフォルダのパスチェック
                    retResult = checkHotFolderAccessRights(i_sourceFolder);
                    // Length, access or restriction errors are shown here and then returned as
                    // ReInputError, so the user picks again instead of the browse being cancelled.
                    if (DtResultType.Error.Equals(retResult.Result))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, retResult.ErrorMessageData);
                        retResult.Result = DtResultType.ReInputError;
                        return retResult;
                    }

                    // If files in the folder show it is in shared setting, the user is asked to
                    // confirm. Any answer other than OK rejects the folder as ReInputError.
                    if (checkSettingHotFolder(i_sourceFolder))
                    {
                        CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0016", CDtBrowserErrorCodeManager.Instance.GetProperty("009"));
                        CDtMessageBoxResultData dialogResult = CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                        if (!DtMessageResult.OK.Equals(dialogResult.MessageResult))
                        {
                            retResult.Result = DtResultType.ReInputError;
                            return retResult;
                        }
                    }
                    //新規作成可能であるか
                    retResult = CDtHotFolderConstants.CanChangeHotFolderIcon(this, i_sourceFolder, DtChangeType.Create);
                    if (DtResultType.ReInputError.Equals(retResult.Result))
                    {
                        return retResult;
                    }
                    else if (DtResultType.Error.Equals(retResult.Result))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, retResult.ErrorMessageData);
                        return retResult;
                    }
                }
                // 編集対象の送信ホットフォルダパスと参照した送信フォルダパスが同じ
                else
                {
                    // 変更可能であるか
                    retResult = CDtAccessRightsDialogConstants.CheckAccessAuthority(i_sourceFolder);
                    if (DtResultType.Error.Equals(retResult.Result))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, retResult.ErrorMessageData);
                        retResult.Result = DtResultType.ReInputError;
                        return retResult;
                    }
                }

                // Success reaches here, and so does any result that no branch above turned into an
                // early return.
                return retResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }
       
    }
}
