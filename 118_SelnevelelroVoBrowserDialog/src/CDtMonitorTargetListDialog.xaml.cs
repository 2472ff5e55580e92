/*
 * Shows an editable list of folder-monitoring destinations and lets the user add, edit, delete,
 * reorder and export them, while the add, edit and delete work itself is handed to a delegate. The
 * constructor unpacks a six-slot object array into a view model and three callbacks. The add, edit
 * and delete handlers collect a folder from a folder browser or a yes/no confirmation, record the
 * operation in m_buttonType and pass it to the work delegate. UpdateMonitorTargetList then applies
 * a returned item to the view model's collection according to that recorded operation.
 * UpdateDialogEnable switches a busy state that shows a wait cursor and blocks closing. On
 * closing, the close delegate runs unless the dialog is busy or IsSettingListChanged has been set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.View;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// ﾌｫﾙﾀ監視展開先一覧ﾀﾞｲｱﾛｸﾞｸﾗｽ
    /// </summary>
    public sealed partial class CDtMonitorTargetListDialog : CDtDialogBase
    {
        #region [Private Const]
        /// <summary>
        /// File names of the up and down arrow images; the constructor appends each one to the
        /// browser's image data folder path and loads it into the button images.
        /// </summary>
        private const string UP_IMAGE_FILE = "move_up.png";
        private const string DOWN_IMAGE_FILE = "move_down.png";
        #endregion

        #region [Enum]
        /// <summary>
        /// Records which of the add, edit or delete buttons last started a change. None means no
        /// change has been started, and in that case UpdateMonitorTargetList matches no branch and
        /// changes nothing.
        /// </summary>
        public enum DtMonitorTargetListButtonType
        {
            None,
            Add,
            Edit,
            Delete,
        }
        #endregion

        #region [Private Field]
        /// <summary>
        /// Receives the selected item, the operation and the chosen folder paths from the add, edit
        /// and delete handlers; it comes from slot 3 of the dialog data.
        /// </summary>
        private DoMonitorTargetListButtonDelegate m_monitorTargetListButtonWorkDelegate;
        /// <summary>
        /// Comes from slot 4 and is called from the closing handler through
        /// monitorTargetSettingComplete.
        /// </summary>
        private UpdataCloseMonitorTargetListDelegate m_monitorTargetListCloseDelegate;
        /// <summary>
        /// Comes from slot 5 and is called with no arguments by the export button.
        /// </summary>
        private ExportMonitorTargetListDelegate m_monitorTargetListExportDelegate;
        /// <summary>
        /// Stays null unless the dialog data is a six-slot array whose slot 0 is a List of
        /// CDtMonitorTargetListDialogData. The list, the remaining count and every list handler go
        /// through it.
        /// </summary>
        private CDtMonitorTargetListDialogViewModel m_dialogVM;
        /// <summary>
        /// Set just before the work delegate is called, and read by UpdateMonitorTargetList to
        /// choose between appending, removing and replacing a row.
        /// </summary>
        private DtMonitorTargetListButtonType m_buttonType = DtMonitorTargetListButtonType.None;
        /// <summary>
        /// True while UpdateDialogEnable(false) is in force. The closing handler copies it into
        /// Cancel, so the window cannot be closed while busy.
        /// </summary>
        private bool m_isCloseCancel = false;
        /// <summary>
        /// The mouse override cursor as it was at construction, which may be null. It is restored
        /// when the dialog leaves the busy state or when enabling fails.
        /// </summary>
        private Cursor m_defaultCursor;
        #endregion

        #region [Properties]
        /// <summary>
        /// 監視展開先残数
        /// </summary>
        public string MonitorTargetRemain
        {
            get
            {
                // Formats the view model's clamped remaining count into the localized message.
                // Each read calls the count delegate again, so the text reflects the count at that
                // moment.
                return m_dialogVM == null ? null : CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0052_0005", m_dialogVM.MonitorTargetRemain);
            }
        }

        /// <summary>
        /// ﾌｫﾙﾀ監視展開先一覧
        /// </summary>
        public IList<CDtMonitorTargetListDialogData> MonitorTargetList
        {
            get
            {
                // Returns the view model's ObservableCollection itself, so readers see every add,
                // removal and reorder made in the dialog; null when there is no view model.
                return m_dialogVM == null ? null : m_dialogVM.MonitorTargetList;
            }
        }

        /// <summary>
        /// 設定が変更されたか
        /// </summary>
        public bool IsSettingListChanged { get; set; }
        #endregion

        #region [Constructor]
        /// <summary>
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        /// <param name="i_dialogData">ﾀﾞｲｱﾛｸﾞﾃﾞｰﾀ</param>
        public CDtMonitorTargetListDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // Merged before InitializeComponent so the shared resources are available when the
                // XAML is loaded.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                InitializeComponent();
                // IndividualData must be an object[]. Null dialog data, or any other type, leaves
                // the dialog without a view model or callbacks.
                object[] targetListDialogData = i_dialogData == null ? null : i_dialogData.IndividualData as object[];

                // Slots are 0 list, 1 remaining-count delegate, 2 maximum count, 3 work delegate,
                // 4 close delegate, 5 export delegate. Slots 1 and 2 are cast directly, so a wrong
                // type or a null in slot 2 throws. Slots 3 to 5 use as and simply become null on a
                // mismatch.
                if (targetListDialogData != null && targetListDialogData.Length == 6)
                {
                    // Only a concrete List<CDtMonitorTargetListDialogData> is accepted here. The
                    // view model copies its items into a new collection, so later edits do not
                    // change this list.
                    IList<CDtMonitorTargetListDialogData> monitorTargetList = targetListDialogData[0] as List<CDtMonitorTargetListDialogData>;
                    if (monitorTargetList != null)
                    {
                        this.m_dialogVM = new CDtMonitorTargetListDialogViewModel(monitorTargetList, (GetRemainMonitorTargetCountDelegate)targetListDialogData[1], (int)targetListDialogData[2]);
                        this.DataContext = this.m_dialogVM;

                        this.m_monitorTargetListButtonWorkDelegate = targetListDialogData[3] as DoMonitorTargetListButtonDelegate;
                        this.m_monitorTargetListCloseDelegate = targetListDialogData[4] as UpdataCloseMonitorTargetListDelegate;
                        this.m_monitorTargetListExportDelegate = targetListDialogData[5] as ExportMonitorTargetListDelegate;

                        this.m_monitorTargetListView.ItemsSource = m_dialogVM.MonitorTargetList;
                    }
                }

                //上下画像を設定
                this.m_upImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + UP_IMAGE_FILE);
                this.m_downImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + DOWN_IMAGE_FILE);

                // Nothing else in this class sets the flag. UpdateMonitorTargetList returns its
                // result instead of storing it, and the closing handler reads the flag.
                IsSettingListChanged = false;
                this.m_defaultCursor = Mouse.OverrideCursor;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region [Public Method]
        /// <summary>
        /// ﾌｫﾙﾀ監視展開先ﾘｽﾄ更新
        /// </summary>
        public bool UpdateMonitorTargetList(CDtMonitorTargetListDialogData i_updateTarget)
        {
            // The selection is read before any change, since removing or inserting rows moves it.
            // Delete and edit act on this index and so need a row to be selected.
            int selectedIndex = this.m_monitorTargetListView.SelectedIndex;
            bool isSettingListChanged = false;
            // A null item changes nothing and returns false for every operation. For a delete, the
            // item is only checked for null; its contents are not used.
            if (i_updateTarget != null)
            {
                //追加処理
                if (this.m_buttonType.Equals(DtMonitorTargetListButtonType.Add))
                {
                    // New rows go to the end and become selected. For example, with three rows the
                    // new one lands at index 3 and index 3 is selected.
                    this.m_dialogVM.MonitorTargetList.Add(i_updateTarget);

                    this.focusAndSelectListItemAt(this.m_dialogVM.MonitorTargetList.Count - 1);

                    isSettingListChanged = true;
                }
                //削除処理
                else if (this.m_buttonType.Equals(DtMonitorTargetListButtonType.Delete))
                {
                    this.m_dialogVM.MonitorTargetList.RemoveAt(selectedIndex);

                    // After a delete the first row is selected. If the list is now empty,
                    // focusAndSelectListItemAt ignores index 0 and nothing is selected.
                    this.focusAndSelectListItemAt(0);

                    isSettingListChanged = true;
                }
                //編集処理
                else if (this.m_buttonType.Equals(DtMonitorTargetListButtonType.Edit))
                {
                    // An edit counts only when the folder path really differs ignoring case.
                    // Changing C:\Data to c:\data keeps the old item and returns false.
                    if (!this.m_dialogVM.MonitorTargetList[selectedIndex].FolderPath.Equals(i_updateTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // The item is replaced in place. With [A, B, C] and B selected, removing
                        // gives [A, C], inserting D at 1 gives [A, D, C], and index 1 is selected
                        // again. If the removed row was the only one, the list is empty and D is
                        // added as its sole row.
                        this.m_dialogVM.MonitorTargetList.RemoveAt(selectedIndex);

                        if (this.m_dialogVM.MonitorTargetList.Count <= 0)
                        {
                            this.m_dialogVM.MonitorTargetList.Add(i_updateTarget);
                        }
                        else
                        {
                            this.m_dialogVM.MonitorTargetList.Insert(selectedIndex, i_updateTarget);
                        }

                        this.focusAndSelectListItemAt(selectedIndex);

                        isSettingListChanged = true;
                    }
                }
            }

            // True only when the collection was actually changed.
            return isSettingListChanged;
        }

        /// <summary>
        /// 各ﾎﾞﾀﾝ使用可/不可
        /// </summary>
        /// <param name="i_isEnable">各ﾎﾞﾀﾝ使用可/不可ﾌﾗｸﾞ</param>
        public void UpdateDialogEnable(bool i_isEnable)
        {
            try
            {
                if (i_isEnable)
                {
                    // Leaving the busy state re-derives every button's enabled state from the
                    // current list and selection, then restores the cursor.
                    this.setDialogEnable();
                    this.Cursor = m_defaultCursor;
                }
                else
                {
                    // Entering the busy state only shows the wait cursor; button states stay as
                    // they were.
                    this.Cursor = Cursors.Wait;
                }
                // Ties closing to the busy state. While false was last passed, the Closing handler
                // cancels every close.
                this.m_isCloseCancel = !i_isEnable;
            }
            catch (InvalidOperationException exception)
            {
                // If enabling throws, the cursor is restored, but the close-block flag keeps its
                // earlier value because the assignment above is skipped.
                CDtDefines.Logger.LogErrorException(exception);
                this.Cursor = m_defaultCursor;
            }
        }
        #endregion

        #region [Protected Method]
        // 親のWindowの親でILアイコンのWindowに対して無限ループが走るのを防ぐ
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // When the shared check says the event must be stopped, it is marked handled and the
            // base handler is skipped, so controls inside the dialog never receive it.
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseDown(e);
        }

        // 親のWindowの親でILアイコンのWindowに対して無限ループが走るのを防ぐ
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseUp(e);
        }

        // 親のWindowの親でILアイコンのWindowに対して無限ループが走るのを防ぐ
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Same rule as the mouse overrides, using the key-event variant of the check.
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewKeyEvent(this))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        // 親のWindowの親でILアイコンのWindowに対して無限ループが走るのを防ぐ
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this))
            {
                // Stopped drag events also report no drop effect, so the cursor shows that
                // dropping is refused.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            base.OnPreviewDragEnter(e);
        }

        // 親のWindowの親でILアイコンのWindowに対して無限ループが走るのを防ぐ
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            base.OnPreviewDragOver(e);
        }

        protected override void OnPreviewDrop(DragEventArgs e)
        {
            base.OnPreviewDrop(e);
        }
        #endregion

        #region [Event Handler]
        /// <summary>
        /// 監視展開先設定ﾀﾞｲｱﾛｸﾞが表示されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">ｲﾍﾞﾝﾄ引数</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // With rows present, the first one is selected and focused. An empty list puts
                // focus on the create button instead. This handler reads the view model, so the
                // dialog needs valid dialog data to load.
                if (this.m_dialogVM.MonitorTargetList.Count > 0)
                {
                    this.focusAndSelectListItemAt(0);
                }
                else
                {
                    this.m_createMonitorTargetSettingButton.Focus();
                }

                // The remaining-count text is set here and again on every selection change,
                // calling the count delegate each time.
                this.m_monitorTargetFileText.Text = this.MonitorTargetRemain;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }


        /// <summary>
        /// 監視展開先設定ﾀﾞｲｱﾛｸﾞ描画後
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">ｲﾍﾞﾝﾄ引数</param>
        private void windowContentRenderedEventHandler(object sender, System.EventArgs e)
        {
            // Runs after the content has been rendered, so the size produced by layout is
            // available to the minimum-width helper.
            CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
        }

        /// <summary>
        /// 監視展開先設定ﾀﾞｲｱﾛｸﾞ読込後
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">ｲﾍﾞﾝﾄ引数</param>
        private void windowSourceInitializedEventHandler(object sender, System.EventArgs e)
        {
            // The window handle exists by the time SourceInitialized is raised, which the
            // minimize-button change is made against.
            CDtBrowserUtility.DisableMinimizeButton(this);
        }
        /// <summary>
        /// ﾌｫﾙﾀ監視展開先一覧選択が変更されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">SelectionChangedｲﾍﾞﾝﾄ引数</param>
        private void monitorTargetListViewSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Button states depend on the selection, so they are recomputed whenever it
                // changes, including the selections made by focusAndSelectListItemAt after adds,
                // deletes and moves.
                this.setDialogEnable();

                this.m_monitorTargetFileText.Text = this.MonitorTargetRemain;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 監視展開先設定作成ﾎﾞﾀﾝが実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void createMonitorTargetSettingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            CDtFolderBrowserDialog dialog = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The current selection, which may be null, is captured before the browser opens
                // and passed to the work delegate together with the new folder.
                CDtMonitorTargetListDialogData selectedDisplayFolderPath = this.m_monitorTargetListView.SelectedItem as CDtMonitorTargetListDialogData;
                dialog = new CDtFolderBrowserDialog();
                dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0053_0001");
                DtBrowserDialogResult result = dialog.ShowBrowserDialog(this);

                // Any result other than OK ends without calling the delegate; the finally block
                // still disposes the browser.
                if (!result.Equals(DtBrowserDialogResult.OK))
                {
                    return;
                }
                string displayFolderPath = dialog.SelectedRootDirectoryPath;
                string folderPath = string.Empty;

                // The stored folder path is the address of the selected node's logical root when
                // it has one with a view item, otherwise the address of its physical root. The
                // display path is the selected root directory path.
                if (dialog.SelectedNode.LogicalRootNode != null && dialog.SelectedNode.LogicalRootNode.ViewItem != null)
                {
                    folderPath = dialog.SelectedNode.LogicalRootNode.ViewItem.Address;
                }
                else
                {
                    folderPath = dialog.SelectedNode.RootNode.ViewItem.Address;
                }

                IDtViewItemInfo viewItemInfo = dialog.SelectedViewItemInfo;

                // Recorded before the delegate runs, so a later UpdateMonitorTargetList call
                // appends the returned item.
                this.m_buttonType = DtMonitorTargetListButtonType.Add;
                this.m_monitorTargetListButtonWorkDelegate(selectedDisplayFolderPath, this.m_buttonType, displayFolderPath, folderPath, viewItemInfo);
            }
            finally
            {
                // The browser is disposed on every path, including early returns and exceptions.
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 監視展開先設定編集ﾎﾞﾀﾝが実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void editMonitorTargetSettingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            CDtFolderBrowserDialog dialog = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Editing needs a selected row, and the browser opens at that row's display path.
                if (this.m_monitorTargetListView.SelectedItem == null)
                {
                    return;
                }

                CDtMonitorTargetListDialogData selectedFolderPath = this.m_monitorTargetListView.SelectedItem as CDtMonitorTargetListDialogData;
                dialog = new CDtFolderBrowserDialog();
                dialog.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0053_0002");
                dialog.InitialDirectory = selectedFolderPath.DisplayFolderPath;
                DtBrowserDialogResult result = dialog.ShowBrowserDialog(this);

                // Cancelling, or picking the folder already stored for the row (compared ignoring
                // case), ends without calling the delegate.
                if (!result.Equals(DtBrowserDialogResult.OK) ||
                    dialog.SelectedPath.Equals(selectedFolderPath.FolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                string displayFolderPath = dialog.SelectedRootDirectoryPath;
                string folderPath = string.Empty;

                if (dialog.SelectedNode.LogicalRootNode != null && dialog.SelectedNode.LogicalRootNode.ViewItem != null)
                {
                    folderPath = dialog.SelectedNode.LogicalRootNode.ViewItem.Address;
                }
                else
                {
                    folderPath = dialog.SelectedNode.RootNode.ViewItem.Address;
                }

                IDtViewItemInfo viewItemInfo = dialog.SelectedViewItemInfo;
                // Recorded so that UpdateMonitorTargetList replaces the row at the selected index.
                this.m_buttonType = DtMonitorTargetListButtonType.Edit;
                this.m_monitorTargetListButtonWorkDelegate(selectedFolderPath, DtMonitorTargetListButtonType.Edit, displayFolderPath, folderPath, viewItemInfo);
            }
            finally
            {
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 監視展開先設定削除ﾎﾞﾀﾝが実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void deleteMonitorTargetSettingButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if(this.m_monitorTargetListView.SelectedItem == null)
                {
                    return;
                }

                // Asks a yes/no confirmation; only Yes goes on to the delegate.
                CDtMessageBoxResultData resultData = CDtBrowserMessageBoxHelper.ShowMessageBox(
                    this,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_NTF_0017", CDtBrowserErrorCodeManager.Instance.GetProperty("021"))); // YesNo

                if (!DtMessageResult.Yes.Equals(resultData.MessageResult))
                {
                    return;
                }

                CDtMonitorTargetListDialogData selectedFolderPath = this.m_monitorTargetListView.SelectedItem as CDtMonitorTargetListDialogData;
                this.m_buttonType = DtMonitorTargetListButtonType.Delete;

                // No folder is chosen for a delete, so empty paths and a null item info are
                // passed.
                this.m_monitorTargetListButtonWorkDelegate(selectedFolderPath, this.m_buttonType, string.Empty, string.Empty, null);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 上へﾎﾞﾀﾝ実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (this.m_monitorTargetListView.SelectedItem == null)
                {
                    return;
                }

                int index = this.m_monitorTargetListView.SelectedIndex; ;
                // Moves the selected row one place up. With [A, B, C] and C at index 2, removing
                // gives [A, B] and inserting at 1 gives [A, C, B], and then index 1 is selected.
                // The first row stays where it is.
                if (index <= 0)
                {
                    return;
                }

                CDtMonitorTargetListDialogData monitorTargetData = this.m_dialogVM.MonitorTargetList[index];
                this.m_dialogVM.MonitorTargetList.Remove(monitorTargetData);
                index -= 1;
                this.m_dialogVM.MonitorTargetList.Insert(index, monitorTargetData);

                // Reordering changes only the view model's collection; no delegate is called.
                this.focusAndSelectListItemAt(index);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 下へﾎﾞﾀﾝ実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                if (this.m_monitorTargetListView.SelectedItem == null)
                {
                    return;
                }

                // Moves the selected row one place down. With [A, B, C] and A at 0, removing gives
                // [B, C] and inserting at 1 gives [B, A, C]. With B at 1, the new index 2 equals
                // the shortened count, so B is appended and the list becomes [A, C, B]. The
                // selected row must not be the last one; setDialogEnable disables this button for
                // that row.
                int index = this.m_monitorTargetListView.SelectedIndex;
                CDtMonitorTargetListDialogData monitorTargetData = this.m_dialogVM.MonitorTargetList[index];
                this.m_dialogVM.MonitorTargetList.Remove(monitorTargetData);
                index += 1;
                if (index == this.m_dialogVM.MonitorTargetList.Count)
                {
                    this.m_dialogVM.MonitorTargetList.Add(monitorTargetData);
                }
                else
                {
                    this.m_dialogVM.MonitorTargetList.Insert(index, monitorTargetData);
                }

                this.focusAndSelectListItemAt(index);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 閉じるﾎﾞﾀﾝが実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void closeButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The Closing handler still runs and cancels this close if the dialog is busy.
                this.DialogResult = true;
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ﾀﾞｲｱﾛｸﾞ閉じるときｲﾍﾞﾝﾄ
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄ送信元</param>
        /// <param name="e">引数</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // While busy, every close is cancelled, including one from the title bar.
            e.Cancel = this.m_isCloseCancel;

            // The close delegate runs only when the close goes ahead and IsSettingListChanged is
            // still false.
            if (!this.m_isCloseCancel && !this.IsSettingListChanged )
            {
                this.monitorTargetSettingComplete();
            }
        }

        /// <summary>
        /// 出力ﾎﾞﾀﾝが実行されたとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">RoutedｲﾍﾞﾝﾄArgsｲﾍﾞﾝﾄ引数</param>
        private void exportButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Export goes straight to the slot-5 delegate; the list is not passed to it.
                this.m_monitorTargetListExportDelegate();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 監視展開先listの上でﾌﾟﾚﾋﾞｭｰｷｰﾀﾞｳﾝが発生したとき
        /// </summary>
        /// <param name="sender">ﾒｯｾｰｼﾞ送信元</param>
        /// <param name="e">KeyEventArgsｲﾍﾞﾝﾄ引数</param>
        private void monitorTargetListPreviewKeyDownEventHandler(Object sender, KeyEventArgs e)
        {
            // When the ListView itself, rather than a row, holds focus, focus is moved onto the
            // selected row before the key is processed, so the key acts from that row. With no
            // selection the index is -1 and nothing happens.
            if (m_monitorTargetListView.IsFocused)
            {
                int selectedIndex = m_monitorTargetListView.SelectedIndex;
                this.focusAndSelectListItemAt(selectedIndex);
            }
        }

        #region [Calcel Process]
        /// <summary>
        /// 設定完了処理
        /// </summary>
        private void monitorTargetSettingComplete()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Called with no arguments; none of the dialog's list is passed to it.
                this.m_monitorTargetListCloseDelegate();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion
        #endregion

        #region [Private Method]
        /// <summary>
        /// 指定した項目をﾌｫｰｶｽ/選択する
        /// </summary>
        /// <param name="index">ﾌｫｰｶｽ/選択したﾘｽﾄの項目番号</param>
        private void focusAndSelectListItemAt(int index)
        {
            // Out-of-range indexes, including -1 for no selection, and an empty list are ignored.
            if (m_monitorTargetListView.Items.Count == 0 ||
                index >= m_monitorTargetListView.Items.Count ||
                index < 0)
            {
                return;
            }

            // フォーカス移動後にSelectedIndexをセットして処理を抜けると
            // フォーカスが１つ前の行に戻ってしまう。
            // この問題を回避する為、処理の順序を変更して確実にフォーカスが移るように対応
            m_monitorTargetListView.Focus();

            object item = m_monitorTargetListView.Items[index];
            // Scrolling first lets a virtualized list create the row's container before it is
            // looked up.
            m_monitorTargetListView.ScrollIntoView(item);

            // If the container still does not exist, selection falls back to SelectedIndex, and
            // focus stays on the list rather than moving to a row.
            ListViewItem lvItem = m_monitorTargetListView.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
            if (lvItem != null)
            {
                lvItem.IsSelected = true;
                lvItem.Focus();
            }
            else
            {
                m_monitorTargetListView.SelectedIndex = index;
            }
        }

        /// <summary>
        /// ﾀﾞｲｱﾛｸﾞ使用可能にする
        /// </summary>
        private void setDialogEnable()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // With no rows or no selection, edit, delete, up and down are disabled, and export
                // is enabled only when rows exist.
                bool isMonitorTargetsExist = 0 < this.m_dialogVM.MonitorTargetList.Count;
                if (!isMonitorTargetsExist || this.m_monitorTargetListView.SelectedItem == null)
                {
                    this.m_editMonitorTargetSettingButton.IsEnabled = false;
                    this.m_deleteMonitorTargetSettingButton.IsEnabled = false;
                    this.m_upButton.IsEnabled = false;
                    this.m_downButton.IsEnabled = false;
                    this.m_exportButton.IsEnabled = 0 < this.m_dialogVM.MonitorTargetList.Count;
                }
                else
                {
                    this.m_editMonitorTargetSettingButton.IsEnabled = true;
                    this.m_deleteMonitorTargetSettingButton.IsEnabled = true;
                    this.m_exportButton.IsEnabled = true;

                    // Up needs a row above and down needs a row below. With three rows and index 2
                    // selected, up is enabled and down is disabled; with index 0, it is the
                    // reverse.
                    if (this.m_monitorTargetListView.SelectedIndex > 0)
                    {
                        this.m_upButton.IsEnabled = true;
                    }
                    else
                    {
                        this.m_upButton.IsEnabled = false;
                    }

                    if (this.m_monitorTargetListView.SelectedIndex < this.m_monitorTargetListView.Items.Count - 1)
                    {
                        this.m_downButton.IsEnabled = true;
                    }
                    else
                    {
                        this.m_downButton.IsEnabled = false;
                    }
                }

                // Create, the list and close are enabled in every case, whatever the list holds.
                this.m_createMonitorTargetSettingButton.IsEnabled = true;
                this.m_monitorTargetListView.IsEnabled = true;
                this.m_closeButton.IsEnabled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
