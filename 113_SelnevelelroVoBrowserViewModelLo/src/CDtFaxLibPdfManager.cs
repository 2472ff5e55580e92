/*
 * Turns a fax document into a PDF placed in a fresh random subfolder of a fixed temporary folder,
 * and removes those subfolders afterwards. Both Convert overloads build a file name with
 * CreateFileName and join it to a new folder from GetUniqueFolderPath under a path length limit.
 * They then pick a converter: CDtFileMaker.MakePdf when the cover sheet count is 0, or 1 with
 * index 1, otherwise ConvertMultiPageTiffToPdf with a page index list. The first overload reports
 * the outcome as a CDtResultData with messages; the second turns a file URI into a local path and
 * returns the PDF path or null. DeleteSpecifiedTemporaryFolder removes only folders lying inside
 * the temporary folder, and the file name rules are loaded once and kept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// FaxLibDocのPDF変換処理を管理するクラス
    /// 個々の処理は各FaxLibDocのモデルで実装している。(FaxLibDocBrowserファイルの"#region Pdf Method"以降）
    /// </summary>
    public sealed class CDtFaxLibPdfManager
    {
        /// <summary>
        /// 最大ファイル名のサイズ。拡張子制限(".pdf")を考慮する。
        /// </summary>
        private readonly int FILE_NAME_MAX_LENGTH = 256;

        /// <summary>
        /// Private, so the only instance comes from the Instance property.
        /// </summary>
        private CDtFaxLibPdfManager()
            : base()
        {
        }

        #region Property

        /// <summary>
        /// インスタンスプロパティ
        /// </summary>
        public static CDtFaxLibPdfManager Instance
        {
            // Created on the first read and reused afterwards; the Convert methods and
            // CreateFileName are reached through this instance.
            get { return s_instance ?? ( s_instance = new CDtFaxLibPdfManager() ); }
        }

        #endregion

        #region Method

        /// <summary>
        /// 一時ファイルを生成する.
        /// </summary>
        /// <returns>ユニークなフォルダパス</returns>
        public static string GetUniqueFolderPath()
        {
            // Every call creates a new, empty folder under s_tempFolderPath, so each conversion
            // writes into a folder of its own.
            return CDtConvertPdfUtility.GetUniqueFolderPath( s_tempFolderPath );
        }

        /// <summary>
        /// FaxLibPDFの一時ファイルを削除する
        /// </summary>
        public static void DeleteTemporaryFile()
        {
            // Removes every subfolder under s_tempFolderPath, not only the folder of one
            // conversion.
            CDtConvertPdfUtility.DeleteSubFolder( s_tempFolderPath );
        }

        /// <summary>
        /// 指定パスのファイルフォルダを削除する
        /// </summary>
        /// <param name="i_filePathList">削除対象ファイルのフルパスリスト</param>
        public static void DeleteSpecifiedTemporaryFolder( IList<string> i_filePathList )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // A null list deletes nothing.
                if ( i_filePathList == null )
                {
                    return;
                }

                IList<string> deleteFileList = new List<string>();

                // 一時ファイル用のフォルダのパス作成
                string systemTemporaryPathName = CDtBrowserPathUtility.ConcatSeparator( s_tempFolderPath, Path.DirectorySeparatorChar.ToString( CultureInfo.InvariantCulture ) );

                foreach ( string subFolder in i_filePathList )
                {
                    // Only paths under the temporary folder are kept, so entries elsewhere are
                    // never passed on for deletion; e.g. with entries "<temp>\123\a.pdf" and
                    // "D:\x.pdf", only the first survives and folder "<temp>\123" is then removed.
                    if ( subFolder.StartsWith( systemTemporaryPathName, StringComparison.OrdinalIgnoreCase ) == true )
                    {
                        deleteFileList.Add( subFolder );
                    }
                }

                // An empty filtered list skips the directory listing and deletion entirely.
                if ( deleteFileList.Count != 0 )
                {
                    CDtConvertPdfUtility.DeleteSpecifiedFolder( systemTemporaryPathName, deleteFileList );
                }
            }
            catch ( ArgumentException ex )
            {
                // Only ArgumentException is logged and swallowed here; other exceptions reach the
                // caller.
                CDtDefines.Logger.LogErrorException( ex );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 一時ファイルを削除する.
        /// </summary>
        /// <param name="i_deleteFile">削除対象ファイル</param>
        public static void DeleteTempFile( string i_deleteFile )
        {
            CDtConvertPdfUtility.DeleteTempFile( i_deleteFile );
        }

        /// <summary>
        /// FaxLibのPDF変換処理
        /// </summary>
        /// <param name="i_filePath">変換対象のファイルパス</param>
        /// <param name="i_faxItemWrapper">対象のFaxLibデータobject</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        /// <returns>
        /// 変換PDFファイルパスと結果
        /// </returns>
        public CDtResultData Convert( string i_filePath, CDtFaxItemWrapper i_faxItemWrapper, CancellationToken i_cancellationToken )
        {
            // The branches below fill this object in; the success paths only set DetailData and
            // leave Result as constructed.
            CDtResultData returnValue = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
                if ( i_faxItemWrapper == null )
                {
                    // A null wrapper is handed to ValidateArgument, and its return value replaces
                    // the argument.
                    i_faxItemWrapper = CDtBrowserUtility.ValidateArgument<CDtFaxItemWrapper>( i_faxItemWrapper, "i_faxItemWrapper" );
                }

                // The MakePdf settings take a list of inputs, so the single source file is wrapped
                // in a one-element array.
                string[] filePathList = new string[1] { i_filePath };

                string fileName = CreateFileName( i_faxItemWrapper.DisplayFileLeafName );

                // The name is joined to a newly created folder, with FILE_PATH_MAX_LENGTH passed
                // as the length limit; an empty result means no usable path could be formed.
                string uniqueDocumentFullPath = CDtDragDropUtility.GetShortFilePath( GetUniqueFolderPath(), fileName, CDtConvertPdfUtility.FILE_PATH_MAX_LENGTH );

                if ( string.IsNullOrEmpty( uniqueDocumentFullPath ) == true )
                {
                    // This failure carries message MG_OTB_0153 with error code "021". The same
                    // message is also wrapped in a CDtOutputBarException as DetailData.
                    returnValue.Result = DtResultType.Failure;
                    CDtMessageData errorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_OTB_0153", i_faxItemWrapper.DisplayFileLeafName,
                            CDtBrowserErrorCodeManager.Instance.GetProperty( "021" ) );
                    returnValue.ErrorMessageData = errorMessageData;
                    returnValue.DetailData = new CDtOutputBarException( errorMessageData );
                    return returnValue;
                }

                // MakePdf handles CoverSheetCount 0 and a single sheet at CoverSheetIndex 1; every
                // other combination goes to the TIFF page conversion in the else branch.
                if ( ( i_faxItemWrapper.CoverSheetCount == 0 ) ||
                    ( ( i_faxItemWrapper.CoverSheetCount == 1 ) && ( i_faxItemWrapper.CoverSheetIndex == 1 ) ) )
                {
                    // The timeout callback only logs and checks its argument; it takes no other
                    // action.
                    EventHandler<CDtTimeoutEventArgs> timeOutHandler = makePdfTimeOutHandler;

                    CDtMakePdfSettings makePdfSettings = new CDtMakePdfSettings( uniqueDocumentFullPath, filePathList, timeOutHandler, i_cancellationToken );

                    // No explicit PDF creation settings are given; the annotation author and the
                    // large-paper reduction come from the system settings.
                    makePdfSettings.PdfCreationSettings = null;
                    makePdfSettings.AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName();
                    makePdfSettings.ReduceLargePaperSize = CDtLogicViewModelUtility.GetReduceLargePaperSize();

                    CDtDefines.Logger.LogPerformanceStart( "MakePdf" );
                    CDtMakeFileResult result = CDtFileMaker.MakePdf( makePdfSettings );
                    CDtDefines.Logger.LogPerformanceEnd( "MakePdf" );

                    // Outcomes map as follows: Success puts the PDF path in DetailData, and
                    // ERROR_INPUTFILE gives Failure with code "001", or Cancel on low disk space.
                    // MakeResult Cancel gives Cancel, and anything else gives Failure with
                    // MG_FLV_0019 and code "031".
                    if (DtMakeFileResult.Success.Equals(result.MakeResult))
                    {
                        returnValue.DetailData = uniqueDocumentFullPath;
                    }
                    else if (DtMakeFileResult.ERROR_INPUTFILE.Equals(result.MakeResult))
                    {
                        returnValue.Result = DtResultType.Failure;
                        if (0 < result.ErrorInputFiles.Count)
                        {
                            // Only the first failed input is inspected, since the input list has
                            // one element. Insufficient disk space turns the result into Cancel
                            // and returns with no message and no DetailData.
                            if (DtImportResult.InsufficientDiskCapacity.Equals(result.ErrorInputFiles[0].Result))
                            {
                                //ディスク空き容量不足エラー
                                returnValue.Result = DtResultType.Cancel;
                                return returnValue;
                            }
                        }
                        CDtMessageData errorMessageData =
                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_OTB_0153", i_faxItemWrapper.DisplayFileLeafName,
                                CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        returnValue.ErrorMessageData = errorMessageData;
                        returnValue.DetailData = new CDtOutputBarException( errorMessageData );
                    }
                    else if( DtMakeFileResult.Cancel.Equals(result.MakeResult ) )
                    {
                        returnValue.Result = DtResultType.Cancel;
                    }
                    else
                    {
                        // 変更禁止
                        returnValue.Result = DtResultType.Failure;
                        // Unlike the other failure branches, this one sets a message but no
                        // DetailData.
                        returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null,
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty( "031" ) );
                    }
                }
                else
                {
                    IList<int> coverSheetCountList = new List<int>();

                    // The list holds indices 0 to CoverSheetIndex−1; e.g. CoverSheetIndex 3 gives
                    // {0, 1, 2}, and an index of 0 or less leaves the list empty.
                    for ( int index = 0; index < i_faxItemWrapper.CoverSheetIndex; index++ )
                    {
                        coverSheetCountList.Add( index );
                    }

                    // This converter returns nothing, so the path is reported as the result unless
                    // it throws.
                    CDtFileMaker.ConvertMultiPageTiffToPdf( uniqueDocumentFullPath, i_filePath, coverSheetCountList );

                    returnValue.DetailData = uniqueDocumentFullPath;
                }
            }
            catch ( Exception ex )
            {
                // Any exception becomes Failure with message MG_OTB_0153 and error code "011",
                // also wrapped as DetailData.
                CDtDefines.Logger.LogErrorException( ex );
                returnValue.Result = DtResultType.Failure;
                CDtMessageData errorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_OTB_0153", i_faxItemWrapper.DisplayFileLeafName,
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                returnValue.ErrorMessageData = errorMessageData;
                returnValue.DetailData = new CDtOutputBarException( errorMessageData );
            }
            finally
            {
                // The end log records the final Result on every exit, including the early returns.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", returnValue.Result );
            }

            return returnValue;
        }

        /// <summary>
        /// FaxLibのPDF変換処理
        /// </summary>
        /// <param name="i_location">ファイルパスURI形式(RFC 1738)</param>
        /// <param name="i_documentName">ドキュメント名</param>
        /// <param name="i_coverSheetCount">FaxLib文書のページ数</param>
        /// <param name="i_coverSheetIndex">EasyView文書のページ数</param>
        /// <returns>変換PDFファイルパス（失敗時はnull)</returns>

        public string Convert( string i_location, string i_documentName, int i_coverSheetCount, int i_coverSheetIndex )
        {
            string pdfPathName = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // Same naming and folder steps as the other overload, but failures here are
                // reported only as a null return, without messages.
                string fileName = CreateFileName( i_documentName );

                string uniqueDocumentFullPath = CDtDragDropUtility.GetShortFilePath( GetUniqueFolderPath(), fileName, CDtConvertPdfUtility.FILE_PATH_MAX_LENGTH );

                if ( string.IsNullOrEmpty( uniqueDocumentFullPath ) == true )
                {
                    return pdfPathName;
                }

                // This is set before conversion. Null comes back instead when no path could be
                // formed, when MakePdf does not succeed or when an exception is caught below.
                pdfPathName = uniqueDocumentFullPath;

                // 変換元ファイルのパスを取得
                string faxFileFullPathName = getDirectReferencePath( i_location );

                // Same converter choice as the other overload, using the counts passed in.
                if ( i_coverSheetCount == 0 ||
                     ( ( i_coverSheetCount == 1 ) && ( i_coverSheetIndex == 1 ) ) )
                {
                    // タイムアウト時のコールバック登録
                    EventHandler<CDtTimeoutEventArgs> makePdfTimeoutHandler = makePdfTimeOutHandler;

                    // make pdf setting
                    CDtMakePdfSettings makePdfSettings = new CDtMakePdfSettings( uniqueDocumentFullPath, new[] { faxFileFullPathName }, makePdfTimeoutHandler );

                    // These settings carry no cancellation token, unlike those of the other
                    // overload.
                    makePdfSettings.PdfCreationSettings = null;
                    makePdfSettings.AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName();
                    makePdfSettings.ReduceLargePaperSize = CDtLogicViewModelUtility.GetReduceLargePaperSize();

                    CDtDefines.Logger.LogPerformanceStart( "MakePdf" );
                    CDtMakeFileResult result = CDtFileMaker.MakePdf( makePdfSettings );
                    CDtDefines.Logger.LogPerformanceEnd( "MakePdf" );

                    if ( !DtMakeFileResult.Success.Equals( result.MakeResult ) )
                    {
                        pdfPathName = null;
                    }
                }
                else
                {
                    IList<int> coverSheetCountList = new List<int>();

                    // Indices 0 to i_coverSheetIndex−1, as in the other overload.
                    for ( int index = 0; index < i_coverSheetIndex; index++ )
                    {
                        coverSheetCountList.Add( index );
                    }

                    // The source is the local path produced by getDirectReferencePath, not the
                    // URI.
                    CDtFileMaker.ConvertMultiPageTiffToPdf( uniqueDocumentFullPath, faxFileFullPathName, coverSheetCountList );
                }
            }
            catch ( Exception ex )
            {
                // This also catches the ArgumentNullException that Regex.Replace raises when the
                // location matches no file URI form.
                CDtDefines.Logger.LogErrorException( ex );
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }

            return pdfPathName;
        }

        /// <summary>
        /// PDFファイル名を決定する
        /// </summary>
        /// <param name="i_documentName">ドキュメント名</param>
        /// <returns>File Name</returns>
        public string CreateFileName( string i_documentName )
        {
            // 拡張子を除いたファイル名の長さ（256 -".pdf"拡張子の長さ）
            int fileNameMaxLength = this.FILE_NAME_MAX_LENGTH - ".pdf".Length;

            // 無効文字を空白に置換
            foreach ( char invalidChar in Path.GetInvalidFileNameChars() )
            {
                // Every character invalid in a file name becomes a space; e.g. "a/b:c" becomes "a
                // b c". A null name throws here, because Replace is called on it directly.
                i_documentName = i_documentName.Replace( invalidChar, ' ' );
            }

            // 最大値判定
            if ( i_documentName.Length > fileNameMaxLength )
            {
                // 切断
                i_documentName = i_documentName.Substring( 0, fileNameMaxLength );
            }

            // 前後の無効な空白削除
            i_documentName = i_documentName.Trim();

            // 文字切りだし後 OR 制御文字削除後に再度空文字チェック
            if ( string.IsNullOrEmpty( i_documentName ) == true )
            {
                //Documentの後に白文字が入っているとエラーになってしまうので、文字列を取得してきてそれを設定する。
                i_documentName = Application.Current.TryFindResource( "GL_OTB_0040_0001" ) as string;
            }
            else
            {
                //ファイル名チェックを行い、不正であれば変換する。
                i_documentName = checkFaxDocumentName( i_documentName );

                // checkFaxDocumentName returns an empty string for names it rejects, so the
                // resource text replaces those too.
                if ( string.IsNullOrEmpty( i_documentName ) == true )
                {
                    i_documentName = Application.Current.TryFindResource( "GL_OTB_0040_0001" ) as string;
                }
            }

            // Truncation to 252 characters happens before trimming, so the base name is at most
            // 252 characters and the whole name at most 256. If the resource lookup yields null,
            // the result is just ".pdf".
            return ( i_documentName + ".pdf" );
        }

        /// <summary>
        /// 変換処理の時間切れ時の処理
        /// </summary>
        /// <param name="sender">[不使用]</param>
        /// <param name="e">タイムアウトイベント情報のインスタンス</param>
        private void makePdfTimeOutHandler( object sender, CDtTimeoutEventArgs e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // Only the argument is checked; nothing else is done on a timeout.
                if ( e == null )
                {
                    e = CDtBrowserUtility.ValidateArgument<CDtTimeoutEventArgs>( e, "e" );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 変換元のアイテムの保存先と名前と拡張子の掛け合わせる
        /// </summary>
        /// <param name="i_location">保存先・location</param>
        /// <returns>保存先</returns>
        private static string getDirectReferencePath( string i_location )
        {
            return replaceEnFromSlash( locationToPathFullName( i_location ) );
        }

        /// <summary>
        /// ファイルパスから場所のみ切り出す
        /// </summary>
        /// <param name="i_location">ファイルパスURI形式(RFC 1738)</param>
        /// <returns>切り出したファイルパス</returns>
        private static string locationToPathFullName( string i_location )
        {
            string returnValue = null;

            // 一般ファイルシステム
            returnValue = getString( i_location, "^file:///(.*)" );

            // The three-slash form is tried first because "^file:(//.*)" would also match it and
            // keep an extra leading slash, giving "\\\C:\..." after the replacement.
            if ( returnValue != null )
            {
                return returnValue;
            }

            // UNCファイルシステム
            returnValue = getString( i_location, @"^file:\\\\\\(.*)" );
            if ( returnValue != null )
            {
                return returnValue;
            }

            // Apacheファイルサーバ(Windows)
            returnValue = getString( i_location, "^file:(//.*)" );
            // Two slashes after "file:" are kept in the capture, so they become the leading "\\"
            // of a network path.
            if ( returnValue != null )
            {
                return returnValue;
            }

            // A "file:\\server\..." location keeps its leading backslashes in the capture; a
            // location that matches none of the four forms leaves null.
            returnValue = getString( i_location, 
                                     @"^file:(\\\\.*)" );

            return returnValue;
        }

        /// <summary>
        /// URIのスラッシュを\へ置き換え
        /// </summary>
        /// <param name="i_value">ファイルパス</param>
        /// <returns>一般的なパスへ修正後のファイルパス</returns>
        private static string replaceEnFromSlash( string i_value )
        {
            // Regex.Replace throws ArgumentNullException on a null input, which happens when
            // locationToPathFullName found no match.
            return s_slashRegex.Replace( i_value, @"\" );
        }

        /// <summary>
        /// 文字列GET
        /// </summary>
        /// <param name="i_input">文字列</param>
        /// <param name="i_pattern">文字列のパターン</param>
        /// <returns>GETされた文字列/取得に失敗したらnull</returns>
        private static string getString( string i_input, string i_pattern )
        {
            string returnValue = null;

            // Only the first group of the first match is used, and a pattern that does not match
            // gives null.
            MatchCollection matches = Regex.Matches( i_input, i_pattern );

            if ( matches != null && matches.Count > 0 )
            {
                returnValue = matches[0].Groups[1].Value;
            }

            return returnValue;
        }

        /// <summary>
        /// ファイル名として有効かチェックする
        /// </summary>
        /// <param name="i_documentName">チェックファイル名</param>
        /// <returns>
        /// チェック後の文字列<br/>
        /// 不正な場合Documentの表示名を入力するため<br/>
        /// チェック後文字列（戻り値）の妥当性を外部で行うため<br/>
        /// チェック不正時は空文字を返却
        /// </returns>
        private static string checkFaxDocumentName( string i_documentName )
        {
            try
            {
                // The rules are read from XML on the first name check and reused by every later
                // call.
                if ( s_restrictData == null )
                {
                    s_restrictData = new CDtRestrictData(CDtAccessRightsConstants.ReadWindowsNameRestrictXml());
                }

                // チェック
                s_restrictData.FileNameCheck( i_documentName );

                return i_documentName;
            }
            catch ( CDtInvalidPrefixStringException exception )
            {
                // The exception lists the offending prefixes separated by spaces.
                string[] invalidStrings = exception.InvalidPrefixString.Split( ' ' );

                foreach ( string invalidString in invalidStrings )
                {
                    // Only the first listed prefix that the name starts with is removed, compared
                    // case-insensitively in the current culture; e.g. prefixes "AB XY" and name
                    // "xydoc" give "doc", which is checked again.
                    if ( i_documentName.StartsWith( invalidString, StringComparison.CurrentCultureIgnoreCase ) == true )
                    {
                        i_documentName = i_documentName.Remove( 0, invalidString.Length );
                        i_documentName = i_documentName.Trim();

                        if ( string.IsNullOrEmpty( i_documentName ) == true )
                        {
                            // An empty remainder is returned as is, and CreateFileName then
                            // substitutes the resource text.
                            break;
                        }

                        // The remainder is checked recursively, so stacked prefixes are removed
                        // one per call.
                        i_documentName = checkFaxDocumentName( i_documentName );

                        break;
                    }
                }

                // If no listed prefix matches, the name comes back unchanged.
                return i_documentName;
            }
            catch ( CDtInvalidPerfectStringException )
            {
                // A name rejected as a whole comes back empty.
                return string.Empty;
            }
            catch ( IOException exception )
            {
                // An IOException is logged and also yields an empty name; exception types not
                // caught here propagate to the caller.
                CDtDefines.Logger.LogErrorException( exception );
                return string.Empty;
            }
        }

        #endregion

        // インスタンスを生成します
        private static CDtFaxLibPdfManager s_instance = null;

        /// <summary>
        /// 一時ファイル保存用フォルダ名
        /// </summary>
        private static readonly string s_tempFolderPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + CDtBrowserDataFileConstants.FAXLIB_PDF_TEMP_FOLDERNAME;

        // 正規表現オブジェクト生成
        private static Regex s_slashRegex = new Regex( "/", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant );

        /// <summary>
        /// ファイル名のチェック情報
        /// </summary>
        private static CDtRestrictData s_restrictData = null;
    }
}
