/*
 * Opens one or more files from a browser list on a background worker. The caller gives either a
 * list of items or a single location. DoFileOpenWorkEventHandler runs a fixed pipeline of virtual
 * hooks for each item: SetTargetViewItemInfo, PrepareFileOpen, GetDownloadReturnType, FileOpen,
 * then CompFileOpen. Any exception becomes a failure CDtResultData, and
 * WorkerRunWorkerCompletedEventHandler shows it to the user. Before an editor starts,
 * CancelPreview can send a touch cancel that pauses a preview; the flags it sets are later read by
 * startMonitor and by the completion handler, which restarts the preview download. ExecuteEditor
 * picks between the integrated editor executable and a default process launch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Input;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Output
{
   /// <summary>
   /// 出力系処理の親クラス
   /// </summary>
   [CLSCompliant(false)]
   public class CDtFileOpenCommandBase : CDtCommandBase, IDtFileOpenActionCommand, IDtSearchResultActionCommand
   {
      #region メンバー変数

      /// <summary>
      /// Items to open. When this is non-null, the worker handler loops over it and ignores
      /// m_fileItemLocation. Only the constructor assigns it.
      /// </summary>
      private IList<IDtViewItemInfo> m_targetViewItemInfoList;
      /// <summary>ファイルオープン種類</summary>
      private DtFileOpenType m_fileOpenType = DtFileOpenType.FromOtherApp;
      /// <summary>
      /// Starts as an empty string rather than null, so the single-location branch of the worker
      /// handler, which tests only for null, is reached when no list is given. EqualFileOpenTarget
      /// and CancelPreview treat an empty value as "use ViewItemInfo.Address instead".
      /// </summary>
      private string m_fileItemLocation = String.Empty;
      /// <summary>
      /// When this or m_binderEditorOpenable is true, ExecuteEditor launches the integrated editor
      /// executable instead of the default process start.
      /// </summary>
      private bool m_annotationEditorOpenable;
      private bool m_binderEditorOpenable;
      private DtCheckoutMode m_checkOutMode;
      /// <summary>
      /// The worker handler logs its Location after each successful open, so an override earlier in
      /// the pipeline is expected to have assigned it by then.
      /// </summary>
      private CDtFileItem m_fileItem;
      /// <summary>
      /// Set from cancelPreview's return value in CancelPreview. If it is true, startMonitor first
      /// runs CheckFileOpenable against the cabinet before launching.
      /// </summary>
      private bool m_isPreviewCancel;
      /// <summary>
      /// Copied from m_isPreviewCancel only in the touch-cancel branch of CancelPreview. The
      /// completion handler reads it to restart the preview through previewDownload.
      /// </summary>
      private bool m_isNeedPreviewDownload;
      /// <summary>
      /// Latest copy of the file item, fetched from the cabinet when possible. CancelPreview
      /// compares it with the cache data to decide whether a download is needed.
      /// </summary>
      private CDtFileItem m_tempFileItem;
      /// <summary>
      /// Recorded by cancelPreview so that previewDownload reopens the same kind of preview window
      /// that was paused.
      /// </summary>
      private DtPreviewWindow m_previewWindowType = DtPreviewWindow.None;

      #endregion

      #region プロパティ

      /// <summary>
      /// マウスカーソルを取得
      /// </summary>
      public override Cursor ExecutingMouseCursor
      {
         // A list with two or more items shows the wait cursor. A null list, an empty list or a
         // single item shows AppStarting; for example, Count == 1 gives AppStarting.
         get
         {
            if ( m_targetViewItemInfoList != null && m_targetViewItemInfoList.Count > 1 )
            {
               return Cursors.Wait;
            }
            else
            {
               return Cursors.AppStarting;
            }
         }
      }

      /// <summary>
      /// The item currently being processed. EqualFileOpenTarget and CancelPreview fall back to its
      /// Address when FileItemLocation is empty, and CancelPreview reads its IdLocation and
      /// FileLeafName for the cache lookup.
      /// </summary>
      internal IDtViewItemInfo ViewItemInfo
      {
         get;
         set;
      }

      /// <summary>
      /// Read-only view of the list passed to the constructor; there is no setter.
      /// </summary>
      internal IList<IDtViewItemInfo> TargetViewItemInfoList
      {
         get
         {
            return m_targetViewItemInfoList;
         }
      }

      /// <summary>
      /// ファイルオープン種類を取得または設定
      /// </summary>
      internal DtFileOpenType FileOpenType
      {
         get { return m_fileOpenType; }
         set { m_fileOpenType = value; }
      }

      /// <summary>
      /// アノテーションエディタを起動可能かどうか
      /// </summary>
      protected bool AnnotationEditorOpenable
      {
         get { return m_annotationEditorOpenable; }
         set { m_annotationEditorOpenable = value; }
      }

      /// <summary>
      /// バインダファイルを起動可能かどうか
      /// </summary>
      protected bool BinderEditorOpenable
      {
         get { return m_binderEditorOpenable; }
         set { m_binderEditorOpenable = value; }
      }

      /// <summary>
      /// チェックアウトされているかフラグ
      /// </summary>
      protected DtCheckoutMode CheckOutMode
      {
         get { return m_checkOutMode; }
         set { m_checkOutMode = value; }
      }

      /// <summary>
      /// FileItemの値
      /// </summary>
      protected CDtFileItem FileItem
      {
         get { return m_fileItem; }
         set { m_fileItem = value; }
      }

      /// <summary>
      /// ファイル項目が存在する場所フォルダまたはファイルへのパス
      /// </summary>
      public string FileItemLocation
      {
         // Target path used by StartAddressExpand, addressExpand, EqualFileOpenTarget and
         // CancelPreview. Setting it to null makes the worker handler skip both opening routes.
         get { return m_fileItemLocation; }
         set { m_fileItemLocation = value; }
      }

      /// <summary>
      /// プレビューが中止されたかを判定する値
      /// </summary>
      protected bool IsPreviewCancel
      {
         get { return m_isPreviewCancel; }
         set { m_isPreviewCancel = value; }
      }

      /// <summary>
      /// Exposes the item that CancelPreview fetched or refreshed for the cache comparison.
      /// </summary>
      protected CDtFileItem TempFileItem
      {
         get { return m_tempFileItem; }
         set { m_tempFileItem = value; }
      }

      /// <summary>
      /// UI agent resolved from the command parameter in the constructor. It supplies the
      /// dispatcher for Invoke and BeginInvoke, the owner window for message boxes, the preview
      /// helper and the file list helper.
      /// </summary>
      public CDtUIAgent ExecuteAgent
      {
         get;
         set;
      }

      #endregion

      #region 生成/消滅

      /// <summary>
      /// 初期化。
      /// </summary>
      /// <param name="i_logicViewModel">ロジックビューモデル。</param>
      /// <param name="i_commandParameter">コマンドパラメータ。</param>
      /// <param name="i_selectedtreeItem">選択ツリーアイテム。</param>
      /// <param name="i_targetViewItemInfoList">対象アイテムリスト。</param>
      protected CDtFileOpenCommandBase( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IList<IDtViewItemInfo> i_targetViewItemInfoList )
         : base( i_logicViewModel, i_commandParameter, i_selectedtreeItem )
      {
         // The end log sits in finally, so it is still written if the agent lookup throws.
         try
         {
            CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            m_targetViewItemInfoList = i_targetViewItemInfoList;
            // Uses LogicViewModel, which comes from the base class. In C# the base constructor has
            // already run before this body executes.
            ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm( LogicViewModel, i_commandParameter );
         }
         finally
         {
            CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
         }
      }

      #endregion

      #region 仮想メソッド

      /// <summary>
      /// Called once per list item, before PrepareFileOpen. The default ignores the item, so an
      /// override must store whatever the later hooks need.
      /// </summary>
      protected virtual void SetTargetViewItemInfo( IDtViewItemInfo i_viewItemInfo )
      { }

      /// <summary>
      /// ファイルオープン前準備処理
      /// </summary>
      /// <returns>処理結果</returns>
      protected virtual CDtResultData PrepareFileOpen()
      {
         // First pipeline step. The worker continues to the next step only if the returned Result
         // equals Success.
         return new CDtResultData();
      }

      /// <summary>
      /// ダウンロードするかどうかの確認
      /// </summary>
      /// <param name="io_resultData">処理結果を格納するパラメータ</param>
      /// <returns>確認結果</returns>
      protected virtual DtDownloadData GetDownloadReturnType( CDtResultData io_resultData ) 
      {
         // io_resultData is the same object that PrepareFileOpen returned. An override may mark it
         // failed, and the worker re-checks it after this call.
         return new DtDownloadData();
      }

      /// <summary>
      /// Runs only after FileOpen has succeeded for the current item.
      /// </summary>
      protected virtual void CompFileOpen()
      { }

      /// <summary>
      /// Receives the download decision from GetDownloadReturnType. Its result decides whether
      /// CompFileOpen runs.
      /// </summary>
      protected virtual CDtResultData FileOpen( DtDownloadData i_downloadReturnType )
      {
         return new CDtResultData();
      }

      protected virtual void StartAddressExpand()
      {
         // Without a location there is nothing to expand, so no command is queued.
         if ( String.IsNullOrEmpty(FileItemLocation))
         {
            return;
         }

         // BeginInvoke posts addressExpand to the UI dispatcher without waiting, so this method
         // returns before the expansion command is pushed.
         var expandCommand = new AddressExpandCommandDelegate( addressExpand );
         ExecuteAgent.BeginInvoke( expandCommand, System.Windows.Threading.DispatcherPriority.Normal );
      }

      /// <summary>
      /// ツリー展開を中止する
      /// </summary>
      public virtual void CancelAddressExpand()
      {

      }

      #endregion

      public bool EqualFileOpenTarget( string i_location )
      {
         // Null or empty input never matches.
         if ( String.IsNullOrEmpty(i_location))
         {
            return false;
         }

         // Compares against ViewItemInfo.Address only when no explicit location was set. The
         // comparison ignores case, so "C:\A.pdf" matches "c:\a.PDF". If both the location and
         // ViewItemInfo are empty or null, it falls through to a comparison with the empty string,
         // which returns false for any non-empty input.
         if ( String.IsNullOrEmpty(m_fileItemLocation) && ViewItemInfo != null )
         {
            return i_location.Equals(ViewItemInfo.Address, StringComparison.OrdinalIgnoreCase);
         }
         return i_location.Equals(m_fileItemLocation, StringComparison.OrdinalIgnoreCase);
      }

      #region 非同期実行処理関連

      /// <summary>
      /// 出力系処理の非同期実行処理を行う
      /// </summary>
      /// <param name="sender">イベントが発生したスレッド</param>
      /// <param name="e">DoWorkイベント引数</param>
      protected void DoFileOpenWorkEventHandler( object sender, DoWorkEventArgs e )
      {
         // Created up front so that the finally block always has a result to publish, even when an
         // exception is thrown before the first hook returns.
         var resultData = new CDtResultData();
         try
         {
            CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            if ( e == null )
            {
               e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e" );
            }

            // Two routes: the list route opens each item in turn, and the location route opens the
            // single FileItemLocation. The location route is used by the quick access tab.
            if ( TargetViewItemInfoList != null )
            {
               // forで回して複数開く
               foreach ( IDtViewItemInfo viewItemInfo in TargetViewItemInfoList )
               {
                  // Cancellation is checked only between items, so an item already in the pipeline
                  // finishes. The finally block then overwrites the result with a cancel result.
                  if ( Worker.CancellationPending )
                  {
                     // ユーザがキャンセルした場合
                     return;
                  }

                  SetTargetViewItemInfo( viewItemInfo );

                  // Any failed step returns at once, leaving the remaining items unopened. The
                  // failed resultData is still published through e.Result in finally.
                  resultData = PrepareFileOpen();
                  if ( !DtResultType.Success.Equals(resultData.Result) )
                  {
                     return;
                  }

                  var downloadReturnType = new DtDownloadData();
                  downloadReturnType = GetDownloadReturnType( resultData );

                  // Checked again because GetDownloadReturnType can mark the shared resultData as
                  // failed through its io_ parameter.
                  if ( !DtResultType.Success.Equals(resultData.Result) )
                  {
                     return;
                  }
                  // resultData is replaced here, so the published result for a successful run is
                  // the last item's FileOpen result.
                  resultData = FileOpen( downloadReturnType );
                  if ( !DtResultType.Success.Equals(resultData.Result) )
                  {
                     return;
                  }

                  CompFileOpen();

                  // Written at log level 15 after each successful open, with the opened location
                  // and the method name.
                  CDtDefines.Logger.LogComment( CIwLogLevel.LOG_LEVEL_15,
                                                "FileOpen:{0} at {1}",
                                                m_fileItem.Location,
                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
               }
            }
            else if ( m_fileItemLocation != null )
            {
               // ファイル項目出力（クイックアクセスタブ用）はこのルートを通る
               // ファイルオープン前準備
               resultData = PrepareFileOpen();
               // Same early-exit rule as the list route: the first non-Success result ends the
               // work.
               if ( !DtResultType.Success.Equals(resultData.Result) )
               {
                  return;
               }

               // ファイルオープンの前にダウンロード
               var downloadReturnType = new DtDownloadData();
               downloadReturnType = GetDownloadReturnType( resultData );

               if ( !DtResultType.Success.Equals(resultData.Result) )
               {
                  return;
               }
               resultData = FileOpen( downloadReturnType );
               if ( !DtResultType.Success.Equals(resultData.Result) )
               {
                  return;
               }

               CompFileOpen();

               CDtDefines.Logger.LogComment( CIwLogLevel.LOG_LEVEL_15,
                                             "FileOpen:{0} at {1}",
                                             m_fileItem.Location,
                                             MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
         }
         catch ( CDtInvalidItemNameException ex )
         {
            // Item name errors carry their own display message, which is passed through unchanged.
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = ex.DisplayMessageData;
         }
         catch ( CDtItemNotFoundException ex )
         {
            // Unlike most handlers, these cabinet-related ones leave ErrorType unset. The message
            // ID is chosen by a helper from the Cabinet and the exception.
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003( Cabinet, ex ), CDtBrowserErrorCodeManager.Instance.GetProperty( ex._ReturnCode ) );
            // キャビネットリストからのファイルアクセスエラー            
         }
         catch ( CDtUnauthorizedAccessException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );

            resultData.Result = DtResultType.Failure;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003( Cabinet, ex ), CDtBrowserErrorCodeManager.Instance.GetProperty( ex._ReturnCode ) );
            // アクセス不可です。
         }
         catch ( CDtCredentialException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003( Cabinet, ex ), CDtBrowserErrorCodeManager.Instance.GetProperty( ex._ReturnCode ) );
         }
         catch ( PathTooLongException ex )
         {
            // PathTooLongException and FileNotFoundException derive from IOException, so their
            // handlers must stay above the IOException one. Otherwise the C# compiler rejects them
            // as unreachable.
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty( "005" ) );
         }
         catch ( FileNotFoundException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003( Cabinet, ex ), CDtBrowserErrorCodeManager.Instance.GetProperty( "006" ) );
         }
         catch ( IOException ex )
         {
            // Any other I/O failure maps to a generic file message and code "003".
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty( "003" ) );
         }
         catch ( UnauthorizedAccessException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty( "004" ) );
         }
         catch ( CDtAccessDeniedException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( ex._ReturnCode ) );
         }
         catch ( CDtDMSArgumentException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0020", CDtBrowserErrorCodeManager.Instance.GetProperty( ex._ReturnCode ) );
         }
         catch ( CDtAddressMaxLengthOverException ex )
         {
            // This exception supplies a hexadecimal error code, so the code is looked up with
            // GetHexadecimalProperty instead of GetProperty.
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty( ex.HexadecimalErrorCode ) );
         }
         catch ( CDtDBLockedException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty( ex._ReturnCode ) );
         }
         catch ( CIwException ex )
         {
            // Remaining framework exceptions get their message from a common scenario helper that
            // takes the Cabinet into account.
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            CDtMessageDataCommon.SetScenarioCommonErrorMessage( ex, resultData, Cabinet );
         }
         catch ( WebException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            // The WebException helper fills in resultData itself, and Result is not set here.
            CDtExceptionUtility.SetErrorMessageCaseWebExcetion( ex, resultData );
         }
         catch ( Exception ex )
         {
            // Catch-all, so the worker never faults and the completion handler always receives a
            // CDtResultData.
            CDtDefines.Logger.LogErrorException( ex );
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) );
         }
         finally
         {
            // A pending cancellation overrides any outcome, including a success on the last item.
            if ( Worker.CancellationPending )
            {
               CDtCabinetUtility.SetCommandCanceledResultData( resultData );
            }
            // The drag-drop manager is told about the result on every exit path.
            CDtDragDropManager.GetInstance().CancelDragDrop( resultData );
            // This is the only place the result reaches the completion handler through
            // RunWorkerCompletedEventArgs.
            e.Result = resultData;
            CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result );
         }
      }

      /// <summary>
      /// 非同期処理実行後のコールバック処理
      /// </summary>
      /// <param name="sender">イベントが発生したスレッド</param>
      /// <param name="e">RunWorkerCompletedイベント引数</param>
      protected void WorkerRunWorkerCompletedEventHandler( object sender, RunWorkerCompletedEventArgs e )
      {
         try
         {
            CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            if ( e == null )
            {
               e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e" );
            }

            // The preview download restarts before the result is inspected, so a preview paused by
            // CancelPreview resumes even if opening failed.
            if ( m_isNeedPreviewDownload)
            {
               previewDownload();
            }

            // The result is produced by DoFileOpenWorkEventHandler, which always assigns a
            // CDtResultData in its finally block.
            var resultData = e.Result as CDtResultData;
            if ( DtResultType.Failure.Equals(resultData.Result) )
            {
               // IsAddressUpdate is a nullable flag, and only an explicit true takes this branch.
               // Resetting it to null makes the special handling apply once.
               if ( LogicViewModel.LogicStatus.IsAddressUpdate != null && LogicViewModel.LogicStatus.IsAddressUpdate == true )
               {
                  LogicViewModel.LogicStatus.IsAddressUpdate = null;

                  // 続行不能なメッセージまたは致命的なエラーメッセージの場合は履歴を残す。
                  if ( !CDtBrowserUtility.ContainsOutOfMemoryMessage( resultData.ErrorMessageData ) )
                  {
                     resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, CDtCabinetHelper.GetMessageId_MG_ADR_0003_OR_MG_ADR_0008( Cabinet ), CDtBrowserErrorCodeManager.Instance.GetProperty( "141" ) );
                     resultData.ErrorType = DtResultErrorType.Error;
                  }
                  CDtBrowserMessageBoxHelper.ShowMessageBox( ExecuteAgent.OwnerWindow, resultData.ErrorMessageData );

                  // After an address-driven failure, the file list is cleared so it does not show
                  // content for an address that could not be opened.
                  ExecuteAgent.FileListHelper.ClearFileListItems();
               }
               else
               {
                  CDtBrowserMessageBoxHelper.ShowMessageBox( ExecuteAgent.OwnerWindow, resultData.ErrorMessageData );
               }

               // Runs for every failure, whichever branch showed the message, so the address bar
               // history is updated consistently.
               CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem( LogicViewModel );
            }
         }
         finally
         {
            CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
         }
      }

      #endregion

      #region エディタ起動

      /// <summary>
      /// エディタを起動する
      /// </summary>
      /// <param name="i_processMonitorData">プロセスモニタに渡すパラメータ</param>
      /// <param name="i_resultDownload">プレビュー用の一時ダウンロードファイルか</param>
      /// <param name="i_fileItemLocation">エディタに渡すアイテムパス</param>
      /// <param name="i_isConnectLibrary">ライブラリ連携対象かどうか</param>
      /// <param name="i_processExitedHandler">プロセスの終了イベント</param>
      /// <returns>実行結果</returns>
      protected CDtResultData ExecuteEditor( CDtProcessMonitorData i_processMonitorData, DtDownloadData i_resultDownload, string i_fileItemLocation, bool i_isConnectLibrary, EventHandler i_processExitedHandler )
      {
         CDtResultData resultData = new CDtResultData();
         // The annotation flag is read from the field directly and the binder flag through its
         // property; both hold the same kind of value.
         if ( m_annotationEditorOpenable || BinderEditorOpenable )
         {
            resultData = openBinderOrAnnotationFile( "elroVo.Editor.Integrate.EditorProcess.exe", i_processMonitorData, i_resultDownload, i_fileItemLocation, i_isConnectLibrary, i_processExitedHandler );
         }
         else
         {
            // An empty editor path lets the process monitor use its default launch for the file.
            resultData = startMonitor( i_processMonitorData, i_resultDownload, i_processExitedHandler, string.Empty );
         }

         return resultData;
      }

      /// <summary>
      /// プレビューを中止する
      /// </summary>
      /// <returns>実行結果</returns>
      protected virtual CDtResultData CancelPreview()
      {
         var resultData = new CDtResultData();

         // In the Search browser with no search window open, nothing is cancelled and a default
         // result is returned.
         if ( DtBrowserType.Search.Equals(CommandParameter.BrowserType))
         {
            var browserAgent = LogicViewModel.GetTargetAgent( DtBrowserType.Search );
            if ( browserAgent == null || browserAgent.OwnerWindow == null )
            {
               // 該当ウインドウなしの場合はプレビューの中止は実行しない。
               return resultData;
            }
         }

         try
         {
            // Reset first so that a true value left over from an earlier call does not make
            // startMonitor run the openability check.
            m_isPreviewCancel = false;

            // Location resolution: FileItemLocation if set, otherwise ViewItemInfo.Address,
            // otherwise an empty string.
            var location = string.Empty;
            if ( !String.IsNullOrEmpty(FileItemLocation))
            {
               location = FileItemLocation;
            }
            else if(ViewItemInfo != null)
            {
               location = ViewItemInfo.Address;
            }

            // Only PDF and IWB files go through the editor and cache comparison. Other files skip
            // straight to the preview-download checks below.
            if ( (CDtBrowserCheckUtility.IsPdf( location ) || CDtBrowserCheckUtility.IsIwb( location )) )
            {
               bool isAnnotationEditor = AnnotationEditorOpenable;
               bool isBinderEditor = BinderEditorOpenable;

               // Flags set by the caller take precedence. Only a false flag is recomputed from the
               // open type and the file extension.
               if ( isAnnotationEditor == false )
               {
                  isAnnotationEditor = CanOpenAnnotationEditor( FileOpenType, location );
               }
               if ( isBinderEditor == false )
               {
                  isBinderEditor = CanOpenBinderEditor( location );
               }

               if ( isAnnotationEditor || isBinderEditor)
               {
                  // The as-cast gives null if the item is not a CDtFileItemWrapper. The cache
                  // managers receive it either way.
                  var fileItemWrapper = ViewItemInfo as CDtFileItemWrapper;

                  string tempFilePath = null;
                  if ( Cabinet != null && Cabinet.IsThereforeLibrary )
                  {
                     // 連携キャビネット内のローカルキャビネットファイルの取得
                     tempFilePath = CDtCategoryFileCacheManager.GetFileCachePath( fileItemWrapper, Cabinet );
                  }
                  else
                  {
                     // ローカルキャビネットのローカルキャビネットファイルの取得
                     tempFilePath = CDtCabinetFileCacheManager.GetFileCachePath( fileItemWrapper );
                  }

                  // Without a local cache path, the method returns without attempting any preview
                  // cancel.
                  if ( tempFilePath == null )
                  {
                     // 連携側のローカルキャビネットファイルの取得ができない場合
                     return resultData;
                  }
                  
                  //QA:5682_local対応：由来タブで連携先ライブラリのキャッシュファイルがない・もしくは新旧の条件が一致しない場合はライブラリからファイルをダウンロードする。
                  string cachepath = NavigationTreeItem.ViewItem.Address;
                  // Picks the cache folder key and the freshest file item. Search results use
                  // IdLocation for library items or the item's parent folder; other items use the
                  // navigation tree address.
                  if ( fileItemWrapper != null)
                  {
                     if ( fileItemWrapper.IsSearchResult )
                     {
                        if ( fileItemWrapper.IsThereforeItem )
                        {
                           cachepath = fileItemWrapper.IdLocation;
                        }
                        else
                        {
                           cachepath = CDtBrowserPathUtility.GetFolderPath( fileItemWrapper.Address, false );
                        }
                        
                        m_tempFileItem = fileItemWrapper.FileItem;
                        if ( Cabinet != null && Cabinet.ExtensionProperties != null && Cabinet.IsConnected )
                        {
                           try
                           {
                              // Asks the connected cabinet for current metadata. If the item is
                              // not found, the wrapper's own FileItem is kept.
                              var item = Cabinet.GetItem( Cabinet.ExtensionProperties, this.ThumbnailsRequest, fileItemWrapper.FileItem);
                              var tmpFileItem = item as CDtFileItem;
                              if ( tmpFileItem != null )
                              {
                                 m_tempFileItem = tmpFileItem;
                              }
                           }
                           catch ( CDtItemNotFoundException )
                           {
                              // 何もしない
                           }
                        }
                     }
                     else
                     {
                        // Items outside search results are refreshed through the auto check-in
                        // utility, which can also record problems in resultData.
                        m_tempFileItem = CDtAutoCheckInUtility.UpdateCheckoutItemStatus( Cabinet, NavigationTreeItem, fileItemWrapper.FileItem, 
                           this.ThumbnailsRequest, resultData, fileItemWrapper.GetEmphasis(), false );
                     }
                  }

                  // キャッシュファイルのファイルキャッシュ情報を取得する
                  // ・同じである場合ライブラリからファイルのダウンロードを行わずに、キャッシュファイルを表示する。
                  // ・相違がある（同じでない）場合ライブラリからファイルのダウンロードを行う。
                  CDtFileCacheData fileCache = null;
                  // Library cabinets look up the cache by IdLocation; others use the folder path
                  // chosen above.
                  if ( Cabinet != null && Cabinet.IsThereforeLibrary )
                  {
                     fileCache = CDtFileCacheManager.GetFileCacheData( ViewItemInfo.IdLocation, ViewItemInfo.FileLeafName, Cabinet.IsThereforeLibrary );
                  }
                  else
                  {
                     fileCache = CDtFileCacheManager.GetFileCacheData( cachepath, ViewItemInfo.FileLeafName, Cabinet.IsThereforeLibrary );
                  }

                  // Same modified time and size as the fresh item means the cached copy is
                  // current. The method returns without a touch cancel, and m_isPreviewCancel
                  // stays false.
                  if ( fileCache.EqualModifiedAndSize( m_tempFileItem ) )
                  {
                     //同じ場合はダウンロード不要なので取得処理を終了する。
                     return resultData;
                  }
               }
            }

            // When a preview download is not possible for this cabinet, the preview is still
            // cancelled. m_isNeedPreviewDownload is not set here, so no restart is requested.
            if ( !CDtPreviewCommon.CanPreviewDownload( Cabinet ) )
            {
               // 連携先が利用不可能な場合のみ
               var cancelPreviewDelegate = new CancelPreviewDelegate( cancelPreview );
               // Invoke runs cancelPreview synchronously on the UI thread and returns its bool
               // boxed as an object, which is unboxed here.
               m_isPreviewCancel = (bool)ExecuteAgent.Invoke( System.Windows.Threading.DispatcherPriority.Normal, cancelPreviewDelegate, location );

               return resultData;
            }

            // ローカルファイルはライブラリに touch コマンドを送信し、プレビュー中止を要求する
            if ( IsNeedTemporaryPreviewCancel( Cabinet, ViewItemInfo))
            {
               // プレビュー中止を試みる
               var cancelPreviewDelegate = new CancelPreviewDelegate( cancelPreview );
               // Temporary cancel: the touch is sent on the UI thread.
               m_isPreviewCancel = (bool)ExecuteAgent.Invoke( System.Windows.Threading.DispatcherPriority.Normal, cancelPreviewDelegate, location );

               // A successful temporary cancel makes the completion handler restart the preview
               // download.
               m_isNeedPreviewDownload = m_isPreviewCancel;
            }
         }
         catch ( CDtArgumentException ex )
         {
            // These handlers convert library errors into messages with codes 201 to 241. Only the
            // WebException handler also writes to the log.
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "201" ) );
         }
         catch ( CDtDMSNotFoundException ex )
         {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty( "211" ) );
         }
         catch ( CDtItemNotFoundException ex )
         {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003( ViewItemInfo ), CDtBrowserErrorCodeManager.Instance.GetProperty( "221" ) );
         }
         catch ( CDtUnauthorizedAccessException ex )
         {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001( Cabinet ), CDtBrowserErrorCodeManager.Instance.GetProperty( "231" ) );
         }
         catch ( WebException ex )
         {
            CDtDefines.Logger.LogErrorException( ex );
            CDtExceptionUtility.SetErrorMessageCaseWebExcetion( ex, resultData );
         }
         catch ( CDtDMSException ex )
         {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( "241" ) );
         }
         // Errors are reported through the returned result, not thrown. Callers have to inspect
         // Result themselves.
         return resultData;
      }

      /// <summary>
      /// アノテーションエディタを起動可能かどうか
      /// </summary>
      /// <param name="i_fileOpenType">ブラウザ起動かどうかの判定</param>
      /// <param name="i_filePath">表示するファイルパス</param>
      /// <returns>アノテーションエディタを起動可能かどうか</returns>
      protected static bool CanOpenAnnotationEditor( DtFileOpenType i_fileOpenType, string i_filePath )
      {
         // Returns false whenever the file was opened as a PDF or IWB from the browser. Otherwise
         // it returns true only for a PDF when the system setting selects the annotation editor;
         // for example, "a.pdf" with the application setting gives false.
         bool annotationEditorOpenable = false;
         if (!DtFileOpenType.FromBrowserOpenPdf.Equals( i_fileOpenType ) && !DtFileOpenType.FromBrowserOpenIwb.Equals( i_fileOpenType ))
         {
            var openPdfType = DtOpenPdfType.DtOpenPdfApplication;
            try
            {
               // A FormatException from an invalid setting value falls back to opening the PDF in
               // an application.
               openPdfType = CDtUserSettings.SystemSettingXmlDocument.OpenPdfType;
            }
            catch ( FormatException )
            {
               // 不正な設定値時は既定値で動作させる。
               openPdfType = DtOpenPdfType.DtOpenPdfApplication;
            }

            if ( CDtBrowserCheckUtility.IsPdf( i_filePath ) && DtOpenPdfType.DtOpenPdfAnnotation.Equals( openPdfType ) )
            {
               annotationEditorOpenable = true;
            }
         }
         return annotationEditorOpenable;
      }

      /// <summary>
      /// バインダエディタを起動可能かどうか
      /// </summary>
      /// <param name="i_filePath">ファイルパス</param>
      /// <returns>バインダエディタを起動可能ならtrue。起動不可ならfalse。</returns>
      protected static bool CanOpenBinderEditor( string i_filePath )
      {
         // Binder support depends only on the IWB file type check.
         return CDtBrowserCheckUtility.IsIwb( i_filePath );
      }

      /// <summary>
      /// キャビネットデータを設定する
      /// </summary>
      /// <param name="i_rootPath">ルートアドレス</param>
      /// <param name="i_fileItemLocation">対象パス</param>
      /// <returns>処理結果</returns>
      protected CDtResultData SetCabinetData( string i_rootPath, string i_fileItemLocation )
      {
         CDtResultData resultData = new CDtResultData();

         //キャビネットの項目リスト取得処理
         CDtResultData cabinetResultData = new CDtResultData();
         // The list-fetch outcome is written into cabinetResultData rather than thrown.
         var cabinet = CDtCabinetGetListCommon.GetCabinetData( i_rootPath, i_fileItemLocation, LogicViewModel, cabinetResultData );

         // 取得失敗の場合、終了。
         if ( cabinetResultData.Result == DtResultType.Cancel || cabinetResultData.Result == DtResultType.Failure )
         {
            resultData.SetResultData( cabinetResultData );
            return resultData;
         }

         // A null cabinet leaves the current Cabinet unchanged instead of clearing it.
         if ( cabinet != null )
         {
            Cabinet = cabinet;
         }

         return resultData;
      }

      /// <summary>
      /// IWEまたはIWR起動の確認
      /// </summary>
      /// <param name="i_checkFile">IWEまたはIWRチェック</param>
      /// <returns>IWEまたはIWRの場合:処理結果を返却。</returns>
      protected static CDtResultData CheckFileOpen( string i_checkFile )
      {
         var resultData = new CDtResultData();

         //IWEファイル、IWRファイルはスキップして起動しない。
         if ( CDtBrowserCheckUtility.IsIwe( i_checkFile ) )
         {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0271", CDtBrowserErrorCodeManager.Instance.GetProperty( "011" ) ); ;
         }
         else if ( CDtBrowserCheckUtility.IsIwr( i_checkFile ) )
         {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0332", CDtBrowserErrorCodeManager.Instance.GetProperty( "251" ) );
         }

         return resultData;
      }

      /// <summary>
      /// エディタを起動してバインダファイルまたは注釈付きファイルを表示する。
      /// </summary>
      /// <param name="i_applicationName">エディタ起動アプリケーション名</param>
      /// <param name="i_processMonitorData">エディタが起動した際に渡すデータ</param>
      /// <param name="i_resultDownload">プレビュー用の一時ダウンロードファイルか</param>
      /// <param name="i_fileItemLocation">エディタに渡すアイテムパス</param>
      /// <param name="i_isConnectLibrary">ライブラリ連携対象かどうか</param>
      /// <param name="i_processExitedHandler">プロセスの終了イベント</param>
      /// <returns>処理結果</returns>
      protected CDtResultData openBinderOrAnnotationFile( string i_applicationName, CDtProcessMonitorData i_processMonitorData, DtDownloadData i_resultDownload, string i_fileItemLocation, bool i_isConnectLibrary, EventHandler i_processExitedHandler )
      {
         CDtResultData resultData = new CDtResultData();

         try
         {
            CDtDefines.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            if ( i_processMonitorData == null )
            {
               i_processMonitorData = CDtBrowserUtility.ValidateArgument<CDtProcessMonitorData>(i_processMonitorData, "i_processMonitorData" );
            }

            // Plain string concatenation, so InstallPath must already end with a directory
            // separator for File.Exists to find the executable.
            var appPath = CDtBrowserApplicationPathManager.InstallPath + i_applicationName;
            // If the editor executable is missing, a failure result is returned without starting a
            // process.
            if ( !File.Exists(appPath) )
            {
               resultData.Result = DtResultType.Failure;
               resultData.ErrorType = DtResultErrorType.Error;
               resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_OTB_0068", CDtBrowserErrorCodeManager.Instance.GetProperty( "012" ) );
               return resultData;
            }

            string faxAddress = null;
            // A fax reply address is built as XML only for a cabinet-backed file linked to the
            // library. It wraps the monitored file in a one-item list for the helper.
            if ( Cabinet != null && i_isConnectLibrary )
            {
               IList<IDtViewItemInfo> targetViewItemInfo = new Collection<IDtViewItemInfo>();
               targetViewItemInfo.Add( CDtFileItemWrapper.CreateInstance( i_processMonitorData.FileItem, Cabinet ) );
               faxAddress = CDtReplyNumberCommon.CreateReplyNumberXml( Cabinet, LogicViewModel.CabinetPlugInDataManager, targetViewItemInfo, LogicViewModel, string.Empty, false, false, null );
            }

            string openParameter = null;
            if ( !string.IsNullOrEmpty( faxAddress ) )
            {
               // Argument string built in order: /faxaddress, /librarypath, /search. A null
               // openParameter plus a string gives that string, so with no fax address and
               // location X the result is /librarypath "X" with a leading space.
               openParameter = " /faxaddress" + " \"" + faxAddress + "\"";
               i_processMonitorData.FaxAddress = faxAddress;
            }

            if ( !String.IsNullOrEmpty(i_fileItemLocation) )
            {
               openParameter = openParameter + " /librarypath \"" + i_fileItemLocation + "\"";
            }

            // A search term is passed only to the annotation editor, and only when it is launched
            // from the Search browser.
            if ( !string.IsNullOrEmpty( i_applicationName ) && m_annotationEditorOpenable && ExecuteAgent.Browser != null )
            {
               if ( DtBrowserType.Search.Equals(ExecuteAgent.Browser.Type))
               {
                  var searchWord = CDtLogicViewModel.Listener.EasySearchKeyword;
                  if ( !string.IsNullOrEmpty( searchWord ) )
                  {
                     // The term is percent-escaped, so a space becomes %20, which keeps quotes and
                     // spaces from breaking the argument. The unescaped word is stored separately
                     // in the monitor data.
                     string escapedSearchWord = Uri.EscapeDataString( searchWord );
                     openParameter = openParameter + " /search \"" + escapedSearchWord + "\"";
                     i_processMonitorData.AnnotationEditorEasySearchWord = searchWord;
                  }
               }
            }

            CDtDefines.Logger.LogWarning( "StartProcessArgument:{0} at {1}", openParameter, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            // The assembled arguments reach the editor through the monitor data, not through a
            // separate parameter.
            i_processMonitorData.OtherArguments = openParameter;

            resultData = startMonitor( i_processMonitorData, i_resultDownload, i_processExitedHandler, appPath );

            return resultData;
         }
         finally
         {
            CDtDefines.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result );
         }
      }

      private CDtResultData startMonitor(CDtProcessMonitorData i_processMonitorData, DtDownloadData i_resultDownload, EventHandler i_processExitedHandler, string i_editorPath )
      {
         var resultData = new CDtResultData();
         // The exit handler is attached before the process starts, so an early exit is still
         // reported.
         var processMonitor = new CDtProcessMonitor( LogicViewModel, i_processMonitorData );
         if ( i_processExitedHandler != null )
         {
            processMonitor.ProcessExited += i_processExitedHandler;
         }

         try
         {
            // Runs only when this instance's CancelPreview has already sent a touch cancel. If
            // CancelPreview was not called first, the check is skipped.
            if ( m_isPreviewCancel )
            {
               // プレビュー中止（touch送信）済みの場合は、ライブラリにアクセスして接続可否判定を行う。
               // また、ファイルチェックアウト済（ライブラリ自動更新モードON）の場合は、自動チェックインを行う。
               CDtCabinetCheckCommon.CheckFileOpenable( i_processMonitorData.FilePath, Cabinet );
            }

            // i_resultDownload.IsExist and the annotation flag are passed to the monitor together
            // with the editor path. An empty path means the default launch.
            resultData = processMonitor.StartMonitor( i_editorPath, i_resultDownload.IsExist, m_annotationEditorOpenable );
         }
         catch ( Win32Exception ex )
         {
            CDtDefines.Logger.LogError( "Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode );

            // 1223 is the Win32 code for an operation cancelled by the user. It is reported as
            // Cancel instead of an error message.
            if ( ex.NativeErrorCode == 1223 ) //キャンセルエラー
            {
               resultData.Result = DtResultType.Cancel;
            }
            else
            {
               resultData.Result = DtResultType.Failure;
               resultData.ErrorType = DtResultErrorType.Error;
               resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0320", CDtBrowserErrorCodeManager.Instance.GetProperty( "013" ) );
            }
         }

         return resultData;
      }

      #endregion

      #region 内部メソッド

      /// <summary>
      /// Parameterless delegate used to marshal addressExpand onto the UI dispatcher.
      /// </summary>
      private delegate void AddressExpandCommandDelegate();

      /// <summary>
      /// ツリー展開コマンド起動処理
      /// </summary>
      private void addressExpand()
      {
         // Builds a NavigationExpand command parameter derived from this command's parameter.
         // decodePara is positional: parameter, tree item, null, target path.
         var commandParameter = CDtLogicViewModelUtility.CreateCommandParameter( CommandParameter, DtCommandId.NavigationExpand, false );
         var decodePara = new object[] { commandParameter, NavigationTreeItem, null, FileItemLocation };

         IDtActionCommandInvokable addressExpandCommand = LogicViewModel.GetActionCommand( DTActionCommandType.AddressExpandCommand, decodePara );

         // Pending list-fetch commands are cancelled before the expansion is pushed, so they do
         // not run after it and overwrite its result.
         LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand( CDtActionCommandInvokerUtility.ListGetActionCommandTypes, null );
         LogicViewModel.ActionCommandInvoker.PushActionCommand( addressExpandCommand );
      }

      private delegate void PreviewDownloadFileCommandDelegate();

      protected delegate void SetPropertyPaneItemsControlDelegate();

      protected delegate bool CancelPreviewDelegate( string i_address );
      /// <summary>
      /// Runs on the UI thread through Invoke. It first records which preview window shows the
      /// address.
      /// </summary>
      private bool cancelPreview( string i_address )
      {
         m_previewWindowType = ExecuteAgent.PreviewHelper.GetPreviewWindowType( i_address );
         // With no preview window, a preview that is still loading is cancelled instead. Failures
         // there are only logged, so the touch cancel below still runs.
         if(m_previewWindowType == DtPreviewWindow.None)
         {
            try
            {
               CDtOutputCommandUtility.CancelPreviewForPreviewLoading( LogicViewModel, i_address );
            }
            catch ( Exception ex)
            {
               CDtDefines.Logger.LogError("cancelPreview failed:{0} message={1}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ex.Message );
            }
         }

         // The return value is whether the touch cancel succeeded, which CancelPreview stores in
         // m_isPreviewCancel.
         return CDtPreviewCommon.CancelPreview( LogicViewModel, ExecuteAgent, DtPreviewCancelType.Touch, m_previewWindowType );
      }

      private void previewDownload(  )
      {
         // The download is pushed only if a handler is registered. The list {0} is passed as the
         // indices argument.
         if ( LogicViewModel.PushPreviewDownloadCommandDelegate != null)
         {
            LogicViewModel.PushPreviewDownloadCommandDelegate(LogicViewModel, CommandParameter, m_previewWindowType, new List<int>() { 0 } );
         }
      }
      #endregion

      #region 内部メソッド

      /// <summary>
      /// Touch送信による一時プレビュー中止が必要と想定するか。
      /// </summary>
      /// <remarks>
      /// 必要な要件：
      /// ローカルキャビネット->online上のドキュメントをA2にドラッグ
      /// ローカルキャビネットにダウンロード時に3Pプレビューを中止し、ダウンロード完了後にプレビューを再開させる必要がある。
      /// </remarks>
      /// <param name="i_cabinet">表示対象の選択キャビネット</param>
      /// <param name="i_viewItemInfo">表示対象のファイル</param>
      /// <returns>一時プレビュー中止必要か</returns>
      internal static bool IsNeedTemporaryPreviewCancel( CDtCabinet i_cabinet, IDtViewItemInfo i_viewItemInfo )
      {
         // A missing cabinet or item means no temporary cancel is needed.
         if ( i_cabinet == null || i_viewItemInfo == null )
         {
            // i_viewItemInfo がnullになることはないが安全性確保のため
            return false;
         }

         // Stays false unless the cabinet and cache checks below show that the cached copy is out
         // of date.
         var isNeedTemporary = false;

         // ファイルキャッシュ状況を把握する
         CDtFileCacheData fileCache = CDtFileCacheManager.GetFileCacheData( i_viewItemInfo.Address, i_cabinet.IsThereforeLibrary, i_cabinet.Address );
         // Only CDtFileItemWrapper items carry the FileItem needed for the size and time
         // comparison; any other item type gives false.
         var fileItem = i_viewItemInfo as CDtFileItemWrapper;

         // Returns true only for a cabinet that accepts location sharing with a wrapper item whose
         // file is cached but differs from the network copy. For example, a cached file with a
         // different size gives true, and an uncached file gives false.
         if ( i_cabinet.AcceptLocationSharing && fileItem != null)
         {
            // 更新日時・サイズの一致を判定

            // ・ネットワーク（SharePLUS 含む）から、表示する選択キャビネットと同一の File NO 高速化ファイルが存在していて且つ
            //    アクセス権が付与されていて且つ
            //    更新日時とサイズが、ネットワークから取得したファイルの情報と異なる 場合は、一時プレビュー中止を行う。
            if ( fileCache.IsFileCached && !fileCache.EqualModifiedAndSize( fileItem.FileItem ) )
            {
               isNeedTemporary = true;
            }
         }

         return isNeedTemporary;
      }

      #endregion
   }
}
