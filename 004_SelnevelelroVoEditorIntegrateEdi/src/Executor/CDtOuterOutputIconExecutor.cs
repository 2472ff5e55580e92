/*
 * Runs the editor's outer-output icon commands: creating, editing (full, or name and colour),
 * removing and running an icon, each paired with a Can... method that decides whether the command
 * is enabled. The work itself goes to the OuterOutputIconManagerWrapper reached through the editor
 * parameter's CommonStatusViewModel. This class keeps the bound icon collection in step and
 * carries the command, context resources and description over onto edited data. Running an icon
 * fixes the current edit, checks pages, builds file data, calls PreExecute and saves, then hands a
 * document-release delegate to the wrapper, which may close the document and, through it, the
 * editor window. Dispose drops all four references, after which every Can... method returns false.
 */
using Selnevel.elroVo.CommonUI.Controls;
using System.Windows.Controls.Ribbon;

using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Reflection;
using Selnevel.elroVo.Editor.Integrate.Common;
using System.Windows;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.Data; 
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// アウター出力アイコン機能(高度)実行
    /// </summary>
    internal class CDtOuterOutputIconExecutor: IDisposable
    {

        #region Fields
        /// <summary>エディタ起動パラメータ</summary>
        private CDtEditorParameter m_editorParameter;
        /// <summary>ファイルロック排他処理コールバック</summary>
        private EndFileLockControlCallback m_EndFileLockControlCallback;
        /// <summary>保存実行</summary>
        private CDtSaveExecutor m_SaveExecutor;
        /// <summary>クローズ実行</summary>
        private CDtCloseExecutor m_CloseExecutor;
        /// <summary>
        /// Set in the finally block of Dispose, so the object counts as disposed even if clearing
        /// the references throws, and later calls skip the cleanup.
        /// </summary>
        private bool m_disposed = false;

        #endregion

        /// <summary>
        /// Stores the collaborators without checking them. The editor parameter is used for every
        /// view-model access, the callback runs after the document is closed, the save executor is
        /// used when running and checking, and the close executor shuts the window.
        /// </summary>
        internal CDtOuterOutputIconExecutor(CDtEditorParameter i_editorParameter, EndFileLockControlCallback endFileLockControlCallback, CDtSaveExecutor saveExecutor, CDtCloseExecutor closeExecutor)
        {
            this.m_editorParameter = i_editorParameter;
            this.m_EndFileLockControlCallback = endFileLockControlCallback;
            this.m_SaveExecutor = saveExecutor;
            this.m_CloseExecutor = closeExecutor;
        }

        public void Dispose()
        {
            // Clears the references through the private overload, then removes the object from the
            // finalization queue.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call clears the references; a repeated call goes straight to the finally
        /// block, which logs the function end again without a matching start entry.
        /// </summary>
        private void Dispose(bool i_disposeManaged) 
        {
            try
            {
                if (!m_disposed)
                {
                    CDtDefines.Logger.LogFunctionStart(
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    // With this reference cleared, each Can... method fails its first null check
                    // and returns false, so bound commands become disabled after disposal.
                    this.m_editorParameter = null;
                    this.m_EndFileLockControlCallback = null;
                    this.m_SaveExecutor = null;
                    this.m_CloseExecutor = null;
                }
            }
            finally
            {
                m_disposed = true;
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region "アウター出力アイコン編集"

        /// <summary>
        /// アウター出力アイコン編集を実行します。
        /// </summary>
        /// <param name="i_parameter"></param>
        internal void EditOuterOutputIconExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // Edit commands arrive wrapped in CDtTriggerActionCommandArgs, whose
                // CommandParameter holds the icon data the user acted on.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;

                // カスタムアイコンデータ
                CDtOuterOutputIconData buttonData = args.CommandParameter as CDtOuterOutputIconData;
                // マウスカーソルのリセット
                System.Windows.Input.Mouse.OverrideCursor = null;


                // コマンドを取得
                ICommand command = buttonData.Command;
                // The Collection<T> constructor wraps the given list rather than copying it. This
                // keeps a reference to the icon's context resources, which the wrapper's returned
                // data does not carry, so they can be added back below.
                Collection<String> contextResource = new Collection<String>(buttonData.ContextResourceList);
                // The command and description are read before the edit for the same reason: they
                // are written onto the new data afterwards.
                string description = buttonData.Description;

                // 編集処理
                CDtOuterOutputIconData newButtonData = this.m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.EditOuterOutputIcon(buttonData);

                // When the wrapper returns null, buttonData is left exactly as it was and nothing
                // is copied.
                if (newButtonData != null)
                {
                    // コマンドを引き継ぎます
                    newButtonData.Command = command;
                    // コンテキストリソースを引き継ぎます
                    foreach (var context in contextResource)
                    {
                        // Each saved context resource is appended to the new data's list, so
                        // resources the new data already holds stay in front of them.
                        newButtonData.ContextResourceList.Add(context);
                    }
                    // 説明を引き継ぎます
                    newButtonData.Description = description;


                    // The edited values are copied onto the existing buttonData instead of
                    // replacing it in the collection, so the entry already in
                    // OuterOutputIconDataCollection is updated in place.
                    newButtonData.CopyTo(buttonData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アウター出力アイコン編集が可能か否かを示す値を返します。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        internal bool CanEditOuterOutputIconExecute(object parameter)
        {
            // Returns true only when the parameter and view model exist, the icon collection is
            // non-null with at least one entry, and the edition is standard. Any failing test
            // gives false.
            bool ret = true;

            // The view-model null check must come first, because the else-if branch dereferences
            // CommonStatusViewModel and its wrapper.
            if ((m_editorParameter == null) || m_editorParameter.CommonStatusViewModel == null)
            {
                ret = false;
            }
            else if ((m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection == null ) || 
                    (m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.Count == 0 ||
                    (m_editorParameter.CommonStatusViewModel.IsStandardEdition == false)))
            {
                ret = false;
            }
            return ret;
        }
        #endregion

        #region "アウター出力アイコン編集(色)"

        /// <summary>
        /// アウター出力アイコン編集を実行します。
        /// </summary>
        /// <param name="i_parameter"></param>
        internal void EditOuterOutputIconColorExecute(object i_parameter)
        {
            // Follows the same path as the full edit, but calls the wrapper's name-and-colour edit
            // instead.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // Expects the same CDtTriggerActionCommandArgs wrapping as the full edit, with the
                // icon data in CommandParameter.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;

                // カスタムアイコンデータ
                CDtOuterOutputIconData buttonData = args.CommandParameter as CDtOuterOutputIconData;
                // マウスカーソルのリセット
                System.Windows.Input.Mouse.OverrideCursor = null;

                // コマンドを取得
                ICommand command = buttonData.Command;
                // Wraps the current context-resource list so the resources can be re-attached to
                // the returned data, as in the full edit.
                Collection<String> contextResource = new Collection<String>(buttonData.ContextResourceList);
                string description = buttonData.Description;


                // 編集(名前・色)処理
                CDtOuterOutputIconData newButtonData = this.m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.EditOuterOutputIconColor(buttonData);

                // A null result leaves the original icon data unchanged.
                if (newButtonData != null)
                {
                    // コマンドを引き継ぎます
                    newButtonData.Command = command;
                    // コンテキストリソースを引き継ぎます
                    foreach (var context in contextResource)
                    {
                        newButtonData.ContextResourceList.Add(context);
                    }
                    // 説明を引き継ぎます
                    newButtonData.Description = description;

                    // Copies the renamed or recoloured values back into the original instance held
                    // by the collection.
                    newButtonData.CopyTo(buttonData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アウター出力アイコン編集が可能か否かを示す値を返します。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        internal bool CanEditOuterOutputIconColorExecute(object parameter)
        {
            // Uses the same conditions as the full edit check: parameter, view model, a non-empty
            // icon collection and the standard edition.
            bool ret = true;

            if ((m_editorParameter == null) || m_editorParameter.CommonStatusViewModel == null)
            {
                ret = false;
            }
            else if ((m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection == null) ||
                 (m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.Count == 0 ||
                 (m_editorParameter.CommonStatusViewModel.IsStandardEdition == false)))
            {
                ret = false;
            }
            return ret;
        }
        #endregion

        #region "アウター出力アイコン削除"

        /// <summary>
        /// アウター出力アイコン削除を実行します。
        /// </summary>
        /// <param name="i_parameter"></param>
        internal void RemoveOuterOutputIconExecute(object i_parameter)
        {
            // Removal has two steps: the wrapper removes the icon, then this method removes the
            // matching entry from the bound collection.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;

                // カスタムアイコンデータ
                CDtOuterOutputIconData buttonData = args.CommandParameter as CDtOuterOutputIconData;

                // The position is read before the wrapper is called, and the collection entry is
                // later removed by that position. For example, an icon at position 2 gives
                // RemoveAt(2) once the wrapper reports success.
                int index = m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.IndexOf(buttonData);
                // マウスカーソルのリセット
                System.Windows.Input.Mouse.OverrideCursor = null;
                
                // The wrapper only reports success or failure. The collection is left untouched
                // when it returns false.
                bool ret = m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.RemoveOuterOutputIcon(buttonData);

                if (ret)
                {
                    // アウター出力アイコンのリストから削除
                    m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.RemoveAt(index);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アウター出力アイコン削除が可能か否かを示す値を返します。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        internal bool CanRemoveOuterOutputIconExecute(object parameter)
        {
            // Removal is allowed under the same conditions as editing, so an empty collection
            // disables it.
            bool ret = true;

            if ((m_editorParameter == null) || m_editorParameter.CommonStatusViewModel == null)
            {
                ret = false;
            }
            else if ((m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection == null) ||
                 (m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.Count == 0 ||
                 (m_editorParameter.CommonStatusViewModel.IsStandardEdition == false)))
            {
                ret = false;
            }
            return ret;
        }

        #endregion

        #region "アウター出力アイコン作成"

        /// <summary>
        /// アウター出力アイコン生成を実行します。
        /// </summary>
        /// <param name="i_parameter"></param>
        internal void CreateOuterOutputIconExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // For creation, CommandParameter carries an icon type rather than icon data.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;

                // The cast unboxes CommandParameter to DtOutputIconType; a boxed value of any
                // other type throws InvalidCastException here.
                DtOutputIconType outputIconType = (DtOutputIconType)args.CommandParameter;

                // マウスカーソルのリセット
                System.Windows.Input.Mouse.OverrideCursor = null;

                // アウター出力アイコン作成
                CDtOuterOutputIconData outeroutputIconData =  m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.CreateOuterOutputIcon(outputIconType);

                // When the wrapper returns null, no entry is added. Otherwise the new data is
                // appended at the end of the collection, which also makes the edit and remove
                // checks pass once it holds an entry.
                if (outeroutputIconData != null)
                {
                    // アウター出力アイコンのリストに登録
                    m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.Add(outeroutputIconData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アウター出力アイコン生成が可能か否かを示す値を返します。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        internal bool CanCreateOuterOutputIconExecute(object parameter)
        {
            // Starts false and becomes true only when the parameter, view model and standard
            // edition are all present and the wrapper's CanCreateOuterOutputIcon agrees.
            bool ret = false;

            if (m_editorParameter != null && m_editorParameter.CommonStatusViewModel != null &&
                m_editorParameter.CommonStatusViewModel.IsStandardEdition)
            {
                // Unlike the other checks, this one does not look at the collection's count, so
                // creation is possible while the list is empty.
                bool newOuterOutputIcon = m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.CanCreateOuterOutputIcon();

                if (newOuterOutputIcon)
                {
                    ret = true;
                }
            }

            return ret;
        }
        #endregion        

        #region アウター出力
        /// <summary>
        /// アウター出力実行
        /// </summary>
        internal void OuterOutputIconExecute(object i_parameter)
        {
            // The OuterOutputIconProcessing flag set at the start is cleared in the finally block,
            // so every early return below still resets it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);

                // 処理中
                this.m_editorParameter.CommonStatusViewModel.OuterOutputIconProcessing = true;

                // マウスカーソルのリセット
                System.Windows.Input.Mouse.OverrideCursor = null;

                // アウター出力アイコン設定データ取得 
                CDtOuterOutputIconData buttonData = null;

                // The parameter may be either trigger args wrapping the icon data or the icon data
                // itself; both forms are accepted.
                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                if (args != null)
                {
                    buttonData = args.CommandParameter as CDtOuterOutputIconData;
                }
                else
                {
                    buttonData = i_parameter as CDtOuterOutputIconData;
                }

                //編集終了処理を実施
                var fixResult = m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.FixEditing();
                // When FixEditing reports Cancel, nothing is output. The return still runs the
                // finally block, which clears the processing flag.
                if (fixResult.HasFlag(DtFixEditingResult.Cancel))
                {
                    //Cancelなら処理しない
                    return;
                }
                // The document view model is read only after FixEditing, because finishing the
                // edit can change the document being checked below.
                CDtDocumentViewModel viewModel = this.m_editorParameter.CommonStatusViewModel.DocumentViewModel;

                // 編集終了処理後にこの検査をしないと本来処理対象となるファイルの
                // パレットを削除した場合に不要な警告メッセージが出力されてしまう
                if (viewModel.SaveFilePath.IsMatchExtension(".pdf")
                    || string.IsNullOrWhiteSpace(viewModel.SaveFilePath))
                {
                    // ページが無い場合は警告
                    if (viewModel.PageCount == 0)
                    {
                        // Shows warning MG_ITE_0148 when the save target is a PDF or has no path
                        // yet and the document has no pages. For example, a new unsaved document
                        // with PageCount 0 stops here.
                        CDtMessageBox.ShowMessageBox("MG_ITE_0148");
                        // Returning here means no file data is built and PreExecute is never
                        // called.
                        return;
                    }
                }
                // アウター出力ファイルデータ作成
                CDtOuterFileData outerFileData = createOuterFileData();
                // アウター出力実行前処理
                CDtResultData result = this.m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.PreExecute(buttonData, outerFileData);


                // When PreExecute returns null, nothing further happens.
                if (result != null)
                {
                    // DtResultType.Success and DtResultType.Failure are handled; any other result
                    // type passes through without action.
                    switch (result.Result)
                    {
                        case DtResultType.Success:
                            // 保存
                            bool saveFlag = false;
                            // If finishing the edit already saved the file, saving again is
                            // skipped and the output proceeds.
                            if (fixResult.HasFlag(DtFixEditingResult.Saved))
                            {
                                //編集終了時に保存
                                saveFlag = true;
                            }
                            else
                            {
                                bool isDirectReference = false;
                                // For a New outer file, the save is requested with the
                                // direct-reference flag set to true; otherwise it is false.
                                if (outerFileData.OuterFileType == DtOuterFileType.New)
                                {
                                    isDirectReference = true;
                                }
                                // The save executor's result decides whether the output continues;
                                // a failed or cancelled save stops here.
                                saveFlag = this.m_SaveExecutor.FileSave(isDirectReference);
                            }
                            // The core output runs only after a successful save, so the external
                            // step always works on the saved file.
                            if (saveFlag)
                            {
                                if (outerFileData.OuterFileType == DtOuterFileType.New)
                                {
                                    // A New outer file has no path until it is saved, so the path
                                    // chosen by the save is copied in before the core step uses
                                    // it.
                                    outerFileData.DirectReferencePath = m_editorParameter.CommonStatusViewModel.DocumentViewModel.SaveFilePath;
                                }
                                outerOutputIconExecuteCore(result, outerFileData, buttonData);
                            }
                            break;
                        case DtResultType.Failure:
                            // The failure result is passed to the message box, and no save or
                            // output happens.
                            CDtMessageBox.ShowMessageBox(result);
                            break;
                    }
                }
            }
            finally
            {
                // 処理終了
                if (this.m_editorParameter != null && this.m_editorParameter.CommonStatusViewModel != null)
                {
                    // The flag is cleared only if the references still exist, because Dispose may
                    // already have set m_editorParameter to null.
                    this.m_editorParameter.CommonStatusViewModel.OuterOutputIconProcessing = false;
                }

                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region "アウター出力ファイルデータ作成 "

        /// <summary>
        /// アウター出力ファイルデータ作成
        /// </summary>
        private CDtOuterFileData createOuterFileData()
        {
            // Sources are tried in order: DMS library file data first, then the save path (flag
            // false), then an empty path with flag true for a document being created. If none
            // applies, null is returned.
            CDtOuterFileData ret = null;
            // 開いているファイルの登録名を設定
            if (m_editorParameter.CommonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData != null)
            {

                // The same null-conditional chain that was tested above supplies the library file
                // data.
                ret = CDtOuterFileData.CreateInstance(m_editorParameter.CommonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData);
            }
            else if (!string.IsNullOrEmpty(m_editorParameter.CommonStatusViewModel.DocumentViewModel.SaveFilePath))
            {
                // A document with a save path but no library file data is described by that path
                // alone.
                ret = CDtOuterFileData.CreateInstance(m_editorParameter.CommonStatusViewModel.DocumentViewModel.SaveFilePath, false);
            }
            else if (m_editorParameter.CommonStatusViewModel.DocumentViewModel.IsCreateDocument)
            {
                // A document still being created has no path yet, so an empty path is passed
                // together with the true flag.
                ret = CDtOuterFileData.CreateInstance(string.Empty, true);
            }
            return ret;
        }

        #endregion

        #region "アウター出力実行コア部分"

        /// <summary>
        /// アウター出力アイコン実行コア部分
        /// </summary>
        private void outerOutputIconExecuteCore(CDtResultData preExecuteResult, CDtOuterFileData outerFileData, CDtOuterOutputIconData buttonData)
        {
            // The view model is captured before anything can close the document, so the close call
            // below uses the same instance.
            CDtDocumentViewModel documentViewModel = m_editorParameter.CommonStatusViewModel.DocumentViewModel;
            bool needModelClose = false;
            bool needWindowClose = false;

            // The dispatcher of the calling thread is captured so the delegate can marshal window
            // and document work onto that thread with Invoke, whichever thread calls it.
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            //隠し画面表示処理
            CDtTransparencyTempWindow tempWindow = null;
            // The wrapper receives this delegate and decides when to call it. It does nothing
            // unless the switch below set needModelClose before the call.
            ReleaseDocumentModelDelegate releaseDocumentModel = delegate()
            {
                // needModelClose is read when the delegate runs, not when it is created, so the
                // value set by the switch is the one that counts.
                if (needModelClose)
                {
                    if (outerFileData.OuterFileType != DtOuterFileType.New)
                    {
                        //直接参照で来ない場合
                        //ビルドは終わっているので、どこかで開放される前に、裏に画面を見せておく。
                        //見せ方は完全透過した画面。
                        dispatcher.Invoke(() =>
                        {
                            //親画面抑止
                            CDtUIUtility.GetCurrentThreadWindow().Visibility = Visibility.Hidden;
                            // For a file that is not New, the editor window is hidden and a fully
                            // transparent temporary window is created to stand in as owner for the
                            // wrapper's later dialogs.
                            tempWindow = new CDtTransparencyTempWindow(CDtUIUtility.GetCurrentThreadWindow());
                            // After this call, the wrapper's dialogs are owned by the temporary
                            // window instead of the hidden editor window.
                            this.m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.ReplaceOwnerWindow(tempWindow.Window);
                        });
                    }
                    // Set for both New and other files, so the finally block closes the editor
                    // window once the document has been released.
                    needWindowClose = true;
                    // Runs on the captured dispatcher: the document is closed first and the
                    // file-lock end callback runs after it.
                    dispatcher.Invoke(() =>
                    {
                        documentViewModel.Close();
                        this.m_EndFileLockControlCallback();
                    });
                }
            };
            // The wrapper gets the temporary window as owner once release has created it. Before
            // that, or for New files, it gets null.
            Func<Window> findOwnerWindow = delegate()
            {
                Window ret = null;
                if (tempWindow != null)
                {
                    ret = tempWindow.Window;
                }
                return ret;
            };
            // The finally block closes the window whenever release has run, even if the wrapper
            // throws.
            try
            {
                // アウター出力アイコンタイプ取得
                DtOutputIconType iconType = CDtOuterOutputIconManagerWrapper.GetOutputIconType(buttonData);
                switch (iconType)
                {
                    case DtOutputIconType.ActionFolder:
                        // アウター出力アクションタイプ取得
                        DtActionType actionType = DtActionType.None;
                        // PreExecute's detail data is taken as the action type. For an action
                        // folder, Print and Edit let the release delegate close the document.
                        actionType = (DtActionType)preExecuteResult.DetailData;

                        if (actionType == DtActionType.Print || actionType == DtActionType.Edit)
                        {
                            needModelClose = true;
                        }

                        // アウター出力アクションフォルダアイコン実行
                        DtResultType nextStepResult = this.m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.ActionFolderExecute(outerFileData, 
                            actionType, buttonData, releaseDocumentModel, findOwnerWindow);

                        // A New file whose follow-up step ended in Failure or Cancel keeps its
                        // window open. The reset is passed false and the switch exits before the
                        // reset below.
                        if (outerFileData.OuterFileType == DtOuterFileType.New)
                        {
                            //直接参照でOuterOutputの後続処理が中止された場合
                            if (nextStepResult == DtResultType.Failure || nextStepResult == DtResultType.Cancel)
                            {
                                //新規作成フラグを解除する
                                m_editorParameter.CommonStatusViewModel.DocumentViewModel.ResetCreateDocumentStatus(false);
                                //画面は閉じない
                                needWindowClose = false;
                                // Leaving the switch here skips the second reset, and
                                // needWindowClose stays false even if release already ran.
                                break;
                            }

                        }
                        //IF画面からの新規場合のみ保存処理が発生する
                        if (outerFileData.OuterFileType == DtOuterFileType.New)
                        {
                            //新規作成フラグを解除する
                            m_editorParameter.CommonStatusViewModel.DocumentViewModel.ResetCreateDocumentStatus(true);
                        }
                        break;
                    case DtOutputIconType.EditProperty:
                        // The EditProperty path always lets the release delegate close the
                        // document, whatever action type follows.
                        needModelClose = true;

                        // アウター出力アクションタイプ取得
                        actionType = (DtActionType)preExecuteResult.DetailData;

                        // Print or None sets the same flag again, so the result is unchanged.
                        if (actionType == DtActionType.Print || actionType == DtActionType.None)
                        {
                            needModelClose = true;
                        }

                        // アウター出力プロパティ編集アイコン実行
                        this.m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.EditPropertyExecute(
                            documentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData, buttonData, 
                            actionType, releaseDocumentModel, findOwnerWindow);
                        // EditProperty leaves needWindowClose to the release delegate alone;
                        // nothing here changes it.
                        break;
                    default:
                        // An unknown icon type is only logged. needWindowClose stays false, so the
                        // window stays open.
                        CDtDefines.Logger.LogError("Unknown outeroutputIconType");
                        break;
                }
            }
            finally 
            {
                //PDF出力画面なら閉じる
                if (needWindowClose)
                {
                    //モーダルウィンドウ解除
                    if (tempWindow != null)
                    {
                        // The temporary owner window is disposed before the editor window is
                        // closed, so nothing stays owned by it.
                        tempWindow.Dispose();
                        tempWindow = null;
                    }
                    // The editor window is closed through the close executor only after the
                    // document was released by the delegate.
                    this.m_CloseExecutor.WindowClose();
                }
            }
        }

        #endregion

        #region "アウター出力実行可能チェック "

        /// <summary>
        /// アウター出力実行可能チェック
        /// </summary>
        internal bool CanOuterOutputIconExecute(object parameter)
        {
            // The checks run in order and the first one that fails decides false. Later checks can
            // rely on the earlier ones having passed.
            bool ret = true;
            if (m_editorParameter == null || m_editorParameter.CommonStatusViewModel == null)
            {
                ret = false;
            }
            else if (!m_editorParameter.CommonStatusViewModel.IsStandardEdition)
            {
                // スタンダードエディション以外では無効にする
                ret = false;
            }
            else if (m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection == null ||
                m_editorParameter.CommonStatusViewModel.OuterOutputIconManagerWrapper.OuterOutputIconDataCollection.Count == 0)
            {
                ret = false;
            }
            else if (m_editorParameter.CommonStatusViewModel.DocumentViewModel == null)
            {
                ret = false;
            }
            else if (m_editorParameter.CommonStatusViewModel.DocumentViewModel.DMSAccessData?.T4FileProcessor != null 
                || m_editorParameter.CommonStatusViewModel.ReadOnly)
            {
                // Documents with a T4FileProcessor, and read-only editors, cannot run the output.
                ret = false;
            }
            else if (!this.m_SaveExecutor.FileSaveCanExecute(null))
            {
                // Running the output can save the file, so it is allowed only when saving is
                // allowed.
                ret = false;
            }
            else
            {
                // アウター出力アクションフォルダアイコン取得
                CDtOuterActionFolderIconData actionFolderIcon = null;
                CDtOuterEditPropertyIconData propertyIcon = null;
                // As in running, the parameter may be trigger args or the icon data itself.
                CDtTriggerActionCommandArgs args = parameter as CDtTriggerActionCommandArgs;
                if (args != null)
                {
                    actionFolderIcon = args.CommandParameter as CDtOuterActionFolderIconData;
                }
                else
                {
                    actionFolderIcon = parameter as CDtOuterActionFolderIconData;
                }

                // 開いているファイルの登録名を設定
                CDtLibraryFileData libraryFileData =
                    m_editorParameter.CommonStatusViewModel.DocumentViewModel.DMSAccessData?.DMSFileData?.LibraryFileData;

                // 保存可能な登録有りファイルなのか
                bool isLibraryFileData =
                    CDtOuterOutputIconManagerWrapper.IsExecutableLibraryFileData(libraryFileData);

                // For an action folder with the Edit action, executable library file data is
                // required. Any other action fails only when library data exists but is not
                // executable, so a plain file without library data passes.
                if (actionFolderIcon != null)
                {
                    // アクションタイプがファイルを開くの場合
                    if (actionFolderIcon.ActionType == DtActionType.Edit)
                    {
                        // 文書管理システム接続機能を利用しての登録有りファイルでない場合
                        if (libraryFileData == null || !isLibraryFileData)
                        {
                            ret = false;
                        }
                    }
                    else
                    {
                        // 文書管理システム接続機能を利用しての登録有りファイルの場合
                        if (libraryFileData != null && !isLibraryFileData)
                        {
                            ret = false;
                        }
                    }
                }
                else
                {
                    // When the parameter is not an action folder, it is tried as an edit-property
                    // icon.
                    CDtTriggerActionCommandArgs propertyargs = parameter as CDtTriggerActionCommandArgs;
                    if (propertyargs != null)
                    {
                        propertyIcon = propertyargs.CommandParameter as CDtOuterEditPropertyIconData;
                    }
                    else
                    {
                        propertyIcon = parameter as CDtOuterEditPropertyIconData;
                    }
                    // An edit-property icon requires executable library file data. A parameter
                    // that matches neither icon form leaves the result true.
                    if (propertyIcon != null && CDtOuterOutputIconManagerWrapper.GetOutputIconType(propertyIcon) == DtOutputIconType.EditProperty)
                    {
                        // 文書管理システム接続機能を利用しての登録有りファイルでない場合
                        if (libraryFileData == null || !isLibraryFileData)
                        {
                            ret = false;
                        }
                    }
                }
            }
            // Returns true only when no branch above cleared the result.
            return ret;
        }
        #endregion
        #endregion 
    }
}
