/*
 * A WPF modal file-selection window whose state lives mostly in a CDtFileDialogViewModel, which
 * the constructor creates and sets as DataContext before the markup is loaded. Most public
 * properties read through to that view model while it is attached and copy each value into a
 * field, so callers can still read them after the view model is gone. The ShowBrowserDialog
 * overloads reset the per-show state, show the window modally and return BrowserDialogResult. That
 * result starts as Cancel and changes only when the view model raises CloseView. When the window
 * closes, the Closing handler resets a cancelled dialog, and the Closed handler snapshots the
 * values of an OK result. clearDataContext then disposes the view model and detaches the panes,
 * and Dispose runs the same cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// FileDialog.xaml 相互作用ロジック
    /// </summary>
    public partial class CDtFileDialog : Window, IDtBrowserDialog, IDtBrowserWindow, IDisposable
    {
        #region フィールド
        /// <summary>
        /// 選択されていたルートノード
        /// </summary>
        private CDtTreeItemViewModel m_selectedNode;
        /// <summary>
        /// 編集ボックス
        /// </summary>
        private System.Windows.Controls.UserControl m_editBox;


        /// <summary>
        /// 選択されているプラグインの名称
        /// </summary>
        internal string m_selectedPlugInName = String.Empty;
        /// <summary>
        /// 複数回設定を行えるように、オーナークラス等の情報を保持します
        /// </summary>
        internal CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;
        /// <summary>
        /// ファイル種別文字列
        /// </summary>
        internal string m_fileType = string.Empty;
        /// <summary>
        /// ファイル種別選択インデックス
        /// </summary>
        private int m_fileTypeIndex = 1;
        /// <summary>
        /// ファイルダイアログ初期フォルダパス
        /// </summary>
        private string m_initialDiractory = string.Empty;
        /// <summary>
        /// ファイルダイアログ選択基準ファイルパス
        /// </summary>
        private string m_selectedRootDirectoryPath = string.Empty;
        /// <summary>
        /// 詳細設定が実行されたか否か
        /// </summary>
        private bool m_isExecutedDetailSetting;
        /// <summary>
        /// 出力対象の範囲
        /// </summary>
        private string m_exportRange = string.Empty;
        /// <summary>
        /// 出力対象範囲の設定モード
        /// </summary>
        private DtOutputRangeMode m_currentOutputRangeMode;
        /// <summary>
        /// 詳細設定ダイアログデータ
        /// </summary>
        private IDtSettingDialogData m_detailSettingsData;
        /// <summary>
        /// 詳細設定コントロール種別
        /// </summary>
        private DtDetailSettingsControlType m_exportType;
        /// <summary>
        /// 解放済みフラグ
        /// </summary>
        private bool m_disposed;
        #endregion

        #region プロパティ
        /// <summary>
        /// ブラウザダイアログ処理結果
        /// </summary>
        internal DtBrowserDialogResult BrowserDialogResult { get; set; }
        /// <summary>
        /// ブラウザ種別
        /// </summary>
        internal virtual DtBrowserType BrowserType
        {
            get
            {
                // The constructor's browser type goes only to the view model, so this getter
                // reports File for every instance unless a derived class overrides it.
                return DtBrowserType.File;
            }
        }
        /// <summary>
        /// アクセッサ:選択フォルダ情報
        /// </summary>
        public CDtTreeItemViewModel SelectedNode
        {
            get
            {
                // While the view model is attached, this refreshes the cached node from its
                // SelectedNavigationNode. After clearDataContext it returns the last node cached,
                // which the Closed handler captures on an OK result.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    m_selectedNode = viewModel.Status.SelectedNavigationNode;
                }
                return m_selectedNode;
            }
        }
        /// <summary>
        /// アクセッサ:プレビューパーンコントロール
        /// </summary>
        public System.Windows.Controls.UserControl PreviewPaneControl
        {
            get
            {
                // This window has no preview pane, so callers always get null here. The search
                // pane below does the same.
                return null;
            }
        }
        /// <summary>
        /// アクセッサ:検索パーンコントロール
        /// </summary>
        public System.Windows.Controls.UserControl SearchPaneControl
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// アクセッサ:ファイルリストコントロール
        /// </summary>
        public System.Windows.Controls.UserControl FileListViewPaneControl
        {
            get
            {
                return this.m_fileListViewPane;
            }
        }
        /// <summary>
        /// アクセッサ:プロパティパーンコントロール
        /// </summary>
        public System.Windows.Controls.UserControl PropertyPaneControl
        {
            get
            {
                return this.m_propertyPane;
            }
        }
        /// <summary>
        /// アクセサ:編集ボックスコントロール
        /// </summary>
        public System.Windows.Controls.UserControl EditBoxControl
        {
            get
            {
                // Holds whatever the setter or SetCurrentEditBox last stored, and stays null until
                // one of them runs.
                return m_editBox;
            }
            set
            {
                m_editBox = value;
                CDtDefines.Logger.LogComment(1u, "CDtFileDialog.EditBox setted [{0}].", m_editBox);
            }
        }
        /// <summary>
        /// アクセサ:編集ボックスコントロール
        /// フォーカスのあるコントロールから、編集ボックスを検知
        /// </summary>
        public void SetCurrentEditBox()
        {
            // The file list is searched before the navigation pane, so a focused editor there
            // wins. If neither pane has one, m_editBox keeps its previous value.
            CDtEditBox editBox = CDtViewGetUtility.GetFocusedItemEditBox(m_fileListViewPane);
            if (editBox != null)
            {
                // 表示されている場合
                this.m_editBox = editBox;
                return;
            }

            editBox = CDtViewGetUtility.GetFocusedItemEditBox(m_navigationPane);
            if (editBox != null)
            {
                // 表示されている場合
                this.m_editBox = editBox;
                return;
            }
        }
        /// <summary>
        /// ブラウザ画面の種別を取得
        /// </summary>
        public DtBrowserType Type
        {
            get
            {
                // This is not virtual, so a derived class that overrides BrowserType does not
                // change the value returned here.
                return DtBrowserType.File;
            }
        }
        /// <summary>
        /// ファイルリストビューコントロール
        /// </summary>
        public CDtFileListViewPane FileListViewPane
        {
            get
            {
                return m_fileListViewPane;
            }
        }
        /// <summary>
        /// アドレスバーコントロール
        /// </summary>
        public CDtAddressBar AddressBar
        {
            get
            {
                return m_addressBar;
            }
        }
        /// <summary>
        /// ナビゲーションペインコントロール
        /// </summary>
        public CDtNavigationPane NavigationPane
        {
            get
            {
                return m_navigationPane;
            }
        }
        /// <summary>
        /// アクセッサ:メインウィンドウグリッドコントロール
        /// </summary>
        public Grid MainWindowRootGrid
        {
            get
            {
                return this.m_mainWindowRootGrid;
            }
        }
        /// <summary>
        /// アクセッサ:センターグリッドコントロール
        /// </summary>
        public Grid CenterGrid
        {
            get
            {
                return this.m_centerGrid;
            }
        }
        /// <summary>
        /// アクセッサ:ファイルリストビューグリッドスプリッター
        /// </summary>
        public GridSplitter FileListViewHorizontalSplitter
        {
            get
            {
                return m_fileListViewHorizontalSplitter;
            }
        }
        
        /// <summary>
        /// アクセッサ:選択したプラグイン名称
        /// </summary>
        public string SelectedPlugInName
        {
            get { return m_selectedPlugInName; }
        }

        /// <summary>
        /// 複数回設定を行えるように、オーナークラス等の情報を保持します
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo
        {
            get { return m_ownerWindowInfo; }
        }
        /// <summary>
        /// ファイル種別文字列
        /// </summary>
        public string FileType
        {
            get
            {
                return m_fileType;
            }
            set
            {
                try
                {
                    // The filter string is parsed before the field is stored. If setFileTypeList
                    // throws, m_fileType keeps its old value and the caller gets a
                    // CDtCommonDialogArgumentException that wraps the original, with a code built
                    // from "10301".
                    setFileTypeList(value);
                    this.m_fileType = value;
                }
                catch (Exception error)
                {
                    CDtDefines.Logger.LogErrorException(error);
                    int code = CDtBrowserLibUtility.CreateReturnCode("10301");
                    throw new CDtCommonDialogArgumentException(error.Message, error, "MBL", code);
                }
            }
        }
        /// <summary>
        /// ファイル種別インデックス
        /// </summary>
        public int FileTypeIndex
        {
            get
            {
                // The public index is 1-based and the view model's FileTypeSelectedIndex is
                // 0-based. For example, a combo selection of 1 (the second entry) reads here as 2.
                // With no view model, the cached value is returned.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_fileTypeIndex = viewModel.FileTypeSelectedIndex + 1;
                }
                return this.m_fileTypeIndex;
            }
            set
            {
                // The value is cached first and then pushed down minus one, so FileTypeIndex = 1
                // selects entry 0. No range check is made here.
                this.m_fileTypeIndex = value;
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.FileTypeSelectedIndex = this.m_fileTypeIndex - 1;
                }
            }
        }
        /// <summary>
        /// 初期フォルダ
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                // This reads through to the view model with a cached fallback. The setter writes
                // both the view model and the field, so the value survives once the view model is
                // gone.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_initialDiractory = viewModel.InitialDirectory;
                }
                return this.m_initialDiractory;
            }
            set
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.InitialDirectory = value;
                }
                this.m_initialDiractory = value;
            }
        }
        /// <summary>
        /// 選択ルートフォルダ
        /// </summary>
        public string SelectedRootDirectoryPath
        {
            get
            {
                // Same read-through pattern: the cache is refreshed only while a view model is
                // attached.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_selectedRootDirectoryPath = viewModel.SelectedRootDirectoryPath;
                }
                return this.m_selectedRootDirectoryPath;
            }
            set
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.SelectedRootDirectoryPath = value;
                }
                this.m_selectedRootDirectoryPath = value;
            }
        }
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                // The getter reads the text box directly instead of the view model, so the typed
                // name stays readable after the DataContext is cleared on close.
                return this.m_fileNameTextBox.Text;
            }
            set
            {
                // The view model gets both FileName and DisplayFileName. When no view model is
                // attached, the value is not stored anywhere.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.FileName = value;
                    viewModel.DisplayFileName = value;
                }
            }
        }
        /// <summary>
        /// 詳細設定の実行を検知
        /// </summary>
        public bool IsExecutedDetailSetting
        {
            get
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_isExecutedDetailSetting = viewModel.IsExecutedDetailSetting;
                }
                return this.m_isExecutedDetailSetting;
            }
        }
        /// <summary>
        /// Exportボタン押下時、
        /// メッセージダイアログで表示せず、Exportダイアログの
        /// エラーを表示する用のフラグ.有効の場合false.
        /// </summary>
        public bool IsVisibleDetailSetting
        {
            get
            {
                // Unlike the cached properties, this and the next two flags have no field
                // fallback. They read false once the view model is gone, and their setters are
                // dropped in that state.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    return viewModel.IsVisibleDetailSetting;
                }
                return false;
            }
        }
        /// <summary>
        /// 暗号化ファイルの書出し可否
        /// </summary>
        public bool CanEncryptOperation
        {
            get
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    return viewModel.CanEncryptOperation;
                }
                return false;
            }
            set
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.CanEncryptOperation = value;
                }
            }
        }
        /// <summary>
        /// アプリからのファイルの出力スペック
        /// </summary>
        public bool IsSupportedExportRange
        {
            get
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    return viewModel.IsSupportedExportRange;
                }
                return false;
            }
            set
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.IsSupportedExportRange = value;
                }
            }
        }
        /// <summary>
        /// 出力対象ページの設定モード
        /// </summary>
        public DtOutputRangeMode CurrentOutputRangeMode
        {
            get
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_currentOutputRangeMode = viewModel.CurrentOutputRangeMode;
                }
                return this.m_currentOutputRangeMode;
            }
        }
        /// <summary>
        /// 出力対象ページ
        /// </summary>
        public string ExportRange
        {
            get
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_exportRange = viewModel.ExportRange;
                }
                return this.m_exportRange;
            }
        }
        /// <summary>
        /// 出力対象ページチェックハンドラ
        /// </summary>
        public CheckExportRangeHandler CheckExportRangeHandler
        {
            get
            {
                // Returns null both when no handler was set and when the view model has been
                // detached.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    return viewModel.CheckExportRangeHandler;
                }
                return null;
            }
            set
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.CheckExportRangeHandler = value;
                }
            }
        }
        /// <summary>
        /// 詳細設定セッティングデータ
        /// </summary>
        public IDtSettingDialogData DetailSettingsData
        {
            get
            {
                // This caches the view model's setting data, so the instance kept from an OK
                // result stays available after close.
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    this.m_detailSettingsData = viewModel.DetailSettingsData;
                }
                return this.m_detailSettingsData;
            }
        }
        /// <summary>
        /// 詳細設定と連動する種別
        /// </summary>
        [CLSCompliant(false)]
        public DtDetailSettingsControlType ExportType
        {
            get
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    // The detail-settings type is cached the same way and captured by the Closed
                    // handler on OK.
                    this.m_exportType = viewModel.ExportType;
                }
                return this.m_exportType;
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_caption">キャプション</param>
        /// <param name="i_browserType">ブラウザ種別</param>
        public CDtFileDialog(string i_caption, DtBrowserType i_browserType)
        {
            // Construction runs in this order: create the view model and load the window size,
            // merge resource dictionaries, build the markup, copy the command bindings, load the
            // settings file, and reset the dialog state. Any exception is logged and rethrown as
            // CDtCommonDialogInitializeFailedException with a code built from "10201".
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_caption, i_browserType);

                CDtBrowserLibUtility.LoadGlossary(i_caption);

                // This sets DataContext before InitializeComponent, so the elements created from
                // markup inherit the view model as soon as they exist.
                getInitialWindowSize(i_browserType);
                // In the process whose name is checked here, the shared dictionaries go into the
                // application-wide resources once, guarded by a static flag. In any other process,
                // each window merges them into its own resources.
                if (Process.GetCurrentProcess().ProcessName.Equals("elroVo.OfficeToolbar.Dialog"))
                {
                    if (!CDtCommonDialogUtility.IsSharedDictionaryAdded)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                        Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                        CDtCommonDialogUtility.IsSharedDictionaryAdded = true;
                    }
                }
                else
                {
                    this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                    this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                }

                InitializeComponent();
                // Joined after the markup's Closed trigger, so the view model's ClosedCommand runs before
                // this handler clears the DataContext.
                this.Closed += new EventHandler(FileDialogClosedEventHandler);

                // The list starts in single selection. clearDataContext restores Single if it was
                // changed while the window was open.
                FileListViewPane.ListView.SelectionMode = SelectionMode.Single;

                // The owner info must exist before initializeFileDialog(true) below, because that
                // call runs InitializeInfo on it.
                this.m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo();
                //コマンドバインディング初期化
                CommandBindings.AddRange((this.DataContext as IDtHasCommandBindings).CommandBindings);
                // The settings file is loaded after the view model exists and after its stored
                // window size has been read.
                getInitialData();
                // Passing true clears the caller-settable properties and fills the file-type list
                // with the default filter.
                initializeFileDialog(true);
            }
            catch (Exception error)
            {
                CDtDefines.Logger.LogErrorException(error);
                int code = CDtBrowserLibUtility.CreateReturnCode("10201");
                throw new CDtCommonDialogInitializeFailedException(error.Message, error, "MBL", code);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtFileDialog()
        {
            // The finalizer passes false, so it only sets the disposed flag. The view model and
            // panes are released only through Dispose() or the Closed handler.
            Dispose(false);
        }
        /// <summary>
        /// [拡張メソッド]ファイルダイアログの表示
        /// </summary>
        /// <param name="i_owner">親ウィンドウ</param>
        /// <returns>ファイルダイアログ戻り値列挙子</returns>
        public virtual DtBrowserDialogResult ShowBrowserDialog(Window i_owner)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Passing false resets only the result (to Cancel) and the plug-in name. FileType,
                // FileTypeIndex and the folders set by the caller before showing are kept.
                initializeFileDialog(false);

                // The owner is kept in m_ownerWindowInfo so callers can read it later through
                // OwnerWindowInfo.
                m_ownerWindowInfo.OwnerWindow = i_owner;

                CDtBrowserUtility.SetBrowserDialogCommonProperty(this, i_owner);
                // ShowDialog blocks until the window closes. By then closeEventHandler has set
                // BrowserDialogResult, or it is still the Cancel set above.
                ShowDialog();
                return BrowserDialogResult;
            }
            catch (Exception error)
            {
                // Failures while showing are logged and rethrown as
                // CDtCommonDialogCloseFailedException with a code built from "10401". The finally
                // block still logs the result.
                CDtDefines.Logger.LogErrorException(error);
                int code = CDtBrowserLibUtility.CreateReturnCode("10401");
                throw new CDtCommonDialogCloseFailedException(error.Message, error, "MBL", code);
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, ToString(), "Result[{0}] DialogResult[{1}]", BrowserDialogResult, DialogResult);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                        "BrowserDialogResult = {0}",  BrowserDialogResult.ToString());
            }
        }
        /// <summary>
        /// [拡張メソッド]OfficeツールバーはexeのためWindowハンドルでファイルダイアログを表示
        /// </summary>
        /// <param name="i_ownerWindowHandle">親ウィンドウのWindowハンドル</param>
        /// <returns>ブラウザダイアログ結果</returns>
        public virtual DtBrowserDialogResult ShowBrowserDialog(long i_ownerWindowHandle)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // This overload neither calls initializeFileDialog nor wraps exceptions. After
                // storing the handle, everything is left to CDtBrowserUtility.
                m_ownerWindowInfo.OwnerWindowHandle = i_ownerWindowHandle;
                return CDtBrowserUtility.ShowBrowserDialogForOfficeToolBar(this, i_ownerWindowHandle);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// [拡張メソッド]親ウィンドウをを設定してダイアログを表示します。
        /// </summary>
        /// <param name="i_hasOwner">親ウインドウを持つ</param>
        /// <returns>ブラウザダイアログ結果</returns>
        public virtual DtBrowserDialogResult ShowBrowserDialog(bool i_hasOwner)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_hasOwner);
                initializeFileDialog(false);
                // Only false clears the owner. With true, whatever owner info was stored earlier
                // stays in place.
                if (!i_hasOwner)
                {
                    this.m_ownerWindowInfo.OwnerWindow = null;
                    CDtBrowserUtility.SetBrowserDialogCommonProperty(this, null);
                }

                ShowDialog();
                return BrowserDialogResult;
            }
            catch (Exception error)
            {
                // Same wrapping as the Window overload, here with a code built from "10411".
                CDtDefines.Logger.LogErrorException(error);
                int code = CDtBrowserLibUtility.CreateReturnCode("10411");
                throw new CDtCommonDialogCloseFailedException(error.Message, error, "MBL", code);
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, ToString(), "Result[{0}] DialogResult[{1}]", BrowserDialogResult, DialogResult);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                        "BrowserDialogResult = {0}", BrowserDialogResult.ToString());
            }
        }
        /// <summary>
        /// [拡張メソッド]クラスを渡して親ウィンドウを設定してダイアログを表示します。
        /// </summary>
        /// <param name="i_browserDialogOwnerWindowInfo">ブラウザダイアログオーナーウインドウ情報</param>
        /// <returns>ブラウザダイアログ結果</returns>
        public virtual DtBrowserDialogResult ShowBrowserDialog(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // A null argument leaves the stored owner info untouched but is still passed on to
                // CDtBrowserUtility.ShowBrowserDialog.
                if (i_browserDialogOwnerWindowInfo != null)
                {
                    m_ownerWindowInfo.OwnerWindow = i_browserDialogOwnerWindowInfo.OwnerWindow;
                    m_ownerWindowInfo.OwnerWindowHandle = i_browserDialogOwnerWindowInfo.OwnerWindowHandle;
                }
                return CDtBrowserUtility.ShowBrowserDialog(this, i_browserDialogOwnerWindowInfo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// CDtFileDialogを閉じます。
        /// </summary>
        public virtual void CloseBrowserDialog()
        {
            // Passing true saves the combo's file-type index first and then closes the window.
            closeFileDialog(true);
        }
        /// <summary>
        /// 選択されたファイルデータを取得する
        /// </summary>
        /// <returns>ライブラリファイルデータ</returns>
        public virtual CDtLibraryFileData GetFileData()
        {
            // Each call returns a newly constructed CDtLibraryFileData. Derived dialogs can
            // override this.
            return new CDtLibraryFileData();
        }
        /// <summary>
        /// FileDialogのサイズが変更されたとき呼び出されるメソッド
        /// </summary>
        /// <param name="sender">イベントハンドラの送信者</param>
        /// <param name="e">イベント引数</param>
        public void FileDialogSizeChangedEventHandler(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Once the DataContext is cleared, size changes are ignored. Any state other than
            // Maximized, including Minimized, is recorded as Normal in the view model's XML
            // document.
            var viewModel = this.DataContext as CDtFileDialogViewModel;
            if (viewModel != null)
            {
                CDtFileDialogPropertySetter.SetPaneMaxWidth(this, e);
                if (this.WindowState.Equals(WindowState.Maximized))
                {
                    viewModel.FileDialogXmlDocument.WindowState = WindowState.Maximized;
                }
                else
                {
                    viewModel.FileDialogXmlDocument.WindowState = WindowState.Normal;
                }
            }
        }
        /// <summary>
        /// FileDialogのナビゲーションペインのサイズが変更されたとき呼び出されるメソッド
        /// </summary>
        /// <param name="i_sender">イベントハンドラの送信者</param>
        /// <param name="i_e">イベント引数</param>
        public void NavigationPaneSizeChangedEventHandler(object i_sender, System.Windows.SizeChangedEventArgs i_e)
        {
            // Pane widths are limited by the same helper that the window's own size handler uses.
            CDtFileDialogPropertySetter.SetPaneMaxWidth(this, i_e);
        }
        /// <summary>
        /// 詳細設定セッティングデータをリストに追加
        /// </summary>
        /// <param name="i_settingData">追加するセッティングデータ</param>
        public void AddDetailSettingsDataList(IDtSettingDialogData i_settingData)
        {
            // A null setting or a missing view model makes this a no-op.
            if (i_settingData != null)
            {
                var viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.AddDetailSettingsDataList(i_settingData);
                }
            }
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// ファイルブラウザウィンドウ初期サイズ取得
        /// </summary>
        /// <param name="i_browserType">ブラウザ種別列挙子</param>
        private void getInitialWindowSize(DtBrowserType i_browserType)
        {
            // This creates the view model and subscribes to CloseView before making it the
            // DataContext, then loads the stored position and size. The subscription is removed
            // again in clearDataContext.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                        "Argument1 = {0}", i_browserType);

                // ビューモデルのインスタンスを取得する
                CDtFileDialogViewModel fileDialogViewModel = getViewModel(this, i_browserType);

                // フォームクローズイベントハンドラの登録
                fileDialogViewModel.CloseView += new EventHandler<CDtCloseEventArgs>(closeEventHandler);

                this.DataContext = fileDialogViewModel;

                // メモリ上のXMLから部品ファイル操作ダイアログの
                // Top，Left，width，heightを取得してビューモデルに格納します
                fileDialogViewModel.LoadWindowSettingFileWindowSize();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// ファイルブラウザのデータを取得します
        /// </summary>
        private void getInitialData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // 設定ファイルからファイルブラウザのデータを取得します
                CDtFileDialogViewModel fileDialogViewModel = this.DataContext as CDtFileDialogViewModel;
                // Without a view model, nothing is loaded and the dialog keeps its defaults.
                if (fileDialogViewModel != null)
                {
                    fileDialogViewModel.LoadWindowSettingFile();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// ファイル種別文字列をファイル種別リストにセットします
        /// </summary>
        /// <param name="i_fileTypeString">ファイル種別文字列</param>
        private void setFileTypeList(string i_fileTypeString)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                        "i_fileTypeString = {0} SelectedFiles = {1}", i_fileTypeString, m_fileNameTextBox.Text);
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    // A null or empty string becomes a single filter entry: the resource text as
                    // the description and "*.*" as the pattern. The list is therefore never parsed
                    // from an empty string.
                    if (string.IsNullOrEmpty(i_fileTypeString))
                    {
                        i_fileTypeString = (string)FindResource("GL_KTD_0001_0042") + "|*.*";
                    }
                    // The parsed entries go into the view model's FileTypeList, which the
                    // file-type combo presents.
                    CDtBrowserFileUtility.SetFileTypeStringToData(i_fileTypeString, viewModel.FileTypeList);
                    // 選択インデックスが-1の場合は初期値を代入する
                    if (viewModel.FileTypeSelectedIndex < 0)
                    {
                        // Runs only when nothing is selected (index -1), and an existing selection
                        // is kept. For example, m_fileTypeIndex 1 selects entry 0.
                        viewModel.FileTypeSelectedIndex = this.m_fileTypeIndex - 1;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "SelectedFiles = {0}",
                                        m_fileNameTextBox.Text);
            }
        }
        /// <summary>
        /// ファイル種別インデックスを保存し、ダイアログを閉じます
        /// </summary>
        /// <param name="isCloseable">ダイアログの終了フラグ</param>
        internal void closeFileDialog(bool isCloseable)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                        "Argument1 = {0}", isCloseable);

                // 選択されているファイル種別インデックス
                int fileTypeSelectedIndex = this.m_fileTypeComboBox.SelectedIndex + 1;
                // With nothing selected, the combo reports -1, which gives 0 here and is raised to
                // 1. The stored index is therefore always at least 1.
                if (fileTypeSelectedIndex < 1)
                {
                    fileTypeSelectedIndex = 1;
                }
                // ファイル種別インデックスの保存
                FileTypeIndex = fileTypeSelectedIndex;

                // The Closing path passes false because the window is already closing, and WPF
                // rejects another Close call at that point.
                if (isCloseable)
                {
                    Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// ファイルブラウザウィンドウビューモデル取得
        /// </summary>
        /// <param name="i_fileDialog">CDtFileDialog</param>
        /// <param name="i_browserType">ブラウザ種別</param>
        /// <returns>CDtFileDialogViewModel</returns>
        private static CDtFileDialogViewModel getViewModel(CDtFileDialog i_fileDialog, DtBrowserType i_browserType)
        {
            // Each call creates a separate view model tied to the given dialog.
            return new CDtFileDialogViewModel(i_fileDialog, i_browserType);
        }
        #region 各イベント発生時のメソッド
        /// <summary>
        /// キャンセルボタンを押下したとき呼び出されるメソッド
        /// </summary>
        /// <param name="e">イベント引数</param>
        internal virtual void executeCancelButton(CancelEventArgs e)
        {
            // Only a close that leaves the result at Cancel resets the state and saves the index.
            // An OK close skips both, so its values reach the Closed handler unchanged.
            if (this.BrowserDialogResult.Equals(DtBrowserDialogResult.Cancel))
            {
                initializeFileDialog(false);
                closeFileDialog(false);
            }
        }
        /// <summary>
        /// 共通ファイルダイアログウィンドウ初期化
        /// </summary>
        /// <param name="i_isSetterPropertyInitialize">セッタープロパティ初期化判定</param>
        internal void initializeFileDialog(bool i_isSetterPropertyInitialize)
        {
            // Only the constructor passes true. That path clears the filter string, sets the index
            // to 1 and clears both folders through their setters, so the view model is updated as
            // well. It then rebuilds the default filter list from the now-empty string.
            if (i_isSetterPropertyInitialize)
            {
                // ファイル種別文字列の初期化
                this.m_fileType = string.Empty;
                // ファイル種別インデックスの初期化
                this.FileTypeIndex = 1;
                // 複数回設定を行えるように、オーナークラス等の情報を保持します
                this.m_ownerWindowInfo.InitializeInfo();
                // 初期化フォルダ
                this.InitialDirectory = string.Empty;
                // 選択ルートフォルダ
                this.SelectedRootDirectoryPath = string.Empty;
                setFileTypeList(m_fileType);
            }
            // ブラウザ処理結果状態を取消に設定
            this.BrowserDialogResult = DtBrowserDialogResult.Cancel;
            // 選択されているプラグインの名称
            this.m_selectedPlugInName = String.Empty;
        }
        /// <summary>
        /// CDtFileDialogClosingEventArgsイベントが発生した時にCDtFileDialogを閉じます。
        /// </summary>
        /// <param name="o">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        /// <remarks>FrameworkElement.Close()を利用して終了したときDataContext=nullで不具合が発生するため、ハンドラを経由している</remarks>
        private void closeEventHandler(object o, CDtCloseEventArgs e)
        {
            // ブラウザ処理結果状態をイベント引数の値に設定
            BrowserDialogResult = e.DialogResult;
            // The result is stored before Close so the Closing handler sees it. An OK result is
            // not reset there.
            Close();
        }
        /// <summary>
        /// ファイルダイアログ アクティブ時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントソース</param>
        /// <param name="i_e">イベント引数</param>
        private void fileDialogContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            // The file name box gets focus with its whole text selected, so typing replaces the
            // proposed name.
            Keyboard.Focus(this.m_fileNameTextBox);
            this.m_fileNameTextBox.SelectAll();
        }

        /// <summary>
        /// ファイルダイアログ クローズイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        private void fileDialogClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Every close passes through here, whether it comes from Close(), the title bar or
                // the keyboard.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // キャンセルボタンを押下したとき呼び出されるメソッドを実行
                executeCancelButton(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// ファイルダイアログ クローズ完了後に発生するイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベント引数</param>
        protected virtual void FileDialogClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                
                // This removes the view model's bindings that the constructor added.
                if (this.CommandBindings != null)
                {
                    //コマンドバインディングのクリア
                    this.CommandBindings.Clear();
                }

                // Each getter reads the view model and writes its field, so these assignments
                // freeze the final values. They must run before clearDataContext, after which the
                // getters only return the cached fields. On Cancel, the fields keep their earlier
                // values.
                if (this.BrowserDialogResult == DtBrowserDialogResult.OK)
                {
                    // 選択ルートフォルダ
                    m_selectedRootDirectoryPath = SelectedRootDirectoryPath;
                    // 選択されていたルートノード
                    m_selectedNode = SelectedNode;
                    // ファイル種別インデックス
                    m_fileTypeIndex = FileTypeIndex;
                    // 出力対象範囲の設定モード
                    m_currentOutputRangeMode = CurrentOutputRangeMode;
                    // 出力対象の範囲
                    m_exportRange = ExportRange;
                    // 詳細設定ダイアログデータ
                    m_detailSettingsData = DetailSettingsData;
                    // 詳細設定コントロール種別
                    m_exportType = ExportType;
                    // 詳細設定の実行を検知
                    m_isExecutedDetailSetting = IsExecutedDetailSetting;
                }

                // This disposes the view model and detaches the panes, so the dialog can no longer
                // show new view-model data.
                clearDataContext();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// プロパティペインのサイズが変更されたとき呼び出されるメソッド
        /// </summary>
        /// <param name="i_sender">イベントハンドラの送信者</param>
        /// <param name="i_e">イベント引数</param>
        public void PropertyPaneSizeChangedEventHandler(object i_sender, System.Windows.SizeChangedEventArgs i_e)
        {
            // The property pane's visibility is adjusted from the new size.
            CDtFileDialogPropertySetter.SetPropertyPaneVisibility(this, i_e);
        }

        /// <summary>
        /// ウィンドウがアクティブでなくなったときに発生するイベント
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void fileDialogDeactivatedHandler(object sender, EventArgs e)
        {
            // Deactivation calls the same rename utility as the key handler, here without a key.
            CDtViewUtility.ExecuteRename(this);
        }
        /// <summary>
        /// ダイアログのマウスプレビュー処理
        /// </summary>
        /// <param name="e">マウスプレビューイベント引数</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // メニュー表示時に、マウスイベントを無効化する必要があるケースの判定
            if (CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this) && e != null)
            {
                // メニュー表示時に、マウスイベントを無効化する
                e.Handled = true;
            }
            else
            {
                // Base handling runs only when the event is not swallowed. A null event argument
                // also goes to the base.
                base.OnPreviewMouseDown(e);
            }
        }
        /// <summary>
        /// ダイアログのマウスプレビュー処理
        /// </summary>
        /// <param name="e">マウスプレビューイベント引数</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // メニュー表示時に、マウスイベントを無効化する必要があるケースの判定
            if (CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this) && e != null)
            {
                // メニュー表示時に、マウスイベントを無効化する
                e.Handled = true;
            }
            else
            {
                base.OnPreviewMouseUp(e);
            }
        }
        /// <summary>
        /// ダイアログの左ボタンマウスアップイベント処理
        /// </summary>
        /// <param name="e">マウスプレビューイベント引数</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // The base runs first. Because a left-button release ends a splitter drag, the final
            // splitter positions are then written to the view model's XML document.
            base.OnPreviewMouseLeftButtonUp(e);

            // ビューモデルのXMLドキュメントにGridSplitterのサイズを格納するメソッドを呼び出す
            CDtFileDialogPropertySetter.SetFileDialogXmlDocumentForGridSplitter(this, e, m_fileListViewHorizontalSplitter, m_navigationVerticalSplitter);
        }
        /// <summary>
        /// ファイルダイアログ 押下キー情報保持
        /// </summary>
        /// <param name="e">キーイベント引数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // A null event returns without reaching the base handler.
            if (e == null)
            {
                return;
            }
            // メニュー表示時に、キーイベントを無効化する必要があるケースの判定
            if (CDtViewCheckUtility.CheckIsHandledPreviewKeyEvent(this) && e != null)
            {
                // メニュー表示時に、キーイベントを無効化する
                e.Handled = true;
            }
            // F2キーの場合、編集モードに遷移
            else if (CDtViewUtility.ExecuteRename(this, e.Key))
            {
                // The rename utility returns true when it consumed the key, and the event is then
                // marked handled so no other handler sees it.
                e.Handled = true;
            }
            else
            {
                // メニュー以外の場合、基底クラスを呼び出し
                // 以降の描画を行う
                base.OnPreviewKeyDown(e);
            }
        }
        /// <summary>
        /// ダイアログのドラッグ開始処理
        /// </summary>
        /// <param name="e">ドラッグイベント引数</param>
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            // Effects None makes the cursor show that no drop is possible, and Handled stops
            // further processing while the check holds.
            if (CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this) && e != null)
            {
                // ドラックアンドドロップを無効化する
                e.Effects = System.Windows.DragDropEffects.None;
                // ドラックアンドドロップ後の処理を無効化する
                e.Handled = true;
            }
            else
            {
                base.OnPreviewDragEnter(e);
            }
        }
        /// <summary>
        /// ダイアログのドラッグ処理
        /// </summary>
        /// <param name="e">ドラッグイベント引数</param>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            if (CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this) && e != null)
            {
                // ドラックアンドドロップを無効化する
                e.Effects = System.Windows.DragDropEffects.None;
                // ドラックアンドドロップ後の処理を無効化する
                e.Handled = true;
            }
            else
            {
                base.OnPreviewDragOver(e);
            }
        }
        /// <summary>
        /// ダイアログのドロップ処理
        /// </summary>
        /// <param name="e">ドラッグイベント引数</param>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            // Drops always go to the base. Blocking is done only in the enter and over handlers.
            base.OnPreviewDrop(e);
        }
        #endregion

        #region IDisposable メソッド
        /// <summary>
        /// 解放処理
        /// </summary>
        public void Dispose()
        {
            // Full cleanup runs here, and the finalizer is then suppressed because there is
            // nothing left for it to do.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 解放処理
        /// </summary>
        /// <param name="i_disposing">フラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!this.m_disposed)
            {
                if (i_disposing)
                {
                    // clearDataContext may already have run in the Closed handler. On a second run
                    // it finds the view model and pane contexts null and skips them.
                    clearDataContext();
                    if (m_ownerWindowInfo != null)
                    {
                        this.m_ownerWindowInfo = null;
                    }
                }
                // 解放済み
                m_disposed = true;
            }
        }

        #endregion

        #endregion

        #region プライベートメソッド
        /// <summary>
        /// DataContextクリア
        /// </summary>
        private void clearDataContext()
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method. Without this removal, the disposed view model would still hold a reference
            // to this window.
            var viewModel = this.DataContext as CDtFileDialogViewModel;
            if (viewModel != null)
            {
                viewModel.CloseView -= new EventHandler<CDtCloseEventArgs>(closeEventHandler);
                viewModel.Dispose();
            }

            // The toolbars are detached from their data through the shared view utility.
            CDtViewUtility.ClearToolBarDataContext(this.m_normalToolBar);
            CDtViewUtility.ClearToolBarDataContext(this.m_staticToolBar);
            if (this.m_propertyPane != null && this.m_propertyPane.DataContext != null)
            {
                this.m_propertyPane.DataContext = null;
            }
            if (this.m_addressBar != null && this.m_addressBar.DataContext != null)
            {
                this.m_addressBar.DataContext = null;
            }
            if (this.m_fileListViewPane != null)
            {
                // The list view is returned to the single selection that the constructor set.
                if (this.m_fileListViewPane.ListView != null
                    && this.m_fileListViewPane.ListView.SelectionMode != SelectionMode.Single)
                {
                    this.m_fileListViewPane.ListView.SelectionMode = SelectionMode.Single;
                }
                if (this.m_fileListViewPane.DataContext != null)
                {
                    this.m_fileListViewPane.DataContext = null;
                }
            }
            // The navigation pane is disposed only while it still has a DataContext, so a second
            // clearDataContext does not dispose it again.
            if (this.m_navigationPane != null && this.m_navigationPane.DataContext != null)
            {
                this.m_navigationPane.DataContext = null;
                this.m_navigationPane.Dispose();
            }
            // The window's own DataContext is cleared last, after every child has been detached
            // from the view model.
            this.DataContext = null;
        }
        #endregion
    }
}
