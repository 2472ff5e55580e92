/*
 * Connects the binder editor's document edits to WPF commands and their can-execute checks. The
 * edits are paste, cut, copy, delete, blank-page insertion, page rotation and splitting, chapter
 * creation and renaming, table-of-contents insertion, editing and rebuilding, overlay merge and
 * the unmerge-area mode. Each execute method reads the current selection from the shared
 * CDtBinderStatusViewModel and hands the work to the document edit processor that object supplies.
 * It then gives the selection captured beforehand and the returned undo/redo edit result to the
 * selection editor, so the view follows the change. Can-execute methods require the "Binder" edit
 * mode and the CanInitializeWorkPane initialize flag, ask the processor, and most answer false on
 * any exception. Commands are lazily created properties or are built on demand by
 * GetEditDocumentRelayCommand and GetEditPageRelayCommand, which map a DtEditRoutedCommand to a
 * pair of private handlers.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Text;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.Contents;
using Selnevel.elroVo.Editor.Binder.Editor.Processor;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    /// ドキュメント編集に関する処理
    /// </summary>
    public class CDtDocumentEditElement : INotifyPropertyChanged
    {
        #region ログ文字列情報

        /// <summary>
        /// Prefix for the start, end and error entries this class writes through CDtDefines.Logger.
        /// Each method appends its own name, so Paste logs under "CDtDocumentElement.Paste".
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentElement";

        #endregion

        #region メンバー変数

        /// <summary>
        /// Shared status object assigned by the public constructor. The command getters, selection
        /// queries, processor lookups and message calls all reach through it, and the getters
        /// dereference it without a null check, so it has to be set before any command property is
        /// read.
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel = null;

        /// <summary>
        /// Holds the last value stored by drawCharactersResultMethod, the callback passed to
        /// UpdateContents. updateContents reads it right after the edit and the selection update to
        /// decide whether to show the character-drawing message.
        /// </summary>
        private bool m_hasFailedDrawCharacters = false;

        /// <summary>
        /// Backing field for IsChapterRenaming. It starts false, so a freshly built element is not
        /// renaming.
        /// </summary>
        private bool _isChapterRenaming = false;

        /// <summary>
        /// True between the Start and End calls on the document model access guard made by
        /// changedMergeObjectLayoutStateHandler. It keeps End from running when no Start came
        /// first, for example when the processor reports Completed without having reported Runing,
        /// and it stops End from running twice when several terminal states arrive.
        /// </summary>
        private bool m_isStartDocumentModelAccessDisabled = false;

        /// <summary>
        /// Typed as CDtEditDocumentRelayCommand rather than ICommand. It is created on the first
        /// read of DividePagesCommand and reused afterwards, so every binding shares one command
        /// instance.
        /// </summary>
        private CDtEditDocumentRelayCommand _dividePagesCommand = null;

        /// <summary>
        /// Null until InsertContentsCommand is first read; from then on the same command object is
        /// returned.
        /// </summary>
        private ICommand _insertContentsCommand = null;

        /// <summary>
        /// Null until EditContentsCommand is first read, then reused for every later read.
        /// </summary>
        private ICommand _editContentsCommand = null;

        /// <summary>
        /// Null until RemakeContentsCommand is first read, then reused for every later read.
        /// </summary>
        private ICommand _remakeContentsCommand = null;

        /// <summary>
        /// Null until MergeObjectLayoutCommand is first read, then reused for every later read.
        /// </summary>
        private ICommand _mergeObjectLayoutCommand = null;

        /// <summary>
        /// Null until SetUnmergeAreaCmd is first read, then reused for every later read.
        /// </summary>
        private ICommand _setUnmergeAreaCmd = null;

        /// <summary>
        /// Null until CreateChapterCommand is first read, then reused for every later read.
        /// </summary>
        private CDtEditDocumentRelayCommand _createChapterCommand = null;

        #endregion

        #region プロパティ

        /// <summary>
        /// Bindable flag that says a chapter rename in the document tree has been started. The
        /// setter raises PropertyChanged only when the value really changes, so assigning the same
        /// value twice raises one notification at most. Within this class it is only set to true,
        /// by BeginRenameChapter, which also reads it to ignore a second start request.
        /// </summary>
        public bool IsChapterRenaming
        {
            get
            {
                return this._isChapterRenaming;
            }
            set
            {
                if (this._isChapterRenaming != value)
                {
                    this._isChapterRenaming = value;
                    this.OnPropertyChanged("IsChapterRenaming");
                }
            }
        }

        /// <summary>
        /// ページの面分割コマンドを取得します。
        /// </summary>
        public ICommand DividePagesCommand
        {
            get
            {
                // The first read builds the command around the DividePages wrappers; later reads
                // return the stored instance. No DtEditRelayCommandFunction argument is passed
                // here, unlike the table-of-contents and merge commands.
                if (this._dividePagesCommand == null)
                {
                    this._dividePagesCommand = new CDtEditDocumentRelayCommand(
                        this.dividePagesCommandExecute,
                        this.canDividePagesCommandExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._dividePagesCommand;
            }
        }

        /// <summary>
        /// 目次の挿入コマンドを取得します。
        /// </summary>
        public ICommand InsertContentsCommand
        {
            get
            {
                // Built with DtEditRelayCommandFunction.AllowEditingMode, as are
                // EditContentsCommand, RemakeContentsCommand and MergeObjectLayoutCommand.
                // DividePagesCommand, SetUnmergeAreaCmd and CreateChapterCommand are built without
                // that argument.
                if (this._insertContentsCommand == null)
                {
                    this._insertContentsCommand = new CDtEditDocumentRelayCommand(
                        this.insertContentsCommandExecute,
                        this.canInsertContentsCommandExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel,
                        DtEditRelayCommandFunction.AllowEditingMode);
                }

                return this._insertContentsCommand;
            }
        }

        /// <summary>
        /// 目次の編集コマンドを取得します。
        /// </summary>
        public ICommand EditContentsCommand
        {
            get
            {
                // Lazily built around the EditContents wrappers with AllowEditingMode. The
                // can-execute side runs canUpdateContents(false), the same check
                // RemakeContentsCommand uses.
                if (this._editContentsCommand == null)
                {
                    this._editContentsCommand = new CDtEditDocumentRelayCommand(
                        this.editContentsCommandExecute,
                        this.canEditContentsCommandExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel,
                        DtEditRelayCommandFunction.AllowEditingMode);
                }

                return this._editContentsCommand;
            }
        }

        /// <summary>
        /// 目次の作り直しコマンドを取得します。
        /// </summary>
        public ICommand RemakeContentsCommand
        {
            get
            {
                // Lazily built around the RemakeContents wrappers with AllowEditingMode. It shares
                // its can-execute rule with EditContentsCommand but shows no dialog when executed.
                if (this._remakeContentsCommand == null)
                {
                    this._remakeContentsCommand = new CDtEditDocumentRelayCommand(
                        this.remakeContentsCommandExecute,
                        this.canRemakeContentsCommandExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel,
                        DtEditRelayCommandFunction.AllowEditingMode);
                }

                return this._remakeContentsCommand;
            }
        }

        /// <summary>
        /// オーバーレイブック作成コマンドを取得します。
        /// </summary>
        public ICommand MergeObjectLayoutCommand
        {
            get
            {
                // Lazily built around the MergeObjectLayout wrappers with AllowEditingMode. Its
                // can-execute check has no try/catch of its own, so query exceptions reach the
                // relay command.
                if (this._mergeObjectLayoutCommand == null)
                {
                    this._mergeObjectLayoutCommand = new CDtEditDocumentRelayCommand(
                        this.mergeObjectLayoutExecute,
                        this.canMergeObjectLayoutExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel,
                        DtEditRelayCommandFunction.AllowEditingMode);
                }

                return this._mergeObjectLayoutCommand;
            }
        }

        /// <summary>
        /// Command that switches the editor into the unmerge-area setting mode. Its execute handler
        /// needs the target mode name as a non-empty string parameter; anything else raises
        /// ArgumentNullException from SetUnmergeAreas.
        /// </summary>
        public ICommand SetUnmergeAreaCmd
        {
            get
            {
                // Built on first read without an AllowEditingMode argument. Its can-execute rule
                // only needs the Binder mode, the work-pane flag and at least one page in the
                // document.
                if (this._setUnmergeAreaCmd == null)
                {
                    this._setUnmergeAreaCmd = new CDtEditDocumentRelayCommand(
                        this.setUnmergeAreasCommandExecute,
                        this.canSetUnmergeAreasCommandExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._setUnmergeAreaCmd;
            }
        }

        /// <summary>
        /// チャプター作成コマンドを取得します。
        /// </summary>
        public ICommand CreateChapterCommand
        {
            get
            {
                // Built on first read without an AllowEditingMode argument. Execution and the
                // can-execute check go through CreateChapter and CanCreateChapter, and the check
                // also needs the document tree to be visible.
                if (this._createChapterCommand == null)
                {
                    this._createChapterCommand = new CDtEditDocumentRelayCommand(
                        this.createChapterCommandExecute,
                        this.canCreateChapterCommandExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }

                return this._createChapterCommand;
            }
        }

        #endregion
        #region イベント

        /// <summary>
        /// PropertyChanged イベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region コンストラクタ

        /// <summary>
        /// Privateコンストラクタ
        /// </summary>
        private CDtDocumentEditElement()
            : base()
        {
        }

        /// <summary>
        /// ドキュメント編集処理を提供する Element を初期化する。
        /// </summary>
        /// <param name="i_binderStatusViewModel"> CDtBinderStatusViewModel オブジェクト </param>
        public CDtDocumentEditElement(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base()
        {
            // The argument is stored without validation. Every command getter and handler later
            // dereferences it, so passing null only fails once a command is used.
            this.m_binderStatusViewModel = i_binderStatusViewModel;
        }


        #endregion

        #region メソッド

        /// <summary>
        /// 自クラスの文字列表記を返却します。
        /// </summary>
        /// <returns> 自クラスの文字列表記 </returns>
        public override string ToString()
        {
            // Only the inherited object.ToString() is appended, which gives the type's full name,
            // for example "Base:
            // Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element.CDtDocumentEditElement".
            // No instance state appears in the text.
            StringBuilder builder = new StringBuilder();
            builder.Append("Base: ").Append(base.ToString());

            return builder.ToString();
        }

        /// <summary>
        /// XAML画面で定義されたCommandに紐づくCommand用データオブジェクトを作成する。
        /// </summary>
        /// <param name="i_command"> 作成するCommand </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns> 作成されたCommand用データオブジェクト </returns>
        internal CDtEditDocumentRelayCommand GetEditDocumentRelayCommand(DtEditRoutedCommand i_command, object i_userData)
        {
            // Stays null when getEditRoutedCommandAction has no mapping for i_command. Callers
            // therefore get null for any command other than DeleteDocumentItems, Cut, Copy,
            // InsertBlankPage, RotatePages and RenameChapter.
            CDtEditDocumentRelayCommand command = null;

            // Item1 is the two-argument execute handler and Item2 the two-argument can-execute
            // handler. Both take the command parameter followed by user data.
            var actionSet = this.getEditRoutedCommandAction(i_command);
            if (actionSet != null)
            {
                // コマンド実行時に呼び出されるメソッド
                var commandExecute = new Action<object>(
                    i_parameter =>
                    {
                        // The lambda captures i_userData, so every execution of this command
                        // instance receives the user data object given when the command was built,
                        // whatever the XAML passes as the parameter.
                        actionSet.Item1(i_parameter, i_userData);
                    });

                // コマンドが実行可能か判定するメソッド
                var canCommandExecute = new Predicate<object>(
                    i_parameter =>
                    {
                        // The can-execute lambda captures the same i_userData. The mapped handlers
                        // in this class ignore it and decide from the parameter and the view-model
                        // state alone.
                        return actionSet.Item2(i_parameter, i_userData);
                    });

                // Command用データオブジェクト
                command = new CDtEditDocumentRelayCommand(
                    commandExecute,
                    canCommandExecute,
                    this.m_binderStatusViewModel.CommonStatusViewModel);
            }

            return command;
        }

        /// <summary>
        /// XAML画面で定義されたCommandに紐づくCommand用データオブジェクトを作成する。
        /// </summary>
        /// <param name="i_command"> 作成するCommand </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns> 作成されたCommand用データオブジェクト </returns>
        internal CDtEditPageRelayCommand GetEditPageRelayCommand(DtEditRoutedCommand i_command, object i_userData)
        {
            // Builds the same adapter from the same mapping as GetEditDocumentRelayCommand but
            // wraps it in CDtEditPageRelayCommand. The two methods differ only in the relay
            // command type they return, and both return null for unmapped commands.
            CDtEditPageRelayCommand command = null;

            var actionSet = this.getEditRoutedCommandAction(i_command);
            if (actionSet != null)
            {
                // コマンド実行時に呼び出されるメソッド
                var commandExecute = new Action<object>(
                    i_parameter =>
                    {
                        // As in GetEditDocumentRelayCommand, the captured i_userData travels with
                        // every execution of this command instance.
                        actionSet.Item1(i_parameter, i_userData);
                    });

                // コマンドが実行可能か判定するメソッド
                var canCommandExecute = new Predicate<object>(
                    i_parameter =>
                    {
                        return actionSet.Item2(i_parameter, i_userData);
                    });

                // Command用データオブジェクト
                command = new CDtEditPageRelayCommand(
                    commandExecute,
                    canCommandExecute,
                    this.m_binderStatusViewModel.CommonStatusViewModel);
            }

            return command;
        }

        #region Paste Methods

        /// <summary>
        /// クリップボードの内容を文書に貼り付けます。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void Paste(object i_parameter)
        {
            // Order of work: show the wait cursor, suppress page notifications, capture the
            // selection, paste, rebuild the selection, leave the suppression scope, focus the
            // tree, then warn about signatures if needed.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Paste",
                    "Argument1 = {0}", i_parameter);

                // The wait cursor stays for the whole paste. The finally block resets
                // Mouse.OverrideCursor even when the paste throws or rethrows.
                Mouse.OverrideCursor = Cursors.Wait;

                CDtBinderUndoRedoEditResult editResult = null;
                // Page property change notifications are suppressed within this scope. The paste
                // and the selection update run inside it; the focus change and the signature
                // message run after the scope has been disposed.
                using (this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                {
                    // Selection set and cache data manager are captured before the paste so
                    // ChangeSelection can set the pre-edit state against the edit result.
                    CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();

                    CDtBinderCacheDataManager prevCacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();

                    var editProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();

                    // The target comes from getPasteTargetItem: the highest selected tree index
                    // with the selected item type, or index 0 with DtItemType.Document when
                    // nothing is selected. A paste with an empty selection therefore targets the
                    // whole document.
                    var targetItem = this.getPasteTargetItem();
                    editResult = editProcessor.Paste(
                        targetItem.Item1,   // targetIndex
                        targetItem.Item2,   // targetItem
                        this.m_binderStatusViewModel.CommonStatusViewModel,
                        this.m_binderStatusViewModel.Utility);

                    // ChangeSelection rebuilds the selection from the previous selection, the
                    // cache data manager captured before the edit, and the command kind and change
                    // arguments reported by the edit result.
                    this.m_binderStatusViewModel.GetSelectionEditor()
                        .ChangeSelection(
                            prevSelectionSet,
                            prevCacheDataManager,
                            editResult.BinderCommandKind,
                            editResult.ChangeEventArgs);
                }

                // ドキュメントツリーにキーボードフォーカスを当てる
                this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();

                // The warning is shown only when the change arguments report that valid signatures
                // were invalidated. It is a notice after a successful paste, not an error path,
                // and it passes no error code.
                if (editResult != null && editResult.ChangeEventArgs.HasInvalidatedSignatures)
                {
                    // 有効な署名を無効にしました。
                    this.showMessage("MG_BND_0199", null, true);
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory, restore-impossible and status-inconsistent exceptions are logged
                // and rethrown instead of being shown as a message, so they reach whoever invoked
                // the command. The finally block still clears the cursor and writes the end log
                // entry.
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported through showMessage, which sets
                // CanUpdateView to true and passes the key, the exception and PasteError to
                // CDtDocumentEditProcessor.HandleEditingException. The exception is not rethrown.
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0147", ex, CDtDefines.DtErrorCode.PasteError, true);
            }
            finally
            {
                // The null check leaves the cursor alone when no override is set, for example when
                // a failure came before the wait cursor was assigned.
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Paste");
            }
        }

        /// <summary>
        /// クリップボードの内容を文書に貼り付けることができるかどうか判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 貼り付けることができます false 貼り付けることができません </returns>
        internal bool CanPaste(object i_parameter)
        {
            // Starts false, so the wrong edit mode, a missing work-pane flag or any exception all
            // answer that pasting is not possible.
            bool canPaste = false;
            try
            {
                // Same gate as the other can-execute checks: the current edit mode must be
                // "Binder", and InitializeStatus must include the CanInitializeWorkPane bit.
                // Enum.HasFlag lets other bits be set as well.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    // Unlike most checks, no non-empty selection is required here. An empty tree
                    // selection reaches the processor as index 0 with type Document, the same
                    // target Paste would use.
                    var targetItem = this.getPasteTargetItem();
                    canPaste = m_binderStatusViewModel.GetDocumentEditProcessor().CanPaste(targetItem.Item1, targetItem.Item2);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canPaste = false;
            }
            return canPaste;
        }

        #endregion

        #region DeleteDocumentItemsCommand Methods

        /// <summary>
        /// DocumentItem の Delete コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void DeleteDocumentItems(object i_parameter)
        {
            // msg and code record which delete operation failed. They keep their empty and
            // UnknownError values when the failure happens outside the three processor calls, and
            // the general catch then uses a generic key.
            string msg = string.Empty;
            CDtDefines.DtErrorCode code = CDtDefines.DtErrorCode.UnknownError;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".DeleteDocumentItems",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                IList<int> selectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                // An empty tree selection deletes nothing and shows no message; the finally block
                // still clears the cursor and logs the end.
                if (0 < selectedIndexes.Count)
                {
                    using (this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                    {
                        CDtDocumentEditProcessor documentEditProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();
                        CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                        CDtBinderUndoRedoEditResult editResult = null;
                        // The item type of the selection set captured before the edit picks the
                        // operation. Document deletes every chapter, Chapter deletes the selected
                        // chapters and Page deletes the selected pages, the last two using the
                        // selected tree indexes.
                        switch (prevSelectionSet.ItemType)
                        {
                            case DtItemType.Document:
                                try
                                {
                                    editResult = documentEditProcessor.DeleteAllChapters();
                                }
                                catch (Exception)
                                {
                                    // Each inner catch only records a message key and error code
                                    // and rethrows. Logging and display happen once, in the outer
                                    // catches.
                                    msg = "MG_BND_0084";
                                    code = CDtDefines.DtErrorCode.DeleteChapterError;
                                    throw;
                                }

                                break;
                            case DtItemType.Chapter:
                                try
                                {
                                    editResult = documentEditProcessor.DeleteChapters(selectedIndexes);
                                }
                                catch (Exception)
                                {
                                    // The key and DeleteChapterError are the same as in the
                                    // Document case, so deleting all chapters and deleting the
                                    // selected ones report failures alike.
                                    msg = "MG_BND_0084";
                                    code = CDtDefines.DtErrorCode.DeleteChapterError;
                                    throw;
                                }

                                break;
                            case DtItemType.Page:
                                try
                                {
                                    editResult = documentEditProcessor.DeletePages(selectedIndexes);
                                }
                                catch (Exception)
                                {
                                    // Page deletion records its own key and DeletePageError,
                                    // separate from the chapter cases.
                                    msg = "MG_BND_0066";
                                    code = CDtDefines.DtErrorCode.DeletePageError;
                                    throw;
                                }

                                break;
                        }

                        // The cache data manager is fetched here, after the delete has run, and
                        // passed with the previous selection and the edit result's kind and
                        // arguments.
                        this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                        prevSelectionSet,
                        this.m_binderStatusViewModel.GetCacheDataManager(),
                        editResult.BinderCommandKind,
                        editResult.ChangeEventArgs);
                    }

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }
            }
            catch (OutOfMemoryException ex)
            {
                // These three types are logged and rethrown before the recorded msg and code are
                // looked at, even when an inner catch has already set them.
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Example: a failure inside DeletePages records "MG_BND_0066" with
                // DeletePageError, so that pair is shown. A failure in
                // GetDocumentTreeSelectedIndexes leaves msg empty, and "MG_BND_0076" with
                // UnknownError is shown instead.
                if (!string.IsNullOrEmpty(msg) && code != 0)
                {
                    this.showMessage(msg, ex, code, true);
                }
                else
                {
                    this.showMessage("MG_BND_0076", ex, CDtDefines.DtErrorCode.UnknownError, true);
                }
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteDocumentItems");
            }
        }

        /// <summary>
        /// DocumentItem の Delete コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行可能 false 実行不可 </returns>
        internal bool CanDeleteDocumentItems(object i_parameter)
        {
            // Start and result are both logged, the result in finally, so every query, including a
            // false answer caused by an exception, appears in the function log.
            bool canDelete = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanDeleteDocumentItems", "Argument1 = {0}", i_parameter);

                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    // The tree selection indexes and the tree's selected item type go to the
                    // processor, which makes the decision. An empty selection answers false
                    // without calling the processor.
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (0 < allSelectedIndexes.Count)
                    {
                        DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        canDelete = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanDeleteDocumentItems(
                            allSelectedIndexes,
                            selectedTreeType);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canDelete = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanDeleteDocumentItems", "Return = {0}", canDelete);
            }

            return canDelete;
        }

        #endregion

        #region InsertBlankPageCommand Methods

        /// <summary>
        /// 空白ページの挿入コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void InsertBlankPage(object i_parameter)
        {
            // Same pattern as Paste: wait cursor, notification suppression around the edit and the
            // selection update, then focus on the document tree.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".InsertBlankPage",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                // Works on the document tree selection. The processor gets these indexes together
                // with the item type of the selection set captured just before the edit.
                IList<int> selectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                if (0 < selectedIndexes.Count)
                {
                    using (this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                    {
                        CDtDocumentEditProcessor documentEditProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();
                        CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                        // InsertBlankPage may return a null result. ChangeSelection is then
                        // skipped, but focus still moves to the document tree after the scope
                        // ends.
                        CDtBinderUndoRedoEditResult editResult = documentEditProcessor.InsertBlankPage(selectedIndexes, prevSelectionSet.ItemType);

                        if (editResult != null)
                        {
                            this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                            prevSelectionSet,
                            this.m_binderStatusViewModel.GetCacheDataManager(),
                            editResult.BinderCommandKind,
                            editResult.ChangeEventArgs);
                        }
                    }

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Same rethrow policy as Paste. The catch-all below reports failures under
                // InsertBlankPageError.
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0105", ex, CDtDefines.DtErrorCode.InsertBlankPageError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".InsertBlankPage");
            }
        }

        /// <summary>
        /// 空白ページの挿入コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行可能 false 実行不可 </returns>
        internal bool CanInsertBlankPage(object i_parameter)
        {
            bool canExecute = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanInsertBlankPage", "Argument1 = {0}", i_parameter);

                // Standard Binder-mode and work-pane gate, followed by a non-empty tree selection.
                // The processor's CanInsertBlankPage decides from the indexes and the tree item
                // type.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (0 < allSelectedIndexes.Count)
                    {
                        DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        canExecute = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanInsertBlankPage(
                            allSelectedIndexes,
                            selectedTreeType);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canExecute = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanInsertBlankPage", "Return = {0}", canExecute);
            }

            return canExecute;
        }

        #endregion

        #region RotatePagesCommand Methods

        /// <summary>
        /// ページの回転処理コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void RotatePages(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".RotatePages",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                // Rotation uses the work pane selection, not the document tree, and always passes
                // DtItemType.Page to the processor.
                var workPaneSelectedIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                // An empty work pane selection does nothing. Otherwise the command parameter must
                // be a boxed DtRotateAngle; any other value makes the cast throw
                // InvalidCastException, which ends in the catch-all and the RotatePageError
                // message.
                if (0 < workPaneSelectedIndexes.Count)
                {
                    // 回転角度を設定する
                    DtRotateAngle rotateAngle = (DtRotateAngle)i_parameter;

                    // 編集結果を返却させる
                    CDtDocumentEditProcessor documentEditProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();
                    CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                    CDtBinderUndoRedoEditResult editResult = documentEditProcessor.RotatePages(
                        workPaneSelectedIndexes,
                        DtItemType.Page,
                        rotateAngle);

                    // The selection is rebuilt from the selection captured before rotating and the
                    // result's command kind and change arguments, then focus goes to the document
                    // tree.
                    this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                        prevSelectionSet,
                        this.m_binderStatusViewModel.GetCacheDataManager(),
                        editResult.BinderCommandKind,
                        editResult.ChangeEventArgs);

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Rethrown like the other fatal types. Everything else becomes the RotatePageError
                // message below.
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0067", ex, CDtDefines.DtErrorCode.RotatePageError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".RotatePages");
            }
        }

        /// <summary>
        /// 回転処理が現在可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanRotatePages(object i_parameter)
        {
            bool canRotate = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".CanRotatePages",
                    "Argument1 = {0}",
                    i_parameter);

                // Same gate as the other checks. The work pane selection must be non-empty before
                // the processor is asked.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    IList<int> workPaneSelectedIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                    if (0 < workPaneSelectedIndexes.Count)
                    {
                        // Same cast as in RotatePages. A parameter of the wrong type throws here
                        // and the catch turns it into false, so the command simply appears
                        // disabled.
                        DtRotateAngle rotateAngle = (DtRotateAngle)i_parameter;
                        canRotate = m_binderStatusViewModel.GetDocumentEditProcessor().CanRotatePages(
                            workPaneSelectedIndexes,
                            DtItemType.Page,
                            rotateAngle);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canRotate = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanRotatePages", "Return = {0}", canRotate);
            }

            return canRotate;
        }


        #endregion

        #region DividePagesCommand Methods

        /// <summary>
        /// ページの面分割コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void DividePages(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".DividePages",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                // Uses the work pane selection with DtItemType.Page, like RotatePages, but the
                // edit and the selection update run inside a DisablePagePropertyChanged scope.
                var workPaneSelectedIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                if (0 < workPaneSelectedIndexes.Count)
                {
                    using (this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                    {
                        // 編集結果を返却させる
                        CDtDocumentEditProcessor documentEditProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();
                        CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                        CDtBinderUndoRedoEditResult editResult =
                            documentEditProcessor.DividePages(workPaneSelectedIndexes, DtItemType.Page);

                        this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                            prevSelectionSet,
                            this.m_binderStatusViewModel.GetCacheDataManager(),
                            editResult.BinderCommandKind,
                            editResult.ChangeEventArgs);
                    }

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Rethrown as in the other commands. Other failures become the DividePageError
                // message.
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0106", ex, CDtDefines.DtErrorCode.DividePageError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".DividePages");
            }
        }

        /// <summary>
        /// 面分割処理が現在可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanDividePages(object i_parameter)
        {
            bool canDivide = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".CanDividePages",
                    "Argument1 = {0}",
                    i_parameter);

                // Standard gate, then a non-empty work pane selection. The processor's
                // CanDividePages decides with DtItemType.Page.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    IList<int> workPaneSelectedIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                    if (0 < workPaneSelectedIndexes.Count)
                    {
                        canDivide = m_binderStatusViewModel.GetDocumentEditProcessor().CanDividePages(
                            workPaneSelectedIndexes,
                            DtItemType.Page);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canDivide = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanDividePages", "Return = {0}", canDivide);
            }

            return canDivide;
        }

        #endregion


        #region CreateChapterCommand Methods

        /// <summary>
        /// チャプターの作成コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void CreateChapter(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CreateChapter",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                // Works on the document tree selection; an empty selection ends the command
                // without any change.
                IList<int> selectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                if (0 < selectedIndexes.Count)
                {
                    // The new chapter's name is read from the GL_BND_0004_0006 resource through
                    // ResourceManager.FindResource and converted with ToString.
                    string name = this.m_binderStatusViewModel.ResourceManager.FindResource("GL_BND_0004_0006").ToString();

                    // 編集結果を返却させる
                    CDtDocumentEditProcessor documentEditProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();
                    CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                    // The item type of the selection captured before the edit tells the processor
                    // whether the indexes refer to chapters or pages.
                    CDtBinderUndoRedoEditResult editResult = documentEditProcessor.CreateChapter(
                        selectedIndexes,
                        prevSelectionSet.ItemType,
                        name);

                    this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                        prevSelectionSet,
                        this.m_binderStatusViewModel.GetCacheDataManager(),
                        editResult.BinderCommandKind,
                        editResult.ChangeEventArgs);

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Failures other than the three rethrown types are reported under
                // CreateChapterError.
                this.showMessage("MG_BND_0082", ex, CDtDefines.DtErrorCode.CreateChapterError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CreateChapter");
            }
        }

        /// <summary>
        /// チャプターの作成コマンドが使用可能かどうか判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 使用可能 false 使用不可 </returns>
        internal bool CanCreateChapter(object i_parameter)
        {
            bool canExecute = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanCreateChapter",
                    "Argument1 = {0}", i_parameter);

                // On top of the usual gate, IsDocumentTreeVisible must be true. With the tree
                // hidden the command is disabled even when items are selected.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && m_binderStatusViewModel.IsDocumentTreeVisible())
                {
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (0 < allSelectedIndexes.Count)
                    {
                        DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        canExecute = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanCreateChapter(
                            allSelectedIndexes,
                            selectedTreeType);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canExecute = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanCreateChapter", "Return = {0}", canExecute);
            }

            return canExecute;
        }

        /// <summary>
        /// チャプターリネーム開始コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void BeginRenameChapter(object i_parameter)
        {
            // No catch block: an exception from the focus change goes to the caller, and only the
            // end log entry is guaranteed.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".BeginRenameChapter",
                    "Argument1 = {0}", i_parameter);

                // A second start request while a rename is already active is ignored, so focus is
                // not moved again and no extra PropertyChanged is raised.
                if (!this.IsChapterRenaming)
                {
                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem(DtViewType.DocumentTree);

                    // Focus is moved to the document tree before the flag changes, so the tree
                    // already has focus when bindings react to IsChapterRenaming.
                    this.IsChapterRenaming = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".BeginRenameChapter");
            }
        }

        /// <summary>
        /// チャプターリネーム開始コマンドが使用可能かどうか判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 使用可能 false 使用不可 </returns>
        internal bool CanBeginRenameChapter(object i_parameter)
        {
            bool canBeginRenameChapter = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanBeginRenameChapter",
                    "Argument1 = {0}", i_parameter);

                // Same conditions as CanCreateChapter, including the visible-tree requirement, but
                // the final answer comes from the processor's CanRenameChapter.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && m_binderStatusViewModel.IsDocumentTreeVisible())
                {
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (0 < allSelectedIndexes.Count)
                    {
                        DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        canBeginRenameChapter = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanRenameChapter(
                            allSelectedIndexes,
                            selectedTreeType);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canBeginRenameChapter = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanBeginRenameChapter", "Return = {0}", canBeginRenameChapter);
            }

            return canBeginRenameChapter;
        }

        #endregion

        #region InsertContentsCommand Methods

        /// <summary>
        /// コンテンツ挿入処理コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void InsertContents(object i_parameter)
        {
            try
            {
                // Steps in order: find the chapter, show the settings dialog, set the wait cursor,
                // work out the chapter index from the chosen placement, then run updateContents.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".InsertContents",
                    "Argument1 = {0}", i_parameter);
                // isOk threads through the steps. Once a step sets it false, the rest are skipped
                // without any message.
                bool isOk = true;
                // chapterIndex defaults to 0. It stays 0 when the tree selection does not hold
                // exactly one item, or when that item is neither a chapter nor a page.
                int chapterIndex = 0;
                if (isOk)
                {
                    IList<int> selectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    // With one chapter selected its own index is used. With one page selected, the
                    // cache data manager converts the page index to its chapter; for example, a
                    // selected page that lies in chapter 3 gives chapterIndex 3.
                    if (selectedIndexes.Count == 1)
                    {
                        DtItemType selectedItemType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        if (selectedItemType.Equals(DtItemType.Chapter))
                        {
                            chapterIndex = selectedIndexes[0];
                        }
                        else if (selectedItemType.Equals(DtItemType.Page))
                        {
                            chapterIndex = this.m_binderStatusViewModel.GetCacheDataManager().GetPositionFromPageIndex(selectedIndexes[0]).ChapterIndex;
                        }
                    }
                }

                IDtContentsInformation contentsInformation = null;
                DtContentsInsertion insertion = DtContentsInsertion.Insert;
                if (isOk)
                {
                    // A null result means the dialog was not confirmed with OK, and the command
                    // ends quietly. The insertion placement is only filled for a new table of
                    // contents.
                    contentsInformation = this.showContentsSettingsDialog(chapterIndex, out insertion);
                    isOk = contentsInformation != null;

                    if (isOk)
                    {
                        // The wait cursor is set only after the dialog closes, so the dialog
                        // itself shows the normal cursor.
                        Mouse.OverrideCursor = Cursors.Wait;
                    }
                }

                int updateChapterIndex = -1;
                if (isOk)
                {
                    // Behind puts the new table of contents after the chosen chapter: chapter 3
                    // with Behind gives 4, while Insert keeps 3.
                    if (insertion == DtContentsInsertion.Behind)
                    {
                        updateChapterIndex = chapterIndex + 1;
                    }
                    else
                    {
                        updateChapterIndex = chapterIndex;
                    }
                }

                if (isOk)
                {
                    // updateContents handles the overwrite prompt, the edit, the selection update,
                    // focus and the drawing-failure message.
                    this.updateContents(updateChapterIndex, contentsInformation);
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtPageSizeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Page-size-over and width-alignment failures share one message key. Other
                // failures get the separate key below; all three use CreateContentsError.
                this.showMessage("MG_BND_0122", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            catch (CDtNotAlignWidthException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0122", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0123", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".InsertContents");
            }
        }

        /// <summary>
        /// コンテンツ挿入処理が実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanInsertContents(object i_parameter)
        {
            bool canUpdateContents = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".CanInsertContents", 
                    "Argument1 = {0}", 
                    i_parameter);

                // true marks a new insertion. CanEditContents and CanRemakeContents pass false to
                // the same helper.
                canUpdateContents = this.canUpdateContents(true);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canUpdateContents = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanInsertContents", "Return = {0}", canUpdateContents);
            }

            return canUpdateContents;
        }


        #endregion

        #region EditContentsCommand Methods

        /// <summary>
        /// コンテンツ編集処理コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void EditContents(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".EditContents",
                    "Argument1 = {0}", i_parameter);

                var isOk = true;

                // Edit mode works on the table-of-contents chapter reported by the processor, not
                // on the tree selection. A negative index skips the dialog and the edit without
                // telling the user.
                int chapterIndex = -1;
                if (isOk)
                {
                    // 目次章の取得
                    chapterIndex = this.m_binderStatusViewModel.GetDocumentEditProcessor().GetContentsChapterIndex();
                    isOk = chapterIndex >= 0; // 目次章が一つも存在しない場合はエラー終了
                }

                IDtContentsInformation contentsInformation = null;
                DtContentsInsertion insertion = DtContentsInsertion.Insert;
                if (isOk)
                {
                    // The insertion value is not used here; updateContents receives chapterIndex
                    // unchanged.
                    contentsInformation = this.showContentsSettingsDialog(chapterIndex, out insertion);
                    isOk = contentsInformation != null;

                    if (isOk)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                    }
                }

                if (isOk)
                {
                    this.updateContents(chapterIndex, contentsInformation);
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtPageSizeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0122", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            catch (CDtNotAlignWidthException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0122", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Same shared key for size and width errors as InsertContents, but a different key
                // for other failures.
                this.showMessage("MG_BND_0177", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".EditContents");
            }
        }

        /// <summary>
        /// コンテンツ編集処理が実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanEditContents(object i_parameter)
        {
            bool canUpdateContents = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".CanEditContents",
                    "Argument1 = {0}",
                    i_parameter);

                canUpdateContents = this.canUpdateContents(false);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canUpdateContents = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanEditContents", "Return = {0}", canUpdateContents);
            }

            return canUpdateContents;
        }


        #endregion

        #region RemakeContentsCommand Methods

        /// <summary>
        /// コンテンツ作り直し処理コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void RemakeContents(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".RemakeContents",
                    "Argument1 = {0}", i_parameter);

                // No dialog is shown. The wait cursor goes up at once, and the existing settings
                // from the facade are reused with only the title replaced.
                var isOk = true;

                Mouse.OverrideCursor = Cursors.Wait;

                CDtContentsInformation contentsInformation = null;
                // The information object comes from the facade's GetContensInformation. Its Title
                // is then overwritten with the CONTENTS_TITLE resource, the same title
                // showContentsSettingsDialog assigns.
                if (isOk)
                {
                    // Facade から目次情報の取得
                    contentsInformation = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetContensInformation();

                    // タイトルにデフォルトの値を設定
                    contentsInformation.Title = this.m_binderStatusViewModel.ResourceManager.FindResource("CONTENTS_TITLE").ToString();
                }

                // Read after the contents information. A negative index stops the command after
                // the facade read, with no message.
                var chapterIndex = -1;
                if (isOk)
                {
                    // 目次章の取得
                    chapterIndex = this.m_binderStatusViewModel.GetDocumentEditProcessor().GetContentsChapterIndex();

                    // 目次章が一つも存在しない場合はエラー終了
                    isOk = chapterIndex >= 0;
                }

                if (isOk)
                {
                    // The facade's information is sent back through updateContents, so a rebuild
                    // goes through the same overwrite prompt as an edit.
                    this.updateContents(chapterIndex, contentsInformation);
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtPageSizeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0122", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            catch (CDtNotAlignWidthException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0122", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Rebuild failures have their own generic key and share the size and width key
                // with the other table-of-contents commands.
                this.showMessage("MG_BND_0178", ex, CDtDefines.DtErrorCode.CreateContentsError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".RemakeContents");
            }
        }

        /// <summary>
        /// コンテンツ作り直し処理が実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanRemakeContents(object i_parameter)
        {
            bool canUpdateContents = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".CanRemakeContents",
                    "Argument1 = {0}",
                    i_parameter);

                canUpdateContents = this.canUpdateContents(false);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canUpdateContents = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanRemakeContents", "Return = {0}", canUpdateContents);
            }

            return canUpdateContents;
        }


        #endregion

        #region MergeObjectLayoutCommand Methods
        /// <summary>
        /// オーバレイブック処理コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void MergeObjectLayout(object i_parameter)
        {
            // The performance measuring point is written before anything else, outside the try
            // block.
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_MergeObjectLayout");

            // Declared outside try so the finally block can detach the state handler from whatever
            // processor was obtained.
            CDtMergeObjectProcessor processer = null;

            // Sequence: allow view updates, read the work pane selection, get a processor with
            // mergeObjectLayoutCompleted as its completion callback, attach the state handler,
            // round the selection to the pages that can be merged, find the pages to skip, then
            // merge or select the pages and show a notice.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".MergeObjectLayout",
                    "Argument1 = {0}", i_parameter);

                // オーバレイブック処理を行ないます。実行結果の表示のため、CanUpdateView を true に設定します。
                this.m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;

                // 編集処理を行うページを選択します。
                IList<int> selectedPageIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();

                // オーバレイブック処理のProcesserを作成します。
                processer = this.m_binderStatusViewModel.GetMergeObjectProcessor(
                    this.mergeObjectLayoutCompleted);
                // changedMergeObjectLayoutStateHandler stays attached for this call and brackets
                // the merge with the access guard's Start and End. The finally block detaches it
                // using a new delegate of the same target and method, which delegate equality
                // treats as the same handler.
                processer.ChangedState +=
                    new CDtMergeObjectProcessor.ChangedStateDelegate(
                        this.changedMergeObjectLayoutStateHandler);

                // オーバレイブックする 4 ページ単位のページインデックスリストを取得します。
                IList<int> mergeObjectLayoutPossiblePageList =
                    CDtMergeObjectProcessor.RoundsMergeObjectLayoutPossiblePageList(
                        selectedPageIndexes,
                        this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PageCount);

                // A null list from RoundsMergeObjectLayoutPossiblePageList ends the command
                // without a merge or a message.
                if (mergeObjectLayoutPossiblePageList != null)
                {
                    // スキップ対象となるページインデックスリストを取得します。
                    IList<int> skipMergeObjectLayoutPageIndexList =
                        CDtMergeObjectProcessor.GetSkipMergeObjectLayoutPageIndexList(
                            this.m_binderStatusViewModel.GetCacheDataManager(),
                            mergeObjectLayoutPossiblePageList);

                    // オーバレイブックを実行します。
                    if (skipMergeObjectLayoutPageIndexList.Count + 1 < mergeObjectLayoutPossiblePageList.Count)
                    {
                        // Reached only when the skipped pages plus one are fewer than the
                        // candidate pages. With 8 candidates and 6 to skip, 7 < 8 and the merge
                        // runs; with 7 to skip, 8 < 8 fails and the else branch runs. Device
                        // settings changes and page notifications are both suppressed while the
                        // processor works.
                        using (this.m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange())
                        using (CDtPagePropertyChangedDisabled disablePageDocumentChanged =
                            this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                        {
                            // オーバレイブックに必要な情報を作成し、各ページのオーバレイブック処理を行う処理を呼び出します。
                            processer.MergeObjectLayout(
                                mergeObjectLayoutPossiblePageList,
                                skipMergeObjectLayoutPageIndexList,
                                this.m_binderStatusViewModel.GetCacheDataManager(),
                                disablePageDocumentChanged);
                        }
                    } 
                    else
                    {
                        // When too few pages are left to merge, the candidate pages are selected,
                        // with the first of them as the second argument, and an informational
                        // message without an error code is shown.
                        this.m_binderStatusViewModel.GetSelectionEditor().SelectPages(
                            mergeObjectLayoutPossiblePageList, 
                            mergeObjectLayoutPossiblePageList[0], 
                            DtSelectionTrigger.Edit, 
                            false);

                        showMessage("MG_BND_0234", null, true);
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other failures are logged and reported under MergeObjectLayoutError; the handler
                // is still detached in finally.
                this.showMessage("MG_BND_0134", ex, CDtDefines.DtErrorCode.MergeObjectLayoutError, true);
            }
            finally
            {
                // processer is still null when GetMergeObjectProcessor threw, so there is nothing
                // to detach.
                if (processer != null)
                {
                    processer.ChangedState -=
                        new CDtMergeObjectProcessor.ChangedStateDelegate(
                            this.changedMergeObjectLayoutStateHandler);
                }

                // This method does not set the wait cursor itself; the reset clears any override
                // still in place when the merge returns.
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".MergeObjectLayout");
            }
        }

        /// <summary>
        /// オーバレイブック処理が実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanMergeObjectLayout(object i_parameter)
        {
            // Exceptions from these queries are not caught here and reach the command's caller.
            bool canMergeObjectLayout = false;

            // Besides the Binder mode and work-pane flag, the document needs at least two pages.
            if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                && 1 < m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PageCount)
            {
                // 編集対象ページ IndexList を取得
                IList<int> selectedPageIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();

                // With nothing selected in the work pane, the tree decides. No tree selection, or
                // a selection of a type other than Chapter, enables the command; a chapter
                // selection disables it. Example: a 10-page document with nothing selected gives
                // true, and one chapter selected in the tree gives false.
                if (selectedPageIndexes.Count == 0)
                {
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (allSelectedIndexes.Count == 0)
                    {
                        canMergeObjectLayout = true;
                    }
                    else
                    {
                        if (this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType() != DtItemType.Chapter)
                        {
                            canMergeObjectLayout = true;
                        }
                    }
                }
                else
                {
                    // ページが一つだけ選択されている場合はオーバレイブック処理を行わない
                    if (1 == selectedPageIndexes.Count)
                    {
                        // Exactly one selected page gives false and two or more give true; for
                        // example, pages 3 and 4 selected enables the merge.
                        canMergeObjectLayout = false;
                    }
                        // ページが二つ以上選択されている場合はオーバレイブック処理を行う
                    else if (2 <= selectedPageIndexes.Count)
                    {
                        canMergeObjectLayout = true;
                    }
                }
            }

            return canMergeObjectLayout;
        }

        #endregion

        #region SetUnmergeAreasCommand Methods

        /// <summary>
        /// 非オーバレイブック化エリア設定処理コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void SetUnmergeAreas(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SetUnmergeAreas",
                    "Argument1 = {0}", i_parameter);

                // as gives null for a non-string parameter, so a missing parameter, a non-string
                // and an empty string all take the ArgumentNullException path.
                string editMode = i_parameter as string;

                if (string.IsNullOrEmpty(editMode))
                {
                    // null or empty
                    Exception exception = new ArgumentNullException("i_parameter");

                    CDtDefines.Logger.LogError("{0}", exception.Message);

                    // The method has no catch, so the exception reaches the command invoker after
                    // the end log entry is written in finally.
                    throw exception;
                }

                // The checked string is passed straight to UIUtility.ChangeMode as the mode to
                // switch to.
                this.m_binderStatusViewModel.UIUtility.ChangeMode(editMode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SetUnmergeAreas");
            }
        }

        /// <summary>
        /// 非オーバレイブック化エリア設定処理が実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行できる false 実行できない </returns>
        internal bool CanSetUnmergeAreas(object i_parameter)
        {
            bool canSetUnMergeAreas = false;

            // Needs at least one page, where CanMergeObjectLayout needs two. No selection is
            // required.
            if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                && 0 < m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PageCount)
            {
                canSetUnMergeAreas = true;
            }

            return canSetUnMergeAreas;
        }
        #endregion

        #region Edit_CutCommand Methods

        /// <summary>
        /// 文書の Cut コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void Cut(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Cut",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                // The tree selection gates the cut. The work pane indexes, the tree indexes, the
                // captured item type, the common status view model and the utility object all go
                // to the processor.
                IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                if (0 < allSelectedIndexes.Count)
                {
                    using (this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                    {
                        IList<int> workPaneSelectedIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                        CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                        CDtBinderUndoRedoEditResult editResult =
                            this.m_binderStatusViewModel.GetDocumentEditProcessor().Cut(
                            workPaneSelectedIndexes,
                            allSelectedIndexes,
                            prevSelectionSet.ItemType,
                            this.m_binderStatusViewModel.CommonStatusViewModel,
                            this.m_binderStatusViewModel.Utility);

                        // The selection is rebuilt after the cut inside the suppression scope, and
                        // focus moves to the tree once the scope ends.
                        this.m_binderStatusViewModel.GetSelectionEditor()
                            .ChangeSelection(
                            prevSelectionSet,
                            this.m_binderStatusViewModel.GetCacheDataManager(),
                            editResult.BinderCommandKind,
                            editResult.ChangeEventArgs);
                    }

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other failures are reported under CutError; the three fatal types are rethrown
                // above.
                this.showMessage("MG_BND_0145", ex, CDtDefines.DtErrorCode.CutError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Cut");
            }
        }

        /// <summary>
        /// 文書の Cut コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行可能 false 実行不可 </returns>
        internal bool CanCut(object i_parameter)
        {
            bool canCut = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanCut", "Argument1 = {0}", i_parameter);

                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (0 < allSelectedIndexes.Count)
                    {
                        DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        // The processor decides from the tree indexes and the tree item type,
                        // after the usual gate and the non-empty check.
                        canCut = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanCut(allSelectedIndexes, selectedTreeType);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canCut = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanCut", "Return = {0}", canCut);
            }

            return canCut;
        }

        #endregion

        #region Edit_CopyCommand Methods

        /// <summary>
        /// 文書の Copy コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        internal void Copy(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Copy",
                    "Argument1 = {0}", i_parameter);

                Mouse.OverrideCursor = Cursors.Wait;

                // Copy gets no edit result back here, so the selection is left as it is and focus
                // is not moved.
                IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                if (0 < allSelectedIndexes.Count)
                {
                    // The item type comes from the tree query, whereas Cut takes it from the
                    // captured selection set.
                    DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                    IList<int> workPaneSelectedIndexes = this.m_binderStatusViewModel.GetWorkPaneSelectedIndexes();

                    this.m_binderStatusViewModel.GetDocumentEditProcessor().Copy(
                        workPaneSelectedIndexes,
                        allSelectedIndexes,
                        selectedTreeType,
                        this.m_binderStatusViewModel.CommonStatusViewModel,
                        this.m_binderStatusViewModel.Utility);
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.showMessage("MG_BND_0142", ex, CDtDefines.DtErrorCode.CopyError, true);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Copy");
            }
        }

        /// <summary>
        /// 文書の Copy コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメター </param>
        /// <returns> true. 実行可能 false 実行不可 </returns>
        internal bool CanCopy(object i_parameter)
        {
            bool canCopy = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanCopy", "Argument1 = {0}", i_parameter);

                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    IList<int> allSelectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    if (0 < allSelectedIndexes.Count)
                    {
                        DtItemType selectedTreeType = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                        // Same rule as CanCut, but decided by the processor's CanCopy.
                        canCopy = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanCopy(allSelectedIndexes, selectedTreeType);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                canCopy = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanCopy", "Return = {0}", canCopy);
            }

            return canCopy;
        }

        #endregion

        #region IPropertyChanged メソッド

        /// <summary>
        /// PropertyChanged イベントを発生させます。
        /// </summary>
        /// <param name="i_information"> 画面表示情報を指定します。 </param>
        protected void OnPropertyChanged(string i_information)
        {
            // When no handler is attached the event field is null and nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }

        #endregion

        #region DividePagesCommand Method

        /// <summary>
        /// DividePagesCommandの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void dividePagesCommandExecute(object i_parameter)
        {
            // Thin adapter for the relay command; logging, the wait cursor and error handling all
            // live in DividePages.
            this.DividePages(i_parameter);
        }

        /// <summary>
        /// DividePagesCommandを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canDividePagesCommandExecute(object i_parameter)
        {
            return this.CanDividePages(i_parameter);
        }


        #endregion

        #region CreateChapterCommand Method

        /// <summary>
        /// CreateChapterCommandの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void createChapterCommandExecute(object i_parameter)
        {
            // Adapter for CreateChapterCommand; all handling is in CreateChapter.
            this.CreateChapter(i_parameter);
        }

        /// <summary>
        /// CreateChapterCommandを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canCreateChapterCommandExecute(object i_parameter)
        {
            return this.CanCreateChapter(i_parameter);
        }

        #endregion

        #region InsertContentsCommand Method

        /// <summary>
        /// InsertContentsCommandの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void insertContentsCommandExecute(object i_parameter)
        {
            // Adapter for InsertContentsCommand; all handling is in InsertContents.
            this.InsertContents(i_parameter);
        }

        /// <summary>
        /// InsertContentsCommandを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canInsertContentsCommandExecute(object i_parameter)
        {
           return this.CanInsertContents(i_parameter);
        }

        #endregion

        #region EditContentsCommand Method

        /// <summary>
        /// EditContentsCommandの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void editContentsCommandExecute(object i_parameter)
        {
            // Adapter for EditContentsCommand; all handling is in EditContents.
            this.EditContents(i_parameter);
        }

        /// <summary>
        /// EditContentsCommandを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canEditContentsCommandExecute(object i_parameter)
        {
            return this.CanEditContents(i_parameter);
        }

        #endregion

        #region RemakeContentsCommand Method

        /// <summary>
        /// RemakeContentsCommandの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void remakeContentsCommandExecute(object i_parameter)
        {
            // Adapter for RemakeContentsCommand; all handling is in RemakeContents.
            this.RemakeContents(i_parameter);
        }

        /// <summary>
        /// RemakeContentsCommandを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canRemakeContentsCommandExecute(object i_parameter)
        {
            return this.CanRemakeContents(i_parameter);
        }
        #endregion

        #region MergeObjectLayoutCommand Method

        /// <summary>
        /// MergeObjectLayoutCommandの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void mergeObjectLayoutExecute(object i_parameter)
        {
            // Adapter for MergeObjectLayoutCommand; all handling is in MergeObjectLayout.
            this.MergeObjectLayout(i_parameter);
        }

        /// <summary>
        /// MergeObjectLayoutCommandを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canMergeObjectLayoutExecute(object i_parameter)
        {
            // Passes straight through to CanMergeObjectLayout, which has no exception handling of
            // its own.
            return this.CanMergeObjectLayout(i_parameter);
        }
        #endregion

        #region SetUnmergeAreasCommand Method

        /// <summary>
        /// SetUnmergeAreaCmdの実行メソッド
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void setUnmergeAreasCommandExecute(object i_parameter)
        {
            // Adapter for SetUnmergeAreaCmd; an ArgumentNullException from SetUnmergeAreas passes
            // through it.
            this.SetUnmergeAreas(i_parameter);
        }

        /// <summary>
        /// SetUnmergeAreaCmdを実行可能かどうかを判定します
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可能かどうか</returns>
        private bool canSetUnmergeAreasCommandExecute(object i_parameter)
        {
            return this.CanSetUnmergeAreas(i_parameter);
        }
        #endregion

        #region GetEditRoutedCommandAction Method

        /// <summary>
        /// 引数で指示されたコマンド名に紐ずく処理と、実行可能メソッドを作成して返します。
        /// </summary>
        /// <param name="i_command"> コマンドの名前を指定します。 </param>
        /// <returns> item1：コマンドの実行処理メソッド, item2：コマンドの実行可能メソッド </returns>
        private Tuple<Action<object, object>, Func<object, object, bool>> getEditRoutedCommandAction(DtEditRoutedCommand i_command)
        {
            // Returns null for any DtEditRoutedCommand other than the six cases below, which makes
            // both relay-command builders return null too.
            Tuple<Action<object, object>, Func<object, object, bool>> actionSet = null;

            switch (i_command)
            {
                case DtEditRoutedCommand.DeleteDocumentItems:
                    actionSet = new Tuple<Action<object, object>, Func<object, object, bool>>(
                            this.deleteDocumentItemsCommandExecute,
                            this.canDeleteDocumentItemsCommandExecute);
                    break;

                case DtEditRoutedCommand.Cut:
                    actionSet = new Tuple<Action<object, object>, Func<object, object, bool>>(
                            this.cutCommandExecute,
                            this.canCutCommandExecute);
                    break;

                case DtEditRoutedCommand.Copy:
                    actionSet = new Tuple<Action<object, object>, Func<object, object, bool>>(
                            this.copyCommandExecute,
                            this.canCopyCommandExecute);
                    break;

                case DtEditRoutedCommand.InsertBlankPage:
                    actionSet = new Tuple<Action<object, object>, Func<object, object, bool>>(
                            this.insertBlankPageCommandExecute,
                            this.canInsertBlankPageCommandExecute);
                    break;

                case DtEditRoutedCommand.RotatePages:
                    actionSet = new Tuple<Action<object, object>, Func<object, object, bool>>(
                            this.rotatePagesCommandExecute,
                            this.canRotatePagesCommandExecute);
                    break;

                case DtEditRoutedCommand.RenameChapter:
                    actionSet = new Tuple<Action<object, object>, Func<object, object, bool>>(
                            this.beginRenameChapterCommandExecute,
                            this.canBeginRenameChapterCommandExecute);
                    break;

                default:
                    break;
            }

            return actionSet;
        }

        /// <summary>
        /// ドキュメント項目の削除コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        private void deleteDocumentItemsCommandExecute(object i_parameter, object i_userData)
        {
            // The user data argument is accepted to fit the Action<object, object> shape and is
            // not forwarded.
            this.DeleteDocumentItems(i_parameter);
        }

        /// <summary>
        /// ドキュメント項目の削除コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns>
        /// true. ドキュメント項目の削除コマンドを実行可能です。
        /// false. ドキュメント項目の削除コマンドを実行可能では、ありません。
        /// </returns>
        private bool canDeleteDocumentItemsCommandExecute(object i_parameter, object i_userData)
        {
            // The user data is dropped here as well; only the parameter reaches
            // CanDeleteDocumentItems.
            return this.CanDeleteDocumentItems(i_parameter);
        }

        /// <summary>
        /// Edit Cut コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        private void cutCommandExecute(object i_parameter, object i_userData)
        {
            this.Cut(i_parameter);
        }

        /// <summary>
        /// Cutコマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns>
        /// true. Cutコマンドを実行可能です。
        /// false. Cutコマンドを実行可能では、ありません。
        /// </returns>
        private bool canCutCommandExecute(object i_parameter, object i_userData)
        {
            return this.CanCut(i_parameter);
        }

        /// <summary>
        /// Copyコマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        private void copyCommandExecute(object i_parameter, object i_userData)
        {
            this.Copy(i_parameter);
        }

        /// <summary>
        /// Copyコマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns>
        /// true. Copyコマンドを実行可能です。
        /// false. Copyコマンドを実行可能では、ありません。
        /// </returns>
        private bool canCopyCommandExecute(object i_parameter, object i_userData)
        {
            return this.CanCopy(i_parameter);
        }

        /// <summary>
        /// ドキュメント項目の空白ページ追加コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        private void insertBlankPageCommandExecute(object i_parameter, object i_userData)
        {
            this.InsertBlankPage(i_parameter);
        }

        /// <summary>
        /// ドキュメントの空白ページ追加コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns>
        /// true. ドキュメントの空白ページ追加コマンドを実行可能です。
        /// false. ドキュメントの空白ページ追加コマンドを実行可能では、ありません。
        /// </returns>
        private bool canInsertBlankPageCommandExecute(object i_parameter, object i_userData)
        {
            return this.CanInsertBlankPage(i_parameter);
        }

        /// <summary>
        /// ドキュメント項目ページ回転コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        private void rotatePagesCommandExecute(object i_parameter, object i_userData)
        {
            // The parameter is forwarded unchanged, so it must be a boxed DtRotateAngle for the
            // rotation to run.
            this.RotatePages(i_parameter);
        }

        /// <summary>
        /// ドキュメントページ回転コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns>
        /// true. ドキュメントページ回転コマンドを実行可能です。
        /// false. ドキュメントページ回転コマンドを実行可能では、ありません。
        /// </returns>
        private bool canRotatePagesCommandExecute(object i_parameter, object i_userData)
        {
            return this.CanRotatePages(i_parameter);
        }

        /// <summary>
        /// ドキュメント項目チャプターリネーム開始コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        private void beginRenameChapterCommandExecute(object i_parameter, object i_userData)
        {
            // BeginRenameChapter uses its argument only for the start log entry, so the false
            // passed here is what gets logged.
            this.BeginRenameChapter(false);
        }

        /// <summary>
        /// ドキュメントチャプターリネーム開始コマンドが実行可能かどうかを判定します。
        /// </summary>
        /// <param name="i_parameter"> コマンドのパラメタ </param>
        /// <param name="i_userData"> ユーザデータ </param>
        /// <returns>
        /// true. ドキュメントチャプターリネーム開始コマンドを実行可能です。
        /// false. ドキュメントチャプターリネーム開始コマンドを実行可能では、ありません。
        /// </returns>
        private bool canBeginRenameChapterCommandExecute(object i_parameter, object i_userData)
        {
            return this.CanBeginRenameChapter(i_parameter);
        }

        #endregion

        #region InsertContents Method

        /// <summary>
        /// 目次設定ダイアログを表示します。
        /// </summary>
        /// <param name="i_chapterIndex"> チャプター位置 </param>
        /// <param name="o_contentsInsertion"> 編集モード新規挿入の場合の挿入形態 </param>
        /// <returns> 目次情報 </returns>
        private IDtContentsInformation showContentsSettingsDialog(int i_chapterIndex, out DtContentsInsertion o_contentsInsertion)
        {
            CDtContentsInformation result = null;
            // o_contentsInsertion starts as Insert and changes only when the dialog is confirmed
            // for a new table of contents.
            o_contentsInsertion = DtContentsInsertion.Insert;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentElement.showContentsSettingsDialog",
                    "Argument1 = {0}",
                    i_chapterIndex);

                CDtBinderCacheDataManager cacheDataManager = this.m_binderStatusViewModel.GetCacheDataManager();

                // 目次が存在するかどうかを判定します。
                bool isNewFlag = !cacheDataManager.IsContentsChapter(i_chapterIndex);

                // 新規作成の場合は、別チャプターが存在するかどうかを判定します。
                DtPaperOrient type = 0;
                // A chapter that is not yet a table-of-contents chapter means a new table of
                // contents. Its paper orientation is then taken from a neighbouring page;
                // otherwise it comes from the stored contents settings.
                if (isNewFlag)
                {
                    int chapterCount = cacheDataManager.GetChapterCount();

                    // チャプター位置から後ろに向かって最初にページが含まれるチャプターを探す
                    int newChapterIndex = -1;
                    // The forward search starts at the target chapter itself and stops at the
                    // first chapter with pages; the backward search runs only if that found
                    // nothing. Example: 5 chapters, target 2, chapters 2 and 3 empty and chapter 4
                    // with pages gives 4. When the target equals the chapter count, only the
                    // backward search runs.
                    for (int index = i_chapterIndex; newChapterIndex == -1 && index < chapterCount; index++)
                    {
                        if (cacheDataManager.GetChapterPageCount(index) > 0)
                        {
                            newChapterIndex = index;
                        }
                    }

                    // チャプター位置から手前に向かって最初にページが含まれるチャプターを探す
                    for (int index = i_chapterIndex - 1; newChapterIndex == -1 && index >= 0; index--)
                    {
                        if (cacheDataManager.GetChapterPageCount(index) > 0)
                        {
                            newChapterIndex = index;
                        }
                    }

                    // 別チャプターが存在する場合は、そのチャプターに含まれる最初か
                    // 最後のページが横長かどうか
                    if (newChapterIndex != -1)
                    {
                        int newPageIndex = -1;

                        // A chapter at or after the target gives its first page, one before it
                        // gives its last page. Example: chapter 1 starts at page 5 and holds 3
                        // pages, so the page is 5 + 3 − 1 = 7.
                        if (newChapterIndex >= i_chapterIndex)
                        {
                            // 後ろのチャプターに含まれる最初のページ
                            newPageIndex = cacheDataManager.GetFirstPageIndexInChapter(newChapterIndex);
                        }
                        else
                        {
                            // 前のチャプターに含まれる最後のページ
                            newPageIndex = cacheDataManager.GetFirstPageIndexInChapter(newChapterIndex)
                                           + cacheDataManager.GetChapterPageCount(newChapterIndex) - 1;
                        }

                        // Width greater than height gives Landscape; a square page, like every
                        // other case, gives Portrait.
                        Size pageSize = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPageSize(newPageIndex);
                        type = pageSize.Width > pageSize.Height ? DtPaperOrient.Landscape : DtPaperOrient.Portrait;
                    }
                    else
                    {
                        // With no page anywhere in the document the orientation defaults to
                        // Portrait.
                        type = DtPaperOrient.Portrait;
                    }
                }
                else
                {
                    // 目次の基準幅を取得
                    type = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetContensInformation().Settings.PaperOrient;
                }

                // 目次テキスト設定画面を開く
                CDtContentsSettingsDialog contentsSettingsDialog = new CDtContentsSettingsDialog(
                    this.m_binderStatusViewModel,
                    type);
                // ShowDialog below makes the dialog modal, and Owner ties it to the window of the
                // current thread.
                contentsSettingsDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

                // 目次生成位置と目次生成オプションの初期化
                contentsSettingsDialog.InsertOptionVisible = isNewFlag ? Visibility.Visible : Visibility.Collapsed;

                // OKが押されたら、目次の作成を行う
                var displayResult = contentsSettingsDialog.ShowDialog();
                // ShowDialog returns bool?, and only an explicit true counts as OK. Both false and
                // null leave result null, which callers treat as a cancel.
                if (displayResult == true)
                {
                    // The insertion choice is read only for a new table of contents, the same case
                    // in which the insert options were made visible.
                    if (isNewFlag)
                    {
                        // 目次生成位置と目次生成オプションが変更された場合
                        o_contentsInsertion = contentsSettingsDialog.GetSelectedInsertion();
                    }

                    // 目次情報の生成と設定
                    result = new CDtContentsInformation();

                    // 紙サイズは目次生成ダイアログから指定された値を基準にして、決められるため、
                    // ここで指定する必要はない。
                    result.Title = this.m_binderStatusViewModel.ResourceManager.FindResource("CONTENTS_TITLE").ToString();
                    result.Settings = contentsSettingsDialog.GetSelectedContentsSettings();

                    // Only the per-chapter visibility flags are copied into the result here; the
                    // other page and copy parameters come with the settings object.
                    IList<bool> visibleChapterList = contentsSettingsDialog.GetSelectedChapterVisibleList();

                    // 目次設定ダイアログで目次情報に対する以下の内容を設定しているので、
                    // ConvetryResultには表示するチャプターのフラグリストのみを渡します。
                    // ・目次情報のページパラメータ
                    //   （文字のサイズ、1横書きページに表示する文字数、縦書きページの数、折り返し文字数）
                    // ・目次情報の部数に関するパラメータ
                    //   （ヘッダ、フッタを適用するかどうか、印付き論理ページとして数えるかどうか)
                    result.SetVisibilityChapters(visibleChapterList);

                    // Both header/footer flags start as null so that a null answer from the dialog
                    // leaves them null.
                    result.IsHeaderFooterLayoutedPage = null;
                    result.IsHeaderFooterLayoutedPageCount = null;

                    bool? applyHeaderFooterModeOrNull = contentsSettingsDialog.GetSelectedHeaderFooterInapplicableMode();
                    if (applyHeaderFooterModeOrNull != null)
                    {
                        // The dialog reports the inapplicable mode, so the stored flag is its
                        // negation: true from the dialog stores false.
                        result.IsHeaderFooterLayoutedPage = !applyHeaderFooterModeOrNull.Value;
                    }

                    bool? noCountModeOrNull = contentsSettingsDialog.GetSelectedHeaderFooterUncountableMode();
                    if (noCountModeOrNull != null)
                    {
                        // Same inversion for the page-count flag, here applied to the nullable
                        // value, which is non-null inside this branch.
                        result.IsHeaderFooterLayoutedPageCount = !noCountModeOrNull;
                    }
                }

                // The dialog result is logged whether or not the user confirmed.
                CDtDefines.Logger.LogCommand(
                    false,
                    contentsSettingsDialog.GetType().FullName,
                    "Result[{0}]",
                    contentsSettingsDialog.DialogResult);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentElement.showContentsSettingsDialog", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 目次編集のコマンドを実行します。
        /// </summary>
        /// <param name="i_chapterIndex"> 目次章のチャプター </param>
        /// <param name="i_contentsInformation"> 目次情報 </param>
        private void updateContents(int i_chapterIndex, IDtContentsInformation i_contentsInformation)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateContents",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_chapterIndex,
                    i_contentsInformation);

                // ドキュメント編集処理取得
                var editProcessor = this.m_binderStatusViewModel.GetDocumentEditProcessor();
                // displayResult starts as whether a processor exists, then becomes the user's
                // answer when an existing table of contents would be overwritten.
                var displayResult = editProcessor != null;

                // The prompt appears only when the target chapter already holds a table of
                // contents and the processor reports a contents page object. Any answer other than
                // Yes cancels the update with no change.
                if (displayResult && this.m_binderStatusViewModel.GetCacheDataManager().IsContentsChapter(i_chapterIndex)
                    && editProcessor.HasContentsPageObject())
                {
                    // 他の文書に何かしら実体参照可能オブジェクトが存在する場合は警告を出す
                    displayResult = this.showMessage("MG_BND_0193", null, true) == DtMessageResult.Yes;
                }

                if (displayResult)
                {
                    using (this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                    {
                        CDtSelectionCompositionSet prevSelectionSet = this.m_binderStatusViewModel.GetCurrentSelectionSet();
                        CDtBinderUndoRedoEditResult editResult = null;

                        // CanUpdateView is saved, switched off for UpdateContents and restored in
                        // the inner finally, so the previous value comes back even when
                        // UpdateContents throws. The exception still reaches the command's catch
                        // blocks.
                        var canUpdateView = this.m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView;
                        try
                        {
                            this.m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = false;

                            // drawCharactersResultMethod is the callback that reports whether
                            // characters failed to draw; it stores the answer in
                            // m_hasFailedDrawCharacters.
                            editResult = editProcessor.UpdateContents(
                                i_chapterIndex,
                                i_contentsInformation,
                                this.drawCharactersResultMethod);
                        }
                        finally
                        {
                            this.m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = canUpdateView;
                        }

                        this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                            prevSelectionSet,
                            this.m_binderStatusViewModel.GetCacheDataManager(),
                            editResult.BinderCommandKind,
                            editResult.ChangeEventArgs);
                    }

                    // ドキュメントツリーにキーボードフォーカスを当てる
                    this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();

                    // Read after the selection and focus updates. The message carries an error
                    // code built by CDtMessageBox.FormatErrorCode from "BND" and 48.
                    if (this.m_hasFailedDrawCharacters)
                    {
                        // コンテンツ内のキャラクタを描画できませんでした。
                        this.showMessage("MG_BND_0128", CDtMessageBox.FormatErrorCode("BND", 48), true);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateContents");
            }
        }

        /// <summary>
        /// DrawCharactersResultMethod
        /// </summary>
        /// <param name="i_hasFailedDrawCharacters">描画処理結果</param>
        private void drawCharactersResultMethod(bool i_hasFailedDrawCharacters)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".contentsFailedDrawCharactersResultCallback",
                    "Argument1 = {0}",
                    i_hasFailedDrawCharacters);

                // Overwrites the previous value with each report, so the field reflects the latest
                // callback.
                this.m_hasFailedDrawCharacters = i_hasFailedDrawCharacters;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".contentsFailedDrawCharactersResultCallback");
            }
        }

        /// <summary>
        /// 目次の編集コマンドを実行可能かを判定します。
        /// </summary>
        /// <param name="i_isNewInsertion">目次の編集コマンドを新規にする場合はtrue</param>
        /// <returns>編集コマンド実行フラグ</returns>
        private bool canUpdateContents(bool i_isNewInsertion)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".canUpdateContents",
                    "Argument1 = {0}",
                    i_isNewInsertion);

                // Unlike most checks, the processor is asked even with an empty tree selection. It
                // receives the new-insertion flag, the indexes and the tree item type.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane))
                {
                    IList<int> selectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    DtItemType type = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();

                    result = this.m_binderStatusViewModel.GetDocumentEditProcessor().CanUpdateContents(i_isNewInsertion, selectedIndexes, type);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".canUpdateContents", "Return = {0}", result);
            }

            return result;
        }


        #endregion

        #region SetUnmergeAreasCommand Method

        /// <summary>
        /// オーバレイブック処理の完了後、選択状態を更新する。
        /// </summary>
        /// <param name="i_previousSelectionSet">事前選択情報</param>
        /// <param name="i_editResult">編集結果</param>
        private void mergeObjectLayoutCompleted(
            CDtSelectionCompositionSet i_previousSelectionSet, CDtBinderUndoRedoEditResult i_editResult)
        {
            // Completion callback given to GetMergeObjectProcessor. It receives the pre-merge
            // selection and the merge's edit result, and does the same selection update and focus
            // move the other edit commands do inline.
            this.m_binderStatusViewModel.GetSelectionEditor().ChangeSelection(
                i_previousSelectionSet,
                this.m_binderStatusViewModel.GetCacheDataManager(),
                i_editResult.BinderCommandKind,
                i_editResult.ChangeEventArgs);

            // ドキュメントツリーにキーボードフォーカスを当てる
            this.m_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
        }

        /// <summary>
        /// changedMergeObjectLayoutStateの実行メソッド
        /// </summary>
        /// <param name="i_state">ステート状態</param>
        private void changedMergeObjectLayoutStateHandler(CDtMergeObjectProcessor.DtMergeObjectLayoutState i_state)
        {
            // DocumentViewModel is cast to CDtOutputDocumentViewModel to reach its access guard; a
            // view model of another type makes the cast throw InvalidCastException.
            CDtDocumentModelAccessDisabled documentModelAccessDisabled =
                ((CDtOutputDocumentViewModel)this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel).DocumentModelAccessDisabled;

            // Runing starts the guard and sets the flag. Exited, Completed and Finished end it
            // only if the flag is set and then clear it, so several terminal states in a row call
            // End at most once per Start. Other states are ignored.
            switch (i_state)
            {
                // 実行
                case CDtMergeObjectProcessor.DtMergeObjectLayoutState.Runing:
                    documentModelAccessDisabled.Start();
                    this.m_isStartDocumentModelAccessDisabled = true;

                    break;

                // 中断
                // 完了
                // 終了
                case CDtMergeObjectProcessor.DtMergeObjectLayoutState.Exited:
                case CDtMergeObjectProcessor.DtMergeObjectLayoutState.Completed:
                case CDtMergeObjectProcessor.DtMergeObjectLayoutState.Finished:
                    if (this.m_isStartDocumentModelAccessDisabled)
                    {
                        documentModelAccessDisabled.End();
                        this.m_isStartDocumentModelAccessDisabled = false;
                    }

                    break;

                default:
                    break;
            }
        }
        #endregion

        #region Paste Method

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <returns> 挿入位置とドキュメント種別を表すタプル </returns>
        private Tuple<int, DtItemType> getPasteTargetItem()
        {
            int index = 0;
            DtItemType type = DtItemType.None;

            IList<int> selectedIndexes = this.m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
            if (0 < selectedIndexes.Count)
            {
                // The highest selected tree index is the target: a selection of 2, 5 and 3 gives
                // index 5 with the tree's selected item type.
                index = selectedIndexes.Max();
                type = this.m_binderStatusViewModel.GetDocumentTreeSelectedItemType();
            }
            else
            {
                // An empty selection gives (0, Document), which both Paste and CanPaste hand to
                // the processor.
                index = 0;
                type = DtItemType.Document;
            }

            return new Tuple<int, DtItemType>(index, type);
        }
        #endregion

        #region Show Message

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_errorCode">エラー番号</param>
        /// <param name="i_canUpdateView">表示可能かどうか</param>
        /// <returns>メッセージ表示</returns>
        private DtMessageResult showMessage(string i_message, string i_errorCode, bool i_canUpdateView)
        {
            // Both overloads first set CanUpdateView on the common status view model when it can
            // be reached; every caller in this class passes true.
            if (this.m_binderStatusViewModel != null && this.m_binderStatusViewModel.CommonStatusViewModel != null)
            {
                this.m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = i_canUpdateView;
            }

            // errorCode stays null when no code text is given, so the message box receives null
            // rather than an array holding a null entry.
            string[] errorCode = null;
            if (i_errorCode != null)
            {
                errorCode = new string[] { i_errorCode };
            }

            // The returned DtMessageResult is what updateContents compares against Yes to decide
            // whether to overwrite.
            return CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), i_message, errorCode);
        }

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_exception">Exception</param>
        /// <param name="i_errorCode">エラー番号</param>
        /// <param name="i_canUpdateView">表示可能かどうか</param>
        /// <returns>メッセージ表示</returns>
        private DtMessageResult showMessage(string i_message, Exception i_exception, CDtDefines.DtErrorCode i_errorCode, bool i_canUpdateView)
        {
            if (this.m_binderStatusViewModel != null && this.m_binderStatusViewModel.CommonStatusViewModel != null)
            {
                // Same CanUpdateView step as the other overload, done before the exception is
                // handed on.
                this.m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = i_canUpdateView;
            }

            // Error display is delegated to CDtDocumentEditProcessor.HandleEditingException with
            // the message key, exception and error code. Its result is returned, and the callers
            // here ignore it.
            return CDtDocumentEditProcessor.HandleEditingException(i_message, i_exception, i_errorCode);
        }
        #endregion


        #endregion
    }
}
