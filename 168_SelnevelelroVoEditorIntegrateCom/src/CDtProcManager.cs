/*
 * Tracks named processes, each assigned to a section, and raises CompleteProcSection when every
 * registered process of a section has finished. The expected order is StartRegistrationProc,
 * RegisterManageProc for each process, EndRegistrationProc, and then CompleteManageProc as work
 * finishes. A completion before EndRegistrationProc is recorded as Finish but raises no event, and
 * finishing the same name again never raises one either. Dictionary reads and writes take a
 * dedicated lock object, and the event handler runs while that lock is held.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using CIwLogger = Selnevel.iW.Common.Library.Log.CIwLogger;

namespace Selnevel.elroVo.Editor.Integrate.Common {
    /// <summary>
    /// プロセスの完了などを管理する機構クラス
    /// </summary>
    public class CDtProcManager : IDisposable {
        #region メンバ変数定数宣言

        /// <summary>
        /// ログに表示するクラス名
        /// 慣例的なメソッド表示名に合わせました。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtProcManager";
        #endregion

        #region メンバ変数

        /// <summary>
        /// 管理対象処理を一覧で管理する辞書
        /// </summary>
        private Dictionary<string, CDtManageProcData> m_manageProcDictionary;
        /// <summary>
        /// Lock object for the dictionary; a separate object is used rather than the dictionary
        /// itself.
        /// </summary>
        private object m_lockManageProcDictionary;

        /// <summary>
        /// プロセス管理項目の登録完了フラグ
        /// </summary>
        private bool m_isFinishedResisterProc;

        /// <summary>
        /// プロセスが指定された状態に終了した際に通知を行うイベント
        /// </summary>
        public event EventHandler<CDtCompleteProcEventArgs> CompleteProcSection;
        
        /// <summary>
        /// プロセスが指定された状態の終了値保持メンバ
        /// </summary>
        public DtProcSection CompletePrcStatus {
            // Rises to CanEdit the first time that section completes and is never lowered here;
            // the check relies on the enum order, where values below CanEdit come before it.
            get;
            private set;
        }

        #endregion

        #region 破棄関連

        // Dispose用フラグ
        private bool m_disposed = false;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 処理の完了を管理する機構のコンストラクタ
        /// </summary>
        public CDtProcManager() {
            try {
                CDtDefines.Logger.LogFunctionStart(
                     LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);

                this.m_disposed = false;

                // Starts false, so no event can fire until EndRegistrationProc is called.
                this.m_isFinishedResisterProc = false;

                this.m_manageProcDictionary = new Dictionary<string, CDtManageProcData>();

                this.m_lockManageProcDictionary = new object();

                // Clears any handlers; subscribers attach after construction.
                this.CompleteProcSection = null;

                // None means no section has completed yet.
                this.CompletePrcStatus = DtProcSection.None;

            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
        }

        #endregion

        #region メンバ関数
        /// <summary>
        /// 管理対象処理を管理辞書に登録する
        /// </summary>
        /// <param name="i_manageProc">管理対象処理名</param>
        /// <param name="i_procSection">終了するプロセスセクション名</param>
        public void RegisterManageProc(string i_manageProc, DtProcSection i_procSection) {
            try {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("RegisterManageProc"),
                    "Argument1 = {0} : Argument2 = {1}", i_manageProc, i_procSection);


                // 引数チェック
                if (String.IsNullOrEmpty(i_manageProc) == true) {
                    // ログに残したうえで例外とする
                    CDtDefines.Logger.LogError("i_manageProcにnull・空文字は渡せません", i_manageProc);
                    // Null or empty names throw ArgumentException after being logged.
                    throw new ArgumentException("i_manageProcにnull・空文字は渡せません", "i_manageProc");
                }
                
                lock (this.m_lockManageProcDictionary) {
                    // 登録されていないキーなら登録を行う
                    if (this.m_manageProcDictionary.ContainsKey(i_manageProc) == false) {
                        // A name already in the dictionary is ignored, so its first section and
                        // its current status are kept.
                        CDtManageProcData manageProcData = new CDtManageProcData();
                        // New entries start as Ready, meaning not finished, which holds back their
                        // section's completion.
                        manageProcData.ProcStatus = DtProcStatus.Ready;
                        manageProcData.ProcSection = i_procSection;

                        // Names are keys, so a name appears only once even if it is registered for
                        // several sections.
                        this.m_manageProcDictionary.Add(i_manageProc, manageProcData);
                    }
                }


            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("RegisterManageProc"), null);
            }
        }
        /// <summary>
        /// 管理対象処理の処理が完了したことを通知する
        /// </summary>
        /// <param name="i_manageProc">管理対象処理名</param>
        public void CompleteManageProc(string i_manageProc) {
            try {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CompleteManageProc"), "Argument1 = {0}", i_manageProc);

                // 引数チェック
                if (String.IsNullOrEmpty(i_manageProc) == true) {
                    // An empty string also raises ArgumentNullException here, unlike
                    // RegisterManageProc, which raises ArgumentException.
                    throw new ArgumentNullException("i_manageProc");
                }

                //管理情報の状態を更新
                DtProcSection targetProcSection = DtProcSection.None;

                // The status update and the completion check share one lock, so two threads
                // finishing the last two processes of a section cannot both miss, or both raise,
                // the event.
                lock (this.m_lockManageProcDictionary) {
                    //管理情報の状態を更新
                    if (this.m_manageProcDictionary.ContainsKey(i_manageProc) == true) {
                        // A second completion of the same name leaves targetProcSection as None,
                        // so no repeat event is raised; unregistered names are also ignored.
                        if (this.m_manageProcDictionary[i_manageProc].ProcStatus != DtProcStatus.Finish) {
                            this.m_manageProcDictionary[i_manageProc].ProcStatus = DtProcStatus.Finish;
                            // The section is captured only on the first transition to Finish; it
                            // drives the check below.
                            targetProcSection = this.m_manageProcDictionary[i_manageProc].ProcSection;
                        }
                    }

                    // The event needs a subscriber and a finished registration. The handler is
                    // invoked inside the lock, so other threads calling into the manager wait
                    // until it returns.
                    if (this.CompleteProcSection != null && this.m_isFinishedResisterProc == true) {
                        // Example: section CanEdit has processes A and B. Completing A finds B
                        // still Ready, so no event; completing B makes the check true and the
                        // event fires with CanEdit.
                        if (targetProcSection != DtProcSection.None && this.checkManageProcStatus(targetProcSection) == true) {
                            //編集可能になった時点で状態を記録する
                            if (this.CompletePrcStatus < DtProcSection.CanEdit && targetProcSection == DtProcSection.CanEdit) {
                                //プロセスが一通終わった事があるフラグを立てる
                                this.CompletePrcStatus = DtProcSection.CanEdit;
                            } else {
                            }

                            //管理情報が期待する状態になっていることを通知する
                            this.CompleteProcSection(this, new CDtCompleteProcEventArgs(targetProcSection));
                        }
                    }
                }

            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CompleteManageProc"), null);
            }
        }

        /// <summary>
        /// プロセス管理項目の登録開始を通知します。
        /// </summary>
        public void StartRegistrationProc() {
            try {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("StartRegistrationProc"), null);

                // Reopening registration suppresses events until EndRegistrationProc is called
                // again; statuses that are already Finish are kept.
                this.m_isFinishedResisterProc = false;

            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("StartRegistrationProc"), null);
            }
        }
        /// <summary>
        /// プロセス管理項目の登録終了を通知します。通知するまでは処理の完了が通知されなくなります。
        /// </summary>
        public void EndRegistrationProc() {
            try {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("EndRegistrationProc"), null);

                // This flag is written without the dictionary lock; it is read inside
                // CompleteManageProc.
                this.m_isFinishedResisterProc = true;

            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("EndRegistrationProc"), null);
            }
        }
        /// <summary>
        /// クラスのデータを文字列化する処理
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// string.Format呼び出し直前に警告が出るので文字列補間式を作りました。
        /// </remarks>
        public override string ToString() {
            // Only the base type name is included, not the dictionary contents.
            FormattableString rString = $"Base:{base.ToString()}";
            return rString.ToString(CultureInfo.CurrentCulture);
        }
        #endregion

        #region メソッド(破棄関連)
        /// <summary>
        /// 破棄メソッド
        /// </summary>
        public void Dispose() {
            // The logging wraps the whole dispose sequence, including the protected overload.
            CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose"), null);

            this.Dispose(true);
            GC.SuppressFinalize(this);

            CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose"), null);
        }

        /// <summary>
        /// 破棄処理(Dispose()から呼ばれる)
        /// </summary>
        protected virtual void Dispose(bool i_disposing) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose"), null, "i_disposing");

                // The flag makes repeated calls harmless; it is set even when i_disposing is
                // false.
                if (this.m_disposed == false) {
                    if (i_disposing == true) {
                        //リソース破棄処理
                        this.m_manageProcDictionary.Clear();
                        // The dictionary is nulled, so the manager must not be used for
                        // registration or completion after Dispose.
                        this.m_manageProcDictionary= null;
                    }

                    this.m_disposed = true;
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose"), null);
            }
        }

        #endregion

        #region private関数群
        /// <summary>
        /// 管理対象工程のステータスをチェックする
        /// </summary>
        /// <param name="i_procSection">管理対象工程</param>
        /// <returns></returns>
        private bool checkManageProcStatus(DtProcSection i_procSection) {
            // Starts true, so a section with no registered processes counts as complete. It is
            // called only from inside the lock taken in CompleteManageProc.
            bool result = true;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("checkManageProcStatus"),
                    "Argument1 = {0}", i_procSection);
                // 辞書を全探索し、指定工程に未完了の処理があるかを調べる
                CDtManageProcData data = null;
                // Every entry is scanned for each completion, so the cost grows with the number of
                // registered processes.
                foreach (var key in this.m_manageProcDictionary.Keys) {
                    data = this.m_manageProcDictionary[key];
                    if (data.ProcSection == i_procSection) {
                        if (data.ProcStatus != DtProcStatus.Finish) {
                            // There is no break, so the scan continues after the first unfinished
                            // process, but the result stays false.
                            result = false;
                        }
                    }
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("checkManageProcStatus"),
                    "Return = {0}", result);
            }

            return result;
        }

        #endregion
    }

    /// <summary>
    /// 内部プロセスデータクラス
    /// </summary>
    internal class CDtManageProcData {
        #region メンバ変数定数宣言

        /// <summary>
        /// ログに表示するクラス名
        /// 慣例的なメソッド表示名に合わせました。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtManageProcData";
        #endregion

        /// <summary>
        /// 管理対象処理の実行状況ステータス
        /// </summary>
        public DtProcStatus ProcStatus { get; set; }
        /// <summary>
        /// 管理対象処理の工程
        /// </summary>
        public DtProcSection ProcSection { get; set; }
        
        /// <summary>
        /// 内部プロセスデータクラス
        /// </summary>
        public CDtManageProcData() {
            // Both values start as None and are replaced by RegisterManageProc with Ready and the
            // requested section.
            try {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);

                this.ProcStatus = DtProcStatus.None;

                this.ProcSection = DtProcSection.None;

            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), null);
            }
        }
        /// <summary>
        /// クラスのデータを文字列化する処理
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// string.Format呼び出し直前に警告が出るので文字列補間式を作りました。
        /// </remarks>
        public override string ToString() {
           // Like CDtProcManager.ToString, this shows only the base type name and none of the
           // status or section values.
           FormattableString rString = $"Base:{base.ToString()}";
            return rString.ToString(CultureInfo.CurrentCulture);
        }
    }
}
