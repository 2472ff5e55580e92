/*
 * Code-behind for a dialog that lists extract settings and lets the user add, edit, delete and
 * export them. The constructor unpacks a five-element object array from the dialog data into the
 * list, the browser root items and two caller delegates. Add and edit go through setExtractData,
 * which starts a plug-in background worker. That worker's completion handler passes the new or
 * changed setting back to the button delegate, with an Add or Edit type. Delete asks for
 * confirmation and then calls the same delegate directly. UpdateMonitorTargetList is the public
 * entry that changes the shown collection and moves the selection, and the preview overrides
 * swallow input when a view-check utility says so.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 抽出リストのダイアログのコードビハインドクラスです。
    /// </summary>
    public sealed partial class CDtExtractListDialog : CDtDialogBase
    {
        /// <summary>プラグイン名</summary>
        private const string PLUGIN_NAME = "CabinetPlugIn";

        /// <summary>抽出リスト操作デリゲート</summary>
        private DoExtractListButtonDelegate m_extractListButtonDelegate = null;

        /// <summary>抽出リストExportデリゲート</summary>
        private ExportExtractListDelegate m_exportExtractListDelegate = null;

        /// <summary>ダイアログ用のViewModel</summary>
        private CDtExtractListDialogViewModel m_dialogVM = null;

        /// <summary>プラグイン管理クラス</summary>
        private CDtPlugInManager m_plugInManager = null;

        /// <summary>ブラウザクラスのアイテム情報</summary>
        private IList<IDtViewItemInfo> m_rootItems = null;

        /// <summary>編集アイテムIndex</summary>
        private int? m_editIndex = null;

        /// <summary>
        /// 抽出対象リストです。
        /// </summary>
        public IList<CDtExtractSettingDisplayData> ExtractList
        {
            // The view model is only created in the constructor when the dialog data was valid, so
            // this returns null otherwise.
            get
            {
                if(null != m_dialogVM)
                    return m_dialogVM.ExtractList;

                return null;
            }
        }

        /// <summary>
        /// プラグインマネージャです。
        /// </summary>
        public CDtPlugInManager PlugInManager
        {
            get
            {
                return m_plugInManager;
            }
        }

        /// <summary>
        /// CDtExtractListDialogクラスのコンストラクタです。
        /// </summary>
        /// <param name="i_dialogData">ダイアログ表示用データ</param>
        public CDtExtractListDialog(CDtDialogData i_dialogData) : base(i_dialogData)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            // The finally block logs the function end even if InitializeComponent or the unpacking
            // throws.
            try
            {
                InitializeComponent();
                // This empty list is replaced below by the cast from datas[0], so it is never
                // shown.
                IList<CDtExtractSettingDisplayData> extractDataList = new List<CDtExtractSettingDisplayData>();

                // データの妥当性の確認
                object[] datas = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
                // Only a non-null array of exactly five elements is accepted; with any other shape
                // every field below stays null.
                if (null != datas && 5 == datas.Length)
                {
                    // 抽出対象リスト
                    extractDataList = datas[0] as List<CDtExtractSettingDisplayData>;
                    // The `as` cast needs datas[0] to be a List of display data; any other IList,
                    // or null, yields null and nothing below is set.
                    if (null != extractDataList)
                    {
                        m_dialogVM = new CDtExtractListDialogViewModel(extractDataList);
                        // The list view is bound to the view model's collection, so later Add,
                        // RemoveAt and Insert calls on it show up in the view at once.
                        m_extractListView.ItemsSource = m_dialogVM.ExtractList;
                        m_plugInManager = new CDtPlugInManager();
                        // Each `as` cast leaves its field null when the element has another type;
                        // datas[3] is not read here.
                        m_rootItems = datas[1] as IList<IDtViewItemInfo>;
                        m_extractListButtonDelegate = datas[2] as DoExtractListButtonDelegate;
                        m_exportExtractListDelegate = datas[4] as ExportExtractListDelegate;
                        // The annotation icon is set only on the valid-data path.
                        m_annotationImage.Source = CDtBrowserImageUtility.CreateImageSource("ico_property_annotaion.png");
                    }
                }
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        #region API

        /// <summary>
        /// 抽出対象リストのviewModelを操作します。
        /// </summary>
        /// <param name="i_updateData">操作viewModel</param>
        /// <param name="i_buttonType">button種別</param>
        /// <returns>処理結果</returns>
        public bool UpdateMonitorTargetList(CDtExtractSettingDisplayData i_updateData, DtExtractListButtonType i_buttonType)
        {
            // The index is read before any change because Delete and Edit both act at this
            // position; it is -1 when nothing is selected.
            int selectedIndex = m_extractListView.SelectedIndex;
            bool renderFlag = false;
            // Null update data returns false and changes nothing, whatever the button type.
            if (null != i_updateData)
            {
                // Button types other than Add, Delete and Edit fall through and return false.
                if (i_buttonType.Equals(DtExtractListButtonType.Add))
                {
                    m_dialogVM.ExtractList.Add(i_updateData);
                    // The new item is appended, so it sits at Count - 1; with three items before,
                    // it lands at index 3 and is selected there.
                    focusAndSelectListItemAt(m_dialogVM.ExtractList.Count - 1);
                    renderFlag = true;
                }
                else if (i_buttonType.Equals(DtExtractListButtonType.Delete))
                {
                    // After removal the selection jumps to the first item, not to the neighbour of
                    // the deleted one; an emptied list keeps no selection.
                    m_dialogVM.ExtractList.RemoveAt(selectedIndex);
                    if (0 < m_dialogVM.ExtractList.Count)
                    {
                        focusAndSelectListItemAt(0);
                    }
                    renderFlag = true;
                }
                else if (i_buttonType.Equals(DtExtractListButtonType.Edit))
                {
                    // Edit replaces the item in place: for [A, B, C] with index 1 selected,
                    // removing gives [A, C] and inserting X at 1 gives [A, X, C].
                    m_dialogVM.ExtractList.RemoveAt(selectedIndex);
                    // When the removed item was the only one, the list is now empty and the new
                    // item is added as the sole entry.
                    if (m_dialogVM.ExtractList.Count <= 0)
                    {
                        m_dialogVM.ExtractList.Add(i_updateData);
                    }
                    else
                    {
                        m_dialogVM.ExtractList.Insert(selectedIndex, i_updateData);
                    }
                    // The replaced item is focused at its old index; with the single-item case
                    // that index is 0.
                    focusAndSelectListItemAt(selectedIndex);
                    renderFlag = true;
                }
            }
            // True only when non-null data met one of the three handled button types.
            return renderFlag;
        }

        #endregion

        #region PreviewHandle

        /// <summary>
        /// ダイアログがアクティブであっても、MouseDownイベントを親ウィンドウにハンドルさせます。
        /// </summary>
        /// <param name="i_e">マウスボタンイベント</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs i_e)
        {
            if (null != i_e)
            {
                // When the view-check utility reports that the event should be handled, it is
                // marked handled and the base handler is skipped, so the dialog's controls do not
                // receive it.
                if (CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this))
                {
                    i_e.Handled = true;
                    return;
                }
            }

            base.OnPreviewMouseDown(i_e);
        }

        /// <summary>
        /// ダイアログがアクティブであっても、MouseUpイベントを親ウィンドウにハンドルさせます。
        /// </summary>
        /// <param name="i_e">マウスボタンイベント</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs i_e)
        {
            if (null != i_e)
            {
                // Same rule as for mouse down, applied to mouse up.
                if (CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this))
                {
                    i_e.Handled = true;
                    return;
                }
            }

            base.OnPreviewMouseUp(i_e);
        }
        
        /// <summary>
        /// ダイアログがアクティブであっても、KeyDownイベントを親ウィンドウにハンドルさせます。
        /// </summary>
        /// <param name="i_e">キーイベント</param>
        protected override void OnPreviewKeyDown(KeyEventArgs i_e)
        {
            if (null != i_e)
            {
                // Key events use the key-specific check of the same utility; a handled key press
                // never reaches the dialog's controls.
                if (CDtViewCheckUtility.CheckIsHandledPreviewKeyEvent(this))
                {
                    i_e.Handled = true;
                    return;
                }
            }

            base.OnPreviewKeyDown(i_e);
        }

        /// <summary>
        /// ダイアログがアクティブであっても、DragEnterイベントを親ウィンドウにハンドルさせます。
        /// </summary>
        /// <param name="i_e">ドラッグ操作イベント</param>
        protected override void OnPreviewDragEnter(DragEventArgs i_e)
        {
            if (null != i_e)
            {
                if (CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this))
                {
                    // Effects None tells the drag source that no drop is possible here, and
                    // Handled stops further processing.
                    i_e.Effects = DragDropEffects.None;
                    i_e.Handled = true;
                    return;
                }
            }

            base.OnPreviewDragEnter(i_e);
        }

        /// <summary>
        /// ダイアログがアクティブであっても、DragOverイベントを親ウィンドウにハンドルさせます。
        /// </summary>
        /// <param name="i_e">ドラッグ操作イベント</param>
        protected override void OnPreviewDragOver(DragEventArgs i_e)
        {
            if (null != i_e)
            {
                if (CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this))
                {
                    // Same rule as for drag enter, applied on each drag-over.
                    i_e.Effects = DragDropEffects.None;
                    i_e.Handled = true;
                    return;
                }
            }

            base.OnPreviewDragOver(i_e);
        }

        /// <summary>
        /// ダイアログがアクティブであっても、Dropイベントを親ウィンドウにハンドルさせます。
        /// </summary>
        /// <param name="i_e">ドラッグ操作イベント</param>
        protected override void OnPreviewDrop(DragEventArgs i_e)
        {
            // こちらはハンドルしない(子のイベントと親のイベントの一連のイベント発生を維持する)。
            base.OnPreviewDrop(i_e);
        }

        #endregion

        #region EventHander

        /// <summary>
        /// ウィンドウの Loaded イベント ハンドラです。
        /// </summary>
        /// <param name="i_sender">イベントのソース</param>
        /// <param name="i_e">RoutedEventArgs イベント データ</param>
        private void windowLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // On load, the first item is selected when there is one; otherwise focus goes to
                // the create button so keyboard input starts there.
                if (m_dialogVM.ExtractList.Count > 0)
                {
                    focusAndSelectListItemAt(0);
                }
                else
                {
                    m_createExtractDataButton.Focus();
                }
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ウインドウの ContentRendered イベント ハンドラです。
        /// </summary>
        /// <param name="i_sender">イベントのソース</param>
        /// <param name="i_e">イベント データ</param>
        private void windowContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            // Called from ContentRendered, which fires after the window's content is first
            // rendered.
            CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
        }

        /// <summary>
        /// ウィンドウの変更操作不可設定の呼び出しです。
        /// </summary>
        /// <param name="i_sender">イベントのソース</param>
        /// <param name="i_e">イベント データ</param>
        private void windowSourceInitializedEventHandler(object i_sender, EventArgs i_e)
        {
            // ウィンドウの最小化ボタンが非表示化
            CDtBrowserUtility.DisableMinimizeButton(this);
        }

        /// <summary>
        /// 抽出設定選択時のイベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void extractListViewSelectionChangedHandler(object i_sender, SelectionChangedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // Every selection change recomputes which buttons are enabled.
                setDialogEnable();
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 抽出リストの抽出設定追加ボタンのクリックイベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void createExtractDataButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // 抽出設定個数上限判定
                if (!CDtExtractManager.Instance.CanAdd)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                                this,
                                CDtBrowserMessageBoxHelper.GetMessageData(
                                        "MG_FLV_0338",   // 登録可能な抽出設定は{0}件以下です。
                                        CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                    return;
                }
                
                // A null argument tells setExtractData that a new setting is being created.
                setExtractData(null);
            }
            catch (Exception e)
            {
                // Any exception on the add path is logged and reported with a failure message
                // carrying its own error code; the dialog stays open.
                CDtDefines.Logger.LogErrorException(e);
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this,
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_FLV_0019",   // 抽出設定に失敗しました。{0}
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("051")));
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 抽出リストの抽出設定編集ボタンのクリックイベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void editExtractDataButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // Edit needs a selected display item; without one only an error is logged and
                // nothing is started.
                CDtExtractSettingDisplayData selectedDisplayData = m_extractListView.SelectedItem as CDtExtractSettingDisplayData;
                if (null == selectedDisplayData)
                {
                    CDtDefines.Logger.LogError("Edit selectedDisplayData is null.");
                    return;
                }

                // The selected item goes to setExtractData, which also records its index for the
                // completion handler.
                setExtractData(selectedDisplayData);
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 抽出設定削除ボタンのクリックイベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void deleteExtractDataButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // With no selection, delete returns without asking or logging.
                CDtExtractSettingDisplayData selectedDisplayData = m_extractListView.SelectedItem as CDtExtractSettingDisplayData;
                if (null == selectedDisplayData)
                {
                    return;
                }

                // 対象の抽出設定を削除しますか？
                CDtMessageBoxResultData resultData
                    = CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this,
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_FLV_0335"));
                // 表示選択結果を判定
                if (!DtMessageResult.Yes.Equals(resultData.MessageResult))
                {
                    return;// 表示変更を行わず、ダイアログを表示し続ける。
                }

                // Deletion is handed to the caller's delegate with a null index; only the Edit
                // path passes a saved index in that position.
                m_extractListButtonDelegate.Invoke(DtExtractListButtonType.Delete, selectedDisplayData, null);
            } finally {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }


        /// <summary>
        /// ダイアログの閉じるボタンのクリックイベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void closeButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            try
            {
                // ダイアログを閉じる
                DialogResult = true;
                // The dialog always reports true on close, whether or not the list was changed.
                Close();
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ウインドウが閉じるときのイベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void windowClosingEventHandler(object i_sender, CancelEventArgs i_e)
        {
        }

        /// <summary>
        /// 抽出リストのExportボタンのクリックベントです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void exportButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // Export is left entirely to the caller's delegate; the dialog adds no checks of
                // its own here.
                m_exportExtractListDelegate.Invoke();
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 抽出リストのキーダウンイベントハンドルです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">イベント情報</param>
        private void extractListPreviewKeyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            // リストが選択された状態の時のみ
            if (m_extractListView.IsFocused)
            {
                // When the list itself rather than an item holds focus, focus is moved onto the
                // selected item; an index of -1 is ignored by the guard in
                // focusAndSelectListItemAt.
                int selectedIndex = m_extractListView.SelectedIndex;
                // アイテムの現状態の位置にフォーカス
                focusAndSelectListItemAt(selectedIndex);
            }
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// 指定された順番のリストアイテムにフォーカスを当て、リストアイテムを選択状態にします。
        /// </summary>
        /// <param name="i_index">アイテムの配列連番</param>
        private void focusAndSelectListItemAt(int i_index)
        {
            // Empty lists and out-of-range indices do nothing: with three items, index 3 or -1
            // returns at once.
            if (0 == m_extractListView.Items.Count
                || i_index >= m_extractListView.Items.Count || i_index < 0)
            {
                return;
            }

            // 対象を選択状態にして中央にスクロールして、フォーカスする。
            m_extractListView.Focus();
            object targetObj = m_extractListView.Items[i_index];
            // Scrolling first asks the list to bring the item into view so that an item container
            // can exist for it before the lookup below.
            m_extractListView.ScrollIntoView(targetObj);
            // ContainerFromItem returns null when no container is generated for the item, so the
            // else branch falls back to selecting by index.
            object cont = m_extractListView.ItemContainerGenerator.ContainerFromItem(targetObj);
            if (cont is ListViewItem)
            {
                ListViewItem targetItem = cont as ListViewItem;

                if (null != targetItem)
                {
                    // Selecting through the container and focusing it gives the item itself
                    // keyboard focus, not just the list.
                    targetItem.IsSelected = true;
                    targetItem.Focus();
                }
            }
            else
            {
                // Without a container only the selection is set; keyboard focus stays on the list.
                m_extractListView.SelectedIndex = i_index;
            }
        }

        /// <summary>
        /// ダイアログのEnable設定です。
        /// </summary>
        private void setDialogEnable()
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

            try
            {
                // Edit and delete need both a non-empty list and a selection, while export only
                // needs items: two items with none selected leave edit and delete off and export
                // on.
                if (m_dialogVM.ExtractList.Count > 0 && null != m_extractListView.SelectedItem)
                {
                    m_editExtractDataButton.IsEnabled = true;
                    m_deleteExtractDataButton.IsEnabled = true;
                    m_exportButton.IsEnabled = true;
                }
                else
                {
                    m_editExtractDataButton.IsEnabled = false;
                    m_deleteExtractDataButton.IsEnabled = false;
                    m_exportButton.IsEnabled = m_dialogVM.ExtractList.Count > 0;
                }

                // Create, the list and close are turned back on every time, whatever the
                // selection.
                m_createExtractDataButton.IsEnabled = true;
                m_extractListView.IsEnabled = true;
                m_closeButton.IsEnabled = true;
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Plug-inを使って抽出設定を行います。
        /// </summary>
        /// <param name="i_extractData">編集対象の抽出設定(新規の場合はnull)</param>
        private void setExtractData(CDtExtractSettingDisplayData i_extractData)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    string.Empty);

            try
            {
                // The plug-in point manager is fetched up front, even on the path that ends with a
                // message.
                CDtNavigationPanePlugInPointManager navPlugInPointManager = PlugInManager.GetNavigationPanePlugInPointManager();
                CDtExtractSettingsData extractData = null;
                if (null != i_extractData)
                {
                    // Editing passes the underlying settings data and saves the selected index in
                    // m_editIndex, so the completion handler can return it with the Edit call.
                    extractData = i_extractData.ExtractSettingsData;

                    // 編集対象のIndexを保存
                    m_editIndex = m_extractListView.SelectedIndex;
                }

                // Without root items no worker is started; a message asks the user to register
                // files or folders.
                if (null != m_rootItems)
                {
                    // BackGroundWorkerを生成して、Plug-inを使って抽出設定を行う
                    BackgroundWorker setExtractSettingWorker = navPlugInPointManager.GetBusinessWorker(
                                PLUGIN_NAME,
                                Convert.ToInt32(DtBusinessWorkerType.SetExtractSettings, Thread.CurrentThread.CurrentCulture));
                    // The completion handler is attached before the worker starts, so the result
                    // is routed back to this dialog.
                    setExtractSettingWorker.RunWorkerCompleted += extractDataSettingRunWorkerCompletedHandler;

                    // The worker receives three values in this order: root items, the settings to
                    // edit (null for a new one) and this dialog.
                    object[] datas = new object[3];
                    datas[0] = m_rootItems;                     // ブラウザクラスのアイテム情報
                    datas[1] = extractData;                     // ダイアログ表示対象の抽出設定データ
                    datas[2] = this;                            // ダイアログクラス情報(リストに送るために使用)
                    setExtractSettingWorker.RunWorkerAsync(datas);
                }
                else
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                               this,
                               CDtBrowserMessageBoxHelper.GetMessageData(
                                       "MG_SSD_0012",   // ファイル/フォルダが登録されていません。\nファイル/フォルダを登録してください。{0}
                                       CDtBrowserErrorCodeManager.Instance.GetProperty("031")));
                    return;
                }
            }
            catch (System.InvalidOperationException iOPE)
            {
                // Only InvalidOperationException is caught here and logged; other exceptions reach
                // the caller, where the create handler catches them and the edit handler does not.
                CDtDefines.Logger.LogErrorException(iOPE);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                        string.Empty);
            }
        }
        /// <summary>
        /// 抽出設定処理の完了イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベントの起点にあるオブジェクト</param>
        /// <param name="i_e">イベント データ</param>
        private void extractDataSettingRunWorkerCompletedHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            // 関数のログ出力
            CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name
                    + "."
                    + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                    string.Empty);

            try
            {
                // A result that is null or not a result-data object is only logged; the list is
                // left unchanged.
                CDtResultData result = i_e.Result as CDtResultData;
                if (null == result)
                {
                    CDtDefines.Logger.LogError("ExtractDataSettingRunWorker result is null.");
                    return;
                }

                // For an error, the plug-in's own message is shown when it supplied both message
                // data and text; otherwise a generic failure message with its own error code is
                // shown.
                if (DtResultType.Error == result.Result)
                {
                    if (null != result.ErrorMessageData && !string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                                     this,
                                     result.ErrorMessageData);
                    }
                    else
                    {
                        // 抽出設定に失敗しました。{0}
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                                 this,
                                 CDtBrowserMessageBoxHelper.GetMessageData(
                                         "MG_FLV_0019",
                                         CDtBrowserErrorCodeManager.Instance.GetProperty("041")));
                    }
                    return;
                }

                // Result types other than Success and Error end the handler without any change.
                if (DtResultType.Success == result.Result)
                {
                    object[] datas = result.DetailData as object[];
                    // Success detail must be a two-element array: the display data and a flag; any
                    // other shape is logged as illegal.
                    if (null != datas && 2 == datas.Length)
                    {
                        CDtExtractSettingDisplayData extrctData = datas[0] as CDtExtractSettingDisplayData;
                        // The flag is unboxed directly, so datas[1] must hold a bool.
                        bool extrctFlag = (bool)datas[1];

                        // 抽出対象リストを操作
                        if (extrctFlag)
                        {
                            // A true flag means a new setting, which is handed on as Add with no
                            // index.
                            m_extractListButtonDelegate.Invoke(DtExtractListButtonType.Add, extrctData, null);
                        }
                        else
                        {
                            // Otherwise the setting was edited; the index saved in setExtractData
                            // goes with it and is then cleared so that a later call does not reuse
                            // it.
                            m_extractListButtonDelegate.Invoke(DtExtractListButtonType.Edit, extrctData, m_editIndex);
                            m_editIndex = null;
                        }
                    }
                    else
                    {
                        CDtDefines.Logger.LogError("ExtractDataSettingRunWorker result is illegal.");
                    }
                }
            }
            finally
            {
                // 関数のログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(
                        GetType().Name
                        + "."
                        + CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name),
                        string.Empty);
            }
        }
        #endregion
    }
}
