/*
 * Builds and shows a modal list of files that failed to load, convert or save, and can export that
 * list as CSV. The constructor reads the dialog's argument array and picks one of three
 * setErrorList overloads by the array length and element types. Each overload fills the shared
 * m_data list with CDtConvertErrorData rows whose status text comes from one of two message
 * builders keyed by result code. The XAML binds to this instance through DataContext. Window
 * events then set focus, the minimize button and the minimum width, and the export handler writes
 * m_data under the current column headers.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog {

    /// <summary>
    /// 文書変換エラーダイアログ
    /// </summary>
    public partial class CDtConvertErrorDialog : CDtDialogBase {

        //===========================================================================
        // define
        //===========================================================================

        private const string CSV_FILE_FILTER_FOOTER = "*.csv";

        /// <summary>
        /// エラーの一覧を保存するリスト
        /// </summary>
        private IList<CDtConvertErrorData> m_data;

        /// <summary>
        /// エラーの一覧
        /// </summary>
        public IList<CDtConvertErrorData> Data
        {
            // Null until a setErrorList overload builds the list; each build replaces the whole
            // collection rather than appending to it.
            get { return m_data; }
        }

        //===========================================================================
        // private member
        //===========================================================================

        private CIwLogger m_logger = CIwLogManager.GetLogger( "MDO" );

        //===========================================================================
        // public method
        //===========================================================================

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtConvertErrorDialog()
        {
            // Only loads the shared resources and the XAML; it sets no DataContext, title or rows,
            // so Data stays null.
            try
            {
                m_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // The shared dictionary is merged before InitializeComponent so resource lookups
                // made while the XAML loads can resolve against it.
                this.Resources.MergedDictionaries.Add( CDtSharedDictionaryManager.SharedDictionary );
                InitializeComponent();
            }
            finally
            {
                m_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtConvertErrorDialog( CDtDialogData i_dialogData )
            : base( i_dialogData )
        {
            try
            {
                m_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                this.Resources.MergedDictionaries.Add( CDtSharedDictionaryManager.SharedDictionary );
                InitializeComponent();

                // The binding source is the dialog itself, so XAML bindings reach the Data list
                // and other members directly.
                this.DataContext = this;

                // The title comes from the application resources, falling back to the browser's
                // own name if the lookup throws.
                this.Title = this.getTitle();

                // 通常文書変換エラーダイアログ
                object[] arguments = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
                // Anything other than an object[] of length one to four leaves the list null and
                // the default texts in place; for example, a null dialog data or a bare list
                // argument yields no rows.
                if( arguments != null )
                {
                    // PDF保存時エラーリストが1つの場合
                    if( arguments.Length == 1 )
                    {
                        // One argument is a list of import results, shown with the default
                        // description and filtered to the failed entries.
                        IList<CDtImportFile> importFileList = arguments[ 0 ] as IList<CDtImportFile>;
                        if( importFileList != null )
                        {
                            this.setErrorList( importFileList );

                        }
                    }
                    // 文書変換エラー、注釈保存エラー、キャビネット系からの下書き保存時のエラー
                    else if( arguments.Length == 2 )
                    {
                        // 文書変換エラー
                        DtConvertErrorType? errorType = arguments[ 0 ] as DtConvertErrorType?;
                        // The second element is probed as both list types; a DT_CONVERT_RESULT
                        // list wins when both casts succeed, and a null error type leaves the
                        // dialog unfilled.
                        IList<CDtImportFile> ErrorListFiles = arguments[1] as IList<CDtImportFile>;
                        IList<DT_CONVERT_RESULT> errorList = arguments[ 1 ] as IList<DT_CONVERT_RESULT>;
                        if( errorType != null && errorList != null )
                        {
                            this.setErrorList( errorType.Value, errorList, null );
                        }
                        else if( errorType != null && ErrorListFiles != null )
                        {
                            this.setErrorList( errorType.Value, ErrorListFiles );
                        }
                    }
                    // PDF注釈保存および保存エラー統合時のエラー
                    else if( arguments.Length == 3 || arguments.Length == 4 )
                    {
                        // Three or four arguments enlarge the dialog and widen the file name
                        // column for relative paths. Only a four-element array reveals the CSV
                        // export button, whatever its fourth element holds.
                        this.Height = 400;
                        this.MinHeight = 400;

                        m_fileNameColumn.Width = 300;
                        if( arguments.Length == 4 )
                        {
                            this.m_exportButton.Visibility = Visibility.Visible;
                        }

                        DtConvertErrorType? errorType = arguments[ 0 ] as DtConvertErrorType?;
                        IList<DT_CONVERT_RESULT> errorList = arguments[ 1 ] as IList<DT_CONVERT_RESULT>;
                        // The third element is the base directory used to shorten paths; a
                        // non-string value becomes null, and the rows then show bare file names
                        // with no full path.
                        string currentDirectory = arguments[ 2 ] as string;
                        if( errorType != null && errorList != null )
                        {
                            this.setErrorList( errorType.Value, errorList, currentDirectory );
                        }
                    }
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// SourceInitializedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void windowSourceInitializeEventHandler( object sender, EventArgs e )
        {
            try
            {
                m_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // SourceInitialized fires once the native window handle exists, and the minimize
                // button is disabled at that point.
                CDtBrowserUtility.DisableMinimizeButton( this );
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// Loadedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void windowLoadedEventHandler( object sender, RoutedEventArgs e )
        {
            // Gives keyboard focus to the error list as soon as the window has loaded.
            m_errorListView.Focus();
        }

        /// <summary>
        /// ContentRenderedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void windowContentRenderedEventHandler( object sender, EventArgs e )
        {
            try
            {
                m_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // ContentRendered fires after the first render, when the laid-out content has its
                // actual size, so the minimum width is set from it here.
                CDtBrowserUtility.SetResizableDialogMinimumWidth( this );
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// OKボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void okButtonClickHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                // Logs the row count, or zero when no list was built, then closes with a true
                // DialogResult.
                m_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "ErrorCount={0}", m_data != null ? m_data.Count : 0 );
                this.DialogResult = true;
                this.Close();
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// エクスポートボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void exportButtonClickHandler( object sender, RoutedEventArgs e )
        {
            // Holds the raw stream only until the StreamWriter takes it over; the finally block
            // disposes it if that hand-over never happened.
            FileStream writer = null;
            try
            {
                m_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                // The dialog title, the filter description and the default file name all come from
                // localized properties.
                SaveFileDialog saveFileDialog = getSaveFileDialog();
                saveFileDialog.Title = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0040_0001" );
                saveFileDialog.Filter =
                    CDtBrowserUtility.GetFilterString(
                        CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0040_0002" ), CSV_FILE_FILTER_FOOTER );
                saveFileDialog.FileName = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0040_0003" );
                if( saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                {
                    // FileMode.Create overwrites an existing file, and FileShare.Read lets other
                    // readers open it while it is being written.
                    writer = new FileStream( saveFileDialog.FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read );
                    if( writer != null)
                    {
                        using ( StreamWriter streamWriter = new StreamWriter( writer, Encoding.UTF8 ) )
                        {
                            // Clearing writer hands ownership to the StreamWriter, whose using
                            // block closes the underlying stream, so the finally block does not
                            // dispose it a second time.
                            writer = null;
                            // The header uses the current column captions, which the annotation
                            // path replaces. Rows use FullPath rather than the displayed name, and
                            // FullPath is set only when a base directory was supplied, so
                            // otherwise the path cell is empty.
                            string header = m_fileNameColumn.Header.ToString() + "," + m_statusColumn.Header.ToString();
                            streamWriter.WriteLine( header );
                            foreach ( CDtConvertErrorData data in m_data )
                            {
                                string line = data.FullPath + "," + data.Status;
                                streamWriter.WriteLine( line );
                            }
                        }
                    }
                }
            }
            catch ( ArgumentException ex )
            {
                // Each failure type is logged and shown with its own message key and error code; a
                // failed export leaves the dialog open.
                m_logger.LogErrorException( ex );
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "011" ) ) );
            }
            catch ( IOException ex )
            {
                m_logger.LogErrorException( ex );
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty( "012" ) ) );
            }
            catch ( NotSupportedException ex )
            {
                m_logger.LogErrorException( ex );
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "013" ) ) );
            }
            catch ( UnauthorizedAccessException ex )
            {
                m_logger.LogErrorException( ex );
                CDtBrowserMessageBoxHelper.ShowMessageBox(
                    CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty( "014" ) ) );
            }
            finally
            {
                // Non-null only if the StreamWriter was never constructed, for example when its
                // constructor threw.
                if ( writer != null )
                {
                    writer.Dispose();
                }
                m_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        //===========================================================================
        // private method
        //===========================================================================

        /// <summary>
        /// システムアイコンイメージを作成して設定する
        /// </summary>
        /// <param name="i_icon">システムアイコン</param>
        private void setSystemIconImage( Icon i_icon )
        {
            try
            {
                // The source rectangle takes its size from the exclamation icon whatever icon is
                // passed, and the image element is then sized to the resulting bitmap.
                Int32Rect sourceRect = new Int32Rect();
                sourceRect.Height = SystemIcons.Exclamation.Height;
                sourceRect.Width = SystemIcons.Exclamation.Width;
                m_systemIconImage.Source =
                      Imaging.CreateBitmapSourceFromHIcon(
                            i_icon.Handle,
                            sourceRect,
                            BitmapSizeOptions.FromEmptyOptions() );
                m_systemIconImage.Width = m_systemIconImage.Source.Width;
                m_systemIconImage.Height = m_systemIconImage.Source.Height;
            }
            catch ( OutOfMemoryException ex )
            {
                // Running out of memory while converting the icon is only logged; the image keeps
                // whatever source it already had.
                m_logger.LogErrorException( ex );
            }
        }

        /// <summary>
        /// エラーの一覧を設定する
        /// </summary>
        /// <param name="i_errorList">エラーの一覧</param>
        private void setErrorList( IList<CDtImportFile> i_errorList )
        {
            // Failed import results get the error icon, and m_data is replaced, so a second call
            // discards the earlier rows.
            this.setSystemIconImage( SystemIcons.Error );
            m_data = new ObservableCollection<CDtConvertErrorData>();
            foreach ( CDtImportFile result in i_errorList )
            {
                // Success, Skip and CANCELED are not errors, and every other result becomes a row;
                // for example, results Success, FileSizeLimitOver and Skip yield one row.
                if ( result.Result != DtImportResult.Success
                    && result.Result != DtImportResult.Skip
                    && result.Result != DtImportResult.CANCELED )
                {
                    CDtConvertErrorData data = new CDtConvertErrorData();
                    // Only the file name part of the path is shown, and FullPath stays unset here.
                    data.FileName = Path.GetFileName( result.FilePath );
                    data.Status = 
                    data.Status = getConvertPdfConvertResultMessage( result );
                    m_data.Add( data );
                }
            }
        }

        /// <summary>
        /// エラーの一覧を設定する
        /// </summary>
        /// <param name="i_errorType">エラー発生タイプ</param>
        /// <param name="i_errorList">エラーの一覧</param>
        private void setErrorList( DtConvertErrorType i_errorType, IList<CDtImportFile> i_errorList )
        {
            // LOAD_ERROR and SAVE_ERROR differ only in their description and label text; any other
            // type leaves the dialog untouched and m_data null.
            if ( i_errorType == DtConvertErrorType.LOAD_ERROR )
            {
                m_descriptionTextBox.Text = TryFindResource( "GL_FLV_0028_0018" ) as string;
                m_errorListLabel.Content = TryFindResource( "GL_FLV_0028_0019" );
                this.setErrorList( i_errorList );
            }
            else if ( i_errorType == DtConvertErrorType.SAVE_ERROR )
            {
                m_descriptionTextBox.Text = TryFindResource( "GL_FLV_0028_0020" ) as string;
                m_errorListLabel.Content = TryFindResource( "GL_FLV_0028_0021" );
                this.setErrorList( i_errorList );
            }
        }

        /// <summary>
        /// エラーの一覧を設定する
        /// </summary>
        /// <param name="i_errorType">エラー発生タイプ</param>
        /// <param name="i_errorList">エラーの一覧</param>
        private void setErrorList( DtConvertErrorType i_errorType, IList<DT_CONVERT_RESULT> i_errorList, string i_currentDirectory )
        {
            // Only the annotation-save type is handled. It switches to the warning icon and
            // relabels the description, the list, both columns and the OK button before building
            // the rows.
            if ( i_errorType == DtConvertErrorType.PDF_ANNOTAION_SAVE_ERROR )
            {
                setSystemIconImage( SystemIcons.Warning );
                m_descriptionTextBox.Text = TryFindResource( "GL_FLV_0030_0002" ) as string;
                m_errorListLabel.Content = TryFindResource( "GL_FLV_0030_0009" );
                m_fileNameColumn.Header = TryFindResource( "GL_FLV_0030_0003" );
                m_statusColumn.Header = TryFindResource( "GL_FLV_0030_0004" );
                m_okButton.Content = TryFindResource( "GL_FLV_0030_0008" );
                m_data = new ObservableCollection<CDtConvertErrorData>();
                foreach ( DT_CONVERT_RESULT result in i_errorList )
                {
                    CDtConvertErrorData data = new CDtConvertErrorData();
                    // Without a base directory, the row shows the bare file name and keeps no full
                    // path.
                    if ( string.IsNullOrEmpty( i_currentDirectory ) )
                    {
                        data.FileName = Path.GetFileName( result.FilePath );
                    }
                    else
                    {
                        // With a base directory, the full path is kept for export and the
                        // displayed name is the path relative to that directory.
                        data.FullPath = result.FilePath;
                        try
                        {
                            data.FileName =
                                CDtBrowserPathUtility.GetRelativePath( i_currentDirectory, result.FilePath, false );
                        }
                        catch ( ArgumentNullException ex)
                        {
                            m_logger.LogErrorException( ex );
                        }
                        catch ( UriFormatException ex)
                        {
                            m_logger.LogErrorException( ex );
                        }
                        // If the relative path is empty, or was never set because an exception was
                        // caught, the row falls back to the file name; if that also fails, the
                        // name is empty rather than null.
                        if ( string.IsNullOrEmpty( data.FileName ) )
                        {
                            try
                            {
                                data.FileName = Path.GetFileName( result.FilePath );
                            }
                            catch ( ArgumentException ex )
                            {
                                m_logger.LogErrorException( ex );
                                data.FileName = string.Empty;
                            }
                        }
                    }
                    // Every annotation result becomes a row, with no filtering by result type,
                    // unlike the import-result overload.
                    data.Status = getPdfAnnotaionConvertResultMessage( result );
                    m_data.Add( data );
                }
            }
        }

        /// <summary>
        /// PDF保存時エラーのメッセージを取得する
        /// </summary>
        /// <param name="i_convertResult">変換結果</param>
        /// <returns>メッセージ</returns>
        private static string getConvertPdfConvertResultMessage( CDtImportFile i_convertResult )
        {
            // The error code key is "2" followed by the numeric result formatted as two digits;
            // for example, a result whose value is 7 gives key "207". The code is looked up before
            // the switch, so every message receives it.
            string resultMessage = string.Empty;
            string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty(
                "2" + CDtBrowserConvertUtility.ParseToString(
                    "{0:D2}", ( int )i_convertResult.Result ) );
            // Each known result maps to its own message; DocumentModelSaveError and every unlisted
            // result share the same generic message.
            switch ( i_convertResult.Result )
            {
                case DtImportResult.CheckSumErrorAlreadyExist:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0004", errorCode );
                    break;
                case DtImportResult.CheckSumErrorFileNoChange:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0005", errorCode );
                    break;
                case DtImportResult.DocumentModelSaveError:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0006", errorCode );
                    break;
                case DtImportResult.EncryptionPdfNotSupport:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0007", errorCode );
                    break;
                case DtImportResult.ExportImageReadError:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0008", errorCode );
                    break;
                case DtImportResult.FileSizeLimitOver:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0009", errorCode );
                    break;
                case DtImportResult.FileTypeConvertError:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0010", errorCode );
                    break;
                case DtImportResult.FileTypeLimitOver:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0011", errorCode );
                    break;
                case DtImportResult.InsufficientDiskCapacity:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0012", errorCode );
                    break;
                case DtImportResult.ModuleMissing:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0013", errorCode );
                    break;
                case DtImportResult.NoHistoryTarget:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0014", errorCode );
                    break;
                case DtImportResult.ProtectionPdfNotSupport:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0015", errorCode );
                    break;
                default:
                    resultMessage = CDtBrowserLocalizeData.Instance.GetProperty( "GL_FLV_0028_0006", errorCode );
                    break;
            }
            return resultMessage;
        }

        /// <summary>
        /// PDF注釈保存時エラーのメッセージを取得する
        /// </summary>
        /// <param name="i_convertResult">変換結果</param>
        /// <returns>メッセージ</returns>
        private string getPdfAnnotaionConvertResultMessage( DT_CONVERT_RESULT i_convertResult )
        {
            // The default inner code depends on the exception: the innermost exception's return
            // code if it is a CIwException, code 111 for any other exception, and code 101 when
            // there is none.
            string innerErrorCode = string.Empty;
            if ( i_convertResult.Exception != null )
            {
                Exception ex = i_convertResult.Exception;
                // Walks to the innermost exception, since only its type and return code are used.
                for ( ; ex.InnerException != null; ex = ex.InnerException ) { }
                CIwException ciwEx = ex as CIwException;
                if ( ciwEx != null )
                {
                    innerErrorCode = CDtBrowserErrorCodeManager.GetProperty( ciwEx._ReturnCode, 1 );
                }
                else
                {
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "111" );
                }
            }
            else
            {
                innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "101" );
            }

            string resultMessage = string.Empty;
            switch ( i_convertResult.Result )
            {
                // Several result types replace the inner code with a fixed code of their own. The
                // exception-based code therefore shows only for Duplicate, MaxAcceptNum,
                // MaxConvertNum, NoDocExist and the default case.
                case DtConvertResultType.FAILED_CountCheck:
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "141" );
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0006", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_CheckSum:
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "121" );
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0007", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_Duplicate:
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0010", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_MaxAcceptNum:
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0011", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_MaxConvertNum:
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0012", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_Convert:
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "151" );
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0013", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_NoDocExist:
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0014", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_ClosedOrOverwriting:
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "161" );
                    // This message also names the user and the machine holding the lock, in that
                    // order, before the code.
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0015", i_convertResult.LockUserName, i_convertResult.LockMachineName, innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_OverLoading:
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "171" );
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0016", innerErrorCode );
                    break;
                case DtConvertResultType.FAILED_FileServerOpenHistory:
                    innerErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty( "181" );
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0017", innerErrorCode );
                    break;
                default:
                    resultMessage = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                        this, "GL_ACT_0003_0005", innerErrorCode );
                    break;
            }
            return resultMessage;
        }

        /// <summary>
        /// SaveFileDialogのオブジェクトを取得する
        /// </summary>
        /// <returns>SaveFileDialog</returns>
        private static SaveFileDialog getSaveFileDialog()
        {
            // Returns a new dialog on each call, so no settings carry over between exports.
            return new SaveFileDialog();
        }

        /// <summary>
        /// タイトルを取得する
        /// </summary>
        private string getTitle()
        {
            string dialogTitle = string.Empty;

            try
            {
                // 表示名称変更対応でグローバル辞書のパスを登録
                CDtGlossaryHelper.AddGlossaryResource(System.Windows.Application.Current.Resources.MergedDictionaries, "gl_elrovo_common.xaml");
                // TryFindResource returns null rather than throwing when the key is absent, so the
                // fallback title applies only when registration or lookup throws.
                dialogTitle = System.Windows.Application.Current.TryFindResource("GL_COM_COMPANY_AND_APPNAME") as string;
            }
            catch (Exception e)
            {
                // エラーの場合、既定のタイトルを取得
                m_logger.LogErrorException(e);
                // Any exception, including one raised while registering the glossary, is logged
                // and replaced by the browser's own application name.
                dialogTitle = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
            }

            return dialogTitle;
        }

    }
}
