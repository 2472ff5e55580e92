/*
 * Lets remote callers drive the browser's main WPF window and read its state through a
 * MarshalByRefObject that implements IDtBrowserRemotoObjectInterface. SetWindow must run first: it
 * stores the window, the window's view model (taken from its DataContext) and the logic view model
 * in static fields, and most public methods check those fields and do nothing or return a default
 * while they are unset. Methods that return a value run their work through the logic view model's
 * Agent.Invoke, or through CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock, and read the
 * result when that call returns. Fire-and-forget requests are queued on the window's Dispatcher
 * with BeginInvoke at Background, Render or Input priority. Private delegates wrap addressExpand,
 * mainWindowActivate and cabinetEntry so that Agent.Invoke can run them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Lifetime;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Main
{
    /// <summary>
    /// シェル拡張で使用するクラスです。
    /// </summary>
    internal class CDtShortcutImplementation : MarshalByRefObject, IDtBrowserRemotoObjectInterface
    {
        #region メンバ変数
        /// <summary>
        /// CDtMainWindow
        /// </summary>
        private static CDtMainWindow s_window = null;

        /// <summary>
        /// ビューモデル
        /// </summary>
        private static CDtLogicViewModel s_logicViewModel = null;

        /// <summary>
        /// wpf側メインウィンドウ用ビューモデル
        /// </summary>
        private static CDtMainWindowViewModel s_windowViewModel = null;
        #endregion //メンバ変数

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtShortcutImplementation()
        {
        }
        #endregion //コンストラクタ

        #region static関数

        /// <summary>
        /// WPFのWindowを設定します
        /// </summary>
        /// <param name="i_window">i_window</param>
        /// <param name="i_logicViewModel">i_logicViewModel</param>
        internal static void SetWindow(CDtMainWindow i_window, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                // The end log sits in the finally block, so every start entry gets a matching end
                // entry even when reading i_window.DataContext throws.
                CDtDefines.Logger.LogFunctionStart(
                    "CDtShortcutImplementation." + CIwLogger.GetMethodName("SetWindow"));
                // These statics are shared by every instance of this class, so the last call to
                // SetWindow decides which window all remote calls act on.
                s_window = i_window;
                // The "as" cast leaves s_windowViewModel null when the DataContext is some other
                // type; the methods that test this field then do nothing.
                s_windowViewModel = i_window.DataContext as CDtMainWindowViewModel;
                s_logicViewModel = i_logicViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtShortcutImplementation." + CIwLogger.GetMethodName("SetWindow"));
            }
        }

        /// <summary>
        /// ショートカットフォルダ階層参照
        /// </summary>
        /// <param name="input">f階層</param>
        /// <returns>ショートカットが選択された場合はTRUEを返却する</returns>
        public string ShortcutAddress(string input)
        {
            // The path is logged as given and then used as given; no normalisation happens before
            // the shortcut check.
            string shortcutPath = input;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("ShortcutAddress"),
                    "ShortcutAddress={0}",
                    shortcutPath);

                // A new shortcut manager is built on each call from the current logic view model,
                // so no shortcut state carries over between calls.
                CDtShortcutManager shortcutManager = new CDtShortcutManager(s_logicViewModel);

                // A path that the manager does not treat as a shortcut file falls straight through
                // to the "False" result.
                if (shortcutManager.IsShortcutFile(shortcutPath))
                {
                    // The first entry of the list read from the shortcut is the address that must
                    // be non-empty; the whole list is then passed to the expand step unchanged.
                    List<string> address = shortcutManager.ReadLocalShortcutFile(shortcutPath) as List<string>;
                    if (!string.IsNullOrEmpty(address[0]))
                    {
                        AddressExpandDelegate addressExpandDelegate = new AddressExpandDelegate(addressExpand);
                        // Expansion is attempted only after SetWindow has stored a window; before
                        // that the method answers "False".
                        if (s_window != null)
                        {
                            // Agent.Invoke runs addressExpand and its boxed bool is unboxed here,
                            // so the call is expected to finish before Invoke returns. ToString
                            // turns true into "True" for the caller.
                            bool result = (bool)s_logicViewModel.Agent.Invoke(addressExpandDelegate, address);
                            return result.ToString();
                        }
                    }
                }
                // Every path that does not expand returns bool.FalseString ("False"), so the
                // caller always gets a string it can parse back into a bool.
                return bool.FalseString;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("ShortcutAddress"));
            }
        }

        /// <summary>
        /// フォルダ階層参照
        /// </summary>
        /// <param name="input">階層</param>
        /// <returns>ショートカットが選択された場合はTRUEを返却する</returns>
        public string LocationAddress(IList<string> input)
        {
            try
            {
                // The list is used only if the runtime object is a List<string>, because
                // AddressExpandDelegate takes that concrete type.
                List<string> address = input == null ? null : input as List<string>;

                // A single entry is logged as the address alone. With two entries the second is
                // logged as the root node. Other counts skip the start log, but the end log in
                // finally still runs.
                if (address.Count == 1)
                {
                    CDtDefines.Logger.LogFunctionStart(
                        GetType().Name + "." + CIwLogger.GetMethodName("LocationAddress"),
                        "Address={0}",
                        address[0]);
                }
                else if (address.Count == 2)
                {
                    CDtDefines.Logger.LogFunctionStart(
                        GetType().Name + "." + CIwLogger.GetMethodName("LocationAddress"),
                        "Address={0} rootNode={1}",
                        address[0],
                        address[1]);
                }

                // An empty first entry means there is nothing to expand, and the method answers
                // "False".
                if (!string.IsNullOrEmpty(address[0]))
                {
                    AddressExpandDelegate addressExpandDelegate = new AddressExpandDelegate(addressExpand);
                    if (s_logicViewModel != null)
                    {
                        // Same hand-off as in ShortcutAddress: addressExpand runs through the
                        // Agent and its bool comes back as "True" or "False".
                        bool result = (bool)s_logicViewModel.Agent.Invoke(addressExpandDelegate, address);
                        return result.ToString();
                    }
                }
                return bool.FalseString;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("LocationAddress"));
            }
        }

        /// <summary>
        /// WPF側のWindowをActiveにする機能
        /// </summary>
        /// <returns>true:activate成功 false:activate失敗</returns>
        public DtResultType MainWindowActivate()
        {
            // The delegate points at the private mainWindowActivate, which does the real work once
            // the Agent runs it.
            MainWindowActivateDelegate mainWindowActivateDelegate = new MainWindowActivateDelegate(mainWindowActivate);
            DtResultType result = DtResultType.Failure;
            // Without a logic view model there is no Agent to run the activation, so the default
            // Failure is returned.
            if (s_logicViewModel != null)
            {
                // The result of mainWindowActivate is passed back unchanged: Success, Failure or
                // Error.
                result = (DtResultType)s_logicViewModel.Agent.Invoke(mainWindowActivateDelegate);
            }
            return result;
        }

        /// <summary>
        /// WPF側のWindowをActiveにする機能
        /// </summary>
        /// <param name="i_commandLineArgs">i_commandLineArgs</param>
        /// <returns>DtResultType</returns>
        public DtResultType MainWindowActivateForCollapsed(string[] i_commandLineArgs)
        {
            if (s_logicViewModel != null)
            {
                // The arguments are stored on the main browser controller before activation
                // starts. If the logic view model is unset they are dropped, and the activation
                // below returns Failure.
                s_logicViewModel.Agent.MainBrowserController.SetTempCommandLineArgs(i_commandLineArgs);
            }
            return this.MainWindowActivate();
        }

        /// <summary>
        /// 現在の起動状態を返します。
        /// </summary>
        /// <returns>起動状態</returns>
        public DtApplicationStatus GetApplicationStatus()
        {
            // Unknown is returned when no logic view model is set.
            DtApplicationStatus applicationStatus = DtApplicationStatus.Unknown;
            if (s_logicViewModel != null)
            {
                // The lambda writes into the captured local. Returning it right after Agent.Invoke
                // assumes that Invoke runs the action before it returns.
                Action action = new Action(() =>
                {
                    applicationStatus = s_windowViewModel.ApplicationStatus;
                });
                s_logicViewModel.Agent.Invoke(action);
            }
            return applicationStatus;
        }

        /// <summary>
        /// 最新情報取得処理のコマンドを実行します。
        /// </summary>
        public void ExecuteLatestInformationUpdateCommand()
        {
            // Both the window and its view model must be set; otherwise the request is ignored.
            if (s_window != null && s_windowViewModel != null)
            {
                var action = new Action(() =>
                {
                    // The command runs inside the Agent-invoked action and not on the calling
                    // thread.
                    s_windowViewModel.CommandPublisher.Execute(DtCommandId.UpdateLatestInformation);
                });
                s_logicViewModel.Agent.Invoke(action);
            }
        }

        /// <summary>
        /// cabinet参照
        /// </summary>
        /// <param name="i_iwrFilePath">.iwrファイルパス</param>
        /// <returns>cabinetが選択された場合はTRUEを返却する</returns>
        public string ShortcutCabinetEntry(string i_iwrFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("ShortcutCabinetEntry"));

                // The delegate wraps cabinetEntry, which stores the .iwr path and then runs the
                // ShortcutCabinet command.
                ShortcutCabinetEntryDelegate cabinetEntryDelegate = new ShortcutCabinetEntryDelegate(cabinetEntry);
                if (s_logicViewModel != null)
                {
                    // cabinetEntry returns true whenever the command was issued without
                    // cancellation, so "True" means the request was handed on.
                    bool result = (bool)s_logicViewModel.Agent.Invoke(cabinetEntryDelegate, i_iwrFilePath);
                    return result.ToString();
                }
                return bool.FalseString;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("ShortcutCabinetEntry"));
            }
        }

        /// <summary>
        /// 対象ora表示するメッセージリスト
        /// </summary>
        private static IList<string> s_messageShowingList = new System.Collections.ObjectModel.Collection<string>();

        /// <summary>
        /// 対象ora表示するメッセージリスト用オブジェクト
        /// </summary>
        private static object s_messageShowingListLock = new object();
        #endregion //static関数

        #region IDtBrowserRemotoObjectInterface メンバ

        /// <summary>
        /// エディタ側から呼ばれるプロパティがあるかの判別
        /// </summary>
        /// <returns>Propertyがあるときはtrue、Propertyがないときはfalse</returns>
        public bool PingBrowserProcess()
        {
            // The body does no work. The call only completes when the remote object can be
            // reached, and that alone answers the ping.
            return true;
        }

        /// <summary>
        /// <para>表示用のエラーメッセージを通知します。</para>
        /// </summary>
        /// <param name="i_libraryPath">ライブラリのパス</param>
        /// <param name="i_previewWindow">i_previewWindow</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="args">引数</param>
        public void ShowMessageBox(string i_libraryPath, DtPreviewWindow i_previewWindow, string i_messageId, params object[] args)
        {
            // Nothing is queued until SetWindow has stored a window, so messages sent earlier are
            // dropped.
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    // getPreviewWindow picks the main window or the related preview window; the
                    // result must also be a WPF Window, or no message is shown.
                    Window targetWindow = getPreviewWindow(i_previewWindow) as Window;
                    if (targetWindow != null)
                    {
                        try
                        {
                            // Every worker gets the same static list and lock, so messages shown
                            // from several calls are tracked in one shared list.
                            using (CDtShowMessageBackgroundWorker worker = new CDtShowMessageBackgroundWorker(s_messageShowingList, s_messageShowingListLock))
                            {
                                // The message data is built from the id and arguments on the UI
                                // thread, and the worker receives the window, the library path and
                                // that data packed as one object array.
                                worker.RunWorkerAsync(new object[] { targetWindow, i_libraryPath, CDtBrowserMessageBoxHelper.GetMessageData(i_messageId, args) });
                            }
                        }
                        catch (InvalidOperationException e)
                        {
                            // Only InvalidOperationException is caught and logged here; any other
                            // exception leaves the dispatched action.
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                });
                // BeginInvoke returns at once. The message is built and shown later, at Background
                // priority, after higher-priority dispatcher work.
                s_window.Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// <para>エディタストリップ情報用プロパティを更新します。</para>
        /// </summary>
        /// <param name="i_previewSettingData">PDFの表示設定データ</param>
        /// <param name="i_selectPages">選択しているページ配列</param>
        /// <param name="i_totalPage">全ページ数</param>
        /// <param name="i_angleType">Pdfのページ表示角度</param>
        /// <param name="i_previewWindow">i_previewWindow</param>
        public void UpdateProperty(CDtPreviewSettingData i_previewSettingData, IList<int> i_selectPages, int i_totalPage, int i_angleType, DtPreviewWindow i_previewWindow)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    // Window selection follows i_previewWindow: the main window or the related
                    // preview window. If that window is missing, the update is skipped.
                    IDtBrowserWindow previewWindow = getPreviewWindow(i_previewWindow);
                    if (previewWindow != null)
                    {
                        CDtPreviewPane pane = previewWindow.PreviewPaneControl as CDtPreviewPane;
                        if (pane != null)
                        {
                            // The angle arrives as a plain int from the remote side and is cast to
                            // DtRotateAngleType without a range check.
                            pane.Controller.SharingPreviewData(i_previewSettingData, i_selectPages, i_totalPage, (DtRotateAngleType)i_angleType);
                        }
                    }
                });
                // The shared data reaches the pane asynchronously, after the remote call has
                // returned.
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
        }

        /// <summary>
        /// <para>編集プレビュー用プロパティを更新します。</para>
        /// </summary>
        /// <param name="i_isEditPreview">編集プレビューかどうか</param>
        /// <param name="i_isModified">編集済かどうか</param>
        public void UpdateProperty(bool i_isEditPreview, bool i_isModified)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    // This overload always targets the main window's pane and never the separate
                    // preview window.
                    CDtPreviewPane pane = s_window.PreviewPaneControl as CDtPreviewPane;
                    if (pane != null)
                    {
                        if (s_windowViewModel != null)
                        {
                            // The editor host is hidden only when the edit-preview flag actually
                            // changes and the editor process is currently previewing. The message
                            // type is reset to None first.
                            if (s_windowViewModel.Status.IsEditPreview != i_isEditPreview)
                            {
                                if (pane.IsEditorProcessPreviewing)
                                {
                                    pane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.None);
                                    pane.EditorProcessHost.SetVisible(false);
                                }
                            }
                        }
                        // The args are always addressed to DtPreviewWindow.MainWindow and carry
                        // both flags the caller passed.
                        var args = new CDtPreviewArgs(DtPreviewRequest.PreviewEdit, DtPreviewWindow.MainWindow)
                        {
                            IsEditPreview = i_isEditPreview,
                            IsModified = i_isModified
                        };
                        pane.PreviewCommon.SetIsEditPreview(args);
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
        }

        /// <summary>
        /// <para>編集UNDO/REDO用プロパティを更新します。</para>
        /// </summary>
        /// <param name="i_undoRedoType">i_undoRedoType</param>
        public void UpdateProperty(DtUndoRedoType i_undoRedoType)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    CDtPreviewPane pane = s_window.PreviewPaneControl as CDtPreviewPane;
                    if (pane != null)
                    {
                        // The undo/redo state is handed to the main window pane's controller on
                        // the UI thread.
                        pane.Controller.SetUndoRedoType(i_undoRedoType);
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
        }

        /// <summary>
        /// <para>最大ズーム率更新用プロパティを更新します。</para>
        /// </summary>
        /// <param name="i_maxZoomRate">最大ズーム率</param>
        public void UpdateProperty(int i_maxZoomRate)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    CDtPreviewPane pane = s_window.PreviewPaneControl as CDtPreviewPane;
                    if (pane != null)
                    {
                        // The maximum zoom rate is applied to the main window pane only; without a
                        // CDtPreviewPane nothing happens.
                        pane.Controller.SetMaxZoomRate(i_maxZoomRate);
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
        }

        /// <summary>
        /// <para>表示メッセージテーブルを更新します。</para>
        /// </summary>
        /// <param name="i_displayType">i_displayType</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_previewWindow">i_previewWindow</param>
        public void DisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, DtPreviewWindow i_previewWindow)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    // The display type, file path and target window are passed as command
                    // arguments, and the command decides which pane shows the message.
                    s_windowViewModel.CommandPublisher.Execute(DtCommandId.PreviewDisplayMessageCommand, i_displayType, i_filePath, i_previewWindow);
                });
                // Render priority is higher than Background, so this message command runs before
                // Background work that is already queued by the other methods.
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Render, action);
            }
        }

        /// <summary>
        /// <para>自動でファイルリストビューを更新します。</para>
        /// </summary>
        /// <param name="i_libraryPath">i_libraryPath</param>
        /// <param name="i_autoUpdateType">i_autoUpdateType</param>
        public void AutoUpdateFileListView(string i_libraryPath, DtAutoUpdateType i_autoUpdateType)
        {
            if (s_window != null && s_windowViewModel != null)
            {
                Action action = new Action(() =>
                {
                    // This overload passes one library path; the overload below passes old and new
                    // paths under the same command id.
                    s_windowViewModel.CommandPublisher.Execute(DtCommandId.AutoUpdateFileListView, i_libraryPath, i_autoUpdateType);
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
        }

        /// <summary>
        /// <para>自動でファイルリストビューを更新します。</para>
        /// </summary>
        /// <param name="i_oldFilePath">i_oldFilePath</param>
        /// <param name="i_newFilePath">i_newFilePath</param>
        /// <param name="i_autoUpdateType">i_autoUpdateType</param>
        public void AutoUpdateFileListView(string i_oldFilePath, string i_newFilePath, DtAutoUpdateType i_autoUpdateType)
        {
            if (s_window != null && s_windowViewModel != null)
            {
                Action action = new Action(() =>
                {
                    // The command receives three arguments here instead of two, and the argument
                    // count tells the two forms apart.
                    s_windowViewModel.CommandPublisher.Execute(DtCommandId.AutoUpdateFileListView, i_oldFilePath, i_newFilePath, i_autoUpdateType);
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
            }
        }

        /// <summary>
        /// <para>ドラッグ中フラグをセットします。</para>
        /// </summary>
        /// <param name="i_dragging">true：ドラッグ中、false：ドラッグ中ではない</param>
        public void SetDragging(bool i_dragging)
        {
            if (s_windowViewModel != null)
            {
                // The flag is set directly on the calling thread and is not queued on the
                // Dispatcher.
                s_windowViewModel.Status.IsDoingDragDrop = i_dragging;
            }
        }

        /// <summary>
        /// <para>Pdfエリアで実行されたコマンドをWpf側で実行します。</para>
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        public void ExecutePdfCommand(int i_commandId)
        {
            if (s_windowViewModel != null)
            {
                Action action = new Action(() =>
                {
                    // Six command ids are routed to specific file-list, search-bar or
                    // property-pane commands, and each runs only if its CanExecute returns true.
                    // Any other id goes to the CommandPublisher, again gated by CanExecute.
                    if (i_commandId == (int)DtCommandId.SelectAll)
                    {
                        if (s_windowViewModel.FileListViewModel.SelectAllCommand.CanExecute(null))
                        {
                            s_windowViewModel.FileListViewModel.SelectAllCommand.Execute(null);
                        }
                    }
                    else if (i_commandId == (int)DtCommandId.FileListSelectNext)
                    {
                        if (s_windowViewModel.FileListViewModel.SelectNextCommand.CanExecute(null))
                        {
                            s_windowViewModel.FileListViewModel.SelectNextCommand.Execute(null);
                        }
                    }
                    else if (i_commandId == (int)DtCommandId.FileListSelectPrevious)
                    {
                        if (s_windowViewModel.FileListViewModel.SelectPreviousCommand.CanExecute(null))
                        {
                            s_windowViewModel.FileListViewModel.SelectPreviousCommand.Execute(null);
                        }
                    }
                    else if (i_commandId == (int)DtCommandId.EasySearchFocus)
                    {
                        if (s_windowViewModel.EasySearchBarViewModel.EasySearchFocusCommand.CanExecute(null))
                        {
                            s_windowViewModel.EasySearchBarViewModel.EasySearchFocusCommand.Execute(null);
                        }
                    }
                    else if (i_commandId == (int)DtCommandId.PropertyEdit)
                    {
                        if (s_windowViewModel.PropertyPaneViewModel.PropertyEditCommand.CanExecute(null))
                        {
                            s_windowViewModel.PropertyPaneViewModel.PropertyEditCommand.Execute(null);
                        }
                    }
                    else if (i_commandId == (int)DtCommandId.PropertyUndo)
                    {
                        if (s_windowViewModel.PropertyPaneViewModel.PropertyUndoCommand.CanExecute(null))
                        {
                            s_windowViewModel.PropertyPaneViewModel.PropertyUndoCommand.Execute(null);
                        }
                    }
                    else if (s_windowViewModel.CommandPublisher.CanExecute((DtCommandId)i_commandId))
                    {
                        // The int from the remote side is cast to DtCommandId; ids with no match
                        // are filtered out by CanExecute.
                        s_windowViewModel.CommandPublisher.Execute((DtCommandId)i_commandId);
                    }
                });
                // Input priority lets these commands run ahead of Background and Render work
                // queued by the other methods.
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// <para>出力バーのアイコンに対して、ショートカットキーに対応するコマンドを実行します。</para>
        /// </summary>
        /// <param name="i_id">StripItem.PropertyId（基本StripName）</param>
        public void ExecuteMovesShortcut(string i_id)
        {
            if (s_windowViewModel != null && s_logicViewModel != null)
            {
                Action action = new Action(() =>
                {
                    // The id is matched against the output bar's bound icons; an unknown id gives
                    // null, and then nothing runs.
                    var icon = s_windowViewModel.OutputBarViewModel.GetBindingIcon(i_id);
                    if (icon != null)
                    {
                        s_windowViewModel.CommandPublisher.Execute(DtCommandId.OutputIconExecute, icon);
                    }
                });
                // The icon lookup and the command both run later on the UI thread.
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// 編集モードのタブキー機能
        /// </summary>
        /// <param name="i_focusNavigationDirection">FocusNavigationDirection</param>
        /// <param name="i_previewWindow">i_previewWindow</param>
        public void SetTabOrder(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    IDtBrowserWindow previewWindow = getPreviewWindow(i_previewWindow);
                    if (previewWindow != null)
                    {
                        CDtPreviewPane pane = previewWindow.PreviewPaneControl as CDtPreviewPane;
                        if (pane != null)
                        {
                            // A TraversalRequest moves focus from the editor host border in the
                            // given direction, for example Next or Previous, so Tab leaves the
                            // embedded editor for the surrounding WPF controls.
                            TraversalRequest traversal = new TraversalRequest(i_focusNavigationDirection);
                            pane.EditorProcessHostBorder.MoveFocus(traversal);
                        }
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// WebBrowserプレビューのタブキー機能
        /// </summary>
        /// <param name="i_focusNavigationDirection">FocusNavigationDirection</param>
        /// <param name="i_previewWindow">i_previewWindow</param>
        public void SetTabOrderToWebBrowserProcessPreview(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    IDtBrowserWindow previewWindow = getPreviewWindow(i_previewWindow);
                    if (previewWindow != null)
                    {
                        CDtPreviewPane pane = previewWindow.PreviewPaneControl as CDtPreviewPane;
                        if (pane != null)
                        {
                            TraversalRequest traversal = new TraversalRequest(i_focusNavigationDirection);
                            // Same focus move as SetTabOrder, but starting from the web-browser
                            // preview host border.
                            pane.WebBrowserPreviewHostBorder.MoveFocus(traversal);
                        }
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// エディタのスクロールオフセット値の共有
        /// </summary>
        /// <param name="i_horizontalOffset">水平方向のスクロールオフセット</param>
        /// <param name="i_verticalOffset">垂直方向のスクロールオフセット</param>
        /// <param name="i_previewWindow">i_previewWindow</param>
        public void SharingOffset(double i_horizontalOffset, double i_verticalOffset, DtPreviewWindow i_previewWindow)
        {
            if (s_window != null)
            {
                // Unlike the other window updates, this one runs on the calling thread and is not
                // queued on the Dispatcher.
                IDtBrowserWindow previewWindow = getPreviewWindow(i_previewWindow);
                if (previewWindow != null)
                {
                    CDtPreviewPane pane = previewWindow.PreviewPaneControl as CDtPreviewPane;
                    if (pane != null)
                    {
                        // Both offsets are passed to the pane controller as received; there is no
                        // clamping here.
                        pane.Controller.SharingOffset(i_horizontalOffset, i_verticalOffset);
                    }
                }
            }
        }

        /// <summary>
        /// ズーム設定ダイアログ表示設定機能
        /// </summary>
        /// <param name="i_zoomSettingArgs">i_zoomSettingArgs</param>
        /// <exception cref="System.ArgumentNullException">引数にnullが指定された場合。</exception>
        public void ShowZoomSettingDialog(CDtZoomSettingArgs i_zoomSettingArgs)
        {
            if (i_zoomSettingArgs == null)
            {
                // A null argument is rejected before any window state is read.
                throw new ArgumentNullException(nameof(i_zoomSettingArgs));
            }

            if (s_window != null)
            {
                // The target view model is resolved on the calling thread; if none exists, nothing
                // is queued.
                IDtBrowserInnerViewModel windowVM = getPreviewWindowVM(i_zoomSettingArgs.PreviewWindow);
                if (windowVM != null)
                {
                    Action action = new Action(() =>
                    {
                        // Every zoom field is copied from the remote args into preview args.
                        // IsBrowserProcess is always false for requests arriving through this
                        // path.
                        var arg = new CDtPreviewArgs(DtPreviewRequest.SetZoomSettingDialogVisibility, i_zoomSettingArgs.PreviewWindow)
                        {
                            Zoom = i_zoomSettingArgs.ZoomValue,
                            ZoomType = i_zoomSettingArgs.ZoomType,
                            IsEnabledStandardView = i_zoomSettingArgs.IsUseStandardView,
                            StandardViewProspectZoom = i_zoomSettingArgs.StandardViewZoomValue,
                            IsEnabledStandardViewWidth = i_zoomSettingArgs.IsUseStandardViewWidth,
                            StandardViewWidthZoom = i_zoomSettingArgs.StandardViewWidthZoomValue,
                            IsBrowserProcess = false,
                        };
                        // The command is issued on the chosen window's own publisher, so the zoom
                        // dialog opens for that window.
                        windowVM.CommandPublisher.Execute(DtCommandId.CmdPreviewPaneZoomSetting, arg);
                    });
                    s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
                }
            }
        }

        /// <summary>
        /// メインウィンドウがアクティブ化判定機能(タイムアウトされる可能性があるのでDispatcherでラップ)
        /// </summary>
        /// <returns>アクティブ状態の場合はtrue 非アクティブ状態の場合はfalse</returns>
        public bool? IsMainWindowActive()
        {
            if (s_window != null)
            {
                // The activity check runs through the window's Dispatcher inside
                // ExecuteFunctionOfPossibleDeadlock. A null result is passed on as null, so
                // callers can tell "could not find out" apart from "inactive".
                CDtResultData isWindowActive = CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock(s_window.Dispatcher, new Func<CDtResultData>(this.IsWindowActive));
                if (isWindowActive == null)
                {
                    return null;
                }
                else if (isWindowActive.Result == DtResultType.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // With no window stored, the answer is false and not null.
                return false;
            }
        }

        /// <summary>
        /// 結果報告からのブラウザー起動時に、検索ウィンドウがアクティブ化判定機能(タイムアウトされる可能性があるのでDispatcherでラップ)
        /// </summary>
        /// <returns>アクティブ状態の場合はtrue 非アクティブ状態の場合はfalse</returns>
        public bool? IsSearchWindowActive()
        {
            if (s_window != null)
            {
                if (s_windowViewModel != null)
                {
                    // The dispatcher check runs only when a related preview window exists.
                    if (s_windowViewModel.GetRelatedWindow(DtBrowserType.PreviewWindow) != null)
                    {
                        // As in IsMainWindowActive, a null result from the deadlock-guarded call
                        // becomes null, and Success becomes true.
                        CDtResultData isWindowActive = CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock(s_window.Dispatcher, new Func<CDtResultData>(this.GetIsSearchWindowActive));
                        if (isWindowActive == null)
                        {
                            return null;
                        }
                        else if (isWindowActive.Result == DtResultType.Success)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            // This is reached when the view model is unset or no related preview window exists;
            // both give false.
            return false;
        }
        #endregion //IDtBrowserRemotoObjectInterface メンバ

        #region private関数
        /// <summary>
        /// 階層パスの展開処理実処理
        /// </summary>
        /// <param name="i_shortcutAddress">階層パス</param>
        /// <returns>階層パスが選択された場合はtrue、選択されなかった場合はfalse</returns>
        private bool addressExpand(List<string> i_shortcutAddress)
        {
            bool result;
            if (s_windowViewModel != null)
            {
                try
                {
                    // The AddressExpand command's bool result tells whether a location was
                    // selected.
                    result = s_windowViewModel.CommandPublisher.Execute(DtCommandId.AddressExpand, i_shortcutAddress);
                }
                catch (OperationCanceledException)
                {
                    // A cancelled expansion counts as not selected and is not passed on to the
                    // caller.
                    result = false;
                }
            }
            else
            {
                // Without a window view model, no command publisher is available.
                return false;
            }
            return result;
        }

        /// <summary>
        /// WPF側のWindowをActiveにする実処理
        /// </summary>
        /// <returns>DtResultType</returns>
        private DtResultType mainWindowActivate()
        {
            // When the window is unset the result is Failure, which differs from the Error
            // returned on license problems.
            if (s_window == null)
            {
                return DtResultType.Failure;
            }
            // A local copy is kept for the final SetForeground call.
            Window window = s_window;

            DtApplicationStatus applicationStatus = s_windowViewModel.ApplicationStatus;
            // The debug log settings are reloaded from the current status toward Visible before
            // any branch runs.
            CDtBrowserUtility.ReloadDebugLogIniFile(applicationStatus, DtApplicationStatus.Visible);
            // Collapsed means the window is resident but hidden. Activation then goes through
            // ShowMainWindowDelegate and not through Window.Show.
            if (DtApplicationStatus.Collapsed.Equals(applicationStatus))
            {
                CDtDefines.Logger.LogPerformanceStart("MainBrowser StartUp(Resident)");
                try
                {
                    // A missing delegate is only logged; the method still brings the window to the
                    // foreground and returns Success.
                    if (s_windowViewModel.MainBrowserController.ShowMainWindowDelegate == null)
                    {
                        CDtDefines.Logger.LogComment(
                            15u,
                            "s_window.ShowMainWindowDelegate is null. at {0}",
                            GetType().Name + "." + CIwLogger.GetMethodName("mainWindowActivate"));
                    }
                    else
                    {
                        // Browser settings are updated only if the change-check delegate exists
                        // and reports a change.
                        if (s_windowViewModel.MainBrowserController.GetIsBrowserSettingChangedDelegate != null
                            && s_windowViewModel.MainBrowserController.GetIsBrowserSettingChangedDelegate())
                        {
                            s_windowViewModel.MainBrowserController.UpdateBrowserSystemSettingDelegate();
                        }
                        // Annotation settings are reloaded before the window appears, so it opens
                        // with the current settings.
                        CDtAnnotationSystemSettingsManager.ReloadSettings(DtAnnotationSettingsLoadMode.Browser);
                        s_windowViewModel.MainBrowserController.ShowMainWindowDelegate();
                    }
                }
                catch (CDtBrowserLicenseException e)
                {
                    // A license failure returns Error before SetForeground, so the window is not
                    // brought forward.
                    CDtDefines.Logger.LogErrorException(e);
                    return DtResultType.Error;
                }
            }
            else if (DtApplicationStatus.Hidden.Equals(applicationStatus))
            {
                CDtDefines.Logger.LogPerformanceStart("MainBrowser StartUp(Show)");
                // The license check runs only when a license manager is present; without one the
                // window is shown unchecked.
                if (s_logicViewModel.LicenseManager != null)
                {
                    // The two flags are combined so that one call both validates the license and
                    // tries activation.
                    DtLicenseArgument licenseArgument = DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE | DtLicenseArgument.LICENSEFUNC_IVL_TRYACTIVATION;
                    CDtLicenseInfomation licenseInfo = s_logicViewModel.LicenseManager.IsValidLicense(licenseArgument);
                    if (!licenseInfo.Result)
                    {
                        // An invalid license stops the show step, and the method returns Error
                        // without showing the window.
                        return DtResultType.Error;
                    }
                    // The release-completed flag is cleared because the window is becoming active
                    // again.
                    s_logicViewModel.IsReleaseLicenseCompleted = false;
                    if (licenseInfo.LicenseType == AppCertConst.APPCERT_LICENSETYPE_SITE)
                    {
                        // Only site licenses put the customer name on the status bar.
                        s_windowViewModel.StatusBarViewModel.SetCustomer(licenseInfo.Customer);
                    }
                }
                // The closing flag is cleared and the file list is fully deselected before the
                // window is shown again.
                s_logicViewModel.ActionCommandInvoker.IsWindowClosing = false;
                CDtLogicViewModelUtility.UnselectAllFileList(s_windowViewModel);
                try
                {
                    // All three conditions are checked, including that the update delegate exists,
                    // before it is called.
                    if (s_windowViewModel.MainBrowserController.GetIsBrowserSettingChangedDelegate != null
                        && s_windowViewModel.MainBrowserController.GetIsBrowserSettingChangedDelegate()
                        && s_windowViewModel.MainBrowserController.UpdateBrowserSystemSettingDelegate != null)
                    {
                        s_windowViewModel.MainBrowserController.UpdateBrowserSystemSettingDelegate();
                    }
                    CDtAnnotationSystemSettingsManager.ReloadSettings(DtAnnotationSettingsLoadMode.Browser);
                    // Show makes the hidden window visible. An InvalidOperationException here is
                    // logged, and the method still resumes the output bar and returns Success.
                    s_window.Show();
                    CDtDefines.Logger.LogComment(
                        15u,
                        "Visibility of the browser mainWindow is changed to Visible. at {0}",
                        GetType().Name + "." + CIwLogger.GetMethodName("mainWindowActivate"));
                }
                catch (InvalidOperationException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                // The output bar controller is resumed after the window is shown, even if Show
                // threw.
                s_logicViewModel.OutputBarManager.Controller.Resume();
                CDtDefines.Logger.LogPerformanceEnd("MainBrowser StartUp(Show)");
            }
            // Every status that is neither Collapsed nor Hidden, such as an already visible
            // window, skips both branches and is only brought to the foreground.
            CDtCommonUIControlsUtility.SetForeground(window);
            return DtResultType.Success;
        }

        /// <summary>
        /// メインウィンドウがアクティブかどうかを取得します
        /// </summary>
        /// <returns>アクティブの場合はSuccess</returns>
        private CDtResultData IsWindowActive()
        {
            // If s_window is null, Result keeps whatever value a new CDtResultData starts with.
            CDtResultData result = new CDtResultData();
            try
            {
                if (s_window != null)
                {
                    // Window.IsActive is read on the thread that the deadlock-guarded helper uses.
                    if (s_window.IsActive)
                    {
                        result.Result = DtResultType.Success;
                    }
                    else
                    {
                        result.Result = DtResultType.Error;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException while reading the state is reported as Error, the
                // same as an inactive window.
                result.Result = DtResultType.Error;
            }
            return result;
        }

        /// <summary>
        /// 関連ウィンドウがアクティブかどうかを取得します
        /// </summary>
        /// <returns>アクティブの場合はSuccess</returns>
        private CDtResultData GetIsSearchWindowActive()
        {
            CDtResultData result = new CDtResultData();
            try
            {
                if (s_windowViewModel != null)
                {
                    // A missing related window and an inactive one both give Error.
                    Window relatedWindow = s_windowViewModel.GetRelatedWindow(DtBrowserType.PreviewWindow);
                    if (relatedWindow != null && relatedWindow.IsActive)
                    {
                        result.Result = DtResultType.Success;
                    }
                    else
                    {
                        result.Result = DtResultType.Error;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                result.Result = DtResultType.Error;
            }
            return result;
        }

        /// <summary>
        /// WPFのWindowを取得します
        /// </summary>
        /// <param name="i_previewWindow">i_previewWindow</param>
        /// <returns>WPFのWindow</returns>
        private static IDtBrowserWindow getPreviewWindow(DtPreviewWindow i_previewWindow)
        {
            IDtBrowserWindow window = null;

            // Both statics must be set; otherwise null is returned for either window type.
            if (s_window != null && s_windowViewModel != null)
            {
                // MainWindow maps to s_window. Any other value maps to the related preview window,
                // which becomes null if it is absent or does not implement IDtBrowserWindow.
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    window = s_window;
                }
                else
                {
                    window = s_windowViewModel.GetRelatedWindow(DtBrowserType.PreviewWindow) as IDtBrowserWindow;
                }
            }

            return window;
        }

        /// <summary>
        /// WPFのWindowのビューモデルを取得します
        /// </summary>
        /// <param name="i_previewWindow">i_previewWindow</param>
        /// <returns>WPFのWindowのビューモデル</returns>
        private static IDtBrowserInnerViewModel getPreviewWindowVM(DtPreviewWindow i_previewWindow)
        {
            IDtBrowserInnerViewModel vm = null;

            // Only the window view model is needed here; the window itself is not checked.
            if (s_windowViewModel != null)
            {
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    vm = s_windowViewModel;
                }
                else
                {
                    // Non-main values resolve to the related preview view model; the cast gives
                    // null if that view model does not implement IDtBrowserInnerViewModel.
                    vm = s_windowViewModel.GetRelatedViewModel(DtBrowserType.PreviewWindow) as IDtBrowserInnerViewModel;
                }
            }

            return vm;
        }

        #endregion //private関数

        #region delegate
        /// <summary>
        /// フォルダショートカット処理をショートカットファイルメソッドに委譲するデリゲート
        /// </summary>
        /// <param name="i_shortcutAddress">階層パス</param>
        /// <returns>階層パスが選択された場合はtrue、選択されなかった場合はfalse</returns>
        private delegate bool AddressExpandDelegate(List<string> i_shortcutAddress);

        /// <summary>
        /// MainWindowActivate処理をショートカットファイルメソッドに委譲
        /// </summary>
        /// <returns>true:成功 false:失敗</returns>
        private delegate DtResultType MainWindowActivateDelegate();

        /// <summary>
        /// cabinetファイルメソッドに委譲するデリゲート
        /// </summary>
        /// <param name="i_iwrFilePath">.iwrファイルパス</param>
        /// <returns>cabinetが選択された場合はtrue、選択されなかった場合はfalse</returns>
        private delegate bool ShortcutCabinetEntryDelegate(string i_iwrFilePath);
        #endregion // delegate

        #region 情報報告地震通知用
        /// <summary>
        /// 編集モードを開始します。
        /// </summary>
        public void EditStart()
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    // The view model is read from DataContext as the base type and not from
                    // s_windowViewModel.
                    CDtWindowViewModelBase vm = s_window.DataContext as CDtWindowViewModelBase;
                    if (vm != null)
                    {
                        // Edit mode is started through the view model's command publisher on the
                        // UI thread.
                        vm.CommandPublisher.Execute(DtCommandId.DtFunc_PreviewEditStart);
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// 編集モードを終了します。
        /// </summary>
        /// <param name="i_previewEditArgs">プレビュー編集定義引数</param>
        public void Edit(CDtPreviewEditArgs i_previewEditArgs)
        {
            if (s_window != null)
            {
                Action action = new Action(() =>
                {
                    // 外部起動の時はブラウザーを終了する。
                    if (i_previewEditArgs != null && i_previewEditArgs.IsClose)
                    {
                        // When IsClose is set, the external main window is closed and the edit-end
                        // command is skipped.
                        CDtMainBrowser.closeExternalMainWindow(DtShutdownType.ThereforeViewerClose);
                        return;
                    }

                    CDtWindowViewModelBase vm = s_window.DataContext as CDtWindowViewModelBase;
                    if (vm != null)
                    {
                        // The edit-end command receives true and the edit args; null args are
                        // passed through unchanged.
                        vm.CommandPublisher.Execute(DtCommandId.DtFunc_PreviewEditEnd, true, i_previewEditArgs);
                    }
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// 返信番号の設定XMLを作成します。
        /// </summary>
        /// <param name="i_replyNumberXmlPath">返信番号XMLファイルを作成するフォルダのパス</param>
        /// <param name="i_exportPageFilePath">書き出しページ設定ファイルのフルパス</param>
        /// <returns>返信番号XMLファイルパス</returns>
        public string CreateReplyNumberXmlFile(string i_replyNumberXmlPath, string i_exportPageFilePath)
        {
            string result = null;

            if (s_windowViewModel != null)
            {
                // The cabinet comes first from the logical root of the selected navigation node,
                // if there is one.
                CDtCabinet cabinet = null;
                var navigationNode = s_windowViewModel.Status.SelectedNavigationNode;
                if (navigationNode.LogicalRootNode != null)
                {
                    cabinet = navigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                }
                IList<IDtViewItemInfo> selectedList = new List<IDtViewItemInfo>();

                foreach (var item in s_windowViewModel.Status.SelectedFileListItems)
                {
                    // The type checks use exact types, so subclasses of these wrappers are not
                    // collected.
                    if (typeof(CDtFileItemWrapper).Equals(item.GetType()) || typeof(CDtFolderItemWrapper).Equals(item.GetType()))
                    {
                        selectedList.Add(item);
                    }
                    else if (typeof(CDtCabinet).Equals(item.GetType()) || typeof(CDtCategory).Equals(item.GetType()))
                    {
                        // A selected cabinet or category replaces the cabinet from navigation, and
                        // the last such item wins. If the "as" cast gives null, no XML is created.
                        cabinet = item as CDtCabinet;
                        selectedList.Add(item);
                    }
                }

                if (cabinet != null)
                {
                    try
                    {
                        // The selected items, the logic view model and both paths are handed to
                        // the XML builder, whose return value is the file path.
                        result = CDtReplyNumberCommon.CreateReplyNumberXml(cabinet, s_logicViewModel.CabinetPlugInDataManager, selectedList, s_logicViewModel, i_replyNumberXmlPath, true, false, i_exportPageFilePath);
                    }
                    catch (CIwException e)
                    {
                        // A CIwException is logged and the method returns null, as it does when no
                        // cabinet was found.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Wpf側のウインドウにマウスカーソルを設定します
        /// </summary>
        /// <param name="i_settingCursor">設定するカーソルの種類 ※行間検出機能のエディタ連携シーケンスの「02.ドラッグ開始～03.ドロップ終了」区間のエディタ出力カーソルタイプ名で対応</param>
        public void SetMouseCursor(string i_settingCursor)
        {
            if (s_window != null)
            {
                // A null cursor is the default, so any other name, such as "No", clears an earlier
                // override.
                Cursor settingCursor = null;
                // Names are compared case-insensitively with the WPF cursor names, so "wait" and
                // "WAIT" both select Cursors.Wait.
                if (!string.IsNullOrEmpty(i_settingCursor))
                {
                    // カーソルタイプが「Wait」もしくは「AppStarting」の場合は、WPFにカーソル設定を反映(「No」の場合は何もしない)
                    if (Cursors.Wait.ToString().Equals(i_settingCursor, StringComparison.OrdinalIgnoreCase))
                    {
                        settingCursor = Cursors.Wait;
                    }
                    else if (Cursors.AppStarting.ToString().Equals(i_settingCursor, StringComparison.OrdinalIgnoreCase))
                    {
                        settingCursor = Cursors.AppStarting;
                    }
                }
                // The cursor is chosen on the calling thread and assigned to the window on the UI
                // thread.
                var action = new Action(() =>
                {
                    s_window.Cursor = settingCursor;
                });
                s_window.Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// 更新日付・ファイルサイズ確認サーバ通信機能
        /// </summary>
        /// <param name="i_libraryFilePath">実ライブラリファイルパス指定はNG</param>
        /// <returns>更新日付・ファイルサイズ確認サーバ通信機能結果データ</returns>
        public CDtIpcResultData CheckCacheDateTime(string i_libraryFilePath)
        {
            CDtIpcResultData result = new CDtIpcResultData();
            // Result None is returned unchanged on every early exit below.
            result.Result = DtResultType.None;

            if (string.IsNullOrEmpty(i_libraryFilePath))
            {
                return result;
            }

            if (s_windowViewModel == null)
            {
                return result;
            }

            CDtCabinet cabinet = null;
            var navigationNode = s_windowViewModel.Status.SelectedNavigationNode;
            if (navigationNode.LogicalRootNode != null)
            {
                cabinet = navigationNode.LogicalRootNode.ViewItem as CDtCabinet;
            }

            if (cabinet == null)
            {
                return result;
            }

            CDtFileItemWrapper selectedFileItem = null;
            // The check runs only when exactly one item is selected, and that item must be a file
            // wrapper with an address.
            if (s_windowViewModel.Status.SelectedFileListItems.Count == 1)
            {
                selectedFileItem = s_windowViewModel.Status.SelectedFileListItems[0] as CDtFileItemWrapper;
            }

            if (selectedFileItem == null || string.IsNullOrEmpty(selectedFileItem.Address))
            {
                return result;
            }

            // Both paths go through the same separator handling before a case-insensitive
            // comparison, so a request for a file that is not the selected one returns None.
            string path = CDtBrowserPathUtility.ConcatSeparator(i_libraryFilePath);
            string address = CDtBrowserPathUtility.ConcatSeparator(selectedFileItem.Address);

            if (!path.Equals(address, StringComparison.OrdinalIgnoreCase))
            {
                return result;
            }

            try
            {
                // The cabinet checks the cached file's date and size, and only the result type is
                // copied into the IPC result.
                var r = cabinet.CheckCacheModifiedAndSize(selectedFileItem);

                if (r != null)
                {
                    result.Result = r.Result;
                }
            }
            catch (CIwException e)
            {
                // A CIwException is logged and None is returned.
                CDtDefines.Logger.LogErrorException(e);
            }
            return result;
        }

        /// <summary>
        /// セッション共有機能でDataObjectExの設定を使用するか判定します
        /// </summary>
        /// <param name="i_libraryFilePath">実ライブラリファイルパス指定はNG</param>
        /// <returns>true 使用する false 通常のDataObject</returns>
        public bool IsNeedUseDataObjectEx(string i_libraryFilePath)
        {
            if (s_windowViewModel != null)
            {
                // Exactly one selected item is required; otherwise the normal DataObject is used.
                if (s_windowViewModel.Status.SelectedFileListItems.Count == 1)
                {
                    CDtCabinet cabinet = null;
                    var navigationNode = s_windowViewModel.Status.SelectedNavigationNode;
                    if (navigationNode.LogicalRootNode != null)
                    {
                        cabinet = navigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                    }

                    if (cabinet != null)
                    {
                        // Only cabinets flagged as Therefore libraries use DataObjectEx.
                        if (cabinet.IsThereforeLibrary)
                        {
                            // The comparison uses IdLocation, but the log line prints Address.
                            if (!s_windowViewModel.Status.SelectedFileListItems[0].IdLocation.Equals(i_libraryFilePath, StringComparison.OrdinalIgnoreCase))
                            {
                                CDtDefines.Logger.LogError("Address mismatch:i_libraryFilePath={0} selected={1}", i_libraryFilePath, s_windowViewModel.Status.SelectedFileListItems[0].Address);
                                return false;
                            }
                            // True is returned only when one item is selected, the cabinet is a
                            // Therefore library, and the paths match.
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 書き出しボタン押下で、ダイアログ表示のたびに選択行が変わっている場合があるのでその対策用。
        /// 表示時の行の位置と、ファイル選択時の行の位置に単拷じならOKとします。
        /// </summary>
        /// <param name="i_libraryFilePath">実ライブラリファイルパス</param>
        /// <param name="i_filePath">書き出そうとしているファイルパス</param>
        /// <param name="i_useSummary">概要帳票を使うときはtrue、使用しないならfalse</param>
        /// <returns>書き出し先に指定できるファイル名</returns>
        public string GetExportFileLeafName(string i_libraryFilePath, string i_filePath, bool i_useSummary)
        {
            if (s_windowViewModel != null)
            {
                if (s_windowViewModel.Status.SelectedFileListItems.Count == 1)
                {
                    CDtCabinet cabinet = null;
                    var navigationNode = s_windowViewModel.Status.SelectedNavigationNode;
                    if (navigationNode.LogicalRootNode != null)
                    {
                        cabinet = navigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                    }

                    if (cabinet != null)
                    {
                        if (cabinet.IsThereforeLibrary)
                        {
                            if (!s_windowViewModel.Status.SelectedFileListItems[0].IdLocation.Equals(i_libraryFilePath, StringComparison.OrdinalIgnoreCase))
                            {
                                CDtDefines.Logger.LogError("Address mismatch:i_libraryFilePath={0} selected={1}", i_libraryFilePath, s_windowViewModel.Status.SelectedFileListItems[0].Address);
                                // A path mismatch returns an empty string instead of a file name.
                                return string.Empty;
                            }

                            // The system setting can force summary-based names even when the
                            // caller passes false.
                            DtExportFileNameType exportFileNameType = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;

                            if (i_useSummary || exportFileNameType == DtExportFileNameType.DtExportExportSummary)
                            {
                                CDtFileItemWrapper fileItem = s_windowViewModel.Status.SelectedFileListItems[0] as CDtFileItemWrapper;
                                // The summary name is built from the cabinet, the selected file
                                // and the directory of i_filePath.
                                return CDtCabinetPropertyCommon.CreateSummaryFileLeafName(cabinet, fileItem, Path.GetDirectoryName(i_filePath));
                            }
                        }
                    }
                }
            }
            // The fallback is the plain leaf name; for example "C:\out\doc.pdf" gives "doc.pdf".
            return Path.GetFileName(i_filePath);
        }

        /// <inheritdoc />
        public override object InitializeLifetimeService()
        {
            // In .NET Remoting a null lease means the lease never expires, so remote proxies to
            // this object stay valid for the life of the process.
            return null;
        }

        /// <summary>
        /// シェル拡張ドラッグのソーストィンのフォルダ属性を取得する
        /// </summary>
        /// <returns>string配列{lib種別(固定文字列), lib,ルートフォルダーのアドレス}</returns>
        public string[] GetSelectedDirectoryInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName("GetSelectedDirectoryInfo"));

                // Null is returned when SetWindow has not stored both the window and its view
                // model.
                if (s_window == null || s_windowViewModel == null)
                {
                    return null;
                }

                // GetApplicationStatus makes its own Agent call; only a Visible window supplies
                // directory info.
                if (this.GetApplicationStatus() != DtApplicationStatus.Visible)
                {
                    return null;
                }

                // Slot 0 holds the library kind, slot 1 the folder address and slot 2 the root
                // node address.
                string[] libraryInfo = new string[3];

                // The lambda replaces the captured array with null on any failed check, and the
                // method returns whatever the variable holds after Invoke.
                s_logicViewModel.Agent.Invoke(new Action(() =>
                {
                    // The ESearch tab never provides a directory.
                    if (s_windowViewModel.Status.SelectedNavigationTab.Id.Equals(DtTabId.ESearch))
                    {
                        libraryInfo = null;
                        return;
                    }
                    libraryInfo[0] = "CabinetPlugIn";

                    var selectedNavigationNode = s_windowViewModel.Status.SelectedNavigationNode;

                    if (selectedNavigationNode == null)
                    {
                        libraryInfo = null;
                        return;
                    }

                    var viewItem = selectedNavigationNode.ViewItem;
                    if (viewItem == null)
                    {
                        libraryInfo = null;
                        return;
                    }

                    string address = viewItem.Address;
                    if (string.IsNullOrEmpty(address))
                    {
                        libraryInfo = null;
                        return;
                    }

                    // Folders that cannot take hot-folder sends give null instead of a partly
                    // filled array.
                    if (viewItem.CanHotFolderSend == false)
                    {
                        libraryInfo = null;
                        return;
                    }

                    // The selected folder's address is stored after separator handling.
                    libraryInfo[1] = CDtBrowserPathUtility.ConcatSeparator(address);

                    // libraryの角括弧に入っている文字列の取得
                    string libShowName = selectedNavigationNode.RootNode.ViewItem.Address;
                    // An empty root address also voids the whole result.
                    if (string.IsNullOrEmpty(libShowName))
                    {
                        libraryInfo = null;
                        return;
                    }

                    libraryInfo[2] = libShowName;
                }));

                return libraryInfo;
            }
            catch (Exception e)
            {
                // Any exception is logged and turned into null, so the caller never receives an
                // exception from this method.
                CDtDefines.Logger.LogErrorException(e);
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName("GetSelectedDirectoryInfo"));
            }
        }

        /// <summary>
        /// cabinet候補選択処理実処理
        /// </summary>
        /// <param name="i_iwrFilePath">.iwrファイルパス</param>
        /// <returns>bool</returns>
        private bool cabinetEntry(string i_iwrFilePath)
        {
            try
            {
                bool result = false;
                if (s_logicViewModel != null)
                {
                    // The .iwr path is stored on the controller before the ShortcutCabinet command
                    // runs.
                    s_logicViewModel.Agent.MainBrowserController.TempIwrFilePath = i_iwrFilePath;
                    s_logicViewModel.Execute(new CDtCommandParameter(DtCommandId.ShortcutCabinet));
                    // True only means the command was issued without cancellation; it says nothing
                    // about what the command did.
                    result = true;
                }
                return result;
            }
            catch (OperationCanceledException)
            {
                // A cancelled command returns false.
                return false;
            }
        }

        #endregion // 情報報告地震通知用

        #region iViewerからの呼出し

        /// <summary>
        /// iViewerからのリボンキーの指示を実施します。
        /// </summary>
        public void OpenRibbonKeyTip()
        {
            // BeginInvoke without a priority queues at Normal priority.
            s_window.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    try
                    {
                        s_window.Focus();
                        // SendKeys uses "%" for the Alt key. The window is focused first so that
                        // the keystroke reaches it, and SendWait waits until the keystroke has
                        // been processed.
                        System.Windows.Forms.SendKeys.SendWait("%");
                    }
                    catch (Exception e)
                    {
                        // InvalidOperationException is dropped silently, while every other
                        // exception is logged.
                        if (e is InvalidOperationException == false)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
               }));
        }

        /// <summary>
        /// iViewerからのショートカットキーキーの指示を実施します。
        /// </summary>
        public void OpenShortcutKeyTip()
        {
            if (s_window != null && s_window.OutputBar != null)
            {
                Action action = new Action(() =>
                {
                    // The shortcut key tips and the output popup are opened together on the UI
                    // thread.
                    s_window.OutputBar.OpenShortcutKeyTip();
                    s_window.Ribbon.SwitchOutputPopup(true);
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }

        /// <summary>
        /// iViewerからのショートカットキーキーの指示を閉じます。
        /// </summary>
        public void CloseShortcutKeyTip()
        {
            if (s_window != null && s_window.OutputBar != null)
            {
                Action action = new Action(() =>
                {
                    // Mirrors OpenShortcutKeyTip: the key tips are closed and the output popup is
                    // switched off.
                    s_window.OutputBar.CloseShortcutKeyTip();
                    s_window.Ribbon.SwitchOutputPopup(false);
                });
                s_window.Dispatcher.BeginInvoke(DispatcherPriority.Input, action);
            }
        }
        #endregion // iViewerからの呼出し
    }
}
