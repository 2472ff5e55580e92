/*
 * Implements a dialog for editing a toolbar's button list. The caller passes in the available
 * buttons, the IDs that cannot be added, and the default and current ID lists through the Set
 * methods, then opens the dialog with ShowDialog. On load, two lists are built: the left list
 * holds a separator followed by every addable button, and the right list holds the current
 * toolbar. Edits to the right list come from the Add, Delete, Up and Down buttons, double-clicks,
 * and drag and drop between the lists; each edit updates m_currentToolBarDataCollection, rewrites
 * the caller's current ID list and raises a change event. Drag state lives in the mouse-down point
 * and index fields, a marker shows the drop slot, and a timer drives auto-scroll. Export writes
 * the chosen button IDs and some OutputBar setting files into an export package.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Collections.Generic;

using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// ツールバーカスタマイズダイアログクラス
    /// </summary>
    public partial class CDtToolBarCustomizeDialog
    {
        #region フィールド
        /// <summary>
        /// 現在ツールバーに格納されているボタンのリスト
        /// </summary>
        private Collection<CDtListBoxData> m_currentToolBarDataCollection;
        /// <summary>
        /// マウスの左ボタンが押された位置
        /// </summary>
        private Point m_mouseLeftDownPoint = CDtDefines.DEFAULT_POINT;
        /// <summary>
        /// リストボックスの位置を示すマーカー
        /// </summary>
        private CDtMarker m_marker;
        /// <summary>
        /// マウスの左ボタンが押されたアイテムのインデックス
        /// </summary>
        private int m_mouseLeftDownIndex = -1;
        /// <summary>
        /// 自動スクロールを行うタイマー
        /// </summary>
        private DispatcherTimer m_autoScrollTimer = new DispatcherTimer();
        /// <summary>
        /// ContainerHeight値(フォントサイズ等)を取得できる前に
        /// Drag&Dropすると値が取得出来ないため値を保持しておく
        /// </summary>
        private double m_itemHeight = 0;
        /// <summary>
        /// 二重クリック対策：二重クリック(move)していたら、all側のListBoxIndexIDを保持します
        /// </summary>
        private int m_doubleClickAllIndex = -1;
        /// <summary>
        /// 二重クリック対策：二重クリック(move)していたら、Customize側のListBoxIndexIDを保持します
        /// </summary>
        private int m_doubleClickCustomizeIndex = -1;
        /// <summary>
        /// ドラッグ移動止める自動スクロールクラス
        /// </summary>
        private CDtMouseSelectionAutoScroller m_scroller;
        /// <summary>
        /// カスタマイズボタンリスト
        /// </summary>
        private Dictionary<string, CDtToolBarCustomizeData> m_availableButtonList;
        /// <summary>
        /// デフォルトのボタンリスト
        /// </summary>
        private Collection<string> m_defaultButtonList;
        /// <summary>
        /// ツールバーに現在表示しているボタンリスト
        /// </summary>
        private Collection<string> m_currentButtonList;
        /// <summary>
        /// 追加できないツールバーボタンのIdリスト
        /// </summary>
        private IList<string> m_notAddableButtonIDList;
        #endregion

        #region プロパティ
        /// <summary>
        /// カスタマイズリストボックスに配置したScrollViewerコントロールプロパティを取得します
        /// </summary>
        internal ScrollViewer CustomizeScrollViewer
        {
            // Walks the visual tree of the right list on every access rather than caching the
            // result. The as cast yields null when no ScrollViewer is returned, and every caller
            // checks for null before use.
            get
            {
                return CDtToolBarDialogUtility.FindDependencyObjectWithIn(this.m_customizeItemListBox, typeof(ScrollViewer)) as ScrollViewer;
            }
        }

        /// <summary>
        /// マーカープロパティ
        /// </summary>
        internal CDtMarker Marker
        {
            get
            {
                // The marker is created on first use and reused afterwards. Its line width is the
                // right list's ActualWidth minus its left and right margins, so a 200-wide list
                // with 5 and 5 margins gives 190. dialogSizeChangedEventHandler keeps this width
                // current when the dialog is resized.
                if (null == this.m_marker)
                {
                    this.m_marker = new CDtMarker();
                    this.m_marker.HorizontalAlignment = HorizontalAlignment.Center;
                    this.m_marker.LineWidth = this.m_customizeItemListBox.ActualWidth - this.m_customizeItemListBox.Margin.Left - this.m_customizeItemListBox.Margin.Right;
                }
                return this.m_marker;
            }
        }

        /// <summary>
        /// リストの1つ要素を識別する高さ プロパティ
        /// </summary>
        internal double ItemHeight
        {
            get
            {
                // Zero means the height has not been measured yet. windowContentRendered normally
                // fills the cache after the first render. A drag that starts before then measures
                // the height here instead, and a zero result is measured again on the next access.
                if (this.m_itemHeight == 0)
                {
                    this.m_itemHeight = CDtToolBarDialogUtility.GetItemHeight(this.m_allItemListBox);
                }
                return this.m_itemHeight;
            }
        }

        /// <summary>
        /// 初期状態のボタンリスト プロパティ
        /// </summary>
        public Collection<string> DefaultButtonList
        {
            // Returns the same collection reference passed to SetDefaultButtonList; the Initialize
            // button reads it to rebuild the right list.
            get { return this.m_defaultButtonList; }
        }

        /// <summary>
        /// カレントボタンリスト プロパティ
        /// </summary>
        public Collection<string> CurrentButtonList
        {
            // Returns the reference given to SetCurrentButtonList. This is the collection passed
            // to UpdataCurrentButtonList after each add, delete, move, reorder or reset, so the
            // caller reads the edited ID order from it.
            get { return this.m_currentButtonList; }
        }

        /// <summary>
        /// ボタン名の表示 プロパティ
        /// </summary>
        public System.Windows.Visibility ButtonNameVisibility { get; set; }

        /// <summary>
        /// メッセージキャプション名 プロパティ
        /// </summary>
        public string MessageCaption { get; set; }

        /// <summary>
        /// 上部表示フラグのプロパティ
        /// </summary>
        public bool ShowQuickAccessToolBarOnTop { get; set; }

        /// <summary>
        /// 下部ボタンサイズフラグのプロパティ
        /// </summary>
        public bool QuickAccessToolBarItemBottomImageSizeIsLarge { get; set; }

        #endregion

        #region イベント
        /// <summary>
        /// ツールバー変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> Add;
        /// <summary>
        /// ツールバー変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> Deleted;
        /// <summary>
        /// ツールバー変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> OrderChanged;
        /// <summary>
        /// ツールバー変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> ButtonNameVisibilityChanged;
        /// <summary>
        /// ツールバー変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> ShowQuickAccessToolBarOnTopChanged;
        /// <summary>
        /// ツールバー変更通知イベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> QuickAccessToolBarItemBottomImageSizeChanged;
        /// <summary>
        /// ツールバー初期化通知のイベントハンドラ
        /// </summary>
        public event EventHandler<CDtDialogEventArgs> ToolbarInitialized;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="CDtToolBarCustomizeException">
        /// ダイアログの初期化に失敗した場合にスローされます。
        /// </exception>
        public CDtToolBarCustomizeDialog()
        {
            // Any failure during setup is logged and rethrown as CDtToolBarCustomizeException. The
            // exception carries ex.Message and ex.InnerException together with the fixed arguments
            // "UTB" and 1.
            try
            {
                // The function-start entry is paired with the function-end entry in the finally
                // block, so the end is logged even when construction throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //ToolTip用のGlossary追加
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");
                //コンポーネントの初期化
                this.InitializeComponent();
                //ウィンドウの最小化ボタンを除外
                this.SourceInitialized += (x, y) => CDtToolBarDialogUtility.DisableMinimizeButton(this);
                //チェックステータス変更イベントハンドラの追加
                this.m_visibleToolBarTextCheckBox.Checked += new RoutedEventHandler(this.visibleToolBarTextCheckBoxCheckedEventHandler);
                // These handlers are attached before windowLoadedEventHandler sets IsChecked.
                // Setting a box to true on load therefore already runs the Checked handler and
                // raises the matching change event.
                this.m_visibleToolBarTextCheckBox.Unchecked += new RoutedEventHandler(this.visibleToolBarTextCheckBoxUncheckedEventHandler);

                this.m_qatMoveCheckBox.Checked += new RoutedEventHandler(this.qatMoveCheckBoxCheckedEventHandler);
                // The Checked handler of this box also clears the size checkbox, so the two
                // options interact through these handlers and not only through the properties.
                this.m_qatMoveCheckBox.Unchecked += new RoutedEventHandler(this.qatMoveCheckBoxUncheckedEventHandler);

                this.m_qatSwitchSizeCheckBox.Checked += new RoutedEventHandler(this.qatSwitchSizeCheckBoxCheckedEventHandler);
                this.m_qatSwitchSizeCheckBox.Unchecked += new RoutedEventHandler(this.qatSwitchSizeCheckBoxUncheckedEventHandler);

                //自動スクロールの初期化
                this.m_autoScrollTimer.Interval = CDtMouseSelectionAutoScroller.SPAN_NORMAL;
                // The timer starts only during drags over the right list (DragEnter, DragOver). It
                // is stopped on mouse-up, DragLeave and Drop.
                this.m_autoScrollTimer.Tick += new EventHandler(this.autoScrollTimerTickHandler);
                // This single scroller instance is reconfigured in listBoxDragOverHandler each
                // time the insert position changes, and it is handed to the timer through its Tag.
                this.m_scroller = new CDtMouseSelectionAutoScroller();

                // 仕様上、Basic版でExportボタンは非表示とする
                this.m_exportButton.Visibility = CDtDefines.IsStandardEdition ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Wraps the original message and inner exception with the codes "UTB" and 1, so
                // callers see one exception type for any initialization failure.
                throw new CDtToolBarCustomizeException(ex.Message, ex.InnerException, "UTB", 1);
            }
            finally
            {
                // Runs whether or not construction succeeded, closing the log pair opened at the
                // start.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// ダイアログを表示する
        /// </summary>
        /// <param name="i_owner">ダイアログの親ウィンドウ</param>
        /// <returns>
        /// ダイアログが正常に閉じられたかどうかを示す値。
        /// 正常に閉じられた場合は true。
        /// それ以外の場合は false。
        /// </returns>
        /// <exception cref="CDtToolBarCustomizeException">
        /// ダイアログ を開くのに失敗した場合にスローされます。
        /// </exception>
        public bool? ShowDialog(Window i_owner)
        {
            // Stays null if an exception occurs before base.ShowDialog returns; the finally block
            // logs whatever value it holds.
            bool? a_result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Owner must be assigned first because setWindowStartupLocation reads Owner and
                // Owner.IsVisible to choose the placement.
                this.Owner = i_owner;
                this.ShowInTaskbar = false;
                //ogner設定後に行うこと
                this.setWindowStartupLocation();

                // The fallback caption is used only for the message box setup here and is not
                // stored back into MessageCaption. The export handler therefore still sees a null
                // caption when none was set.
                string a_caption = MessageCaption;
                if (string.IsNullOrEmpty(a_caption))
                {
                    // TryFindResource returns null when the resource is missing, so the caption
                    // passed on can still be null.
                    a_caption = Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;
                }
                //MessaggeBoxHelper.dllの初期化
                CDtMessageBoxHelper.LoadXml("ms_elrovo_browser.xml", a_caption);

                //ダイアログを表示
                a_result = base.ShowDialog();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Same wrapping as the constructor, but with code 2, so open failures can be told
                // apart from construction failures.
                throw new CDtToolBarCustomizeException(ex.Message, ex.InnerException, "UTB", 2);
            }
            finally
            {
                // ユーザーエクスペリエンス向上施策　利用ログの出力　
                CDtDefines.Logger.LogCommand(false,this.ToString(),"Result[{0}]",a_result);
                // Logs the result as null, true or false. Closing through
                // closeButtonClickEventHandler without setting DialogResult makes base.ShowDialog
                // return false.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result[{0}]", a_result);
            }

            // A null result is returned only if no exception was thrown yet the dialog returned
            // null; any exception is rethrown instead.
            return a_result;
        }

        /// <summary>
        /// カスタマイズボタンリストを登録
        /// </summary>
        /// <param name="i_availableButtonList">カスタマイズ画面に表示するボタンリスト,"ボタンID","表示文字列"</param>
        public void SetAvailableButtonList(Dictionary<string, CDtToolBarCustomizeData> i_availableButtonList)
        {
            // Stores the reference without copying it. It must be set before the window loads,
            // because windowLoadedEventHandler enumerates it without a null check.
            this.m_availableButtonList = i_availableButtonList;
        }

        /// <summary>
        /// 追加できないボタンのIDリストを登録
        /// </summary>
        /// <param name="i_notAddableButtonIDList">カスタマイズ画面に表示しないボタンのIDリスト</param>
        public void SetNotAddableButtonIDList(IList<string> i_notAddableButtonIDList)
        {
            // Optional; windowLoadedEventHandler treats null as "no restrictions" and otherwise
            // skips every listed ID when filling the left list.
            this.m_notAddableButtonIDList = i_notAddableButtonIDList;
        }

        /// <summary>
        /// ツールバー初期表示ボタンリストを登録
        /// </summary>
        /// <param name="i_defaultButtonList">ツールバー初期表示ボタンリスト</param>
        public void SetDefaultButtonList(Collection<string> i_defaultButtonList)
        {
            // Read only by initializeButtonClickEventHandler; IDs missing from the available
            // dictionary become separators there.
            this.m_defaultButtonList = i_defaultButtonList;
        }

        /// <summary>
        /// ツールバーに現在表示しているボタンリストを登録
        /// </summary>
        /// <param name="i_currentButtonList">ツールバーに現在表示しているボタンリスト</param>
        public void SetCurrentButtonList(Collection<string> i_currentButtonList)
        {
            // Stores the caller's collection. windowLoadedEventHandler enumerates it, and each
            // edit passes it to UpdataCurrentButtonList, so it must be set before load.
            this.m_currentButtonList = i_currentButtonList;
        }
        #endregion

        #region private
        /// <summary>
        /// ダイアログの表示位置を指定する。
        /// </summary>
        private void setWindowStartupLocation()
        {
            // Centers on the owner only when an owner exists and is visible; a null or hidden
            // owner leads to centering on the screen instead.
            if (this.Owner != null && this.Owner.IsVisible == true)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// ボタンの追加処理
        /// </summary>
        /// <param name="i_addData">追加データ</param>
        /// <param name="i_insertIndex">追加の位置</param>
        private void addCustomizeList(CDtListBoxData i_addData, int i_insertIndex)
        {
            //追加できない場合はメッセージを表示して処理させない
            if (i_addData == null || !CDtToolBarDialogUtility.CheckAddToolBarItem(i_addData, this.m_customizeItemListBox, this.m_allItemListBox))
            {
                // A null item or a failed CheckAddToolBarItem shows the message and returns. In
                // that case nothing is inserted and no Add event is raised.
                string languageID = "UTB01001";//OutputBarの言語ＩＤ部分
                CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData("MG_BSR_0018", languageID));                
                return;
            }

            // Builds a new object from the source fields, so the right list never holds the left
            // list's instance. Adding the same button twice therefore yields two distinct entries.
            CDtListBoxData a_addBoxData = new CDtListBoxData();
            a_addBoxData.Name = i_addData.Name;
            a_addBoxData.Id = i_addData.Id;
            a_addBoxData.ControlType = i_addData.ControlType;
            a_addBoxData.IconImage = i_addData.IconImage;
            a_addBoxData.DynamicControl = i_addData.DynamicControl;

            //追加するものを配置
            int count = this.m_customizeItemListBox.Items.Count;
            // An index from 0 to count-1 inserts before that position; -1 or any index at or
            // beyond count appends. With 4 items, index 2 inserts at 2, while 4 or -1 appends at
            // 4.
            if (i_insertIndex < count && i_insertIndex != -1)
            {
                this.m_currentToolBarDataCollection.Insert(i_insertIndex, a_addBoxData);
            }
            else
            {
                this.m_currentToolBarDataCollection.Add(a_addBoxData);
            }

            //現在のツールバーボタンのIDリストを更新する
            CDtToolBarDialogUtility.UpdataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>,
                                                            this.m_currentButtonList);

            //表示を更新する
            this.m_customizeItemListBox.ItemsSource = null;
            // Collection<T> raises no change notifications, so ItemsSource is cleared and
            // reassigned to make the list regenerate its items after the insert.
            this.m_customizeItemListBox.ItemsSource = this.m_currentToolBarDataCollection;
            this.m_customizeItemListBox.ScrollIntoView(a_addBoxData);

            // Only an explicit index moves the selection. With 3 items and index 3, the item is
            // appended at 3 and index 3 is selected; with -1 the selection is left alone.
            if (i_insertIndex != -1)
            {
                this.m_customizeItemListBox.SelectedIndex = i_insertIndex;

                //★★キーボードフォーカスがある場合のみ
                if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    //ListBoxItemにフォーカスを明示的に当てる
                    CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_customizeItemListBox);
                }
            }

            //追加処理を行うとall側の選択が+1される。
            if (this.m_allItemListBox.SelectedIndex == 0)
            {
                // Index 0 is the separator placed first by windowLoadedEventHandler. The selection
                // stays on it and focus is refreshed, so separators can be added again and again.
                this.m_allItemListBox.SelectedIndex = 0;

                //★★キーボードフォーカスがある場合のみ
                if (this.m_allItemListBox.IsKeyboardFocusWithin)
                {
                    //ListBoxItemにフォーカスを明示的に当てる
                    CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_allItemListBox);
                }
            }
            else if (this.m_allItemListBox.SelectedIndex + 1 < this.m_allItemListBox.Items.Count)
            {
                // Any other selection moves to the next item if there is one. With 10 items,
                // selection 3 becomes 4, while selection 9 stays at 9.
                this.m_allItemListBox.SelectedIndex = this.m_allItemListBox.SelectedIndex + 1;

                //★★キーボードフォーカスがある場合のみ
                if (this.m_allItemListBox.IsKeyboardFocusWithin)
                {
                    //ListBoxItemにフォーカスを明示的に当てる
                    CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_allItemListBox);
                }

                // Brings the newly selected left item into view after the step forward.
                this.m_allItemListBox.ScrollIntoView(this.m_allItemListBox.SelectedItem);
            }

            // Reports old index -1 and the position found by IndexOf of the new object, using the
            // source item's Id and DynamicControl.
            CDtToolBarDialogUtility.RaiseEvent(this.Add, this, -1, this.m_currentToolBarDataCollection.IndexOf(a_addBoxData), i_addData.Id, i_addData.DynamicControl);
        }

        /// <summary>
        /// 削除処理
        /// </summary>
        private void deleteCustomizeList()
        {
            // The index is captured before removal so the next selection can be chosen from the
            // old position.
            int deleteIndex = this.m_customizeItemListBox.SelectedIndex;

            // Does nothing on an empty list. Otherwise it relies on a selected item, because
            // a_ListBoxData is dereferenced when the Deleted event is raised.
            if (this.m_customizeItemListBox.HasItems == true)
            {
                // Works on the list's ItemsSource, which is the same collection stored in
                // m_currentToolBarDataCollection by load, add, move and initialize.
                Collection<CDtListBoxData> a_currentToolBarDataCollection = this.m_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>;
                CDtListBoxData a_ListBoxData = this.m_customizeItemListBox.SelectedItem as CDtListBoxData;
                a_currentToolBarDataCollection.Remove(a_ListBoxData);

                this.m_customizeItemListBox.ItemsSource = null;                
                // The rebind is needed because Collection<T> does not notify the list of the
                // removal.
                this.m_customizeItemListBox.ItemsSource = a_currentToolBarDataCollection;

                // With items A B C, deleting B at index 1 leaves 2 items, so index 1 (C) is
                // selected. Deleting C at index 2 selects index 1 (B) instead.
                if (deleteIndex < this.m_customizeItemListBox.Items.Count)
                {
                    //next
                    this.m_customizeItemListBox.SelectedIndex = deleteIndex;
                    //★★キーボードフォーカスがある場合のみ
                    if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        //ListBoxItemにフォーカスを明示的に当てる
                        CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_customizeItemListBox);
                    }
                }
                else if ((deleteIndex - 1) != -1)
                {
                    // Used when the deleted item was the last one, so the new last item becomes
                    // selected.
                    this.m_customizeItemListBox.SelectedIndex = deleteIndex - 1;

                    //★★キーボードフォーカスがある場合のみ
                    if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                    {
                        //ListBoxItemにフォーカスを明示的に当てる
                        CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_customizeItemListBox);
                    }
                }
                else
                {
                    // Reached when the list's only item was deleted; with nothing left to select,
                    // Delete is disabled.
                    this.m_deleteButton.IsEnabled = false;
                }

                //現在のツールバーボタンのIDリストを更新する
                CDtToolBarDialogUtility.UpdataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>,
                                                                this.m_currentButtonList);

                // Reports the removed position as the old index and -1 as the new index.
                CDtToolBarDialogUtility.RaiseEvent(this.Deleted, this, deleteIndex, -1, a_ListBoxData.Id, a_ListBoxData.DynamicControl);
            }
        }

        /// <summary>
        /// 並べ替え処理
        /// </summary>
        /// <param name="e">ドラッグドロップイベント引数</param>
        /// <param name="insertIndex">追加先インデックス</param>
        private void moveCustomizeList(DragEventArgs e, int insertIndex)
        {
            // Reads the payload under the format set by listBoxMouseMoveHandler for drags from the
            // right list; any other payload ends the move.
            CDtListBoxData a_moveData = e.Data.GetData("ELROVO_CUSTOMIZE_TOOLBARITEM") as CDtListBoxData;
            if (a_moveData == null)
            {
                return;
            }

            //削除するindex
            int deleteIndex = this.m_customizeItemListBox.SelectedIndex;

            // The source position is the selected index, which listBoxMouseMoveHandler set before
            // the drag began. Dropping into the gap just above or just below the item changes
            // nothing: with selection 2, insert 2 or 3 returns.
            if (deleteIndex == insertIndex || deleteIndex == (insertIndex - 1))
            {
                return;
            }

            if (deleteIndex < insertIndex)
            {
                // Removing an earlier item shifts later gaps down by one. For A B C D E, moving B
                // (1) to gap 4 gives 3: after removal A C D E, inserting at 3 yields A C D B E.
                insertIndex--;
            }
            //削除処理
            this.deleteCustomizeList();

            if (this.m_customizeItemListBox.Items.Count < insertIndex)
            {
                // Clamps the target to the shortened list so the append branch below takes over.
                insertIndex = this.m_customizeItemListBox.Items.Count;
            }

            //移動処理
            CDtListBoxData a_addBoxData = new CDtListBoxData();
            // A new object is added rather than the dragged one, the same way addCustomizeList
            // copies its data.
            a_addBoxData.Name = a_moveData.Name;
            a_addBoxData.ControlType = a_moveData.ControlType;
            a_addBoxData.Id = a_moveData.Id;
            a_addBoxData.IconImage = a_moveData.IconImage;
            a_addBoxData.DynamicControl = a_moveData.DynamicControl;

            //追加するものを配置
            int a_count = this.m_customizeItemListBox.Items.Count;
            // Same placement rule as addCustomizeList: inside the range inserts, while -1 or the
            // end position appends.
            if (insertIndex < a_count && insertIndex != -1)
            {
                this.m_currentToolBarDataCollection.Insert(insertIndex, a_addBoxData);
            }
            else
            {
                this.m_currentToolBarDataCollection.Add(a_addBoxData);
            }

            //現在のツールバーボタンのIDリストを更新する
            CDtToolBarDialogUtility.UpdataCurrentButtonList(this.m_currentToolBarDataCollection, this.m_currentButtonList);

            //表示を更新する
            this.m_customizeItemListBox.ItemsSource = null;
            // The rebind makes the list show the reinserted item.
            this.m_customizeItemListBox.ItemsSource = this.m_currentToolBarDataCollection;
            this.m_customizeItemListBox.ScrollIntoView(a_addBoxData);

            if (insertIndex != -1)
            {
                // Selects the moved item at its new position so up, down and delete apply to it
                // next.
                this.m_customizeItemListBox.SelectedIndex = insertIndex;
                //★★キーボードフォーカスがある場合のみ
                if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
                {
                    //ListBoxItemにフォーカスを明示的に当てる
                    CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_customizeItemListBox);
                }
            }

            //現在のツールバーボタンのIDリストを更新する
            CDtToolBarDialogUtility.UpdataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>,
                                                            this.m_currentButtonList);

            // deleteCustomizeList has already raised Deleted, so a listener sees a move as Deleted
            // followed by Add with old index -1 and the new index.
            CDtToolBarDialogUtility.RaiseEvent(this.Add, this, -1, insertIndex, a_moveData.Id, a_moveData.DynamicControl);
        }

        /// <summary>
        /// 順序変更処理
        /// </summary>
        /// <param name="i_oldIndex">変更前のインデックス</param>
        /// <param name="i_newIndex">変更後のインデックス</param>
        private void orderChanged(int i_oldIndex, int i_newIndex)
        {
            // Used only by the up and down buttons. itemListBoxSelectionChanged disables those at
            // the ends, which keeps both indices inside the collection.
            Collection<CDtListBoxData> a_data = this.m_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>;
            CDtListBoxData a_itemData = this.m_customizeItemListBox.SelectedItem as CDtListBoxData;

            //データの配置の順番を入れ替える
            a_data.RemoveAt(i_oldIndex);
            // Removes and reinserts the item. For A B C, moving C from 2 to 1 removes C to give A
            // B, then inserts it at 1 to give A C B.
            a_data.Insert(i_newIndex, a_itemData);

            //入れ替えた順にして表示するように設定すると入れ替えが起きないのでGDIも更新されない
            this.m_customizeItemListBox.ItemsSource = null;
            this.m_customizeItemListBox.ItemsSource = a_data;

            //↑のバインディングとItemsSource=Nullは必要
            this.m_customizeItemListBox.SelectedIndex = i_newIndex;

            //★★キーボードフォーカスがある場合のみ
            if (this.m_customizeItemListBox.IsKeyboardFocusWithin)
            {
                //ListBoxItemにフォーカスを明示的に当てる
                CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_customizeItemListBox);
            }

            // Keeps the moved item visible after the rebind regenerates the containers.
            this.m_customizeItemListBox.ScrollIntoView(a_itemData);

            //現在のツールバーボタンのIDリストを更新する
            CDtToolBarDialogUtility.UpdataCurrentButtonList(this.m_customizeItemListBox.ItemsSource as Collection<CDtListBoxData>,
                                                            this.m_currentButtonList);

            // Raises OrderChanged with the old and new positions. Only the up and down buttons
            // reach it; drag moves report through Deleted and Add instead.
            CDtToolBarDialogUtility.RaiseEvent(this.OrderChanged, this, i_oldIndex, i_newIndex, a_itemData.Id, a_itemData.DynamicControl);

        }

        /// <summary>
        /// ドラッグマーカー、ローケーションマーカーを表示する
        /// </summary>
        private void showMarker()
        {
            // Base gaps of 2 on each side. When the vertical scroll bar is visible they grow to 7
            // on the left and 24 on the right, so the marker does not cover the scroll bar.
            double a_spacingWidth = 2;
            double a_spacingHeight = 2;

            //ScrollViewerコントロールが存在し、標準でスクロールバーの表示がされている場合
            if (this.CustomizeScrollViewer != null &&
               this.CustomizeScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                // Only a located ScrollViewer with a visible vertical bar widens the gaps;
                // otherwise the margins stay at 2.
                a_spacingWidth += 22;
                a_spacingHeight += 5;
            }

            //マーカーのマージンを再定義 ※スクロールバーを考慮
            this.Marker.Margin = new Thickness(a_spacingHeight, 0, a_spacingWidth, 0);

            //マーカーを追加
            this.m_grid.Children.Add(this.Marker);

            //ローケーションマーカーをドラッグマーカーの下に表示する
            this.Marker.SetCurrentValue(Panel.ZIndexProperty, 1);
        }

        /// <summary>
        /// ドラッグマーカー、ローケーションマーカーを隠す
        /// </summary>
        private void hideMarker()
        {
            // Paired with showMarker; called on DragLeave and Drop so the marker is taken off the
            // grid when a drag ends or leaves the right list.
            this.m_grid.Children.Remove(this.Marker);
        }
        #endregion 

        #region イベントハンドラ
        /// <summary>
        /// ツールバー画面 ウィンドウのLoadedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            //表示データの読み込みと言語対応
            //allItemsのデータ作成
            Collection<CDtListBoxData> a_itemCollection = new Collection<CDtListBoxData>();
            // The separator is added first so it always sits at index 0. addCustomizeList relies
            // on that when it keeps the left selection at 0.
            a_itemCollection.Add(CDtToolBarDialogUtility.CreateSeparetorData());

            // IDs in the non-addable list are skipped and never shown on the left, although they
            // can still appear on the right from the current list.
            foreach (string a_itemID in this.m_availableButtonList.Keys)
            {
                if (this.m_notAddableButtonIDList != null && this.m_notAddableButtonIDList.Contains(a_itemID))
                {
                    continue;
                }
                CDtListBoxData a_listBoxData = new CDtListBoxData();
                a_listBoxData.Name = this.m_availableButtonList[a_itemID].Name;
                a_listBoxData.ControlType = this.m_availableButtonList[a_itemID].ControlType;
                a_listBoxData.Id = a_itemID;
                a_listBoxData.IconImage = this.m_availableButtonList[a_itemID].IconImage;
                a_listBoxData.DynamicControl = this.m_availableButtonList[a_itemID].DynamicControl;
                a_itemCollection.Add(a_listBoxData);
            }
            this.m_allItemListBox.ItemsSource = a_itemCollection;

            // Rebuilds the right list from the caller's ID order. Any ID missing from the
            // available dictionary, a separator ID included, is shown as a separator.
            this.m_currentToolBarDataCollection = new Collection<CDtListBoxData>();
            foreach (string buttonID in this.m_currentButtonList)
            {
                CDtListBoxData a_listBoxData = new CDtListBoxData();
                if (this.m_availableButtonList.ContainsKey(buttonID))
                {
                    a_listBoxData.Name = this.m_availableButtonList[buttonID].Name;
                    a_listBoxData.ControlType = this.m_availableButtonList[buttonID].ControlType;
                    a_listBoxData.Id = buttonID;
                    a_listBoxData.IconImage = this.m_availableButtonList[buttonID].IconImage;
                    a_listBoxData.DynamicControl = this.m_availableButtonList[buttonID].DynamicControl;
                    this.m_currentToolBarDataCollection.Add(a_listBoxData);
                }
                else
                {
                    this.m_currentToolBarDataCollection.Add(CDtToolBarDialogUtility.CreateSeparetorData());
                }
            }
            // From here on, the right list's ItemsSource and m_currentToolBarDataCollection refer
            // to the same collection.
            this.m_customizeItemListBox.ItemsSource = this.m_currentToolBarDataCollection;

            //dialog表示時クイックアクセスツールバーに一つでも表示していたらFocusで設定する
            if (this.m_allItemListBox.HasItems)
            {
                // The left list always contains the separator, so the first entry is selected and
                // the Add button can be used at once.
                this.m_allItemListBox.SelectedIndex = 0;
            }
            else
            {
                this.m_allItemListBox.SelectedIndex = -1;
            }

            //ツールバーのテキスト表示
            if (this.ButtonNameVisibility == Visibility.Visible)
            {
                // Because the Checked handler is already attached, checking the box here also
                // raises ButtonNameVisibilityChanged.
                this.m_visibleToolBarTextCheckBox.IsChecked = true;
            }
            else
            {
                this.m_visibleToolBarTextCheckBox.IsChecked = false;
            }

            // Checking this box runs qatMoveCheckBoxCheckedEventHandler, which clears the size
            // box. The next line then applies the caller's size value afterwards.
            this.m_qatMoveCheckBox.IsChecked = this.ShowQuickAccessToolBarOnTop;
            this.m_qatSwitchSizeCheckBox.IsChecked = this.QuickAccessToolBarItemBottomImageSizeIsLarge;

            // Puts keyboard focus on the selected left item so the keyboard can be used as soon as
            // the dialog opens.
            CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_allItemListBox);
        }

        /// <summary>
        /// コンテンツが表示された際のイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void windowContentRendered(object sender, EventArgs e)
        {
            //ウィンドウの表示されてからやらないとダメ
            this.m_itemHeight = CDtToolBarDialogUtility.GetItemHeight(this.m_allItemListBox);
        }

        /// <summary>
        /// 画面のサイズ変更時のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void dialogSizeChangedEventHandler(object sender, SizeChangedEventArgs e)
        {
            //リストボックスの幅が変更された場合
            if (e.WidthChanged == true)
            {
                // Keeps the marker line as wide as the right list's inner width, using the same
                // formula as the Marker property.
                this.Marker.LineWidth = this.m_customizeItemListBox.ActualWidth - this.m_customizeItemListBox.Margin.Left - this.m_customizeItemListBox.Margin.Right;
            }
        }

        /// <summary>
        /// 追加ボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void addButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Inserts after the selected right item: selection 1 gives 2. With no selection (-1)
            // the item is appended.
            int selected = this.m_customizeItemListBox.SelectedIndex;
            if (selected != -1 && selected != this.m_customizeItemListBox.Items.Count)
            {
                selected++;
            }
            // A missing left selection passes null, which addCustomizeList answers with its
            // message.
            addCustomizeList(this.m_allItemListBox.SelectedItem as CDtListBoxData, selected);
        }

        /// <summary>
        /// 削除ボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void deleteButtonClickEvetHandler(object sender, RoutedEventArgs e)
        {
            // The Delete button is enabled only while the right list has a selection, as set by
            // itemListBoxSelectionChanged.
            deleteCustomizeList();
        }

        /// <summary>
        /// エクスポートボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void exportButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Any exception in the export flow is logged and shown as the import/export message,
            // without closing this dialog.
            try
            {
                // エクスポートボタンの内容メニュー：ツール・バー項目選択画面の作成
                List<CDtExportSelectItem> allitemlist = new List<CDtExportSelectItem>();
                // Offers only real buttons from the right list for export; separator entries are
                // skipped.
                foreach(CDtListBoxData data in this.m_currentToolBarDataCollection)
                {
                    if(data.Id.Equals("SEPARATOR_ID") == true)
                    {
                        continue;
                    }
                    
                    CDtExportSelectItem item = new CDtExportSelectItem();
                    item.ID = data.Id;
                    item.Name = data.Name;
                    allitemlist.Add(item);
                }
                CDtExportSelectDialog selectDialog = new CDtExportSelectDialog(this,
                                                                  (this.FindResource("GL_TLB_0003_0001") as string),
                                                                  (this.FindResource("GL_TLB_0003_0002") as string),
                                                                  allitemlist);
                // Continues only when the selection dialog returns true; cancel or close ends the
                // export.
                bool? dialogResult = selectDialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value == true)
                {
                    // エクスポートボタンの内容メニュー：INIファイルの作成
                    string mode = "EditorQAT";
                    string defaultName = Application.Current.FindResource("GL_TLB_0004_0003") as string;
                    // Mode and default file name depend on MessageCaption. With a null caption,
                    // the comparison against the browser name fails, so the editor mode and name
                    // are kept.
                    if (string.Equals(this.MessageCaption, Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string))
                    {
                        mode = "BrowserQAT";
                        defaultName = Application.Current.FindResource("GL_TLB_0004_0002") as string;
                    }

                    //WindowsFormを使用
                    using (System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog())
                    {
                        saveDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        saveDialog.Title = Application.Current.FindResource("GL_TLB_0004_0001") as string;
                        saveDialog.FileName = defaultName;                
                        // The filter string joins the localized description and the *.iwdtsa
                        // pattern with a bar.
                        saveDialog.Filter = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} | {1}",
                                                          Application.Current.FindResource("GL_SIE_0004_0004") as string, 
                                                          "*.iwdtsa");

                        // The Windows Forms dialog returns OK only when a file name was chosen;
                        // any other result ends the export with nothing written.
                        if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            //----------------SettingImportExportLibの実行--------------------------------------
                            using (CDtSettingExport exportProc = new CDtSettingExport())
                            {
                                CDtExportResult result = null;
                                // INIファイルへの出力初期化を実行
                                result = exportProc.Initialize(saveDialog.FileName, mode, this);
                                // A failed or null initialization result ends the export silently.
                                // The using block still disposes the export object.
                                if (result == null || result.Result != DtExportResultKinds.OK)
                                {
                                    return;
                                }

                                // INIファイルを開き、エクスポートデータを書き込む
                                string folderpath = exportProc.WorkFolderPath;
                                // The button list is written into the export object's work folder,
                                // beside the setting files copied below.
                                string buttonlistfilepath = folderpath + Path.DirectorySeparatorChar + "ToolBarList.xml";
                                // Writes only the items ticked in the selection dialog, in the
                                // order it returns them.
                                createExportButtonListFile(buttonlistfilepath, selectDialog.SelectedItems);

                                // These OutputBar setting files are read from the current locale's
                                // local application data folder under Browser.
                                string localAppDataFolderPath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Current);
                                string folderPath = localAppDataFolderPath + Path.DirectorySeparatorChar + "OutputBar";
                                string userOutputBarFilePath = Path.Combine(folderPath, "UserOutputBarList.xml");
                                string mailPdfSettingFilePath = Path.Combine(folderPath, "MailPdfSetting.xml");
                                string customGlossaryFilePath = Path.Combine(folderPath, "CustomGlossary.xml");

                                // Each setting file is exported only if it exists, so a missing
                                // file leaves it out of the package without an error.
                                if (File.Exists(userOutputBarFilePath))
                                {
                                    CDtCompatibleUtility.ExportOutputBarSetting(userOutputBarFilePath, Path.Combine(exportProc.WorkFolderPath, "UserOutputBarList.xml"), CDtCompatibleUtility.UserOutputBarListXmlVersionList);
                                }

                                if (File.Exists(mailPdfSettingFilePath))
                                {
                                    CDtCompatibleUtility.ExportOutputBarSetting(mailPdfSettingFilePath, Path.Combine(exportProc.WorkFolderPath, "MailPdfSetting.xml"), CDtCompatibleUtility.MailPdfSettingXmlVersionList);
                                }
                                
                                if (File.Exists(customGlossaryFilePath))
                                {
                                    // Unlike the two files above, this one is exported with a
                                    // version list containing only "1.0".
                                    CDtCompatibleUtility.ExportOutputBarSetting(customGlossaryFilePath, Path.Combine(exportProc.WorkFolderPath, "CustomGlossary.xml"), new Collection<string>() { "1.0" });
                                }

                                // zipファイルを最終生成する。生成が失敗したら終了する。
                                result = exportProc.CreateExportFile();
                                // The package file is produced only by this call; a null or non-OK
                                // result returns without a message.
                                if (result == null || result.Result != DtExportResultKinds.OK)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception a_ex)
            {
                // Logs the exception, then loads the import/export message file before showing the
                // error, because a different message file than ShowDialog's is needed here.
                CDtDefines.Logger.LogErrorException(a_ex);

                CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", this.MessageCaption);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_SIE_0016", "UTB01001");
            }
        }

        /// <summary>
        /// エクスポート情報ファイルの作成
        /// </summary>
        /// <param name="i_path">作成するファイルパス</param>
        /// <param name="i_selectedItems">出力する選択項目情報</param>
        private static void createExportButtonListFile(string i_path, IList<CDtExportSelectItem> i_selectedItems)
        {
            // Builds Export, then Version with value 1.0, then ToolBars, then ItemList, then one
            // Item per selected entry. ToolBars is appended under Version, not directly under
            // Export.
            XmlDocument baseXmlDocument = new XmlDocument();

            // Export
            XmlElement exportElement = baseXmlDocument.CreateElement("Export");
            baseXmlDocument.AppendChild(exportElement);

            // Version
            XmlElement versionElement = baseXmlDocument.CreateElement("Version");
            versionElement.SetAttribute("value", "1.0");
            exportElement.AppendChild(versionElement);

            // ツール・バー
            XmlElement toolbarsElement = baseXmlDocument.CreateElement("ToolBars");
            // Nests ToolBars inside the Version element, so any reader must look for the item list
            // there.
            versionElement.AppendChild(toolbarsElement);

            XmlElement itemListElement = baseXmlDocument.CreateElement("ItemList");
            toolbarsElement.AppendChild(itemListElement);

            // Adds one Item element per selected entry, carrying its ID in the id attribute; an
            // empty selection writes an empty ItemList.
            foreach (CDtExportSelectItem selectedItem in i_selectedItems)
            {
                XmlElement itemElement = baseXmlDocument.CreateElement("Item");
                itemElement.SetAttribute("id", selectedItem.ID);

                itemListElement.AppendChild(itemElement);
            }

            //XmlTextWriterでファイルに出力
            using (XmlTextWriter writer = new XmlTextWriter(i_path, Encoding.UTF8))
            {
                //整形する
                writer.Formatting = Formatting.Indented;
                //保存
                baseXmlDocument.Save(writer);
            }
        }

        /// <summary>
        /// 初期化ボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void initializeButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation; only a Yes answer resets the toolbar, and any other answer
            // leaves everything unchanged.
            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_BSR_0019");
            CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(data);
            if (result.MessageResult.Equals(DtMessageResult.Yes))
            {
                // Replaces the field with a new collection and binds it as ItemsSource, so the
                // list and the field refer to the same object again.
                this.m_currentToolBarDataCollection = new Collection<CDtListBoxData>();
                // Default IDs missing from the available dictionary become separators, the same
                // rule windowLoadedEventHandler uses for current IDs.
                foreach (string buttonID in this.m_defaultButtonList)
                {
                    CDtListBoxData a_listBoxData = new CDtListBoxData();
                    //デフォルトのID以外保存するとバグが発生する可能性があるからここで最終フィルタ
                    if (this.m_availableButtonList.ContainsKey(buttonID) == true)
                    {
                        a_listBoxData.Name = this.m_availableButtonList[buttonID].Name;
                        a_listBoxData.Id = buttonID;
                        a_listBoxData.ControlType = this.m_availableButtonList[buttonID].ControlType;
                        a_listBoxData.IconImage = this.m_availableButtonList[buttonID].IconImage;
                        a_listBoxData.DynamicControl = this.m_availableButtonList[buttonID].DynamicControl;
                        this.m_currentToolBarDataCollection.Add(a_listBoxData);
                    }
                    else
                    {
                        this.m_currentToolBarDataCollection.Add(CDtToolBarDialogUtility.CreateSeparetorData());
                    }
                }
                this.m_customizeItemListBox.ItemsSource = this.m_currentToolBarDataCollection;
                // Resets the three options to their defaults. Each change of checked state runs
                // its handler, which raises the matching change event.
                this.m_visibleToolBarTextCheckBox.IsChecked = true;
                this.m_qatMoveCheckBox.IsChecked = false;
                this.m_qatSwitchSizeCheckBox.IsChecked = false;

                // Writes the restored default order into the caller's current ID list before the
                // reset event is raised.
                CDtToolBarDialogUtility.UpdataCurrentButtonList(this.m_currentToolBarDataCollection, this.m_currentButtonList);

                // 初期化イベント発行
                // 初期化処理中はエクスポートボタンを有効にしないためここに記述
                m_exportButton.IsEnabled = true;
                if (null != ToolbarInitialized)
                {
                    // Raised with null event data, so handlers must not depend on the arguments.
                    ToolbarInitialized(this, null);
                }

            }
        }

        /// <summary>
        /// 上へボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void upButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Needs a selection. The Up button is disabled at index 0, so the target index never
            // goes below 0.
            if (this.m_customizeItemListBox.SelectedItem != null)
            {
                //入れ替わる先のindex
                int a_oldIndex = this.m_customizeItemListBox.SelectedIndex;
                // Moves the selected item one place toward the top through orderChanged, which
                // raises OrderChanged.
                this.orderChanged(a_oldIndex, a_oldIndex - 1);
            }
        }

        /// <summary>
        /// 下へボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void downButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Needs a selection; the Down button is disabled on the last item, which keeps the
            // target inside the list.
            if (this.m_customizeItemListBox.SelectedItem != null)
            {
                //入れ替わる先のindex
                int a_oldIndex = this.m_customizeItemListBox.SelectedIndex;
                // Moves the selected item one place toward the bottom.
                this.orderChanged(a_oldIndex, a_oldIndex + 1);
            }
        }


        /// <summary>
        /// ツールバーの文字表示チェックボックスのチェックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void visibleToolBarTextCheckBoxCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Stores the new visibility before raising the event, so listeners that read
            // ButtonNameVisibility see Visible.
            this.ButtonNameVisibility = Visibility.Visible;
            // Passes Collapsed as the old value and Visible as the new value.
            CDtToolBarDialogUtility.RaiseEvent(this.ButtonNameVisibilityChanged, this, Visibility.Collapsed, Visibility.Visible);
        }

        /// <summary>
        /// ツールバーの文字表示チェックボックスのチェック外しイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void visibleToolBarTextCheckBoxUncheckedEventHandler(object sender, RoutedEventArgs e)
        {
            this.ButtonNameVisibility = Visibility.Collapsed;
            CDtToolBarDialogUtility.RaiseEvent(this.ButtonNameVisibilityChanged, this, Visibility.Visible, Visibility.Collapsed);
        }

        /// <summary>
        /// クイックアクセスツールバーを上に表示するのチェックボックスのチェックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void qatMoveCheckBoxCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Stores the flag before the event so listeners read true from the property.
            this.ShowQuickAccessToolBarOnTop = true;
            CDtToolBarDialogUtility.RaiseEvent(this.ShowQuickAccessToolBarOnTopChanged, this, false, true);
            // Showing the toolbar on top clears the size option. If that box was checked, its
            // Unchecked handler sets the size flag false and raises its own event.
            this.m_qatSwitchSizeCheckBox.IsChecked = false;
        }

        /// <summary>
        /// クイックアクセスツールバーを上に表示するのチェックボックスのチェック外しイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void qatMoveCheckBoxUncheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Stores false and raises the change with true as old and false as new; the size box
            // is left unchanged.
            this.ShowQuickAccessToolBarOnTop = false;
            CDtToolBarDialogUtility.RaiseEvent(this.ShowQuickAccessToolBarOnTopChanged, this, true, false);
        }

        /// <summary>
        /// クイックアクセスツールバーの下部ボタンサイズ切り替えのチェックボックスのチェックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void qatSwitchSizeCheckBoxCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Sets the large-size flag and raises its change event with false as old and true as
            // new.
            this.QuickAccessToolBarItemBottomImageSizeIsLarge = true;
            CDtToolBarDialogUtility.RaiseEvent(this.QuickAccessToolBarItemBottomImageSizeChanged, this, false, true);
        }

        /// <summary>
        /// クイックアクセスツールバーの下部ボタンサイズ切り替えのチェックボックスのチェック外しイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void qatSwitchSizeCheckBoxUncheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Clears the large-size flag and raises its change event with true as old and false as
            // new.
            this.QuickAccessToolBarItemBottomImageSizeIsLarge = false;
            CDtToolBarDialogUtility.RaiseEvent(this.QuickAccessToolBarItemBottomImageSizeChanged, this, true, false);
        }

        /// <summary>
        /// 閉じるボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void closeButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so ShowDialog returns false; edits have already
            // been reported through the events.
            this.Close();          
        }

        /// <summary>
        /// カスタマイズするListboxのアクセスキー押下イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void allItemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            //ListBoxItemにフォーカスを明示的に当てる
            CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_allItemListBox);
        }

        /// <summary>
        /// カスタマイズリストするListboxのアクセスキー押下イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void customizeItemListBoxAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            //ListBoxItemにフォーカスを明示的に当てる
            CDtToolBarDialogUtility.SetSelectedListBoxItemFocus(this.m_customizeItemListBox);
        }

        /// <summary>
        /// ItemListBoxのSelectionChangedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void itemListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //追加ボタンの制御
            if (this.m_allItemListBox.SelectedIndex == -1)
            {
                // Add is usable whenever the left list has a selection, including the separator at
                // index 0.
                this.m_addButton.IsEnabled = false;
            }
            else
            {
                this.m_addButton.IsEnabled = true;
            }

            //削除・up・downの制御
            int selected = this.m_customizeItemListBox.SelectedIndex;
            // The same handler serves both lists, so every selection change recomputes the states
            // of all buttons.
            if (0 == this.m_customizeItemListBox.SelectedItems.Count)
            {
                this.m_deleteButton.IsEnabled = false;
                this.m_upButton.IsEnabled = false;
                this.m_downButton.IsEnabled = false;
            }
            else
            {
                // With 5 items, selection 0 disables Up and enables Down, while selection 4 does
                // the reverse; a single item disables both.
                if (selected == 0)
                {
                    this.m_upButton.IsEnabled = false;
                }
                else
                {
                    this.m_upButton.IsEnabled = true;
                }
                if (selected == this.m_customizeItemListBox.Items.Count - 1)
                {
                    this.m_downButton.IsEnabled = false;
                }
                else
                {
                    this.m_downButton.IsEnabled = true;
                }

                if (this.m_deleteButton.IsEnabled == false)
                {
                    // Delete is turned on again after deleteCustomizeList disabled it once the
                    // list became empty.
                    this.m_deleteButton.IsEnabled = true;
                }
            }

            // エクスポートボタンの制御
            bool enable = false;

            // ツールバーにアイテムが1つでもあるかどうか
            foreach (CDtListBoxData data in this.m_currentToolBarDataCollection)
            {
                // Export is enabled only when the right list holds at least one entry whose Id is
                // not SEPARATOR_ID.
                if (data.Id.Equals("SEPARATOR_ID") == true)
                {
                    continue;
                }

                enable = true;
                break;
            }
            this.m_exportButton.IsEnabled = enable;
        }

        /// <summary>
        /// ListboxのMouseLeftButtonDownイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxPreviewMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            //押された位置を取得
            Point a_point = e.GetPosition((sender as IInputElement));
            // Shared by both lists; the sender is the list box that was pressed.
            ItemsControl a_itemsControl = sender as ItemsControl;

            //itemsControlのコンテナを取得
            bool convert = false;
            // Finds the item under the mouse by scanning the realized containers. Unrealized
            // containers return null and are skipped.
            for (int i = 0; i < a_itemsControl.Items.Count; i++)
            {
                ListBoxItem a_item = a_itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (a_item == null)
                {
                    continue;
                }

                //ポイントが含まれている座標で一番始めに引っかかるコンテナを選択する
                if (a_item.IsMouseOver == true)
                {
                    // Remembers the index of the item that was pressed; listBoxMouseMoveHandler
                    // later selects it and may start a drag from it.
                    convert = true;
                    this.m_mouseLeftDownIndex = i;
                    break;
                }

            }

            //リストボックスにアイテムが存在している場合
            if (convert == true)
            {
                // The start point is recorded only when the press lands on an item. Otherwise it
                // stays at the default point and no drag can begin.
                this.m_mouseLeftDownPoint = a_point;
            }
        }

        /// <summary>
        /// ListboxのMouseLeftButtonUpイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxPreviewMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            //一度マウスが押されていたらドラッグ&ドロップの判定を打ち切る
            this.m_mouseLeftDownPoint = CDtDefines.DEFAULT_POINT;
            // Releasing the button cancels any pending drag, stops auto-scroll and forgets the
            // double-click indices.
            this.m_mouseLeftDownIndex = -1;
            this.m_autoScrollTimer.Stop();
            this.m_doubleClickAllIndex = -1;
            this.m_doubleClickCustomizeIndex = -1;
        }

        /// <summary>
        /// ListBoxのMouseDoubleClickイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxMouseDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            // Returns early when no Border is found from the element under the mouse, so
            // double-clicks outside an item do nothing.
            object viewItem = CDtToolBarDialogUtility.GetViewItem(e.MouseDevice.DirectlyOver as DependencyObject, typeof(Border));
            if (viewItem == null)
            {
                return;
            }

            //ドラッグ有効フラグリセット
            //MouseLeftButtonDown時にBoxをクリックしMouseLeftButtonUpより先に二重クリックされると
            //MouseMoveした時にbBoxが2ついることがあります。
            this.m_mouseLeftDownPoint = CDtDefines.DEFAULT_POINT;
            // Clears the pending drag so moving the mouse after a double-click cannot start a drag
            // from a stale press.
            this.m_mouseLeftDownIndex = -1;

            // Acts only on a data item under a pressed left button.
            if ((((FrameworkElement)viewItem).DataContext is CDtListBoxData)
                && (e.LeftButton == MouseButtonState.Pressed))
            {
                //どちらのListから来たか判定
                if (e.Source.Equals(this.m_allItemListBox))
                {
                    // A double-click on the left list adds the item after the right selection; on
                    // the right list it deletes the selected item.
                    this.addButtonClickEventHandler(sender, e);
                }
                else
                {
                    this.deleteButtonClickEvetHandler(sender, e);
                }

                if (this.m_allItemListBox.SelectedIndex != -1)
                {
                    // Stores the selections left by the add or delete so listBoxMouseMoveHandler
                    // can restore them if the mouse moves with the button still down.
                    this.m_doubleClickAllIndex = this.m_allItemListBox.SelectedIndex;
                }

                if (this.m_customizeItemListBox.SelectedIndex != -1)
                {
                    this.m_doubleClickCustomizeIndex = this.m_customizeItemListBox.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// ListboxのMouseMoveイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxMouseMoveHandler(object sender, MouseEventArgs e)
        {
            //マウスの左ボタンが押されている場合
            if ((e.LeftButton == MouseButtonState.Pressed) && (e.RightButton == MouseButtonState.Released))
            {
                //押された位置が予備されているか？
                if (CDtDefines.DEFAULT_POINT.Equals(this.m_mouseLeftDownPoint))
                {
                    //移動距離が少ないのでドラッグドロップとは認識していない
                    //押された時の項目をスコープ当てているとユーザーの勘違いを無くせる
                    //ダブルクリックしていて上下にmoveしている時 スコープ当てる
                    if (m_doubleClickAllIndex != -1 && this.m_allItemListBox.SelectedIndex != m_doubleClickAllIndex)
                    {
                        // With no drag pending, moving the mouse after a double-click restores the
                        // stored left selection instead of letting the mouse change it.
                        this.m_allItemListBox.SelectedIndex = m_doubleClickAllIndex;
                    }
                    if (m_doubleClickCustomizeIndex != -1 && this.m_customizeItemListBox.SelectedIndex != m_doubleClickCustomizeIndex)
                    {
                        // Does the same for the right list, using the index stored after the
                        // double-click.
                        this.m_customizeItemListBox.SelectedIndex = m_doubleClickCustomizeIndex;
                    }
                }
                else
                {
                    //押された時の項目が設定されているか？
                    if (this.m_mouseLeftDownIndex == -1)
                    {
                        // A recorded point without an item index means no item was pressed, so no
                        // drag starts.
                        return;
                    }

                    //イベント発生元がListBoxか判定
                    ListBox sourceListBox = sender as ListBox;
                    if (sourceListBox == null)
                    {
                        // Only list boxes can be drag sources here.
                        return;
                    }

                    //範囲外を押されていないチェック
                    if (this.m_mouseLeftDownIndex >= sourceListBox.Items.Count)
                    {
                        // Guards against an index that is now past the end, for example after a
                        // double-click deleted items.
                        return;
                    }

                    //選択を押された項目に移す
                    if (this.m_mouseLeftDownIndex != sourceListBox.SelectedIndex)
                    {
                        // Detaches the selection handler while the pressed item is selected and
                        // focused, so the button states are not recomputed for this change.
                        sourceListBox.SelectionChanged -= new SelectionChangedEventHandler(this.itemListBoxSelectionChanged);
                        sourceListBox.SelectedIndex = this.m_mouseLeftDownIndex;
                        (sourceListBox.ItemContainerGenerator.ContainerFromIndex(this.m_mouseLeftDownIndex) as ListBoxItem).Focus();
                        sourceListBox.SelectionChanged += new SelectionChangedEventHandler(this.itemListBoxSelectionChanged);
                    }

                    //移動距離の計測し
                    Point a_mousePoint = e.GetPosition((sender as IInputElement));
                    // Measures movement from the press point in whole pixels. For a press at
                    // (10,10) and a mouse at (12,15), the distances are 2 and 5.
                    int a_moveHolizonDistance = System.Math.Abs(Convert.ToInt32(a_mousePoint.X - this.m_mouseLeftDownPoint.X));
                    int a_moveVerDistance = System.Math.Abs(Convert.ToInt32(a_mousePoint.Y - this.m_mouseLeftDownPoint.Y));

                    // A drag starts only when either distance reaches the system minimum drag
                    // distance for its axis.
                    if (a_moveHolizonDistance < SystemParameters.MinimumHorizontalDragDistance &&
                       a_moveVerDistance < SystemParameters.MinimumVerticalDragDistance)
                    {
                        //Drag & Dropとは認識できない場合
                        return;
                    }

                    //移動対象が選択されていない場合
                    if (sourceListBox.SelectedItem == null)
                    {
                        // Without a selected item there is nothing to carry in the drag.
                        return;
                    }

                    // Drag & Dropの対象データを作成する
                    // 格納先のCntrollerを指定して動作を変化するようにする
                    //どちらのListBoxかを判定しデータを受け取る場所で動き変わるように・・・
                    if (sourceListBox == this.m_allItemListBox)
                    {
                        // The format name records the origin list: ELROVO_ALL_TOOLBARITEM with Copy
                        // from the command list, ELROVO_CUSTOMIZE_TOOLBARITEM with Move from the
                        // toolbar list. The drag and drop handlers test these names and effects to
                        // choose between adding and moving.
                        DataObject a_dragData = new DataObject("ELROVO_ALL_TOOLBARITEM", sourceListBox.SelectedItem);
                        // DoDragDrop blocks until the drop or cancel completes, so the reset below
                        // runs only after the whole drag ends.
                        DragDrop.DoDragDrop(sourceListBox, a_dragData, DragDropEffects.Copy);
                    }
                    else if (sourceListBox == this.m_customizeItemListBox)
                    {
                        DataObject a_dragData = new DataObject("ELROVO_CUSTOMIZE_TOOLBARITEM", sourceListBox.SelectedItem);
                        // Move from the right list lets the drop handlers reorder it, or delete
                        // the item when it is dropped on the left list.
                        DragDrop.DoDragDrop(sourceListBox, a_dragData, DragDropEffects.Move);
                    }

                    //一度処理をしたら、移動位置はリセットする
                    this.m_mouseLeftDownPoint = CDtDefines.DEFAULT_POINT;
                    // Clears the start point and index so the next move does not start another
                    // drag.
                    this.m_mouseLeftDownIndex = -1;
                }
            }
        }

        /// <summary>
        /// ListBoxのDragEnterイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxDragEnterHandler(object sender, DragEventArgs e)
        {
            //登録されていないタイプのデータの場合は、何もしない
            if (e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == false &&
               e.Data.GetDataPresent("ELROVO_CUSTOMIZE_TOOLBARITEM") == false)
            {
                // Foreign data gets no drop effect, but the event is still marked handled below.
                e.Effects = DragDropEffects.None;
            }
            else
            {
                // コピーもしくは、移動に対応する
                if (e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == true)
                {
                    //Copy移動は自分にはマーカーはいらない
                    if (sender == this.m_allItemListBox)
                    {
                        // Items from the left list cannot be dropped back onto the left list, so
                        // no effect is shown and no marker appears there.
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                    // A left-list item over the right list becomes a copy; listBoxDropHandler adds
                    // it.
                    e.Effects = DragDropEffects.Copy; 
                }
                else
                {
                    // A right-list item is moved: reordered on the right list, or deleted when
                    // dropped on the left list.
                    e.Effects = DragDropEffects.Move;
                }

                // ドラッグマーカー、ローケーションマーカーを表示する
                if (sender == this.m_customizeItemListBox)
                {
                    // The marker and auto-scroll are used only while hovering over the right list.
                    this.showMarker();
                    this.m_autoScrollTimer.Start();
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// ListBoxのDragOverイベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベントデータ
        /// </param>
        private void listBoxDragOverHandler(object sender, DragEventArgs e)
        {
            // 登録されていないタイプのデータの場合は、何もしない
            if (e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == false &&
               e.Data.GetDataPresent("ELROVO_CUSTOMIZE_TOOLBARITEM") == false)
            {
                // Same format check as DragEnter, repeated on each DragOver because effects are
                // re-evaluated as the mouse moves.
                e.Effects = DragDropEffects.None;
            }
            else
            {
                //Copy移動は自分にはマーカーはいらない
                if (e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == true)
                {
                    if (sender == this.m_allItemListBox)
                    {
                        // Keeps rejecting left-list items over the left list throughout the drag.
                        e.Effects = DragDropEffects.None;
                        e.Handled = true;
                        return;
                    }
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }

                // Either list can be the sender; the marker geometry below is computed against
                // that list.
                ItemsControl itemsControl = sender as ItemsControl;

                //リストボックスにアイテムがない時はマーカーを置く隙間がないので
                //VerticalOffsetをちょっと大きくしておく
                if (itemsControl != null && itemsControl.Items.Count == 0)
                {
                    // An empty list has no item to measure, so the marker is placed at a fixed
                    // offset of 7.
                    this.Marker.VerticalOffset = 7;
                }
                else
                {
                    // The item height is passed from the cached ItemHeight, which may be measured
                    // here for the first time.
                    int insertIndex = CDtToolBarDialogUtility.GetInsertIndex(e.GetPosition(itemsControl), itemsControl, this.m_customizeItemListBox, this.ItemHeight);
                    int itemIndex = insertIndex;

                    //挿入位置がItemSourceの数を超えている場合
                    if (insertIndex == itemsControl.Items.Count)
                    {
                        // An insert position at the end has no container of its own, so the last
                        // item's container supplies the geometry.
                        itemIndex--;
                    }
                    ListBoxItem item = itemsControl.ItemContainerGenerator.ContainerFromIndex(itemIndex) as ListBoxItem;

                    //当たり判定のないスペース（Margin）に対して行う（上部）
                    if (item != null)
                    {
                        // Converts the item's position into list coordinates so the marker's
                        // vertical offset can be set from it.
                        Point itemPoint = item.TranslatePoint(new Point(itemsControl.Margin.Top, itemsControl.Margin.Left), itemsControl);
                        if (insertIndex == itemsControl.Items.Count)//挿入位置(insertIndex)がIndexの最大値だった場合
                        {
                            // At the end, the marker goes below the last item. For an item at Y 40
                            // with height 20, the offset is 60.5.
                            this.Marker.VerticalOffset = itemPoint.Y + this.ItemHeight + 0.5;
                        }
                        else if (this.m_customizeItemListBox.SelectedIndex == insertIndex)
                        {
                            //自身が前、自身に移動の場合
                            this.Marker.VerticalOffset = itemPoint.Y + -0.5;
                        }
                        else//挿入位置(insertIndex)がIndexの最大値を超えてなかった場合
                        {
                            // Otherwise the marker is drawn half a pixel below the top of the item
                            // at the insert position.
                            this.Marker.VerticalOffset = itemPoint.Y + 0.5;
                        }

                        //カスタマイズリストのみ自動スクロールの対象にしている
                        //スクロールバーがない場合は動かさない
                        //前回の位置と今回の位置が違う場合に動かす
                        //スクロールする必要がない場合は動かさない
                        if (sender == this.m_customizeItemListBox && this.CustomizeScrollViewer != null &&
                           this.CustomizeScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible && this.m_scroller.CurrentIndex != insertIndex)
                        {
                            // Scrolling is reconfigured only when the insert position changes, and
                            // only for the right list with a visible vertical scroll bar.
                            this.m_scroller.CurrentIndex = insertIndex;
                            this.m_scroller.TargetScrollInfo = CDtToolBarDialogUtility.FindDependencyObjectWithIn(this.CustomizeScrollViewer, typeof(VirtualizingStackPanel)) as System.Windows.Controls.Primitives.IScrollInfo;
                            this.m_scroller.TargetView = this.CustomizeScrollViewer;

                            //自動スクロールする必要がない場合は動かさない
                            if (this.m_scroller.CheckAutoScrollEnabled())
                            {
                                // Interval and Tag are updated together under the same lock that
                                // autoScrollTimerTickHandler takes, so a tick reads them as a
                                // pair.
                                lock (this.m_autoScrollTimer)
                                {
                                    this.m_autoScrollTimer.Interval = this.m_scroller.Span;
                                    this.m_autoScrollTimer.Tag = this.m_scroller;
                                }
                                this.m_autoScrollTimer.Start();
                            }
                            else 
                            {
                                // Stops scrolling when the scroller reports that no scroll is
                                // needed at this position.
                                this.m_autoScrollTimer.Stop();
                            }
                        }
                    }
                }
            }

            // Marking the event handled stops further DragOver processing so the effect set here
            // is the one kept.
            e.Handled = true;
        }

        /// <summary>
        /// ListBoxのDragLeaveイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxDragLeaveHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == false &&
               e.Data.GetDataPresent("ELROVO_CUSTOMIZE_TOOLBARITEM") == false)
            {
                //登録されていないタイプのデータの場合は、何もしない
                e.Effects = DragDropEffects.None;
            }
            else
            {
                //allListboxからのcopy入りは無効にしているからそこは見ないようにしていい
                if (sender == this.m_allItemListBox && e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == true)
                {
                    // A left-list item leaving the left list never showed a marker there, so there
                    // is nothing to hide.
                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    // Any other leave removes the marker and stops auto-scroll; DragEnter shows
                    // them again on re-entry.
                    this.hideMarker();
                    this.m_autoScrollTimer.Stop();
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// ListBoxのDropイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void listBoxDropHandler(object sender, DragEventArgs e)
        {
            // Ignores foreign data, but still marks the event handled at the end.
            if (e.Data.GetDataPresent("ELROVO_ALL_TOOLBARITEM") == true ||
               e.Data.GetDataPresent("ELROVO_CUSTOMIZE_TOOLBARITEM") == true)
            {
                // ドラッグマーカー、ローケーションマーカーを隠す
                this.hideMarker();

                // 自動スクロールを停止する
                this.m_autoScrollTimer.Stop();
                // Clearing Tag makes any late timer tick do nothing.
                this.m_autoScrollTimer.Tag = null;

                // Drag & Dropの対象データを作成する
                int a_index = -1;

                //customizeListBoxへのドロップの場合は追加または移動を行う
                if (sender == this.m_customizeItemListBox)
                {
                    // The drop position is worked out with the same GetInsertIndex call that
                    // DragOver used to place the marker.
                    ItemsControl itemsControl = sender as ItemsControl;
                    //挿入するべきIDを取得
                    a_index = CDtToolBarDialogUtility.GetInsertIndex(e.GetPosition(itemsControl), itemsControl, this.m_customizeItemListBox, this.ItemHeight);
                    //コピー
                    if (e.Effects == DragDropEffects.Copy)
                    {
                        // Copy comes from the left list, so the item is added at the drop position
                        // through the same checks as the Add button.
                        this.addCustomizeList(e.Data.GetData("ELROVO_ALL_TOOLBARITEM") as CDtListBoxData, a_index);
                    }

                    //移動
                    if (e.Effects == DragDropEffects.Move)
                    {
                        // Move comes from the right list, so the selected item is taken out and
                        // reinserted at the drop position.
                        this.moveCustomizeList(e, a_index);
                    }
                }
                else if (e.Data.GetDataPresent("ELROVO_CUSTOMIZE_TOOLBARITEM") == true &&
                        e.Effects == DragDropEffects.Move &&
                        this.m_allItemListBox == sender)
                {
                    // Dropping a right-list item onto the left list removes it from the toolbar.
                    this.deleteCustomizeList();
                }
            }

            // Always marks the drop handled, including for data this dialog does not accept.
            e.Handled = true;
        }

        /// <summary>
        /// 自動スクロールTimerのTickイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        private void autoScrollTimerTickHandler(object sender, EventArgs e)
        {
            lock (this.m_autoScrollTimer)
            {
                // Reads the scroller set by DragOver. A null Tag, as after Drop, makes the tick do
                // nothing.
                CDtMouseSelectionAutoScroller a_mouseEventHandler = this.m_autoScrollTimer.Tag as CDtMouseSelectionAutoScroller;
                if (a_mouseEventHandler != null)
                {
                    //自分の現在の位置からスクロールできるかを確認して、できる場合はスクロールする
                    //スクロールできない場合は、下記メソッド内でタイマーを停止する
                    a_mouseEventHandler.AutoScroll();
                }
            }
        }
        #endregion

    }
}
