/*
 * Keeps a view-model list of original document names, read from the binder's facade access agent,
 * sorted and given file-type icons, and offers export and remove commands on the documents
 * selected in it. The list is refilled by updateOriginalDocumentItems, which runs on
 * InitializeData once startup is over, on Update for any change whose import was not cancelled,
 * after a removal, and when the shared status view model reports that IsStarting has turned off.
 * Both commands are enabled only in Binder edit mode while the list is visible and has a
 * selection, and they take that selection as indexes from the binder status view model. Removal
 * runs one change command per document with view updates held off, then reselects one item and can
 * move focus back to the list. The handler registered in the constructor on the common status view
 * model stays attached until Dispose(true).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    /// Define CDtOriginalDocumentElement class.
    /// </summary>
    public class CDtOriginalDocumentElement : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Prefixed to the method names passed to the logger's start, end and local start and end
        /// calls.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOriginalDocumentElement";

        #region フィールド
        /// <summary>
        /// Set once Dispose(bool) has run, so a second call does not try to unsubscribe again.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Source of the status, selection, facade agent, resources and save manager used by the
        /// operations; the public constructor rejects null and stores it.
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;
        /// <summary>
        /// Bound list instance that is cleared and refilled in place rather than replaced, and
        /// FileList has no setter, so a binding taken once keeps seeing the current items. Its
        /// order is the sorted order of names, and selection indexes from the binder status view
        /// model are used directly as positions in it.
        /// </summary>
        private ObservableCollection<CDtOriginalDocumentListViewItemData> _fileList = new ObservableCollection<CDtOriginalDocumentListViewItemData>();

        /// <summary>
        /// Starts as Extended; RemoveOriginalDocuments switches it to Single only for the span of
        /// its reselection step.
        /// </summary>
        private SelectionMode _selectionMode = SelectionMode.Extended;

        // --------
        // BindingProperties
        bool _isVerticalOffsetChangeSuppressed = false;

        #endregion
        #region Properties
        /// <summary>
        /// ファイルリスト
        /// </summary>
        public ObservableCollection<CDtOriginalDocumentListViewItemData> FileList
        {
            get { return _fileList; }
        }

        /// <summary>
        /// 複数選択モード
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return this._selectionMode; }
            set
            {
                // The equality check means PropertyChanged is raised only for a real change, so
                // restoring an unchanged mode sends no notice.
                if (this._selectionMode != value)
                {
                    this._selectionMode = value;
                    OnPropertyChanged("SelectionMode");
                }
            }
        }

        /// <summary>
        /// VerticalOffset反映制御
        /// </summary>
        public bool IsVerticalOffsetChangeSuppressed
        {
            get { return this._isVerticalOffsetChangeSuppressed; }
            set
            {
                if (this._isVerticalOffsetChangeSuppressed != value)
                {
                    this._isVerticalOffsetChangeSuppressed = value;
                    this.OnPropertyChanged("IsVerticalOffsetChangeSuppressed");
                }
            }
        }

        /// <summary>
        /// Get or set BringIntoViewCommand value.
        /// </summary>
        public ICommand BringIntoViewCommand
        {
            // Assigned from outside; RemoveOriginalDocuments calls it with the reselected item
            // only when it is set and CanExecute returns true.
            get;
            set;
        }

        /// <summary>
        /// Get or set SetKeyboardFocusCommand value.
        /// </summary>
        public ICommand SetKeyboardFocusCommand
        {
            // Assigned from outside; RemoveOriginalDocuments uses it only when it is set,
            // CanExecute is true and canSetFocusToOriginalDocument allows focus.
            get;
            set;
        }
        #endregion

        #region Bindable Properties
        #region ICommand変数
        /// <summary>
        /// Created lazily by the property getters and then kept for the lifetime of the instance.
        /// </summary>
        private CDtEditDocumentRelayCommand _exportOriginalDocumentsCommand;
        private CDtEditDocumentRelayCommand _removeOriginalDocumentsCommand;

        #endregion
        #region ICommandのプロパティ

        /// <summary>
        /// Export original documents command.
        /// </summary>
        public ICommand ExportOriginalDocumentsCommand
        {
            get
            {
                // Built on first access; the relay command also receives the common status view
                // model, so the getter needs m_binderStatusViewModel set, as the public
                // constructor ensures. Enabling goes through
                // canExportOriginalDocumentsCommandExecute to CanExportOriginalDocuments.
                if (this._exportOriginalDocumentsCommand == null)
                {
                    this._exportOriginalDocumentsCommand = new CDtEditDocumentRelayCommand(
                            this.exportOriginalDocumentsCommandExecute,
                            this.canExportOriginalDocumentsCommandExecute,
                            this.m_binderStatusViewModel.CommonStatusViewModel,
                            DtEditRelayCommandFunction.Button);

                }
                return this._exportOriginalDocumentsCommand;
            }
        }

        /// <summary>
        /// Remove original documents command.
        /// </summary>
        public ICommand RemoveOriginalDocumentsCommand
        {
            get
            {
                // Built on first access like the export command; enabling goes through
                // canRemoveOriginalDocumentsCommandExecute to CanRemoveOriginalDocuments.
                if (this._removeOriginalDocumentsCommand == null)
                {
                    this._removeOriginalDocumentsCommand = new CDtEditDocumentRelayCommand(
                            this.removeOriginalDocumentsCommandExecute,
                            this.canRemoveOriginalDocumentsCommandExecute,
                            this.m_binderStatusViewModel.CommonStatusViewModel,
                            DtEditRelayCommandFunction.Button);

                }
                return this._removeOriginalDocumentsCommand;
            }
        }
        #endregion
        #endregion

        #region Methods
        
        #region Override function

        /// <summary>
        /// Override <see cref="ToString()"/>.
        /// </summary>
        /// <returns>ToString value.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // FileList appears as the collection's own ToString text, not as its items.
            builder.AppendFormat(CultureInfo.CurrentCulture, ", FileList: {0}", FileList);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", SelectionMode: {0}", SelectionMode);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", IsVerticalOffsetChangeSuppressed: {0}", IsVerticalOffsetChangeSuppressed);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", BringIntoViewCommand: {0}", BringIntoViewCommand);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", SetKeyboardFocusCommand: {0}", SetKeyboardFocusCommand);
            // Commands are read from their backing fields rather than the properties, so building
            // this string does not create them.
            builder.AppendFormat(CultureInfo.CurrentCulture, ", ExportOriginalDocumentsCommand: {0}", this._exportOriginalDocumentsCommand);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", RemoveOriginalDocumentsCommand: {0}", this._removeOriginalDocumentsCommand);

            return builder.ToString();
        }

        #endregion

        #region イベント
        /// <inheritdocs cref="INotifyPropertyChanged.PropertyChanged"/>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Being private, it can't be used outside this class, so other code must pass a binder
        /// status view model to the public constructor.
        /// </summary>
        private CDtOriginalDocumentElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtOriginalDocumentElement class.
        /// </summary>
        /// <param name="i_binderStatusViewModel">Binder status view model instance.</param>
        public CDtOriginalDocumentElement(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtOriginalDocumentElement", "Argument1 = {0}", i_binderStatusViewModel);

                // Checked before anything is stored or subscribed; the finally block still logs
                // the end when this throws.
                if (i_binderStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }

                this.m_binderStatusViewModel = i_binderStatusViewModel;
                this.m_disposed = false;

                // The subscription keeps this instance reachable from the common status view model
                // until Dispose(true) removes it; the handler refills FileList when startup ends.
                this.m_binderStatusViewModel.CommonStatusViewModel.PropertyChanged +=
                         new PropertyChangedEventHandler(commonStatusViewModelPropertyChangedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtOriginalDocumentElement");
            }
        }

        /// <summary>
        /// Implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Passing true takes the disposing path that detaches the handler; SuppressFinalize
            // tells the runtime not to run a finalizer for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region 外部呼出し用メソッド

        internal void InitializeData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".InitializeData");

                // During startup nothing is loaded here; the IsStarting handler does the refill
                // once that flag clears.
                if (canInitializeData())
                {
                    updateOriginalDocumentItems();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".InitializeData");
            }
        }

        internal static bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args)
        {
            bool result = false;

            // Returns false for null args or ImportMode Cancel and true for every other mode; for
            // example a cancelled import leaves FileList untouched by Update.
            if (i_args != null && i_args.ImportMode != DtImportMode.Cancel)
            {
                result = true;
            }

            return result;
        }

        internal void Update(CDtBinderChangeEventArgs i_args)
        {
            // A full refill, not a per-item patch: the list is cleared and rebuilt sorted, so
            // existing item objects and their Selected flags are replaced.
            if (IsUpdateNecessary(i_args))
            {
                this.updateOriginalDocumentItems();
            }
        }

        internal void UpdateDisplayExtension()
        {
            //　拡張子表示・非表示設定を取得
            bool setting = CDtSettingsManager.DisplayExtension;
            
            //original documentsの拡張子表示を更新
            foreach (var item in this.FileList)
            {
                // The setting is read once above and pushed to each current item; FileList itself
                // is not refilled here.
                item.UpdateDisplayExtension(setting);
            }
        }

        internal IList<int> ConvertItemToIndex(IList<CDtOriginalDocumentListViewItemData> i_listViewItemData)
        {
            List<int> listIndex = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ConvertItemToIndex", "Argument1 = {0}", i_listViewItemData);

                // Null or empty input gives an empty list, never null.
                listIndex = new List<int>();
                if ((i_listViewItemData != null) && (0 < i_listViewItemData.Count))
                {
                    // Positions follow the order of the input, not of FileList, and an item not
                    // found in FileList maps to -1 through IndexOf; for example items b and x over
                    // the list a, b, c give 1 and -1.
                    listIndex = i_listViewItemData.Select(item => this.FileList.IndexOf(item)).ToList();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertItemToIndex", "Return = {0}", listIndex);
            }

            return listIndex;
        }

        /// <summary>
        /// Determines whether it is possible to execute ExportOriginalDocuments command.
        /// </summary>
        /// <returns><c>true</c> if it is possible to execute ExportOriginalDocuments command, 
        /// otherwise <c>false</c>.</returns>
        internal bool CanExportOriginalDocuments()
        {
            bool canExec = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanExportOriginalDocuments");

                // Outside Binder edit mode the result stays false without consulting the list or
                // the selection.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                {
                    canExec = canProcessMultipleOriginalDocument();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanExportOriginalDocuments", "Return = {0}", canExec);
            }

            return canExec;
        }

        /// <summary>
        /// ExportOriginalDocumentsを実行します。
        /// </summary>
        internal void ExportOriginalDocuments()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ExportOriginalDocuments");

                // 保存先選択ダイアログ表示
                var saveDestination = CDtSelectSaveDestinationManager.GetSaveDestination(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        m_binderStatusViewModel.ResourceManager.FindResource("GL_ITE_1006_0009").ToString());

                // Only None skips the export; Cabinet, FileSystem and Therefore each go to their
                // own executor method, and any other value reaches the default branch and throws.
                if (saveDestination != DtSaveDestination.None)
                {
                    // エクスポート処理を実行
                    var executor = new CDtExportOriginalDocumentsExecutor(
                            m_binderStatusViewModel.GetFacadeAccessAgent(),
                            m_binderStatusViewModel.Utility,
                            m_binderStatusViewModel.ResourceManager,
                            m_binderStatusViewModel.ChangeCanUpdateView);

                    // Names are taken from the selection as it stands after the dialog has closed,
                    // in the order the selected indexes are returned.
                    IList<string> fileNameList = this.getSelectedOriginalDocumentList();
                    // The owner window is fetched again here for the executor, separately from the
                    // one passed to the dialog.
                    var windowOwner = CDtUIUtility.GetCurrentThreadWindow();

                    switch (saveDestination)
                    {
                        case DtSaveDestination.Cabinet:
                            executor.ExportToCabinet(fileNameList, windowOwner);
                            break;
                        case DtSaveDestination.FileSystem:
                            executor.ExportToFileSystem(fileNameList, windowOwner);
                            break;
                        case DtSaveDestination.Therefore:
                            executor.ExportToTherefore(fileNameList, windowOwner);
                            break;
                        default:

                            // どれにも当てはまらない場合は例外をスローする。
                            throw new ArgumentException("saveDestinationの値が不正");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown unchanged, so the caller sees the original exception;
                // exportOriginalDocumentsCommandExecute logs it a second time.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ExportOriginalDocuments");
            }
        }

        /// <summary>
        /// Determines whether it is possible to execute RemoveOriginalDocuments command.
        /// </summary>
        /// <param name="i_parameter">Parameter.</param>
        /// <returns><c>true</c> if it is possible to execute RemoveOriginalDocuments  comand, 
        /// otherwise <c>false</c>.</returns>
        internal bool CanRemoveOriginalDocuments(object i_parameter)
        {
            bool canExec = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CanRemoveOriginalDocuments", "Argument1 = {0}", i_parameter);

                // Same rule as export: Binder edit mode, a visible list and at least one selected
                // index; i_parameter is only logged.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                {
                    canExec = canProcessMultipleOriginalDocument();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanRemoveOriginalDocuments", "Return = {0}", canExec);
            }

            return canExec;
        }

        /// <summary>
        /// RemoveOriginalDocumentsを実行します。
        /// </summary>
        internal void RemoveOriginalDocuments()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".RemoveOriginalDocuments");

                // Nothing is removed unless the confirmation returns Yes; any other answer leaves
                // the list as is and only the finally block runs.
                if (CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0077", string.Empty) == DtMessageResult.Yes)
                {
                    // The wait cursor is cleared in the finally block whether removal succeeds,
                    // fails or throws.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // 選択された原稿を削除
                    List<int> removedIndexList = removeSelectedOriginalDocuments();

                    // 削除の結果、一つ以上の原稿が存在する場合
                    if (0 < removedIndexList.Count)
                    {
                        // 更新停止して更新
                        IsVerticalOffsetChangeSuppressed = true;
                        // Reached only when at least one removal succeeded; removedIndexList holds
                        // the pre-removal positions of the documents whose command ran without
                        // error, so a run where every removal failed does not refill FileList.
                        updateOriginalDocumentItems();

                        // 選択解除
                        if (0 < FileList.Count)
                        {
                            // 削除で選択された最小Indexか原稿数の少ない方を選択し、複数選択不可で選択アイテム生成
                            // 更新されるSelectedIndexesの減少方向処理で挙動を抑止されている
                            int targetIndex = Math.Min(FileList.Count - 1, removedIndexList.Min());
                            // targetIndex example: with six documents and removed positions 2 and
                            // 5, four remain, so Min(3, 2) gives 2; with positions 4 and 5
                            // removed, Min(3, 4) gives 3, the new last item. When every document
                            // was removed FileList is empty and this block is skipped.
                            CDtOriginalDocumentListViewItemData item = FileList[targetIndex];

                            // 一時的に複数選択を無効にして選択済み原稿以外の選択を解除する
                            SelectionMode temporarySave_SelectionMode = this.SelectionMode;
                            try
                            {
                                // Single mode is set before Selected so the item is selected while
                                // multiple selection is off; the finally block restores the saved
                                // mode even if a later step throws.
                                this.SelectionMode = SelectionMode.Single;
                                item.Selected = true;

                                // VerticalOffset反映を再開
                                IsVerticalOffsetChangeSuppressed = false;
                                // Scrolling is resumed just before this call so the
                                // bring-into-view request is not held back by the suppression
                                // flag.
                                if (BringIntoViewCommand != null && BringIntoViewCommand.CanExecute(item))
                                {
                                    BringIntoViewCommand.Execute(item);
                                }

                                List<int> selectedOriginalDocumentIndexes = new List<int>();
                                selectedOriginalDocumentIndexes.Add(targetIndex);
                                // The selection editor gets the one new index with the list as
                                // trigger, so the binder status view model's selected indexes line
                                // up with the refilled FileList.
                                m_binderStatusViewModel.GetSelectionEditor().SelectOriginalDocument(selectedOriginalDocumentIndexes, DtSelectionTrigger.OriginalDocumentList);

                                // フォーカスを取る
                                if (canSetFocusToOriginalDocument() && SetKeyboardFocusCommand != null && SetKeyboardFocusCommand.CanExecute(item))
                                {
                                    SetKeyboardFocusCommand.Execute(item);
                                }
                            }
                            finally
                            {
                                // Restores the mode saved before the switch, which is Extended
                                // unless it was changed elsewhere.
                                this.SelectionMode = temporarySave_SelectionMode;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including a No answer and exceptions; clearing the
                // suppression flag here also covers a throw between setting it and the reset
                // inside the try.
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                // 更新停止の解除
                IsVerticalOffsetChangeSuppressed = false;
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".RemoveOriginalDocuments");
            }
        }

        #endregion
        #region 内部イベント受け取り＆クラス内イベント通知

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="i_information">Information</param>
        protected void OnPropertyChanged(string i_information)
        {
            // Null when nothing is subscribed, in which case raising is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
        #endregion 

        #region Dispose処理

        /// <summary>
        /// Execute dispose.
        /// </summary>
        /// <param name="i_disposing">Dispose or Finalize.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_disposing);

                // A second call does nothing, so the handler is removed at most once.
                if (!this.m_disposed)
                {
                    // The handler is detached only on the disposing path; with false only the flag
                    // is set.
                    if (i_disposing)
                    {
                        this.m_binderStatusViewModel.CommonStatusViewModel.PropertyChanged -=
                            commonStatusViewModelPropertyChangedEventHandler;
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        #endregion

        /// <summary>
        /// 原稿情報初期化処理
        /// </summary>
        /// <returns>処理可能</returns>
        private bool canInitializeData()
        {
            bool result = false;

            // Returns the inverse of IsStarting; the IsStarting handler covers the load that this
            // check skips.
            if (!m_binderStatusViewModel.CommonStatusViewModel.IsStarting)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// PropertyChangedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">sender</param>
        /// <param name="i_args">args</param>
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".commonStatusViewModelPropertyChangedEventHandler");

                if (i_args == null)
                {
                    return;
                }

                // Only IsStarting is acted on; every other property change is ignored.
                switch (i_args.PropertyName)
                {
                    case "IsStarting":

                        // データの初期化フラグが解除
                        if (!m_binderStatusViewModel.CommonStatusViewModel.IsStarting)
                        {
                            bool isFinished = false;
                            // When the binder was launched for import, an import still in progress
                            // at the moment of this notice means no refill from it.
                            if (m_binderStatusViewModel.IsImportLaunch)
                            {
                                // バインダー起動時はImportProcessor.IsImportingを参照する。
                                if (!m_binderStatusViewModel.CommonStatusViewModel.ImportProcessor.IsImporting)
                                {
                                    isFinished = true;
                                }
                            }
                            else
                            {
                                // 非起動中はTrue(インポート関係ないプロパティ変更通知)
                                isFinished = true;
                            }

                            if (isFinished)
                            {
                                this.updateOriginalDocumentItems(); 
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commonStatusViewModelPropertyChangedEventHandler");
            }
        }

        /// <summary>
        /// 選択している原稿のリストを取得
        /// </summary>
        /// <returns>原稿ファイル名リスト</returns>
        private IList<string> getSelectedOriginalDocumentList()
        {
            IList<string> originalDocumentList = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getSelectedOriginalDocumentList");

                originalDocumentList = new List<string>();

                // Each index is used directly as a FileList position, so the selection indexes
                // must match the current sorted list; an index outside it makes the indexer throw.
                var selectedIndexes = this.m_binderStatusViewModel.GetOriginalDocumentSelectedIndexes();
                foreach (var index in selectedIndexes)
                {
                    originalDocumentList.Add(FileList[index].Name);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getSelectedOriginalDocumentList", "Return = {0}", originalDocumentList);
            }

            return originalDocumentList;
        }

        /// <summary>
        /// フォーカスの設定が可能か
        /// </summary>
        private bool canSetFocusToOriginalDocument()
        {
            bool canSetFocus = false; 
            // Null status view models give false here instead of throwing.
            if (null != m_binderStatusViewModel && null != m_binderStatusViewModel.CommonStatusViewModel)
            {
                // Keyboard focus is moved only when the navigation pane (which holds the original document list) is already the
                // focused pane and the list is visible, so a removal does not pull focus from
                // another pane.
                if (m_binderStatusViewModel.CommonStatusViewModel.CurrentFocusedPane.Equals(DtPane.NavigationPane)
                     && m_binderStatusViewModel.IsOriginalDocumentListVisible())
                {
                    canSetFocus = true;
                }
            }
            return canSetFocus;
        }

        private void updateOriginalDocumentItems()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateOriginalDocumentItems");
                // Clearing first means the bound view sees an empty list until the refill
                // finishes, and the old item objects, with their Selected state, are dropped.
                this.FileList.Clear();

                // 画面上の代貼り原稿情報
                var editPrintSetting = m_binderStatusViewModel.GetFacadeAccessAgent();

                var originalDocumentList = editPrintSetting.GetOriginalDocumentList();
                // Entries are copied into an ArrayList so they can be sorted without touching the
                // agent's list; ArrayList.Sort uses the default comparer, which orders strings by
                // the current culture.
                var tempList = new System.Collections.ArrayList();

                foreach (var item in originalDocumentList)
                {
                    tempList.Add(item);
                }
                tempList.Sort();

                foreach (var fileName in tempList)
                {
                    // Each entry is cast to string, so the agent's list is expected to hold names
                    // only; for example c.pdf, a.docx and b.xlsx are added as a.docx, b.xlsx,
                    // c.pdf.
                    var itemData = createOriginalDocumentItemData((string)fileName);
                    this.FileList.Add(itemData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateOriginalDocumentItems");
            }
        }

        private static CDtOriginalDocumentListViewItemData createOriginalDocumentItemData(string i_originalDocumentName)
        {
            CDtOriginalDocumentListViewItemData originalDocumentItemData = null;
 
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createOriginalDocumentItemData", "Argument1 = {0}", i_originalDocumentName);

                originalDocumentItemData = new CDtOriginalDocumentListViewItemData();
                originalDocumentItemData.Name = i_originalDocumentName;
                // The icon is chosen from the name alone, by the file type associated with it.
                originalDocumentItemData.IconSource = CDtCommonUIControlsUtility.GetAssociatedIcon(i_originalDocumentName);

                // Freezing makes the image unchangeable, which WPF requires before a Freezable can
                // be used from a thread other than the one that made it; images that can't freeze
                // are kept as they are.
                if (originalDocumentItemData.IconSource.CanFreeze)
                {
                    originalDocumentItemData.IconSource.Freeze();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createOriginalDocumentItemData", "Return = {0}", originalDocumentItemData);
            }

            return originalDocumentItemData;
        }

        private bool canProcessMultipleOriginalDocument()
        {
            bool canExec = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".canProcessMultipleOriginalDocument");

                // 原稿情報が表示されている場合
                if (m_binderStatusViewModel.IsOriginalDocumentListVisible())
                {
                    // 対象アイテムが選択されている
                    IList<int> selectedIndexes = m_binderStatusViewModel.GetOriginalDocumentSelectedIndexes();
                    if (0 < selectedIndexes.Count)
                    {
                        canExec = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".canProcessMultipleOriginalDocument", "Return = {0}", canExec);
            }

            return canExec;
        }

        private bool canExportOriginalDocumentsCommandExecute(object i_parameter)
        {
            bool canExec = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".canExportOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                // The command parameter is only logged; the decision ignores it.
                canExec = this.CanExportOriginalDocuments();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".canExportOriginalDocumentsCommandExecute", "Return = {0}", canExec);
            }

            return canExec;
        }

        private void exportOriginalDocumentsCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".exportOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                this.ExportOriginalDocuments();
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the command invoker sees the exception after
                // ExportOriginalDocuments has already logged it once.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".exportOriginalDocumentsCommandExecute");
            }
        }
        
        private bool canRemoveOriginalDocumentsCommandExecute(object i_parameter)
        {
            bool canExec = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".canRemoveOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                canExec = this.CanRemoveOriginalDocuments(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".canRemoveOriginalDocumentsCommandExecute", "Return = {0}", canExec);
            }

            return canExec;
        }

        private void removeOriginalDocumentsCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".removeOriginalDocumentsCommandExecute", "Argument1 = {0}", i_parameter);

                // Unlike export there is no catch here: exceptions pass through with only the end
                // log.
                this.RemoveOriginalDocuments();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".removeOriginalDocumentsCommandExecute");
            }
        }

        private List<int> removeSelectedOriginalDocuments()
        {
            // The caller's CanUpdateView value is saved here and restored in the finally block,
            // whatever happened in the loop.
            var bk_canUpdateView = m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView;
            List<int> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".removeSelectedOriginalDocuments");

                result = new List<int>();
                var oInitChgUpdateViewFlg = false;

                // FileList is not refilled inside the loop, so each selected index still names the
                // document that was at that position before any removal.
                var selectdIndexes = m_binderStatusViewModel.GetOriginalDocumentSelectedIndexes();
                foreach (var index in selectdIndexes)
                {
                    try
                    {
                        // View updates are switched off before the first removal and, after a
                        // failure has turned them back on, again before the next one.
                        if (oInitChgUpdateViewFlg == false)
                        {
                            m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = false;
                            oInitChgUpdateViewFlg = true;
                        }

                        // Each document is removed by its own change command, run through the
                        // executor with the save manager.
                        var command = new CDtRemoveOriginalDocument(
                                m_binderStatusViewModel.GetFacadeAccessAgent(), FileList[index].Name);
                        CDtPrintSettingsChange.CDtExecutor.Execute(
                                command, m_binderStatusViewModel.SaveManager);

                        // Only indexes whose command returned without throwing are recorded.
                        result.Add(index);
                    }
                    catch (OutOfMemoryException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        // Out-of-memory stops the whole loop and propagates; the finally block
                        // still restores CanUpdateView.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);

                        // Other failures are logged, view updates are turned back on and the error
                        // message is shown for this document; the loop then goes on with the next
                        // index.
                        m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;
                        oInitChgUpdateViewFlg = false;

                        string errorCode = CDtMessageBox.FormatErrorCode("BND", 17);
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0022", errorCode);
                    }
                }
            }
            finally
            {
                m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = bk_canUpdateView;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".removeSelectedOriginalDocuments", "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
