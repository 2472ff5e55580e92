/*
 * Acts as the view model behind the main browser window. The constructor builds the pane view
 * models and command bindings. Initialize then attaches the window and the logic view model.
 * Window lifecycle, focus and size events arrive through lazily created relay commands. Pane sizes
 * and visibilities are read from a per-user XML settings file at load and written back on closing;
 * while Status.IsEditPreview is true, before-edit snapshots stand in for the live layout. Every
 * size event runs one pipeline that refreshes the actual window width, clamps the panes to maxima
 * derived from it, and shrinks panes after a restore from maximized.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// メインウィンドウの ViewModel クラス
    /// </summary>
    public class CDtMainWindowViewModel : CDtWindowViewModelBase, IDisposable
    {
        /// <summary>
        /// 縮小→最大化の状態遷移を示す変数
        /// </summary>
        private bool? m_isChangeNormalToMaximize = null;

        /// <summary>
        /// アプリケーション幅
        /// </summary>
        private double m_actualWindowWidth;

        #region OutputBar

        /// <summary>
        /// 出力ステータス 
        /// </summary>
        private DtApplicationStatus m_applicationStatus;

        /// <summary>
        /// プレビューペインの最大幅 
        /// </summary>
        private double m_previewPaneMaxWidth;

        /// <summary>
        /// プレビューペイの幅 
        /// </summary>
        private GridLength m_previewPaneWidth;

        /// <summary>
        /// プロパティペインの表示状態 
        /// </summary>
        private Visibility m_propertyPaneVisibility;

        /// <summary>
        /// 出力バーの幅 
        /// </summary>
        private double m_outputBarWidth = DEFAULT_OUTPUTBAR_WIDTH;

        /// <summary>
        /// 出力バーのデフォルト幅
        /// </summary>
        internal const double DEFAULT_OUTPUTBAR_WIDTH = 100;

        /// <summary>
        /// 出力バーの表示状態 
        /// </summary>
        private Visibility m_outputBarVisibility;

        /// <summary>
        /// 出力バーのオフセット
        /// </summary>
        private double m_outputBarVerticalOffset;

        #endregion OutputBar

        #region ViewModel

        /// <summary>
        /// ナビゲーションペインの ViewModel
        /// </summary>
        private CDtNavigationViewModel m_navigationViewModel;

        /// <summary>
        /// ファイルリストビューペインの ViewModel
        /// </summary>
        private CDtFileListViewModel m_fileListViewModel;

        /// <summary>
        /// リボン表示領域の ViewModel
        /// </summary>
        private CDtRibbonViewModel m_ribbonViewModel;

        /// <summary>
        /// アドレスバーペインの ViewModel
        /// </summary>
        private CDtAddressBarViewModel m_addressBarViewModel;

        /// <summary>
        /// ステータスバーペインの ViewModel
        /// </summary>
        private CDtStatusBarViewModel m_statusBarViewModel;

        /// <summary>
        /// 簡易検索バーペインの ViewModel
        /// </summary>
        private CDtEasySearchBarViewModel m_easySearchBarViewModel;

        /// <summary>
        /// プレビューペインの ViewModel
        /// </summary>
        private CDtPreviewPaneViewModel m_previewPaneViewModel;

        /// <summary>
        /// プロパティペインの ViewModel
        /// </summary>
        private CDtPropertyPaneViewModel m_propertyPaneViewModel;

        /// <summary>
        /// 出力バーペインの ViewModel
        /// </summary>
        private CDtOutputBarViewModel m_outputBarViewModel;

        /// <summary>
        /// 入力バーペインの ViewModel
        /// </summary>
        private CDtInputBarViewModel m_inputBarViewModel;

        /// <summary>
        /// ドキュメントモニタのハンドラー
        /// </summary>
        private CDtDocumentMonitorEventHandler m_documentMonitorEventHandler;

        #endregion ViewModel

        #region Command

        /// <summary>
        /// 読込み時のコマンド
        /// </summary>
        private ICommand m_loadedCommand;

        /// <summary>
        /// 描画完了時のコマンド
        /// </summary>
        private ICommand m_contentRenderedCommand;

        /// <summary>
        /// 閉じられている時のコマンド
        /// </summary>
        private ICommand m_closingCommand;

        /// <summary>
        /// 閉じた時のコマンド
        /// </summary>
        private ICommand m_closedCommand;

        /// <summary>
        /// 閉じるよう要求をウィンドウに送った時のコマンド
        /// </summary>
        private ICommand m_requestClosingCommand;

        /// <summary>
        /// アクティブ時のコマンド
        /// </summary>
        private ICommand m_activatedCommand;

        /// <summary>
        /// 非アクティブ時のコマンド
        /// </summary>
        private ICommand m_deactivatedCommand;

        /// <summary>
        /// フォーカスが合った時のコマンド
        /// </summary>
        private ICommand m_gotKeyboardFocusCommand;

        /// <summary>
        /// サイズ変更時のコマンド
        /// </summary>
        private ICommand m_sizeChangedCommand;

        /// <summary>
        /// プロパティペインのサイズ変更時のコマンド
        /// </summary>
        private ICommand m_propertyPaneSizeChangedCommand;

        /// <summary>
        /// プレビューペインのサイズ変更時のコマンド
        /// </summary>
        private ICommand m_previewPaneSizeChangedCommand;

        #endregion Command


        #region Preview Change

        /// <summary>
        /// プレビュー編集前のプレビューペイン幅
        /// </summary>
        private GridLength m_beforePreviewWidth;

        /// <summary>
        /// プレビュー編集前のナビゲーション表示
        /// </summary>
        private bool m_beforeNavigationIsVisible;

        /// <summary>
        /// プレビュー編集前のナビゲーション幅
        /// </summary>
        private GridLength m_beforeNavigationWidth;

        /// <summary>
        /// プレビュー編集前の出力バー表示
        /// </summary>
        private bool m_beforeOutputBarIsVisible;
        
        /// <summary>
        /// プレビュー編集前のプロパティペイン表示
        /// </summary>
        private bool m_beforePropertyPaneIsVisible;

        /// <summary>
        /// プレビュー編集前のプロパティペイン高さ
        /// </summary>
        private GridLength m_beforePropertyPaneHeight;
        #endregion Preview Change

        #region 保存
        /// <summary>
        /// ファイルリストビューペインの幅 
        /// </summary>
        private GridLength m_fileListWidth = new GridLength(100, GridUnitType.Star);
        #endregion 保存

        #region UI の設定、取得

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public CDtMainWindowViewModel()
            : base(DtBrowserType.MainBrowser)
        {
            try
            {
                #region 開始ログ

                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName());
                #endregion 開始ログ

                // Each pane view model is given this instance as its parent. LogicViewModel is not
                // assigned until Initialize, so at this point only layout state and bindings
                // exist.
                this.m_navigationViewModel = new CDtNavigationViewModel(this);
                this.m_fileListViewModel = new CDtFileListViewModel(this);
                this.m_ribbonViewModel = new CDtRibbonViewModel(this);
                this.m_addressBarViewModel = new CDtAddressBarViewModel(this);
                this.m_statusBarViewModel = new CDtStatusBarViewModel(this);
                this.m_easySearchBarViewModel = new CDtEasySearchBarViewModel(this);
                this.m_previewPaneViewModel = new CDtPreviewPaneViewModel(this);
                this.m_propertyPaneViewModel = new CDtPropertyPaneViewModel(this);
                this.m_outputBarViewModel = new CDtOutputBarViewModel(this);
                this.m_inputBarViewModel = new CDtInputBarViewModel(this);
                // 状態の変更時のハンドラを追加
                this.Status.PropertyChanged += this.statusPropertyChanged;

                // statusPropertyChanged, subscribed just above, switches the layout into and out
                // of preview editing whenever Status reports a change of IsEditPreview.
                this.m_documentMonitorEventHandler = new CDtDocumentMonitorEventHandler(this);

                // コマンドの登録
                var commandBindings = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "CommandBindingList.xml";
                // Command bindings are read from CommandBindingList.xml in the neutral data
                // folder. The key bindings that Initialize adds come from the localized folder
                // instead.
                this.CommandBindings.AddRange(CDtUIViewModelUtility.GetCommandBindings(commandBindings, this, DtBrowserType.MainBrowser));
            }
            #region 終了ログ
            finally
            {
                // The end log is written in finally, so it appears even when a pane view model or
                // the binding load throws; the exception still propagates to the caller.
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());

            }
            #endregion 終了ログ
        }

        #region プロパティ

        /// <summary>
        /// ウィンドウの種類を取得します
        /// </summary>
        public override DtBrowserType Type
        {
            get
            {
                // Fixed to MainBrowser, matching the browser type passed to the base constructor.
                return DtBrowserType.MainBrowser;
            }
        }

        /// <summary>
        /// 起動状態を取得済みのみ、設定可能
        /// </summary>
        public override DtApplicationStatus ApplicationStatus
        {
            get
            {
                // ClosingForProcessShutdown and Closed are sticky: once either is stored, reads return it
                // unchanged. Any other stored value is recomputed and overwritten on every read,
                // so a setter value other than those two does not survive the next get.
                if (DtApplicationStatus.ClosingForProcessShutdown.Equals(this.m_applicationStatus)
                    || DtApplicationStatus.Closed.Equals(this.m_applicationStatus))
                {
                    return this.m_applicationStatus;
                }

                // Reading this before OwnerWindow is assigned throws, unless the status is already
                // ClosingForProcessShutdown or Closed. Until IsMainWindowFirstShown is set, the status stays
                // Collapsed even after the window has loaded.
                if (this.OwnerWindow.IsLoaded && this.IsMainWindowFirstShown)
                {
                    // A window whose Visibility is Collapsed is reported as Visible here; only an
                    // explicit Hidden maps to the Hidden status.
                    if (Visibility.Hidden.Equals(this.OwnerWindow.Visibility))
                    {
                        this.m_applicationStatus = DtApplicationStatus.Hidden;
                    }
                    else
                    {
                        this.m_applicationStatus = DtApplicationStatus.Visible;
                    }
                }
                else
                {
                    // Collapsed is the fallback whenever the status is not sticky and the two
                    // conditions above are not both met, including every read before the window
                    // has loaded.
                    this.m_applicationStatus = DtApplicationStatus.Collapsed;
                }

                return this.m_applicationStatus;
            }
            set
            {
                // closedExecute writes Closed through this setter. After that, later reads such as
                // those in loadedExecute and contentRenderedExecute see Closed rather than a
                // recomputed state.
                this.m_applicationStatus = value;
            }
        }

        /// <summary>
        ///  起動状態が表示済みか判断するためのフラグを取得設定します
        ///  ※IsLoadedだと、コンテンツが表示されないタイミングでも、trueを返すため、判定ができない為追加
        /// </summary>
        public bool IsMainWindowFirstShown { get; set; }

        /// <summary>
        /// ファイルリストビューペインの幅 
        /// </summary>
        public virtual GridLength FileListWidth
        {
            // Plain storage with no change notification in this class. statusPropertyChanged sets
            // it to the file list minimum width in pixels when preview editing starts and to one
            // star when it ends.
            get { return this.m_fileListWidth; }
            set { this.m_fileListWidth = value; }
        }

        /// <summary>
        /// ファイルリストビューの最大幅
        /// </summary>
        public double FileListViewMaxWidth
        {
            get
            {
                // プレビュー編集の場合は0にする。
                if (this.Status.IsEditPreview)
                {
                    // Returns 0 while preview editing, when the file list is also pinned to its
                    // minimum width, and NaN otherwise. The property has no setter, so
                    // statusPropertyChanged announces its change whenever IsEditPreview flips.
                    return 0;
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// プレビューペインの表示状態
        /// </summary>
        public override Visibility PreviewPaneVisibility
        {
            get
            {
                // Visibility is derived from width alone: a width at or below PreviewPaneMinWidth
                // reads as Hidden. Collapsing the pane therefore means setting its width to the
                // minimum rather than storing a flag.
                if (this.PreviewPaneWidth.Value <= this.PreviewPaneMinWidth)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
            set
            {
                // Only a non-Visible value acts: it forces the width to the minimum, which runs
                // the PreviewPaneWidth setter's hide logic. Setting Visible does not widen the
                // pane, so the width must be raised separately before the getter returns Visible.
                if (!value.Equals(Visibility.Visible))
                {
                    this.PreviewPaneWidth = new GridLength(this.PreviewPaneMinWidth);
                }

                // PreviewPaneVisibilityへBindingしている部分を更新する。
                NotifyPropertyChanged("PreviewPaneVisibility");
            }
        }

        /// <summary>
        /// プレビューペインの最大幅
        /// </summary>
        public override double PreviewPaneMaxWidth
        {
            get
            {
                return this.m_previewPaneMaxWidth;
            }
            set
            {
                // Written by LoadWindowSettingFile and setPreviewMaxWidth. It bounds only
                // pixel-sized preview widths; star-sized widths are exempt from the clamps that
                // read it.
                this.m_previewPaneMaxWidth = value;
                NotifyPropertyChanged("PreviewPaneMaxWidth");
            }
        }

        /// <summary>
        /// プレビューペインの幅
        /// </summary>
        public override GridLength PreviewPaneWidth
        {
            get
            {
                return this.m_previewPaneWidth;
            }
            set
            {
                // Collapsed marks "no transition" here. Visible means the pane is opening and
                // Hidden means it is closing, both judged by whether the old and new widths sit
                // exactly at PreviewPaneMinWidth.
                var beforeVisibility = Visibility.Collapsed;

                // プレビューペインの前回値とMinWidthを比較することにより、表示状態がHiddenからVisibileに変更されたかどうか判断する。
                if ((value.Value > this.PreviewPaneMinWidth) && (this.m_previewPaneWidth.Value == this.PreviewPaneMinWidth))
                {
                    // Example with PreviewPaneMinWidth 0: old 0, new 250 means opening. Old 250,
                    // new 0 means closing. Old 0, new 0 gives only a visibility notification. Old
                    // 250, new 300 gives no transition. The tests use exact equality, so a width
                    // slightly above the minimum counts as open.
                    beforeVisibility = Visibility.Visible;
                }
                else if ((value.Value == this.PreviewPaneMinWidth) && (this.m_previewPaneWidth.Value > this.PreviewPaneMinWidth))
                {
                    beforeVisibility = Visibility.Hidden;
                }
                // プレビューペインのVisibilityへBindingしている部分の更新用。
                else if ((value.Value == this.PreviewPaneMinWidth) && (this.m_previewPaneWidth.Value == this.PreviewPaneMinWidth))
                {
                    NotifyPropertyChanged("PreviewPaneVisibility");
                }

                // The new width is stored before PreviewPaneVisibility is set, so that setter and
                // the Visibility getter see it. On closing, the visibility setter writes the
                // minimum again. That re-enters this setter with old and new both at the minimum,
                // which only notifies and does not loop.
                this.m_previewPaneWidth = value;

                if (!Visibility.Collapsed.Equals(beforeVisibility))
                {
                    this.PreviewPaneVisibility = beforeVisibility;
                    // Resize commands are published only after Initialize has assigned
                    // LogicViewModel. Earlier width changes only store the value and notify.
                    if (LogicViewModel != null)
                    {
                        if (beforeVisibility == Visibility.Visible)
                        {
                            // When the pane opens with exactly one selected item that is a file,
                            // CalcPreviewPaneSize is published. Any other selection, and every
                            // closing, publishes UpdatePreviewPaneSize with the current selection.
                            if (Status.SelectedFileListItems.Count == 1 && Status.SelectedFileListItems[0].ViewItemType == DtFileType.File)
                            {
                                CommandPublisher.Execute(DtCommandId.CalcPreviewPaneSize, new object[] { Status.SelectedFileListItems });
                            }
                            else
                            {
                                CommandPublisher.Execute(DtCommandId.UpdatePreviewPaneSize, new object[] { Status.SelectedFileListItems });
                            }
                        }
                        else if (beforeVisibility == Visibility.Hidden)
                        {
                            CommandPublisher.Execute(DtCommandId.UpdatePreviewPaneSize, new object[] { Status.SelectedFileListItems });
                        }
                    }
                }

                // PreviewPaneWidthへBindingしている部分を更新する。
                NotifyPropertyChanged("PreviewPaneWidth");
            }
        }

        /// <summary>
        /// プロパティペインの表示状態を取得設定します
        /// </summary>
        public override Visibility PropertyPaneVisibility
        {
            get
            {
                // ユーザがプロパティペインを非表示にした場合はVPropertyPaneVisibilityを参照。
                // ユーザがボタンを押下して表示するのではなく、PropertyPaneHeightが変更された場合はHidden
                // が設定されておらず、以前はVisibleを返していた。プロパティペインの高さが0の状態では
                // Visibleを返すべきではないと思われるため、0以下(Min以下)はHiddenを返します。
                if (this.m_propertyPaneVisibility.Equals(Visibility.Hidden))
                {
                    return Visibility.Hidden;
                }
                // A stored Visible or Collapsed still reads as Hidden once the pane height is at
                // or below PropertyDetailSearchPaneMinHeight, so the getter can disagree with the
                // last value set.
                if (this.PropertyDetailSearchPaneHeightDouble <= PropertyDetailSearchPaneMinHeight)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;                       
            }
            set
            {
                // The field is stored before the notifications and commands below, so bindings
                // read the new request. The getter may still answer Hidden if the height is at the
                // minimum.
                m_propertyPaneVisibility = value;

                // PropertyDetailSearchPaneVisibilityへBindingしている部分を更新する。
                NotifyPropertyChanged("PropertyPaneVisibility");
                // PropertyPaneHeightへBindingしている部分を更新する。
                NotifyPropertyChanged("PropertyPaneHeightDouble");
                NotifyPropertyChanged("PropertyDetailSearchPaneHeight");
                NotifyPropertyChanged("PropertyDetailSearchPaneHeightDouble");

                // 表示、非表示に隠蔽された時は保存
                if (Visibility.Hidden.Equals(value))
                {
                    // Hiding first checks the OS. On version 6.2 or later (Windows 8 onward), a
                    // hide flagged by IsUserChanged resets the flag and returns, skipping the
                    // property save below. On older systems, or when the flag is false, the save
                    // path runs.
                    var osVersion = Environment.OSVersion;
                    // OSがWindows8以降かのチェック
                    if (osVersion != null && osVersion.Version != null)
                    {
                        // UserChangedの場合、データの更新はwin8以降場合はインデックス変更時に行なわれるため
                        // 下記が適用される。
                        if (((osVersion.Version.Major == 6 && osVersion.Version.Minor >= 2)
                            || osVersion.Version.Major > 6)
                            && this.PropertyPaneViewModel.IsUserChanged)
                        {
                            //UserChangedをリセットして処理を終了
                            this.PropertyPaneViewModel.IsUserChanged = false;
                            return;
                        }
                    }

                    // The property save runs only if a property edit is in progress, a navigation
                    // node is selected and LogicViewModel exists. UpdateData runs with Status
                    // before ExecutePropertyUpdate(false) is published.
                    if (this.Status.IsEditProperty && this.Status.SelectedNavigationNode != null && this.LogicViewModel != null)
                    {
                        //プロパティを閉じる前にプロパティビュー画面のリソースの値をSetする
                        CDtPropertyPaneViewModel.UpdateData(this.Status);
                        this.CommandPublisher.ExecutePropertyUpdate(false);
                    }
                }
                else
                {
                    // プロパティを表示した場合
                    if (!this.Status.IsEditProperty && this.LogicViewModel != null)
                    {
                        //プロパティ詳細更新処理
                        this.CommandPublisher.Execute(DtCommandId.DiplayProperty);
                    }
                }

                // Reached on every path except the early return above, which clears the flag
                // itself, so any assignment of this property leaves IsUserChanged false.
                this.PropertyPaneViewModel.IsUserChanged = false;
            }
        }

        /// <summary>
        /// 出力バーの幅を取得設定します。
        /// </summary>
        public double OutputBarWidth
        {
            get
            {
                return this.m_outputBarWidth;
            }
            set
            {
                // Raw width. OutputBarVisibility sets it to 0 when hiding and to
                // DEFAULT_OUTPUTBAR_WIDTH when showing, so a custom width does not survive a hide
                // and show.
                this.m_outputBarWidth = value;
                NotifyPropertyChanged("OutputBarWidth");
            }
        }

        /// <summary>
        /// 出力バーの表示状態を取得設定します
        /// </summary>
        public override Visibility OutputBarVisibility
        {
            get
            {
                return this.m_outputBarVisibility;
            }
            set
            {
                #region 縮小表示の場合のサイズ調整
                // Only a Hidden-to-Visible change resizes the navigation pane. The field starts at
                // Visibility.Visible, the enum's default, so the first assignment at load is not
                // treated as re-showing a hidden bar.
                if (Visibility.Hidden == m_outputBarVisibility && value == Visibility.Visible)
                {
                    // サイズ調整前の大きさのままだとサイズ調整ロジックが実行されないため
                    // サイズ調整ロジックが実行される条件で値を入れる。
                    if ((this.NavigationPaneWidth.Value > this.NavigationPaneMaxWidth)
                        || (NavigationPaneMaxWidth - this.NavigationPaneWidth.Value < DEFAULT_OUTPUTBAR_WIDTH))
                    {
                        // The navigation pane is resized when it is already beyond its maximum or
                        // leaves less than DEFAULT_OUTPUTBAR_WIDTH of room for the returning bar.
                        // Example: max 400, FileListViewMinWidth 200, width 350 gives room 50 <
                        // 100, so the width becomes (400 + 200 − 100) / 2 = 250.
                        this.WindowXmlDocument.NavigationPaneWidth = (NavigationPaneMaxWidth + FileListViewMinWidth - DEFAULT_OUTPUTBAR_WIDTH) / 2;
                        if (this.WindowXmlDocument.NavigationPaneWidth > NavigationPaneMaxWidth)
                        {
                            // The midpoint can exceed the maximum. For example, max 50 with
                            // FileListViewMinWidth 200 gives 75, so 50 is used instead.
                            this.WindowXmlDocument.NavigationPaneWidth = NavigationPaneMaxWidth;
                        }
                        // The width is written to WindowXmlDocument first and then copied to the
                        // live pane, so the settings document and the layout agree even before the
                        // next save.
                        NavigationPaneWidth = new GridLength(this.WindowXmlDocument.NavigationPaneWidth);
                    }
                }
                #endregion 縮小表示の場合のサイズ調整

                m_outputBarVisibility = value;

                // 出力バーの値を変更する直前のコードで呼ぶようにしてください。
                if ((value == Visibility.Collapsed) || (value == Visibility.Hidden))
                {
                    // Collapsed is normalized to Hidden. The getter therefore never returns
                    // Collapsed, and the Hidden-to-Visible resize check above still fires when a
                    // collapsed bar is shown again.
                    this.m_outputBarVisibility = Visibility.Hidden;
                    this.OutputBarWidth = 0;
                }
                else if (value == Visibility.Visible)
                {
                    //非表示で表示されたとき
                    this.OutputBarWidth = DEFAULT_OUTPUTBAR_WIDTH;
                }
                NotifyPropertyChanged("OutputBarVisibility");
            }
        }

        /// <summary>
        /// 出力バーのオフセットを取得設定します
        /// </summary>
        public double OutputBarVerticalOffset
        {
            get
            {
                return this.m_outputBarVerticalOffset;
            }
            set
            {
                // Loaded from and saved to CDtMainWindowXmlDocument alongside the other window
                // settings; here only the value and its notification are handled.
                this.m_outputBarVerticalOffset = value;
                NotifyPropertyChanged("OutputBarVerticalOffset");
            }
        }

        /// <summary>
        /// ナビゲーションペインの ViewModel を取得設定します
        /// </summary>
        public override CDtNavigationViewModel NavigationViewModel
        {
            get
            {
                // The pane view models behind these getters are created once in the constructor
                // and are not reassigned in this class; Dispose releases several of them.
                return this.m_navigationViewModel;
            }
        }

        /// <summary>
        /// ファイルリストビューペインの ViewModel を取得設定します
        /// </summary>
        public override CDtFileListViewModel FileListViewModel
        {
            get
            {
                return this.m_fileListViewModel;
            }
        }

        /// <summary>
        /// リボン表示領域の ViewModel を取得設定します
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtRibbonViewModel RibbonViewModel
        {
            get
            {
                return this.m_ribbonViewModel;
            }
        }

        /// <summary>
        /// アドレスバーペインの ViewModel を取得設定します
        /// </summary>
        public override CDtAddressBarViewModel AddressBarViewModel
        {
            get
            {
                return this.m_addressBarViewModel;
            }
        }

        /// <summary>
        /// ステータスバーペインの ViewModel を取得設定します
        /// </summary>
        public CDtStatusBarViewModel StatusBarViewModel
        {
            get
            {
                return this.m_statusBarViewModel;
            }
        }

        /// <summary>
        /// 簡易検索バーペインの ViewModel を取得設定します
        /// </summary>
        public override CDtEasySearchBarViewModel EasySearchBarViewModel
        {
            get
            {
                return m_easySearchBarViewModel;
            }
        }

        /// <summary>
        /// プレビューペインの ViewModel を取得設定します
        /// </summary>
        public CDtPreviewPaneViewModel PreviewPaneViewModel
        {
            get
            {
                return this.m_previewPaneViewModel;
            }
        }

        /// <summary>
        /// プロパティペインの ViewModel を取得設定します
        /// </summary>
        public override CDtPropertyPaneViewModel PropertyPaneViewModel
        {
            get
            {
                return this.m_propertyPaneViewModel;
            }
        }

        /// <summary>
        /// 出力バーペインの ViewModel を取得設定します
        /// </summary>
        public override CDtOutputBarViewModel OutputBarViewModel
        {
            get
            {
                return this.m_outputBarViewModel;
            }
        }

        /// <summary>
        /// 入力バーペインの ViewModel を取得設定します
        /// </summary>
        public override CDtInputBarViewModel InputBarViewModel
        {
            get
            {
                return this.m_inputBarViewModel;
            }
        }

        /// <summary>
        /// ウィンドウの XML ドキュメントクラスのインスタンスを取得設定します
        /// </summary>
        public override CDtWindowXmlDocumentBase WindowXmlDocument
        {
            get
            {
                // The getter casts to CDtMainWindowXmlDocument, so a base document of any other
                // type reads as null. LoadWindowSettingFile always stores a
                // CDtMainWindowXmlDocument.
                return base.WindowXmlDocument as CDtMainWindowXmlDocument;
            }
            set
            {
                base.WindowXmlDocument = value;
            }
        }

        /// <summary>
        /// ドキュメントモニタのイベントハンドラクラス を取得設定します。
        /// </summary>
        public CDtDocumentMonitorEventHandler DocumentMonitorEventHandler
        {
            get
            {
                return this.m_documentMonitorEventHandler;
            }
        }

        /// <summary>
        /// メインブラウザのコントローラーを取得します
        /// </summary>
        public CDtMainBrowserController MainBrowserController
        {
            // Throws if read before Initialize, because LogicViewModel and its Agent are assigned
            // there.
            get { return LogicViewModel.Agent.MainBrowserController; }
        }
        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// ViewModel を初期化します
        /// </summary>
        /// <param name="i_window">関連づけを行うウィンドウ</param>
        /// <param name="i_logicViewModel">ロジック用の ViewModel</param>
        public void Initialize(Window i_window, CDtLogicViewModel i_logicViewModel)
        {
            try
            {
                #region 開始ログ

                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
                #endregion 開始ログ

                // A null window is rejected with ArgumentException. i_logicViewModel is not
                // checked, so it must be non-null for the Agent assignment below.
                if (i_window == null)
                {
                    throw new ArgumentException("i_window is null");
                }

                // The UI agent pairs this view model with the window and becomes
                // LogicViewModel.Agent, through which MainBrowserController is reached.
                CDtUIAgent agent = this.getAgentInstance(i_window);

                // LogicViewModel must be assigned before its Agent is set. MainInitialized is
                // published last, after the agent and the key bindings are in place.
                this.LogicViewModel = i_logicViewModel;
                this.LogicViewModel.Agent = agent;
                // ドキュメントモニタの開始・停止をメインブラウザのコントローラーに登録する
                this.m_documentMonitorEventHandler.Initialize(this.LogicViewModel);

                // キーバインドの登録
                var inputBindingList = CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + "InputBindingList.xml";
                InputBindingCollection inputBindings = CDtUIViewModelUtility.GetInputBindings(inputBindingList, i_window, DtBrowserType.MainBrowser);
                // Key bindings go onto the window itself, whereas the command bindings loaded in
                // the constructor stay on this view model's CommandBindings.
                i_window.InputBindings.AddRange(inputBindings);

                this.CommandPublisher.Execute(DtCommandId.MainInitialized);
            }
            #region 終了ログ
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
            }
            #endregion 終了ログ
        }

        /// <summary>
        /// ウィンドウ設定のファイルを読み込みます
        /// </summary>
        public override void LoadWindowSettingFile()
        {
            try
            {
                #region 開始ログ

                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
                #endregion 開始ログ
                // The per-user settings file is tried first. The default file in the neutral data
                // folder is used when the user file is absent or when loading it raises
                // CDtBrowserXmlLoadException.
                var settingFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                    + CDtBrowserDataFileConstants.USER_SETTINGS_MAIN_WINDIOW_XML_FILE_PATH;

                var neutralSettingFile = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultMainWindow.xml";

                // A fresh document is created on every call, so values from an earlier load are
                // discarded before reading.
                this.WindowXmlDocument = new CDtMainWindowXmlDocument();

                try
                {
                    if (File.Exists(settingFilePath))
                    {
                        this.WindowXmlDocument.SetInitialNodeData(settingFilePath);
                    }
                    else
                    {
                        this.WindowXmlDocument.SetInitialNodeData(neutralSettingFile);
                    }
                }
                catch (CDtBrowserXmlLoadException)
                {
                    // If the default file also fails to load, that exception leaves this method.
                    // DirectoryNotFoundException and FileNotFoundException are caught at the end
                    // and stop the load early.
                    this.WindowXmlDocument.SetInitialNodeData(neutralSettingFile);
                }

                WindowHeight = this.WindowXmlDocument.WindowHeight;
                WindowWidth = this.WindowXmlDocument.WindowWidth;

                // The window position assigned is the point returned by GetWindowViewPoint from
                // the saved size and top-left values, not the raw saved coordinates.
                Point p = CDtUIViewModelUtility.GetWindowViewPoint(
                    this.WindowXmlDocument.WindowWidth,
                    this.WindowXmlDocument.WindowHeight,
                    this.WindowXmlDocument.WindowTop,
                    this.WindowXmlDocument.WindowLeft, false);
                WindowLeft = p.X;
                WindowTop = p.Y;

                NavigationPaneWidth = new GridLength(
                    this.WindowXmlDocument.NavigationPaneWidth, GridUnitType.Pixel);
                // With the maximum one above the width, the loaded width fits within it.
                // setNavigationMaxWidth replaces this maximum from the actual window width on the
                // next width change.
                this.NavigationPaneMaxWidth = this.WindowXmlDocument.NavigationPaneWidth + 1;

                if (this.WindowXmlDocument.PropertyPaneVisibility.Equals(Visibility.Hidden))
                {
                    // A hidden property pane is loaded at the minimum height, so the visibility
                    // getter reports Hidden even before m_propertyPaneVisibility is set below.
                    PropertyDetailSearchPaneHeightDouble = PropertyDetailSearchPaneMinHeight;
                }
                else
                {
                    PropertyDetailSearchPaneHeightDouble = this.WindowXmlDocument.PropertyPaneHeight;
                }

                // The maximum height is one above the loaded height, so the loaded height fits
                // under it. setPropertyDetailSearchMaxHeight only clamps against this value and
                // does not recompute it.
                this.PropertyDetailSearchPaneMaxHeight = PropertyDetailSearchPaneHeightDouble + 1;

                PreviewPaneWidth = new GridLength(
                    this.WindowXmlDocument.PreviewPaneWidth, GridUnitType.Pixel);
                // The preview maximum follows the same width-plus-one rule, and setPreviewMaxWidth
                // recomputes it on the next width change.
                this.PreviewPaneMaxWidth = this.WindowXmlDocument.PreviewPaneWidth + 1;
                this.NavigationPaneVisibility = this.WindowXmlDocument.NavigationPaneVisibility;
                // The property pane visibility goes straight into the field, bypassing the setter
                // and its save or display commands. The preview and output bar visibilities below
                // go through their setters and may resize panes.
                this.m_propertyPaneVisibility = this.WindowXmlDocument.PropertyPaneVisibility;
                // A saved Hidden here forces the preview width back to the minimum, overriding the
                // width loaded above.
                this.PreviewPaneVisibility = this.WindowXmlDocument.PreviewPaneVisibility;
                this.OutputBarViewModel.DisplayType = this.WindowXmlDocument.OutputBarDisplayType;
                // Through its setter this also sets OutputBarWidth to 0 or
                // DEFAULT_OUTPUTBAR_WIDTH, and a saved Collapsed is stored as Hidden.
                this.OutputBarVisibility = this.WindowXmlDocument.OutputBarVisibility;
                
                this.FileListViewPaneViewType = this.WindowXmlDocument.FileListType;

                // 前回の表示タイプ表示
                if (DtFileListType.Detail.ToString().Equals(this.FileListViewPaneViewType))
                {
                    // The saved type is matched by enum name. A string matching none of the four
                    // names leaves FileListType unchanged.
                    this.Status.FileListData.FileListType = DtFileListType.Detail;
                }
                else if (DtFileListType.LargeIcon.ToString().Equals(this.FileListViewPaneViewType))
                {
                    this.Status.FileListData.FileListType = DtFileListType.LargeIcon;
                }
                else if (DtFileListType.SmallIcon.ToString().Equals(this.FileListViewPaneViewType))
                {
                    this.Status.FileListData.FileListType = DtFileListType.SmallIcon;
                }
                else if (DtFileListType.List.ToString().Equals(this.FileListViewPaneViewType))
                {
                    this.Status.FileListData.FileListType = DtFileListType.List;
                }

                // The cast relies on WindowXmlDocument being the main window document created at
                // the start of this method.
                OutputBarVerticalOffset = ((this.WindowXmlDocument as CDtMainWindowXmlDocument).OutputBarVerticalOffset);
            }
            catch (DirectoryNotFoundException)
            {
                // 初期起動時はファイル存在しない
                return;
            }
            catch (FileNotFoundException)
            {
                // Both file-not-found cases return without applying the remaining settings. Values
                // already assigned above keep their values, and the end log is still written.
                return;
            }
            #region 終了ログ
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
            }
            #endregion 終了ログ
        }

        /// <summary>
        /// 消失する前に、表示情報を更新します
        /// </summary>
        public void SaveFileAtExternalClosing()
        {
            // Saves the main window's layout, then the related search window's if there is one,
            // then clears the file cache. A CDtBrowserXmlSaveException from either save stops the
            // later steps, including the cache clear.
            this.SaveWindowSettingFile();

            var searchWindowViewModel = this.GetRelatedViewModel(DtBrowserType.Search) as CDtWindowViewModelBase;
            if (searchWindowViewModel != null)
            {
                searchWindowViewModel.SaveWindowSettingFile();
            }

            // キャッシュディレクトリをクリアする
            CDtFileCacheManager.ClearCache();
        }

        /// <summary>
        /// 変更通知を通知を発行するイベントを発生させます
        /// </summary>
        /// <param name="i_keyword">更新対象を判別するキーワード</param>
        public override void NotifyUpdate(String i_keyword)
        {
            // The license keyword refreshes the ribbon application menu's IsValidFaxLibLicense
            // binding, and the selection keyword re-raises SelectedFileListItems on Status. Every
            // keyword, matched or not, is then passed to the base class.
            if (i_keyword == "IsValidFaxLibLicence")
            {
                // ライセンスチェック
                RibbonViewModel.RibbonApplicationMenuViewModel.UpdatePropertyNotify("IsValidFaxLibLicense");
            }
            // ドキュメントが更新されているかどうかの判断
            else if (i_keyword == "SelectedFileListItems")
            {
                // ファイルリスト選択時にプレビュー領域と連動する
                Status.UpdatePropertyNotify("SelectedFileListItems");
            }

            base.NotifyUpdate(i_keyword);
        }

        #endregion メソッド

        #region Command

        #region LoadedCommand

        /// <summary>
        /// 読込み時のコマンドを取得します
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Commands are created on first read and cached, so every binding to LoadedCommand
                // gets the same instance. The other command properties below follow the same
                // pattern.
                if (this.m_loadedCommand == null)
                {
                    this.m_loadedCommand = new CDtRelayCommand(this.loadedExecute);
                }
                return this.m_loadedCommand;
            }
        }

        /// <summary>
        /// 読込み時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void loadedExecute(object param)
        {
            // OldWindowState is taken from the saved settings first, whichever branch runs
            // afterwards.
            this.OldWindowState = this.WindowXmlDocument.WindowState;

            // ApplicationStatus is recomputed on this read. Collapsed here means the window is not
            // loaded or IsMainWindowFirstShown is still false.
            if (DtApplicationStatus.Collapsed.Equals(ApplicationStatus))
            {
                // 起動状態が「メインウィンドウ表示しない」場合は表示処理を行わない
                //（表示したタイミングでアプリ起動フラグ＝表示へ更新される）
                if (OwnerWindow != null)
                {
                    OwnerWindow.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // ウィンドウのサイズを変更する処理を Window のロード時に行うと
                // デスクトップの解像度を上げて
                // ウィンドウが画面の外にはみ出た際に自動で調整されてしまう。
                // このような動作を起こさないように Window.Loaded に処理を追加しています。
                WindowState = this.WindowXmlDocument.WindowState;
                // The saved WindowState is applied first. The quick access toolbar setup and
                // MainLoaded then run only on this non-collapsed path, so a window hidden above
                // gets none of them here.
                this.RibbonViewModel.QuickAccessToolBarManager.CreateDummyToolBar();
                this.RibbonViewModel.QuickAccessToolBarManager.SetChevronToolTip();

                // メインを表示後の共通処理
                CommandPublisher.Execute(DtCommandId.MainLoaded);
            }
        }
        #endregion LoadedCommand

        #region ContentRenderedCommand

        /// <summary>
        /// 描画完了時のコマンドを取得します
        /// </summary>
        public ICommand ContentRenderedCommand
        {
            get
            {
                if (m_contentRenderedCommand == null)
                {
                    m_contentRenderedCommand = new CDtRelayCommand(contentRenderedExecute);
                }
                return m_contentRenderedCommand;
            }
        }

        /// <summary>
        /// 描画完了時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void contentRenderedExecute(object param)
        {
            // m_actualWindowWidth stays 0 until this runs or a window-level size event arrives.
            // Until then the maximum-width calculations go negative and fall back to the pane
            // minimums. Example: 0 − preview 200 − 104 − file list 200 − 12 is negative, so
            // NavigationPaneMaxWidth becomes NavigationPaneMinWidth.
            if (DtApplicationStatus.Visible.Equals(ApplicationStatus)
                || DtApplicationStatus.Hidden.Equals(ApplicationStatus))
            {
                // ウィンドウの初期化処理が終了していることを示す
                this.m_actualWindowWidth = WindowWidth;
                // MainContentRendered is published only for Visible or Hidden. A Collapsed or
                // closing status is logged with its value instead.
                CommandPublisher.Execute(DtCommandId.MainContentRendered);
            }
            else
            {
                CDtDefines.Logger.LogComment(15, "MainContentRenderedCommand did not execute.{0}", ApplicationStatus);
            }
        }
        #endregion ContentRenderedCommand

        #region ClosingCommand

        /// <summary>
        /// 閉じられている時のコマンドを取得します
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (m_closingCommand == null)
                {
                    m_closingCommand = new CDtRelayCommand(closingExecute);
                }
                return this.m_closingCommand;
            }
        }

        /// <summary>
        /// 閉じられている時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void closingExecute(object param)
        {
            // The window's Closing trigger (MVVM toolkit) hands the event's arguments wrapped in
            // CDtTriggerActionCommandArgs. Any parameter other than CancelEventArgs is ignored, and the
            // close goes ahead.
            var e = CDtUIViewModelUtility.GetEventArgs<CancelEventArgs>(param);
            if (e == null)
            {
                return;
            }
            // Settings are saved before the checks below, so a close that is later cancelled has
            // still written the current layout. A hidden or collapsed window skips the save.
            if (DtApplicationStatus.Visible.Equals(ApplicationStatus))
            {
                // メインウィンドウを表示状態で閉じた場合はユーザが設定を保存して終了したと判断してメインウィンドウの状態を保存する。
                this.SaveWindowSettingFile();
            }
            IDtBrowserInnerViewModel searchWindowViewModel
                = this.GetRelatedViewModel(DtBrowserType.Search) as IDtBrowserInnerViewModel;

            // Unless the search window is already closing, it is asked to finish a pending rename
            // and then a memo update. A false from either cancels the main window's close and
            // skips the later steps.
            if (searchWindowViewModel != null
                && !searchWindowViewModel.Status.SearchViewModel.IsClosing)
            {
                if (!searchWindowViewModel.CommandPublisher.ExecuteRename())
                {
                    e.Cancel = true;
                    return;
                }

                if (!searchWindowViewModel.CommandPublisher.ExecuteMemoUpdate())
                {
                    e.Cancel = true;
                    return;
                }
            }

            // MainClosing receives the same CancelEventArgs, and a false result cancels the close.
            if (!this.CommandPublisher.Execute(DtCommandId.MainClosing, e))
            {
                e.Cancel = true;
                return;
            }

        }

        /// <summary>
        /// ウィンドウ設定を保存する
        /// </summary>
        /// <exception cref="CDtBrowserXmlSaveException">XML 設定ファイルの保存に失敗した場合</exception>
        public override void SaveWindowSettingFile()
        {
            try
            {
                #region 開始ログ

                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
                #endregion 開始ログ
                // Window geometry and state are always saved from the live values, even during
                // preview editing; only the pane layout below switches to the snapshots.
                this.WindowXmlDocument.WindowState = WindowState;
                this.WindowXmlDocument.WindowHeight = WindowHeight;
                this.WindowXmlDocument.WindowWidth = WindowWidth;
                this.WindowXmlDocument.WindowLeft = WindowLeft;
                this.WindowXmlDocument.WindowTop = WindowTop;
                // A pane's size is saved only while that pane is visible. A hidden pane therefore
                // keeps its last visible size in the document and reopens at that size after the
                // next load.
                if (!Status.IsEditPreview)
                {
                    // 前回値を記録する
                    this.WindowXmlDocument.NavigationPaneVisibility = NavigationPaneVisibility;
                    this.WindowXmlDocument.PreviewPaneVisibility = PreviewPaneVisibility;
                    this.WindowXmlDocument.PropertyPaneVisibility = this.PropertyPaneVisibility;
                    this.WindowXmlDocument.OutputBarVisibility = this.OutputBarVisibility;
                    this.WindowXmlDocument.OutputBarDisplayType =
                        this.OutputBarViewModel.DisplayType;
                    if (this.NavigationPaneVisibility.Equals(Visibility.Visible))
                    {
                        this.WindowXmlDocument.NavigationPaneWidth =
                            this.NavigationPaneWidth.Value;
                    }
                    if (this.PreviewPaneVisibility.Equals(Visibility.Visible))
                    {
                        this.WindowXmlDocument.PreviewPaneWidth =
                            this.PreviewPaneWidth.Value;
                    }
                    if (this.PropertyPaneVisibility.Equals(Visibility.Visible))
                    {
                        this.WindowXmlDocument.PropertyPaneHeight =
                            this.PropertyDetailSearchPaneHeightDouble;
                    }
                }
                else
                {
                    // During preview editing, the before-edit snapshots from statusPropertyChanged
                    // are saved instead of the live layout. Here the preview counts as visible
                    // when its snapshot width is above 0, not above PreviewPaneMinWidth.
                    this.WindowXmlDocument.NavigationPaneVisibility =
                        this.m_beforeNavigationIsVisible ? Visibility.Visible : Visibility.Hidden;
                    this.WindowXmlDocument.PreviewPaneVisibility =
                        this.m_beforePreviewWidth.Value > 0 ? Visibility.Visible : Visibility.Hidden;
                    this.WindowXmlDocument.PropertyPaneVisibility =
                        this.m_beforePropertyPaneIsVisible ? Visibility.Visible : Visibility.Hidden;
                    this.WindowXmlDocument.OutputBarVisibility =
                        this.m_beforeOutputBarIsVisible ? Visibility.Visible : Visibility.Hidden;
                    this.WindowXmlDocument.OutputBarDisplayType =
                        this.OutputBarViewModel.DisplayType;
                    if (this.m_beforeNavigationIsVisible)
                    {
                        this.WindowXmlDocument.NavigationPaneWidth =
                            this.m_beforeNavigationWidth.Value;
                    }
                    if (this.m_beforePreviewWidth.Value > 0)
                    {
                        this.WindowXmlDocument.PreviewPaneWidth =
                            this.m_beforePreviewWidth.Value;
                    }
                    if (this.m_beforePropertyPaneIsVisible)
                    {
                        this.WindowXmlDocument.PropertyPaneHeight =
                            this.m_beforePropertyPaneHeight.Value;
                    }
                }
                // The file list type is stored by enum name, the form that LoadWindowSettingFile
                // matches against.
                this.WindowXmlDocument.FileListType = Status.FileListData.FileListType.ToString();
                (this.WindowXmlDocument as CDtMainWindowXmlDocument).OutputBarVerticalOffset = OutputBarVerticalOffset;
                // SavePropertyDataToXmlNodes runs last, after every value is in the document.
                this.WindowXmlDocument.SavePropertyDataToXmlNodes();
            }
            catch (Exception e)
            {
                // Any failure, including a null document or a failed write, surfaces as
                // CDtBrowserXmlSaveException with the original exception as its inner exception.
                throw new CDtBrowserXmlSaveException("XML設定ファイル保存時にエラーが発生しました。", e);
            }
            #region 終了ログ
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
            }
            #endregion 終了ログ
        }

        #endregion ClosingCommand

        #region ClosedCommand

        /// <summary>
        /// 閉じた時のコマンドを取得します
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (this.m_closedCommand == null)
                {
                    this.m_closedCommand = new CDtRelayCommand(this.closedExecute);
                }
                return this.m_closedCommand;
            }
        }

        /// <summary>
        /// 閉じた時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void closedExecute(object param)
        {
            try
            {
                // サーチビューにアクセスするため、プロセス終了より前にクローズ処理を実施
                CommandPublisher.Execute(DtCommandId.MainClosed);

                #region 開始ログ

                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
                #endregion 開始ログ

                // Every window still listed by the application is closed, and a warning names each
                // one. An InvalidOperationException from a window that cannot be closed in its
                // current state is skipped, so the loop continues.
                if (Application.Current.Windows != null && Application.Current.Windows.Count > 0)
                {
                    // 残っているウィンドウをすべて閉じる
                    foreach (Window window in Application.Current.Windows)
                    {
                        try
                        {
                            window.Close();

                            CDtDefines.Logger.LogWarning("Dialog is closed:{0} at {1}", window.GetType().ToString(), GetType().Name + @"." + CIwLogger.GetMethodName());
                        }
                        catch (InvalidOperationException)
                        {
                            // 生成済み状態のダイアログを展開せず終了するとエラー出る
                            // 万一存在する場合はスキップで問題ない
                        }
                    }
                }
            }
            #region 終了ログ
            finally
            {
                // This is set in finally, so the sticky Closed status holds even if closing a
                // window throws something other than InvalidOperationException.
                ApplicationStatus = DtApplicationStatus.Closed;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + @"." + CIwLogger.GetMethodName());
            }
            #endregion 終了ログ
        }

        #endregion ClosedCommand

        #region  RequestClosingCommand

        /// <summary>
        /// 閉じるよう要求をウィンドウに送った時のコマンドを取得します
        /// </summary>
        public override ICommand RequestClosingCommand
        {
            get
            {
                if (this.m_requestClosingCommand == null)
                {
                    this.m_requestClosingCommand = new CDtRelayCommand(this.requestClosing);
                }
                return this.m_requestClosingCommand;
            }
        }

        /// <summary>
        /// メインブラウザを閉じます
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void requestClosing(object parameter)
        {
            // Goes through Window.Close, so the Closing stage still runs and can cancel the close.
            // OwnerWindow must be set.
            OwnerWindow.Close();
        }
        #endregion RequestClosingCommand

        #region ActivatedCommand

        /// <summary>
        /// アクティブ時のコマンドを取得します
        /// </summary>
        public ICommand ActivatedCommand
        {
            get
            {
                if (this.m_activatedCommand == null)
                {
                    this.m_activatedCommand = new CDtRelayCommand(this.activatedExecute);
                }
                return this.m_activatedCommand;
            }
        }

        /// <summary>
        /// アクティブ時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void activatedExecute(object param)
        {
            // deactivatedExecute clears this flag again.
            IsActive = true;
            if (this.OwnerWindow != null && this.OwnerWindow.OwnedWindows != null)
            {
                int count = OwnerWindow.OwnedWindows.Count;
                //モーダルのウインドウが存在する場合は、そのウィンドウをアクティブにする。
                if (count > 0)
                {
                    // Only the most recently added owned window is checked. If it is modal it is
                    // activated in place of the main window; otherwise nothing else happens.
                    var window = OwnerWindow.OwnedWindows[count - 1];
                    if (CDtBrowserCheckUtility.IsModal(window))
                    {
                        window.Activate();
                    }
                }
            }
        }
        #endregion ActiveCommand

        #region DeactivedCommand

        /// <summary>
        /// 非アクティブ時のコマンドを取得します
        /// </summary>
        public ICommand DeactivatedCommand
        {
            get
            {
                if (this.m_deactivatedCommand == null)
                {
                    this.m_deactivatedCommand = new CDtRelayCommand(this.deactivatedExecute);
                }
                return this.m_deactivatedCommand;
            }
        }

        /// <summary>
        /// 非アクティブ時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void deactivatedExecute(object param)
        {
            IsActive = false;
        }
        #endregion DeactivedCommand

        #region GotKeyboardFocusCommand

        /// <summary>
        /// フォーカスが合った時のコマンドを取得します
        /// </summary>
        public ICommand GotKeyboardFocusCommand
        {
            get
            {
                if (this.m_gotKeyboardFocusCommand == null)
                {
                    this.m_gotKeyboardFocusCommand = new CDtRelayCommand(this.gotKeyboardFocusExecute);
                }
                return this.m_gotKeyboardFocusCommand;
            }
        }

        /// <summary>
        /// フォーカスが合った時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void gotKeyboardFocusExecute(object param)
        {
            Window ownerWindow = null;

            // While a message box is open, focus landing in this window activates the message
            // box's owner instead. That owner may be a CDtBrowserDialogOwnerWindowInfo wrapping a
            // window, or a Window itself; an owner equal to this window is ignored.
            if (CDtBrowserMessageBoxHelper.IsShowMessageBox)
            {
                var ownerWindowInfo = CDtBrowserMessageBoxHelper.MessageBoxOwnerWindow as CDtBrowserDialogOwnerWindowInfo;
                var window = CDtBrowserMessageBoxHelper.MessageBoxOwnerWindow as Window;

                if (ownerWindowInfo != null && ownerWindowInfo.OwnerWindow != this.OwnerWindow)
                {
                    ownerWindow = ownerWindowInfo.OwnerWindow;
                }
                else if (window != this.OwnerWindow)
                {
                    ownerWindow = window;
                }
            }

            // An owner that is already active is not activated again.
            if (ownerWindow != null && !ownerWindow.IsActive)
            {
                ownerWindow.Activate();
            }
        }
        #endregion GotKeyboardFocusCommand

        #region SizeChangedCommand

        /// <summary>
        /// サイズ変更時のコマンドを取得します
        /// </summary>
        public ICommand SizeChangedCommand
        {
            get
            {
                if (this.m_sizeChangedCommand == null)
                {
                    this.m_sizeChangedCommand = new CDtRelayCommand(this.executePaneSizeChanged);
                }
                return this.m_sizeChangedCommand;
            }
        }

        /// <summary>
        /// サイズ変更時のコマンドの実行処理を記載します。
        /// </summary>
        /// <param name="param">コマンドパラメータ</param>
        private void executePaneSizeChanged(object param)
        {
            // The size triggers (MVVM toolkit) hand the event's arguments wrapped in CDtTriggerActionCommandArgs.
            var args = CDtUIViewModelUtility.GetEventArgs<SizeChangedEventArgs>(param);
            // All three size commands (window, property pane, preview pane) reach here.
            // setWindowProperty runs first because the maximum calculations read
            // m_actualWindowWidth. The navigation maximum follows the preview maximum, so it uses
            // an already clamped preview width. The adjust steps come last and use the flag set at
            // the start.
            if (args != null)
            {
                this.setWindowProperty(args);
                this.setPreviewMaxWidth(args);
                this.setNavigationMaxWidth(args);
                this.setPropertyDetailSearchMaxHeight(args);

                this.adjustWidth(args);
                this.adjustHeight(args);
            }
        }

        #endregion SizeChangedCommand

        #region PropertyPaneSizeChangedCommand
        /// <summary>
        /// プロパティペインのサイズ変更時のコマンドを取得します
        /// </summary>
        public ICommand PropertyPaneSizeChangedCommand
        {
            get
            {
                if (m_propertyPaneSizeChangedCommand == null)
                {
                    // Shares executePaneSizeChanged with SizeChangedCommand. The adjust steps
                    // ignore its events unless their Source is a Window, so pane events only
                    // refresh maxima.
                    m_propertyPaneSizeChangedCommand = new CDtRelayCommand(executePaneSizeChanged);
                }
                return m_propertyPaneSizeChangedCommand;
            }
        }
        #endregion PropertyPaneSizeChangedCommand

        #region PreviewPaneSizeChangedCommand
        /// <summary>
        /// プレビューペインのサイズ変更時のコマンドを取得します
        /// </summary>
        public ICommand PreviewPaneSizeChangedCommand
        {
            get
            {
                if (m_previewPaneSizeChangedCommand == null)
                {
                    m_previewPaneSizeChangedCommand = new CDtRelayCommand(executePaneSizeChanged);
                }
                return m_previewPaneSizeChangedCommand;
            }
        }
        #endregion PreviewPaneSizeChangedCommand

        #region Mehod

        /// <summary>
        /// ナビゲーションペインの最大幅を設定します
        /// </summary>
        /// <param name="i_args"></param>
        private void setNavigationMaxWidth(SizeChangedEventArgs i_args)
        {
            // A null argument is not rejected here and runs the full calculation; only an event
            // whose width did not change returns early.
            if (i_args != null && i_args.WidthChanged == false)
            {
                return;
            }

            // Space reserved for the output bar is 4 when it is hidden and 104 when it is shown,
            // which is DEFAULT_OUTPUTBAR_WIDTH plus the same 4.
            var outputBarWidth = 4.0;

            if (this.OutputBarVisibility.Equals(Visibility.Visible))
            {
                outputBarWidth = 104;  // 100,
            }

            var previewpaneDummySize = 12.0;
            if (Status.IsEditPreview)
            {
                previewpaneDummySize = 0;
            }

            // Example: actual width 1200, preview 300, output bar shown (104),
            // FileListViewMinWidth 200, allowance 12 gives 1200 − 300 − 104 − 200 − 12 = 584 as
            // the navigation maximum.
            var navigationPaneMaxWidth = m_actualWindowWidth - PreviewPaneWidth.Value - outputBarWidth - FileListViewMinWidth - previewpaneDummySize;

            // ナビゲーションペインの最大幅を更新する
            if (navigationPaneMaxWidth > this.NavigationPaneMinWidth)
            {
                this.NavigationPaneMaxWidth = navigationPaneMaxWidth;
            }
            else
            {
                this.NavigationPaneMaxWidth = this.NavigationPaneMinWidth;
            }
            // A navigation pane wider than the new maximum is shrunk to it at once.
            if (NavigationPaneMaxWidth < this.NavigationPaneWidth.Value)
            {
                NavigationPaneWidth = new GridLength(NavigationPaneMaxWidth);
            }

            if (Status.IsEditPreview)
            {
                var navigationPaneDummyWidth = 12.0; // +QFブラウザはSplitterを含む固定12pixel
                // While editing, the saved navigation width is clamped against the layout it will
                // return to: the saved preview width, the output bar, DEFAULT_OUTPUTBAR_WIDTH in
                // place of the file list minimum, and 12 pixels. Example: 1200 − 300 − 104 − 100 −
                // 12 = 684.
                var beforePreviewMaxWidth = m_actualWindowWidth - m_beforePreviewWidth.Value - outputBarWidth - DEFAULT_OUTPUTBAR_WIDTH - navigationPaneDummyWidth;
                var beforeNavigationMaxWidth = NavigationPaneMinWidth;
                if (beforePreviewMaxWidth > NavigationPaneMinWidth)
                {
                    beforeNavigationMaxWidth = beforePreviewMaxWidth;
                } 
                if (beforeNavigationMaxWidth < m_beforeNavigationWidth.Value)
                {
                    m_beforeNavigationWidth = new GridLength(beforeNavigationMaxWidth);
                }
            }

        }

        /// <summary>
        /// プレビューペインの最大幅を設定します
        /// </summary>
        /// <param name="i_args"></param>
        private void setPreviewMaxWidth(SizeChangedEventArgs i_args)
        {
            if (i_args != null && i_args.WidthChanged == false)
            {
                return;
            }

            var outputBarWidth = 4.0;

            if (this.OutputBarVisibility.Equals(Visibility.Visible))
            {
                outputBarWidth = 104;  // +100,
            }

            var navigationPaneDummyWidth = 12.0; // +QFブラウザはSplitterを含む固定12pixel
            if (Status.IsEditPreview)
            {
                // During preview editing, statusPropertyChanged hides the navigation pane, and its
                // 12-pixel allowance drops to 0 here.
                navigationPaneDummyWidth = 0;
            }

            // プレビューペインの最大幅を更新する
            var previewPaneMaxWidth = m_actualWindowWidth - NavigationPaneWidth.Value - outputBarWidth - FileListViewMinWidth - navigationPaneDummyWidth;

            // Example: actual 1200, navigation 250, output bar hidden (4), FileListViewMinWidth
            // 200, allowance 12 gives 734. A result at or below PreviewPaneMinWidth, including a
            // negative one, falls back to that minimum.
            if (previewPaneMaxWidth > this.PreviewPaneMinWidth)
            {
                this.PreviewPaneMaxWidth = previewPaneMaxWidth;
            }
            else
            {
                this.PreviewPaneMaxWidth = this.PreviewPaneMinWidth;
            }

            // Star-sized widths, as used for the preview while editing, are proportions rather
            // than pixels, so they are not clamped against the pixel maximum.
            if (this.PreviewPaneWidth.GridUnitType != GridUnitType.Star)
            {
                if (this.PreviewPaneMaxWidth < this.PreviewPaneWidth.Value)
                {
                    this.PreviewPaneWidth = new GridLength(
                        this.PreviewPaneMaxWidth, this.PreviewPaneWidth.GridUnitType);
                }
            }

            if (Status.IsEditPreview)
            {
                var previewpaneDummySize = 12.0;
                // The saved preview width is clamped the same way against the saved navigation
                // width, with DEFAULT_OUTPUTBAR_WIDTH standing for the file list and a fixed 12
                // pixels. The snapshot keeps its unit type, and star snapshots are skipped.
                var beforeNavigationMaxWidth = m_actualWindowWidth - m_beforeNavigationWidth.Value - outputBarWidth - DEFAULT_OUTPUTBAR_WIDTH - previewpaneDummySize;
                var beforePreviewMaxWidth = PreviewPaneMinWidth;
                if (beforeNavigationMaxWidth > PreviewPaneMinWidth)
                {
                    beforePreviewMaxWidth = beforeNavigationMaxWidth;
                }

                if (m_beforePreviewWidth.GridUnitType != GridUnitType.Star
                    && beforePreviewMaxWidth < m_beforePreviewWidth.Value)
                {
                    m_beforePreviewWidth = new GridLength(
                        beforePreviewMaxWidth, m_beforePreviewWidth.GridUnitType);
                }
            }
        }

        /// <summary>
        /// プロパティ検索ペインの最大高さを設定します
        /// </summary>
        /// <param name="i_args"></param>
        private void setPropertyDetailSearchMaxHeight(SizeChangedEventArgs i_args)
        {
            if (i_args != null && i_args.HeightChanged == false)
            {
                return;
            }
            // Only clamps to PropertyDetailSearchPaneMaxHeight; the maximum itself is not
            // recalculated here.
            if (this.PropertyDetailSearchPaneMaxHeight < this.PropertyDetailSearchPaneHeight.Value)
            {
                this.PropertyDetailSearchPaneHeight = new GridLength(this.PropertyDetailSearchPaneMaxHeight);
            }
            // The before-edit height snapshot gets the same clamp, so restoring it after editing
            // stays within the current maximum.
            if (this.Status.IsEditPreview &&
                this.PropertyDetailSearchPaneMaxHeight < this.m_beforePropertyPaneHeight.Value)
            {
                this.m_beforePropertyPaneHeight = new GridLength(this.PropertyDetailSearchPaneMaxHeight);
            }

            // 縦幅の調整で、プロパティペインの表示領域が変わった時の対応
            if (Visibility.Hidden.Equals(m_propertyPaneVisibility))
            {
                // propertyVisibilityがHiddenでPropertyDetailSearchPaneHeightが最小幅より大きい場合
                if (this.PropertyDetailSearchPaneHeight.Value > PropertyDetailSearchPaneMinHeight)
                {
                    // プロパティペインを表示状態に変更する
                    PropertyPaneVisibility = Visibility.Visible;
                    // A stored Hidden with a height above the minimum is turned Visible through
                    // the setter, which can publish DiplayProperty. The return then skips the hide
                    // check below.
                    return;
                }
            }

            // PropertyDetailSearchPaneHeightが最小以下の場合
            if (PropertyDetailSearchPaneHeight.Value <= PropertyDetailSearchPaneMinHeight)
            {
                // プロパティペインを非表示状態に変更する
                PropertyPaneVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 横幅の調整
        /// ペインの調整
        /// </summary>
        /// <param name="i_args"></param>
        private void adjustWidth(SizeChangedEventArgs i_args)
        {
            // Only window-level width changes are handled. A null argument, an unchanged width or
            // a Source that is not a Window returns early.
            if (i_args == null)
            {
                return;
            }

            if (i_args.WidthChanged == false)
            {
                return;
            }

            if (!(i_args.Source is Window))
            {
                return;
            }
            // Runs only for a restore from maximized to normal, where the flag is false; a
            // maximize (true) or any other change (null) leaves the widths alone. An open preview
            // pane at or beyond its maximum is moved to a midpoint; otherwise the navigation pane
            // gets the same treatment.
            if (this.m_isChangeNormalToMaximize != null && this.m_isChangeNormalToMaximize == false)
            {
                if (this.PreviewPaneWidth.Value > PreviewPaneMinWidth
                    && this.PreviewPaneWidth.Value >= PreviewPaneMaxWidth)
                {
                    if (PreviewPaneWidth.GridUnitType != GridUnitType.Star)
                    {
                        // Example: PreviewPaneMaxWidth 600 and FileListViewMinWidth 200 give (600
                        // + 200) / 2 = 400. A star-sized width is left unchanged.
                        this.PreviewPaneWidth = new GridLength(
                            (PreviewPaneMaxWidth + FileListViewMinWidth) / 2);
                    }
                }
                else
                {
                    if (this.NavigationPaneWidth.Value > this.NavigationPaneMinWidth)
                    {
                        if (this.NavigationPaneWidth.Value >= this.NavigationPaneMaxWidth)
                        {
                            this.NavigationPaneWidth = new GridLength(
                                (NavigationPaneMaxWidth + FileListViewMinWidth) / 2);
                        }
                    }
                }

                // プレビュー編集モードのサイズを設定する場合
                if (Status.IsEditPreview)
                {
                    if (m_beforePreviewWidth.Value > PreviewPaneMinWidth
                        && m_beforePreviewWidth.Value >= PreviewPaneMaxWidth)
                    {
                        if (m_beforePreviewWidth.GridUnitType != GridUnitType.Star)
                        {
                            // The snapshots use DEFAULT_OUTPUTBAR_WIDTH in place of
                            // FileListViewMinWidth, as the snapshot clamps in setPreviewMaxWidth
                            // and setNavigationMaxWidth do. With max 600 the result is (600 + 100)
                            // / 2 = 350.
                            m_beforePreviewWidth = new GridLength(
                                (PreviewPaneMaxWidth + DEFAULT_OUTPUTBAR_WIDTH) / 2);
                        }
                    }
                    else
                    {
                        if (m_beforeNavigationWidth.Value > this.NavigationPaneMinWidth)
                        {
                            if (m_beforeNavigationWidth.Value >= this.NavigationPaneMaxWidth)
                            {
                                m_beforeNavigationWidth = new GridLength(
                                    (NavigationPaneMaxWidth + DEFAULT_OUTPUTBAR_WIDTH) / 2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 縦幅の調整
        /// プロパティの調整
        /// </summary>
        /// <param name="i_args"></param>
        private void adjustHeight(SizeChangedEventArgs i_args)
        {
            if (i_args == null)
            {
                return;
            }

            if (i_args.HeightChanged == false)
            {
                return;
            }

            if (!(i_args.Source is Window))
            {
                return;
            }
            // Follows the same restore-only rule as adjustWidth. A property pane at or above its
            // maximum is set to half of it (max 400 gives 200) in both the GridLength and the
            // double form, and the editing snapshot is halved the same way.
            if (this.m_isChangeNormalToMaximize != null && this.m_isChangeNormalToMaximize == false)
            {
                if (this.PropertyDetailSearchPaneHeight.Value >= this.PropertyDetailSearchPaneMaxHeight)
                {
                    this.PropertyDetailSearchPaneHeight = new GridLength(this.PropertyDetailSearchPaneMaxHeight / 2);
                    this.PropertyDetailSearchPaneHeightDouble = this.PropertyDetailSearchPaneMaxHeight / 2;
                }
                // プレビュー編集モードのサイズを設定する場合
                if (this.Status.IsEditPreview &&
                    this.m_beforePropertyPaneHeight.Value >= this.PropertyDetailSearchPaneMaxHeight)
                {
                    this.m_beforePropertyPaneHeight = new GridLength(this.PropertyDetailSearchPaneMaxHeight / 2);
                }
            }
        }

        /// <summary>
        /// ウインドウのプロパティ設定処理
        /// </summary>
        /// <param name="i_args"></param>
        private void setWindowProperty(SizeChangedEventArgs i_args)
        {
            // The flag is cleared on every call, so it carries only the current event's transition
            // into adjustWidth and adjustHeight.
            this.m_isChangeNormalToMaximize = null;
            // This step tests OriginalSource, while the adjust methods test Source. Events not
            // originating from a Window skip this step and leave m_actualWindowWidth unchanged.
            if (i_args != null && i_args.OriginalSource is Window)
            {
                this.m_actualWindowWidth = WindowWidth;
                if (WindowState.Normal.Equals(this.BeforeWindowState)
                    && WindowState.Maximized.Equals(this.WindowState))
                {
                    // On maximize, the width comes from the event's NewSize rather than
                    // WindowWidth. The flag becomes true, which the adjust steps skip.
                    this.m_isChangeNormalToMaximize = true;
                    this.m_actualWindowWidth = i_args.NewSize.Width;
                }
                else if (WindowState.Maximized.Equals(this.BeforeWindowState))
                {
                    if (WindowState.Normal.Equals(this.WindowState))
                    {
                        // A change from maximized to normal sets the flag to false, the only value
                        // that lets adjustWidth and adjustHeight shrink panes.
                        this.m_isChangeNormalToMaximize = false;
                    }
                    else if (WindowState.Maximized.Equals(this.WindowState))
                    {
                        this.m_actualWindowWidth = i_args.NewSize.Width;
                        // A maximized-to-maximized event only refreshes the width and returns;
                        // BeforeWindowState is already Maximized.
                        return;
                    }
                }
                // Recording the state here lets the next event compare against it. The
                // maximized-to-maximized path above does not reach this line.
                this.BeforeWindowState = WindowState;
            }
        }

        /// <summary>
        /// 状態のプロパティが変更された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEditPreview")
            {
                // Both file list limits are re-announced on every switch, since
                // FileListViewMaxWidth is computed from IsEditPreview.
                // SizeChangedDelayTimerInterval is set to -1 both on entering and on leaving the
                // editor.
                NotifyPropertyChanged("FileListViewMinWidth");
                NotifyPropertyChanged("FileListViewMaxWidth");

                CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval = -1;

                if (Status.IsEditPreview)
                {
                    // Snapshots are taken before anything is hidden, because the show/hide
                    // commands below change the live widths and visibilities.
                    m_beforePreviewWidth = PreviewPaneWidth;

                    if (NavigationPaneVisibility == Visibility.Visible)
                    {
                        m_beforeNavigationWidth = NavigationPaneWidth;
                        m_beforeNavigationIsVisible = true;
                        // The navigation width and visibility are recorded before the pane is
                        // toggled off. When the pane is already hidden, m_beforeNavigationWidth
                        // keeps whatever value it held before.
                        this.NavigationShowHideCommand.Execute(null);
                    }
                    else
                    {
                        m_beforeNavigationIsVisible = false;
                    }

                    if (OutputBarVisibility == Visibility.Visible)
                    {
                        m_beforeOutputBarIsVisible = true;

                        // The output bar is toggled only when its current state differs from the
                        // preview editor's saved OutputBarVisibility. During editing it follows
                        // that setting, while its real state is kept in
                        // m_beforeOutputBarIsVisible.
                        Visibility previewOutputBarVisibility = CDtUserSettings.EditPreviewWindowXmlDocument.OutputBarVisibility;
                        if (previewOutputBarVisibility != Visibility.Visible)
                        {
                            this.OutputBarViewModel.OutputBarShowHideCommand.Execute(null);
                        }
                    }
                    else
                    {
                        m_beforeOutputBarIsVisible = false;

                        Visibility previewOutputBarVisibility = CDtUserSettings.EditPreviewWindowXmlDocument.OutputBarVisibility;
                        if (previewOutputBarVisibility == Visibility.Visible)
                        {
                            this.OutputBarViewModel.OutputBarShowHideCommand.Execute(null);
                        }
                    }

                    if (PropertyPaneVisibility == Visibility.Visible)
                    {
                        m_beforePropertyPaneHeight = new GridLength(PropertyDetailSearchPaneHeightDouble, GridUnitType.Pixel);
                        m_beforePropertyPaneIsVisible = true;
                        // The property height is recorded in pixels before the pane is toggled
                        // off; SaveWindowSettingFile and the restore on exit both use it.
                        this.PropertyPaneShowHideCommand.Execute(null);
                    }
                    else
                    {
                        m_beforePropertyPaneIsVisible = false;
                    }

                    // The preview becomes star-sized with PreviewPaneMaxWidth as its weight, which
                    // setPreviewMaxWidth and adjustWidth exempt from pixel clamping. The file list
                    // is pinned to its minimum pixel width.
                    this.PreviewPaneWidth = new GridLength(this.PreviewPaneMaxWidth, GridUnitType.Star);
                    this.FileListWidth = new GridLength(FileListViewMinWidth, GridUnitType.Pixel); // FL領域を0にするとcmdのいろんな命令で領域をデカくしてしまうため

                    // リボンを完全に開く
                    this.RibbonViewModel.OpenRibbon();
                }
                else
                {
                    // Leaving the editor sets the file list back to one star and restores the
                    // preview and navigation widths recorded on entry, even if the navigation pane
                    // was hidden then.
                    this.FileListWidth = new GridLength(1, GridUnitType.Star);

                    this.PreviewPaneWidth = m_beforePreviewWidth;
                    this.NavigationPaneWidth = m_beforeNavigationWidth;

                    if (NavigationPaneVisibility == Visibility.Hidden
                        && m_beforeNavigationIsVisible)
                    {
                        // A pane is re-shown only when it is hidden now and was visible before
                        // editing.
                        NavigationShowHideCommand.Execute(null);
                    }

                    if (Visibility.Visible.Equals(OutputBarVisibility) != m_beforeOutputBarIsVisible)
                    {
                        // The output bar is toggled whenever its current state disagrees with the
                        // snapshot, which covers both directions.
                        OutputBarViewModel.OutputBarShowHideCommand.Execute(null);
                    }

                    if (this.PropertyPaneVisibility == Visibility.Hidden
                        && m_beforePropertyPaneIsVisible)
                    {
                        // The height is restored before the toggle so the pane reopens at its
                        // pre-edit size.
                        this.PropertyDetailSearchPaneHeight = m_beforePropertyPaneHeight;
                        this.PropertyPaneShowHideCommand.Execute(null);
                    }

                    if (DtPaneType.FileList == this.Status.CurrentPane)
                    {
                        this.Status.CurrentPane = DtPaneType.Navigation; // 一回変えて変更を通知するように。
                    }
                    // Either way, CurrentPane ends as FileList and the file list is then marked to
                    // scroll.
                    this.Status.CurrentPane = DtPaneType.FileList;

                    Status.FileListData.IsScroll = true;

                    RibbonViewModel.RecoverIsMinimized();
                }
            }
        }


        /// <summary>
        /// UI 処理クラスのインスタンスを生成して返します
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        /// <returns>UI 処理クラスのインスタンス</returns>
        private CDtUIAgent getAgentInstance(Window i_window)
        {
            // Creates a new agent on each call; Initialize calls it once per window it attaches.
            return new CDtUIAgent(this, i_window);
        }
        #endregion Mehod
        #endregion Command

        #region IDisposable メンバー

        /// <summary>
        /// オブジェクトを破棄する際に行うべき処理
        /// </summary>
        /// <param name="i_disposing">マネージリソースも破棄するなら true</param>
        protected override void Dispose(bool i_disposing)
        {
            // Managed cleanup disposes the ribbon, property pane, address bar, file list,
            // navigation, preview pane and status bar view models, each skipped when null. The
            // base Dispose is then called whether or not i_disposing is true.
            if (i_disposing)
            {
                if (this.m_ribbonViewModel != null)
                {
                    this.m_ribbonViewModel.Dispose();
                }

                if (this.m_propertyPaneViewModel != null)
                {
                    this.m_propertyPaneViewModel.Dispose();
                }

                if (this.m_addressBarViewModel != null)
                {
                    this.m_addressBarViewModel.Dispose();
                }

                if (this.m_fileListViewModel != null)
                {
                    this.m_fileListViewModel.Dispose();
                }

                if (this.m_navigationViewModel != null)
                {
                    this.m_navigationViewModel.Dispose();
                }

                if (this.m_previewPaneViewModel != null)
                {
                    this.m_previewPaneViewModel.Dispose();
                }

                if (this.m_statusBarViewModel != null)
                {
                    this.m_statusBarViewModel.Dispose();
                }
            }

            base.Dispose(i_disposing);
        }
        #endregion IDisposable メンバー
        #endregion UI の設定、取得
    }
}
