/*
 * Shows a file open dialog built on CDtFileDialog and keeps both the paths handed in for opening
 * and the paths the user picked. Every constructor runs initializeOpenFileDialog(true), which
 * resets the multiselect flag and selected path and creates new path lists, and then applies
 * localized captions; the five-argument constructor also fills the lists from its arrays.
 * ShowBrowserDialog(Window) runs initializeOpenFileDialog(false), which empties the open-path
 * fields and selection list before the modal show. When the dialog closes with OK,
 * FileDialogClosedEventHandler copies the view model's selection into the fields that SelectedPath
 * and SelectedPathList fall back to.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

using DtSelectionMode = System.Windows.Controls.SelectionMode;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// ファイル参照ダイアログを提供するクラスです。
    /// </summary>
    public class CDtOpenFileDialog : CDtFileDialog
    {
        #region *** メンバ変数定義 ***
        /// <summary>
        /// Backing flag for Multiselect; it is reset to false only when initializeOpenFileDialog
        /// runs with true.
        /// </summary>
        private bool m_multiselect;             // ユーザーが複数のファイルを選択できるかどうかを示す値です。
        /// <summary>
        /// First entry of the open path list; every initializeOpenFileDialog call empties it.
        /// </summary>
        private string m_openFilePath;          // コモンダイアログで開く対象のファイルのパスを受け取ります。
        private Collection<string> m_openFilePathList;  // コモンダイアログで開く対象の複数ファイルのパスを受け取ります。
        /// <summary>
        /// Value that SelectedPath returns when the view model has no selected item.
        /// </summary>
        private string m_selectedPath;          // ユーザーが選択したファイルのパスを返します。
        /// <summary>
        /// Value that SelectedPathList returns when the view model has no list, and the source that
        /// SelectedPaths copies into an array.
        /// </summary>
        private Collection<string> m_selectedPathList;  // ユーザーが選択した１つまたは複数のファイルへのパス返します。
        #endregion

        #region *** プロパティ定義 ***
        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]DtBrowserTypeの種類を取得します(ペンディング)
        /// </summary>
        internal override DtBrowserType BrowserType
        {
            get
            {
                // Always CommonDialogOpen, the same type passed to the base constructor.
                return DtBrowserType.CommonDialogOpen;
            }
        }

        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]ユーザーが複数のファイルを選択できるかどうかを示す 値を取得または設定します
        /// 【備考】
        /// DtBrowserType.CommonDialogOpenは、trueで複数選択 / falseで複数不可。
        /// DtBrowserType.FileBrowserAndloadFlavorList/PDFView/ImportPdf/SetAppPath/ManagementRank/ImportImageFile は、trueで複数選択 / false複数不可。
        /// DtBrowserType.ExportPdfは、falseで常に複数不可。
        /// </summary>
        public bool Multiselect
        {
            get
            {
                return this.m_multiselect;
            }
            set
            {
                this.m_multiselect = value;
                // true lets the list view select several items (Extended); false limits it to one
                // item (Single).
                if (this.m_multiselect)
                {
                    this.FileListViewPane.ListView.SelectionMode = DtSelectionMode.Extended;
                }
                else
                {
                    this.FileListViewPane.ListView.SelectionMode = DtSelectionMode.Single;
                }
                // The flag also reaches the view model when DataContext is a
                // CDtFileDialogViewModel; otherwise only the list view changes.
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.MultiSelect = this.m_multiselect;
                }
            }
        }

        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]コモンダイアログで開く対象のファイルのパスを 取得します。
        /// </summary>
        public string OpenFilePath
        {
            get
            {
                return this.m_openFilePath;
            }
        }

        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]コモンダイアログで開く対象の複数ファイルへのパスを取得します。
        /// </summary>
        public Collection<string> OpenFilePathList
        {
            get
            {
                return this.m_openFilePathList;
            }
        }

        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]ユーザーが選択したファイルのパスを取得または設定します。
        /// </summary>
        public string SelectedPath
        {
            get
            {
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    // The first selected item's address is used: with items A and B selected,
                    // SelectedPath returns A. With no view model or no selection, the last stored
                    // value is returned.
                    if (viewModel.Status.SelectedFileListItems != null)
                    {
                        if (viewModel.Status.SelectedFileListItems.Count > 0)
                        {
                            this.m_selectedPath = viewModel.Status.SelectedFileListItems[0].Address;
                        }
                    }
                }

                return this.m_selectedPath;
            }
            set
            {
                // An empty value, or one that CDtBrowserCheckUtility.IsIwc accepts, clears the
                // path and leaves InitialDirectory unchanged.
                if (string.IsNullOrEmpty(value) || CDtBrowserCheckUtility.IsIwc(value))
                {
                    this.m_selectedPath = string.Empty;
                    return;
                }

                this.m_selectedPath = value;
                try
                {
                    // InitialDirectory becomes everything up to and including the last forward
                    // slash: "a/b/c.txt" gives index 3 and "a/b/". With no forward slash, index is
                    // -1 and Substring(0, 0) gives an empty string, so a path that uses only
                    // backslashes clears it.
                    int index = this.m_selectedPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);
                    string path = this.m_selectedPath.Substring(0, index + 1);
                    this.InitialDirectory = path;
                }
                catch (ArgumentException argumentE)
                {
                    // The error is logged and InitialDirectory is cleared, while the selected path
                    // stays set to value.
                    CDtDefines.Logger.LogErrorException(argumentE);
                    this.InitialDirectory = string.Empty;
                }
            }
        }

        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]ユーザーが選択した1つまたは複数ファイルへのパスを取得します。
        /// </summary>
        public Collection<string> SelectedPathList
        {
            get
            {
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    // The stored list is replaced only when the view model offers a non-null list;
                    // otherwise the collection built by initializeOpenFileDialog or filled by the
                    // constructor is returned.
                    if (viewModel.SelectedPaths != null)
                    {
                        this.m_selectedPathList = viewModel.SelectedPaths;
                    }
                }

                return this.m_selectedPathList;
            }
        }

        /// <summary>
        /// 【プロパティ】[ファイル参照ダイアログ]Collection<string>のSelectedPathsListを配列に変換したものを取得します。
        /// </summary>
        private string[] SelectedPaths
        {
            get
            {
                // Copies the field, not the view model, so SelectedPathList must be read first to
                // refresh it, as FileDialogClosedEventHandler does.
                string[] selectedPaths = new string[this.m_selectedPathList.Count];
                this.m_selectedPathList.CopyTo(selectedPaths, 0);
                return selectedPaths;
            }
        }
        #endregion

        #region *** コンストラクタ ***
        /// <summary>
        /// 【コンストラクタ】[ファイル参照ダイアログ]CDtOpenFileDialogを初期化します。
        /// </summary>
        /// <param name="i_caption">このダイアログ ボックスのキャプション</param>
        public CDtOpenFileDialog(string i_caption)
            : base(i_caption, DtBrowserType.CommonDialogOpen)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_caption);

                // Passing true also resets the setter-backed fields (multiselect false, selected
                // path empty) and creates the path lists that the five-argument constructor later
                // fills.
                this.initializeOpenFileDialog(true);

                // セッター以外のプロパティの初期化
                this.Title = (string)this.FindResource("GL_KTD_0001_0001");

                // 「ファイル名」と「ファイルの種類」の文言はリソースから設定。
                this.m_fileNameLabel.Content = (string)this.FindResource("GL_KTD_0001_0017");
                this.m_fileTypeLabel.Content = (string)this.FindResource("GL_KTD_0001_0019");

                // 「開く」と「キャンセル」の文言はリソースから設定。
                this.m_okButton.Content = (string)this.FindResource("GL_KTD_0001_0021");
                this.m_cancelButton.Content = (string)this.FindResource("GL_KTD_0001_0022");

            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Any failure while initializing or applying resources is logged and rethrown as
                // CDtCommonDialogInitializeFailedException, with a return code built from "11201".
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("11201");
                throw new CDtCommonDialogInitializeFailedException(exception.Message, exception, "MBL", returnCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 【コンストラクタ】[ファイル参照ダイアログ]CDtOpenFileDialogを初期化します。
        /// </summary>
        public CDtOpenFileDialog()
            : this(string.Empty)
        {
            // 何もしない
        }

        /// <summary>
        /// 【コンストラクタ】[ファイル参照ダイアログ]CDtOpenFileDialogを初期化します。
        /// </summary>
        /// <param name="i_owner">他のウィンドウを所有するコントロールへの参照</param>
        /// <param name="i_selectedPlugInName">グローバルワークフローで選択されたプラグイン名</param>
        /// <param name="i_openFilePaths">ファイル参照ダイアログで開く対象のファイル(プロポーザル)へのパス</param>
        /// <param name="i_selectedPaths">ファイル参照ダイアログでユーザーが選択したファイルへのパス</param>
        /// <param name="i_selectedRootDirectoryPath">このダイアログで選択を行ったファイルの属するロケーションの起点となるフォルダのパス</param>
        public CDtOpenFileDialog(System.Windows.Window i_owner, string i_selectedPlugInName, string[] i_openFilePaths, string[] i_selectedPaths, string i_selectedRootDirectoryPath)
            : this()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_owner, i_selectedPlugInName, i_openFilePaths, i_selectedPaths, i_selectedRootDirectoryPath);

                // A null array is passed through ValidateArgument, and the result is then indexed
                // below; an empty array makes index 0 throw, which the catch turns into an
                // initialize failure with code "11202".
                if (i_openFilePaths == null)
                {
                    i_openFilePaths = CDtBrowserUtility.ValidateArgument<string[]>(i_openFilePaths, "i_openFilePaths");
                }
                if (i_selectedPaths == null)
                {
                    i_selectedPaths = CDtBrowserUtility.ValidateArgument<string[]>(i_selectedPaths, "i_selectedPaths");
                }

                // This constructor starts the dialog result at OK.
                this.BrowserDialogResult = DtBrowserDialogResult.OK;
                this.m_ownerWindowInfo.OwnerWindow = i_owner;
                this.m_selectedPlugInName = i_selectedPlugInName;
                // Index 0 of each array becomes the single path, and the whole array also fills
                // the matching list, so the list repeats element 0. For example, {"x", "y"} gives
                // m_openFilePath "x" and a list of x, y.
                this.m_openFilePath = i_openFilePaths[0];
                foreach (string s in i_openFilePaths)
                {
                    // The lists exist here because this() already ran
                    // initializeOpenFileDialog(true).
                    this.m_openFilePathList.Add(s);
                }

                this.m_selectedPath = i_selectedPaths[0];
                foreach (string s in i_selectedPaths)
                {
                    this.m_selectedPathList.Add(s);
                }

                this.SelectedRootDirectoryPath = i_selectedRootDirectoryPath;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("11202");
                throw new CDtCommonDialogInitializeFailedException(exception.Message, exception, "MBL", returnCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region *** メンバメソッド定義 ***
        /// <summary>
        /// 【メソッド】[ファイル参照ダイアログ]ファイル参照ダイアログを表示します。
        /// </summary>
        /// <param name="i_owner">管理対象の親ウィンドウを指定します。指定しない場合はnullを指定します。</param>
        /// <returns>目的に応じて、「ファイル参照ダイアログの結果」で選択したファイルに対し目的の処理を実行するのに必要な情報を返します。</returns>
        public override DtBrowserDialogResult ShowBrowserDialog(System.Windows.Window i_owner)
        {
            try
            {
                // Before each show, m_openFilePath and both path lists are reset, while the
                // multiselect flag and the selected path keep their values.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ShowDialog()一回目実行時の初期化
                this.initializeOpenFileDialog(false);

                // オーナーウィンドウを設定
                this.m_ownerWindowInfo.OwnerWindow = i_owner;

                // Common window properties are applied from the owner before the modal show.
                CDtBrowserUtility.SetBrowserDialogCommonProperty(this, i_owner);

                // ファイル参照ダイアログを表示
                this.ShowDialog();

                // ShowDialog blocks until the window closes, so BrowserDialogResult holds whatever
                // the close handlers set.
                return this.BrowserDialogResult;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Only this overload wraps failures, as CDtCommonDialogCloseFailedException with a
                // code from "11403"; the other two overloads let exceptions pass after logging the
                // end.
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("11403");
                throw new CDtCommonDialogCloseFailedException(exception.Message, exception, "MBL", returnCode);
            }
            finally
            {
                // Logged in finally, so the result is recorded even when showing fails.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "Result[{0}] DialogResult[{1}]", this.BrowserDialogResult, this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "BrowserDialogResult = {0}", this.BrowserDialogResult.ToString());
            }
        }

        /// <summary>
        /// 【メソッド】[ファイル参照ダイアログ]ファイル参照ダイアログを表示します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">管理対象の親ウィンドウのウィンドウ ハンドル</param>
        /// <returns>目的に応じて、「ファイル参照ダイアログの結果」で選択したファイルに対し目的の処理を実行するのに必要な情報を返します。</returns>
        public override DtBrowserDialogResult ShowBrowserDialog(long i_ownerWindowHandle)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Only the handle is recorded here; ShowBrowserDialogForOfficeToolBar does the
                // showing.
                this.m_ownerWindowInfo.OwnerWindowHandle = i_ownerWindowHandle;
                return CDtBrowserUtility.ShowBrowserDialogForOfficeToolBar(this, i_ownerWindowHandle);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 【メソッド】[ファイル参照ダイアログ]ファイル参照ダイアログを表示します。(iWPDF、OfficeToolBar)
        /// </summary>
        /// <param name="i_browserDialogOwnerWindowInfo">管理対象の親ウィンドウの情報</param>
        /// <returns>目的に応じて、「ファイル参照ダイアログの結果」で選択したファイルに対し目的の処理を実行するのに必要な情報を返します。</returns>
        public override DtBrowserDialogResult ShowBrowserDialog(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // A null info leaves the stored owner values as they were, and it is still passed
                // on to ShowBrowserDialog.
                if (i_browserDialogOwnerWindowInfo != null)
                {
                    this.m_ownerWindowInfo.OwnerWindow = i_browserDialogOwnerWindowInfo.OwnerWindow;
                    this.m_ownerWindowInfo.OwnerWindowHandle = i_browserDialogOwnerWindowInfo.OwnerWindowHandle;
                }
                return CDtBrowserUtility.ShowBrowserDialog(this, i_browserDialogOwnerWindowInfo);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 【メソッド】[ファイル参照ダイアログ]ファイル表示ダイアログを閉じます。
        /// </summary>
        public override void CloseBrowserDialog()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                base.CloseBrowserDialog();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 【メソッド】[ファイル参照ダイアログ]ファイルへのパスの配列を使い、OpenFilePathsリストを設定します。(内部ツール用)(パス補正処理使用)
        /// </summary>
        /// <param name="i_openFilePaths">開くファイルへのパスの配列</param>
        public void SetOpenFilePaths(string[] i_openFilePaths)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // A null or empty array returns with the stored paths unchanged.
                if (i_openFilePaths == null || i_openFilePaths.Length == 0)
                {
                    return;
                }

                // FileInfo.FullName makes each path absolute against the current directory: with
                // current directory C:\work, "docs\a.pdf" becomes "C:\work\docs\a.pdf". An invalid
                // path throws from FileInfo and is not caught here.
                this.m_openFilePath = new FileInfo(i_openFilePaths[0]).FullName;
                if (this.m_openFilePathList == null)
                {
                    this.m_openFilePathList = new Collection<string>();
                }
                else
                {
                    // Existing entries are cleared, so the call replaces the list instead of
                    // appending to it.
                    this.m_openFilePathList.Clear();

                }

                foreach (string filePath in i_openFilePaths)
                {
                    this.m_openFilePathList.Add(new FileInfo(filePath).FullName);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// [メソッド]展開先ライブラリを取得する
        /// </summary>
        /// <returns>展開先ライブラリ</returns>
        public override CDtLibraryFileData GetFileData()
        {
            // Built from the property getters, so the selection list is refreshed from the view
            // model when one is attached; the root path fills two argument positions.
            return new CDtLibraryFileData(this.SelectedPathList, this.SelectedRootDirectoryPath, this.SelectedRootDirectoryPath, this.OpenFilePathList);
        }

        /// <summary>
        /// [メソッド]IDtBrowserDialog.ShowDialogに基づいて、キャンセルボタン実行時の処理を行います。(iWPDF、オフィスツールバー動作時に使用)(パス補正処理使用)
        /// </summary>
        /// <param name="e">FormClosingイベントで処理する情報を提供するCancelEventArgs</param>
        internal override void executeCancelButton(System.ComponentModel.CancelEventArgs e)
        {
            // Any result other than Cancel leaves the dialog and its stored paths untouched.
            if (DtBrowserDialogResult.Cancel.Equals(this.BrowserDialogResult))
            {
                this.initializeOpenFileDialog(false); // OpenFilePaths初期化
                this.closeFileDialog(false); // ファイル参照ダイアログの[キャンセル]ボタンを押したとき
            }
        }
        #endregion

        #region *** プライベートメソッド ***
        /// <summary>
        /// [メソッド]OpenFileDialogの初期化
        /// </summary>
        /// <param name="i_isSetterPropertyInitialize">初期化対象プロパティがセッターであることを示す値</param>
        private void initializeOpenFileDialog(bool i_isSetterPropertyInitialize)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // 初期化共通処理
                this.initializeFileDialog(i_isSetterPropertyInitialize);

                // Only the constructor passes true; ShowBrowserDialog(Window) and
                // executeCancelButton pass false and keep Multiselect and SelectedPath.
                if (i_isSetterPropertyInitialize)
                {
                    this.m_multiselect = false;
                    this.m_selectedPath = string.Empty;
                }

                // 開く対象のファイルへのパス(複数ファイルへのパス)のリストをクリアする
                this.m_openFilePath = string.Empty;
                // New collections are created rather than old ones cleared, so a list handed out
                // earlier by OpenFilePathList or SelectedPathList keeps its old contents.
                this.m_openFilePathList = new Collection<string>();

                // Collection<string>型のm_selectedPathListを初期化
                this.m_selectedPathList = new Collection<string>();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// [メソッド]フォーム閉じた時のイベントハンドラを処理します
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        protected override void FileDialogClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ファイル参照ダイアログの[開く]ボタンを押した場合
                if (this.BrowserDialogResult == DtBrowserDialogResult.OK)
                {
                    // ユーザーが選択したファイルへのパスを格納
                    this.m_selectedPath = this.SelectedPath;
                    // Reading the properties refreshes the fields from the view model before the
                    // base handler runs; the array copy is used only to warn when OK closed with
                    // nothing selected.
                    this.m_selectedPathList = this.SelectedPathList;
                    if (this.SelectedPaths.Length == 0)
                    {
                        CDtDefines.Logger.LogWarning("SelectedPaths.Length=0");
                    }
                }
                // The base handler runs for every result, after the capture that happens only on
                // OK.
                base.FileDialogClosedEventHandler(sender, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
