/*
 * Lets the user build an ordered list of up to five fax filter types. Entries move from a list of
 * all available filters into a customize list through the Add, Delete, Up and Down buttons, double
 * clicks, or drag and drop. The constructor unpacks the mode, the registered filters, the target
 * index and the available filters from the dialog data. The Loaded handler fills both lists and,
 * in edit mode, preloads the target filter's conditions. Changes to the customize collection go
 * through addCustomizeList, deleteCustomizeList, moveCustomizeList or the Up and Down handlers;
 * each rebinds the list and resyncs m_currentItemList, the ordered type list that OK turns into a
 * new filter, which OK refuses if it equals a registered one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;



using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;


using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.View;


namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// FaxLibraryFilter設定ダイアログを表すクラス
    /// </summary>
    public partial class CDtFaxLibraryFilterSettingDialog : CDtDialogBase
    {
        #region メンバ変数
        /// <summary>CoWDT共通ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MDB");

        /// <summary>
        /// ダイアログの編集操作モード
        /// </summary>
        public enum DtFilterSettingMode
        {
            /// <summary>未選択 初期値は未選択にしておく</summary>
            None = 0,

            /// <summary>新規</summary>
            Create,

            /// <summary>編集</summary>
            Edit
        }

        /// <summary>全項目リストからのドラッグデータ形式</summary>
        private const string ALL_EDITNAMEITEM_DROP = "ELROVO_ALL_EDITNAMEITEM";

        /// <summary>カスタマイズリストからのドラッグデータ形式</summary>
        private const string CUSTOMIZE_EDITNAMEITEM_DROP = "ELROVO_CUSTOMIZE_EDITNAMEITEM";

        /// <summary>ListBoxItemの既定の高さ</summary>
        private const double LISTBOX_ITEM_HEIGTH = 24d;

        /// <summary>登録できるフィルター条件の最大数</summary>
        private const int FILTER_MAX_COUNT = 5;

        /// <summary>ダイアログの編集操作モード</summary>
        private DtFilterSettingMode m_filterSettingMode;

        /// <summary>登録済みのフィルター情報</summary>
        private IList<CDtFaxLibraryFilterData> m_registeredFilterData;

        /// <summary>
        /// 編集対象にするFilter情報のインデックス
        /// 新規登録の場合は、CREATE_INDEXとする
        /// </summary>
        private int m_targetIndex = CREATE_INDEX;

        /// <summary>新規登録を示す値</summary>
        public static readonly int CREATE_INDEX = -1;

        /// <summary>マウスの無効座標</summary>
        private static readonly Point DEFAULT_POINT = new Point(-10000, -10000);

        /// <summary>左クリックを押下した時の座標</summary>
        private Point m_mouseLeftDownPoint = DEFAULT_POINT;

        /// <summary>左クリックを押下した時のItemのIndex</summary>
        private int m_mouseLeftDownIndex = -1;

        /// <summary>ダブルクリック時のItemのIndex</summary>
        private int m_doubleClickAllIndex = -1;

        /// <summary>ダブルクリック時のItemのIndex</summary>
        private int m_doubleClickCustomizeIndex = -1;

        /// <summary>オートスクロール用のタイマー</summary>
        private DispatcherTimer m_autoScrollTimer = new DispatcherTimer();

        /// <summary>現在選んでいるデータリスト</summary>
        private Collection<ListBoxData> m_currentEditNameDataCollection;

        /// <summary>Markerオブジェクト</summary>
        private CDtMarker m_marker;

        /// <summary>ユーザーに予約して登録されているアイテムのリスト</summary>
        private IList<CDtFaxLibraryFilterData> m_availableItemList = new List<CDtFaxLibraryFilterData>();

        /// <summary>ユーザーで現在選んでいるアイテムのリスト</summary>
        private Collection<DtFaxFilterType> m_currentItemList = new Collection<DtFaxFilterType>();

        /// <summary>一つのListBoxItemの高さ</summary>
        private double m_itemHeight = 0;

        /// <summary>
        /// マウスオートスクローラー
        /// </summary>
        private MouseSelectionAutoScroller m_scroller;
        #endregion

        #region プロパティ

        /// <summary>
        /// フィルター項目を保持するカスタマイズリストのScrollViewerの取得
        /// </summary>
        internal ScrollViewer CustomizeScrollViewer
        {
            // Searches the customize list's visual tree on each access, so it is null until that
            // template exists; callers check for null before reading the scroll bar visibility.
            get
            {
                return FindDependencyObjectWithIn(m_customizeItemListBox, typeof(ScrollViewer)) as ScrollViewer;
            }
        }

        /// <summary>
        /// Markerオブジェクトの取得
        /// </summary>
        internal CDtMarker Marker
        {
            // Created on first use and reused for every drag. Its line width is fixed at that
            // moment from the customize list's actual width minus its left and right margins and
            // 5, so a later resize does not change it. Example: width 200 with margins 4 and 4
            // gives 187.
            get
            {
                if (m_marker == null)
                {
                    m_marker = new CDtMarker();
                    m_marker.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    m_marker.LineWidth = this.m_customizeItemListBox.ActualWidth - this.m_customizeItemListBox.Margin.Left - this.m_customizeItemListBox.Margin.Right - 5;
                }
                return m_marker;
            }
        }

        /// <summary>
        /// ListBoxの高さを取得する
        /// </summary>
        internal double ItemHeight
        {
            // Zero means not yet measured. The height is the first all-list container's actual
            // height plus its top and bottom margins, cached after the first success;
            // windowContentRendered writes the same field after rendering.
            get
            {
                if (m_itemHeight == 0)
                {
                    try
                    {
                        Collection<ListBoxData> itemsCollection = this.m_allItemListBox.ItemsSource as Collection<ListBoxData>;
                        ListBoxItem listBoxItem = this.m_allItemListBox.ItemContainerGenerator.ContainerFromItem(itemsCollection[0]) as ListBoxItem;
                        m_itemHeight = listBoxItem.ActualHeight + listBoxItem.Margin.Top + listBoxItem.Margin.Bottom;
                    }
                    catch (Exception exception)
                    {
                        // Reached when the all list is empty, since indexing its first element
                        // throws, or when the first container is not generated yet and comes back
                        // null. The default 24 is then cached, so measuring is not retried here.
                        s_logger.LogErrorException(exception);
                        m_itemHeight = LISTBOX_ITEM_HEIGTH;
                    }
                }
                return m_itemHeight;
            }
        }

        /// <summary>
        /// 編集したアイテム
        /// ダイアログがOKで閉じられた場合にのみ正しい値を返す
        /// </summary>
        public CDtFaxLibraryFilterData EditItem
        {
            // Set only by the OK handler just before it closes with OK; it stays null after
            // Cancel, the close button, an unchanged edit or a duplicate filter.
            get;
            set;
        }
        #endregion

        /// <summary>
        /// コンストラクタ <br/>
        /// </summary>
        /// <param name="i_dialogData">ダイアログ表示用の初期化情報</param>
        public CDtFaxLibraryFilterSettingDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // デザイナによる初期化処理
            this.InitializeComponent();
            // The dialog data is expected to hold an object array of exactly four items: the mode,
            // the registered filters, the target index and the available filters, in that order.
            // Any other shape, or an element of the wrong type, leaves that setting at its
            // default: mode None, no registered filters, CREATE_INDEX and an empty available list.
            this.m_scroller = new MouseSelectionAutoScroller();

            // 渡された個別情報取得
            object[] individualData = (null == i_dialogData ? null : i_dialogData.IndividualData) as object[];

            // 個別情報のオブジェクト配列が取れている場合
            if (null != individualData && 4 == individualData.Length)
            {
                // index0 編集操作モード
                DtFilterSettingMode? tmpMode = individualData[0] as DtFilterSettingMode?;

                // A boxed mode unboxes through the nullable cast; any other object yields null and
                // the mode stays None.
                if (tmpMode != null)
                {
                    this.m_filterSettingMode = tmpMode.Value;

                }

                // 登録済みのフィルタ情報
                IList<CDtFaxLibraryFilterData> tmpData = individualData[1] as IList<CDtFaxLibraryFilterData>;
                if (null != tmpData)
                {
                    this.m_registeredFilterData = tmpData;
                }

                // 編集対象のフィルター情報のインデックス
                int? tmpIndex = individualData[2] as int?;
                // The index is not range-checked here; windowLoadedEventHandler checks it against
                // the registered list before using it.
                if (null != tmpIndex)
                {
                    this.m_targetIndex = tmpIndex.Value;
                }

                // ユーザーが利用できるフィルター情報の一覧
                IList<CDtFaxLibraryFilterData> tmpTargetServerFormatList = individualData[3] as IList<CDtFaxLibraryFilterData>;
                if (null != tmpTargetServerFormatList)
                {
                    this.m_availableItemList = tmpTargetServerFormatList;
                }
            }
        }

        #region イベントハンドラメソッド

        /// <summary>
        /// 読み込み完了イベントのハンドラメソッド
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            //Listbox1のデータ作成
            Collection<ListBoxData> itemList = new Collection<ListBoxData>();
            // Builds the all-items source: each available filter becomes one entry whose Id is the
            // type of its first condition, so every available filter needs at least one condition.
            foreach (CDtFaxLibraryFilterData format in this.m_availableItemList)
            {
                ListBoxData listBoxData = new ListBoxData();
                listBoxData.Name = format.DisplayName;
                listBoxData.Id = format.FilterConditionCollection[0].FaxFilterType;

                itemList.Add(listBoxData);
            }

            m_allItemListBox.ItemsSource = itemList;

            this.m_currentEditNameDataCollection = new Collection<ListBoxData>();
            // The customize list is bound to m_currentEditNameDataCollection. The add, delete and
            // move methods edit that same collection in place and then rebind it.
            this.m_customizeItemListBox.ItemsSource = this.m_currentEditNameDataCollection;

            //編集モードで表示するデータが存在する場合
            if (DtFilterSettingMode.Edit.Equals(this.m_filterSettingMode) && null != this.m_registeredFilterData)
            {
                int registeredFilterDataCount = this.m_registeredFilterData.Count;

                // Edit mode preloads the target filter only when the index lies inside the
                // registered list. An out-of-range index, a null entry or a filter that is not
                // editable leaves the customize list empty.
                if (0 != registeredFilterDataCount && 0 <= this.m_targetIndex && this.m_targetIndex < registeredFilterDataCount)
                {
                    CDtFaxLibraryFilterData filterData = this.m_registeredFilterData[this.m_targetIndex];

                    if (null != filterData && filterData.IsEditable)
                    {
                        // Conditions are added in their stored order, each appended through
                        // addCustomizeList with -1. That path also applies the duplicate, time
                        // filter and five-entry checks, may show their messages, and moves the
                        // all-list selection forward.
                        foreach (CDtFaxLibraryFilterCondition condition in filterData.FilterConditionCollection)
                        {
                            foreach (ListBoxData Listbox2data in itemList)
                            {
                                if (Listbox2data != null)
                                {
                                    if (Listbox2data.Id.Equals(condition.FaxFilterType))
                                    {
                                        addCustomizeList(Listbox2data, -1);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // If nothing could be preloaded, the dialog falls back to create mode with
            // CREATE_INDEX, so the OK handler no longer treats a match with the old target as an
            // unchanged edit.
            if (this.m_currentEditNameDataCollection.Count == 0)
            {
                this.m_filterSettingMode = DtFilterSettingMode.Create;
                this.m_targetIndex = CREATE_INDEX;
            }
            // Starts on the first available entry so Add works without a click; with no entries
            // the selection is cleared.
            if (this.m_allItemListBox.HasItems)
            {
                this.m_allItemListBox.SelectedIndex = 0;
            }
            else
            {
                this.m_allItemListBox.SelectedIndex = -1;
            }

            // Final sync: focus the selected entry, rebuild m_currentItemList from the preloaded
            // entries, and enable OK only if at least one entry is present.
            setSelectedListBoxItemFocus(m_allItemListBox);
            updataCurrentButtonList(this.m_currentEditNameDataCollection);
            changeOKButtonEnabled();
        }

        /// <summary>
        /// ウィンドウ表示完了イベントのハンドラメソッド
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void windowContentRendered(object sender, EventArgs e)
        {
            // Measures the item height once rendering has generated the containers, overwriting
            // any value cached earlier by ItemHeight; on failure the default 24 is stored.
            try
            {
                Collection<ListBoxData> itemsCollection = (this.m_allItemListBox.ItemsSource as Collection<ListBoxData>);
                ListBoxItem listBoxItem = this.m_allItemListBox.ItemContainerGenerator.ContainerFromItem(itemsCollection[0]) as ListBoxItem;
                m_itemHeight = listBoxItem.ActualHeight + listBoxItem.Margin.Top + listBoxItem.Margin.Bottom;
            }
            catch (Exception exeption)
            {
                s_logger.LogErrorException(exeption);
                m_itemHeight = LISTBOX_ITEM_HEIGTH;
            }
        }

        /// <summary>
        /// ADDボタンClick時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void addButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Inserts just after the selected customize entry, or appends when nothing is
            // selected. Example: with entries 0 to 2 and index 1 selected, the new entry goes to
            // index 2 and the old index 2 moves to 3.
            int insertindex = m_customizeItemListBox.SelectedIndex;
            if (insertindex != -1 && insertindex != this.m_customizeItemListBox.Items.Count)
            {
                insertindex = insertindex + 1;
            }
            // A null all-list selection is ignored by addCustomizeList, so nothing is added.
            addCustomizeList(this.m_allItemListBox.SelectedItem as ListBoxData, insertindex);
            this.changeOKButtonEnabled();
        }

        /// <summary>
        /// DELETEボタンClick時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void deleteButtonClickEvetHandler(object sender, RoutedEventArgs e)
        {
            this.deleteCustomizeList();

            // An empty customize list disables OK; changeOKButtonEnabled then applies the same
            // rule again.
            if (this.m_customizeItemListBox.Items.Count == 0)
            {
                this.m_okButton.IsEnabled = false;
            }

            this.changeOKButtonEnabled();
        }

        /// <summary>
        /// Upボタンが押されたら
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Relies on itemListBoxSelectionChanged disabling Up while the first entry is
            // selected, because the entry is reinserted one position earlier. The source is a
            // plain Collection, which raises no change notices, so ItemsSource is cleared and
            // reassigned to make the list redraw.
            if (null != this.m_customizeItemListBox.SelectedItem)
            {
                int selectedIndex = this.m_customizeItemListBox.SelectedIndex;
                Collection<ListBoxData> dataCollection = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
                ListBoxData selectedData = this.m_customizeItemListBox.SelectedItem as ListBoxData;
                dataCollection.RemoveAt(selectedIndex);
                dataCollection.Insert(selectedIndex - 1, selectedData);
                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = dataCollection;
                // Reselecting the moved entry keeps Up and Down pointed at it, so repeated clicks
                // keep moving the same entry.
                this.m_customizeItemListBox.SelectedIndex = selectedIndex - 1;
                if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    setSelectedListBoxItemFocus(m_customizeItemListBox);
                }
                this.m_customizeItemListBox.ScrollIntoView(selectedData);
                // Resyncs the ordered type list that the OK handler turns into filter conditions.
                updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
            }
        }

        /// <summary>
        /// Downボタンが押されたら
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Mirror of Up: relies on Down being disabled while the last entry is selected,
            // because the entry is reinserted one position later.
            if (null != this.m_customizeItemListBox.SelectedItem)
            {
                int selectedIndex = this.m_customizeItemListBox.SelectedIndex;
                Collection<ListBoxData> dataCollection = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
                ListBoxData selectedData = this.m_customizeItemListBox.SelectedItem as ListBoxData;
                dataCollection.RemoveAt(selectedIndex);
                dataCollection.Insert(selectedIndex + 1, selectedData);
                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = dataCollection;
                this.m_customizeItemListBox.SelectedIndex = selectedIndex + 1;
                if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    setSelectedListBoxItemFocus(m_customizeItemListBox);
                }
                this.m_customizeItemListBox.ScrollIntoView(selectedData);
                updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
            }
        }

        /// <summary>
        /// OK押下イベント
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // フィルター情報のリスト生成
            Collection<CDtFaxLibraryFilterCondition> filterConditionList = new Collection<CDtFaxLibraryFilterCondition>();
            // Conditions come from m_currentItemList, which mirrors the customize list order, so
            // reordering entries yields a different condition order in the new filter.
            foreach (DtFaxFilterType type in this.m_currentItemList)
            {
                filterConditionList.Add(new CDtFaxLibraryFilterCondition(type));
            }

            // 編集フィルター情報の生成
            CDtFaxLibraryFilterData editFilterData = new CDtFaxLibraryFilterData(true, filterConditionList);

            // 既存のフィルターと同じものを作っていないか判定
            bool alreadyExistData = false;
            // The loop keeps the index of the first registered filter that EqualsFilter reports as
            // equal, and that index is compared with the target below. The registered list must
            // have been supplied through the dialog data.
            int index = 0;
            for (; index < this.m_registeredFilterData.Count; index++)
            {
                // 存在したのでループを止める
                if (this.m_registeredFilterData[index].EqualsFilter(editFilterData))
                {
                    alreadyExistData = true;
                    break;
                }
            }

            // 存在
            if (alreadyExistData)
            {
                // 編集モードで編集対象と同じ内容の場合、キャンセルとして閉じる
                if (DtFilterSettingMode.Edit.Equals(this.m_filterSettingMode) && index.Equals(this.m_targetIndex))
                {
                    // Saving an edit that matches its own target changes nothing, so the dialog
                    // closes as Cancel and EditItem stays unset. Example: editing index 2 and
                    // pressing OK without changes finds the match at 2.
                    this.Result = DtBrowserDialogResult.Cancel;
                    this.Close();
                    return;
                }

                // Any other match duplicates another registered filter. An error message is shown
                // and the dialog stays open for further edits.
                CDtMessageBoxHelper.ShowMessageBox(
                    CDtMessageBoxHelper.GetMessageData("MG_FHL_0002",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("003")));
                return;

            }
            else
            {
                // 存在いないので正常終了
                this.EditItem = editFilterData;
                // EditItem was assigned just before, so a caller reading it after an OK result
                // gets the new filter, marked editable.
                this.Result = DtBrowserDialogResult.OK;
                this.Close();
            }

        }

        /// <summary>Cancel押下イベント</summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Cancel sets the result before closing, so judgeCloseButtonClicked leaves it as it
            // is.
            this.Result = DtBrowserDialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region CloseButtonClick時のイベントハンドラメソッド

        /// <summary>
        /// CloseButtonClick時のイベントハンドラメソッド
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Runs for every close, including after OK or Cancel. Only a close with no result yet,
            // such as the title bar button, is turned into Cancel.
            this.judgeCloseButtonClicked();
        }
        #endregion

        #region AccessKeyPressed

        /// <summary>
        /// リストボックスのアクセスキー押下イベント
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void allItemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            // The access key moves focus into the list on its selected entry, or on the first
            // entry if none is selected.
            setSelectedListBoxItemFocus(m_allItemListBox);
        }

        /// <summary>
        /// リストボックスのアクセスキー押下イベント
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">引数情報</param>
        private void customizeItemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            setSelectedListBoxItemFocus(m_customizeItemListBox);
        }
        #endregion

        /// <summary>
        /// リストボックスでの選択状態が変わったら
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void itemListBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Add is enabled only when an all-list entry is selected and the customize list holds
            // fewer than FILTER_MAX_COUNT (5) entries. Duplicate and time filter rules are checked
            // later, when the entry is added.
            if (this.m_allItemListBox.SelectedIndex == -1 || this.m_customizeItemListBox.Items.Count >= FILTER_MAX_COUNT)
            {
                this.m_addButton.IsEnabled = false;
            }
            else
            {
                this.m_addButton.IsEnabled = true;
            }
            int selectedIndex = this.m_customizeItemListBox.SelectedIndex;

            // Without a customize selection none of Delete, Up or Down applies.
            if (this.m_customizeItemListBox.SelectedItems.Count == 0)
            {
                this.m_deleteButton.IsEnabled = false;
                this.m_upButton.IsEnabled = false;
                this.m_downButton.IsEnabled = false;
                return;
            }
            // Up is off for the first entry and Down for the last; with a single entry both are
            // off, but Delete stays on.
            if (selectedIndex == 0)
            {
                this.m_upButton.IsEnabled = false;
            }
            else
            {
                this.m_upButton.IsEnabled = true;
            }
            if (selectedIndex == this.m_customizeItemListBox.Items.Count - 1)
            {
                this.m_downButton.IsEnabled = false;
            }
            else
            {
                this.m_downButton.IsEnabled = true;
            }
            if (this.m_deleteButton.IsEnabled == false)
            {
                this.m_deleteButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// listBox上でマウスＬＢが押下された
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void listBoxPreviewMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // Finds the entry under the mouse by testing IsMouseOver on each generated container;
            // ungenerated containers come back null and are skipped. The press point is stored
            // only when it hits an entry, and that point later tells listBoxMouseMoveHandler that
            // a drag may start.
            Point currentPosition = e.GetPosition(sender as IInputElement);
            ItemsControl listbox = sender as ItemsControl;
            bool isItem = false;
            for (int index = 0; index < listbox.Items.Count; index++)
            {
                ListBoxItem ite = listbox.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
                if (null != ite && ite.IsMouseOver)
                {
                    isItem = true;
                    m_mouseLeftDownIndex = index;
                    break;
                }
            }
            if (isItem)
            {
                m_mouseLeftDownPoint = currentPosition;
            }
            // The auto scroller gets its starting position: the computed insert index for the
            // customize list, and 0 for the all list.
            if (sender == m_customizeItemListBox)
            {
                int beforeIndex = getInsertIndex(currentPosition, listbox);
                this.m_scroller.BeforeCurrentIndex = beforeIndex;
            }
            else if (sender == m_allItemListBox)
            {
                this.m_scroller.BeforeCurrentIndex = 0;
            }
        }

        /// <summary>
        /// ListBox上でＭＬＵ（指が離れ）た時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void listBoxPreviewMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            // Ends any pending drag: clears the press point and index, stops auto scrolling, and
            // forgets the selections recorded by a double click.
            this.m_mouseLeftDownPoint = DEFAULT_POINT;
            this.m_mouseLeftDownIndex = -1;
            this.m_autoScrollTimer.Stop();
            this.m_doubleClickAllIndex = -1;
            this.m_doubleClickCustomizeIndex = -1;
        }

        /// <summary>
        /// ListBox上でたMouseLeftButtonDoubleClickした時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void listBoxMouseDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the element under the mouse to its nearest Border. Only when that
            // Border's data is a ListBoxData is the click on an entry, so double clicks on scroll
            // bars or empty space do nothing.
            object view = getViewItem(e.MouseDevice.DirectlyOver as DependencyObject, typeof(Border));
            if (view == null)
            {
                return;
            }
            // Clearing the press point keeps the following mouse moves from starting a drag of the
            // entry just added or removed.
            this.m_mouseLeftDownPoint = DEFAULT_POINT;
            this.m_mouseLeftDownIndex = -1;

            if (((System.Windows.FrameworkElement)view).DataContext is ListBoxData && e.LeftButton == MouseButtonState.Pressed)
            {
                // A double click on the all list acts as Add; on the customize list it acts as
                // Delete.
                if (e.Source.Equals(this.m_allItemListBox))
                {
                    this.addButtonClickEventHandler(sender, e);
                }
                else
                {
                    this.deleteButtonClickEvetHandler(sender, e);
                }

                // Selections after the action are recorded so that listBoxMouseMoveHandler can
                // restore them if a move with the button still down changes them.
                if (this.m_allItemListBox.SelectedIndex != -1)
                {
                    this.m_doubleClickAllIndex = this.m_allItemListBox.SelectedIndex;
                }
                if (this.m_customizeItemListBox.SelectedIndex != -1)
                {
                    this.m_doubleClickCustomizeIndex = this.m_customizeItemListBox.SelectedIndex;
                }
            }
        }
        /// <summary>
        /// ListBox上でマウス移動した時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void listBoxMouseMoveHandler(object sender, MouseEventArgs e)
        {
            // Only left-button drags are handled; a pressed right button makes the move do
            // nothing.
            if (e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released)
            {
                // No stored press point: the press missed an entry, or a double click just ran.
                // The move then only restores the selections recorded by the double click, if they
                // changed.
                if (this.m_mouseLeftDownPoint.Equals(DEFAULT_POINT))
                {
                    if (this.m_doubleClickAllIndex != -1 && this.m_allItemListBox.SelectedIndex != this.m_doubleClickAllIndex)
                    {
                        this.m_allItemListBox.SelectedIndex = this.m_doubleClickAllIndex;
                    }

                    if (this.m_doubleClickCustomizeIndex != -1 && this.m_customizeItemListBox.SelectedIndex != m_doubleClickCustomizeIndex)
                    {
                        this.m_customizeItemListBox.SelectedIndex = this.m_doubleClickCustomizeIndex;
                    }

                    return;
                }
                else
                {
                    if (this.m_mouseLeftDownIndex == -1)
                    {
                        return;
                    }

                    ListBox listBox = sender as ListBox;

                    if (null == listBox)
                    {
                        return;
                    }

                    if (this.m_mouseLeftDownIndex >= listBox.Items.Count)
                    {
                        return;
                    }

                    // The pressed entry is selected before the drag, so moveCustomizeList and
                    // deleteCustomizeList, which act on the selection, handle the dragged entry.
                    // SelectionChanged is detached around the change, so the button states are not
                    // recomputed for it.
                    if (this.m_mouseLeftDownIndex != listBox.SelectedIndex)
                    {
                        listBox.SelectionChanged -= itemListBoxSelectionChanged;
                        listBox.SelectedIndex = this.m_mouseLeftDownIndex;
                        (listBox.ItemContainerGenerator.ContainerFromIndex(this.m_mouseLeftDownIndex) as ListBoxItem).Focus();
                        listBox.SelectionChanged += itemListBoxSelectionChanged;
                    }

                    Point currentPoint = e.GetPosition(sender as IInputElement);
                    // The drag starts only once the pointer has moved at least the system minimum
                    // drag distance on either axis. Example: with both minimums 4, a move of 3
                    // right and 2 down returns, while 4 right starts the drag.
                    int distanceHorizontal = Math.Abs(Convert.ToInt32(currentPoint.X - this.m_mouseLeftDownPoint.X));
                    int distanceVertical = Math.Abs(Convert.ToInt32(currentPoint.Y - this.m_mouseLeftDownPoint.Y));

                    if ((distanceHorizontal < SystemParameters.MinimumHorizontalDragDistance)
                     && (distanceVertical < SystemParameters.MinimumVerticalDragDistance))
                    {
                        return;
                    }
                    if (listBox.SelectedItem == null)
                    {
                        return;
                    }

                    if (listBox == this.m_allItemListBox)
                    {
                        // All-list entries travel under one format and are offered as Copy;
                        // customize entries use the other format and are offered as Move. The
                        // handlers below tell the source apart by format.
                        DataObject dragData = new DataObject(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP, listBox.SelectedItem);
                        DragDrop.DoDragDrop(listBox, dragData, DragDropEffects.Copy);
                    }
                    else if (listBox == this.m_customizeItemListBox)
                    {
                        DataObject dragData = new DataObject(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP, listBox.SelectedItem);
                        DragDrop.DoDragDrop(listBox, dragData, DragDropEffects.Move);
                    }

                    // DoDragDrop blocks until the drag ends, so the press state is cleared only
                    // afterwards, ready for the next press.
                    this.m_mouseLeftDownPoint = DEFAULT_POINT;
                    this.m_mouseLeftDownIndex = -1;
                }
            }
        }

        /// <summary>
        /// ListBoxにオブジェクトがドラッグエンターした時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">イベント引数</param>
        private void listBoxDragEnterHandler(object sender, DragEventArgs e)
        {
            // Only this dialog's two formats are accepted. All-list data over the all list shows
            // no effect, so an entry cannot be dropped back onto its own list; customize data is
            // always a Move.
            if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP))
                {
                    if (sender == this.m_allItemListBox)
                    {
                        // All項目には禁止の絵にする
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // Customize項目にコピーの絵にする
                        e.Effects = DragDropEffects.Copy;
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }

                // Entering the customize list shows the insertion marker above the grid and starts
                // the auto-scroll timer.
                if (sender == this.m_customizeItemListBox)
                {
                    // With the vertical scroll bar shown, the margins grow so the marker stays
                    // clear of it: left 2 becomes 7, and right 2 becomes 24 (2 + 5 + 17).
                    double offsetWidth = 2;
                    double offsetLeft = 2;

                    // スクロールバーが出ていたらマーカーを左にずらす
                    if (null != this.CustomizeScrollViewer && Visibility.Visible == this.CustomizeScrollViewer.ComputedVerticalScrollBarVisibility)
                    {
                        // スクロールバー分のマージン
                        offsetWidth = offsetWidth + 5 + 17;
                        offsetLeft += 5;
                    }

                    this.Marker.Margin = new Thickness(offsetLeft, 0, offsetWidth, 0);
                    // The marker is removed again by listBoxDragLeaveHandler or
                    // listBoxDropHandler.
                    this.m_grid.Children.Add(this.Marker);
                    this.Marker.SetCurrentValue(Panel.ZIndexProperty, 1);
                    this.m_autoScrollTimer.Start();
                }
            }
            else
            {
                // 規定効果は出さない
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// ListBoxにドラッグしている時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void listBoxDragOverHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP))
                {
                    if (sender == this.m_allItemListBox)
                    {
                        // All項目には禁止の絵にする
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // Customize項目にコピーの絵にする
                        e.Effects = DragDropEffects.Copy;
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }


                // Positions the marker for the current insert index; an empty list puts it at a
                // fixed offset of 7.
                ItemsControl itemsControl = sender as ItemsControl;

                // ItemSourcesがnullかItems.Countが０の場合
                if (null!=itemsControl&&itemsControl.Items.Count == 0)
                {
                    this.Marker.VerticalOffset = 7d;
                }
                else
                {//通常の場合
                    Point mousePoint = e.GetPosition(itemsControl);
                    int insertIndex = getInsertIndex(mousePoint, itemsControl);

                    int targetIndex = insertIndex;
                    if (insertIndex == itemsControl.Items.Count)
                    {
                        targetIndex = targetIndex - 1;
                    }
                    // Past the end there is no container at the insert index, so the last entry's
                    // container is used to find the position instead.
                    ListBoxItem listBoxItem = itemsControl.ItemContainerGenerator.ContainerFromIndex(targetIndex) as ListBoxItem;

                    if (null != listBoxItem)
                    {
                        Point pos = listBoxItem.TranslatePoint(new Point(itemsControl.Margin.Top, itemsControl.Margin.Left), itemsControl);
                        if (insertIndex == itemsControl.Items.Count)
                        {
                            // For an insert past the end, the marker is drawn one item height
                            // below the last entry's top. Example: last entry at Y 48, height 24,
                            // offset 72.5. Inserting at the selected entry puts it half a pixel
                            // above that entry's top; any other index puts it half a pixel below.
                            this.Marker.VerticalOffset = pos.Y + ItemHeight + 0.5;
                        }
                        else if (this.m_customizeItemListBox.SelectedIndex == insertIndex)
                        {
                            this.Marker.VerticalOffset = pos.Y - 0.5;
                        }
                        else
                        {
                            this.Marker.VerticalOffset = pos.Y + 0.5;
                        }

                        // Auto scrolling is reconfigured only for the customize list, only while
                        // its scroll bar is visible, and only when the insert index differs from
                        // the last one. The scroller gets the index, the VirtualizingStackPanel
                        // scroll info and the viewer; the timer interval comes from its Span, and
                        // the timer's Tag carries the scroller.
                        if (sender == this.m_customizeItemListBox && null != this.CustomizeScrollViewer && Visibility.Visible == this.CustomizeScrollViewer.ComputedVerticalScrollBarVisibility && this.m_scroller.CurrentIndex != insertIndex)
                        {
                            this.m_scroller.CurrentIndex = insertIndex;
                            this.m_scroller.TargetScrollInfo = this.FindDependencyObjectWithIn(this.CustomizeScrollViewer, typeof(VirtualizingStackPanel)) as System.Windows.Controls.Primitives.IScrollInfo;
                            this.m_scroller.TargetView = this.CustomizeScrollViewer;
                            if (this.m_scroller.CheckAutoScrollEnabled())
                            {
                                lock (this.m_autoScrollTimer)
                                {
                                    this.m_autoScrollTimer.Interval = this.m_scroller.Span;
                                    this.m_autoScrollTimer.Tag = this.m_scroller;
                                }
                                this.m_autoScrollTimer.Start();
                            }
                            else
                            {
                                // When the scroller reports that auto scrolling does not apply,
                                // the timer stops.
                                this.m_autoScrollTimer.Stop();
                            }
                        }
                    }
                }
            }
            else
            {
                // 規定効果は出さない
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// ListBoxからオブジェクトがマウスでドラッグリーブした時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">イベント引数</param>
        private void listBoxDragLeaveHandler(object sender, DragEventArgs e)
        {
            // Leaving with accepted data removes the marker and stops auto scrolling. The
            // exception is all-list data leaving the all list, which only shows the no-drop
            // effect.
            if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                if ((sender == this.m_allItemListBox) && e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP))
                {
                    // All項目には禁止の絵にする
                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    this.m_grid.Children.Remove(this.Marker);
                    this.m_autoScrollTimer.Stop();
                }
            }
            else
            {
                // 規定効果は出さない
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// ドロップが行われた時
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">引数</param>
        private void listBoxDropHandler(object sender, DragEventArgs e)
        {
            // Every accepted drop first removes the marker, stops the timer and clears its Tag, so
            // no scrolling runs after the drop.
            if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                this.m_grid.Children.Remove(this.Marker);
                this.m_autoScrollTimer.Stop();
                this.m_autoScrollTimer.Tag = null;

                int insertIndex = -1;

                // CustomizeItemList上のドロップ時
                if (sender == this.m_customizeItemListBox)
                {
                    ItemsControl itemsControl = sender as ItemsControl;
                    Point mousePoint = e.GetPosition(itemsControl);
                    // The drop position becomes an insert index. The effect chosen in the drag
                    // handlers decides between a copy from the all list and a reorder within the
                    // customize list.
                    insertIndex = getInsertIndex(mousePoint, itemsControl);

                    if (e.Effects == DragDropEffects.Copy)
                    {
                        this.addCustomizeList(e.Data.GetData(CDtFaxLibraryFilterSettingDialog.ALL_EDITNAMEITEM_DROP) as ListBoxData, insertIndex);
                    }

                    if (e.Effects == DragDropEffects.Move)
                    {
                        this.moveCustomizeList(e, insertIndex);
                    }
                }
                else if (e.Data.GetDataPresent(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP) && e.Effects == DragDropEffects.Move && this.m_allItemListBox == sender)
                {
                    // Customize data dropped with Move on the all list removes the dragged entry,
                    // which was made the selection when the drag started.
                    this.deleteCustomizeList();
                }
            }

            // OK is re-evaluated after every drop, accepted or not.
            this.changeOKButtonEnabled();
            e.Handled = true;
        }

        /// <summary>
        /// Listbox3に選択されたデータを追加する
        /// </summary>
        /// <param name="i_addData">追加するデータ</param>
        /// <param name="i_insertIndex">インサートする位置</param>
        private void addCustomizeList(ListBoxData i_addData, int i_insertIndex)
        {
            // Adds nothing when the data is null or checkAddToolBarItem rejects it: a duplicate
            // name, a second time filter, or five entries already.
            if (null != i_addData && this.checkAddToolBarItem(i_addData))
            {
                //リスト3に追加するデータを作る
                ListBoxData insertData = new ListBoxData();
                // A fresh copy is inserted, so customize entries are never the same objects as
                // all-list entries; selection and ScrollIntoView then find the customize copy.
                insertData.Name = i_addData.Name;
                insertData.Id = i_addData.Id;

                // 追加する
                int customizeItemListBoxCount = this.m_customizeItemListBox.Items.Count;
                // An index inside the list inserts before that entry; -1, or an index at or past
                // the end, appends. Example: with two entries, index 1 inserts between them and
                // index 2 appends.
                if (i_insertIndex < customizeItemListBoxCount && i_insertIndex != -1)
                {
                    this.m_currentEditNameDataCollection.Insert(i_insertIndex, insertData);
                }
                else
                {
                    this.m_currentEditNameDataCollection.Add(insertData);
                }

                // m_currentEditNameDataCollection is the customize ItemsSource, so the type list
                // is resynced from it; the rebind below then forces the redraw.
                updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);

                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = this.m_currentEditNameDataCollection;
                this.m_customizeItemListBox.ScrollIntoView(insertData);
                // Appends with -1 keep the previous customize selection; every other add selects
                // the new entry.
                if (i_insertIndex != -1)
                {
                    this.m_customizeItemListBox.SelectedIndex = i_insertIndex;
                    if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        setSelectedListBoxItemFocus(m_customizeItemListBox);
                    }
                }

                // Advances the all-list selection to the next entry, if there is one, so repeated
                // Add clicks add consecutive filters.
                if (m_allItemListBox.SelectedIndex + 1 < m_allItemListBox.Items.Count)
                {
                    this.m_allItemListBox.SelectedIndex = m_allItemListBox.SelectedIndex + 1;
                    if (this.m_allItemListBox.IsKeyboardFocusWithin)
                    {
                        setSelectedListBoxItemFocus(m_allItemListBox);
                    }
                    this.m_allItemListBox.ScrollIntoView(this.m_allItemListBox.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Listbox3に選択されたデータを削除する
        /// </summary>
        private void deleteCustomizeList()
        {
            // Removes the selected entry. With nothing selected, Remove finds no match and the
            // entries stay, though the list is still rebound.
            int selectedIndex = this.m_customizeItemListBox.SelectedIndex;
            if (this.m_customizeItemListBox.HasItems)
            {
                Collection<ListBoxData> itemSourcesColletion = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
                ListBoxData selectedData = this.m_customizeItemListBox.SelectedItem as ListBoxData;
                itemSourcesColletion.Remove(selectedData);
                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = itemSourcesColletion;
                // Selection stays at the same index, falling back to the previous entry when the
                // last one was removed. Example: three entries, remove index 2, two remain and
                // index 1 is selected. Removing the only entry disables Delete.
                if (selectedIndex < this.m_customizeItemListBox.Items.Count)
                {
                    this.m_customizeItemListBox.SelectedIndex =selectedIndex;
                    if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        setSelectedListBoxItemFocus(m_customizeItemListBox);
                    }
                }
                else if (selectedIndex - 1 != -1)
                {
                    this.m_customizeItemListBox.SelectedIndex = selectedIndex - 1;
                    if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        setSelectedListBoxItemFocus(m_customizeItemListBox);
                    }
                }
                else
                {
                    // ItemがなくなったためボタンのEnableを消す
                    this.m_deleteButton.IsEnabled = false;
                }
                updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
            }
        }

        /// <summary>
        /// Listbox3に選択データを移動
        /// </summary>
        /// <param name="e">引数</param>
        /// <param name="insertIndex">インサートする場所(before)</param>
        private void moveCustomizeList(DragEventArgs e, int insertIndex)
        {
            // The dragged entry is read from the drop data, but the removal uses the current
            // selection, which listBoxMouseMoveHandler set to the dragged entry.
            ListBoxData insertData = e.Data.GetData(CDtFaxLibraryFilterSettingDialog.CUSTOMIZE_EDITNAMEITEM_DROP) as ListBoxData;

            if (insertData == null)
            {
                return;
            }

            int selectedIndex = this.m_customizeItemListBox.SelectedIndex;


            // Dropping just before or just after the entry itself is not a move, so nothing
            // changes.
            if (selectedIndex != insertIndex && selectedIndex != insertIndex - 1)
            {

                // Removing an entry that lies before the insert point shifts later positions down
                // by one, so the index is reduced first. Example: A B C D with B at 1 dropped at
                // 3, before D: the index becomes 2, removal leaves A C D, and insertion gives A C
                // B D.
                if (selectedIndex < insertIndex)
                {
                    insertIndex = insertIndex - 1;
                }
                this.deleteCustomizeList();

                // After the removal the index is clamped to the new count, so an index beyond the
                // end can only append.
                if (this.m_customizeItemListBox.Items.Count < insertIndex)
                {
                    insertIndex = this.m_customizeItemListBox.Items.Count;
                }

                //移動データ作る
                ListBoxData newData = new ListBoxData();
                newData.Name = insertData.Name;
                newData.Id = insertData.Id;

                //移動データ挿入
                int customizeItemListBoxCount = this.m_customizeItemListBox.Items.Count;

                if (insertIndex != -1 && insertIndex < customizeItemListBoxCount)
                {
                    this.m_currentEditNameDataCollection.Insert(insertIndex, newData);
                }
                else
                {
                    this.m_currentEditNameDataCollection.Add(newData);
                }

                // Rebuilds the type list inline, the same way updataCurrentButtonList does again
                // after the rebind.
                this.m_currentItemList.Clear();
                foreach (ListBoxData data in this.m_currentEditNameDataCollection)
                {
                    this.m_currentItemList.Add(data.Id);
                }

                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = this.m_currentEditNameDataCollection;
                this.m_customizeItemListBox.ScrollIntoView(newData);
                if (insertIndex != -1)
                {
                    this.m_customizeItemListBox.SelectedIndex = insertIndex;
                    if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        setSelectedListBoxItemFocus(m_customizeItemListBox);
                    }
                }
                updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
            }
        }

        /// <summary>
        /// Closeボタンが押された判定をする
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // 通常のダイアログ結果取得
            if (DtBrowserDialogResult.None.Equals(this.Result))
            {
                // ダイアログ結果にキャンセルが指定されているかで処理を行う
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }
        #region ユーティリティメソッド

        /// <summary>
        /// 追加ボタンが有効な状態の判定
        /// </summary>
        /// <returns>現在地のボタンが有効ならTurn
        /// 無効ならFalse</returns>
        private bool checkAddToolBarItem(ListBoxData i_checkData)
        {
            // Starts as allowed. The conflict checks run only when the customize source is a
            // ListBoxData collection and the candidate is not null.
            bool retVal = true;
            Collection<ListBoxData> vi_customizeItemListBoxList = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
            if (vi_customizeItemListBoxList != null && i_checkData != null)
            {
                bool isTimeFilter = checkIsTimeFilter(i_checkData);

                // Stops at the first conflict and shows one message. An entry with the same Name
                // is a duplicate, and two time filters may not be combined, so the list never
                // holds more than one time filter.
                foreach (ListBoxData data in vi_customizeItemListBoxList)
                {
                    // ListBox2において、選択された項目を示す項目がListBox3に存在する場合、ADDを無効化。
                    if (data.Name.Equals(i_checkData.Name))
                    {
                        CDtMessageBoxHelper.ShowMessageBox(
                            CDtMessageBoxHelper.GetMessageData("MG_OTB_0134",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                        retVal = false;
                        break;
                    }
                    else if (isTimeFilter && checkIsTimeFilter(data))
                    {
                        CDtMessageBoxHelper.ShowMessageBox(
                            CDtMessageBoxHelper.GetMessageData("MG_FHL_0001",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("002")));
                        retVal = false;
                        break;
                    }
                }
            }

            // 同じ項目の項目ではない
            if (retVal)
            {
                // ListBox3が5つ登録されている場合、ADDを無効化。
                if (this.m_customizeItemListBox.Items.Count >= FILTER_MAX_COUNT)
                {
                    // The five-entry limit is checked after the conflicts and rejects without any
                    // message.
                    retVal = false;
                }
            }
            return retVal;

        }

        /// <summary>
        /// 指定した型の親要素の取得
        /// </summary>
        /// <param name="i_parent">子供</param>
        /// <param name="i_type">型情報</param>
        /// <returns>見つかった要素</returns>
        private static object getViewItem(DependencyObject i_parent, Type i_type)
        {
            // Walks up the visual parents and returns the first element of the given type, or null
            // once past the root. VisualTreeHelper.GetParent throws InvalidOperationException for
            // elements that are not visuals, such as text content, and that ends the walk with
            // null.
            while (i_parent != null)
            {
                if (i_type.IsInstanceOfType(i_parent))
                {
                    break;
                }

                try
                {
                    i_parent = VisualTreeHelper.GetParent(i_parent);
                }
                catch (System.InvalidOperationException)
                {
                    i_parent = null;
                    break;
                }
            }
            return i_parent;
        }

        /// <summary>
        /// リストボックスアイテムの選択状態を更新し、フォーカスを設定する
        /// </summary>
        /// <param name="i_listBox">アイテムの状態設定対象とするリストボックス</param>
        private static void setSelectedListBoxItemFocus(ListBox i_listBox)
        {
            if (null == i_listBox)
            {
                return;
            }

            // UpdateLayout forces container generation; if the containers are still not ready,
            // nothing is focused.
            i_listBox.UpdateLayout();
            //リストボックスのアイテムの整列が終わっていない場合、処理を終了
            if (i_listBox.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                return;
            }

            // 選択インデックスに該当するアイテムのコンテナを取得
            ListBoxItem container = null;

            // 選択アイテムが設定されている場合
            if (i_listBox.SelectedItem != null)
            {
                // 選択アイテムのコンテナからフォーカスを当てる対象を取得する
                container = i_listBox.ItemContainerGenerator.ContainerFromItem(
                    i_listBox.SelectedItem) as ListBoxItem;

                // コンテナが取得できた場合
                if (container != null)
                {
                    // フォーカスを設定
                    container.Focus();
                    return;
                }
            }

            // 選択アイテムが設定されていない又は取得失敗の場合
            // リストボックスに何かアイテムが設定されている場合
            if (i_listBox.Items.Count > 0)
            {
                // Fallback when there is no selection or its container is missing: scroll to the
                // first entry, focus it and select it. This works only when the source is a
                // ListBoxData collection.
                Collection<ListBoxData> itemColllection = i_listBox.ItemsSource as Collection<ListBoxData>;

                if (itemColllection != null)
                {
                    // スクロールを左上に戻す
                    i_listBox.ScrollIntoView(itemColllection[0]);

                    // 選択アイテムが設定されているアイテムのコンテナからフォーカスを当てる対象を取得
                    container = i_listBox.ItemContainerGenerator.ContainerFromItem(
                        itemColllection[0]) as ListBoxItem;

                    // コンテナが取得出来た場合
                    if (container != null)
                    {
                        // フォーカスを設定
                        container.Focus();
                        i_listBox.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// マウスポイントでListBoxの挿入位置のinsertIndexを取得
        /// </summary>
        /// <param name="i_currentPoint">現在地を示す.</param>
        /// <param name="i_itemsControl">アイテムコントロール</param>
        /// <returns>最適な挿入地</returns>
        private int getInsertIndex(Point i_currentPoint, ItemsControl i_itemsControl)
        {
            // Uses the customize list's vertical scroll bar even when another items control is
            // passed. If none is found the result is -1, which the add and move methods treat as
            // append.
            System.Windows.Controls.Primitives.ScrollBar scrollBar = this.FindDependencyObjectWithIn(this.m_customizeItemListBox, typeof(System.Windows.Controls.Primitives.ScrollBar), System.Windows.Controls.Primitives.ScrollBar.OrientationProperty, Orientation.Vertical) as System.Windows.Controls.Primitives.ScrollBar;
            if (null == scrollBar)
            {
                return -1;
            }
            int insertIndex;
            // The index is the pointer's Y divided by the item height, rounded, plus the scroll
            // bar value taken as items scrolled past; Math.Round rounds halves to even. Example:
            // height 24, Y 30 and value 2 give 1 + 2 = 3; Y 60 gives 2.5, which rounds to 2. The
            // result is clamped to 0 through the item count, where the count means after the last
            // entry.
            int itemCount = i_itemsControl.Items.Count;

            //indexを計算
            insertIndex = Convert.ToInt32(Math.Round(i_currentPoint.Y / this.ItemHeight)) + Convert.ToInt32(scrollBar.Value);

            // もし０以下ならば０に変換
            if (insertIndex < 0)
            {
                return 0;
            } //もしitemsCountを＞なら
            else if (insertIndex >= itemCount)
            {
                return itemCount;
            }

            return insertIndex;

        }

        /// <summary>
        /// ビジュアルツリー内のオブジェクトの取得
        /// </summary>
        /// <param name="i_dependObject">ビジュアルツリー構築用の依存関係を持つオブジェクト</param>
        /// <param name="type">探索するオブジェクトの型</param>
        /// <returns>見つかったオブジェクト</returns>
        private DependencyObject FindDependencyObjectWithIn(DependencyObject i_dependObject, Type type)
        {
            // Overload without a property condition: returns the first element of the given type.
            return this.FindDependencyObjectWithIn(i_dependObject, type, null, null);
        }

        /// <summary>
        /// ビジュアルツリー内の指定型・依存プロパティ・プロパティ値を持つオブジェクトの取得
        /// </summary>
        /// <param name="i_dependObject">ビジュアルツリー構築用の依存関係を持つオブジェクト</param>
        /// <param name="type">探索するオブジェクトの型</param>
        /// <param name="property">探索するオブジェクトの依存プロパティ</param>
        /// <param name="value">探索するオブジェクトのプロパティ値</param>
        /// <returns>見つかったオブジェクト</returns>
        private DependencyObject FindDependencyObjectWithIn(DependencyObject i_dependObject, Type type, DependencyProperty property, object value)
        {
            // Depth-first search in child order: each child is tested before its descendants, and
            // the first match is returned. With a property given, the element must also hold the
            // given value, compared with Equals; elements of the type that fail this are searched
            // further down. Returns null when nothing matches.
            DependencyObject child = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(i_dependObject);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject rootChild = VisualTreeHelper.GetChild(i_dependObject, i);

                // 引数に一致する型なら
                if (type.IsInstanceOfType(rootChild))
                {
                    if (null != property)
                    {
                        if (rootChild.GetValue(property).Equals(value))
                        {
                            return rootChild;
                        }
                    }
                    else
                    {
                        return rootChild;
                    }
                }

                // 子要素に存在するか探索
                if (VisualTreeHelper.GetChildrenCount(rootChild) != 0)
                {
                    child = this.FindDependencyObjectWithIn(rootChild, type, property, value);
                    // A recursive call returns either a match or null, so this test ends the
                    // search as soon as a subtree holds a match.
                    if (type.IsInstanceOfType(child))
                    {
                        return child;
                    }
                }
            }
            return child;
        }


        private void updataCurrentButtonList(Collection<ListBoxData> i_updataButtonList)
        {
            // Rebuilds m_currentItemList from the given entries' Ids in display order; the OK
            // handler builds its conditions from this list.
            this.m_currentItemList.Clear();
            foreach (ListBoxData item in i_updataButtonList)
            {
                this.m_currentItemList.Add(item.Id);
            }
        }

        /// <summary>
        /// ダイアログ上の状態によりOKボタンのEnabledを設定する。
        /// </summary>
        private void changeOKButtonEnabled()
        {
            // フィルター項目未指定の場合はOKボタンを押下させない
            if (this.m_customizeItemListBox.Items.Count == 0)
            {
                // OK needs at least one entry in the customize list.
                this.m_okButton.IsEnabled = false;
            }
            else
            {
                this.m_okButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// Fax時刻フィルターがどうか判定
        /// </summary>
        /// <param name="i_listBoxData"></param>
        /// <returns>時刻フィルターならtrue以外Falseを返す</returns>
        private static bool checkIsTimeFilter(ListBoxData i_listBoxData)
        {
            // Six filter types count as time filters, and checkAddToolBarItem allows only one of
            // them in the customize list. A null entry is not a time filter.
            bool retVal = false;
            if (i_listBoxData != null)
            {
                if (DtFaxFilterType.Prepare.Equals(i_listBoxData.Id) ||
                    DtFaxFilterType.Delivery.Equals(i_listBoxData.Id) ||
                    DtFaxFilterType.ElapsedTimeNotPrinted.Equals(i_listBoxData.Id) ||
                    DtFaxFilterType.ElapsedTimeNotTransmitted.Equals(i_listBoxData.Id) ||
                    DtFaxFilterType.ElapsedTimeSubmissionStarted.Equals(i_listBoxData.Id) ||
                    DtFaxFilterType.ElapsedTimeReservationStarted.Equals(i_listBoxData.Id))
                {
                    retVal = true;
                }
            }

            return retVal;
        }
        #endregion
    }
}
