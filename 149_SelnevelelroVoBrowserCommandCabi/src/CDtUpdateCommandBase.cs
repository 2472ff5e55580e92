/*
 * Base class for commands that change cabinet documents directly, running a fixed sequence on a
 * background worker and reporting the outcome in a CDtResultData. Execute syncs custom sort and
 * starts the worker. DoPropertyUpdateWorkEventHandler then calls the virtual FileCheckOut,
 * CreateItemPropertyList, MainUpdate and CompUpdate in that order, stopping at the first
 * non-Success result. Subclasses can call the protected CheckOut, CheckInFile, UndoCheckOut and
 * property-update helpers, which turn most exceptions into failure results carrying message IDs.
 * UpdateFileItemStatus refetches a changed file and pushes it into the browser list and the
 * search-result pane.
 */
using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Automation;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.Utility;
using System.Net;
using System.IO;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
using CDtDateTimeRangeOverException = Selnevel.elroVo.Browser.Common.CDtDateTimeRangeOverException;
using CDtNumberDigitOverException = Selnevel.elroVo.Browser.Common.CDtNumberDigitOverException;
using CDtNumberRangeOverException = Selnevel.elroVo.Browser.Common.CDtNumberRangeOverException;
using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;
using CDtTextRangeOverException = Selnevel.elroVo.Browser.Common.CDtTextRangeOverException;
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 直接更新系のコマンドの共通クラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtUpdateCommandBase : ViewModel.Logic.CDtCommandBase, 
        ViewModel.Logic.IDtSearchResultActionCommand, IDisposable
    {
        #region メンバ変数
        // AutoResetEventオブジェクト
        private AutoResetEvent m_resetEvent = new AutoResetEvent(false);
        // Updateフラグ
        private bool m_isUpdate = true;
        //単数・複数ファイルの更新を行うか否かを判定するフラグ
        private bool m_isExtensionChanged = false;
        // プロパティ設定値格納先
        private IList<CDtItemProperty> m_properties = new List<CDtItemProperty>();
        // チェックアウト時のバージョン種別
        private DMS.DtVersionType m_versionType =DMS.DtVersionType.OVERWRITE;
        #endregion

        #region プロパティ
        /// <summary>
        /// コマンドの実行カーソルを取得する
        /// </summary>
        public override System.Windows.Input.Cursor ExecutingMouseCursor
        {
            // Reports Cursors.Wait as this command's cursor; the work itself keeps running on the
            // background worker after Execute has returned.
            get { return Cursors.Wait; }
        }
        /// <summary>
        /// AutoResetEventオブジェクトを取得する
        /// </summary>
        protected AutoResetEvent ResetEvent
        {
            // Exposes the event that Wait polls. It starts unsignalled, so Wait blocks until
            // something calls Set on it. Because it is an AutoResetEvent, one successful wait
            // consumes the signal and a second Wait blocks again.
            get { return m_resetEvent; }
        }
        /// <summary>
        /// Updateフラグを設定/取得する
        /// </summary>
        protected bool IsUpdate
        {
            // Read by DoPropertyUpdateWorkEventHandler right after FileCheckOut. When it is false
            // the handler returns before building properties or calling MainUpdate, even if
            // check-out succeeded. It defaults to true.
            get { return m_isUpdate; }
            set { m_isUpdate = value; }
        }
        /// <summary>
        /// プロパティ設定値格納先を取得する
        /// </summary>
        protected IList<CDtItemProperty> Properties
        {
            // Returns the current list object. InitializeProperties swaps in a new empty list, so
            // a reference obtained before that call keeps pointing at the old list and its items.
            get { return m_properties; }
        }
        /// <summary>
        /// 実行対象のUIエージェントを設定/取得する
        /// </summary>
        public ViewModel.Common.CDtUIAgent ExecuteAgent
        {
            // Set by the parameterised constructor from the command parameter; the parameterless
            // constructor leaves it null. ShowCheckInDialog invokes the dialog through this agent,
            // and Execute passes it to the custom-sort sync.
            get; set;
        }
        /// <summary>
        /// 単数・複数ファイルの更新を行うか否かを判定するフラグを設定/取得する
        /// </summary>
        protected bool IsExtensionChanged
        {
            get { return m_isExtensionChanged; }
            set { m_isExtensionChanged = value; }
        }
        /// <summary>
        /// チェックアウト時のバージョン種別を設定/取得する
        /// </summary>
        protected DMS.DtVersionType VersionType
        {
            // Read by CheckInFile. It defaults to OVERWRITE when no subclass sets it.
            get { return m_versionType; }
            set { m_versionType = value; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 直接更新系のコマンドの共通クラスのコンストラクタ
        /// </summary>
        protected CDtUpdateCommandBase()
            : base()
        {
        }
        /// <summary>
        /// 直接更新系のコマンドの共通クラスのコンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">主機能のViewModel</param>
        /// <param name="i_commandParameter">CommandParameter</param>
        /// <param name="i_selectedtreeItem">処理対象オブジェクト</param>
        protected CDtUpdateCommandBase(ViewModel.Logic.CDtLogicViewModel i_logicViewModel, ViewModel.Common.CDtCommandParameter i_commandParameter, ViewModel.Common.CDtTreeItemViewModel i_selectedtreeItem)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
        {
            // Resolves the UI agent the command runs against from the logic view model and the
            // command parameter. The base constructor has already run before this line, so any
            // state it set from i_logicViewModel is available here.
            this.ExecuteAgent = ViewModel.Logic.CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
        }
        #endregion

        #region メソッド
        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            // Logs entry and exit around a short synchronous part. The finally block writes the
            // end log even if the sort sync or the worker start throws, but the exception still
            // reaches the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                //カスタムソート情報を反映
                Browser.ViewModel.Logic.CDtItemSortCommon.SyncCustomSort(this.ExecuteAgent, this.NavigationTreeItem);
                // Starts the background work and returns at once, so Execute's end log is written
                // before the update has run. The outcome arrives through the worker's result, not
                // through Execute.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// 処理の終了待機を行う。
        /// </summary>
        public void Wait()
        {
            // Polls in 100 ms slices instead of blocking outright, pumping the UI message queue
            // with DoEvents between slices so a caller on the UI thread does not freeze it. For
            // example, a run that finishes after 350 ms makes about four WaitOne calls, three of
            // which time out, before the loop ends.
            while (!this.m_resetEvent.WaitOne(100))
            {
                CDtBrowserUtility.DoEvents();
            }
        }

        /// <summary>
        /// このインスタンスが使用するリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Follows the standard dispose pattern: the AutoResetEvent is released through
            // Dispose(true), and SuppressFinalize tells the runtime that no finalizer run is
            // needed for this object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// プロパティ更新処理メソッド
        /// </summary>
        /// <param name="sender">イベントセンダー</param>
        /// <param name="e">Do処理イベントアーギュメント</param>
        protected virtual void DoPropertyUpdateWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // Created up front so the catch and finally blocks always have an object to fill, even
            // when FileCheckOut itself throws. Each step below reassigns it, so after a later
            // exception the error fields are written onto the result returned by the most recent
            // step. For example, if CompUpdate throws, the error lands on MainUpdate's object.
            CDtResultData resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DoPropertyUpdateWorkEventHandler"));

                resultData = this.FileCheckOut();
                // Stops after check-out when it did not report Success or when IsUpdate was
                // cleared. The early return still passes through finally, so the check-out result,
                // or the cancelled result, becomes e.Result.
                if (DtResultType.Success.Equals(resultData.Result) == false || this.m_isUpdate == false)
                {
                    return;
                }

                // The property list is built only after a successful check-out and before
                // MainUpdate, so anything stored in Properties here is ready when MainUpdate runs.
                this.CreateItemPropertyList();
                resultData = this.MainUpdate();
                if (DtResultType.Success.Equals(resultData.Result) == false)
                {
                    return;
                }

                // CompUpdate runs only when MainUpdate reported Success. Its result is the last
                // assignment and becomes the worker result unless an exception or a cancellation
                // overrides it.
                resultData = this.CompUpdate();
            }


            catch (CDtDMSArgumentException ex) // 入力値不正(引数不正などクライアント起因) ※品位モニタリング対応
            {
                // Catch clauses are tried from top to bottom, so each specific DMS exception here
                // is matched before the general CDtDMSException clause further down.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // The displayed error code is looked up from the exception's own return code
                // through CDtBrowserErrorCodeManager and passed as a message argument together
                // with the message ID.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // 捜し物が無い(メタデータを捜しに行ったら無かった、Cabinetを捜しに行っても無かった)
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // 指定したアイテムが無い
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // The message ID for a missing item is not fixed: a helper picks one of the two
                // IDs named in its method name, depending on this.Cabinet.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // アクセス権なし
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // データベースが使用中
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // A locked database is typed Error, unlike the other DMS errors handled here.
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // データベースのリソースが不足
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // DMS関連その他の例外
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorId = string.Empty;
                // Splits the general DMS case in two. When IsNotCheckoutError recognises the
                // exception, MG_FLV_0248 is used; otherwise the generic MG_FLV_0019 is used. This
                // clause only sees DMS exceptions that none of the clauses above matched.
                if (CDtExceptionUtility.IsNotCheckoutError(ex))
                {
                    errorId = "MG_FLV_0248";
                }
                else
                {
                    errorId = "MG_FLV_0019";
                }

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, errorId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            // 通信系エラー
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // For network failures a shared helper fills in the Result and the message, so
                // unlike the other clauses this one sets no fields directly.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }

            // JE1 ファイル更新系コマンドで起きうるその他の例外 (例えばサーバーロガーエラーなど)
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // Last-resort clause for any other exception. The fixed code "001" is looked up
                // instead of a return code because a general Exception carries no _ReturnCode.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // Cancellation is checked after every path, success or failure, and a helper marks
                // resultData as cancelled. A cancel requested during CompUpdate therefore still
                // shows in the result.
                if (this.Worker.CancellationPending)
                {
                    ViewModel.Logic.CDtCabinetUtility.SetCommandCanceledResultData(resultData);
                }

                // The event args are checked only when they are null; ValidateArgument is reached
                // in that case alone, and its outcome decides whether e.Result can be assigned.
                e = e ?? CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                e.Result = resultData;

                // Logs the final Result after any cancellation marking, so the log shows what the
                // worker actually hands back.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DoPropertyUpdateWorkEventHandler"), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// プログレスバー更新メソッド
        /// </summary>
        /// <param name="sender">イベントセンダー</param>
        /// <param name="e">進捗通知イベントアーギュメント</param>
        protected virtual void WorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            //特になし
        }

        /// <summary>
        /// 終了処理メソッド
        /// </summary>
        /// <param name="sender">イベントセンダー</param>
        /// <param name="e">完了イベントアーギュメント</param>
        protected virtual void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            //特になし
        }

        /// <summary>
        /// ファイルのチェックアウト処理
        /// </summary>
        /// <returns>チェックアウト結果</returns>
        protected virtual CDtResultData FileCheckOut()
        {
            // The default check-out step does nothing and returns a new CDtResultData. Whether the
            // sequence continues then depends on that type's default Result, so a subclass needing
            // a real check-out overrides this.
            return new CDtResultData();
        }

        /// <summary>
        /// 主機能メソッド
        /// </summary>
        /// <returns>主機能処理結果</returns>
        protected virtual CDtResultData MainUpdate()
        {
            // The default main step returns a fresh result with no work done. Subclasses put the
            // actual update here, reading the Properties that CreateItemPropertyList prepared.
            return new CDtResultData();
        }

        /// <summary>
        /// 補機能メソッド
        /// </summary>
        /// <returns>補機能処理結果</returns>
        protected virtual CDtResultData CompUpdate()
        {
            // The default completion step. It runs only after MainUpdate reported Success, and its
            // result is the one handed to the worker.
            return new CDtResultData();
        }

        /// <summary>
        /// プロパティ値項目作成メソッド
        /// </summary>
        protected virtual void CreateItemPropertyList()
        {
        }

        /// <summary>
        /// チェックインダイアログを表示
        /// </summary>
        /// <param name="i_item">選択アイテム</param>
        /// <param name="i_isFilePlural">複数ファイルを更新するかどうか</param>
        /// <param name="i_checkinCommentType">チェックインコメントの種類</param>
        /// <param name="i_isVisbleFileName">更新対象のファイル名を表示するかどうか</param>
        /// <param name="i_restrictData">制限設定</param>
        /// <returns>チェックインダイアログ結果情報リスト</returns>
        protected IList<object> ShowCheckInDialog(CDtItem i_item, bool i_isFilePlural, DtCheckinCommentType i_checkinCommentType, bool i_isVisbleFileName, CDtRestrictData i_restrictData)
        {
            // The dialog is not opened directly. The delegate and its six arguments, including the
            // owner window, go through ExecuteAgent.Invoke, so the agent decides where the dialog
            // call runs.
            ViewModel.Logic.CheckInDialogDelegate checkInDialogDelegate = new ViewModel.Logic.CheckInDialogDelegate(CDtCabinetCommandUtility.CheckInDialog);
            // The agent's return value is cast with as List<object>, so any other return type, or
            // no result at all, gives null; callers have to handle a null list.
            return this.ExecuteAgent.Invoke(checkInDialogDelegate, new object[] { i_item, i_isFilePlural, this.OwnerWindowInfo.OwnerWindow, i_checkinCommentType, i_isVisbleFileName, i_restrictData }) as List<object>;
        }

        /// <summary>
        /// チェックイン
        /// コメントサーバーを使う場合は後処理で設定
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイル情報</param>
        /// <param name="i_checkInComment">チェックインコメント</param>
        /// <param name="i_isUpdateSearchResult">検索結果ペインにて更新する場合はTrue</param>
        /// <param name="io_resultData">エラー情報</param>
        /// <returns>チェックイン後の情報、例外発生時はnullなので注意</returns>
        protected ViewModel.Logic.CDtFileItemWrapper CheckInFile(ViewModel.Logic.CDtFileItemWrapper i_fileItemWrapper, string i_checkInComment, bool i_isUpdateSearchResult, CDtResultData io_resultData)
        {
            // Two layers of handling. The inner try covers only the server check-in and records
            // its failures without leaving the method. This outer try catches errors from the
            // argument checks, from the status refresh, and any check-in exception the inner
            // clauses do not list; all of those return null.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckInFile"));
                // The wrapper and the result object are validated only when they are null. After
                // these lines both are treated as non-null, because every catch below writes to
                // io_resultData.
                i_fileItemWrapper = i_fileItemWrapper ?? CDtBrowserUtility.ValidateArgument<ViewModel.Logic.CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
                io_resultData = io_resultData ?? CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");

                // チェックイン処理
                try
                {
                    // The version type comes from VersionType, which defaults to OVERWRITE unless a
                    // subclass changes it before check-in.
                    this.Cabinet.CheckIn(i_fileItemWrapper.FileItem, this.VersionType, i_checkInComment);
                }
                // プロパティが長さ、値の範囲エラー
                catch (CDtDMSPropertyException ex)
                {
                    // Property-value errors from check-in are reported with MG_FLV_0012 and typed
                    // SystemError. DetailData Failed is set in most inner clauses, but the length
                    // and address clauses leave it unset.
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0012", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                // 認証失敗
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    // For access denial the message also names the item, resolved from the
                    // wrapper's Location through the cabinet's display-name lookup.
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0018", this.Cabinet.GetDisplayItemName(i_fileItemWrapper.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //引数エラー
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0042", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //指定したアイテムが無い
                catch (CDtItemNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //捜し物が無い(メタデータを捜しに行ったら無かった、Cabinetを捜しに行っても無かった)
                catch (CDtDMSNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //アクセス権なし
                catch (CDtUnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //認証失敗
                catch (CDtCredentialException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //ファイル名最大長オーバー
                catch (CDtTextMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    CDtMessageData messageData;
                    // Picks the message from the limit the exception carries. A positive
                    // VersionCommentMaxLength means the check-in comment was too long, and
                    // MG_FLV_0094 shows that limit. Otherwise MG_FLV_0049 shows the folder and
                    // file name limits. For example, VersionCommentMaxLength 0 with limits 255 and
                    // 200 gives MG_FLV_0049 with 255 and 200.
                    if (0 < ex.VersionCommentMaxLength)
                    {
                        // バージョンコメント最大長オーバー
                        messageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094", ex.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                    }
                    else
                    {
                        // フォルダ名・ファイル名最大長オーバー
                        messageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                    }
                    io_resultData.ErrorMessageData = messageData;
                }

                //item address最大長オーバー
                catch (CDtAddressMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    // Address-length failures use the hexadecimal error code carried by the
                    // exception instead of a return-code lookup, and pass the address limit as the
                    // message argument.
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }

                //データベースが使用中
                catch (CDtDBLockedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

                }

                //未チェックアウト
                catch (CDtUnCheckedOutException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    // An item that is not checked out, and the operation timeout below, each get
                    // their own MG_THR message instead of the general DMS one.
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //処理実行回数超え
                catch (CDtOperationTimeoutException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                //DMSエラー
                catch (CDtDMSException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    string errorId = string.Empty;
                    if (CDtExceptionUtility.IsNotCheckoutError(ex))
                    {
                        errorId = "MG_FLV_0248";
                    }
                    else
                    {
                        errorId = "MG_FLV_0019";
                    }

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, errorId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }


                // Reached both when check-in succeeded and when an inner clause recorded a
                // failure, so on both paths the item is refetched and the views get the server's
                // current state. A failed inner check-in therefore still returns a non-null
                // wrapper, paired with a Failure result.
                return this.UpdateFileItemStatus(i_fileItemWrapper, io_resultData, i_isUpdateSearchResult);

            }

            //アイテム名不正
            catch (CDtInvalidItemNameException ex)
            {
                // The outer clauses catch what the inner ones did not, including name, comment,
                // title and extended-property validation exceptions and anything thrown by
                // UpdateFileItemStatus. Each one records the failure and returns null.
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                // Validation exceptions already carry a ready message, so DisplayMessageData is
                // used as it is instead of being built from a message ID.
                io_resultData.ErrorMessageData = ex.DisplayMessageData;
                return null;
            }

            // バージョンコメント不正
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                io_resultData.ErrorMessageData = ex.DisplayMessageData;
                return null;
            }

            // タイトル不正
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                io_resultData.ErrorMessageData = ex.DisplayMessageData;
                return null;
            }

            // 拡張Pr不正
            catch (CDtInvalidExtendPropertyException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                io_resultData.ErrorMessageData = ex.DisplayMessageData;
                return null;
            }

            //ファイル名最大長オーバー
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                CDtMessageData messageData;
                if (0 < ex.VersionCommentMaxLength)
                {
                    // バージョンコメント最大長オーバー
                    messageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094", ex.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    // フォルダ名・ファイル名最大長オーバー
                    messageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                io_resultData.ErrorMessageData = messageData;
                return null;
            }

            //item address最大長オーバー
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                return null;
            }

            //Web系エラー
            catch (WebException ex)
            {
                // A network error during check-in or refresh ends the method with null after the
                // shared helper has filled in the result.
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);
                return null;
            }

            //リソース不足
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                return null;
            }

            //例外エラー
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                io_resultData.Result = DtResultType.Failure;
                // Each helper passes its own fixed code here ("001", "011", "021", "041" and so
                // on), so the message shows which method hit the unexpected exception.
                io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return null;
            }
            finally
            {
                // The end log reads io_resultData.Result. It shows Failure for any recorded error,
                // and otherwise whatever the caller's object already held.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckInFile"), "Result = {0}", io_resultData.Result);
            }

        }

        /// <summary>
        /// undoチェックアウト処理
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイル情報</param>
        /// <param name="io_resultData">処理結果.エラー情報設定用</param>
        /// <param name="i_isUpdateSearchResult">検索結果ペインにて更新する場合はTrue</param>
        /// <returns>更新後の情報、例外発生時はnullなので注意</returns>
        protected ViewModel.Logic.CDtFileItemWrapper UndoCheckOut(ViewModel.Logic.CDtFileItemWrapper i_fileItemWrapper, CDtResultData io_resultData, bool i_isUpdateSearchResult)
        {
            // Undoes a check-out and refreshes the item. Unlike CheckOut, most failures here are
            // only logged and leave io_resultData unchanged, so for those the null return is the
            // only sign of failure.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UndoCheckOut"));
                i_fileItemWrapper = i_fileItemWrapper ?? CDtBrowserUtility.ValidateArgument<ViewModel.Logic.CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
                io_resultData = io_resultData ?? CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");

                // Stays null unless both the undo and the refresh complete.
                ViewModel.Logic.CDtFileItemWrapper result = null;

                try
                {
                    // チェックアウト取消処理
                    this.Cabinet.UndoCheckOut(i_fileItemWrapper.FileItem);
                    // The refresh is inside the same try as the undo, so an exception from
                    // UpdateFileItemStatus is handled by the clauses below as well.
                    result = this.UpdateFileItemStatus(i_fileItemWrapper, io_resultData, i_isUpdateSearchResult);
                }
                catch (CDtInvalidItemNameException ex)
                {
                    // These clauses only log. The Result, the error message and the message list
                    // are left untouched, so the caller sees no error text for these cases.
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtAddressMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtTextMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtDMSNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtItemNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtUnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtCredentialException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtResourceThresholdException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (CDtDMSException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (WebException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);

                    // Copies the error type and message just written into a message entry with
                    // trigger All and appends it to the result's message list, in addition to the
                    // ErrorMessageData field.
                    CDtMessageInformation messageInformation = new CDtMessageInformation();
                    messageInformation.MessageType = io_resultData.ErrorType;
                    messageInformation.MessageData = io_resultData.ErrorMessageData;
                    messageInformation.MessageTrigger = DtMessageTrigger.All;

                    io_resultData.AddMessageInformationList(messageInformation);

                }
                catch (Exception ex)
                {
                    if (ex is CDtAccessDeniedException)
                    {
                        string resource = string.Empty;
                        if (i_fileItemWrapper != null)
                        {
                            resource = this.Cabinet.GetDisplayItemName(i_fileItemWrapper.Location);
                        }
                        ViewModel.Logic.CDtMessageDataCommon.SetErrorMessage(ex, ViewModel.Logic.DtWorkerProcessType.Update, ref io_resultData, this.Cabinet, resource);
                    }
                    else
                    {
                        // Exceptions not matched above get their message from the shared
                        // SetErrorMessage for the Update process type. It receives io_resultData
                        // by ref, so it may write to or replace the object that the entry below is
                        // built from.
                        ViewModel.Logic.CDtMessageDataCommon.SetErrorMessage(ex, ViewModel.Logic.DtWorkerProcessType.Update, ref io_resultData, this.Cabinet);
                    }

                    CDtMessageInformation messageInformation = new CDtMessageInformation();
                    messageInformation.MessageType = io_resultData.ErrorType;
                    messageInformation.MessageData = io_resultData.ErrorMessageData;
                    messageInformation.MessageTrigger = DtMessageTrigger.All;

                    io_resultData.AddMessageInformationList(messageInformation);
                }
                // Returns the refreshed wrapper, or null on every failure path.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UndoCheckOut"));
            }
        }

        /// <summary>
        ///  チェックアウト処理
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイル情報</param>
        /// <param name="io_resultData">処理結果.エラー情報設定用</param>
        /// <param name="i_isUpdateSearchResult">検索結果ペインにて更新する場合はTrue</param>
        /// <returns>チェックアウト後の情報、例外発生時はnullなので注意</returns>
        protected ViewModel.Logic.CDtFileItemWrapper CheckOut(ViewModel.Logic.CDtFileItemWrapper i_fileItemWrapper, CDtResultData io_resultData, bool i_isUpdateSearchResult)
        {
            // Same shape as UndoCheckOut, but every clause records a Result and a message in
            // io_resultData, so a failed check-out gives the caller both a null return and an
            // explanation.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckOut"));
                i_fileItemWrapper = i_fileItemWrapper ?? CDtBrowserUtility.ValidateArgument<ViewModel.Logic.CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");
                io_resultData = io_resultData ?? CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");

                ViewModel.Logic.CDtFileItemWrapper result = null;

                try
                {
                    // チェックアウト処理
                    this.Cabinet.CheckOut(i_fileItemWrapper.FileItem);
                    // The refresh sits inside the try, so a failing GetItem or view update is
                    // reported through the same clauses as a failing check-out.
                    result = this.UpdateFileItemStatus(i_fileItemWrapper, io_resultData, i_isUpdateSearchResult);
                }
                catch (CDtInvalidItemNameException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    // Name validation exceptions supply their own message; the length failures
                    // below build one from the limits they carry.
                    io_resultData.ErrorMessageData = ex.DisplayMessageData;
                }
                catch (CDtAddressMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (CDtTextMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // The check-out call takes no comment, so only the folder and file name limits
                    // are reported here, without the version-comment branch that CheckInFile has.
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    // フォルダ名・ファイル名最大長オーバー
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (CDtItemLockedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    // A locked item gets a cabinet-dependent message ID from the helper, like the
                    // missing-item and unauthorized cases.
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0018", this.Cabinet.GetDisplayItemName(i_fileItemWrapper.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0020", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtUnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtCredentialException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtItemNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDBLockedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    // The DB-lock clause is typed Error rather than SystemError; several other
                    // clauses here leave ErrorType unset.
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtResourceThresholdException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.SystemError;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    string errorId = string.Empty;
                    // Uses the same not-checked-out split as the worker handler: MG_FLV_0248 when
                    // the utility recognises it, MG_FLV_0019 otherwise.
                    if (CDtExceptionUtility.IsNotCheckoutError(ex))
                    {
                        errorId = "MG_FLV_0248";
                    }
                    else
                    {
                        errorId = "MG_FLV_0019";
                    }

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, errorId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (WebException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    // "021" is this method's code for unexpected exceptions.
                    io_resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                }
                // Null on any failure, and the refreshed wrapper on success.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("CheckOut"));
            }
        }


        /// <summary>
        /// アイテムのプロパティ更新
        /// </summary>
        /// <param name="i_properties">プロパティ設定値</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>プロパティ更新処理結果</returns>
        protected CDtResultData UpdateItemProperties(IList<CDtItemProperty> i_properties, CDtItem i_item)
        {
            // Convenience overload: not a memo update, and it uses the cabinet's default check-in
            // comment, which only the library branch of the main overload passes on.
            return this.UpdateItemProperties(i_properties ,i_item, false, this.Cabinet.DefaultCheckinComment);
        }

        /// <summary>
        /// アイテムのプロパティ更新
        /// </summary>
        /// <param name="i_properties">プロパティ設定値</param>
        /// <param name="i_item">アイテム情報</param>
        /// <param name="i_isFromMemoUpdate">メモ更新から更新する場合、True。更新したくない場合、False</param>
        /// <param name="i_checkinComment">エディタから更新した場合のコメント</param>
        /// <returns>プロパティ更新処理結果</returns>
        protected CDtResultData UpdateItemProperties(IList<CDtItemProperty> i_properties, CDtItem i_item, bool i_isFromMemoUpdate, string i_checkinComment)
        {
            // No field is set on success, so the caller then gets this object exactly as it was
            // constructed.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateItemProperties"));
                i_item = i_item ?? CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");

                // Library上書き保存の場合
                if (this.Cabinet.IsThereforeLibrary)
                {
                    // Library cabinets are updated through the category type, which takes the
                    // check-in comment. This relies on the cabinet being a CDtCategory whenever
                    // IsThereforeLibrary is true.
                    ViewModel.Logic.CDtCategory category = this.Cabinet as ViewModel.Logic.CDtCategory;
                    category.UpdateItemProperties(i_item, i_properties, i_checkinComment);
                }
                else
                {
                    // Other cabinets take the logic view model instead of a comment, so
                    // i_checkinComment has no effect on this path.
                    this.Cabinet.UpdateItemProperties(i_item, i_properties, this.LogicViewModel);
                }

            }
            //アイテム名が不正
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                // Retry is set for name, text length, address length and duplicate errors, and
                // Failed only for title errors. The remaining clauses leave DetailData unset.
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            //タイトル不正
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Failed;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            //文字列長が大きい
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // フォルダ名・ファイル名最大長オーバー
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            //アドレス長が大きい
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            //同期が取れていない
            catch (CDtDMSDataModifiedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // A data-modified exception is reported with MG_FLV_0073 and SystemError. Nothing
                // here refetches the item or tries again.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0073", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            // 数値テキスト長異常
            catch (CDtTextRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0062", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            // 数値範囲異常
            catch (CDtNumberRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // Range errors pass their limits as message arguments. Numeric bounds are the
                // exception's own strings, passed unformatted, while the digit counts and dates
                // below are formatted with the current thread's culture.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0063", ex.MinNumberStr, ex.MaxNumberStr, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            // 数値小数点以下桁数異常
            catch (CDtNumberDigitOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // The integer and decimal digit counts are turned into strings with the current
                // culture before they go into MG_FLV_0236.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0236", ex.Int32Count.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), ex.DecimalCount.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));

            }
            // 日時範囲異常
            catch (CDtDateTimeRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // Dates are formatted with the current culture, so the same limits read
                // differently under different regional settings.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0064", ex.MinDateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), ex.MaxDateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            // 拡張Pr不正
            catch (CDtInvalidExtendPropertyException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            // 重複エラー
            catch (CDtDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //ロックされていて操作出来ない
            catch (CDtItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //アクセス権なし
            catch (CDtAccessDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0018", this.Cabinet.GetDisplayItemName(i_item.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //引数エラー
            catch (CDtDMSArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //捜し物が無い
            catch(CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //指定したアイテムが無い
            catch(CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //アイテム数が上限
            catch (CDtItemMaxCountOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0223", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            // アクセス権なし
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, ViewModel.Logic.CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //認証失敗
            catch(CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //実行不可
            catch (CDtOperationDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0254", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //ファイル使用中による失敗
            catch(CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //リソース不足
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //PDFロック
            catch (CDtPdfLockedException ex)
            {
                // A PDF lock replaces the whole result with the one the exception carries, and
                // nothing is logged. The finally log then reports that object's Result, and the
                // object created at the top is dropped.
                resultData = ex.PdfLockedResult;
            }

            //ディスクスペース不足
            catch(CDtDiskFullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //処理実行回数超え
            catch (CDtOperationTimeoutException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            // 未チェックアウトエラー
            catch (CDtUnCheckedOutException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            // 正規表現不一致エラー
            catch (CDtRegexMismatchException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0009", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }

            //DMSエラー
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string resultErrorId = string.Empty;
                if (CDtExceptionUtility.IsNotCheckoutError(ex))
                {
                    // For a not-checked-out error coming from a memo update, the exception is
                    // rethrown with its stack intact so the caller handles it. The finally block
                    // still logs, reading the unchanged Result. Other callers get MG_FLV_0248.
                    if (i_isFromMemoUpdate)
                    {
                        throw;
                    }
                    resultErrorId ="MG_FLV_0248";
                }
                else
                {
                    resultErrorId = "MG_FLV_0019";
                }

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, resultErrorId, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

            }
            //ファイルシステムエラー
            catch(IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // A file-system error here uses the fixed code "031" because an IOException has no
                // DMS return code.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            //Web系エラー
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);

                // Returns from inside the catch. The finally block still runs first, and the value
                // is the same object the trailing return would give.
                return resultData;
            }
            //SDKエラー
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // "041" is this method's code for unexpected exceptions.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateItemProperties"), "Result = {0}", resultData.Result);
            }
            // Reached on success and on every handled failure, except the rethrow and the
            // network-error early return.
            return resultData;
        }

        /// <summary>
        /// アイテムのプロパティ更新(作業フォルダ上のアイテムの更新)
        /// </summary>
        /// <param name="i_workingFolderItem">作業フォルダ上のアイテム情報</param>
        /// <param name="i_properties">プロパティ設定値</param>
        /// <returns>プロパティ更新処理結果</returns>
        protected CDtResultData UpdateWorkingFolderItemProperties(ViewModel.Logic.CDtWorkingFolderItem i_workingFolderItem, IList<CDtItemProperty> i_properties)
        {
            // Same pattern as UpdateItemProperties but for an item in the local working folder.
            // The helper writes the properties there, so local file-system exceptions are handled
            // in addition to the validation ones.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateWorkingFolderItemProperties"));

                //作業フォルダ上のアイテムの更新処理
                ViewModel.Logic.CDtWorkingFolderIOHelper.WorkingFolderUpdateItemProperties(i_workingFolderItem, i_properties, this.LogicViewModel);

            }
            //文字列長が大きい
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // フォルダ名・ファイル名最大長オーバー
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            //アドレス長が大きい
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // The address-length message ID here is MG_FLV_0180, not the MG_FLV_0046 used for
                // server items.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0180", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            // 数値テキスト長異常
            catch (CDtTextRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0062", CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            // 数値範囲異常
            catch (CDtNumberRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0063", ex.MinNumberStr, ex.MaxNumberStr, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            // 数値小数点以下桁数異常
            catch (CDtNumberDigitOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0236", ex.Int32Count.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), ex.DecimalCount.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));

            }
            // 日時範囲異常
            catch (CDtDateTimeRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0064", ex.MinDateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), ex.MaxDateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture), CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }

            // 拡張Pr不正
            catch (CDtInvalidExtendPropertyException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }

            //タイトル不正
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }

            //アイテム名が不正
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.DetailData = ViewModel.Logic.DtRenameResultType.Retry;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            //既に他処理でPDFロック処理が行われているエラー系
            catch (CDtPdfLockedException ex)
            {
                // Copies four fields out of the exception's result into this method's object
                // instead of replacing the object as UpdateItemProperties does; nothing is logged
                // for this case.
                resultData.Result = ex.PdfLockedResult.Result;
                resultData.DetailData = ex.PdfLockedResult.DetailData;
                resultData.ErrorType = ex.PdfLockedResult.ErrorType;
                resultData.ErrorMessageData = ex.PdfLockedResult.ErrorMessageData;
            }
            //引数エラー
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                // Working-folder failures from argument, access, missing path and I/O errors are
                // typed Error. Server-style validation errors stay SystemError.
                resultData.ErrorType = DtResultErrorType.Error;
                // The fixed codes from "051" to "141" step by ten, one per clause, because these
                // local exceptions carry no DMS return code. They let each failure site be told
                // apart.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }


            //アクセス権エラー 不正なファイル名
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }

            //ディレクトリが見つからない
            catch (DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException and FileNotFoundException derive from IOException, so
                // they must come before the IOException clause to be matched. Both use
                // MG_FLV_0041, with different codes.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }
            //ファイルがみつからないエラー
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            //入出力系の例外エラー
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
            }
            //作業フォルダ上のアイテムがロック
            catch (CDtWorkingFolderItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // Local lock and local duplicate failures are typed SystemError and have their own
                // fixed codes. The duplicate case reuses MG_FLV_0005 from the server-side
                // duplicate clause.
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0099", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            //ローカル上で重複しているエラー
            catch (CDtWorkingFolderItemDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.SystemError;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
            }

            // メタデータスキーマ構文異常
            catch (CDtMetaDataSyntaxErrorException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                // Metadata schema syntax failures and schema validation failures both fall back to
                // the generic MG_FLV_0019 and are told apart only by the codes "121" and "131".
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
            }

            // メタデータスキーマ検証エラー
            catch (CDtMetaDataSchemaValidationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
            }
            //Web系エラー
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Network errors go to the shared helper. Unlike UpdateItemProperties there is no
                // early return here, and control reaches the same final return.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);

            }
            // JE1 作業フォルダ更新系コマンドで起きうるその他の例外 (例えばサーバーロガーエラーなど)
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = ViewModel.Logic.CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateWorkingFolderItemProperties"), "Result = {0}", resultData.Result);
            }

            // Returned on every path, since no clause here rethrows.
            return resultData;

        }

        /// <summary>
        /// ファイルアイテムの更新
        /// </summary>
        /// <param name="i_fileItemWrapper">ファイルアイテム情報</param>
        /// <param name="io_resultData">リザルトデータ</param>
        /// <param name="i_isUpdateSearchResult">is update search result</param>
        /// <returns>ファイルアイテム情報</returns>
        protected virtual ViewModel.Logic.CDtFileItemWrapper UpdateFileItemStatus(ViewModel.Logic.CDtFileItemWrapper i_fileItemWrapper, CDtResultData io_resultData, bool i_isUpdateSearchResult)
        {
            // Only the wrapper is checked. io_resultData is passed straight to the view updates,
            // and nothing in this method sets a failure on it.
            i_fileItemWrapper = i_fileItemWrapper ?? CDtBrowserUtility.ValidateArgument<ViewModel.Logic.CDtFileItemWrapper>(i_fileItemWrapper, "i_fileItemWrapper");

            // ファイル情報を再構築
            CDtFileItem fileItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, this.ThumbnailsRequest, i_fileItemWrapper.FileItem) as CDtFileItem;
            // The item is refetched from the cabinet with its extension properties and thumbnail
            // request, then rewrapped keeping the old wrapper's emphasis, so the result reflects
            // the server after the check-in, check-out or undo. The as-cast gives null if the
            // cabinet returns something that is not a file item.
            ViewModel.Logic.CDtFileItemWrapper result = ViewModel.Logic.CDtFileItemWrapper.CreateInstance(fileItem, this.ThumbnailsRequest, this.Cabinet, i_fileItemWrapper.GetEmphasis());
            // With no view list, the fresh wrapper is returned as it is, and the search pane is
            // not touched either.
            if (this.ViewItemInfoList == null)
            {
                return result;
            }

            if (i_isUpdateSearchResult == false)
            {
                // In the normal browser case, the current list is updated in place with the
                // refetched wrapper.
                this.ViewItemInfoList.UpdateFileInfo(result, io_resultData);
            }
            //検索結果ペインにて更新する場合
            else
            {
                //検索結果ペインのパスコレクションを検索するために、改めてブラウザのチェックアウト処理後パスで、検索結果ペインのパスコレクションを作成する
                if (this.LogicViewModel.GetTargetAgent(DtBrowserType.Search) != null)
                {
                    // When a search pane exists, the browser's selected node is checked. If the
                    // changed file sits in that node's folder, compared case-insensitively, the
                    // node's cached items are updated too.
                    ViewModel.Common.CDtTreeItemViewModel selectedTree = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    if (selectedTree != null && selectedTree.ViewItem != null)
                    {
                        // hasTrail records whether the node's address ends in a separator and is
                        // handed to GetFolderPath, so the folder path built from the file's
                        // address can be compared with the node's location.
                        bool hasTrail = CDtBrowserPathUtility.EndsWithSeparator(selectedTree.ViewItem.Address);
                        string folderPath = CDtBrowserPathUtility.GetFolderPath(i_fileItemWrapper.Address, hasTrail);

                        if (selectedTree.ViewItem.EqualsLocation(folderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // This reassigns the command's ViewItemInfoList to the node's cache,
                            // and the change stays on the instance for later calls. The wrapper
                            // stored there uses a thumbnail request built from the agent instead
                            // of this.ThumbnailsRequest.
                            this.ViewItemInfoList = selectedTree.CacheItems;
                            CDtThumbnailsRequest thumbnailRequest = ViewModel.Logic.CDtCabinetActionCommandUtility.SetThumbnailRequestValue(base.LogicViewModel.Agent);
                            ViewModel.Logic.CDtFileItemWrapper fileItemWrapper = ViewModel.Logic.CDtFileItemWrapper.CreateInstance(fileItem, thumbnailRequest, this.Cabinet, i_fileItemWrapper.GetEmphasis());
                            this.ViewItemInfoList.UpdateFileInfo(fileItemWrapper, io_resultData);
                        }
                    }
                }
                // Runs for every search-pane update, whether or not the folder matched above. The
                // returned wrapper, not the cache copy, is the one pushed to the pane.
                updateSearchResult(this.LogicViewModel, result);
            }

            return result;
        }
        /// <summary>
        /// 初期化をおこなう
        /// </summary>
        protected void InitializeProperties()
        {
            // Replaces the property list instead of clearing it, so a list handed out earlier
            // through Properties keeps its items.
            this.m_properties = new List<CDtItemProperty>();
        }

        /// <summary>
        /// このインスタンスが使用中に使用する、リソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージ アンマネージ リソースを破棄するには true。アンマネージ リソースだけを破棄するには false。</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose(false) frees nothing; the event is released only on an explicit Dispose.
            if (disposing && m_resetEvent != null)
            {
                m_resetEvent.Dispose();
            }
        }
        /// <summary>
        /// ファイルの更新を検索結果ペインにも反映する
        /// </summary>
        /// <param name="i_logicViewModel">logicViewModel</param>
        /// <param name="i_fileItemWrapper">i_fileItemWrapper</param>
        private static void updateSearchResult(ViewModel.Logic.CDtLogicViewModel i_logicViewModel, ViewModel.Logic.CDtFileItemWrapper i_fileItemWrapper)
        {
            // A null view model means there is no search pane to update, so the method returns
            // quietly.
            if (i_logicViewModel == null)
            {
                return;
            }

            ViewModel.Common.CDtUIAgent targetAgent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
            Collection<IDtViewItemInfo> searchResultPaneList = null;
            if (targetAgent != null)
            {
                // If there is no search agent, or its item list is null, there is nothing to
                // update.
                searchResultPaneList = targetAgent.Browser.Status.FileListItems;
            }

            if (searchResultPaneList == null)
            {
                return;
            }

            foreach (IDtViewItemInfo viewItem in searchResultPaneList)
            {
                ViewModel.Logic.CDtFileItemWrapper fileViewItem = viewItem as ViewModel.Logic.CDtFileItemWrapper;
                // Only file wrappers are compared. The first one whose location matches the new
                // address, case-insensitively, is updated in place and the loop stops, so a
                // duplicate entry further down is left as it was.
                if (fileViewItem != null && fileViewItem.EqualsLocation(i_fileItemWrapper.Address, StringComparison.OrdinalIgnoreCase))
                {
                    viewItem.UpdateData(i_fileItemWrapper);
                    break;
                }
            }
        }
        #endregion
    }
}
