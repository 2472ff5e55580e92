/*
 * Backs the feed list window. The constructor loads the window layout from the file at
 * USERDATA_FEEDER_WINDOW_XML_PATH, or from PROGRAMDATA_FEEDER_WINDOW_XML_PATH when that file does
 * not exist. It then places the window on a screen that shows it, or in the bottom-right of the
 * work area, and builds the columns and saved sort. SetFeedModels fills FeedItems from the feed
 * models and clears IsLoading; until then the Closing command cancels any close. On
 * ContentRendered the list is sorted by the saved column through a comparer on the collection's
 * default view, and its top row is selected. Open, Enter and double-click launch the selected link
 * and mark the item read, while Closing writes geometry, column widths and sort back to the XML
 * file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// rssフィード表示ウィンドウのViewModelクラスです。
    /// </summary>
    public class CDtFeederWindowViewModel : CDtViewModelBase
    {
        #region Field

        /// <summary> クラスID </summary>
        private const string CLASS_ID = "33";

        /// <summary> カラムの情報を持つ辞書 </summary>
        private static Dictionary<string, CDtColumnInfo> s_columnDictionary = new Dictionary<string, CDtColumnInfo>();

        /// <summary> ソート方向の初期値の情報を持つ辞書 </summary>
        private static Dictionary<string, bool> s_columnDefaultAscSortDictionary = new Dictionary<string, bool>()
        {
            { "Selnevel.elroVo.Feeder.Level",    false },
            { "Selnevel.elroVo.Feeder.Status",   false },
            { "Selnevel.elroVo.Feeder.Date",     false },
            { "Selnevel.elroVo.Feeder.Tilte",    true  },
        };

        /// <summary> フィードの項目の情報クラス </summary>
        private CDtFeedItemComparer m_feedItemComparer = null;

        /// <summary> フィードモデルオブジェクト </summary>
        private CDtFeedModels m_feedModels = null;

        /// <summary> このフィードウィンドウビューモデルをDataContextに設定している自「ウィンドウ」 </summary>
        private Window m_ownerWindow = null;

        /// <summary> フィードウィンドウの幅 </summary>
        private double m_windowWidth = 0;

        /// <summary> フィードウィンドウの高さ </summary>
        private double m_windowHeight = 0;

        /// <summary> フィードウィンドウの左位置(ウィンドウの左上から) </summary>
        private double m_windowLeft = 0;

        /// <summary> フィードウィンドウの上位置(ウィンドウの左上から) </summary>
        private double m_windowTop = 0;

        /// <summary> フィード内容の表示列の高さ </summary>
        private GridLength m_descriptionHeight = new GridLength();

        /// <summary> フィードウィンドウのカラムの情報を持つクラス </summary>
        private CDtColumnConfig m_columnConfig = null;

        /// <summary> フィードウィンドウで表示するフィードの項目のコレクション </summary>
        private ObservableCollection<CDtFeedItemViewModel> m_feedItems = null;

        /// <summary> 選択しているフィード項目</summary>
        private CDtFeedItemViewModel m_selectedFeedItem = null;

        /// <summary> フィードウィンドウのリストビューのコンテキストメニュー用Menu </summary>
        private ContextMenu m_itemContextMenu = null;

        /// <summary> フィードウィンドウのウィンドウの表示位置に関するクラス </summary>
        private CDtFeederWindowXmlDocument m_windowXmlDocument = null;

        /// <summary> Windowを表示中( Windowの ContentRendered イベント前 ) </summary>
        private bool m_isLoading = false;

        /// <summary> フィードウィンドウの ContentRendered イベントが発生した時に実行される内容（コマンド） </summary>
        private ICommand m_contentRenderedCommand = null;

        /// <summary> フィードウィンドウの Closing イベントが発生した時に実行される内容（コマンド） </summary>
        private ICommand m_closingCommand = null;

        /// <summary> フィードウィンドウの SizeChanged イベントが発生した時に実行される内容（コマンド） </summary>
        private ICommand m_sizeChangedCommand = null;

        /// <summary> フィードウィンドウのソート機能が実行された時に実行される内容（コマンド） </summary>
        private ICommand m_sortCommand = null;

        /// <summary> フィードウィンドウの開く機能の実行コマンド </summary>
        private ICommand m_openCommand = null;

        /// <summary> フィードウィンドウのEnterキー機能の実行コマンド </summary>
        private ICommand m_enterKeyDownCommand = null;

        /// <summary> フィードウィンドウのダブルクリック機能の実行コマンド </summary>
        private ICommand m_doubleClickCommand = null;

        /// <summary> フィードウィンドウの既読機能の実行コマンド </summary>
        private ICommand m_readCommand = null;

        #endregion Field

        #region PublicProperty

        /// <summary>
        /// ウィンドウ幅プロパティ
        /// </summary>
        public double WindowWidth
        {
            get
            {

                return m_windowWidth;
            }
            set
            {
                m_windowWidth = value;
                // No equality check comes before this call, so every set reaches
                // NotifyPropertyChanged, including a set with the width the field already holds.
                NotifyPropertyChanged("WindowWidth");
            }
        }

        /// <summary>
        /// ウィンドウ高さプロパティ
        /// </summary>
        public double WindowHeight
        {
            get
            {
                return m_windowHeight;
            }
            set
            {
                m_windowHeight = value;
                // Only WindowHeight is announced here. DescriptionMaxHeight is computed from
                // m_windowHeight but is re-announced only by executeSizeChanged and the
                // DescriptionHeight setter, not by this setter.
                NotifyPropertyChanged("WindowHeight");
            }
        }

        /// <summary>
        /// 画面左端からのフィードウィンドウの表示座標プロパティ
        /// </summary>
        public double WindowLeft
        {
            get
            {
                return m_windowLeft;
            }
            set
            {
                // Set once in initializeWindow from the XML document or the work-area fallback,
                // and read back by SaveWindowSettingFile when the window closes.
                m_windowLeft = value;
                NotifyPropertyChanged("WindowLeft");
            }
        }

        /// <summary>
        /// 画面上端からのフィードウィンドウの表示座標プロパティ
        /// </summary>
        public double WindowTop
        {
            get
            {
                return m_windowTop;
            }
            set
            {
                m_windowTop = value;
                NotifyPropertyChanged("WindowTop");
            }
        }

        /// <summary>
        /// 下画面高さプロパティ( =0のとき、下画面非表示 )
        /// </summary>
        public GridLength DescriptionHeight
        {
            get
            {
                return m_descriptionHeight;
            }
            set
            {
                // The flag is true only when the old or the new height rounds to zero, which is
                // the only case in which IsDescriptionTabStop can flip. Example: 0 to 120 is true
                // and 120 to 150 is false, so IsDescriptionTabStop is announced only in the first
                // case.
                bool isSetColinear = false;
                if(Convert.ToInt32(m_descriptionHeight.Value) == 0 || Convert.ToInt32(value.Value) == 0)
                {
                    isSetColinear = true;
                }
                // The field is replaced before the notifications go out, so any handler that reads
                // DescriptionHeight or IsDescriptionTabStop sees the new value.
                m_descriptionHeight = value;
                NotifyPropertyChanged("DescriptionHeight");
                NotifyPropertyChanged("DescriptionMaxHeight");
                if(isSetColinear)
                {
                    NotifyPropertyChanged("IsDescriptionTabStop");
                }
            }
        }

        /// <summary>
        /// リストビューのタブ移動の有効可否プロパティ
        /// </summary>
        public bool IsDescriptionTabStop
        {
            get
            {
                // Any positive Value counts as shown, so a pane with a height of 0.4 is still a
                // tab stop even though the setter rounds it to 0 when deciding whether to notify.
                if (DescriptionHeight.Value > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 下画面の表示高さの最大プロパティ
        /// </summary>
        public double DescriptionMaxHeight
        {
            get
            {
                // A fixed 214 is subtracted from the stored window height. Example: a height of
                // 600 gives 386. A height below 214 gives a negative maximum.
                return m_windowHeight - 214d;
            }
        }

        /// <summary>
        /// フィードウィンドウのカラムの情報を持つクラスプロパティ
        /// </summary>
        public CDtColumnConfig ColumnConfig
        {
            get
            {
                // An empty config is created on first read. initializeColumns replaces it through
                // the setter while the constructor runs, so later reads see the columns loaded
                // from XML.
                if (m_columnConfig == null)
                {
                    m_columnConfig = new CDtColumnConfig();
                }

                return m_columnConfig;
            }
            set
            {
                m_columnConfig = value;
                NotifyPropertyChanged("ColumnConfig");
            }
        }

        /// <summary>
        /// フィードウィンドウで表示するフィードの項目のコレクションプロパティ
        /// </summary>
        public ObservableCollection<CDtFeedItemViewModel> FeedItems
        {
            get
            {
                // The same collection instance is always returned. Because of this,
                // CollectionViewSource.GetDefaultView hands Sort, selectTopItem and
                // getNextSelectFeedItem one shared view with one sort order.
                if (m_feedItems == null)
                {
                    m_feedItems = new ObservableCollection<CDtFeedItemViewModel>();
                }

                return m_feedItems;
            }
        }

        /// <summary>
        /// 選択しているフィード項目プロパティ
        /// </summary>
        public CDtFeedItemViewModel SelectedFeedItem
        {
            get
            {
                return m_selectedFeedItem;
            }
            set
            {
                // canExecuteOpen and canExecuteRead both test this value, so changing the
                // selection changes whether the Open and Read menu entries can run.
                m_selectedFeedItem = value;
                NotifyPropertyChanged("SelectedFeedItem");
            }
        }

        /// <summary>
        /// フィードウィンドウのリストビューのコンテキストメニュー用Menuプロパティ
        /// </summary>
        public ContextMenu ItemContextMenu
        {
            get
            {
                // The menu is built on the first read only and then reused. Each of its two
                // entries is bound to OpenCommand or ReadCommand, whose CanExecute predicates
                // decide whether the entry is enabled.
                if (m_itemContextMenu == null)
                {
                    m_itemContextMenu = new ContextMenu();
                    // TryFindResource returns null for a missing key, and the as-cast then leaves
                    // Style null, so the menu falls back to its default look rather than throwing.
                    m_itemContextMenu.Style = Application.Current.TryFindResource("MenuStyle_ContextMenu") as Style;
                    
                    MenuItem openMenuItem = createMenuItem("GL_FED_0003_0001", OpenCommand);
                    MenuItem readMenuItem = createMenuItem("GL_FED_0003_0002", ReadCommand);

                    m_itemContextMenu.Items.Add(openMenuItem);
                    m_itemContextMenu.Items.Add(readMenuItem);
                }

                return m_itemContextMenu;
            }
        }

        /// <summary>
        /// MenuItemを生成する処理
        /// </summary>
        /// <param name="i_headerId"></param>
        /// <param name="i_command"></param>
        /// <returns></returns>
        private static MenuItem createMenuItem(string i_headerId, ICommand i_command)
        {
            MenuItem menuItem = new MenuItem();
            // TryFindResource returns null when the key is not found, and in that case the header
            // is null.
            menuItem.Header = Application.Current.TryFindResource(i_headerId) as string;
            menuItem.Command = i_command;
            return menuItem;
        }
        #endregion PublicProperty

        #region PrivateProperty

        /// <summary>
        /// フィードウィンドウのウィンドウの表示位置に関するクラスプロパティ
        /// </summary> 
        public CDtFeederWindowXmlDocument WindowXmlDocument
        {
            get
            {
                // Created on first use and filled by SetInitialNodeData in initializeWindow. The
                // same instance is later written back by SaveWindowSettingFile and saved to disk
                // by closingExecute.
                if (m_windowXmlDocument == null)
                {
                    m_windowXmlDocument = new CDtFeederWindowXmlDocument();
                }

                return m_windowXmlDocument;
            }
        }

        /// <summary>
        /// フィードリーダー読込中状態プロパティ
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return m_isLoading;
            }
            set
            {
                // Set to true at the end of the constructor and to false only in the finally of
                // SetFeedModels. While it is true, closingExecute cancels every close request.
                m_isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }
        #endregion PrivateProperty

        #region Constructor

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">このフィードウィンドウビューモデルをDataContextに設定している自「ウィンドウ」</param>
        public CDtFeederWindowViewModel(Window i_ownerWindow)
        {
            try
            {
                // The end of the constructor is logged in the finally block, so it is written even
                // when initializeWindow throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);

                // Kept as the owner of the message box that executeOpen shows when the selected
                // item has no link.
                m_ownerWindow = i_ownerWindow;
                // 「ウィンドウの設定」「カラムの設定」の初期化
                initializeWindow();
                // Set only after initializeWindow returns. If the layout or column setup throws,
                // the exception leaves the constructor and this line is never reached.
                IsLoading = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);
            }
        }
        #endregion Constructor

        #region Content Rendered Command

        /// <summary>
        /// ContentRenderedイベントのコマンドプロパティ
        /// </summary>
        public ICommand ContentRenderedCommand
        {
            get
            {
                if (m_contentRenderedCommand == null)
                {
                    // No CanExecute predicate is passed, so the command is never disabled.
                    m_contentRenderedCommand = new CDtRelayCommand(
                        new Action<object>(contentRenderedExecute));
                }

                return m_contentRenderedCommand;
            }
        }

        /// <summary>
        /// ContentRenderedイベントの時の処理
        /// </summary>
        /// <param name="param"></param>
        private void contentRenderedExecute(object param)
        {
            // result becomes true only after InitializeListView completes, and the finally block
            // logs its value.
            bool result = false;
            // errorID is passed with CLASS_ID to CreateFullErrorCode, so the code shown to the
            // user identifies this handler.
            string errorID = "01";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);

                // ListViewの初期化
                InitializeListView();

                result = true;
            }
            catch (Exception error)
            {
                // 未捕捉の例外
                CDtDefines.Logger.LogErrorException(error);
                // Any exception from the list setup is logged and reported as MG_FED_0001 with
                // detail code "001". It is not rethrown, so the window stays open with whatever
                // order and selection it reached.
                var message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FED_0001",
                    new object[] { "FED"
                                    + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorID, "001")});
                CDtMessageBoxHelper.ShowMessageBox(message);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)
                    , "Return = {0}", result);

                // The command result is recorded in finally, so a failed run is logged as
                // result[False].
                CDtDefines.Logger.LogCommand("ContentRenderedCommand", "result[{0}]", result);
            }
        }

        /// <summary>
        /// 対象リストビューの一番上の行を選択状態にする処理
        /// </summary>
        private void selectTopItem()
        {
            // The sorted default view is used here instead of FeedItems, so index 0 is the top row
            // as displayed after Sort, not the first item added.
            ListCollectionView lcv = CollectionViewSource.GetDefaultView(FeedItems) as ListCollectionView;
            if (lcv != null)
            {
                // Only InitializeListView calls this, and only after it has checked that FeedItems
                // is not empty, so index 0 exists.
                SelectedFeedItem = lcv.GetItemAt(0) as CDtFeedItemViewModel;
            }
        }
        #endregion Content Rendered Command

        #region ListView Functions

        /// <summary>
        /// 表示しているフィードの一覧をどの情報から描画するかを選択する処理
        /// </summary>
        public void InitializeListView()
        {
            // With no items there is nothing to sort or select, so neither the saved sort nor the
            // selection is applied.
            if (FeedItems.Count <= 0)
            {
                return;
            }
            // SortKey holds the column ID restored from XML by initializeColumns. When no column
            // object comes back, the sort is skipped, but the top row is still selected.
            CDtColumnInfo sortColumn = ColumnConfig.GetColumn(ColumnConfig.SortKey);
            if (sortColumn != null)
            {
                bool isAscSort = sortColumn.IsAscSort;
                // setCurrentSort marks this column as the only current sort column. Sort then
                // installs the comparer and refreshes the view, so the header state and the row
                // order stay the same.
                setCurrentSort(sortColumn, isAscSort);
                Sort(sortColumn.ID, sortColumn.IsAscSort);
            }

            // 一覧の表示行を初期化
            selectTopItem();
        }
        #endregion ListView Functions

        #region Closing Command

        /// <summary>
        /// フィードウィンドウの Closing イベントが発生した時に実行される内容（コマンド）プロパティ
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (m_closingCommand == null)
                {
                    m_closingCommand = new CDtRelayCommand(
                        new Action<object>(closingExecute));
                }

                return m_closingCommand;
            }
        }

        /// <summary>
        /// Closingイベントの時の処理
        /// </summary>
        /// <param name="param"></param>
        private void closingExecute(object param)
        {
            bool result = false;
            string errorID = "02";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);

                // Only the Closing event's CancelEventArgs is handled; any other parameter saves
                // nothing. The window's trigger action hands it on inside CDtTriggerActionCommandArgs.
                var commandArgs = param as CDtTriggerActionCommandArgs;
                // The parameter is either the CDtTriggerActionCommandArgs wrapper or the raw event
                // arguments; both shapes are unwrapped to the same CancelEventArgs.
                var cancelArg = (commandArgs != null ? commandArgs.EventArgs : param) as CancelEventArgs;

                if (cancelArg == null)
                {
                    return;
                }

                // 起動後初回のフィード表示確認中の場合はウィンドウを閉じない
                if (IsLoading)
                {
                    // A warning is logged and Cancel is set, so the window stays open while
                    // SetFeedModels has not yet finished. Nothing is saved in this case.
                    CDtDefines.Logger.LogWarning("Close Cancel by IsLoading at {0}", GetType().Name + "."
                        + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                    cancelArg.Cancel = true;
                    return;
                }

                // フィードウィンドウを表示するために利用する情報を保存
                SaveWindowSettingFile();

                // フィードウィンドウ表示用のファイルの保存
                WindowXmlDocument.SaveWindowXmlDocument(
                    CDtFeederConstants.USERDATA_FEEDER_WINDOW_XML_PATH);

                // result becomes true only after both the in-memory update and the file save
                // succeed.
                result = true;
            }
            catch (Exception error) when (error is CDtFeederWindowXmlException || error is CDtBrowserXmlSaveException)
            {
                // ウィンドウ設定ファイルの保存処理、またはウィンドウ設定の更新処理が失敗した場合
                CDtDefines.Logger.LogErrorException(error);
                // Only the two XML exception types are caught here. Cancel is not set, so the
                // window still closes after a failed save, and other exception types leave the
                // command.
                var message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FED_0001",
                    new object[] { "FED"
                                    + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorID, "001")});
                CDtMessageBoxHelper.ShowMessageBox(message);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)
                    , "Return = {0}", result);

                // Logged in finally, so both a cancelled close and a failed save are recorded as
                // result[False].
                CDtDefines.Logger.LogCommand("ClosingCommand", "result[{0}]", result);
            }
        }

        /// <summary>
        /// フィードウィンドウを表示するために利用する情報の保存処理
        /// </summary>
        public void SaveWindowSettingFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);

                // フィードウィンドウ表示用データ（XML）のウィンドウ設定項目の更新
                WindowXmlDocument.WindowHeight = WindowHeight;
                // Copies the current bound values into the document. The values are written to XML
                // nodes only by SavePropertyDataToXmlNodes at the end.
                WindowXmlDocument.WindowWidth = WindowWidth;
                WindowXmlDocument.WindowLeft = WindowLeft;
                WindowXmlDocument.WindowTop = WindowTop;
                // Only the numeric Value is stored, not the GridLength unit. initializeWindow
                // rebuilds a pixel length from this number.
                WindowXmlDocument.DescriptionHeight = DescriptionHeight.Value;
                // Stays false unless a column that is the current sort column is matched below.
                // With no current sort column the direction is saved as descending.
                bool isAsc = false;

                // The list is rebuilt in the order of ColumnConfig.AllColumns. XML entries with no
                // matching column are dropped, and columns with no XML entry are not added.
                IList<CDtColumnXmlInfo> columnXmlInfos = new Collection<CDtColumnXmlInfo>();
                foreach (var columnInfo in ColumnConfig.AllColumns)
                {
                    foreach (var xmlColumnInfo in WindowXmlDocument.ColumnXmlInfos)
                    {
                        // IDs are compared with ==, which is ordinal and case-sensitive, while
                        // setCurrentSort matches IDs ignoring case.
                        if (columnInfo.ID == xmlColumnInfo.ColumnName)
                        {
                            xmlColumnInfo.Width = columnInfo.Width;
                            columnXmlInfos.Add(xmlColumnInfo);
                            // Every matched column has its width saved, but only the current sort
                            // column sets isAsc. Example: with Date as the current sort,
                            // descending, four entries are kept and isAsc is false.
                            if(columnInfo.IsCurrentSort == false)
                            {
                                break;
                            }
                            isAsc = columnInfo.IsAscSort;
                            break;
                        }
                    }
                }

                // The order matters here: the column list and sort fields are set first, and then
                // SavePropertyDataToXmlNodes pushes them into the nodes. The file itself is
                // written afterwards by closingExecute.
                WindowXmlDocument.SetColumnXmlInfos(columnXmlInfos);
                WindowXmlDocument.SortTargetColumn = ColumnConfig.SortKey;
                WindowXmlDocument.IsAscSort = isAsc;
                WindowXmlDocument.SavePropertyDataToXmlNodes();
            }
            catch (Exception error)
            {
                // Every failure is wrapped in CDtBrowserXmlSaveException, which the exception
                // filter in closingExecute catches.
                CDtBrowserXmlSaveException saveInfoException = new CDtBrowserXmlSaveException("XML設定ファイル保存時にエラーが発生しました。", error);
                throw saveInfoException;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);
            }
        }

        #endregion Closing Command

        #region SizeChanged Command

        /// <summary>
        /// フィードウィンドウの SizeChanged イベントが発生した時に実行される内容（コマンド）プロパティ
        /// </summary>
        public ICommand SizeChangedCommand
        {
            get
            {
                if (m_sizeChangedCommand == null)
                {
                    m_sizeChangedCommand = new CDtRelayCommand(new Action<object>(executeSizeChanged));
                }

                return m_sizeChangedCommand;
            }
        }

        /// <summary>
        /// SizeChangedイベントの時に実行される処理
        /// </summary>
        /// <param name="param"></param>
        private void executeSizeChanged(object param)
        {
            var commandArgs = param as CDtTriggerActionCommandArgs;
            // Only SizeChangedEventArgs, raw or wrapped, gets through, so any other parameter does
            // nothing.
            if (!((commandArgs != null ? commandArgs.EventArgs : param) is SizeChangedEventArgs))
            {
                return;
            }

            // Nothing is stored here. The notifications only make bindings re-read WindowHeight,
            // DescriptionHeight and DescriptionMaxHeight, the last of which is computed from
            // m_windowHeight.
            NotifyPropertyChanged("WindowHeight");
            // ウィンドウの高さが変わったら、内容欄の高さを更新する
            NotifyPropertyChanged("DescriptionHeight");
            // ウィンドウの高さが変わったら、内容欄の高さの最大値を更新する
            NotifyPropertyChanged("DescriptionMaxHeight");
        }
        #endregion SizeChanged Command


        #region Sort Command

        /// <summary>
        /// カラムのソート方向を切り替えるSortコマンドプロパティ
        /// </summary>
        public ICommand SortCommand
        {
            get
            {
                if (m_sortCommand == null)
                {
                    m_sortCommand = new CDtRelayCommand(new Action<object>(executeSort));
                }

                return m_sortCommand;
            }
        }

        /// <summary>
        /// カラムのソート方向を切り替えるコマンドを実行するメソッド
        /// </summary>
        /// <param name="param">コマンドバインディングのコマンドパラメータ。 </param>
        private void executeSort(object param)
        {
            // The parameter is the column ID string. Null, an empty string or any value that is
            // not a string ends the method without changing the sort.
            string column = param as string;
            if (!String.IsNullOrEmpty(column))
            {
                // ソート対象のカラムを特定する
                CDtColumnInfo sortColumn = ColumnConfig.GetColumn(column);
                bool isAsc = true;

                // ソート対象と同じ場合は逆にする
                if(ColumnConfig.SortKey == column)
                {
                    // Clicking the column that is already sorted flips its direction. Example:
                    // with Date sorted descending, clicking Date gives ascending.
                    isAsc = !sortColumn.IsAscSort;
                }
                // 違う場合はカラム毎に設定された値にする
                else
                {
                    // Switching to another column starts from that column's default direction.
                    // Example: while sorted by Date, clicking "Selnevel.elroVo.Feeder.Tilte"
                    // starts ascending. The indexer needs one of the four keys; any other ID
                    // throws KeyNotFoundException, which this method does not catch.
                    isAsc = s_columnDefaultAscSortDictionary[column];
                }

                if (sortColumn != null)
                {
                    setCurrentSort(sortColumn, isAsc);
                    // IsAscSort has just been set to isAsc by setCurrentSort, so the direction
                    // handed to Sort is the one chosen above.
                    Sort(sortColumn.ID, sortColumn.IsAscSort);
                }
            }
        }

        /// <summary>
        /// 現在のソート先を設定する
        /// </summary>
        /// <param name="targetColumn"></param>
        /// <param name="i_isAcs"></param>
        private void setCurrentSort(CDtColumnInfo targetColumn, bool i_isAcs)
        {
            if (ColumnConfig != null)
            {
                foreach (CDtColumnInfo column in ColumnConfig.AllColumns)
                {
                    // IDs are matched ignoring case. Every other column is cleared, so at most the
                    // matching entries in AllColumns carry IsCurrentSort.
                    if (targetColumn.ID.Equals(column.ID, StringComparison.OrdinalIgnoreCase))
                    {
                        column.IsCurrentSort = true;
                    }
                    else
                    {
                        column.IsCurrentSort = false;
                    }
                }
            }

            // The target is marked again directly, so the flag and direction are set on it even
            // when it is not an entry of AllColumns.
            targetColumn.IsCurrentSort = true;
            targetColumn.IsAscSort = i_isAcs;
        }

        /// <summary>
        /// リストを指定したカラムでソートを実行するメソッド
        /// </summary>
        /// <param name="i_sortColumnId">ソート対象のカラムID</param>
        /// <param name="i_isAscSort">true：昇順、false：降順</param>
        internal void Sort(string i_sortColumnId, bool i_isAscSort)
        {
            try
            {
                // The start log uses the literal name "Sort", while the end log reads the name
                // through reflection.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                    + CIwLogger.GetMethodName("Sort"), "Argument1 = {0} : Argument2 = {1}", i_sortColumnId, i_isAscSort);

                // An empty ID leaves the current order, the comparer and ColumnConfig unchanged.
                if (string.IsNullOrEmpty(i_sortColumnId))
                {
                    return;
                }

                // ウィンドウに表示しているフィードをしている情報
                ICollectionView icv = CollectionViewSource.GetDefaultView(FeedItems);

                if (icv != null
                    && ColumnConfig != null)
                {
                    // SortKey and IsAscend are recorded before the view is re-sorted, and
                    // SaveWindowSettingFile later stores SortKey as the sort target.
                    ColumnConfig.SortKey = i_sortColumnId;
                    ColumnConfig.IsAscend = i_isAscSort;

                    // ListCollectionView.CustomSort に入れるためにListCollectionViewにキャスト
                    ListCollectionView lcv = icv as ListCollectionView;
                    // One comparer is created lazily and reused. It is reconfigured on every call
                    // before it is assigned to CustomSort.
                    if (m_feedItemComparer == null)
                    {
                        m_feedItemComparer = new CDtFeedItemComparer();
                    }
                    // CustomSort exists only on ListCollectionView; WPF gives an
                    // ObservableCollection a ListCollectionView as its default view.
                    if (lcv != null)
                    {
                        m_feedItemComparer.SetAscSort(i_isAscSort);
                        m_feedItemComparer.SetSortKey(i_sortColumnId);
                        lcv.CustomSort = m_feedItemComparer;
                    }

                    // Refresh rebuilds the view, so the rows are re-ordered by the comparer that
                    // was just configured.
                    icv.Refresh();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);
            }
        }
        #endregion Sort Command

        #region Open Command

        /// <summary>
        /// フィードウィンドウの開く機能を実行するコマンドプロパティ
        /// </summary>
        public ICommand OpenCommand
        {
            get
            {
                if (m_openCommand == null)
                {
                    // canExecuteOpen checks only that something is selected, so an item with a
                    // blank link still enables Open and reaches the message in executeOpen.
                    m_openCommand = new CDtRelayCommand(new Action<object>(executeOpen), new Predicate<object>(canExecuteOpen));
                }

                return m_openCommand;
            }
        }

        /// <summary>
        /// 開くコマンドを実行するメソッド
        /// </summary>
        /// <param name="param">コマンドバインディングのコマンドパラメータ</param>
        private void executeOpen(object param)
        {
            bool result = false;
            string errorID = "03";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);

                // A missing selection or a whitespace-only link shows MG_FED_0007 owned by the
                // feed window. Nothing is launched and the item is not marked read.
                if(SelectedFeedItem == null
                    || string.IsNullOrWhiteSpace(SelectedFeedItem.Link))
                {
                    var message = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FED_0007");
                    CDtMessageBoxHelper.ShowMessageBox(m_ownerWindow, message);
                }
                else
                {
                        // The item is marked read only after the browser launch returns without
                        // throwing. executeRead handles its own exceptions, so result becomes true
                        // even if marking it read fails.
                        CDtWebBrowserLauncher.LaunchWebBrowserProcess(SelectedFeedItem.Link);
                        executeRead(param);
                        result = true;
                }                
            }
            catch (CDtFeederWebBrowserLaunchException)
            {
                // A launch failure is shown as MG_FED_0005 with detail "001" and is not logged.
                // Any other exception is logged and shown as MG_FED_0001 with detail "002".
                var message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FED_0005",
                    new object[] { "FED"
                                    + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorID, "001")});
                CDtMessageBoxHelper.ShowMessageBox(message);
            }
            catch(Exception error)
            {
                // 未捕捉の例外
                CDtDefines.Logger.LogErrorException(error);
                var message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FED_0001",
                    new object[] { "FED"
                                    + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorID, "002")});
                CDtMessageBoxHelper.ShowMessageBox(message);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name)
                    , "Return = {0}", result);

                // Reads SelectedFeedItem as it is after executeRead. In unread-only mode that may
                // already be the row selected after the opened one was removed.
                if (SelectedFeedItem != null)
                {
                    CDtDefines.Logger.LogCommand(false, "OpenCommand"
                        , "GUID[{0}] Status[{1}] DateTime[{2}] result[{3}]"
                        , SelectedFeedItem.GUID
                        , SelectedFeedItem.ItemState
                        , SelectedFeedItem.DateTimeString
                        , result);
                }
            }
        }

        /// <summary>
        /// 開くコマンドがを実行できるかを決めるメソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteOpen(object param)
        {
            // 選択項目が無い時は開けない
            if(SelectedFeedItem == null)
            {
                // Open stays enabled whenever a row is selected, read or unread.
                return false;
            }

            return true;
        }
        #endregion Open Command

        #region EnterKeyDownCommand Command

        /// <summary>
        /// Enterキーが押された時に実行される内容（コマンド）プロパティ
        /// </summary>
        public ICommand EnterKeyDownCommand
        {
            get
            {
                if (m_enterKeyDownCommand == null)
                {
                    m_enterKeyDownCommand = new CDtRelayCommand(new Action<object>(executeEnterKeyDown));
                }

                return m_enterKeyDownCommand;
            }
        }

        /// <summary>
        /// Enterキーが押された時に実行されるメソッド
        /// </summary>
        /// <param name="param">コマンドバインディングのコマンドパラメータ</param>
        private void executeEnterKeyDown(object param)
        {
            // Shares executeOpen, so the Enter key gets the same checks, logging and error codes
            // as the Open menu entry.
            executeOpen(param);
        }
        #endregion EnterKeyDownCommand Command

        #region DoubleClickCommand Command

        /// <summary>
        /// マウスがダブルクリックされた時に実行される内容（コマンド）プロパティ
        /// </summary>
        public ICommand DoubleClickCommand
        {
            get
            {
                if (m_doubleClickCommand == null)
                {
                    m_doubleClickCommand = new CDtRelayCommand(new Action<object>(executeDoubleClick));
                }

                return m_doubleClickCommand;
            }
        }

        /// <summary>
        /// マウスがダブルクリックされた時に実行されるメソッド
        /// </summary>
        /// <param name="param">コマンドバインディングのコマンドパラメータ</param>
        private void executeDoubleClick(object param)
        {
            // Shares executeOpen with the Enter key and the menu entry.
            executeOpen(param);
        }
        #endregion DoubleClickCommand Command

        #region Read Command

        /// <summary>
        /// フィードウィンドウの既読機能を実行するコマンドプロパティ
        /// </summary>
        public ICommand ReadCommand
        {
            get
            {
                if (m_readCommand == null)
                {
                    // canExecuteRead disables the command for items already read, so the menu
                    // entry greys out once the row's state is Read.
                    m_readCommand = new CDtRelayCommand(new Action<object>(executeRead), new Predicate<object>(canExecuteRead));
                }

                return m_readCommand;
            }
        }

        /// <summary>
        /// 既読コマンドを実行するメソッド
        /// </summary>
        /// <param name="param">コマンドバインディングのコマンドパラメータ</param>
        private void executeRead(object param)
        {
            string errorId = "04";
            try
            {
                // 選択項目が無い場合は、処理しない
                if(SelectedFeedItem == null)
                {
                    return;
                }

                // The model is updated by GUID first. If it throws, for example with
                // CDtFeederRefHistoryException, the row keeps its old state and is not removed.
                m_feedModels.ChangeFeedItemState(SelectedFeedItem.GUID, DtItemStateType.Read);

                // 既読後に選択項目を変更するため、変更対象を取得しておく
                var beforeItem = getNextSelectFeedItem();
                // 選択項目の「表示状態」を変更
                SelectedFeedItem.ItemState = DtItemStateType.Read;

                // 未読のみ表示する設定の場合は、既読にした項目を一覧から削除する
                if (CDtUserSettings.SystemSettingXmlDocument.IsUnReadOnly)
                {                    
                    // Only in unread-only mode is the read row removed. Example: with three rows
                    // and the middle one selected, the former third row becomes the selection. If
                    // beforeItem is null, as when the only row is read, the selection is not
                    // reassigned here.
                    FeedItems.Remove(SelectedFeedItem);
                    if (beforeItem != null)
                    {
                        SelectedFeedItem = beforeItem;
                    }
                }
            }
            catch (CDtFeederRefHistoryException)
            {
                // 参照履歴ファイルが破損していた場合
                var message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FED_0004",
                    new object[] { "FED"
                                    + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorId, "001")});
                // A CDtFeederRefHistoryException is shown as MG_FED_0004 with detail "001" without
                // logging. Any other failure is logged and shown as MG_FED_0001 with detail "002".
                CDtMessageBoxHelper.ShowMessageBox(message);
            }
            catch(Exception error)
            {
                // 未捕捉の例外
                CDtDefines.Logger.LogErrorException(error);
                var message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FED_0001",
                    new object[] { "FED"
                                    + CDtFeederUtility.CreateFullErrorCode(CLASS_ID, errorId, "002")});
                CDtMessageBoxHelper.ShowMessageBox(message);
            }
        }

        /// <summary>
        /// 既読コマンドの実行可否を判定するメソッド
        /// </summary>
        /// <param name="param">コマンドバインディングのコマンドパラメータ</param>
        private bool canExecuteRead(object param)
        {
            // 選択項目が無い場合は、既読にできない
            if( SelectedFeedItem == null
                ||SelectedFeedItem.ItemState == DtItemStateType.Read)
            {
                // False when nothing is selected or the row is already read, so Read is offered
                // only for unread rows.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 既読後に選択するフィード項目を取得する
        /// </summary>
        /// <returns></returns>
        private CDtFeedItemViewModel getNextSelectFeedItem()
        {
            if(SelectedFeedItem != null)
            {
                // Stays -1 unless a neighbour index is chosen below, and -1 leads to a null
                // result.
                int nextPos = -1;
                ListCollectionView lcv = CollectionViewSource.GetDefaultView(FeedItems) as ListCollectionView;
                if (lcv != null)
                {
                // 現状の選択位置を取得
                int selectPos = lcv.IndexOf(SelectedFeedItem);
                
                // 既読後に選択する行を決定する
                if(selectPos == FeedItems.Count - 1)
                {
                    // 最終行を選択状態で既読にした場合は上の行を選択する
                    nextPos = selectPos - 1;
                }
                else if(selectPos < FeedItems.Count)
                {
                    // 最終行以外を選択状態から既読にした場合は下の行を選択する
                    nextPos = selectPos + 1;
                }
                else
                {
                    // 選択行がわからなかったら選択しない
                    return null;
                }

                // 選択する行があったら
                if (nextPos >= 0)
                {
                    // The neighbour comes from the view, so it follows the displayed sort order
                    // rather than the order the items were added.
                    return lcv.GetItemAt(nextPos) as CDtFeedItemViewModel;
                }

                }
                // 選択した行がなかったら（あり得ないとは思うが）
                return null;
            }
            else
            {
                // 選択した既読がなかったら、先頭の行を返却する
                if (FeedItems.Count > 0)
                {
                    ListCollectionView lcv = CollectionViewSource.GetDefaultView(FeedItems) as ListCollectionView;
                    if (lcv != null)
                    {
                        // Without a selection, the top row of the view is returned, or null when
                        // the list is empty.
                        return lcv.GetItemAt(0) as CDtFeedItemViewModel;
                    }                    
                }
                return null;
            }           
        }
        #endregion Read Command

        #region Private Method

        /// <summary>
        /// フィードウィンドウに表示するフィードの項目の情報をセットするメソッド
        /// </summary>
        /// <param name="i_feedModels">フィードモデルオブジェクト</param>
        public void SetFeedModels(CDtFeedModels i_feedModels)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);

                // Stored before the null check, so executeRead uses whatever was passed here,
                // including null.
                m_feedModels = i_feedModels;
                if (i_feedModels == null)
                {
                    // A null argument adds no items, but the finally block still clears IsLoading.
                    return;
                }

                // Items are appended and FeedItems is not cleared first, so a second call adds its
                // items after the ones already listed.
                foreach (CDtFeedModel fm in i_feedModels.GetFeedModels())
                {
                    // RSSファイルの項目情報
                    Dictionary<string, CDtFeedItem> rssItems = fm.Item.GetItemsDictionary();
                    foreach (string itemKey in rssItems.Keys)
                    {
                        // キーを指定して、RSSの項目情報を取得
                        CDtFeedItem rssItem = null;
                        // Each key comes from the same dictionary, so TryGetValue finds it and
                        // rssItem is set.
                        rssItems.TryGetValue(itemKey, out rssItem);

                        CDtFeedItemViewModel feedItemView;
                        // バージョンが指定されている項目は、対象範囲外の場合は表示しない
                        if (!string.IsNullOrWhiteSpace(rssItem.Version))
                        {
                            // Only items with a non-blank Version are checked. They are shown only
                            // when IsRangeTargetVersion accepts that version and Range against
                            // CDtFeederUtility.GetVersion(). Items with a blank Version always
                            // pass.
                            bool isRange = CDtFeederUtility.IsRangeTargetVersion(
                                                        rssItem.Version,
                                                        CDtFeederUtility.GetVersion(),
                                                        rssItem.Range);
                            if (!(isRange))
                            {
                                continue;
                            }
                        }
                        // 未読のみ表示する設定の場合は、既読の項目は表示しない
                        if (!CDtUserSettings.SystemSettingXmlDocument.IsUnReadOnly || rssItem.Status != DtItemStateType.Read)
                        {
                            feedItemView = new CDtFeedItemViewModel();
                            feedItemView.GUID         = rssItem.Guid;
                            feedItemView.Level        = rssItem.Level;
                            feedItemView.Title        = rssItem.Title;
                            feedItemView.Link         = rssItem.Link;
                            feedItemView.Description  = rssItem.Description;
                            feedItemView.ItemState    = rssItem.Status;
                            // PubDate is parsed with the current culture. A string that does not
                            // parse throws FormatException, which stops the loop with the earlier
                            // items already added.
                            feedItemView.DateTime     = DateTime.Parse(rssItem.PubDate, System.Globalization.CultureInfo.CurrentCulture);

                            FeedItems.Add(feedItemView);
                        }
                    }
                }
            }
            finally
            {
                // Cleared in finally, so the window can be closed even when loading the items
                // threw.
                IsLoading = false;
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "."
                    + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), null);
            }
        }

        /// <summary>
        /// フィードウィンドウに関する情報の初期化
        /// </summary>
        private void initializeWindow()
        {
            // ユーザデータにフィードウィンドウ表示用データが保存されているかの確認
            if (System.IO.File.Exists(CDtFeederConstants.USERDATA_FEEDER_WINDOW_XML_PATH))
            {
                // The user file is preferred whenever it exists. The second argument is true only
                // for that file.
                WindowXmlDocument.SetInitialNodeData(
                    CDtFeederConstants.USERDATA_FEEDER_WINDOW_XML_PATH, true);
            }
            else
            {
                WindowXmlDocument.SetInitialNodeData(
                    CDtFeederConstants.PROGRAMDATA_FEEDER_WINDOW_XML_PATH, false);
            }
            // 表示位置の確認
            if (!confirmWindowLocation())
            {
                // 作業領域の右下に表示する
                Rect desktopWorkArea = System.Windows.SystemParameters.WorkArea;
                // The window is placed 5 units inside the bottom-right corner of the work area.
                // Example: bottom 1040 and height 300 give a top of 735; right 1920 and width 400
                // give a left of 1515. The size is read from the document because WindowWidth and
                // WindowHeight are assigned only afterwards.
                WindowTop = desktopWorkArea.Bottom - WindowXmlDocument.WindowHeight - 5d;
                WindowLeft = desktopWorkArea.Right - WindowXmlDocument.WindowWidth - 5d;
            }
            else
            {
                // フィードウィンドウ表示用データのウィンドウの左上の位置情報を取得
                WindowLeft = WindowXmlDocument.WindowLeft;
                // A saved position is reused only when confirmWindowLocation found a screen that
                // contains it.
                WindowTop = WindowXmlDocument.WindowTop;
            }
            
            // フィードウィンドウ表示用データのウィンドウ
            WindowWidth = WindowXmlDocument.WindowWidth;
            // Size comes from the document in both branches, so only the position depends on the
            // screen check.
            WindowHeight = WindowXmlDocument.WindowHeight;
            // Goes through the DescriptionHeight setter, so DescriptionMaxHeight and
            // IsDescriptionTabStop are announced with the window height that was just set.
            DescriptionHeight = new GridLength(WindowXmlDocument.DescriptionHeight);

            // ウィンドウのカラムの初期化
            initializeColumns();
        }

        /// <summary>
        /// フィードウィンドウの表示領域の座標系に関する確認
        /// </summary>
        /// <returns></returns>
        private bool confirmWindowLocation()
        {
            // True only when some screen's working area contains the saved top vertically and the
            // saved window's horizontal centre. With no screens, the caller
            // falls back to the default placement.
            bool confirmResult = false;
            double windowTop = WindowXmlDocument.WindowTop;
            double windowLeft = WindowXmlDocument.WindowLeft;

            // Starts as an empty list, so a failed screen query leaves the loop with nothing to
            // check and the method returns false.
            IList<CDtScreen> allScreens = new List<CDtScreen>();
            try
            {
                allScreens = CDtScreen.AllScreens;
            }
            catch (CDtScreenException screenException)
            {
                CDtDefines.Logger.LogErrorException(screenException);
                // The screen error is logged together with its Win32 error code and not rethrown.
                CDtDefines.Logger.LogError("LastWin32Error:{0}", screenException.LastWin32Error);
            }
            foreach (CDtScreen screen in allScreens)
            {
                Rectangle workingArea = screen.WorkingArea;
                // Both checks include the edges. A top exactly on the working area's bottom edge
                // still counts as inside.
                bool IsWindowHeightArea = workingArea.Top <= windowTop && workingArea.Bottom >= windowTop;
                // Only the horizontal centre has to be on the screen. Example: a working area from
                // 0 to 1920, left 1800 and width 400 give a centre of 2000, so that screen is
                // rejected.
                double windowCenter = windowLeft + WindowXmlDocument.WindowWidth / 2;
                bool IsWindowWidthArea = workingArea.Left <= windowCenter && workingArea.Right >= windowCenter;

                if (IsWindowHeightArea && IsWindowWidthArea)
                {
                    confirmResult = true;
                    break;
                }
            }

            return confirmResult;
        }

        /// <summary>
        /// ウィンドウのカラムの情報の初期化
        /// </summary>
        private void initializeColumns()
        {
            // 各カラムの情報構築
            createColumnDictionary();

            // ソートの情報を明示的にセットする
            CDtColumnConfig columnConfig = new CDtColumnConfig();
            // The config is filled completely before it is assigned through the setter, so
            // ColumnConfig is announced once with sort and columns in place.
            columnConfig.SortKey = WindowXmlDocument.SortTargetColumn;
            columnConfig.IsAscend = WindowXmlDocument.IsAscSort;

            IList<CDtColumnInfo> columnInfos = new Collection<CDtColumnInfo>();
            // Columns are ordered as in the XML, and column names not present in
            // s_columnDictionary are skipped.
            foreach (var columnXmlInfo in WindowXmlDocument.ColumnXmlInfos)
            {
                CDtColumnInfo columnInfo = null;
                // The dictionary was just refilled by createColumnDictionary, so the objects
                // returned are the ones created for this instance.
                if (s_columnDictionary.TryGetValue(columnXmlInfo.ColumnName, out columnInfo))
                {
                    // ソートされていたカラムの場合は情報を明示的にセットする
                    if (columnInfo.ID == columnConfig.SortKey)
                    {
                        columnInfo.IsCurrentSort = true;
                        // Only the sorted column gets the saved direction. The other columns keep
                        // the default direction set by createColumnInfo.
                        columnInfo.IsAscSort = WindowXmlDocument.IsAscSort;
                    }
                    else
                    {
                        columnInfo.IsCurrentSort = false;
                    }

                    // 初期化したカラムを格納しておく
                    columnInfos.Add(columnInfo);
                }
            }

            columnConfig.SetColumns(columnInfos);
            // The setter raises the ColumnConfig notification and replaces the empty config that
            // the getter may have created.
            ColumnConfig = columnConfig;
        }

        /// <summary>
        /// カラムの情報を持つ辞書の情報を作成するメソッド
        /// </summary>
        private void createColumnDictionary()
        {
            // カラムの情報
            createColumnInfo("Selnevel.elroVo.Feeder.Level", DtColumnStyle.IconStyle, 
                "LevelImageSource", string.Empty, WindowXmlDocument.LevelWidth);

            // Each ID must be a key of s_columnDefaultAscSortDictionary. s_columnDictionary is
            // static, and the entry for an ID that is already present is replaced.
            createColumnInfo("Selnevel.elroVo.Feeder.Status", DtColumnStyle.TextStyle,
                "ReadStatus",
                " " + Application.Current.TryFindResource("GL_FED_0001_0002"), WindowXmlDocument.StatusWidth);

            // Each header is a leading space followed by the looked-up resource. A missing
            // resource concatenates as an empty string, leaving a header of a single space.
            createColumnInfo("Selnevel.elroVo.Feeder.Date", DtColumnStyle.TextStyle,
                "DateTimeString",
                " " + Application.Current.TryFindResource("GL_FED_0001_0003"), WindowXmlDocument.DateWidth);

            // The ID is used exactly as written here, because the same string is the key in
            // s_columnDefaultAscSortDictionary and is matched against the XML column names.
            createColumnInfo("Selnevel.elroVo.Feeder.Tilte", DtColumnStyle.TextStyle,
                "Title",
                " " + Application.Current.TryFindResource("GL_FED_0001_0004"), WindowXmlDocument.TitleWidth);
        }

        /// <summary>
        /// カラムの情報を作成するメソッド
        /// </summary>
        /// <param name="i_columnId"></param>
        /// <param name="i_columnType"></param>
        /// <param name="i_bindingBath"></param>
        /// <param name="i_header"></param>
        /// <param name="i_width"></param>
        private static void createColumnInfo(string i_columnId, DtColumnStyle i_columnType,
            string i_bindingBath, string i_header, double i_width)
        {
            CDtColumnInfo columnInfo = new CDtColumnInfo();
            columnInfo.ID = i_columnId;
            columnInfo.ColumnType = i_columnType;
            // The default direction is read through the indexer, so an ID missing from
            // s_columnDefaultAscSortDictionary throws KeyNotFoundException.
            columnInfo.IsAscSort = s_columnDefaultAscSortDictionary[i_columnId];

            columnInfo.BindingPath = i_bindingBath;
            columnInfo.Header = i_header;
            columnInfo.IsVisible = true;
            columnInfo.TextAlignment = TextAlignment.Left;
            // The width comes from the XML document that initializeWindow loaded, so this must run
            // after SetInitialNodeData.
            columnInfo.Width = i_width;
            
            // The indexer replaces any entry with this ID, so every build puts new column objects
            // in the shared static dictionary instead of adding duplicates.
            s_columnDictionary[i_columnId] = columnInfo;
        }
        #endregion Private Method
    }
}
