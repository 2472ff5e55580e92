/*
 * Base class for one auto-execution task tied to a single file in a watched folder; derived types
 * supply the file name, execution, cancellation, cloning and disposal. Before a task runs, the
 * processor calls Ready, which tries to open the file for read and write. The task may run once
 * the file opens, or once the file-creation timeout has passed since FirstExectionTime; otherwise
 * Ready waits one minute for a cancel and then asks to be re-queued. IsExecutionTarget applies
 * three checks in turn: an extension filter from system settings, a model conversion check and a
 * path check. Timeout sets IsTimeout before calling Cancel, and derived types report completion
 * through setFinishEventHandle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// イベント実行タスクの抽象クラス。
    /// </summary>
    public abstract class CDtAbstractAutoExecutionTask : IDtAutoExecutionTask
    {
        /// <summary>
        /// Milliseconds that Ready waits for a cancel before it returns RetryCheck; 60000 ms is one
        /// minute.
        /// </summary>
        private const int FILE_CREATION_CHECK_INTERVAL = 60000;

        /// <summary>
        /// Joined with the method name to build the function start and end log entries.
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtAbstractAutoExecutionTask";

        #region Abstractメソッド

        /// <summary>
        /// ファイル名(Clone用)<br/>
        /// </summary>
        public abstract string FileName { get; }

        /// <summary>
        /// クローン(ブランクコピー用)<br/>
        /// </summary>
        /// <returns>クローン実装</returns>
        public abstract object Clone();

        /// <summary>
        /// キャンセル(自動実行フォルダの自動実行を止める時用)<br/>
        /// </summary>
        public abstract void Cancel();

        /// <summary>
        /// 実行(自動実行処理の開始)<br/>
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// タイムアウト時のステータスを設定する。
        /// </summary>
        public abstract void SetTimeoutStatus();

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposing"></param>
        protected abstract void Dispose(bool i_disposing);

        /// <summary>
        /// 指定時間キャンセルを待つ。
        /// </summary>
        /// <param name="i_timeout">待機時間</param>
        /// <returns></returns>
        protected abstract bool WaitCancel(int i_timeout);

        #endregion

        #region プロパティ
        /// <summary>
        /// ファイルの場所
        /// </summary>
        protected string Location { get; set; }

        #endregion

        #region パブリック

        /// <summary>
        /// 処理実行完了時にセットされるイベント。
        /// </summary>
        public AutoResetEvent FinishEventHandle { get; protected set; }

        /// <summary>
        /// システム設定取得デリゲート。
        /// </summary>
        public GetSystemSettingsDelegate GetSystemSettingsDelegate { get; set; }

        /// <summary>
        /// ファイル実行ステータスを設定するデリゲート。
        /// </summary>
        public Action<object[]> SetFileExecutionStatusDelegate { get; set; }

        /// <summary>
        /// 登録したフォルダのパスを返却する。
        /// </summary>
        public string AutoExecutionFolderLocation => Location;

        /// <summary>
        /// キャビネットを取得する。
        /// </summary>
        public CDtCabinet Cabinet { get; protected set; }

        /// <summary>
        /// タイムアウトしたか
        /// </summary>
        public bool IsTimeout { get; private set; }

        /// <summary>
        /// 処理の実行が可能な状態か否かを判定する。
        /// </summary>
        /// <param name="i_fileCreationTimeout">ファイル作成完了タイムアウト。</param>
        /// <returns>状態。</returns>
        public DtReadyResult Ready(int i_fileCreationTimeout)
        {
            // If an exception leaves the try block before a branch assigns a result, the finally
            // block logs this None value.
            var result = DtReadyResult.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_fileCreationTimeout);

                // ファイル生成が完了しているか確認する。
                if (checkFileCreating() == false)
                {
                    // "Not being created" covers both a missing file and a file that opened, so a
                    // task whose file is gone is still reported as Executable here.
                    result = DtReadyResult.Executable;
                }
                else if (isTimeoutFileCheck(i_fileCreationTimeout))
                {
                    // ファイル作成完了待機タイムアウト処理。
                    CDtDefines.Logger.LogWarning("初回実行から{0}分以上経過しているため、自動実行する", i_fileCreationTimeout / 1000 / 60);
                    // The timeout is measured from FirstExectionTime, not from this call. The
                    // logged minute count uses integer division, so 90000 ms is logged as 1 minute
                    // while the check itself uses 1.5 minutes.
                    result = DtReadyResult.Executable;
                }
                else if (WaitCancel(FILE_CREATION_CHECK_INTERVAL))
                {
                    // 対象ファイル無効化。
                    result = DtReadyResult.Cancel;
                }
                else
                {
                    // 再度チェックを行う。
                    CDtDefines.Logger.LogWarning("自動実行をタスクキューに積みなおす");
                    // Reached when the file is still locked, the timeout has not passed, and
                    // WaitCancel returned false after up to 60000 ms; the caller is responsible
                    // for re-queuing.
                    result = DtReadyResult.RetryCheck;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// タイムアウト時
        /// </summary>
        public void Timeout()
        {
            // Set before Cancel, so IsTimeout is already true while the derived Cancel runs.
            this.IsTimeout = true;
            Cancel();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: the derived Dispose(bool) receives true, and finalization
            // is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        protected CDtAbstractAutoExecutionTask()
        {
        }

        #endregion
            
        #region プロテクト



        /// <summary>
        /// 自動実行の対象となっているか
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>対象ならtrue</returns>
        protected bool IsExecutionTarget(CDtCabinet i_cabinet, string i_folderPath, string i_fileName)
        {
            // Each check runs only if every earlier check passed, so only the first failing check
            // is logged; for example, an excluded extension never reaches the model or path check.
            bool isMove = false;

            // 持ちだせない拡張子、ファイルのチェック
            isMove = canExecuteTargetItemExtension(i_fileName);

            if (!isMove)
            {
                // Debugレベルでログ出し
                CDtDefines.Logger.LogComment(1u, "拡張子による判断で自動実行対象外。(ファイル名:{0})", i_fileName);
            }

            // モデル情報で変換可否を判定する。
            if (isMove)
            {
                isMove = elroVo.DocumentModel.DesktopDocumentModel.CDtFileMaker.CanConvertFile(i_fileName);

                if (!isMove)
                {
                    // Debugレベルでログ出し
                    CDtDefines.Logger.LogComment(1u, "Modelによる判断で自動実行対象外。(ファイル名:{0})", i_fileName);
                }
            }

            if (isMove)
            {
                isMove = CDtAutoExecutionTaskUtility.ValidateFilePath(i_cabinet, i_folderPath, i_fileName);

                if (!isMove)
                {
                    // Debugレベルでログ出し
                    CDtDefines.Logger.LogComment(1u,
                                                 "パスチェックによる判断で自動実行対象外。(パス：{0}, ファイル名:{1})",
                                                 i_folderPath, i_fileName);
                }
            }

            return isMove;
        }


        /// <summary>
        /// 持ちだせない文書かを確かめる。
        /// </summary>
        /// <param name="i_fileName">ファイル名(ファイル名は既に拡張子を含む)</param>
        /// <returns>true : 持ちだせない文書ではない。<br/>
        ///          false: 持ちだせない文書である。</returns>
        protected bool canExecuteTargetItemExtension(string i_fileName)
        {
            // Starts true, so the file stays executable if the settings delegate is missing, the
            // settings come back null, the IsUseNonAutoExecutionExtensions flag is absent or
            // false, or the list is not an IList<string>.
            bool canExecute = true;

            // 持ちだしできない拡張子が設定されている場合
            if (canExecute)
            {
                // The settings are fetched again on every call, through the delegate that the
                // manager copies into the task.
                var settingDic = this.GetSystemSettingsDelegate?.Invoke();

                if (settingDic != null)
                {
                    bool bUseUnMoveExtensions = false;
                    if (settingDic.ContainsKey("IsUseNonAutoExecutionExtensions"))
                    {
                        // The stored value is cast directly to bool, so a value of another type
                        // throws InvalidCastException here.
                        bUseUnMoveExtensions = (bool)settingDic["IsUseNonAutoExecutionExtensions"];
                    }

                    if (bUseUnMoveExtensions)
                    {
                        // 持ちだせない拡張子のリスト
                        var exceptExtensions = settingDic["NonAutoExecutionExtensions"] as System.Collections.Generic.IList<string>;

                        if (exceptExtensions != null)
                        {
                            // ファイルの拡張子が持ちだせない拡張子に該当するかどうか。
                            string extension = Path.GetExtension(i_fileName);
                            if (exceptExtensions.Where(x => x.EndsWith(extension, System.StringComparison.OrdinalIgnoreCase)).Any())
                            {
                                canExecute = false;
                            }
                        }
                    }
                }
            }

            return canExecute;
        }

        /// <summary>
        /// FinishEventHandleをSetする。<br/>
        /// Set時にExceptionが発生した場合は、ログを出力して処理を終える
        /// </summary>
        protected void setFinishEventHandle()
        {
            try
            {
                // Null-conditional, so a derived type that never creates FinishEventHandle makes
                // this a no-op.
                this.FinishEventHandle?.Set();
            }
            catch (Exception ex)
            {
                // Failures, such as an ObjectDisposedException from an event that is already
                // disposed, are logged and swallowed so the caller's completion path continues.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        #endregion

        #region プライベート

        /// <summary>
        /// 初回実行日時
        /// </summary>
        protected DateTime FirstExectionTime { get; set; } = DateTime.Now;

        /// <summary>
        /// ファイルの作成完了を確認する。
        /// </summary>
        /// <returns>true : ファイル生成中, false : ファイル生成完了</returns>
        private bool checkFileCreating()
        {
            // true means the file is still being created. It becomes false when the file is
            // missing, when it opens, or when its path is too long.
            var isFileCreating = true;

            try
            {
                // パスを作る
                var path = Path.Combine(CDtUriPathUtility.GetLocalPathString(Location), this.FileName);
                // ロギング
                CDtDefines.Logger.LogLocalFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", path);
                // ファイルが存在しない場合は待たない。
                if (!File.Exists(path))
                {
                    isFileCreating = false;
                }
                // Up to 10 open attempts with a 10 ms sleep after each failure, so a file that
                // stays locked costs about 100 ms plus the open attempts and returns true.
                for (var i = 0; isFileCreating && i < 10; i++)
                {
                    try
                    {
                        // Opening for read and write while sharing read, write and delete fails
                        // while another handle holds the file without sharing read and write, as a
                        // writer still producing it would.
                        using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete))
                        {
                            // 開くことができれば生成完了。
                        }
                        isFileCreating = false;
                    }
                    catch (PathTooLongException ex)
                    {
                        // A path that is too long will not change between attempts, so it counts
                        // as finished and Ready reports Executable.
                        isFileCreating = false;
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    catch (Exception ex)
                    {
                        // OutOfMemoryException is logged and rethrown out of Ready; every other
                        // exception counts as the file still being written.
                        if (ex is System.OutOfMemoryException)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            throw;
                        }
                        isFileCreating = true;

                        // 警告のロギング
                        CDtDefines.Logger.LogWarning(new StringBuilder("自動実行ファイル状態判定(待機) : ").Append(path).Append(" : ").Append(ex.GetType().FullName).Append(" : ").Append(ex.Message).ToString());

                        // ちょっと待つ
                        Thread.Sleep(10);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", isFileCreating);
            }

            return isFileCreating;
        }

        /// <summary>
        /// ファイル作成の待機処理でのタイムアウト監視を行う。
        /// </summary>
        /// <param name="i_fileCreationTimeout">ファイル作成完了タイムアウト。</param>
        /// <returns>true : タイムアウト完了, false : タイムアウト未了(継続実行)</returns>
        private bool isTimeoutFileCheck(int i_fileCreationTimeout)
        {
            bool isTimeout = false;
            // The cast to double keeps fractions: 90000 ms is 1.5 minutes, so the task is due 90
            // seconds after FirstExectionTime, which is set when the object is constructed. The <=
            // comparison means a task exactly at the boundary counts as timed out.
            if (FirstExectionTime.AddMinutes(((double)i_fileCreationTimeout / 1000 / 60)) <= DateTime.Now)
            {
                isTimeout = true;
            }

            return isTimeout;
        }

        #endregion
    }
}
