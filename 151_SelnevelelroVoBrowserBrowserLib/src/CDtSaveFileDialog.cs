/*
 * A save dialog built on the common file dialog that takes its caption texts from resources and
 * can be shown through an owner window, an owner handle, an owner flag, owner info or as an
 * import. Each public value property reads the view model when it is the data context and
 * otherwise returns the stored field. On an OK close, the selected path, save path, overwrite flag
 * and category upload list are copied into the fields. GetFileData packs them for the caller, and
 * initialization clears them.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

#region コード分析

// CLSCompliant属性はパブリックメンバに付与するに留めます
// CS3003に対応するためパブリックでないメンバに付与しています
[module: SuppressMessage("Microsoft.Design", "CA1014:CLSCompliant属性の付け忘れを警告しなくする", Justification = "パブリックメンバにCLSCompliant属性を付与しているため。")]

#endregion

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// Saveダイアログ クラスです。
    /// </summary>
    public class CDtSaveFileDialog : CDtFileDialog
    {

        #region メンバ変数

        /// <summary>
        /// 名前を付けて保存パス
        /// </summary>
        private string m_saveFilePath;

        /// <summary>
        /// 選択されたパス
        /// </summary>
        private string m_selectedPath;

        /// <summary>
        /// 上書き可能か
        /// </summary>
        private bool? m_canFileOverwrite;

        /// <summary>
        /// カテゴリアップロード属性一覧
        /// </summary>
        private IList<CDtItemProperty> m_catetoryUploadPropertyList;

        #endregion

        #region プロパティ

        #region 画面種別プロパティ

        /// <summary>
        /// 画面種別を取得します。
        /// </summary>
        /// <value>画面種別</value>
        internal override DtBrowserType BrowserType
        {
            get
            {
                return DtBrowserType.CommonDialogSave;
            }
        }

        #endregion

        #region 名前を付けて保存ファイルパスプロパティ

        /// <summary>
        /// 名前を付けて保存ファイルパスを取得します。
        /// </summary>
        /// <value>名前を付けて保存ファイルパス</value>
        public string SaveFilePath
        {
            get
            {
                // The stored value is replaced only when the data context is a file dialog view
                // model with at least one direct path, so a path from the constructor survives
                // until then.
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null && viewModel.DirectPaths != null && viewModel.DirectPaths.Count > 0)
                {
                    // Only the first direct path counts: with two entries, the second is ignored.
                    m_saveFilePath = viewModel.DirectPaths[0];
                }

                return m_saveFilePath;
            }
        }

        #endregion

        #region 選択されたパスプロパティ

        /// <summary>
        /// 選択されたパスを取得、設定する
        /// </summary>
        /// <value>選択されたパス</value>
        public string SelectedPath
        {
            get
            {
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    // Only the first selected path is taken. With an empty list, the stored value,
                    // possibly set through the setter, is returned.
                    if (viewModel.SelectedPaths.Count > 0)
                    {
                        m_selectedPath = viewModel.SelectedPaths[0];
                    }
                }

                return m_selectedPath;
            }

            set
            {
                // Empty input and values the check utility flags with IsIwc both clear the stored
                // path, and in that case the initial directory is left unchanged.
                if (string.IsNullOrEmpty(value)
                    || CDtBrowserCheckUtility.IsIwc(value))
                {
                    this.m_selectedPath = string.Empty;
                }
                else
                {
                    this.m_selectedPath = value;
                    try
                    {
                        //ファイル名部分を除いて初期フォルダとする。
                        int idx = this.m_selectedPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);
                        // Keeps everything up to and including the last slash. For lib/a/b.txt the
                        // index is 5 and the directory is lib/a/. With no slash the index is -1,
                        // so the directory becomes an empty string.
                        string directory = this.m_selectedPath.Substring(0, idx + 1);
                        this.InitialDirectory = directory;
                    }
                    catch (ArgumentException ex)
                    {
                        // An argument error while deriving or assigning the directory is logged
                        // and leaves an empty initial directory, while the selected path keeps the
                        // new value.
                        CDtDefines.Logger.LogErrorException(ex);
                        this.InitialDirectory = string.Empty;
                    }
                }
            }
        }

        #endregion

        #region 上書き可能かプロパティ

        /// <summary>
        /// 上書き可能かを取得、設定する
        /// </summary>
        /// <value>上書き可能か</value>
        public bool? CanFileOverwrite
        {
            get
            {
                // Whenever a view model is present, its flag replaces the stored one, including
                // null, which is also what initialization stores.
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    m_canFileOverwrite = viewModel.CanFileOverwrite;
                }

                return m_canFileOverwrite;
            }
        }

        #endregion

        #region カテゴリアップロード属性一覧プロパティ

        /// <summary>
        /// カテゴリアップロード属性一覧を取得、設定する
        /// </summary>
        /// <value>カテゴリアップロード属性一覧</value>
        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> CatetoryUploadPropertyList
        {
            get
            {
                // Same pattern as the overwrite flag: whenever a view model is present, its list
                // replaces the stored list, even when it is null.
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    m_catetoryUploadPropertyList = viewModel.CatetoryUploadPropertyList;
                }

                return m_catetoryUploadPropertyList;
            }
        }

        #endregion

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Saveダイアログ クラスの初期化を行います。
        /// </summary>
        /// <param name="i_caption">ヘッダー名称</param>
        public CDtSaveFileDialog(string i_caption) : base(i_caption, DtBrowserType.CommonDialogSave)
        {
            try
            {
                // Initialization with both flags true resets the base dialog properties and also
                // the selected path before the resource texts are assigned.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // プロパティ初期化
                this.initializeSaveFileDialog(true, true);

                #region リソース取得

                // ヘッダー名
                this.Title = (string)this.FindResource("GL_KTD_0002_0001");

                // ファイル名
                this.m_fileNameLabel.Content = (string)this.FindResource("GL_KTD_0002_0017");

                // ファイル形式
                this.m_fileTypeLabel.Content = (string)this.FindResource("GL_KTD_0002_0019");

                // OKボタン
                this.m_okButton.Content = (string)this.FindResource("GL_KTD_0002_0021");

                // キャンセルボタン
                this.m_cancelButton.Content = (string)this.FindResource("GL_KTD_0002_0022");

                #endregion

            }
            catch (Exception ex)
            {
                // Any failure, including a resource key that FindResource cannot find, is logged
                // and wrapped, so construction never finishes with captions missing.
                CDtDefines.Logger.LogErrorException(ex);

                // 戻り値用UIコード（"12201"）を生成する
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("12201");

                // ダイアログ初期化失敗例外発生
                throw new CDtCommonDialogInitializeFailedException(ex.Message, ex, "MBL", returnCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }


        /// <summary>
        /// Saveダイアログ クラスの初期化を行います。
        /// </summary>
        public CDtSaveFileDialog() : this(string.Empty)
        {
        }


        /// <summary>
        /// Saveダイアログ クラスの初期化を行います。
        /// </summary>
        /// <param name="i_owner">ウインドウ</param>
        /// <param name="i_selectedPlugInName">選択されているプラグイン名称</param>
        /// <param name="i_saveFilePath">ファイルパス</param>
        /// <param name="i_selectedPath">選択されたパス</param>
        /// <param name="i_selectedRootDirectoryPath">選択されたルートディレクトリパス</param>
        public CDtSaveFileDialog(Window i_owner, string i_selectedPlugInName, string i_saveFilePath, string i_selectedPath, string i_selectedRootDirectoryPath)
                                : this()
        {
            // Failures inside the chained constructors are thrown from there with their own code
            // and never reach this catch. Only these assignments are covered here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // The result starts as OK, so the closed handler captures the dialog values
                // unless the result changes before closing.
                BrowserDialogResult = DtBrowserDialogResult.OK;

                // The chained constructors have already run initialization, so these values are
                // not cleared by construction. A later show through the window or import overloads
                // clears the save path again but keeps the selected path.
                this.m_ownerWindowInfo.OwnerWindow = i_owner;
                this.m_selectedPlugInName = i_selectedPlugInName ;
                this.m_saveFilePath = i_saveFilePath;
                this.m_selectedPath = i_selectedPath;
                this.SelectedRootDirectoryPath = i_selectedRootDirectoryPath;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // 戻り値用UIコード（"12202"）を生成する
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("12202");

                // ダイアログ初期化失敗例外発生
                throw new CDtCommonDialogInitializeFailedException(ex.Message, ex, "MBL", returnCode);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        #region メソッド

        #region ダイアログ表示

            #region モーダル表示

        /// <summary>
        /// モーダル表示を行います。
        /// </summary>
        /// <returns>ダイアログ終了結果</returns>
        /// <param name="i_owner">オーナーウインドウ</param>
        public override DtBrowserDialogResult ShowBrowserDialog(Window i_owner)
        {
            try
            {
                // The reset below passes false for the setter flag, so a selected path given
                // earlier survives, while the save path, overwrite flag and category list are
                // cleared before each showing.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"));

                // プロパティ初期化
                this.initializeSaveFileDialog(false, true);

                this.m_ownerWindowInfo.OwnerWindow = i_owner;
                // 再表示対応用
                CDtBrowserUtility.SetBrowserDialogCommonProperty(this, i_owner);

                // 画面表示ファイル名が設定されている場合は表示
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                // The current FileName is handed to the view model before showing. Without a view
                // model as data context, the dialog opens without it.
                if (viewModel != null)
                {
                    viewModel.ShowingSetFileName = this.FileName;
                }

                // Blocks until the dialog closes. The value returned afterwards is whatever
                // BrowserDialogResult holds at that point.
                this.ShowDialog();
            }
            catch(Exception e)
            {
                // Any failure while preparing or showing is logged and rethrown as a close-failed
                // dialog exception, so a failed show never returns a result value.
                CDtDefines.Logger.LogErrorException(e);

                // 戻り値用UIコード（"12403"）を生成する
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("12403");
                // ダイアログクローズ失敗例外の発生
                throw new CDtCommonDialogCloseFailedException(e.Message, e, "MBL", returnCode);
            }
            finally
            {
                // Placed in finally, so both results are recorded even when the show failed.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "Result[{0}] DialogResult[{1}]", this.BrowserDialogResult, this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"), "BrowserDialogResult = {0}", this.BrowserDialogResult.ToString());

            }

            return this.BrowserDialogResult;
        }


        /// <summary>
        /// モーダル表示を行います。
        /// </summary>
        /// <returns>ダイアログ終了結果</returns>
        /// <param name="i_ownerWindowHandle">外部アプリOUTPUT → ブラウザによるエクスポートの場合、Officeツールバーのウィンドウハンドル</param>
        public override DtBrowserDialogResult ShowBrowserDialog(long i_ownerWindowHandle)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"));

                // Only the handle is recorded and showing is left to the utility. This overload
                // has no catch, so exceptions reach the caller unwrapped, and it skips the reset
                // used by the window overload.
                this.m_ownerWindowInfo.OwnerWindowHandle = i_ownerWindowHandle;

                return CDtBrowserUtility.ShowBrowserDialogForOfficeToolBar(this, i_ownerWindowHandle);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"));
            }
        }


        /// <summary>
        /// モーダル表示を行います。
        /// </summary>
        /// <returns>ダイアログ終了結果</returns>
        /// <param name="i_hasOwner">オーナーの有無判定（ true:オーナーあり false:オーナーなし ）</param>
        public override DtBrowserDialogResult ShowBrowserDialog(bool i_hasOwner)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"), "Argument1 = {0}", i_hasOwner);

                // 画面表示ファイル名が設定されている場合は表示
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    // This overload sets the file name but runs no reset, so values stored earlier
                    // remain when the base class shows the dialog.
                    viewModel.ShowingSetFileName = this.FileName;
                }

                return base.ShowBrowserDialog(i_hasOwner);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"));
            }
        }


        /// <summary>
        /// モーダル表示を行います。
        /// </summary>
        /// <returns>ダイアログ終了結果</returns>
        /// <param name="i_browserDialogOwnerWindowInfo">オーナーウィンドウ情報</param>
        public override DtBrowserDialogResult ShowBrowserDialog(CDtBrowserDialogOwnerWindowInfo i_browserDialogOwnerWindowInfo)
        {
            // Starts as None, so the finally block logs None if the utility throws.
            DtBrowserDialogResult result = DtBrowserDialogResult.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"));

                // With null info the stored owner window and handle keep their earlier values, and
                // null is still passed on to the utility.
                if (i_browserDialogOwnerWindowInfo != null)
                {
                    this.m_ownerWindowInfo.OwnerWindow = i_browserDialogOwnerWindowInfo.OwnerWindow;
                    this.m_ownerWindowInfo.OwnerWindowHandle = i_browserDialogOwnerWindowInfo.OwnerWindowHandle;
                }
                // The utility receives the caller's info object itself rather than the stored
                // owner info.
                result = CDtBrowserUtility.ShowBrowserDialog(this, i_browserDialogOwnerWindowInfo);

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ShowBrowserDialog"), "Return = {0}", result);

            }
        }

        /// <summary>
        /// モーダル表示を行います。
        /// </summary>
        /// <returns>ダイアログ終了結果</returns>
        /// <param name="i_owner">オーナーウインドウ</param>
        public DtBrowserDialogResult ShowImportDialog(Window i_owner)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ShowImportDialog"));

                // プロパティ初期化
                this.initializeSaveFileDialog(false, true);

                this.m_ownerWindowInfo.OwnerWindow = i_owner;

                // 再表示対応用
                CDtBrowserUtility.SetBrowserDialogCommonProperty(this, i_owner);

                // 画面表示ファイル名が設定されている場合は表示
                CDtFileDialogViewModel viewModel = this.DataContext as CDtFileDialogViewModel;
                if (viewModel != null)
                {
                    viewModel.ShowingSetFileName = this.FileName;
                    // Apart from its error code and log name, import mode is the only difference
                    // from the window overload, and it is switched on before showing.
                    viewModel.IsImportMode = true;
                }

                ShowDialog();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // 戻り値用UIコード（"12404"）を生成する
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("12404");
                // ダイアログクローズ失敗例外の発生
                throw new CDtCommonDialogCloseFailedException(e.Message, e, "MBL", returnCode);
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "Result[{0}] DialogResult[{1}]", this.BrowserDialogResult, this.DialogResult);
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ShowImportDialog"), "BrowserDialogResult = {0}", this.BrowserDialogResult.ToString());

            }

            // As with the window overload, the stored result is returned after closing, and it has
            // already been logged in finally.
            return this.BrowserDialogResult;
        }

            #endregion

        #endregion

        #region ダイアログクローズ

        /// <summary>
        /// データブラウザホストライブラリ内のプロジェクト間でインターフェースを共有しているメソッドです。
        /// ダイアログの表示を終了します。
        /// </summary>
        public override void CloseBrowserDialog()
        {
            try
            {
                // Adds only start and end logging around the base close.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CloseBrowserDialog"));

                // CDtFileDialogのメソッドを呼ぶ
                base.CloseBrowserDialog();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CloseBrowserDialog"));
            }
        }

        #endregion

        #region LibraryFileDataクラス取得

        /// <summary>
        /// データブラウザホストライブラリ内のプロジェクト間でインターフェースを共有しているメソッドです。
        /// ユーザーが選択したライブラリのファイル名、ファイルパス、ディレクトリパスを返します。
        /// </summary>
        /// <returns>ユーザーが選択したライブラリデータ</returns>
        public override CDtLibraryFileData GetFileData()
        {
            // Each single path is wrapped in a one-element collection, so both collections hold
            // exactly one entry, which may be empty or null. The root directory path is passed for
            // two arguments, and the values are read live through the properties.
            CDtLibraryFileData data = new CDtLibraryFileData(
                new System.Collections.ObjectModel.Collection<string>() { this.SelectedPath },
                this.SelectedRootDirectoryPath,
                this.SelectedRootDirectoryPath,
                new System.Collections.ObjectModel.Collection<string>() { this.SaveFilePath },
                true,
                null,
                this.CatetoryUploadPropertyList);

            // The overwrite flag is assigned separately and also read through its property, so a
            // present view model supplies it.
            data.CanFileOverwrite = CanFileOverwrite;

            return data;
        }
        #endregion

        #region コマンド実行

        #region キャンセルボタンクリック

        /// <summary>
        /// Cancelボタンの処理を行います。
        /// </summary>
        /// <param name="e">引数</param>
        internal override void executeCancelButton(CancelEventArgs e)
        {
            // エイリアスエディタで[x]ボタンや[キャンセル]ボタンを押下した場合
            if (DtBrowserDialogResult.Cancel.Equals(BrowserDialogResult))
            {
                // Saveダイアログが開いている時にViewを閉じる場合は
                // データブラウザが収集した情報をクリア
                initializeSaveFileDialog(false, true);

                // ダイアログクローズ
                closeFileDialog(false);
            }
        }

        #endregion

        #endregion

        #region その他

        #region Saveダイアログ クラスのプロパティ初期化処理

        /// <summary>
        /// Saveダイアログ クラスのプロパティを初期化します。
        /// </summary>
        /// <param name="i_isSetterPropertyInitialize">セッターメソッド専用クラスのプロパティも初期化する場合は true</param>
        private void initializeSaveFileDialog(bool i_isSetterPropertyInitialize, bool canInitializeFileDialog)
        {
            try
            {
                // Every call in this class passes true for the second flag, so the base dialog
                // properties are reset on each call as well.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("initializeSaveFileDialog"));

                // プロパティのみの初期化
                if (canInitializeFileDialog)
                {
                    // ファイルダイアログクラス プロパティ初期化
                    this.initializeFileDialog(i_isSetterPropertyInitialize);
                }


                // ファイルダイアログプロパティ初期化
                if (i_isSetterPropertyInitialize)
                {
                    // Only when the setter flag is true. Show and cancel pass false, so a selected
                    // path set before showing is kept.
                    this.m_selectedPath = string.Empty;
                }

                // These three are cleared on every call, whatever the flags.
                this.m_saveFilePath = string.Empty;
                this.m_canFileOverwrite = null;
                this.m_catetoryUploadPropertyList = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("initializeSaveFileDialog"));
            }

        }

        #endregion
        #region FileDialog用イベントハンドラ

        /// <summary>
        /// Saveダイアログが閉じた時に呼ばれます。
        /// </summary>
        /// <param name="sender">send</param>
        /// <param name="e">EventArgs</param>
        protected override void FileDialogClosedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("FileDialogClosedEventHandler"));

                // Save実行時のみ
                if (BrowserDialogResult == DtBrowserDialogResult.OK)
                {
                    // Reading each property refreshes it from the view model, so the fields keep
                    // the values present at closing. Any other result leaves the fields as they
                    // were.
                    this.m_selectedPath = this.SelectedPath;
                    this.m_saveFilePath = this.SaveFilePath;
                    this.m_canFileOverwrite = this.CanFileOverwrite;
                    this.m_catetoryUploadPropertyList = this.CatetoryUploadPropertyList;
                }

                // The base handler runs after the values are captured, whatever the result.
                base.FileDialogClosedEventHandler(sender, e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("FileDialogClosedEventHandler"));
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
