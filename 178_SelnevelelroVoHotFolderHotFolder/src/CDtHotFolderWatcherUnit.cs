/*
 * Runs one pass over a single hot folder. While holding a named mutex, it first uploads files left
 * in the staging subfolder. It then moves each eligible file from the source folder into staging
 * and uploads it from there. WatchUnit drives the pass: before each file it checks the main
 * instance's IsShutdownRequesting flag, and it raises IsHotFolderUploading for the length of each
 * file's processing. fileUpload clears the read-only attribute, calls unitUpload, then checks the
 * file in and either deletes it or moves it to the error subfolder. unitUpload turns each
 * exception from the upload call into a FailureEndUpload result plus a message box. WatchUnit's
 * finally block disconnects the connection and disposes the mutex wrapper on every exit path.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.HotFolder.AutoImport;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
   /// <summary>
   /// ホットフォルダの監視クラスのコンテンツクラス
   /// </summary>
   public class CDtHotFolderWatcherUnit
   {
      /// <summary>
      /// Module id handed to the log manager; the XML manager class in this namespace uses the same
      /// id string.
      /// </summary>
      private const string s_moduleId = "HFM";
      private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
      /// <summary>
      /// Source folder path. The staging and error folder paths are built by appending a fixed name
      /// to it, and it is the key passed to every SetWatchStatus call.
      /// </summary>
      private string m_sourceFolder;
      /// <summary>
      /// Destination folder. It is passed to AutoUpload and AutoCheckin, and it is the first
      /// message argument for the authority and access errors in unitUpload.
      /// </summary>
      private string m_destinationFolder;
      /// <summary>
      /// Connection settings object, used only to build the import connection at the start of each
      /// pass.
      /// </summary>
      private CDtHotFolderCabinet m_cabinet;
      /// <summary>
      /// Main instance shared with this unit. It supplies the retry count, the shutdown-request
      /// flag read before each file, and the uploading flag this unit sets and clears.
      /// </summary>
      private CDtHotFolderMain m_hotFolderMain;
      /// <summary>
      /// Every instance passes this same name to InitializeMutex, whatever its source folder.
      /// </summary>
      private readonly string HOTFOLDER_WATCHUNIT_MUTEX_WORD = "iWDTHFWatchUnitMutex";

      /// <summary>
      /// ホットフォルダの監視クラスのコンストラクタ
      /// </summary>
      /// <param name="i_sourceFolder">UI入力画面のホットフォルダ取込元フォルダ名</param>
      /// <param name="i_destinationFolder">UI入力画面のホットフォルダ取込先フォルダ名</param>
      /// <param name="i_hotFolderMain">ホットフォルダ管理のメインクラスのインスタンス</param>
      /// <param name="i_cabinet">接続先管理クラス</param>
      public CDtHotFolderWatcherUnit( string i_sourceFolder, string i_destinationFolder, CDtHotFolderMain i_hotFolderMain, CDtHotFolderCabinet i_cabinet )
      {
         // Nothing is validated here. A null or vanished source folder is only detected when
         // WatchUnit's Directory.Exists check fails; that check marks the watch status invalid and
         // ends the pass.
         this.m_sourceFolder = i_sourceFolder;
         this.m_destinationFolder = i_destinationFolder;
         this.m_hotFolderMain = i_hotFolderMain;
         this.m_cabinet = i_cabinet;
      }

      /// <summary>
      /// ホットフォルダの監視を行う
      /// </summary>
      /// <param name="restrict">拡張子のホワイトリスト特権の情報</param>
      public void WatchUnit( IXPathNavigable restrict )
      {
         // The wrapper is created before the try block so the finally block can dispose it on
         // every path, including the early return that happens before InitializeMutex is called.
         CDtMutexWrapper nameMutex = new CDtMutexWrapper();
         // Stays null until the mutex is held, so the finally block disconnects only a connection
         // that was actually created.
         CDtHotFolderAutoImport connection = null;

         try
         {
            // Only the start and end of a pass are logged here; each file gets its own local start
            // and end entries inside fileUpload and unitUpload.
            s_logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "WatchUnit" ), "sourceFolder={0}", this.m_sourceFolder );

            // Holds only the latest file's outcome. It is overwritten per file and read right
            // after each upload to decide whether to stop, carry on or flag the summary message.
            DtHFUploadResult result = DtHFUploadResult.Success;
            // Example: a source of C:\hf gives C:\hf, then a separator, then the staging-folder
            // name constant. The error folder is built the same way on the next line.
            string moveFolder = changeToMoveFolder( this.m_sourceFolder );
            // The error folder is not created or checked here; it is only handed down to the
            // upload and move calls.
            string errorFolder = changeToErrorFolder( this.m_sourceFolder );

            // 取込元フォルダが存在しなくなった場合は、フォルダの監視を終了する
            if ( !Directory.Exists( this.m_sourceFolder ) )
            {
               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );
               // This return happens before the mutex is taken and the connection is built, so the
               // finally block only disposes the wrapper and writes the end log.
               return;
            }

            // ミューテックスの初期化処理
            nameMutex.InitializeMutex( this.HOTFOLDER_WATCHUNIT_MUTEX_WORD );
            //ミューテックスを取得する
            nameMutex.WaitOne();

            //ホットフォルダ接続用のスレッドで使用するインスタンス生成
            connection = new CDtHotFolderAutoImport( m_cabinet, m_hotFolderMain.HotFolderConfig.RetryNum );

            // 移動待ちフォルダ内のファイルに対して処理を行う
            bool isMessage = false;

            // 移動待ちフォルダ内のファイルを最優先に順次アップロードする
            foreach ( string files in CDtAccessRightsConstants.GetFilesHotFolder( moveFolder, restrict, true ) )
            {
               // Checked before each file, so a shutdown request stops the pass between files,
               // never during an upload. Files not yet reached stay in staging for a later pass.
               if ( this.m_hotFolderMain.IsShutdownRequesting )
               {
                  return;
               }

               // ホットフォルダデータ取込中を立てる
               this.m_hotFolderMain.IsHotFolderUploading = true;
               // The try/finally guarantees the uploading flag is lowered even if fileUpload
               // throws. The exception then reaches WatchUnit's catch clauses with the flag
               // already cleared.
               try
               {
                  // A file left in staging by an earlier pass is uploaded from where it is; it is
                  // not moved back to the source folder first.
                  result = fileUpload( connection, files, errorFolder );
               }
               finally
               {
                  this.m_hotFolderMain.IsHotFolderUploading = false;
               }

               // アップロードを中止する場合
               if ( result.Equals( DtHFUploadResult.FailureEndUpload ) )
               {
                  // FailureEndUpload ends the whole pass at once. Remaining files wait for the next
                  // pass, and the summary message below is not shown even if isMessage is already
                  // set.
                  return;
               }
               else if ( result.Equals( DtHFUploadResult.FailureNextFile ) )
               {
                  // Only records that at least one file failed. One summary message is shown after
                  // both loops, not one per file.
                  isMessage = true;
               }
            }

            // 取込元フォルダ内のファイルを移動待ちフォルダへ移動してアップロードする
            foreach ( string moveFileName in CDtAccessRightsConstants.GetFilesHotFolder( this.m_sourceFolder, restrict, false ) )
            {
               // The same shutdown check as the staging loop. A file reached here has not been
               // moved yet, so it stays in the source folder.
               if ( this.m_hotFolderMain.IsShutdownRequesting )
               {
                  return;
               }

               // ホットフォルダデータ取込中を立てる
               this.m_hotFolderMain.IsHotFolderUploading = true;
               // FileMove returns the file's new path in staging, or an empty value when the move
               // fails. The returned path, not the original name, is what gets uploaded and, on
               // FailureNextFile, moved back.
               string movedFile = connection.FileMove( moveFileName, moveFolder );

               try
               {
                  // ファイルを移動できなかった場合
                  if ( string.IsNullOrEmpty( movedFile ) )
                  {
                     // The continue runs inside the try block, so the finally block still clears
                     // the uploading flag before the next file.
                     continue;
                  }

                  // An upload that fails with FailureEndUpload leaves the file in staging. The
                  // next pass's first loop therefore picks it up before any new source files.
                  result = fileUpload( connection, movedFile, errorFolder );
               }
               finally
               {
                  this.m_hotFolderMain.IsHotFolderUploading = false;
               }

               // アップロードを中止する場合
               if ( result.Equals( DtHFUploadResult.FailureEndUpload ) )
               {
                  // The rest of the source folder is left untouched; those files are handled on a
                  // later pass.
                  return;
               }
               else if ( result.Equals( DtHFUploadResult.FailureNextFile ) )
               {
                  // Only files taken from the source folder are moved back on FailureNextFile, so they are
                  // picked up again on a later pass. Files that fail in the staging loop above
                  // stay in the staging folder.
                  isMessage = true;
                  // ファイルを取込元フォルダへ戻す
                  connection.FileMove( movedFile, this.m_sourceFolder );
               }
            }

            // ファイル種別登録失敗メッセージ出力
            if ( isMessage )
            {
               // Reached only when both loops finish without a shutdown request or
               // FailureEndUpload, so the summary appears at most once per pass.
               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_912_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
            }
         }
         catch ( UnauthorizedAccessException ex )
         {
            // Exceptions reaching these handlers come from listing folders, the mutex, file moves,
            // read-only removal or check-in, because unitUpload already converts upload exceptions
            // into results. An access denial is the only case here that leaves the watch status
            // unchanged.
            s_logger.LogErrorException( ex );
            string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_903_E ) };
            CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_BRW_0001, args );
         }
         catch ( IOException ex )
         {
            // From here down, each handler marks the folder's watch status invalid before showing
            // a message; only the error-code property differs between them.
            s_logger.LogErrorException( ex );

            // 監視状態を不正に設定します
            CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

            string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_907_E ) };
            CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_BRW_0001, args );
         }
         catch ( ApplicationException ex )
         {
            s_logger.LogErrorException( ex );

            // 監視状態を不正に設定します
            CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

            string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_908_E ) };
            CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_BRW_0001, args );
         }
         catch ( ArgumentException ex )
         {
            s_logger.LogErrorException( ex );

            // 監視状態を不正に設定します
            CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

            string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_909_E ) };
            CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_BRW_0001, args );
         }
         catch ( InvalidOperationException ex )
         {
            s_logger.LogErrorException( ex );

            // 監視状態を不正に設定します
            CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

            string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_910_E ) };
            CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_BRW_0001, args );
         }
         catch ( AbandonedMutexException ex )
         {
            s_logger.LogErrorException( ex );

            // 監視状態を不正に設定します
            CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

            string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_911_E ) };
            CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_BRW_0001, args );
         }
         finally
         {
            // The connection is closed before the mutex wrapper is disposed, and this also happens
            // after a shutdown return or a FailureEndUpload return from inside either loop.
            if ( connection != null )
               connection.Disconnect();
            nameMutex.Dispose();
            s_logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "WatchUnit" ) );
         }
      }

      /// <summary>
      /// ファイルをアップロードする
      /// </summary>
      /// <param name="i_autoImport">自動取込クラス</param>
      /// <param name="i_moveFileName">移動したファイルパス</param>
      /// <param name="i_errorFolderName">エラーフォルダ名</param>
      /// <returns>アップロードの結果</returns>
      private DtHFUploadResult fileUpload( CDtHotFolderAutoImport i_autoImport, string i_moveFileName, string i_errorFolderName )
      {
         // Assigned on every path that falls through to the final return. The early returns below
         // skip that line but still run the finally logging.
         DtHFUploadResult result;

         try
         {
            s_logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "fileUpload" ) );

            // 読み取り専用属性の削除を行う。失敗した場合は、処理を終了する。
            bool isRemoveReadonly = CDtBrowserUtility.RemoveReadonlyAttribute( i_moveFileName );
            // If the read-only attribute cannot be removed, the file is left in place and reported
            // as FailureNextFile rather than FailureEndUpload, so the caller carries on with the next file.
            if ( !isRemoveReadonly )
            {
               // Neither unitUpload nor check-in runs in this case, so the caller sees the same
               // result as a failed upload. In the source-folder loop, that moves the file back to
               // the source folder.
               return DtHFUploadResult.FailureNextFile;
            }

            // Any result other than Success is returned unchanged, with no check-in, and the file
            // is neither removed nor moved here.
            result = unitUpload( i_autoImport, i_moveFileName, i_errorFolderName );

            // 取込に成功している場合
            bool succeed = false;
            // Check-in runs only after a successful upload, and it receives the destination
            // folder, not the file path.
            if ( result.Equals( DtHFUploadResult.Success ) )
            {
               // チェックインを行う
               succeed = i_autoImport.AutoCheckin( this.m_destinationFolder );
            }
            else
            {
               // Example: a FailureEndUpload from unitUpload comes straight back here, so the
               // caller ends the whole pass without check-in, deletion or moving the file.
               return result;
            }

            // チェックインに成功している場合
            if ( succeed )
            {
               // ファイルを削除する
               i_autoImport.RemoveFile( i_moveFileName );
            }
            else
            {
               // ファイルをエラーフォルダへ移動する
               i_autoImport.FileMove( i_moveFileName, i_errorFolderName );
            }

            // Success is returned whether check-in succeeded or the file went to the error folder.
            // So a failed check-in neither stops the pass nor raises the summary message.
            result = DtHFUploadResult.Success;
         }
         finally
         {
            s_logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "fileUpload" ) );
         }

         // Either the early failure result from unitUpload, or Success after the file was deleted
         // or moved to the error folder.
         return result;
      }

      /// <summary>
      /// ファイルをアップロードする。
      /// </summary>
      /// <param name="i_autoImport">自動取込クラス</param>
      /// <param name="i_MoveFileName">移動したファイルパス</param>
      /// <param name="i_errorFolderName">エラーフォルダ名</param>
      /// <returns>アップロードの結果</returns>
      private DtHFUploadResult unitUpload( CDtHotFolderAutoImport i_autoImport, string i_MoveFileName, string i_errorFolderName )
      {
         // Set on every path, because each catch block below assigns it.
         DtHFUploadResult result;

         try
         {
            s_logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "unitUpload" ) );

            // Default result. Every exception from AutoUpload below is turned into FailureEndUpload, so
            // none escapes this method.
            result = DtHFUploadResult.Success;

            //自動取込クラスの自動アップロードメソッドを呼出し、レスポンスを受領する
            try
            {
               // When AutoUpload returns normally, its value, including FailureNextFile, passes
               // straight back to fileUpload with no extra handling.
               result = i_autoImport.AutoUpload( i_MoveFileName, this.m_destinationFolder, i_errorFolderName );
            }
            //エラー発生時のメッセージ出力        
            catch ( CDtDMSNotFoundException ex )
            {
               // Unlike most handlers here, a not-found error from the document store leaves the
               // watch status unchanged.
               s_logger.LogErrorException( ex );

               //プロパティファイルからメッセージ取得
               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.Code001 ) };
               //エラー表示
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtNetworkFolderUnReadyException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               //プロパティファイルからメッセージ取得
               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_018_E ) };
               //エラー表示
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0108, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtConnectFailedException ex )
            {
               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               // This handler writes no log entry. A return code other than the three listed cases
               // shows no message but still ends with FailureEndUpload below.
               switch ( ex._ReturnCode )
               {
                  // Each case builds its own message code and argument array inside braces, so the
                  // variable names can repeat across cases.
                  case ( int ) UploadFailedReason.ConnectionProcessFailed:
                     {
                        //プロパティファイルからメッセージ取得
                        string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_022_E ) };

                        string messageCode;
                        messageCode = CDtMessageCode.MG_HFM_0013;

                        CDtMessageBoxHelper.ShowMessageBox( false, messageCode, args );
                     }
                     break;
                  case ( int ) UploadFailedReason.ConnectionProcessCanceled:
                     {
                        //プロパティファイルからメッセージ取得
                        string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_032_E ) };

                        string messageCode = CDtMessageCode.MG_HFM_0014;

                        CDtMessageBoxHelper.ShowMessageBox( false, messageCode, args );
                     }
                     break;
                  // As in the unauthorized and access-denied handlers further down, the
                  // destination folder is the first argument for MG_HFM_0015.
                  case ( int ) UploadFailedReason.NoAuthority:
                     {
                        //プロパティファイルからメッセージ取得
                        string[] args = { m_destinationFolder, CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_042_E ) };

                        string messageCode = CDtMessageCode.MG_HFM_0015;

                        CDtMessageBoxHelper.ShowMessageBox( false, messageCode, args );
                     }
                     break;
               }
               // Set after the switch, so every connection failure stops the pass whatever its
               // return code.
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtUnauthorizedAccessException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               //プロパティファイルからメッセージ取得
               string[] args = { m_destinationFolder, CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_003_E ) };
               string messageCode = CDtMessageCode.MG_HFM_0015;
               CDtMessageBoxHelper.ShowMessageBox( false, messageCode, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtAccessDeniedException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               //プロパティファイルからメッセージ取得
               string[] args = { m_destinationFolder, CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_004_E ) };
               string messageCode = CDtMessageCode.MG_HFM_0015;
               CDtMessageBoxHelper.ShowMessageBox( false, messageCode, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtItemNotFoundException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_005_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0103, args );
               // The only handler that moves the file to the error folder. Because FailureEndUpload
               // follows, the caller returns without moving it back to the source folder.
               i_autoImport.FileMove( i_MoveFileName, i_errorFolderName );
               // The file is moved only after the watch status is marked invalid and the message
               // is shown.
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtArgumentException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_006_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtDMSArgumentException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_007_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtDuplicatedException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_008_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtInvalidLicenseException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_009_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( ThreadStartException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_012_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( OutOfMemoryException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_013_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtDataModifiedException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_014_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtDMSRequestEntityTooLargeException ex )
            {
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_015_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( IOException ex )
            {
               // An IOException caught here was raised by AutoUpload. The same exception type
               // raised elsewhere in the pass is handled by WatchUnit with a different error code.
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_016_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( CDtResourceThresholdException ex )
            {
               // A resource-threshold error leaves the watch status as it was, unlike most
               // handlers.
               s_logger.LogErrorException( ex );

               //プロパティファイルからメッセージ取得
               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_019_E ) };
               //エラー表示
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
            catch ( Exception ex )
            {
               // This catch-all comes last, so any exception type not listed above, including
               // ApplicationException or ArgumentException raised by AutoUpload, ends here with
               // error code 017.
               s_logger.LogErrorException( ex );

               // 監視状態を不正に設定します
               CDtHotFolderConstants.SetWatchStatus( this.m_sourceFolder, CDtHotFolderConstants.INVALID_WATCH_STATUS );

               string[] args = { CDtBrowserErrorCodeManager.Instance.GetProperty( CDtBrowserErrorCode.CO_BRW_017_E ) };
               CDtMessageBoxHelper.ShowMessageBox( false, CDtMessageCode.MG_FLV_0102, args );
               result = DtHFUploadResult.FailureEndUpload;
            }
         }
         finally
         {
            s_logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "unitUpload" ) );
         }

         // Never Success unless AutoUpload returned Success, because every catch block assigns
         // FailureEndUpload.
         return result;
      }

      /// <summary>
      /// エラー情報フォルダ名に変更する
      /// </summary>
      /// <param name="baseFolderName">取込元フォルダのフルパス</param>
      /// <returns>エラー情報フォルダのフルパス</returns>
      private static string changeToErrorFolder( string baseFolderName )
      {
         // Plain concatenation: an input such as C:\hf\ that already ends in a separator gets a
         // second one before the error-folder name.
         return baseFolderName + System.IO.Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.ERROR_FOLDER_NAME;
      }

      /// <summary>
      /// 移動待ちフォルダ名に変更する
      /// </summary>
      /// <param name="baseFoldereName">取込元フォルダのフルパス</param>
      /// <returns>移動待ちフォルダのフルパス</returns>
      private static string changeToMoveFolder( string baseFoldereName )
      {
         // Plain concatenation, as for the error folder. Both subfolders sit inside the source
         // folder itself.
         return baseFoldereName + System.IO.Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.MOVE_FOLDER_NAME;
      }
   }
}
