/*
 * Runs a WPF dialog where the user builds a report file name from an ordered list of variables.
 * The left list shows the available variables and the right (customize) list shows the chosen
 * ones; rows move between and within them by the add, delete, up and down buttons, by
 * double-click, or by drag-and-drop with a marker line and an auto-scroll timer. The caller must
 * call SetAvaliableItemList, SetConnectValueList, SetCurrentItemCollection and the
 * ConnectValueIndex setter before the window loads, because windowLoadedEventHandler reads all
 * four. After every change, updataCurrentButtonList clears and refills the caller's id collection
 * in place and rebuilds the preview text using the separator chosen in the combo box. The OK
 * button checks the preset text for restricted characters before closing with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    /// <summary>
    /// ファイル名カスタマイズダイアログクラス
    /// </summary>
    public partial class CDtFileNameCustomizeDialog : CDtDialogBase
    {
        /// <summary>
        /// カスタマイズ編集する、変数定義した帳票ファイル名
        /// </summary>
        private Collection<ListBoxData> m_currentEditNameDataCollection;

        /// <summary>
        /// カスタマイズ変数ListBoxDropメンバマーカー
        /// </summary>
        private CDtMarker m_marker;

        /// <summary>
        /// カスタマイズ変数ListBox定義ItemHeight
        /// </summary>
        private double m_itemHeight;

        /// <summary>
        /// マーカーが近くにいったら自動でスクロールさせる
        /// </summary>
        private MouseSelectionAutoScroller m_scroller;

        /// <summary>
        /// 利用可能カスタマイズ変数定義
        /// </summary>
        private Dictionary<int, string> m_availableItemList;

        /// <summary>
        /// 保存された利用可能カスタマイズ変数定義
        /// </summary>
        private Collection<int> m_currentItemList;

        /// <summary>
        /// カスタマイズ変数連結文字定義
        /// </summary>
        private Collection<string> m_connectItemList;

        /// <summary>
        /// 保存された変数連結文字定義
        /// </summary>
        private int m_connectValueIndex;

        /// <summary>
        /// テキストボックス文字デフォルト値
        /// </summary>
        private String m_defalutPresetValue;

        /// <summary>
        /// 閉じるのフラグ
        /// </summary>
        private bool m_closing;

        /// <summary>
        /// 要素自由編集が入力される時下の判定フラグ
        /// </summary>
        private bool m_imeFlag;

        /// <summary>
        /// カスタマイズ変数ドラッグ定義文字定義
        /// </summary>
        private const string ALL_EDITNAMEITEM_DROP = "ELROVO_ALL_EDITNAMEITEM";

        /// <summary>
        /// カスタマイズ定義済カスタマイズ変数定義
        /// </summary>
        private const string CUSTOMIZE_EDITNAMEITEM_DROP = "ELROVO_CUSTOMIZE_EDITNAMEITEM";

        /// <summary>
        /// カスタマイズ変数ListBoxItem定義Height
        /// </summary>
        private const double LISTBOX_ITEM_HEIGTH = 24;

        /// <summary>
        /// マウスの左クリックの際の座標Pointを生成
        /// </summary>
        private Point m_mouseLeftDownPoint = DEFAULT_POINT;

        /// <summary>
        /// マウスの左クリックの際のIndex
        /// </summary>
        private int m_mouseLeftDownIndex = -1;

        /// <summary>
        /// ダブルクリックする利用可能カスタマイズ変数数定義
        /// </summary>
        private int m_doubleClickAllIndex = -1;

        /// <summary>
        /// ダブルクリックする定義済カスタマイズ変数数定義
        /// </summary>
        private int m_doubleClickCustomizeIndex = -1;

        /// <summary>
        /// 座標点用
        /// </summary>
        private static readonly Point DEFAULT_POINT = new Point(-10000, -10000);

        /// <summary>
        /// マーカー移動の動作のためタイマ
        /// </summary>
        private DispatcherTimer m_autoScrollTimer = new DispatcherTimer();

        /// <summary>
        /// CustomizeScrollViewer
        /// </summary>
        internal ScrollViewer CustomizeScrollViewer
        {
            // Searches the customize list's visual tree depth-first for its first ScrollViewer;
            // the result is null until the list's template has produced one, and callers check for
            // that.
            get
            {
                // The search starts again on every read, so callers that read this property
                // several times in a row walk the tree each time.
                return this.FindDependencyObjectWithIn(this.m_customizeItemListBox, typeof(ScrollViewer)) as ScrollViewer;
            }
        }

        /// <summary>
        /// Marker
        /// </summary>
        internal CDtMarker Marker
        {
            // The marker is created on the first read and reused for every later drag, so one
            // instance is added to and removed from the grid over and over.
            get
            {
                if (m_marker == null)
                {
                    m_marker = new CDtMarker();
                    // The line width is worked out only at creation, from the list's size at that
                    // moment. Example: ActualWidth 200 with left and right margins of 10 gives a
                    // LineWidth of 200 - 10 - 10 - 5 = 175.
                    m_marker.HorizontalAlignment = HorizontalAlignment.Center;

                    // Marker生成時、自身のコレクション画面に位置し、ListBoxの位置に対しlineWidth
                    m_marker.LineWidth = m_customizeItemListBox.ActualWidth
                                       - m_customizeItemListBox.Margin.Left
                                       - m_customizeItemListBox.Margin.Right
                                       - 5;
                }

                return m_marker;
            }
        }

        /// <summary>
        /// ItemHeight
        /// </summary>
        internal double ItemHeight
        {
            // A value of 0 means the height has not yet been measured; windowContentRendered
            // normally sets it first, and this getter is the fallback when that has not happened.
            get
            {
                // A measured height of 0, from an item not yet laid out, counts as unmeasured, so
                // the next read measures again.
                if (m_itemHeight == 0)
                {
                    // Measures the container of the left list's first item. An empty list, a null
                    // ItemsSource or a container not yet generated throws, and the catch handles
                    // it.
                    try
                    {
                        Collection<ListBoxData> listItem = this.m_allItemListBox.ItemsSource as Collection<ListBoxData>;
                        ListBoxItem item = this.m_allItemListBox.ItemContainerGenerator.ContainerFromItem(listItem[0]) as ListBoxItem;
                        // Example: an item 22 high with top and bottom margins of 1 gives 24, the
                        // height used by getInsertIndex to turn a pointer Y into a row index.
                        this.m_itemHeight = item.ActualHeight + item.Margin.Top + item.Margin.Bottom;
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and the fixed height of 24 is used instead, so
                        // drag positions still resolve when measuring fails.
                        CDtDefines.Logger.LogErrorException(ex);
                        this.m_itemHeight = LISTBOX_ITEM_HEIGTH;
                    }
                }

                // Returns the cached height; it changes only when it is 0 or when
                // windowContentRendered measures again.
                return this.m_itemHeight;
            }
        }

        /// <summary>
        /// CurrentItemCollection
        /// </summary>
        public Collection<int> CurrentItemCollection
        {
            // Hands back the same collection object the caller passed to SetCurrentItemCollection,
            // which this dialog clears and refills on every edit.
            get
            {
                // After the dialog loads, ids of variables missing from the available list show up
                // here as 0, because the placeholder rows carry Id 0.
                return this.m_currentItemList;
            }
        }

        /// <summary>
        /// テキストボックス文字入手/設定
        /// </summary>
        public string PresetValue
        {
            // The getter trims the text box value, but the setter stores the value as given.
            get
            {
                // Leading and trailing spaces are dropped, matching how updataCurrentButtonList
                // and changeOKButtonEnabled read the same box.
                return this.m_presetTextBox.Text.Trim();
            }
            // The value set here is also kept as the fallback that the OK and lost-focus checks
            // put back when the entered text holds a restricted character.
            set
            {
                this.m_defalutPresetValue = value;
                this.m_presetTextBox.Text = value;
            }
        }

        /// <summary>
        /// コンボボックスインデックス入手/設定
        /// </summary>
        public int ConnectValueIndex
        {
            // Reads the combo box's live selection, so after load it reflects what the user picked
            // and not what was set.
            get
            {
                return this.m_connectValueComboBox.SelectedIndex;
            }
            // Setting only stores the index; windowLoadedEventHandler applies it to the combo box
            // once its items have been added, so a set after load has no visible effect.
            set
            {
                this.m_connectValueIndex = value;
            }
        }

        /// <summary>
        /// カスタマイズ変数後のファイル名入手
        /// </summary>
        public string CustomizeFileName
        {
            // Returns the preview text that updataCurrentButtonList builds; it is empty until the
            // customize list has at least one row.
            get
            {
                return this.m_customizeFileNameTextBox.Text;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dialogData">ダイアログ情報</param>
        public CDtFileNameCustomizeDialog(CDtDialogData dialogData)
            : base(dialogData)
        {
            // The body runs inside try/finally so that the function-end log entry is written even
            // when initialization throws.
            try
            {
                //ログ出力：関数開始
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The shared dictionary is merged before InitializeComponent so that resources
                // looked up while the controls are built can already be found.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // Creates the controls that the timer setup and text-input hooks below need, so
                // this call must come first.
                this.InitializeComponent();

                // The interval set here is a starting value; listBoxDragOverHandler replaces it
                // with the scroller's span whenever auto-scroll is enabled.
                this.m_autoScrollTimer.Interval = MouseSelectionAutoScroller.SPAN_NORMAL;
                // Each tick asks the scroller stored in the timer's Tag to scroll one step; with
                // no Tag set, a tick does nothing.
                this.m_autoScrollTimer.Tick += new EventHandler(this.autoScrollTimerTickHandler);
                // A single scroller is shared by the press, drag-over and tick handlers, and they
                // pass it indexes and targets.
                this.m_scroller = new MouseSelectionAutoScroller();

                // These three text-composition hooks keep m_imeFlag up to date while an input
                // method composes text in the preset box.
                TextCompositionManager.AddPreviewTextInputHandler(this.m_presetTextBox, new TextCompositionEventHandler(this.OnPreviewTextInput));
                // Start of a composition raises the flag, so presetTextBoxTextChangedEventHandler
                // skips its rebuilds until the text is committed.
                TextCompositionManager.AddPreviewTextInputStartHandler(this.m_presetTextBox, new TextCompositionEventHandler(this.OnPreviewTextInputStart));
                // An update with empty composition text lowers the flag again, which covers a
                // composition that is cancelled rather than committed.
                TextCompositionManager.AddPreviewTextInputUpdateHandler(this.m_presetTextBox, new TextCompositionEventHandler(this.OnPreviewTextInputUpdate));
            }
            finally
            {
                //ログ出力：関数終了
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ダイアログがロード終了時の処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            //AllItemListBoxデータ作成
            Collection<ListBoxData> allEditNameDataCollection = new Collection<ListBoxData>();
            // Builds the left list in the dictionary's enumeration order, with one row per
            // available variable id.
            foreach (int key in this.m_availableItemList.Keys)
            {
                // Each row holds the display name and the id; updataCurrentButtonList later picks
                // its output by that id.
                ListBoxData data = new ListBoxData();
                data.Name = this.m_availableItemList[key];
                data.Id = key;
                allEditNameDataCollection.Add(data);
            }

            // The left list gets its own collection, separate from the customize list's
            // collection.
            this.m_allItemListBox.ItemsSource = allEditNameDataCollection;

            //古いバージョンにて存在しないカスタマイズ項目かをチェック
            //カスタマイズ項目群を表示
            this.m_currentEditNameDataCollection = new Collection<ListBoxData>();
            // Saved ids are checked against the available variables; each unknown id becomes a
            // placeholder row so that its position in the order stays visible.
            foreach (int id in this.m_currentItemList)
            {
                // Known ids keep their dictionary name. Example: saved ids [1, 99, 3] with 99 not
                // available give rows named for 1, the placeholder, and 3.
                if (this.m_availableItemList.ContainsKey(id)) //古いバージョンにて存在しないカスタマイズ項目かをチェック
                {
                    // A new row object is built for each saved id, so rows are not shared with the
                    // left list.
                    ListBoxData data = new ListBoxData();
                    data.Name = this.m_availableItemList[id];
                    data.Id = id;
                    this.m_currentEditNameDataCollection.Add(data);
                }
                else
                {
                    // The placeholder takes its text from the localized resource key and Id 0; in
                    // updataCurrentButtonList Id 0 appends the row's Name just as Id 1 does.
                    ListBoxData data = new ListBoxData();
                    // Two unknown ids both get this same name, so checkAddToolBarItem treats them
                    // as the same name.
                    data.Name = CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0014");

                    //カスタマイズ定義が正常動作させないように変数ID：0を指定
                    data.Id = 0; 
                    // Continuing the example, the rows become ids [1, 0, 3], and the rebuild
                    // further down writes [1, 0, 3] back into the caller's collection.
                    this.m_currentEditNameDataCollection.Add(data);
                }
            }

            //更新したCurrentEditNameDataCollectionを画面に反映更新する
            this.m_customizeItemListBox.ItemsSource = this.m_currentEditNameDataCollection;

            // Combo items are added in the order given; updataCurrentButtonList maps positions 0,
            // 1 and 2 to fixed separators, whatever text these items show.
            foreach (string value in this.m_connectItemList)
            {
                // Items are appended, so the combo box is assumed to start empty when the dialog
                // loads.
                this.m_connectValueComboBox.Items.Add(value);
            }

            // Applies the index stored by the ConnectValueIndex setter now that the combo box has
            // items to select.
            this.m_connectValueComboBox.SelectedIndex = this.m_connectValueIndex;

            //表示設定初期化

            if (this.m_allItemListBox.HasItems)
            {
                //ダイアログがオープンの時、最初AllItemListBoxにItemの0を選択する
                this.m_allItemListBox.SelectedIndex = 0;
            }
            else
            {
                //ダイアログがオープンの時、最初AllItemListBoxが空の場合、0を選択しない
                this.m_allItemListBox.SelectedIndex = -1;
            }
            //イベント後にフォーカス設定
            setSelectedListBoxItemFocus(this.m_allItemListBox);

            // Rebuilds the caller's id list and the preview from the rows now shown, which turns
            // any unknown ids into 0.
            this.updataCurrentButtonList(this.m_currentEditNameDataCollection);

            // Sets the OK button's initial state from the rows and the preset text just loaded.
            changeOKButtonEnabled();
        }

        /// <summary>
        /// ダイアログがロード完了時の処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">EventArgs</param>
        private void windowContentRendered(object sender, EventArgs e)
        {
            // Runs after the first render, when the left list's containers exist, so the item
            // height measured here is the real one and overwrites any earlier value.
            try
            {
                // The same measurement as in ItemHeight, but done once every time this event fires
                // and not only while the height is 0.
                Collection<ListBoxData> listItem = this.m_allItemListBox.ItemsSource as Collection<ListBoxData>;
                // Throws when the left list is empty or its first container has not been
                // generated; the catch handles both.
                ListBoxItem item = this.m_allItemListBox.ItemContainerGenerator.ContainerFromItem(listItem[0]) as ListBoxItem;
                // Height plus top and bottom margin is the row pitch that getInsertIndex and the
                // marker placement depend on.
                this.m_itemHeight = item.ActualHeight + item.Margin.Top + item.Margin.Bottom;
            }
            catch (Exception ex)
            {
                // The exception is logged and the fixed height of 24 is used instead.
                CDtDefines.Logger.LogErrorException(ex);
                // The fallback is assumed to match the row template when measuring fails.
                this.m_itemHeight = LISTBOX_ITEM_HEIGTH;
            }
        }

        /// <summary>
        /// 追加ボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void addButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // New rows go right after the selected row in the customize list. With no selection
            // the index stays -1, which addCustomizeList treats as append.
            int index = this.m_customizeItemListBox.SelectedIndex;
            // SelectedIndex stays below Items.Count, so whenever a row is selected the index is
            // moved one place down.
            if (index != -1 && index != this.m_customizeItemListBox.Items.Count)
            {
                // Example: row 2 selected in 5 rows gives 3. Row 4 selected gives 5, which
                // addCustomizeList appends and then selects as the new last row.
                index += 1;
            }

            // Passes the left list's selected row; when nothing is selected this is null, and
            // addCustomizeList shows its message box.
            this.addCustomizeList(this.m_allItemListBox.SelectedItem as ListBoxData, index);
            // Adding can turn a lone text-input row into two rows, so the OK state is checked
            // again.
            changeOKButtonEnabled();
        }

        /// <summary>
        /// 削除ボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void deleteButtonClickEvetHandler(object sender, RoutedEventArgs e)
        {
            // Removes the selected customize row and moves the selection to the next row, or to
            // the previous row when the last one was removed.
            this.deleteCustomizeList();

            // An empty customize list cannot produce a file name, so OK is turned off at once;
            // changeOKButtonEnabled then applies the same rule again.
            if (this.m_customizeItemListBox.Items.Count == 0)
            {
                this.m_okButton.IsEnabled = false;
            }

            // Also covers the case where one text-input row is left and the preset text is blank.
            changeOKButtonEnabled();
        }

        /// <summary>
        /// 上に移動ボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Insert at selectedIndex - 1 needs a selected index of at least 1;
            // itemListBoxSelectionChanged disables this button while row 0 is selected.
            if (this.m_customizeItemListBox.SelectedItem != null)
            {
                // The index is captured before the collection changes, since RemoveAt shifts the
                // rows that follow.
                int selectedIndex = this.m_customizeItemListBox.SelectedIndex;
                // The ItemsSource is the same Collection<ListBoxData> as
                // m_currentEditNameDataCollection, so the reorder changes that shared list.
                Collection<ListBoxData> itemList = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
                ListBoxData selectedValue = this.m_customizeItemListBox.SelectedItem as ListBoxData;

                // Example: rows [A, B, C] with C selected; RemoveAt(2) then Insert(1, C) gives [A,
                // C, B].
                itemList.RemoveAt(selectedIndex);
                itemList.Insert(selectedIndex - 1, selectedValue);
                // Collection<T> does not raise change notifications, so the source is cleared and
                // set again to make the ListBox redraw the new order.
                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = itemList;
                // The selection follows the moved row to its new position, which also refreshes
                // the button states.
                this.m_customizeItemListBox.SelectedIndex = selectedIndex - 1;
                // Keyboard focus is moved to the selected row only when the list already had it,
                // so focus is not taken from elsewhere.
                if (m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    // The layout must be up to date before focusing; setSelectedListBoxItemFocus
                    // calls UpdateLayout for this.
                    setSelectedListBoxItemFocus(this.m_customizeItemListBox);
                }

                // Keeps the moved row visible when it moves above the scrolled area.
                this.m_customizeItemListBox.ScrollIntoView(selectedValue);

                // The order of variables in the file name follows the list order, so the ids and
                // preview are rebuilt after every move.
                this.updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
            }
        }

        /// <summary>
        /// 下に移動ボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Insert at selectedIndex + 1 needs a row below the selected one;
            // itemListBoxSelectionChanged disables this button while the last row is selected.
            if (this.m_customizeItemListBox.SelectedItem != null)
            {
                // Captured before RemoveAt shifts the rows.
                int selectedIndex = this.m_customizeItemListBox.SelectedIndex;
                // The same shared collection as m_currentEditNameDataCollection.
                Collection<ListBoxData> itemList = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
                ListBoxData selectedValue = this.m_customizeItemListBox.SelectedItem as ListBoxData;

                // Example: rows [A, B, C] with A selected; RemoveAt(0) then Insert(1, A) gives [B,
                // A, C].
                itemList.RemoveAt(selectedIndex);
                itemList.Insert(selectedIndex + 1, selectedValue);
                // Clearing and setting the source again redraws the order, since Collection<T>
                // sends no change notifications.
                this.m_customizeItemListBox.ItemsSource = null;
                this.m_customizeItemListBox.ItemsSource = itemList;
                // The selection follows the moved row.
                this.m_customizeItemListBox.SelectedIndex = selectedIndex + 1;
                // Focus moves only if the list already held keyboard focus.
                if (m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    // Puts keyboard focus on the row that has just been selected.
                    setSelectedListBoxItemFocus(this.m_customizeItemListBox);
                }

                // Keeps the moved row in view when it moves below the visible rows.
                this.m_customizeItemListBox.ScrollIntoView(selectedValue);

                // Rebuilds the ids and the preview in the new order.
                this.updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
            }
        }

        /// <summary>
        /// OKボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            //文字チェック対応を追加
            if (!CDtOutputBarCheckCommon.CheckRestrict(this.m_presetTextBox.Text))
            {
                //メッセージダイアログ「入力出来ない文字があります。",@"~'#%&*:<>?/\{|}\t\nを入力しました。」
                CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData("MG_OTB_0133", "~\"#%&*:<>?/\\{|}\\t\\n", CDtBrowserErrorCodeManager.Instance.GetProperty("012")));
                // On a restricted character, the box goes back to the value last given to
                // PresetValue, and the dialog stays open with focus on the box.
                this.m_presetTextBox.Text = m_defalutPresetValue;
                // Returning focus to the box lets the user correct the text before pressing OK
                // again.
                this.m_presetTextBox.Focus();
                // The result is not set, so the dialog stays open for another try.
                return;
            }

            // The second check runs only after the first one has passed; it looks for one further
            // restricted character and reports it with a different error code.
            if (!CDtOutputBarCheckCommon.CheckRestrictChineseNumeralZero(this.m_presetTextBox.Text))
            {
                //メッセージダイアログ「入力出来ない文字があります。 入力した文字：",@"〇"」
                CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData("MG_OTB_0133", "〇", CDtBrowserErrorCodeManager.Instance.GetProperty("021")));
                // The same restore-and-refocus as the first check, keeping the dialog open.
                this.m_presetTextBox.Text = m_defalutPresetValue;
                this.m_presetTextBox.Focus();
                // Stops here so that the result is not set to OK.
                return;
            }

            // The result is set before Close so that windowClosingEventHandler finds a result
            // other than None and leaves OK in place.
            this.Result = DtBrowserDialogResult.OK;
            // Closing raises the Closing event, which sets m_closing before the preset box loses
            // focus.
            this.Close();
        }

        /// <summary>
        /// Cancelボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">RoutedEventArgs</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Cancel is set explicitly; closing from the title bar reaches the same result through
            // judgeCloseButtonClicked.
            this.Result = DtBrowserDialogResult.Cancel;
            // The lost-focus check skips validation when focus moves to the Cancel button, so
            // invalid text does not block cancelling.
            this.Close();
        }

        /// <summary>
        /// ダイアログが閉じるボタンをクリックしたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">CancelEventArgs</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Set first so that presetTextBoxLostKeyboardFocusEventHandler does not show
            // validation messages while the window is closing and focus moves away.
            this.m_closing = true;
            // Turns a close without a chosen result into Cancel.
            this.judgeCloseButtonClicked();
        }

        /// <summary>
        /// 利用可能なカスタマイズ変数を指定されたキー名に一致して、GUIが表示されたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">AccessKeyPressedEventArgs</param>
        private void allItemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            // An access key moves keyboard focus to the selected row of the left list, or to its
            // first row when no container for the selection is found.
            setSelectedListBoxItemFocus(this.m_allItemListBox);
        }

        /// <summary>
        /// 設定済みのカスタマイズ変数を指定されたキー名に一致して、GUIが表示されたイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">AccessKeyPressedEventArgs</param>
        private void customizeItemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            // The same for the customize list; with no selection and at least one row, the first
            // row is selected and focused.
            setSelectedListBoxItemFocus(this.m_customizeItemListBox);
        }

        /// <summary>
        /// ListBoxが選択された時のイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void itemListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Button states are worked out from both lists, whichever list raised the event.
            if (this.m_allItemListBox.SelectedIndex == -1)
            {
                // Without a selection on the left there is nothing to add.
                this.m_addButton.IsEnabled = false;
            }
            else
            {
                // Any selection on the left makes Add available; duplicates are refused later, in
                // addCustomizeList.
                this.m_addButton.IsEnabled = true;
            }

            // The customize list's index decides whether Up, Down and Delete can act.
            int selectedIndex = this.m_customizeItemListBox.SelectedIndex;

            // With no row selected on the right, Delete, Up and Down all turn off, and the rules
            // below are skipped.
            if (this.m_customizeItemListBox.SelectedItems.Count == 0)
            {
                // These three buttons work on the selected customize row, so they are disabled
                // together.
                this.m_deleteButton.IsEnabled = false;
                this.m_upButton.IsEnabled = false;
                this.m_downButton.IsEnabled = false;

                // Returns early so the index rules below are not applied to -1.
                return;
            }

            // Row 0 cannot move up; the up handler's Insert at selectedIndex - 1 needs this.
            if (selectedIndex == 0)
            {
                // Example: a single row at index 0 disables both Up and Down, because that row is
                // also the last one.
                this.m_upButton.IsEnabled = false;
            }
            else
            {
                // Any row after the first can move up one place.
                this.m_upButton.IsEnabled = true;
            }

            // The last row cannot move down. Example: 3 rows with index 2 selected gives Up
            // enabled and Down disabled.
            if (selectedIndex == this.m_customizeItemListBox.Items.Count - 1)
            {
                // Keeps the down handler's Insert at selectedIndex + 1 within the list.
                this.m_downButton.IsEnabled = false;
            }
            else
            {
                // Any row before the last can move down one place.
                this.m_downButton.IsEnabled = true;
            }

            // A selected customize row always makes Delete available again.
            if (this.m_deleteButton.IsEnabled == false)
            {
                // Re-enables Delete after deleteCustomizeList turned it off for an emptied list.
                this.m_deleteButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// マウスの左クリックを押して行く時のイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void listBoxPreviewMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // The press position is taken relative to the list itself, which the move handler also
            // uses to measure the drag distance.
            Point start = e.GetPosition(sender as IInputElement);

            // The same handler serves both lists, so the sender decides which list's rows are
            // scanned.
            ItemsControl itemsControl = sender as ItemsControl;
            bool exists = false;
            // Only containers that have been generated are tested; for other indexes
            // ContainerFromIndex returns null and they are skipped.
            for (int i = 0; i < itemsControl.Items.Count; i++)
            {
                // Finds the row under the pointer by its IsMouseOver state, not by hit-testing
                // coordinates.
                ListBoxItem item = itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (item != null && item.IsMouseOver)
                {
                    // The index of the pressed row is kept so the move handler can select that row
                    // again before starting a drag.
                    exists = true;
                    this.m_mouseLeftDownIndex = i;
                    break;
                }
            }

            // A press outside every row leaves the point at DEFAULT_POINT, so the move handler
            // does not start a drag from it.
            if (exists)
            {
                //SelectionChangedイベントの影響を受けないように、マウスの座標情報のみ保存する
                this.m_mouseLeftDownPoint = start;
            }

            // For the customize list, the insertion index at the press becomes the scroller's
            // starting index; getInsertIndex returns -1 when no vertical scrollbar is found.
            if (sender == this.m_customizeItemListBox)
            {
                //定義済みのカスタマイズ変数を順番を変更する時のイベント処理
                int currentIndex = this.getInsertIndex(start, itemsControl);
                // This starting index is what the scroller later compares against as the pointer
                // moves.
                this.m_scroller.BeforeCurrentIndex = currentIndex;
            }
            else if (sender == this.m_allItemListBox)
            {
                // Drags from the left list start the scroller at index 0.
                this.m_scroller.BeforeCurrentIndex = 0;
            }
        }

        /// <summary>
        /// マウスの左クリックを離すのイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void listBoxPreviewMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button ends any pending drag; both markers go back to their idle
            // values.
            this.m_mouseLeftDownPoint = DEFAULT_POINT;
            // -1 makes the move handler return before doing any drag work.
            this.m_mouseLeftDownIndex = -1;

            // Stops auto-scroll in case a drag inside this window ended without a Drop or
            // DragLeave.
            this.m_autoScrollTimer.Stop();

            // マウスの選択Indexを保存した値をクリアされる
            this.m_doubleClickAllIndex = -1;
            // Clears the indexes kept after a double-click, so the move handler stops putting that
            // selection back.
            this.m_doubleClickCustomizeIndex = -1;
        }

        /// <summary>
        /// ListBoxで、マウスでダブルクリックイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void listBoxMouseDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the element under the pointer to the nearest Border; a click off any
            // element yields null, and the handler then does nothing.
            Border viewItem = getViewItem(e.MouseDevice.DirectlyOver as DependencyObject, typeof(Border)) as Border;
            if (viewItem == null)
            {
                // No Border above the pointer means the double-click was not on a row.
                return;
            }

            // Clears the press state so that the second click of the double-click cannot start a
            // drag.
            this.m_mouseLeftDownPoint = DEFAULT_POINT;
            // With the index at -1, the move handler returns before starting a drag.
            this.m_mouseLeftDownIndex = -1;
            // Only a Border whose DataContext is a row counts, so double-clicking empty space or a
            // scrollbar does nothing.
            if (viewItem.DataContext is ListBoxData
                && e.LeftButton == MouseButtonState.Pressed)
            {
                // Double-clicking a left row adds it to the customize list; double-clicking
                // anywhere else that holds a row deletes the selected customize row.
                if (e.Source.Equals(this.m_allItemListBox))
                {
                    // Adds after the selected customize row, and moves the left selection on to
                    // the next row.
                    this.addButtonClickEventHandler(sender, e);
                }
                else
                {
                    // Deletes the selected customize row, which may not be the row that was
                    // double-clicked.
                    this.deleteButtonClickEvetHandler(sender, e);
                }

                // The selections left by the add or delete are stored so that the move handler can
                // put them back while the button is still held.
                if (m_allItemListBox.SelectedIndex != -1)
                {
                    //ダブルクリックのイベント後で、左はIndex保存
                    this.m_doubleClickAllIndex = m_allItemListBox.SelectedIndex;
                }
                //右の選択されたItemのindex保存
                if (m_customizeItemListBox.SelectedIndex != -1)
                {
                    // The customize selection is stored the same way, for listBoxMouseMoveHandler
                    // to restore.
                    this.m_doubleClickCustomizeIndex = m_customizeItemListBox.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// マウスを移動するイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">MouseEventArgs</param>
        private void listBoxMouseMoveHandler(object sender, MouseEventArgs e)
        {
            // Only a left-button drag counts; if the right button is also held, nothing happens.
            if (e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released)
            {
                //もしIndexが-1なら、移動したら、マウスのDownを違うlist動かしたことになるので、
                //-1のままで反応しないです。
                if (DEFAULT_POINT.Equals(this.m_mouseLeftDownPoint))
                {
                    // While the button stays down after a double-click, any change of selection on
                    // either list is undone back to the indexes saved by
                    // listBoxMouseDoubleClickHandler.
                    if (m_doubleClickAllIndex != -1 //マウスは左クリック成功
                        && m_allItemListBox.SelectedIndex != m_doubleClickAllIndex)//リストの選択番号と左のItem番号が違う時
                    {
                        // Restores the left selection saved after the double-click.
                        m_allItemListBox.SelectedIndex = m_doubleClickAllIndex;
                    }
                    if (m_doubleClickCustomizeIndex != -1 //マウスは左クリック成功
                        && m_customizeItemListBox.SelectedIndex != m_doubleClickCustomizeIndex)//リストの選択番号と右のItem番号が違う時
                    {
                        // Restores the right selection saved after the double-click.
                        m_customizeItemListBox.SelectedIndex = m_doubleClickCustomizeIndex;
                    }
                    // No drag starts while the press point is DEFAULT_POINT.
                    return;
                }

                // The press landed on a row index that was not recorded, so there is no row to
                // drag.
                if (m_mouseLeftDownIndex == -1)
                {
                    // Nothing to drag when the press did not land on a row.
                    return;
                }

                // The same handler serves both lists; the cast finds which list is being dragged
                // from.
                ListBox listBox = sender as ListBox;

                //listBoxがNullか、数がIndex超えている場合はreturn
                if (listBox == null)
                {
                    // Only a ListBox sender can be dragged from.
                    return;
                }
                // The list may have shrunk since the press, for example after a delete, so a stale
                // index is ignored.
                if (m_mouseLeftDownIndex >= listBox.Items.Count)
                {
                    // Out of range; nothing to select or drag.
                    return;
                }

                // SelectedIndexに保存した値を設定
                if (this.m_mouseLeftDownIndex != listBox.SelectedIndex)
                {
                    // MouseDragするのため選択コレクション状態を保存した値を戻すのためイベントを変更を反対しない
                    listBox.SelectionChanged -= new SelectionChangedEventHandler(this.itemListBoxSelectionChanged);
                    // Selects the pressed row again so the row that is dragged is the one under
                    // the press, not one the selection moved to while the pointer was moving.
                    listBox.SelectedIndex = this.m_mouseLeftDownIndex;
                    ((ListBoxItem)listBox.ItemContainerGenerator.ContainerFromIndex(m_mouseLeftDownIndex)).Focus();

                    // The selection handler is attached again after the change, so later
                    // selections update the buttons as normal.
                    listBox.SelectionChanged += new SelectionChangedEventHandler(this.itemListBoxSelectionChanged);
                }
                // The current position, in the same coordinates as the stored press point.
                Point point = e.GetPosition(sender as IInputElement);

                // マウスの移動量
                Int32 x = Math.Abs(Convert.ToInt32(point.X - this.m_mouseLeftDownPoint.X));
                // Distances are rounded to whole units. Example: a move of 3 across and 1 down
                // stays below the system minimums and returns without dragging, when both minimums
                // are larger.
                Int32 y = Math.Abs(Convert.ToInt32(point.Y - this.m_mouseLeftDownPoint.Y));

                // システム値と比較し大きい以外DragDropの画面が出ないです。
                if ((x < SystemParameters.MinimumHorizontalDragDistance) && (y < SystemParameters.MinimumVerticalDragDistance))
                {
                    // Below both thresholds the move counts as a click, not a drag.
                    return;
                }

                // The drag carries the selected row, so there must be one.
                if (listBox.SelectedItem == null)
                {
                    // Nothing selected means nothing to carry.
                    return;
                }

                //ListBoxDataをドラッグ
                if (listBox == this.m_allItemListBox)
                {
                    // Left rows are offered under their own format so that the drop targets can
                    // tell a copy from the left list apart from a move within the customize list.
                    DataObject data = new DataObject(ALL_EDITNAMEITEM_DROP, listBox.SelectedItem);
                    // DoDragDrop runs until the drop finishes or is cancelled, so the reset
                    // further down happens only after the whole drag is over.
                    DragDrop.DoDragDrop(listBox, data,DragDropEffects.Copy);
                }
                else if(listBox == this.m_customizeItemListBox)
                {
                    // Customize rows are offered as a move; dropping one back on the left list
                    // removes it.
                    DataObject data = new DataObject(CUSTOMIZE_EDITNAMEITEM_DROP, listBox.SelectedItem);
                    // Allows only Move for rows dragged from the customize list.
                    DragDrop.DoDragDrop(listBox, data, DragDropEffects.Move);
                }

                // The press state is cleared so that further movement after the drop does not
                // start a second drag.
                this.m_mouseLeftDownPoint = DEFAULT_POINT;
                // With -1, later moves return early until the next press.
                this.m_mouseLeftDownIndex = -1;
            }
        }

        /// <summary>
        /// ドラッグ・イベントがドロップ先にはじめてde ListBoxにカーソルが入った場合のイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">DragEventArgs</param>
        private void listBoxDragEnterHandler(object sender, DragEventArgs e)
        {
            // Only the dialog's two private formats are accepted; any other dragged data shows no
            // effect.
            if (e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                // A left-list row is being dragged.
                if (e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP))
                {
                    // A left row cannot be dropped on the left list, and the marker is not shown
                    // there.
                    if (sender == this.m_allItemListBox)
                    {
                        // No drop effect is shown for a left row over its own list.
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        // Returns before any marker or timer is set up.
                        return;
                    }
                    else
                    {
                        // Over the customize list, a left row is added as a copy.
                        e.Effects = DragDropEffects.Copy;
                    }
                }
                else
                {
                    // Customize rows are always a move, over either list; the drop handler then
                    // decides between reorder and removal.
                    e.Effects = DragDropEffects.Move;
                }
                // Only the customize list shows the insertion marker and auto-scrolls.
                if (sender == this.m_customizeItemListBox)
                {
                    //マーカーが表示する時のごとに設定に戻る
                    double left = 2;
                    // The margins start at 2 on each side every time the drag enters, and are
                    // widened only when the vertical scrollbar is showing.
                    double right = 2;

                    //caseA：Scrollバーが表示方法：Visibility.Visibleの場合設定
                    if (this.CustomizeScrollViewer != null
                        && this.CustomizeScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                    {
                        // Example: with the scrollbar visible, the margin becomes left 7 and right
                        // 24 instead of 2 and 2, so the marker stays clear of the scrollbar.
                        right += 22;
                        // The left side also grows when the scrollbar is visible.
                        left += 5;
                    }

                    // Only the horizontal margins are set here; the vertical position comes from
                    // VerticalOffset in the drag-over handler.
                    this.Marker.Margin = new Thickness(left, 0, right, 0);
                    //他のListBoxItemのコレクションデータに隠さないように、ZIndexの設定必要あり
                    m_grid.Children.Add(Marker);
                    // The marker is added to the shared grid, not to the list, and a ZIndex of 1
                    // draws it above the rows it overlaps.
                    Marker.SetCurrentValue(Panel.ZIndexProperty, 1);
                    // 自動リサイズタイマー開始
                    this.m_autoScrollTimer.Start();
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            // Marking the event handled keeps the effect set here from being changed further along
            // the route.
            e.Handled = true;
        }

        /// <summary>
        /// ListBoxでDrag中しているイベント
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">DragEventArgs</param>
        private void listBoxDragOverHandler(object sender, DragEventArgs e)
        {
            // The same effect rules as on enter are applied again on every move, since WPF asks
            // for the effect on each DragOver.
            if (e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                // A left-list row is being dragged.
                if (e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP))
                {
                    // A left row over the left list shows no effect and no marker is moved.
                    if (sender == this.m_allItemListBox)
                    {
                        // No effect for a left row over its own list.
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        // Nothing further to do for this target.
                        return;
                    }
                    else
                    {
                        // A left row over the customize list is a copy.
                        e.Effects = DragDropEffects.Copy;
                    }
                }
                else
                {
                    // A customize row is a move over either list.
                    e.Effects = DragDropEffects.Move;
                }

                // Used for both lists; marker positioning below works from this list's rows.
                ItemsControl itemsControl = sender as ItemsControl;

                //もしList空の時、within listBox, marker to show it.
                if (itemsControl != null && itemsControl.Items.Count == 0)
                {
                    // An empty list has no row to measure from, so the marker is placed at a fixed
                    // offset of 7 near the top.
                    this.Marker.VerticalOffset = 7;
                }
                else
                {
                    //ListBoxが現在の先頭に表示される開始インデックスの場所を取得する
                    //次に、計算は「（新しく])マークする先頭より1行を移動するマウスのカーソルの位置の座標値 ÷ ListBoxItemの高さの理論値を計算する
                    Point current = e.GetPosition(itemsControl);
                    // getInsertIndex gives a value from 0 up to the row count, or -1 when no
                    // vertical scrollbar is found.
                    int index = this.getInsertIndex(current, itemsControl);

                    // maxIndex names the row whose container gives the marker's position.
                    int maxIndex = index;
                    // An index equal to the count means past the last row, which has no container,
                    // so the last row is measured instead.
                    if (index == itemsControl.Items.Count)
                    {
                        // Example: with 4 rows, index 4 measures row 3 and then places the marker
                        // one row height below that row's top.
                        maxIndex--;
                    }

                    //ListBoxのパラメータを取得する（マーカーを表示する場所を取得するため）
                    ListBoxItem item = itemsControl.ItemContainerGenerator.ContainerFromIndex(maxIndex) as ListBoxItem;
                    // Containers that have not been generated return null; the marker then keeps
                    // its last position.
                    if (item != null)
                    {
                        // Converts a point inside the row into the list's coordinates; its Y
                        // serves as the top edge of the row for the offsets below.
                        Point offsetPoint = item.TranslatePoint(new Point(itemsControl.Margin.Top, itemsControl.Margin.Left), itemsControl);

                        // A drop after the last row places the marker one item height below the
                        // last row's top.
                        if (index == itemsControl.Items.Count)
                        {
                            //最後のListBoxのItemの場合、ListBoxのすぐ下に、Marker表示する
                            this.Marker.VerticalOffset = offsetPoint.Y + this.ItemHeight + 0.5;
                        }
                        else if (this.m_customizeItemListBox.SelectedIndex == index)
                        {
                            //Drag中ListBoxItemの先頭の時、上にMarker表示する
                            this.Marker.VerticalOffset = offsetPoint.Y + 0.5 * (-1);
                        }
                        else
                        {
                            // Otherwise the marker sits half a unit below the top of the row at
                            // the insertion index.
                            this.Marker.VerticalOffset = offsetPoint.Y + 0.5;
                        }

                        // Auto-scroll applies only to the customize list, and only while its
                        // vertical scrollbar is visible.
                        if (sender == this.m_customizeItemListBox
                            && this.CustomizeScrollViewer != null
                            && this.CustomizeScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                        {
                            //マーカー自動清算動作設定を処理中しない場合
                            if (this.m_scroller.CurrentIndex != index)
                            {
                                // The scroller is retargeted only when the insertion index
                                // changes, so moves within the same row do not restart it.
                                this.m_scroller.CurrentIndex = index;
                                // The scrolling panel inside the viewer is found through the
                                // visual tree and given to the scroller as its target.
                                this.m_scroller.TargetScrollInfo = this.FindDependencyObjectWithIn(this.CustomizeScrollViewer, typeof(VirtualizingStackPanel)) as System.Windows.Controls.Primitives.IScrollInfo;
                                // The scroller also holds the viewer itself as its TargetView.
                                this.m_scroller.TargetView = this.CustomizeScrollViewer;

                                // ListItemControl頂点までの距離と最下部までの距離分空けて次のステータスに遷移
                                if (this.m_scroller.CheckAutoScrollEnabled())
                                {
                                    // The interval and Tag are changed under the same lock the
                                    // tick handler takes, so a tick reads both values after they
                                    // are set.
                                    lock (this.m_autoScrollTimer)
                                    {
                                        //ドラッグ・イベント発生する場合マーカーを移動する
                                        this.m_autoScrollTimer.Interval = this.m_scroller.Span;
                                        // The Tick handler reads the scroller from Tag; until it
                                        // is set, a tick does nothing.
                                        this.m_autoScrollTimer.Tag = this.m_scroller;
                                    }
                                    // Ticks go on at the scroller's span until the drag leaves,
                                    // drops, or the scroller reports that auto-scroll is no longer
                                    // enabled.
                                    this.m_autoScrollTimer.Start();
                                }
                                else
                                {
                                    // Stops scrolling once the insertion index moves out of the
                                    // zone where the scroller allows it.
                                    this.m_autoScrollTimer.Stop();
                                }

                            }
                        }
                    }
                }


            }
            else
            {
                // Other data formats are refused.
                e.Effects = DragDropEffects.None;
            }

            // Handled so that the effect chosen here is the one reported to the drag source.
            e.Handled = true;
        }

        /// <summary>
        /// ドロップ先マウスをListBoxに隔てて開始したドラッグ ドロップ操作イベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">DragEventArgs</param>
        private void listBoxDragLeaveHandler(object sender, DragEventArgs e)
        {
            // Only drags using the dialog's formats need any cleanup.
            if (e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                // A left row leaving the left list had no marker or timer, so only the effect is
                // cleared.
                if (sender == this.m_allItemListBox && e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP))
                {
                    // Nothing to remove for this case.
                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    // ListBoxからマーカー消される
                    this.m_grid.Children.Remove(this.Marker);

                    // 自動リサイズタイマー停止
                    this.m_autoScrollTimer.Stop();
                }
            }
            else
            {
                // Other data formats are refused.
                e.Effects = DragDropEffects.None;
            }

            // Handled so the effect does not change further along the route.
            e.Handled = true;
        }

        /// <summary>
        /// ドロップ先でドロップする場合のイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">DragEventArgs</param>
        private void listBoxDropHandler(object sender, DragEventArgs e)
        {
            // Drops carrying other formats change nothing, though the OK state below is still
            // checked again.
            if (e.Data.GetDataPresent(ALL_EDITNAMEITEM_DROP) || e.Data.GetDataPresent(CUSTOMIZE_EDITNAMEITEM_DROP))
            {
                // ListBoxからマーカー消される
                this.m_grid.Children.Remove(this.Marker);

                // 自動リサイズタイマー停止
                this.m_autoScrollTimer.Stop();
                // Clearing the Tag makes any tick already queued do nothing.
                this.m_autoScrollTimer.Tag = null;

                // -1 stays for drops on the left list, where no index is needed.
                int insertIndex = -1;

                // リソースされた変数Listに追加する
                if (sender == this.m_customizeItemListBox)
                {
                    // ドロップする場所を取得する
                    ItemsControl itemsControl = sender as ItemsControl;
                    // The drop position, in the customize list's coordinates.
                    Point current = e.GetPosition(itemsControl);
                    // The same index calculation the drag-over handler used to place the marker,
                    // so the row lands where the marker showed.
                    insertIndex = this.getInsertIndex(current, itemsControl);

                    // Copy means a left row being added; addCustomizeList refuses it when a row
                    // with the same name already exists.
                    if (e.Effects == DragDropEffects.Copy)
                    {
                        // The dragged data is read back in the left list's format; a row that is
                        // missing arrives as null, and addCustomizeList then shows its message.
                        this.addCustomizeList(e.Data.GetData(ALL_EDITNAMEITEM_DROP) as ListBoxData, insertIndex);
                    }

                    // Move means a customize row being reordered within the list.
                    if (e.Effects == DragDropEffects.Move)
                    {
                        // moveCustomizeList reads the dragged row from the drag data itself.
                        this.moveCustomizeList(e,insertIndex);
                    }
                }
                else if (e.Data.GetDataPresent(CUSTOMIZE_EDITNAMEITEM_DROP) && e.Effects == DragDropEffects.Move && this.m_allItemListBox == sender)
                {
                    //逆に動くがなければ、コレクション削除のみ
                    this.deleteCustomizeList();
                }
            }

            // Checked after every drop, because an add or a delete can change whether OK is
            // allowed.
            changeOKButtonEnabled();

            // Handled so no other handler acts on the same drop.
            e.Handled = true;
        }

        /// <summary>
        /// 自動スクロールタイマーのTickイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">EventArgs</param>
        private void autoScrollTimerTickHandler(object sender, EventArgs e)
        {
            // Takes the lock that the drag-over handler holds while it changes the interval and
            // Tag.
            lock (this.m_autoScrollTimer)
            {
                // The Tag holds the scroller, or null after a drop.
                MouseSelectionAutoScroller scroller = this.m_autoScrollTimer.Tag as MouseSelectionAutoScroller;
                // A null Tag, whether never set or cleared on drop, makes the tick do nothing.
                if (scroller != null)
                {
                    // One scroll step per tick; the interval set from the scroller's span sets the
                    // speed.
                    scroller.AutoScroll();
                }
            }
        }

        /// <summary>
        /// Combo選択イベント
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void connectValueComboBoxSelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // Before the dialog loads the source is null, and the caller's id list may not be set,
            // so a change then is ignored.
            Collection<ListBoxData> listDataCollection = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;

            // Both are needed, since updataCurrentButtonList clears the id list and loops over the
            // rows.
            if (this.m_currentItemList != null && listDataCollection != null)
            {
                //変数順番存在する場合上書き
                this.updataCurrentButtonList(listDataCollection);
            }
        }

        /// <summary>
        /// PresetTextBox文章変更するイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void presetTextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // While the input method is composing, the flag is true and rebuilds are skipped;
            // committing the text clears the flag in OnPreviewTextInput before the text reaches
            // the box.
            if (this.m_imeFlag)
            {
                // 日本語入力中のテキスト変更では、カスタマイズダイアログ内のListBoxが
                // 意図しない再描画が行われ、「パフォーマンスの劣化」、「IMEで入力してる
                // TextBoxの確定文字が表示されない」の問題が発生するため処理しない
                return;
            }

            // Once loaded, the customize list's source is the shared row collection.
            Collection<ListBoxData> listDataCollection = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;

            // Preset text goes into the preview wherever an Id 2 row appears, so the preview is
            // rebuilt on each committed change.
            if (this.m_currentItemList != null && listDataCollection != null)
            {
                //テキストボックスの文字変更して、変数順番存在する場合上書き
                this.updataCurrentButtonList(listDataCollection);
            }
            // A lone Id 2 row with blank text disables OK, so the state follows every edit.
            changeOKButtonEnabled();

        }


        /// <summary>
        /// フォーカスが変わるとき、入力された文字を認めるイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">KeyboardFocusChangedEventArgs</param>
        private void presetTextBoxLostKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Cancelを押しないでファイル名をチェックの影響を受けないようにチェックする
            if (e.NewFocus != null && !e.NewFocus.Equals(this.m_cancelButton) && !this.m_closing)
            {
                // Validation runs only when focus moves to another element in the window other
                // than Cancel, and not while the window is closing.
                if (!CDtOutputBarCheckCommon.CheckRestrict(this.m_presetTextBox.Text))
                {
                    //メッセージダイアログ「入力出来ない文字があります。",@"~'#%&*:<>?/\{|}\t\nを入力しました。」
                    CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData("MG_OTB_0133", "~\"#%&*:<>?/\\{|}\\t\\n", CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
                    // On a restricted character the text reverts to the value last given to
                    // PresetValue, and focus returns to the box.
                    this.m_presetTextBox.Text = m_defalutPresetValue;
                    // Focus goes back to the box so the user can correct the text.
                    this.m_presetTextBox.Focus();
                    // Skips the second check once the text has been restored.
                    return;
                }

                // The second restricted-character check runs only after the first one has passed.
                if (!CDtOutputBarCheckCommon.CheckRestrictChineseNumeralZero(this.m_presetTextBox.Text))
                {
                    //メッセージダイアログ「入力出来ない文字があります。 入力した文字：",@"〇"」
                    CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData("MG_OTB_0133", "〇", CDtBrowserErrorCodeManager.Instance.GetProperty("031")));
                    // The same restore as above for the second check.
                    this.m_presetTextBox.Text = m_defalutPresetValue;
                    // Focus goes back to the box here as well.
                    this.m_presetTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// テキスト合成完了後に発生するイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">TextCompositionEventArgs</param>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A finished composition clears the flag, so the text change that follows rebuilds the
            // preview.
            this.m_imeFlag = false;
        }

        /// <summary>
        /// テキスト合成開始時に発生するイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">TextCompositionEventArgs</param>
        private void OnPreviewTextInputStart(object sender, TextCompositionEventArgs e)
        {
            // Start of a composition: text changes are ignored until the composition ends.
            this.m_imeFlag = true;
        }

        /// <summary>
        /// テキスト合成中に発生するイベント処理
        /// </summary>
        /// <param name="sender">処理の送信者</param>
        /// <param name="e">TextCompositionEventArgs</param>
        private void OnPreviewTextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            // 合成文字列が空の場合、IME入力終了とみなす
            if (e.TextComposition.CompositionText.Length == 0)
            {
                // An empty composition counts as the end of input, so later text changes are
                // handled again.
                this.m_imeFlag = false;
            }
        }

        /// <summary>
        /// 利用可能カスタマイズ変数Collectionを設定
        /// </summary>
        /// <param name="i_avaliableItemList">利用可能カスタマイズ変数Collection</param>
        public void SetAvaliableItemList(Dictionary<int, string> i_avaliableItemList)
        {
            // The dictionary is kept as given and read in windowLoadedEventHandler, so it must be
            // set before the window loads.
            this.m_availableItemList = i_avaliableItemList;
        }

        /// <summary>
        /// 変数設定済み連結文字Collectionを設定
        /// </summary>
        /// <param name="i_connectValueList">変数設定済み連結文字Collection</param>
        public void SetConnectValueList(Collection<string> i_connectValueList)
        {
            // The separators listed here become the combo box's items when the dialog loads.
            this.m_connectItemList = i_connectValueList;
        }

        /// <summary>
        /// 編集名Collectionを設定
        /// </summary>
        /// <param name="i_currentItemList">編集名Collection</param>
        public void SetCurrentItemCollection(Collection<int> i_currentItemList)
        {
            // The collection is kept by reference; the dialog clears and refills this same object,
            // so the caller sees the new ids without reading CurrentItemCollection.
            this.m_currentItemList = i_currentItemList;
        }

        #region ===== カスタマイズ変数行追加 =====

        /// <summary>
        /// カスタマイズ変数行追加を行うメソッドです.
        /// </summary>
        /// <param name="i_addData">追加するListBoX要素</param>
        /// <param name="i_insertIndex">追加される位置インデックス</param>
        private void addCustomizeList(ListBoxData i_addData, int i_insertIndex)
        {
            //リソースされたListに追加する
            //可用カスタマイズ変数から変数を選択して、定義済カスタマイズ変数ListBoxに追加する時にチェックする
            if (i_addData != null && this.checkAddToolBarItem(i_addData))
            {
                // カスタマイズ変数を追加
                ListBoxData data = new ListBoxData();
                // A new row is copied from the given one, so the two lists never share a row
                // object.
                data.Name = i_addData.Name;
                // The copy keeps the same id, which selects what updataCurrentButtonList appends.
                data.Id = i_addData.Id;

                // The count is read before the insert.
                int count = this.m_customizeItemListBox.Items.Count;
                // An index inside the list inserts there; -1 or an index at or past the end
                // appends. Example: with 3 rows, index 3 appends as row 3, and index 1 inserts
                // before the old row 1.
                if (i_insertIndex < count && i_insertIndex != -1)
                {
                    // The shared collection is the customize list's ItemsSource, so the rebuild
                    // below sees the new row before the source is reset.
                    this.m_currentEditNameDataCollection.Insert(i_insertIndex, data);
                }
                else
                {
                    // カスタマイズ変数末位追加
                    this.m_currentEditNameDataCollection.Add(data);
            }

                //カスタマイズ変数連結値を設定する
                //適用ボタンはない、追加・順序を詰め替えるときなら、リアルタイムに反映する
                this.updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
                //更新したCurrentEditNameDataCollectionを画面に反映更新する
                this.m_customizeItemListBox.ItemsSource = null;
                // Setting the same collection again, after clearing the source, makes the list
                // show the change, since Collection<T> sends no notifications.
                this.m_customizeItemListBox.ItemsSource = this.m_currentEditNameDataCollection;
                // Scrolls the new row into view, including when it was appended below the visible
                // rows.
                this.m_customizeItemListBox.ScrollIntoView(data);
                // An append made with no selection, index -1, leaves the customize selection
                // unchanged.
                if (i_insertIndex != -1)
                {
                    // Selects the new row; for an append at the end this index equals the new last
                    // position.
                    this.m_customizeItemListBox.SelectedIndex = i_insertIndex;
                    // Focus moves only if the list already held keyboard focus.
                    if (m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        // Puts focus on the newly selected row.
                        setSelectedListBoxItemFocus(this.m_customizeItemListBox);
                    }
                }

                // The left selection moves to the next variable so that repeated adds work down
                // the list; on the last row it stays where it is.
                if (this.m_allItemListBox.SelectedIndex + 1 < this.m_allItemListBox.Items.Count)
                {
                    // Advances the left selection by one.
                    this.m_allItemListBox.SelectedIndex = this.m_allItemListBox.SelectedIndex + 1;
                    // Focus moves only if the left list already held keyboard focus.
                    if (m_allItemListBox.IsKeyboardFocusWithin)
                    {
                        // Keeps keyboard focus on the advanced left row.
                        setSelectedListBoxItemFocus(this.m_allItemListBox);
                    }
                    // Keeps the advanced left row in view.
                    this.m_allItemListBox.ScrollIntoView(this.m_allItemListBox.SelectedItem);
                }
            }
            else
            {
                //メッセージダイアログ「同名カスタム変数の追加はできません。」表示する
                CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData("MG_OTB_0134", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
            }
        }
        #endregion

        #region ===== カスタマイズ変数行削除 =====

        /// <summary>
        /// 定義済カスタマイズ変数行を削除するメソッドです
        /// </summary>
        private void deleteCustomizeList()
        {
            //リソースされたListに追加する
            int selectedIndex = this.m_customizeItemListBox.SelectedIndex;

            // With no rows there is nothing to remove, so the method does nothing, including the
            // rebuild.
            if (this.m_customizeItemListBox.HasItems)
            {
                // The source is the shared row collection, changed in place.
                Collection<ListBoxData> listData = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
                // With nothing selected this is null; Remove then finds no row and the list stays
                // the same.
                ListBoxData selectedValue = this.m_customizeItemListBox.SelectedItem as ListBoxData;
                //要素削除
                listData.Remove(selectedValue);

                //変更更新再設定
                this.m_customizeItemListBox.ItemsSource = null;
                // Resetting the source makes the list show the removal.
                this.m_customizeItemListBox.ItemsSource = listData;

                //要素削除後、多数処理
                if (selectedIndex < this.m_customizeItemListBox.Items.Count)
                {
                    //削除前のSelectedIndexを保存したlength超えてなければ
                    //その位置を設定する
                    this.m_customizeItemListBox.SelectedIndex = selectedIndex;
                    // Focus moves only if the list already held keyboard focus.
                    if (m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        // Focuses the row now selected after the removal.
                        setSelectedListBoxItemFocus(this.m_customizeItemListBox);
                    }
                }
                else if (selectedIndex - 1 != -1)
                {
                    //末尾の要素を削除した場合、削除後、最後1個の選択するようにする
                    this.m_customizeItemListBox.SelectedIndex = selectedIndex - 1;
                    // Example: removing the last of 4 rows (index 3) selects index 2; removing
                    // index 1 of 4 keeps index 1, which is now the next row.
                    if (m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                        // Focuses the newly selected previous row.
                        setSelectedListBoxItemFocus(this.m_customizeItemListBox);
                }
                }
                else if (selectedIndex - 1 == -1)
                {
                    // ListBoxにカスタム変数が一つもなくなる場合、削除ボタンが不活性にする
                    this.m_deleteButton.IsEnabled = false;
                }

                //カスタマイズ変数連結値を設定する
                //定義済置くと選択ボタンはない、追加・順序を詰め替えるときなら、リアルタイムに反映する
                this.updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);

            }
        }
        #endregion

        #region ===== カスタマイズ変数行移動 =====

        /// <summary>
        /// 定義済カスタマイズ変数行を移動するメソッドです
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        /// <param name="insertIndex">ドロップするインデックス</param>
        private void moveCustomizeList(DragEventArgs e, int insertIndex)
        {
            // The moved row comes from the drag data, not from the list's selection.
            ListBoxData moveData = e.Data.GetData(CUSTOMIZE_EDITNAMEITEM_DROP) as ListBoxData;
            if (moveData == null)
            {
                // No row of the customize format in the data, so nothing moves.
                return;
            }            

            // The dragged row is the selected one, because the move handler selected the pressed
            // row before starting the drag.
            int selectedIndex = this.m_customizeItemListBox.SelectedIndex;
            
            //IndexはドラッグするItemのIndexと一緒にいる場合、移動できないのでそのままにしでも結構です。
            if((selectedIndex == insertIndex) || (selectedIndex == (insertIndex - 1)))
            {
                // Dropping just above or just below the dragged row would leave it in place.
                // Example: with row 2 selected, an index of 2 or 3 changes nothing.
                return;
            }

            //下へ移動する場合、マウスDown位置でドラッグしてUpからマウスUpの位置で、ドロップ
            if ( selectedIndex < insertIndex)
                {
                //1、ItemをキープInsert、真ドラックのItemIndex
                    insertIndex -= 1;
                    }

            //2、ドラックされた決定するから、ドラッグしたのは削除必要です。
            this.deleteCustomizeList();

            //挿入する位置がItemCountを超える場合、Itemにない状況になりますので、Countとして統一する
            if(this.m_customizeItemListBox.Items.Count < insertIndex)
            {
                // After the delete the list is one row shorter, so an index past the end is
                // clamped to the new count, which appends.
                insertIndex = this.m_customizeItemListBox.Items.Count;
            }

            // The row is copied before it is put back.
            ListBoxData data = new ListBoxData();
            // The copy keeps the dragged row's name.
            data.Name = moveData.Name;
            // The copy keeps the dragged row's id.
            data.Id = moveData.Id;
     
            // The count after the delete decides between insert and append.
            int count = this.m_customizeItemListBox.Items.Count;
            // An index inside the list inserts there; otherwise the row goes to the end.
            if (insertIndex < count && insertIndex != -1)
            {
                // Example: rows [A, B, C, D, E], drag B to index 4 (before E); the index becomes
                // 3, and deleting B then inserting at 3 gives [A, C, D, B, E].
                this.m_currentEditNameDataCollection.Insert(insertIndex, data);
            }
            else
            {
                // ドロップされるの帰属List内以外場合、Items末位追加
                this.m_currentEditNameDataCollection.Add(data);
            }

        
        //変数IDリストを更新する
        this.m_currentItemList.Clear();

            // The caller's id list is rebuilt directly from the new row order.
            foreach (ListBoxData value in this.m_currentEditNameDataCollection)
            {
                // Each row adds its id, so the ids follow the rows in order.
                this.m_currentItemList.Add(value.Id);
            }

        //更新したCurrentEditNameDataCollectionを画面に反映更新する
            this.m_customizeItemListBox.ItemsSource = null;
            // Resetting the source makes the list show the new order.
            this.m_customizeItemListBox.ItemsSource = this.m_currentEditNameDataCollection;
            // Keeps the moved row in view.
            this.m_customizeItemListBox.ScrollIntoView(data);
            // Selection follows the moved row unless the index is -1.
            if (insertIndex != -1)
            {
                // Selects the row at its new position.
                this.m_customizeItemListBox.SelectedIndex = insertIndex;
                // Focus moves only if the list already held keyboard focus.
                if (m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    // Focuses the moved row.
                    setSelectedListBoxItemFocus(this.m_customizeItemListBox);
                }
        }

        //カスタマイズ変数連結値を設定する
        //定義済ボタンと定義済カスタマイズ変数Collectionを渡す
        this.updataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>);
        }

        #endregion

        #region ===== 共通 =====

        /// <summary>
        /// 閉じるボタンを押すかどうかを判断するためのメソッド
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            //ダイアログの「閉じる」ボタン押して戻り値設定しない
            //デフォルト値にしてCancelになる
            if (DtBrowserDialogResult.None.Equals(this.Result))
        {
                // Any close that leaves the result at None, such as from the title bar, is
                // reported as Cancel; OK and Cancel set by the buttons are kept.
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// 追加したい要素が既にListBoxの中に存在するか否かをチェックするメソッド
        /// </summary>
        /// <param name="i_checkData">追加した要素</param>
        /// <returns>true：要素が存在しない、false：要素が存在する</returns>
        private bool checkAddToolBarItem(ListBoxData i_checkData)
        {
            // Duplicates are found by display name, not by id, so two placeholder rows with the
            // same name also count as duplicates.
            Collection<ListBoxData> listData = this.m_customizeItemListBox.ItemsSource as Collection<ListBoxData>;
            // When the list or the row is null, no check happens and the method returns true.
            if (listData != null && i_checkData != null)
            {
            // Goes through the customize rows one by one.
            foreach (ListBoxData data in listData)
            {
                // Equals on the names is exact and case-sensitive.
                if (data.Name.Equals(i_checkData.Name))
                {
                    // A row with the same name is already present, so the add is refused.
                    return false;
                }
            }
            }

            // No matching name was found, or there was nothing to compare against.
            return true;
        }

        /// <summary>
        /// ListItemの処理するためのメソッド
        /// </summary>
        /// <param name="i_parent">ListBox状態名</param>
        /// <param name="i_type">パラメータタイプ</param>
        /// <returns>ListItemデータ</returns>
        private static object getViewItem(DependencyObject i_parent, Type i_type)
        {
            // Climbs the visual tree from the given element until an instance of the type is
            // found, or null at the root.
            while (i_parent != null)
            {
                // The starting element itself is also checked, so a direct hit on a Border returns
                // it.
                if (i_type.IsInstanceOfType(i_parent))
                {
                    // Stops at the first matching ancestor.
                    break;
                }

                // VisualTreeHelper.GetParent throws InvalidOperationException for an element that
                // is not a Visual or Visual3D, which ends the search with null.
                try
                {
                // Moves one level up the visual tree.
                i_parent = VisualTreeHelper.GetParent(i_parent);
                }
                catch (System.InvalidOperationException)
                {
                    // Returns null when the climb cannot go on.
                    i_parent = null;
                    // Ends the search with no match.
                    break;
                }
            }

            // The matching element, or null when none was found.
            return i_parent;
        }


        /// <summary>
        /// 選択されたListBoxItemにフォーカスを設定する
        /// </summary>
        /// <param name="i_listBox">ListBoxデータ</param>
        private static void setSelectedListBoxItemFocus(ListBox i_listBox)
        {
            // A null list is ignored.
            if (i_listBox == null)
            {
                // Nothing to focus.
                return;
            }

            // Forces layout so containers exist for the rows just set or selected; without this,
            // ContainerFromItem can return null right after an ItemsSource reset.
            i_listBox.UpdateLayout();

            //コンテナ生成が完了していない場合は処理しない
            if (i_listBox.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                // Containers are not ready yet, so focusing is skipped rather than trying an item
                // that has none.
                return;
            }

            // The container that will receive focus.
            ListBoxItem itemForcus = null;

            // The selected row is focused first when it has a container.
            if (i_listBox.SelectedItem != null)
            {
                // The container of the selected row, if one has been generated.
                itemForcus = (ListBoxItem)i_listBox.ItemContainerGenerator.ContainerFromItem(i_listBox.SelectedItem);

                // A selected row without a container falls through to the first-row fallback
                // below.
                if (itemForcus != null)
                {
                    // Gives keyboard focus to the selected row.
                    itemForcus.Focus();
                    // Done; the first-row fallback is not needed.
                    return;
                }
            }

            // Fallback: scroll to and focus the first row, and select it, so the selection changes
            // as well as the focus.
            if (i_listBox.Items.Count > 0)
            {
                // The fallback works only for lists whose source is a Collection<ListBoxData>.
                Collection<ListBoxData> itemsource = i_listBox.ItemsSource as Collection<ListBoxData>;
                // Any other source type skips the fallback.
                if (itemsource != null)
                {
                    // Scrolling first makes the first row's container exist when the list was
                    // scrolled away from it.
                    i_listBox.ScrollIntoView(itemsource[0]);

                    // The first row's container after scrolling.
                    itemForcus = i_listBox.ItemContainerGenerator.ContainerFromItem(itemsource[0]) as ListBoxItem;
                    // No container for the first row means nothing is focused.
                    if (itemForcus != null)
                    {
                        // Focuses the first row.
                        itemForcus.Focus();
                        // Selecting row 0 also fires the selection handler, which updates the
                        // buttons.
                        i_listBox.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 挿入位置インデックスを取得する
        /// </summary>
        /// <param name="i_currentPoint">current Point</param>
        /// <param name="i_itemsControl">item control</param>
        /// <returns>insert index</returns>
        private int getInsertIndex(Point i_currentPoint, ItemsControl i_itemsControl)
        {
            // The vertical scrollbar is always taken from the customize list, whichever list is
            // passed in; its Value is added to the visible row number.
            ScrollBar bar = this.FindDependencyObjectWithIn(this.m_customizeItemListBox, typeof(ScrollBar), ScrollBar.OrientationProperty, Orientation.Vertical) as ScrollBar;

            // No vertical scrollbar found, so the method returns -1.
            if (bar == null)
            {
                // 縦スクロールバーなし
                return -1;
            }

            // The row count sets the upper bound of the result.
            int itemCounter = i_itemsControl.Items.Count;

            // マウスのカーソルの位置の座標値 ÷ ListBoxItemの高さの理論値を計算して、
            // 現在の先頭（ScrollBar.Value）分ずらした値をIndexとする
            int index = Convert.ToInt32(Math.Round(i_currentPoint.Y / this.ItemHeight)) + Convert.ToInt32(bar.Value);

            // Negative results, from positions above the list, clamp to 0.
            if (index < 0)
            {
                // Clamps to the first row.
                return 0;
            }

            // Example: Y 50 with ItemHeight 24 gives 50 / 24 = 2.08, rounded to 2; with the bar at
            // 3 that is 5, and with 4 rows the result clamps to 4. Math.Round rounds halves to
            // even, so 36 / 24 = 1.5 gives 2 and 60 / 24 = 2.5 also gives 2.
            if (index >= itemCounter)
            {
                // An index equal to the count means after the last row.
                return itemCounter;
            }

            // An index within the list.
            return index;
        }

        /// <summary>
        /// ListItemの指定されたTypeの処理するためのメソッド
        /// </summary>
        /// <param name="iDependObject">DependencyObject</param>
        /// <param name="type">Type</param>
        /// <returns>ListItemデータ</returns>
        private DependencyObject FindDependencyObjectWithIn(DependencyObject iDependObject, Type type)
        {
            // The same search with no property filter: the first descendant of the type is
            // returned.
            return this.FindDependencyObjectWithIn(iDependObject, type, null, null);
        }

        /// <summary>
        /// ListItemのパラメータを取得する 
        /// </summary>
        /// <param name="iDependObject">DependencyObject</param>
        /// <param name="type">Type</param>
        /// <param name="property">DependencyProperty</param>
        /// <param name="value">Object</param>
        /// <returns>DependencyObject</returns>
        private DependencyObject FindDependencyObjectWithIn(DependencyObject iDependObject, Type type, DependencyProperty property, object value)
        {
            // Depth-first, in child order: each child is tested before its own children, and the
            // first match anywhere is returned.
            DependencyObject dependObject = null;

            // The number of visual children at this level.
            int count = VisualTreeHelper.GetChildrenCount(iDependObject);
            // Children are visited in visual order.
            for (int i = 0; i < count; i++)
            {
                // The child being tested.
                DependencyObject target = VisualTreeHelper.GetChild(iDependObject, i);

                // Type matches are tested first; with a property given, the value must also match.
                if (type.IsInstanceOfType(target))
                {
                    // A property is given, so its value must also match.
                    if (property != null)
                    {
                        // The child's current value is compared with Equals. Example: a ScrollBar
                        // whose Orientation is Vertical matches the request from getInsertIndex,
                        // while a horizontal one does not.
                        if (target.GetValue(property).Equals(value))
                        {
                            // A type and property match.
                            return target;
                        }
                    }
                    else
                    {
                        // A type match with no property filter.
                        return target;
                    }
                }

                // Only children that have their own children are searched further.
                if (VisualTreeHelper.GetChildrenCount(target) != 0)
                {
                    // The search goes down into the child's subtree.
                    dependObject = this.FindDependencyObjectWithIn(target, type, property, value);
                    // A null result fails IsInstanceOfType, so the loop goes on to the next child.
                    if (type.IsInstanceOfType(dependObject))
                    {
                        // A match deeper in the tree.
                        return dependObject;
                    }
                }
            }
            // Null when nothing in the subtree matched; the recursion never returns an element
            // that does not match.
            return dependObject;
        }

        /// <summary>
        /// カスタマイズ連結値を設定する
        /// </summary>
        /// <param name="i_updataButtonList">帳票のファイル名関連のCollection</param>
        private void updataCurrentButtonList(Collection<ListBoxData> i_updataButtonList)
        {
            // The caller's id list is cleared and refilled here, so it always follows the rows
            // passed in.
            this.m_currentItemList.Clear();
            // Setting Text to null leaves an empty text box; the name is then built by appending
            // each part.
            this.m_customizeFileNameTextBox.Text = null;

            // firstFlag puts the separator before every part except the first.
            bool firstFlag = false;

            //変数後連結文字が選択された記号を設定する
            string connectString = null;

            //コンボボックスの選択に応じて連結文字を決める
            switch (this.m_connectValueComboBox.SelectedIndex)
            {
                // Combo position 0 joins parts with a hyphen.
                case 0:
                // The hyphen separator.
                connectString = "-";
                    // Hyphen chosen.
                    break;
                // Position 1 joins with an underscore.
                case 1:
                // The underscore separator.
                connectString = "_";
                    // Underscore chosen.
                    break;
                // Position 2 joins with a single space.
                case 2:
                // The space separator.
                connectString = " ";
                    // Space chosen.
                    break;
                // Any other index, including -1, leaves the separator null, and appending null
                // adds nothing, so the parts run together.
                default:
                    // No separator.
                    break;
                }

            // Rows are handled in list order, so the on-screen order sets both the id order and
            // the name.
            foreach (ListBoxData listData in i_updataButtonList)
                {
                // Every row's id is added, including 0 for placeholders and ids with no case
                // below.
                this.m_currentItemList.Add(listData.Id);

                    // Adds the separator before every part but the first; a row with an id outside
                    // 0 to 3 still gets one before it.
                    if (firstFlag)
                    {
                    // Puts the separator between parts.
                    this.m_customizeFileNameTextBox.Text += connectString;
                    }

                // 変数IDに応じてファイル名を連結する
                switch (listData.Id)
                {
                    // ホストのファイル名と帳票のファイル名
                    case 0:
                    // Ids 0 and 1 both append the row's display name, which for Id 0 is the
                    // placeholder text.
                    case 1:
                        // Appends the display name as shown.
                        this.m_customizeFileNameTextBox.Text += listData.Name;
                        // Name appended.
                        break;
                    // 文字列入力値
                    case 2:
                        // Id 2 appends the preset text, trimmed. Example: ids [1, 2, 3], position
                        // 1, a row named "Report", preset " abc " and account name "user" give
                        // "Report_abc_user".
                        this.m_customizeFileNameTextBox.Text += this.m_presetTextBox.Text.Trim();
                        // Preset text appended.
                        break;
                    // ユーザー名
                    case 3:
                        // Id 3 appends the account name of the user running the process.
                        this.m_customizeFileNameTextBox.Text += Environment.UserName;
                        // Account name appended.
                        break;
                }

                // Every part after this one gets a separator in front.
                firstFlag = true;
            }
        }

        /// <summary>
        /// OKボタンの状態を変更する 
        /// </summary>
        private void changeOKButtonEnabled()
        {
            //OKボタン不活性にする条件：
            //カスタマイズ設定テキストかつファイル名項目が空の場合
            if (this.m_customizeItemListBox.Items.Count == 0)
            {
                //変数空になる場合不活性にして
                this.m_okButton.IsEnabled = false;
            }
            else if (this.m_customizeItemListBox.Items.Count == 1)
            {
                //もし変数が１個あるの場合、文字テキストボックスを判定する
                if ((this.m_customizeItemListBox.Items[0] as ListBoxData).Id == 2
                    && string.IsNullOrEmpty(this.m_presetTextBox.Text.Trim()))
                {
                    // One row, a text-input row (Id 2), with blank preset text would give an empty
                    // name, so OK is off. Example: preset "  " trims to empty.
                    this.m_okButton.IsEnabled = false;
                }
                else
                {
                    // One row of any other id, or a text-input row with text, can be confirmed.
                    this.m_okButton.IsEnabled = true;
                }
            }
            else
            {
                // With two or more rows OK stays on, even when the preset text is blank.
                this.m_okButton.IsEnabled = true;
            }
        }
        #endregion
    }
}
