/*
 * Diagnoses serious failures. It appends unhandled exception reports, with the path of a minidump,
 * to a file in the user temp folder. It classifies exceptions as memory or disk shortage by
 * walking their InnerException chains. It probes the local temp folder by creating, finding and
 * deleting a uniquely named file. It also formats wrapper exceptions into error code strings.
 * CanNotAccessTemporary runs folder creation, then canNotWriteTemporary, then canNotReadTemporary,
 * stops at the first failure and deletes the temp folder whenever a failure code results.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using Selnevel.iW.Common.Library.Debug;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 致命的なエラーを解析する静的クラス
    /// </summary>
    public static class CDtEAnalysis
    {
        /// <summary>
        /// 未ハンドル例外情報をファイルに出力する
        /// </summary>
        /// <param name="i_exception">発生した未ハンドル例外情報</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void dumpUnhandledException(Exception i_exception)
        {
            try
            {
                // The method name for the log is built by reflection at run time, for example
                // "CDtEAnalysis.dumpUnhandledException".
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_exception);

                Process process = Process.GetCurrentProcess();
                string tempdir = Path.GetTempPath();
                // The report file is named after the current process with an .rpt extension.
                // Because it is only ever appended to, reports from separate crashes pile up in
                // the same file.
                string rptfile = tempdir + Path.DirectorySeparatorChar + process.ProcessName + ".rpt";
                // This reads the file version of this assembly, not that of the process's
                // executable.
                FileVersionInfo version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                //minindumpがつくる一時オブジェクトなどによってOOM例外にならないように
                //先にダンプ作成

                // ダンプ情報作成
                string minidump = MiniDump.Write();


                // Each report starts with a timestamp in the current culture's calendar, then the
                // version and the dump path, followed by the exception blocks.
                string str = DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss" , Thread.CurrentThread.CurrentCulture ) + Environment.NewLine +
                    " Version    : " + version.FileVersion + Environment.NewLine +
                    " DumpPath   : " + minidump + Environment.NewLine ;

                // AppendAllText creates the file if it does not exist.
                File.AppendAllText(rptfile, str);

                //未ハンドル例外用のエラー情報を書式付で出力する
                writeUnhandledException(rptfile, i_exception);
            }
            catch ( Exception workEx )
            {
                // Failures while writing the report are logged and not rethrown, so the crash
                // handler does not raise a second exception of its own.
                CDtDefines.Logger.LogErrorException( workEx ) ;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name , string.Empty ) ;
            }
        }

        /// <summary>
        /// 未ハンドル例外情報をファイルに出力する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_exception">発生した未ハンドル例外情報</param>
        private static void writeUnhandledException(string i_filePath, Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_filePath, i_exception);

                // Each level writes source, full type name, message and stack trace, then a blank
                // line. Example: an A wrapping a B yields an A block followed by a B block. There
                // is no catch here, so a write failure propagates to dumpUnhandledException's
                // handler.
                string str = " Source     : " + i_exception.Source + Environment.NewLine +
                        " Exception  : " + i_exception.GetType().FullName + " : " + i_exception.Message + Environment.NewLine +
                        i_exception.StackTrace + Environment.NewLine + Environment.NewLine;
                File.AppendAllText(i_filePath, str);

                //対象の例外情報に内包されているエラー情報が存在する場合は出力する
                if ( i_exception.InnerException != null )
                {
                    // The recursion goes one level deeper for each inner exception, down to the
                    // innermost one.
                    writeUnhandledException( i_filePath , i_exception.InnerException );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name , string.Empty ) ;
            }
        }

        /// <summary>
        /// 内部のEception.InnerExceptionを読んで、メモリ不足エラーが起こっているかどうか
        /// </summary>
        /// <param name="exception">検査するException</param>
        /// <returns>メモリ不足が発生しているか</returns>
        public static bool IsNotEnoughMemoryException( Exception exception )
        {
            OutOfMemoryException innerException = null;

            // The walk starts at the exception itself, so a top-level OutOfMemoryException counts
            // too. Any derived type, such as InsufficientMemoryException, also counts. A null
            // argument returns false.
            for ( Exception inner = exception; ( inner != null ); inner = inner.InnerException )
            {
                innerException = inner as OutOfMemoryException;
                if ( innerException != null )
                {
                    break;
                }
            }

            if( innerException == null )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 内部のEception.InnerExceptionを読んで、ディスク不足エラーが起こっているかどうか
        /// </summary>
        /// <param name="exception">検査するException</param>
        /// <returns>ディスク不足が発生しているか</returns>
        public static bool IsNotEnoughHDDException( Exception exception )
        {
            // A CIwDiskfullException is recognised only at the top level; inside the chain only
            // IOException types are examined below.
            CIwDiskfullException HDDException = exception as CIwDiskfullException;
            if( HDDException != null )
            {
                return true;
            }

            IOException innerException = null;

            // Only the outermost IOException in the chain is classified. If it is one of the
            // excluded types below, the result is false even if a deeper IOException exists.
            for( Exception inner=exception; ( inner != null ); inner=inner.InnerException )
            {
                innerException = inner as IOException;
                if( innerException != null )
                {
                    break;
                }
            }

            if( innerException == null )
            {
                return false;
            }

            //権限とか、契約とか、名前空間とか
            DirectoryNotFoundException directoryNotFoundException = innerException as DirectoryNotFoundException ;
            // DirectoryNotFoundException, EndOfStreamException, FileNotFoundException,
            // FileLoadException and PathTooLongException mean a path, stream or load problem and
            // are not counted as a full disk. Example: a wrapper around FileNotFoundException
            // gives false, and a wrapper around a plain IOException gives true.
            if( directoryNotFoundException != null )
            {
                return false;
            }

            EndOfStreamException endOfSreamException = innerException as EndOfStreamException ;
            if( endOfSreamException != null )
            {
                return false;
            }

            FileNotFoundException fileNotFoundException = innerException as FileNotFoundException ;
            if( fileNotFoundException != null )
            {
                return false;
            }

            FileLoadException fileLoadException = innerException as FileLoadException ;
            if( fileLoadException != null )
            {
                return false;
            }

            PathTooLongException pathTooLongException = innerException as PathTooLongException ;
            if( pathTooLongException != null )
            {
                return false;
            }

            // Any other IOException subtype, or a plain IOException, is treated as a disk
            // shortage.
            return true;
        }
        /// <summary>
        /// アプリケーションが一時フォルダに保存できない場合のエラーコードを返します。
        /// </summary>
        /// <param name="callerMethod">ログ用の文字列取得対象</param>
        /// <returns>アプリケーションが利用するアプリケーションデータフォルダに保存できない場合のエラーコード</returns>
        public static AccessTempErrorModesCommon CanNotAccessTemporary( MethodBase callerMethod )
        {
            AccessTempErrorModesCommon canNotAccess = AccessTempErrorModesCommon.None;
            string tempPath = string.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( "CDtErrorAnalysis." + MethodBase.GetCurrentMethod().Name , null );

                try
                {
                    // The caller's method name is passed on to the folder helper. A null
                    // callerMethod throws here and ends up as UnknownAccessError in the outer
                    // catch.
                    tempPath = CDtUtility.GetLocalTempPathAndCreateFolder( callerMethod.Name );
                }
                catch ( System.Security.SecurityException secEx )
                {
                    CDtDefines.Logger.LogErrorException( secEx );
                    canNotAccess = AccessTempErrorModesCommon.WriteSecurity;
                }
                catch ( UnauthorizedAccessException unAuthEx )
                {
                    CDtDefines.Logger.LogErrorException( unAuthEx );
                    canNotAccess = AccessTempErrorModesCommon.WriteUnauthorizedAccess;
                }
                catch ( ObjectDisposedException odEx )
                {
                    // ObjectDisposedException and NotSupportedException leave the result None, so
                    // the checks go on with tempPath still empty.
                    CDtDefines.Logger.LogErrorException( odEx );
                }
                catch ( NotSupportedException nsEx )
                {
                    CDtDefines.Logger.LogErrorException( nsEx );
                }
                catch ( IOException ioEx )
                {
                    CDtDefines.Logger.LogErrorException( ioEx );
                    canNotAccess = AccessTempErrorModesCommon.WriteIO;
                }

                // The early return still runs the finally block, which deletes the temp folder
                // because the code is not None.
                if ( canNotAccess != AccessTempErrorModesCommon.None )
                {
                    return canNotAccess;
                }

                // The probe file name is the caller's method name followed by a new GUID, for
                // example "Save" plus 36 characters, so every call gets a distinct file.
                string tempFilePath = Path.Combine( tempPath , callerMethod.Name + Guid.NewGuid() );

                canNotAccess = canNotWriteTemporary( callerMethod , tempFilePath );

                // The read test runs only after a successful write; otherwise the write error code
                // is returned.
                if( canNotAccess == AccessTempErrorModesCommon.None )
                {
                    canNotAccess = canNotReadTemporary( callerMethod , tempPath , tempFilePath );
                }

                return canNotAccess;
            }
            catch( Exception ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                // Any exception not handled above, for example from Path.Combine, is reported as
                // UnknownAccessError.
                canNotAccess = AccessTempErrorModesCommon.UnknownAccessError;
                return canNotAccess;
            }
            finally
            {
                try
                {
                    // The temp folder is deleted only when a failure was reported. After a
                    // successful check it stays, and only the probe file was removed by the read
                    // test.
                    if ( canNotAccess != AccessTempErrorModesCommon.None )
                    {
                        CDtUtility.DeleteTempFolder();
                    }
                }
                catch ( Exception dependEx )
                {
                    // A failure to delete is only logged, so it cannot replace the access code
                    // being returned.
                    CDtDefines.Logger.LogErrorException( dependEx );
                }
                CDtDefines.Logger.LogLocalFunctionEnd( "CDtErrorAnalysis." + MethodBase.GetCurrentMethod().Name , "CanNotAccess={0}" , canNotAccess );
            }
        }

        /// <summary>
        /// EditorTempフォルダに書き込みテストを行い、書き込みエラー情報を返します。
        /// </summary>
        /// <param name="callerMethod">ログ用の文字列取得対象</param>
        /// <param name="tempPath">検査するテンポラリパス</param>
        /// <returns>書き込めない場合のエラーコード</returns>
        private static AccessTempErrorModesCommon canNotWriteTemporary( MethodBase callerMethod , string tempPath )
        {
            AccessTempErrorModesCommon canNotWrite = AccessTempErrorModesCommon.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( "CDtErrorAnalysis." + MethodBase.GetCurrentMethod().Name ,
                                                     "caller {0}, tempPath = ***\\{1}" , callerMethod.Name , Path.GetFileName( tempPath ) );

                // canNotWriteTemporary passes only if it can create the file. If a file with that
                // name already exists, nothing is written and None is returned.
                FileInfo fileinfo = new FileInfo( tempPath );

                if( !fileinfo.Exists )
                {
                    // CreateText creates the file as UTF-8 text, and the file's own path is
                    // written into it as content.
                    StreamWriter writer = fileinfo.CreateText();
                    writer.Write( tempPath );
                    writer.Close();
                }
            }
            catch ( System.Security.SecurityException secEx )
            {
                CDtDefines.Logger.LogErrorException( secEx );
                canNotWrite = AccessTempErrorModesCommon.WriteSecurity;
            }
            catch ( UnauthorizedAccessException unAuthEx )
            {
                CDtDefines.Logger.LogErrorException( unAuthEx );
                canNotWrite = AccessTempErrorModesCommon.WriteUnauthorizedAccess;
            }
            catch ( ObjectDisposedException odEx )
            {
                // ObjectDisposedException and NotSupportedException are logged and leave the
                // result None.
                CDtDefines.Logger.LogErrorException( odEx );
            }
            catch ( NotSupportedException nsEx )
            {
                CDtDefines.Logger.LogErrorException( nsEx );
            }
            catch ( IOException ioEx )
            {
                CDtDefines.Logger.LogErrorException( ioEx );
                canNotWrite = AccessTempErrorModesCommon.WriteIO;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( "CDtErrorAnalysis." + MethodBase.GetCurrentMethod().Name , "caller {0}" , callerMethod.Name );
            }

            return canNotWrite;
        }

        /// <summary>
        /// EditorTempフォルダに読み込みテストを行い、読み込みエラー情報を返します。
        /// </summary>
        /// <param name="callerMethod">ログ用の文字列取得対象</param>
        /// <param name="tempPath">検査するテンポラリパス</param>
        /// <param name="tempFilePath">検査するテンポラリパス内のファイルパス</param>
        /// <returns>読み込めない場合のエラーコード</returns>
        private static AccessTempErrorModesCommon canNotReadTemporary( MethodBase callerMethod , string tempPath , string tempFilePath )
        {
            AccessTempErrorModesCommon canNotRead = AccessTempErrorModesCommon.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( "CDtErrorAnalysis." + MethodBase.GetCurrentMethod().Name ,
                                                     "caller {0}, tempPath = ***\\{1}" ,
                                                     callerMethod.Name , Path.GetFileName( tempPath ) );

                // The read test passes if the folder can be listed. Finding the probe file only
                // leads to its deletion; not finding it still returns None.
                DirectoryInfo dirInfo = new DirectoryInfo( tempPath );

                // ディレクトリ通過情報をチェックして、guidファイルを探す
                FileInfo[] files = dirInfo.GetFiles();
                for ( int i = 0; i < files.Length; i++ )
                {
                    FileInfo fileInfo = files[ i ];
                    // String.Equals here is ordinal and case-sensitive, so the full path must
                    // match exactly as FileInfo reports it.
                    bool isWriteTest = tempFilePath.Equals( fileInfo.FullName );
                    if ( isWriteTest )
                    {
                        try
                        {
                            // 書き込みテスト用guidファイルを探したら削除する
                            fileInfo.Delete();
                        }
                        catch ( IOException ioEx )
                        {
                            CDtDefines.Logger.LogError( "tempAccessCheckFileDelete failed." );

                            // PathTooLongException is rethrown and, being an IOException, reaches
                            // the outer catch, which returns ReadIO.
                            if ( ioEx is PathTooLongException )
                                throw;

                            // For any other IOException, such as a file still locked, a separate
                            // thread retries the deletion. It makes up to 10 attempts, 1 second
                            // apart, so it gives up after about 9 seconds of waiting and logs the
                            // failure.
                            Thread tempAccessCheckFileDelete = new Thread(
                                () =>
                                {
                                    //バックグラウンドタスク
                                    const int ATTEMPT_COUNT = 10;
                                    int count = 0;
                                    while ( true )
                                    {
                                        try
                                        {
                                            // 書き込みテスト用guidファイルを探したら削除する
                                            fileInfo.Delete();
                                            return;
                                        }
                                        catch ( Exception )
                                        {
                                        }

                                        count++;
                                        if ( count >= ATTEMPT_COUNT )
                                        {
                                            CDtDefines.Logger.LogError( "TempFile can't delete." );
                                            return;
                                        }
                                        Thread.Sleep( 1000 );
                                    }
                                }
                                );

                            tempAccessCheckFileDelete.Name = "tempAccessCheckFileDelete";
                            tempAccessCheckFileDelete.Start();
                        }

                        // The loop stops at the probe file, and the result stays None even when
                        // the deletion was handed to the retry thread.
                        break;
                    }
                }
            }
            catch ( System.Security.SecurityException secEx )
            {
                CDtDefines.Logger.LogErrorException( secEx );
                canNotRead = AccessTempErrorModesCommon.ReadSecurity;
            }
            catch ( UnauthorizedAccessException unAuthEx )
            {
                CDtDefines.Logger.LogErrorException( unAuthEx );
                canNotRead = AccessTempErrorModesCommon.ReadUnauthorizedAccess;
            }
            catch ( DirectoryNotFoundException dirNotFoundEx )
            {
                // A DirectoryNotFoundException is an IOException but is caught first, so it gives
                // None rather than ReadIO. The same holds for out-of-memory errors.
                CDtDefines.Logger.LogErrorException( dirNotFoundEx );
            }
            catch ( OutOfMemoryException oomEx )
            {
                CDtDefines.Logger.LogErrorException( oomEx );
            }
            catch ( IOException ioEx )
            {
                CDtDefines.Logger.LogErrorException( ioEx );
                // Every other IOException, including the rethrown PathTooLongException, becomes
                // ReadIO.
                canNotRead = AccessTempErrorModesCommon.ReadIO;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( "CDtErrorAnalysis." + MethodBase.GetCurrentMethod().Name , "caller {0}" , callerMethod.Name );
            }

            return canNotRead;
        }

        /// <summary>
        /// 正規化されたExceptionをエラーコードに変換
        /// </summary>
        /// <param name="e_Wrapper">変換したいCIwAPIExceptionクラスの派生物863000000</param>
        /// <returns>正規化された11桁のエラーコード</returns>
        public static string GetCIwAPIExceptionErrorCode(CIwAPIException e_Wrapper)
        {
            string _stringErrorCode;

            // Static>モード共通部分後半7桁
            switch (e_Wrapper.ErrorCode)
            {
                // These codes are reported as warnings with prefix "W"; all others get "E".
                // The engine's internal error, a PDF without pages, a failed colour check and a
                // refused software key (licence) check.
                case IwErrorCode.DalviniaErrorPDFLibInternalError:
                // The cases above stack, so all four error codes share the "W" branch.
                case IwErrorCode.DalviniaErrorNoPagePdf:
                case IwErrorCode.DalviniaErrorCheckPdf:
                case IwErrorCode.LicenseNG:
                    {
                        _stringErrorCode = "W";
                        break;
                    }
                default:
                    {
                        _stringErrorCode = "E";
                        break;
                    }
            }
            // The code is the letter, then the module ID, then the integer return code padded to
            // five digits. Example: return code 42 becomes "00042", so the result is the letter,
            // the module ID and "00042".
            _stringErrorCode = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", _stringErrorCode, e_Wrapper._ModuleId, e_Wrapper._ReturnCode.ToString("D5", CultureInfo.InvariantCulture));

            return _stringErrorCode;
        }

        /// <summary>
        /// 正規化されたExceptionをエラーコードに変換
        /// </summary>
        /// <param name="e_Wrapper">変換したいCIwExceptionクラスの派生物863000000</param>
        /// <returns>正規化された11桁のエラーコード</returns>
        [CLSCompliant(false)]
        public static string GetCIwExceptionErrorCode(CIwException e_Wrapper)
        {
            // Unlike the API variant, every CIwException gets the "E" prefix, whatever its error
            // code.
            string _stringErrorCode = "E";

            // Static>モード共通部分後半7桁
            _stringErrorCode = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", _stringErrorCode, e_Wrapper._ModuleId, e_Wrapper._ReturnCode.ToString("D5", CultureInfo.InvariantCulture));

            return _stringErrorCode;
        }
    }
}
