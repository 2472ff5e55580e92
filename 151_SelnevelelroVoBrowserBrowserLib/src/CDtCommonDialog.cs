/*
 * Implements a modal WPF folder-selection window whose choice is read through properties backed by
 * a CDtFolderBrowserDialogViewModel held in DataContext. The file also holds a class that carries
 * a close result and a data class that pairs a label with extensions. The constructor merges style
 * resources, creates the view model, subscribes to its CloseView event and resets state. A
 * ShowBrowserDialog overload then shows the window and returns the stored result. CloseView stores
 * the result and closes the window. On Closed, an OK result is copied into fields and the view
 * model is released, after which the selection getters return those cached fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// 
    /// CloseViewでWindowを閉じる時のデータクラス
    /// 
    /// 
    internal class CDtCloseEventArgs : EventArgs
    {
        /// 
        /// ダイアログ結果
        /// 
        /// 
        internal DtBrowserDialogResult DialogResult { get; set; }
    }

    /// 
    /// ファイル種別データ
    /// 
    /// 
    public class CDtFileTypeData
    {
        /// 
        /// ラベル名
        /// 
        /// 
        private string m_labelName;

        /// 
        /// ラベル名
        /// 
        /// 
        public string LabelName
        {
            // Returns the label given to the constructor. The parameterless constructor makes it
            // an empty string, and ToString returns the same value.
            get
            {
                return m_labelName;
            }
        }

        /// 
        /// 拡張子リスト
        /// 
        /// 
        private Collection<string> m_extensionList;

        /// 
        /// 拡張子リスト
        /// 
        /// 
        public Collection<string> ExtensionList
        {
            // The parameterless constructor gives a new empty collection. The two-argument
            // constructor stores the caller's collection reference as passed, so changes made
            // through either reference are seen by both, and a null argument stays null.
            get
            {
                return m_extensionList;
            }
        }

        /// 
        /// コンストラクタ
        /// 
        /// 
        public CDtFileTypeData()
        {
            // Both members start non-null, so callers of this form can read LabelName and add to
            // ExtensionList without checks.
            m_labelName = string.Empty;
            m_extensionList = new Collection<string>();
        }

        /// 
        /// コンストラクタ
        /// 
        /// 
        public CDtFileTypeData(string i_labelName, Collection<string> i_extensionList)
        {
            m_labelName = i_labelName;
            m_extensionList = i_extensionList;
        }
        
        /// 
        /// 文字変換
        /// 
        /// 
        public override string ToString()
        {
            // Returns only the label, so any place that formats this object as text shows the
            // label and not the extensions.
            return m_labelName;
        }
    }


    /// 
    /// フォルダブラウザダイアログクラス
    /// 
    /// 
    public partial class CDtFolderBrowserDialog : Window, IDtBrowserDialog, IDtBrowserWindow, IDisposable
    {
        #region フィールド

        /// 
        /// ダイアログリザルト
        /// 
        /// 
        private DtBrowserDialogResult m_browserDialogResult;

        /// 
        /// オーナーウィンドウ情報
        /// 
        /// 
        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;

        /// 
        /// ナビ領域のグリッド
        /// 
        /// 
        private Grid m_fileListViewGrid;

        /// 
        /// リスト領域ビューと入力バーを分けるスプリッターコントロール
        /// 
        /// 
       
        private GridSplitter m_fileListViewHorizontalSplitter;
        
        /// 
        /// 選択されたプラグイン名
        /// 
        /// 
        private string m_selectedPlugInName;

        /// 
        /// 選択されたルートディレクトリのパス
        /// 
        /// 
        private string m_selectedRootDirectoryPath;

        /// 
        /// ナビゲーションノード情報
        /// 
        /// 
        private IDtViewItemInfo m_selectedViewItemInfo;

        /// 
        /// 選択されたパス
        /// 
        /// 
        private string m_selectedPath;

        /// 
        /// 除外対象フォルダリスト内容設定ダイアログ表示用データを取得設定する
        /// 
        /// 
        private CDtDBManagerCrawlScopeSettingDialogData m_DBManagerCrawlScopeSettingDialogData;

        /// 
        /// 編集操作コントロール
        /// 
        /// 
        private UserControl m_editBox;

        /// 
        /// フォルダーを選択したノード
        /// 
        /// 
        private CDtTreeItemViewModel m_selectedNode;

        #endregion
       
        #region プロパティ
       
        /// 
        /// ブラウザタイプ
        /// 
        /// 
        public DtBrowserType BrowserType
        {
            // Holds the type given to the constructor, which is FolderBrowserDialog for the
            // parameterless and caption-only forms. It is assigned once, before
            // initializeFolderBrowserDialog runs, and it decides whether the new-folder button is
            // hidden and whether the crawl-scope data is kept.
            get
            {
                return m_browserType;
            }
        }

        /// 
        /// ナビゲーション領域
        /// 
        /// 
        /// テストデータ参照のため、publicで定義
        /// 
       
        public CDtNavigationPane NavigationPane
        {
            get
            {
                // Returns the pane field as it is. clearDataContext clears the pane's DataContext
                // and disposes it, so after close this can return a pane that has already been
                // disposed.
                return m_navigationPane;
            }
        }

        /// 
        /// 部品管理で使用する非表示FileListViewのGridを取得する
        /// 
        /// 
        /// 
        public Grid FileListViewGrid
        {
            get
            {
                // Created in the constructor as a new, empty Grid; nothing else in this class
                // assigns it.
                return m_fileListViewGrid;
            }
        }

        /// 
        /// 部品管理で使用する非表示のFileListViewのスプリッターを取得する
        /// 
        /// 
        /// 
        public GridSplitter FileListViewHorizontalSplitter
        {
            get
            {
                return m_fileListViewHorizontalSplitter;
            }
        }

        /// 
        /// 選択されたプラグイン名
        /// 
        /// 
        public string SelectedPlugInName
        {
            get
            {
                // Empty after every initializeFolderBrowserDialog call. Only the four-argument
                // constructor sets another value, and the ShowBrowserDialog overloads that
                // initialize reset it to empty again.
                return m_selectedPlugInName;
            }
        }

        /// 
        /// 初期化に使用する絶対パスを取得する
        /// 
        /// 
        public string InitialDirectory 
        {
            get
            {
                //メンバの初期化
                string initialPath = string.Empty;
                // Reads straight through to the view model with no backing field. Once
                // clearDataContext has set DataContext to null, this returns an empty string and
                // the setter does nothing.
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                if (viewModel != null)
                {
                    initialPath = viewModel.InitialDirectory; 
                }
                return initialPath;
            }
            set
            {
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.InitialDirectory = value;
                }
            }
        }

        /// 
        /// 選択されたルートディレクトリのパス
        /// 
        /// 
        public string SelectedRootDirectoryPath
        {
            get
            {
                //ダイアログのルートディレクトリのパスは、表示Itemが決定した時に設定される
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                if (viewModel != null)
                {
                    // Each read refreshes the cached field from the view model while it is
                    // attached. After DataContext is cleared, the last cached value is returned,
                    // which is how the root path stays readable after the dialog closes.
                    m_selectedRootDirectoryPath = viewModel.SelectedRootDirectoryPath;
                }
                return m_selectedRootDirectoryPath;
            }
            set
            {
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel; 
                if (viewModel != null)
                {
                    viewModel.SelectedRootDirectoryPath = value;
                }
                // Stored in the field even without a view model, so a value set after close is
                // still returned by the getter.
                m_selectedRootDirectoryPath = value;
            }
        }

        /// 
        /// 選択されたパス
        /// 
        /// 
        public string SelectedPath
        {
            get
            {
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                // A path is taken only when the selected node has a root node. Otherwise the field
                // keeps its previous value, for example the path passed to the four-argument
                // constructor, or an empty string after initialization.
                if (viewModel != null && viewModel.Status.SelectedNavigationNode != null && viewModel.Status.SelectedNavigationNode.RootNode != null)
                {
                    m_selectedPath = viewModel.Status.SelectedNavigationNode.ViewItem.Address;
                }
                return m_selectedPath;
            }
        }

        /// 
        /// ナビゲーションノード情報
        /// 
        /// 
        public IDtViewItemInfo SelectedViewItemInfo
        {
            get
            {
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                if (viewModel != null && viewModel.Status.SelectedNavigationNode != null)
                {
                    // Unlike SelectedPath, this does not require a root node, so it can report an
                    // item whose address SelectedPath would not take.
                    m_selectedViewItemInfo = viewModel.Status.SelectedNavigationNode.ViewItem;
                }
                return m_selectedViewItemInfo;
            }
        }

        /// 
        /// 補足説明プロパティ
        /// 
        /// 
        public string Description 
        {
            get 
            {
                return m_descriptionTextBlock.Text;
            }

            set 
            {
                // Only a changed value is applied, so setting the same text again leaves the
                // description grid's visibility as it already is.
                if (m_descriptionTextBlock.Text != value)
                {
                    m_descriptionTextBlock.Text = value;

                    //空は非表示にする
                    if (string.IsNullOrEmpty(m_descriptionTextBlock.Text))
                    {
                        this.m_descriptionGrid.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.m_descriptionGrid.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// 
        /// MEP_DB除外対象フォルダリストビュー
        /// 
        /// 
        public ListView CrawlExcludeFolderListView
        {
            get { return m_crawlExcludeFolderListView; }
        }

        /// 
        /// 除外対象フォルダリスト内容設定ダイアログ表示用データを取得設定する
        /// 
        /// 
        public CDtDBManagerCrawlScopeSettingDialogData DBManagerCrawlScopeSettingDialogData
        {
            get
            {
                //SettingDialog以外はnullとする。
                if (this.BrowserType == DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog)
                {
                    CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                    if (viewModel != null)
                    {
                        //グローバルな値を取得設定する。
                        m_DBManagerCrawlScopeSettingDialogData = viewModel.DBManagerCrawlScopeSettingDialogData;
                    }
                }
                // Neither accessor assigns the field for any browser type other than
                // FolderBrowserDBManagerCrawlScopeSetDialog, so this returns null for those types.
                // For that one type it returns the view model's value while attached and the
                // cached value after close.
                return m_DBManagerCrawlScopeSettingDialogData;
            }
            set
            {
                //SettingDialog以外は格納しない。
                if (this.BrowserType == DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog)
                {
                    CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                    if (viewModel != null)
                    {
                         //グローバルな値を格納する。
                         viewModel.DBManagerCrawlScopeSettingDialogData = value;
                    }
                    // Kept in the field even when no view model is attached, so a value set after
                    // close is still returned.
                    m_DBManagerCrawlScopeSettingDialogData = value;
                }
            }
        }

        /// 
        /// プレビューコントロールは未サポートのため、nullを返却する。
        /// 
        /// 
        public UserControl PreviewPaneControl
        {
            get { return null; }
        }

        /// 
        /// 検索コントロールは未サポートのため、nullを返却する。
        /// 
        /// 
        public UserControl SearchPaneControl
        {
            get { return null; }
        }

        /// 
        /// ファイル一覧コントロールは未サポートのため、nullを返却する。
        /// 
        /// 
        public UserControl FileListViewPaneControl
        {
            get { return null; }
        }

        /// 
        /// プロパティコントロールは未サポートのため、nullを返却する。
        /// 
        /// 
        public UserControl PropertyPaneControl
        {
            get { return null; }
        }

        /// 
        /// 編集操作コントロール (ツールボックス、インフォメーションバー、ドキュメント領域、入力操作コントロール)
        /// 
        /// 
        public UserControl EditBoxControl
        {
            get
            {
                return m_editBox;
            }
            set
            {
                // Accepts any control, including null, and only logs it. SetCurrentEditBox also
                // replaces this field.
                m_editBox = value;
                CDtDefines.Logger.LogComment(1u, "CDtFolderBrowserDialog.EditBox setted [{0}].", m_editBox);
            }
        }
        /// 
        /// 編集操作コントロールを対象にキーボードフォーカスを有するのかを判定し，対象のインスタンスを上限にメンバ変数を格納する．
        /// 
        
        public void SetCurrentEditBox()
        {
            // Looks for an edit box with keyboard focus inside the navigation pane. When none is
            // found, the previously stored control is kept rather than cleared.
            CDtEditBox frontEditBox = CDtViewGetUtility.GetFocusedItemEditBox(this.NavigationPane);
            if (frontEditBox != null)
            {
                this.m_editBox = frontEditBox;
            }
        }

        /// 
        /// DtBrowserType取得
        /// 
        /// 
        public DtBrowserType Type
        {
            get
            {
                // Reports FolderBrowserDialog whatever type the constructor received. BrowserType
                // is the property that reflects the constructor argument.
                return DtBrowserType.FolderBrowserDialog;
            }
        }

        /// 
        /// 選択したフォルダーのノード
        /// 
        /// 
        public CDtTreeItemViewModel SelectedNode
        {
            get
            {
                CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
                if (viewModel != null)
                {
                    // Takes the selected node even when it is null, so this can return null while
                    // the view model is attached. After close it returns the node cached by the
                    // Closed handler on OK.
                    m_selectedNode = viewModel.Status.SelectedNavigationNode;
                }
                return m_selectedNode;
            }
        }

        #endregion

        #region 初期化
        /// 
        /// デフォルトコンストラクタ
        /// <例外>
        /// CDtInitializeFailedException :初期化に失敗した場合発生
        /// 
        /// 
        public CDtFolderBrowserDialog()
            : this(DtBrowserType.FolderBrowserDialog, string.Empty)
        {
        }

        /// 
        /// コンストラクタ
        /// <例外>
        /// CDtInitializeFailedException :初期化に失敗した場合発生
        /// 
        /// 
        /// ブラウザダイアログタイプ
        public CDtFolderBrowserDialog(DtBrowserType i_browserType)
            : this(i_browserType, string.Empty)
        {
        }

        /// 
        /// コンストラクタ
        /// <例外>
        /// CDtInitializeFailedException :初期化に失敗した場合発生
        /// 
        /// 
        /// ブラウザダイアログキャプション
        public CDtFolderBrowserDialog(string i_catpion)
            : this(DtBrowserType.FolderBrowserDialog, i_catpion)
        {
        }

        /// 
        /// ブラウザタイプ
        /// 
        /// 
        private DtBrowserType m_browserType = DtBrowserType.FolderBrowserDialog;
        /// 
        /// コンストラクタ
        /// <例外>
        /// CDtInitializeFailedException :初期化に失敗した場合発生
        /// 
        /// 
        /// ブラウザダイアログタイプ
        /// ブラウザダイアログキャプション
        public CDtFolderBrowserDialog(DtBrowserType i_browserType, string i_catpion)
        {
            // Every failure in this body is logged and rethrown as
            // CDtCommonDialogInitializeFailedException with a code built from 13201. That includes
            // a key missing for FindResource and a view model that gives no command bindings,
            // where the cast yields null. The finally block logs the end on both paths.
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1}", i_browserType, i_catpion);

                //用語集データ読込処理
                //ローカライズ化対応
                CDtBrowserLibUtility.LoadGlossary(i_catpion);

                //カラー・スタイル定義ファイル読込処理
                //OfficeToolbarからダイアログを表示する場合はアプリケーションリソースに一度だけ追加するため、プロセス名で判別する。

                //プロセス名：OfficeToolbar.Dialog
                if (Process.GetCurrentProcess().ProcessName.Equals("elroVo.OfficeToolbar.Dialog"))
                {
                    // The static flag makes the application-level merge happen once per process.
                    // Later dialogs in that process reuse the dictionaries already merged into
                    // Application.Current.Resources instead of adding duplicates.
                    if (!CDtCommonDialogUtility.IsSharedDictionaryAdded)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                        Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                        CDtCommonDialogUtility.IsSharedDictionaryAdded = true;
                    }
                }
                else
                {
                    // In any other process, each window merges the shared dictionaries into its
                    // own Resources, so nothing is added at application level.
                    this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                    this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                }

                // Resources are merged before this call, so the dictionaries are in place when the
                // markup loads. The named controls used below are assigned only by this call.
                InitializeComponent();
                // Joined after the markup's Closed trigger, so the view model's ClosedCommand runs before
                // this handler clears the DataContext.
                this.Closed += new EventHandler(folderBrowserDialogClosedEventHandler);

               
                //フォルダブラウザダイアログタイプ
                this.m_browserType = i_browserType;


                //各プロパティ定義
                CDtFolderBrowserDialogViewModel viewModel = getViewModel(this, i_browserType);
                // m_browserType is set before the view model is created and before
                // initializeFolderBrowserDialog runs, so both see the requested type rather than
                // the field's default. The view model receives this window, and the CloseView
                // subscription is how it ends the dialog with a result.
                viewModel.CloseView += new EventHandler<CDtCloseEventArgs>(closeEventHandler);
                // DataContext must be set before initializeFolderBrowserDialog(true) below,
                // because the InitialDirectory and SelectedRootDirectoryPath setters reach the
                // view model only through it.
                this.DataContext = viewModel;

                //オーナーウィンドウ情報初期化
                m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo();

                m_fileListViewGrid = new Grid();
                m_fileListViewHorizontalSplitter = new GridSplitter();

                //多言語化
                this.Title = (string)this.FindResource("GL_KTD_0003_0001"); //フォルダ選択

                // FindResource throws when a key is missing, and that failure ends the constructor
                // through the catch below.
                this.m_newFolderCreateButton.Content = (string)this.FindResource("GL_KTD_0003_0003"); //新規フォルダ
                this.m_okButton.Content = (string)this.FindResource("GL_KTD_0003_0004"); //OK
                this.m_cancelButton.Content = (string)this.FindResource("GL_KTD_0003_0005"); //キャンセル

                
                //Commandを取得するCommandBindingをそのまま使用
                this.CommandBindings.AddRange((this.DataContext as IDtHasCommandBindings).CommandBindings);

                //初期化
                Boolean isSetterPropertyInitialize = true;
                // Passing true also resets the owner window info and pushes empty InitialDirectory
                // and SelectedRootDirectoryPath values into the view model. The later
                // ShowBrowserDialog overloads pass false and leave those three alone.
                initializeFolderBrowserDialog(isSetterPropertyInitialize);

                
                //ブラウザタイプが除外フォルダー登録ダイアログの処理
                if (DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(i_browserType))
                {
                    //除外対象フォルダー登録用の情報を初期化
                    initializeDBManagerCrawlScopeSetDialogInfo();
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and its message is reused
                // for the wrapper.
                CDtDefines.Logger.LogErrorException(ex);
                //"エラーメッセージ表示からの例外判定のため、一時的に8桁固定のエラーコードを格納"
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("13201");
                throw new CDtCommonDialogInitializeFailedException(ex.Message, ex, "MBL", returnCode);
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }

        /// 
        /// 部品管理でダイナミックに作る場合専用のコンストラクタ
        /// <例外>
        /// CDtInitializeFailedException :初期化に失敗した場合発生
        /// 
        /// 
        /// ブラウザダイアログオーナーウィンドウ
        /// プラグイン名
        /// 選択されたパス
        /// 選択されたルートディレクトリのパス
       
        public CDtFolderBrowserDialog(Window i_owner, string i_selectedPlugInName, string i_selectedPath, string i_selectedRootDirectoryPath)
            : this(DtBrowserType.FolderBrowserDialog)
        {
            // The chained constructor has finished before this try starts, so its failures never
            // reach these catch blocks. The first catch passes an already wrapped exception
            // through unchanged, and any other failure here is wrapped with a code built from
            // 13202.
            try
            {
                //関数開始ログ出力処理 
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_owner, i_selectedPlugInName, i_selectedPath, i_selectedRootDirectoryPath);

                //メンバ設定
                m_browserDialogResult = DtBrowserDialogResult.OK;

                // If the window is closed while the OK preset is still in place, the Closing reset
                // is skipped and Closed caches the selection. ShowBrowserDialog(Window) and
                // ShowBrowserDialog(bool) call initializeFolderBrowserDialog(false), which sets
                // the result back to Cancel and empties the plug-in name and path given here. That
                // call does not reset the root path set below.
                m_ownerWindowInfo.OwnerWindow = i_owner;

                m_selectedPlugInName = i_selectedPlugInName;
                m_selectedPath = i_selectedPath;
                // Going through the property setter stores the root path in both the view model
                // and the field.
                this.SelectedRootDirectoryPath = i_selectedRootDirectoryPath;
            }
            catch (CDtCommonDialogInitializeFailedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //"エラーメッセージ表示からの例外判定のため、一時的に8桁固定のエラーコードを格納"
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("13202");
                throw new CDtCommonDialogInitializeFailedException(ex.Message, ex, "MBL", returnCode);
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }

        /// 
        /// デストラクタ
        /// 
        /// 
        ~CDtFolderBrowserDialog()
        {
            // The finalizer passes false, so Dispose(bool) skips the cleanup that touches the
            // window and its view model.
            Dispose(false);
        }
        #endregion

        #region ユーザーコントロールエントリ
        /// 
        /// フォルダブラウザダイアログ表示
        /// (SelPlus専用。SelPlus以外はこの外部エントリを使用しないこと。)
        /// 
        /// オーナーウィンドウ
        /// ダイアログリザルト
       
        public DtBrowserDialogResult ShowBrowserDialog(Window i_owner)
        {
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                //初期化
                Boolean isSetterPropertyInitialize = false;
                // Passing false sets the result back to Cancel and empties the plug-in name, path
                // and view item before the owner is set. ShowDialog blocks until the window
                // closes, so the returned value is Cancel unless closeEventHandler stored another
                // result.
                initializeFolderBrowserDialog(isSetterPropertyInitialize);

                //メンバ設定
                m_ownerWindowInfo.OwnerWindow = i_owner;

                CDtBrowserUtility.SetBrowserDialogCommonProperty(this, i_owner);

                //表示
                ShowDialog();

                return m_browserDialogResult;
            }
            catch(Exception ex)
            {
                // Any exception from showing or closing is logged and rethrown as
                // CDtCommonDialogCloseFailedException with a code built from 13402. The finally
                // block logs this result next to the WPF Window.DialogResult.
                CDtDefines.Logger.LogErrorException(ex);
                //"エラーメッセージ表示からの例外判定のため、一時的に8桁固定のエラーコードを格納"
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("13402");
                throw new CDtCommonDialogCloseFailedException(ex.Message, ex, "MBL", returnCode);
            }
            finally
            {
                //ブラウザダイアログリザルト、および返却するダイアログリザルトの確認用ログ出力処理
                CDtDefines.Logger.LogCommand(false, ToString(), "Result[{0}] DialogResult[{1}]", m_browserDialogResult, this.DialogResult);

                //関数終了ログ出力処理
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "BrowserDialogResult = {0}", m_browserDialogResult.ToString());
            }
        }

        /// 
        /// フォルダブラウザダイアログ表示
        /// 
        /// オーナーウィンドウハンドル
        /// ダイアログリザルト
        /// <例外>
        /// CDtCommonDialogCloseFailedException :ダイアログのクローズに失敗した場合発生
        /// 
       
        public DtBrowserDialogResult ShowBrowserDialog(long i_ownerWindowHandle)
        {
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                //オーナーウィンドウ情報のウィンドウハンドルを格納
                m_ownerWindowInfo.OwnerWindowHandle = i_ownerWindowHandle;

                //表示
                return CDtBrowserUtility.ShowBrowserDialogForOfficeToolBar(this, i_ownerWindowHandle);
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }

        
        /// 
        /// フォルダブラウザダイアログ表示
        /// (他Browser系コントロールと表示方法の整理のため、急遽作成)
        /// 
        /// オーナーウィンドウの有無
        /// ダイアログリザルト
       
        public DtBrowserDialogResult ShowBrowserDialog(bool i_hasOwner)
        {
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                //初期化
                Boolean isSetterPropertyInitialize = false;
                // Same reset as the Window overload: the result goes back to Cancel and the
                // selection fields are emptied before the window is shown.
                initializeFolderBrowserDialog(isSetterPropertyInitialize);

                // When i_hasOwner is true, the owner info and common properties are not touched,
                // so whatever owner was stored earlier by a constructor or a previous call stays
                // in place. When it is false, both are set to no owner.
                if (!i_hasOwner)
                {
                    //メンバ設定
                    m_ownerWindowInfo.OwnerWindow = null;
                    CDtBrowserUtility.SetBrowserDialogCommonProperty(this, null);
                }

                //表示
                ShowDialog();

                return m_browserDialogResult;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                //"エラーメッセージ表示からの例外判定のため、一時的に8桁固定のエラーコードを格納"
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("13412");
                // Wrapped with a code built from 13412, distinct from the Window overload's code,
                // so the two entry points can be told apart in the error.
                throw new CDtCommonDialogCloseFailedException(e.Message, e, "MBL", returnCode);
            }
            finally
            {
                //ブラウザダイアログリザルト、および返却するダイアログリザルトの確認用ログ出力処理
                CDtDefines.Logger.LogCommand(false, ToString(), "Result[{0}] DialogResult[{1}]", m_browserDialogResult, this.DialogResult);

                //関数終了ログ出力処理
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "BrowserDialogResult = {0}", m_browserDialogResult.ToString());
            }
        }

        /// 
        /// 汎用部品共通のブラウザダイアログ表示
        /// 
        /// オーナーウィンドウ
        /// ダイアログリザルト
       
        public DtBrowserDialogResult ShowBrowserDialog(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo)
        {
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                // Both the owner window and the handle are copied when info is given. A null
                // argument leaves the stored owner info unchanged and is passed on to the utility
                // as null. No selection fields are reset here.
                if (i_browserDialogOwnerWindowInfo != null)
                {
                    m_ownerWindowInfo.OwnerWindow = i_browserDialogOwnerWindowInfo.OwnerWindow;
                    m_ownerWindowInfo.OwnerWindowHandle = i_browserDialogOwnerWindowInfo.OwnerWindowHandle;
                }
                //表示
                return CDtBrowserUtility.ShowBrowserDialog(this, i_browserDialogOwnerWindowInfo);
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }

        /// 
        /// ブラウザダイアログのクローズ
        /// 
       
        public virtual void CloseBrowserDialog()
        {
            // Passes true, so Close is issued. The dialog result is left as it is, so a dialog
            // still at Cancel takes the Cancel branch of the Closing handler when that handler
            // runs.
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                //フォルダブラウザダイアログのクローズ
                closeFolderBrowserDialog(true);
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }

        /// 
        /// ファイルデータ取得（フォルダのよく使うファイル登録用にCommonDialogと合わせて作成）
        /// 
        /// 
        public CDtLibraryFileData GetFileData()
        {
            // Builds a one-element file list holding SelectedPath, which may be empty after
            // initialization. It passes the root path for both path arguments and an empty
            // extension list. Because it reads through the properties, it works both while the
            // view model is attached and from cached values after close.
            Collection<string> selectedFilenameCollection = new Collection<string>();
            selectedFilenameCollection.Add(this.SelectedPath);
            Collection<string> extensionCollection = new Collection<string>();
            return new CDtLibraryFileData(selectedFilenameCollection, this.SelectedRootDirectoryPath, this.SelectedRootDirectoryPath, extensionCollection);
        }

        #endregion

        #region Dispose

        /// 
        /// Disposeメソッド
        /// 
        /// 
        public void Dispose()
        {
            // Dispose(true) runs clearDataContext. Suppressing finalization afterwards keeps the
            // finalizer from running Dispose(false) later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// 
        /// Disposeメソッド
        /// 
        /// 
        protected virtual void Dispose(bool i_disposing)
        {
            // The cached view item is dropped on both the explicit and the finalizer path; the
            // clear below runs only for an explicit call.
            if (m_selectedViewItemInfo != null)
            {
                m_selectedViewItemInfo = null;
            }

            if (i_disposing)
            {
                clearDataContext();
            }
        }

        
        /// 
        /// ビューモデルのクリア
        /// 
       
        private void clearDataContext()
        {
            // A second call, such as Dispose after the Closed handler already ran, finds
            // DataContext null and the pane without a DataContext. Neither branch runs, and only
            // the null assignment repeats.
            CDtFolderBrowserDialogViewModel viewModel = this.DataContext as CDtFolderBrowserDialogViewModel;
            if (viewModel != null)
            {
                // A new delegate can unsubscribe because delegates compare by target and method,
                // so this removes the constructor's subscription before the view model is
                // disposed.
                viewModel.CloseView -= new EventHandler<CDtCloseEventArgs>(closeEventHandler);
                viewModel.Dispose();
            }


            // The pane is disposed only while it still has a DataContext, which is cleared first,
            // so a pane already cleared is not disposed again here.
            if (m_navigationPane != null && m_navigationPane.DataContext != null)
            {
                m_navigationPane.DataContext = null;
                m_navigationPane.Dispose();
            }

            // From here on, every view-model-backed getter falls back to its cached field, and
            // InitialDirectory returns an empty string.
            this.DataContext = null;

        }

        #endregion

        #region フォルダブラウザダイアログのデフォルトプロパティへの初期化メソッド
       
        /// 
        /// フォルダブラウザダイアログプロパティのデフォルトへの初期化
        /// 
        /// プロパティセッター初期化の判定フラグ
        internal void initializeFolderBrowserDialog(bool i_isSetterPropertyInitialize)
        {
            // The constructor passes true, and the Window and bool ShowBrowserDialog overloads and
            // the Closing handler pass false. True also resets owner info and the two
            // view-model-backed paths. Both forms reset the result to Cancel and empty the plug-in
            // name, path and view item.
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                //プロパティセッターの場合は初期化
                if (i_isSetterPropertyInitialize)
                {
                    //オーナーウィンドウ情報の初期化
                    m_ownerWindowInfo.InitializeInfo();

                    //!InitialDirectoryは常にnullもしくは空文字列で初期化させる
                    this.InitialDirectory = string.Empty;

                    //! SelectedRootDirectoryPathは常にnullもしくは空文字列で初期化させる
                    this.SelectedRootDirectoryPath = string.Empty;
                }

                //変数の初期化
                //! m_browserDialogResultは常にDtBrowserDialogResult.Cancelで初期化させる
                this.m_browserDialogResult = DtBrowserDialogResult.Cancel;

                //! m_selectedPlugInNameは常にnullもしくは空文字列で初期化させる
                this.m_selectedPlugInName = string.Empty;

                //! this.m_selectedPathは常にnullもしくは空文字列で初期化させる
                this.m_selectedPath = string.Empty;

                //! m_selectedViewItemInfoは常にnullで初期化させる
                this.m_selectedViewItemInfo = null;

                //除外対象フォルダ内容設定ダイアログ、フォルダを選択しにて、新規フォルダのボタンを非表示にして、Ctrl+Shift+Nショートカットキーを無効にする
                if (DtBrowserType.FolderBrowserDBManagerCrawlScopeSetDialog.Equals(this.BrowserType) || DtBrowserType.GetCrawlScopeFolderDialog.Equals(this.BrowserType))
                {
                    //新規フォルダボタン非表示
                    this.m_newFolderCreateButton.Visibility = Visibility.Collapsed;

                    // These steps run on every call, so the button stays collapsed for the two
                    // crawl-scope types. On later calls the matching binding is already gone, and
                    // the loop ends without changes.
                    InputBindingCollection inputKeys = this.InputBindings;

                    // The loop breaks right after Remove, so enumeration does not go on over a
                    // changed collection. Only the first binding whose RoutedCommand name equals
                    // the decimal text of DtCommandId.CTX_RenameCurrentFile is removed, and
                    // bindings with other command kinds are skipped.
                    foreach (KeyBinding keybind in inputKeys)
                    {
                        RoutedCommand rCommand = keybind.Command as RoutedCommand;
                        if (rCommand != null)
                        {
                            if (rCommand.Name.Equals(((Int32)DtCommandId.CTX_RenameCurrentFile).ToString("d")))
                            {
                                inputKeys.Remove(keybind);
                                // The button's command is cleared as well, so the command can no
                                // longer be reached from the hidden button.
                                this.m_newFolderCreateButton.Command = null;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }

        
        /// リスト内容設定ダイアログに必要なプロパティ値を各プロパティ値に再設定する
        /// 
        ///   
       
        private void initializeDBManagerCrawlScopeSetDialogInfo()
        {
            //タイトル
            this.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0044_0001");

            //高さ
            this.MinHeight = 700;
            // Minimum and current height are both 700, and width is set the same way to 500, so
            // the window opens at its minimum size and can only grow.
            this.Height = 700;

            //幅
            this.MinWidth = 500;
            // This runs after initializeFolderBrowserDialog in the constructor, so its title
            // replaces the one read with FindResource. The Description setter shows the
            // description grid when the localized text is non-empty.
            this.Width = 500;

            //ダイアログ本文（説明文）
            this.Description = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0044_0002");

            //登録リストビュー
            this.m_crawlExcludeFolderListViewGrid.Visibility = Visibility.Visible;
        }
        #endregion

        #region フォルダブラウザダイアログのクローズ用メソッド
        /// 
        /// フォルダブラウザダイアログクローズ処理
        /// 
        ///
       
        internal void closeFolderBrowserDialog(bool isCloseable)
        {
            // With false, only the start and end logs run. The Closing handler uses that form
            // because the window is already closing, while CloseBrowserDialog uses true.
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                // クローズ可能判定
                if (isCloseable)
                {
                    //ウインドウクローズ
                    Close();
                }
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }
        #endregion

        #region 初期化区分毎にコンストラクタ
        /// 
        /// フォルダ選択ダイアログの初期化
        /// 
        /// フォルダブラウザダイアログ
        /// ブラウザダイアログタイプ
        /// ダイアログリザルト
        private static CDtFolderBrowserDialogViewModel getViewModel(CDtFolderBrowserDialog i_fileDialog, DtBrowserType i_browserType)
        {
            // Hands this window to the view model along with the browser type; the constructor
            // calls it after m_browserType is set.
            return new CDtFolderBrowserDialogViewModel(i_fileDialog, i_browserType);
        }
        #endregion

        #region CommandBindings
        #region CloseView
        
        /// 
        /// クローズイベントハンドラ
        /// 
        ///  イベント送出元
        ///  イベント情報
       
        private void closeEventHandler(object o, CDtCloseEventArgs e)
        {
            // The result is stored before Close so that the Closing and Closed handlers read it.
            // For example, OK skips the Cancel reset and makes Closed cache the selection, while
            // Cancel empties the selection fields first.
            m_browserDialogResult = e.DialogResult;

            //ウインドウクローズ
            Close();
        }
        #endregion
        #endregion

        #region EventHandler
        #region ブラウザダイアログClosingEventHandler

        /// 
        /// ブラウザダイアログClosingイベントハンドラ
        /// 
        /// イベント送出元
        /// イベント情報
        private void folderBrowserDialogClosingEventHandler(object sender, CancelEventArgs e)
        {
            // The Cancel branch empties the selection fields with false, so owner info and the
            // root path are kept. e.Cancel is never set, so the window goes on closing. After a
            // cancel, SelectedPath returns an empty string because Closed copies nothing.
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
                //クローズ処理(Closedイベントの前段で発生するので、Closedと同様の処理も行う)
                if (DtBrowserDialogResult.Cancel.Equals(m_browserDialogResult))
                {
                    //プロパティを初期化
                    //プロパティセッター初期化の判定フラグ
                    Boolean isSetterPropertyInitialize = false;
                    initializeFolderBrowserDialog(isSetterPropertyInitialize);

                    //フォルダブラウザダイアログのクローズ
                    closeFolderBrowserDialog(false);
                }
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }

        }
        #endregion

        #region Closed
        
        /// 
        /// フォルダブラウザダイアログClosedイベントハンドラ
        /// 
        /// イベント送出元
        /// イベント情報
       
        private void folderBrowserDialogClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                //関数開始ログ出力処理
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);

                // Clearing the window's bindings also drops the ones copied from the view model in
                // the constructor, so its commands stop routing through this window before the
                // view model is disposed.
                if (this.CommandBindings != null)
                {
                    this.CommandBindings.Clear();
                }

                if (m_browserDialogResult == DtBrowserDialogResult.OK)
                {
                    // Each property read here still reaches the view model because
                    // clearDataContext runs afterwards. That order is what lets the values survive
                    // in the fields once DataContext is null. SelectedPath keeps its earlier value
                    // when the selected node has no root node.
                    m_selectedPath = this.SelectedPath;
                    m_selectedRootDirectoryPath = this.SelectedRootDirectoryPath;
                    m_selectedViewItemInfo = this.SelectedViewItemInfo;
                    //ブラウザダイアログリザルトがOKだったときに保持しておく。
                    m_DBManagerCrawlScopeSettingDialogData = this.DBManagerCrawlScopeSettingDialogData;
                    m_selectedNode = this.SelectedNode;
                }

                //クリア処理
                clearDataContext();
            }
            finally
            {
                //関数終了ログ出力処理
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
            }
        }
       #endregion
       
        #region Deactivated
        /// 
        /// 非アクティブ化ハンドラ
        /// 
        /// 
        /// フォルダブラウザダイアログDeactivatedイベントハンドラ
        /// 
        /// イベント送出元
        /// イベント情報
        private void folderBrowserDialogDeactivatedHandler(object sender, EventArgs e)
        {
            // CommonUI.Controlクラスへの依存が強い為、
            // Executeメソッドを共通クラスのCDtViewUtilityへ移動
            CDtViewUtility.ExecuteRename(this);
        }
        #endregion
        #endregion

        #region ダイアログ全体の入力制御用イベント進行ハンドラ
        /// 
        /// マウスダウン(プレビュー)ハンドラ
        /// 
        /// 
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // When the check utility reports the event as handled, the event is marked handled and
            // the base call is skipped, so later handlers without handledEventsToo do not see the
            // press. A null argument goes straight to the base.
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseDown(e);
        }

        /// 
        /// マウスアップ(プレビュー)ハンドラ
        /// 
        /// 
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // Same rule as the mouse-down override, applied to the button release.
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseUp(e);
        }

        /// 
        /// キーダウン(プレビュー)ハンドラ
        /// 
        /// 
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The check utility runs before the rename step, so an event it claims never reaches
            // ExecuteRename. A key consumed by ExecuteRename is likewise kept from the base
            // handler and from later handlers.
            if (e != null)
            {
                //DT-BARより処理を先に実施する
                if (CDtViewCheckUtility.CheckIsHandledPreviewKeyEvent(this))
                {
                    e.Handled = true;
                    return;
                }

                if (CDtViewUtility.ExecuteRename(this, e.Key))
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// 
        /// ドラッグエンター(プレビュー)ハンドラ
        /// 
        /// 
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            // Setting Effects to None before marking the event handled tells the drag source that
            // no drop is accepted here.
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            base.OnPreviewDragEnter(e);
        }

        /// 
        /// ドラッグオーバー(プレビュー)ハンドラ
        /// 
        /// 
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            // The enter check repeats on every drag-over, so the refusal also holds while the
            // pointer moves inside the window.
            if (e != null && CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            base.OnPreviewDragOver(e);
        }

        /// 
        /// ドラッグドロップ(プレビュー)ハンドラ
        /// 
        /// 
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            // Unlike enter and over, drop has no check and passes straight to the base handler.
            base.OnPreviewDrop(e);
        }
        #endregion
    }
}
