/*
 * Single entry point for the app's auto-execution folders, with two sides. For locking, it calls
 * the static lock checks and the lock manager singleton, and brackets each call with function
 * start/end logging. For target settings, it forwards to a handler that is created lazily on first
 * use. ClearAutoExecutionFolder discards that handler so the next call builds a new one. The
 * constructor hooks the target count into the monitor count manager, which reads through the same
 * lazy handler.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// <para>自動実行対象フォルダ管理クラス。</para>
    /// </summary>
    public class CDtAutoExecutionFolderManager
    {
        /// <summary>
        /// クラス名。
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionFolderManager";

        /// <summary>
        /// 唯一のインスタンス。
        /// </summary>
        private static CDtAutoExecutionFolderManager s_instance = new CDtAutoExecutionFolderManager();

        /// <summary>
        /// 自動実行対象フォルダの処理を管理するクラス。
        /// </summary>
        private CDtAutoExecutionFolderHandler m_autoExecutionFolderHandler = null;

        /// <summary>
        /// 唯一のインスタンス。
        /// </summary>
        public static CDtAutoExecutionFolderManager Instance
        {
            // The instance is created by the static initializer, so its constructor has already
            // registered the count delegate before any caller can use it.
            get { return CDtAutoExecutionFolderManager.s_instance; }
        }

        /// <summary>
        /// AutoExecutionFolderHandlerを取得。
        /// </summary>
        private CDtAutoExecutionFolderHandler AutoExecutionFolderHandler
        {
            get
            {
                // The handler is created on first access and again after ClearAutoExecutionFolder
                // has reset the field to null.
                if (m_autoExecutionFolderHandler == null)
                {
                    m_autoExecutionFolderHandler = new CDtAutoExecutionFolderHandler();
                }

                return m_autoExecutionFolderHandler;
            }
        }

        /// <summary>
        /// 自動実行対象フォルダリスト。
        /// </summary>
        public CDtAutoExecutionTargetList TargetList
        {
            // Reading this property can itself create the handler.
            get { return AutoExecutionFolderHandler.TargetList; }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private CDtAutoExecutionFolderManager() 
        {
            // The delegate captures this instance and reads the count at call time. A count
            // request made after ClearAutoExecutionFolder therefore builds a new handler.
            CDtMonitorTargetCountManager.Instance.AutoExecutionTargetCountGetDelegate = () =>
            {
                return this.TargetList.TargetList.Count;
            };
        }

        #region 自動実行対象フォルダロック

        /// <summary>
        /// 特定のフォルダのオーナー情報を取得する。
        /// </summary>
        /// <param name="i_folderPath">オーナー情報を取得する対象のフォルダのパス。</param>
        /// <returns>オーナー情報。</returns>
        public CDtAutoExecutionFolderOwnerInfo GetOwnerInfo(string i_folderPath)
        {
            CDtAutoExecutionFolderOwnerInfo ownerInfo = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_folderPath);

                // If the folder is missing or unreadable, the exception propagates; the finally
                // block still logs the end, with Return = null.
                ownerInfo = CDtAutoExecutionFolderLockManager.GetOwnerInfo(i_folderPath);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", ownerInfo);
            }
            return ownerInfo;
        }

        /// <summary>
        /// チェック対象が監視対象フォルダにできるかチェックする。
        /// </summary>
        /// <returns>監視対象フォルダにできるなら真、そうでないなら偽</returns>
        public bool CanLocked(string i_folderPath)
        {
            bool canLock = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_folderPath);

                // The static check does not consult registrations. A folder that another instance
                // holds locked throws the access exception instead of returning false.
                canLock = CDtAutoExecutionFolderLockManager.CanLock(i_folderPath);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", canLock);
            }
            return canLock;
        }

        /// <summary>
        /// 指定された監視対象フォルダがロックされているかどうか判定する。
        /// </summary>
        /// <param name="i_folderPath">ロック対象のフォルダのパス。</param>
        /// <returns>ロックされているなら真、そうでないなら偽。</returns>
        public bool IsLocked(string i_folderPath)
        {
            // An unregistered folder yields false here instead of the ArgumentException the lock
            // manager would throw.
            bool isLocked = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_folderPath);

                CDtAutoExecutionFolderLockManager lockManager = CDtAutoExecutionFolderLockManager.Instance;

                if (lockManager.Contains(i_folderPath))
                {
                    // For a registered folder, the lock manager also drops a held lock whose info
                    // file no longer names this machine and user, so the answer can turn false.
                    isLocked = lockManager.IsLocked(i_folderPath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", isLocked);
            }

            return isLocked;
        }

        /// <summary>
        /// 指定された監視対象フォルダをロックする。
        /// </summary>
        /// <param name="i_folderPath">ロック対象のフォルダのパス。</param>
        public void Lock(string i_folderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_folderPath);

                CDtAutoExecutionFolderLockManager lockManager = CDtAutoExecutionFolderLockManager.Instance;

                // Registration is automatic, so callers only need the path.
                if (!lockManager.Contains(i_folderPath))
                {
                    lockManager.Regist(i_folderPath);
                }

                // This check both tests the state and clears a stale lock, so a lock lost to
                // another owner is reacquired by the Lock call below.
                if (!lockManager.IsLocked(i_folderPath))
                {
                    // On contention this throws CDtAutoExecutionFolderAlreadyLockedException, and
                    // the folder stays registered but unlocked.
                    lockManager.Lock(i_folderPath);
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 指定された監視対象フォルダをアンロックする。
        /// </summary>
        /// <param name="i_folderPath">アンロックするフォルダのパス。</param>
        public void Unlock(string i_folderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_folderPath);

                CDtAutoExecutionFolderLockManager lockManager = CDtAutoExecutionFolderLockManager.Instance;

                // Unregistered folders are skipped silently, so calling Unlock twice is harmless.
                if (lockManager.Contains(i_folderPath))
                {
                    if (lockManager.IsLocked(i_folderPath))
                    {
                        lockManager.Unlock(i_folderPath);
                    }
                    // Unregist always runs for a registered folder, so after this call the path is
                    // no longer tracked, locked or not.
                    lockManager.Unregist(i_folderPath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 指定された監視対象フォルダのロックのオーナー情報を解除する。
        /// </summary>
        /// <param name="i_folderPath">オーナー情報を解除するフォルダのパス。</param>
        public void ReleaseOwner(string i_folderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_folderPath);

                // This deletes the info file only if it names this machine and user, and then
                // unregisters the folder if it was registered.
                CDtAutoExecutionFolderLockManager.Instance.ReleaseOwner(i_folderPath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        /// <summary>
        /// 自動実行指定フォルダの情報を取得。
        /// </summary>
        /// <param name="i_folderPath">対象フォルダパス</param>
        /// <returns>対象フォルダの情報　対象フォルダ自動実行設定が存在しない場合は、null</returns>
        public CDtAutoExecutionTarget GetAutoExecutionTarget(string i_folderPath)
        {
            // All members from here down use the lazily created handler; none of them go through
            // the lock manager.
            return this.AutoExecutionFolderHandler.GetAutoExecutionTarget(i_folderPath);
        }

        /// <summary>
        /// 指定フォルダの自動実行設定を取得します。
        /// </summary>
        /// <param name="i_cabinetPath">フォルダが存在するキャビネットパス</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>自動実行設定に登録されていない場合は、DtAutoExecutionType.None。</returns>
        public DtAutoExecutionType GetAutoExecutionType(string i_cabinetPath, string i_folderPath)
        {
            // According to the handler's contract, folders without settings give
            // DtAutoExecutionType.None instead of null.
            return this.AutoExecutionFolderHandler.GetAutoExecutionType(i_cabinetPath, i_folderPath);
        }

        /// <summary>
        /// 指定フォルダが自動実行サスペンド状態か取得します
        /// </summary>
        /// <param name="i_cabinetPath">フォルダが存在するキャビネットパス</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>自動実行設定に登録されていない、もしくはサスペンド状態でない場合はfalse</returns>
        public bool GetIsSuspendedStatus(string i_cabinetPath, string i_folderPath)
        {
            // According to the handler's contract, a folder with no settings reports false, the
            // same as one that is not suspended.
            return this.AutoExecutionFolderHandler.GetIsSuspendedStatus(i_cabinetPath, i_folderPath);
        }

        /// <summary>
        /// 指定フォルダのPDF変換設定を取得。
        /// </summary>
        /// <param name="i_folderPath">対象フォルダパス</param>
        /// <returns>対象フォルダのPDF変換設定　対象フォルダ自動実行設定が存在しない場合は、null</returns>
        public CDtAutoExecutionConvertPdfSettings GetConvertPdfSettings(string i_folderPath)
        {
            // According to the handler's contract, the result is null when the folder has no
            // auto-execution settings, so callers must check before use.
            return this.AutoExecutionFolderHandler.GetConvertPdfSettings(i_folderPath);
        }

        /// <summary>
        /// 指定フォルダの印刷設定を取得。
        /// </summary>
        /// <param name="i_folderPath">対象フォルダパス</param>
        /// <returns>対象フォルダの印刷設定　対象フォルダ自動実行設定が存在しない場合は、null</returns>
        public CDtAutoExecutionPrintSettings GetPrintSettings(string i_folderPath)
        {
            return this.AutoExecutionFolderHandler.GetPrintSettings(i_folderPath);
        }

        /// <summary>
        /// 自動実行設定を追加。
        /// </summary>
        /// <param name="i_target">追加情報</param>
        /// <param name="o_resultList">更新された対象フォルダとその時のエラー情報</param>
        public void AddAutoExecutionTarget(CDtAutoExecutionTarget i_target, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // Like the update methods below, this passes a fixed true flag to the handler and
            // leaves o_resultList for the handler to fill.
            this.AutoExecutionFolderHandler.InsertAutoExecutionTarget(i_target, true, o_resultList);
        }

        /// <summary>
        /// 自動実行設定を解除。
        /// </summary>
        /// <param name="i_target">削除情報</param>
        /// <param name="o_resultList">更新された対象フォルダとその時のエラー情報</param>
        public void RemoveAutoExecutionTarget(CDtAutoExecutionTarget i_target, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            this.AutoExecutionFolderHandler.RemoveAutoExecutionTarget(i_target, true, o_resultList);
        }

        /// <summary>
        /// 自動実行設定を一時停止。
        /// </summary>
        /// <param name="i_target">一時停止する情報</param>
        /// <param name="o_resultList">更新された対象フォルダとその時のエラー情報</param>
        public void SuspendAutoExecutionTarget(CDtAutoExecutionTarget i_target, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            this.AutoExecutionFolderHandler.SuspendAutoExecutionTarget(i_target, true, o_resultList);
        }

        /// <summary>
        /// 自動実行設定を再開。
        /// </summary>
        /// <param name="i_target">再開する情報</param>
        /// <param name="o_resultList">更新された対象フォルダとその時のエラー情報</param>
        public void StartAutoExecutionTarget(CDtAutoExecutionTarget i_target, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            this.AutoExecutionFolderHandler.StartAutoExecutionTarget(i_target, true, o_resultList);
        }

        /// <summary>
        /// 印刷設定を更新。
        /// </summary>
        /// <param name="i_target">自動実行対象フォルダ情報</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="o_resultList">更新された対象フォルダとその時のエラー情報</param>
        public void UpdateSettings(CDtAutoExecutionTarget i_target, CDtAutoExecutionPrintSettings i_printSettings, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // The overload is chosen by the settings type at compile time; this one forwards print
            // settings.
            this.AutoExecutionFolderHandler.UpdateSettings(i_target, true, i_printSettings, o_resultList);
        }

        /// <summary>
        /// PDF変換設定を更新。
        /// </summary>
        /// <param name="i_target">自動実行対象フォルダ情報</param>
        /// <param name="i_convertPdfSettings">PDF変換設定。</param>
        /// <param name="o_resultList">更新された対象フォルダとその時のエラー情報</param>
        public void UpdateSettings(CDtAutoExecutionTarget i_target, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // This overload forwards PDF conversion settings with the same fixed true flag.
            this.AutoExecutionFolderHandler.UpdateSettings(i_target, true, i_convertPdfSettings, o_resultList);
        }

        /// <summary>
        /// CDtAutoExecutionFolderHandlerの情報を削除。
        /// </summary>
        public void ClearAutoExecutionFolder()
        {
            // Only the handler reference is dropped. Folder locks held through the lock manager
            // are untouched, and the next handler-backed call creates a fresh handler.
            m_autoExecutionFolderHandler = null;
        }

        /// <summary>
        /// DAD自動実行対象かどうか判定
        /// </summary>
        /// <param name="i_folderPath">対象フォルダ</param>
        /// <returns>true:DAD自動実行設定あり</returns>
        public bool IsAutoExecutionTarget(string i_folderPath)
        {
            // This asks the handler whether the folder has auto-execution settings.
            return this.AutoExecutionFolderHandler.IsAutoExecutionTarget(i_folderPath);
        }

        /// <summary>
        /// 自動実行処理のタイムアウト経過時間（上限）を取得
        /// </summary>
        /// <returns>自動実行処理のタイムアウト経過時間（上限）。(単位：分)</returns>
        public static int GetExecuteTimeoutMinutes()
        {
            // This static helper needs neither the instance nor a handler and returns minutes.
            return CDtAutoExecutionFolderHandler.GetExecuteTimeoutMinutes();
        }

        /// <summary>
        /// 自動実行処理のファイル生成タイムアウト経過時間（上限）を取得
        /// </summary>
        /// <returns>自動実行処理のファイル生成タイムアウト経過時間（上限）。(単位：分)</returns>
        public static int GetFileCreationTimeoutMinutes()
        {
            // Also static, this returns the file-creation timeout in minutes, as the handler
            // supplies it.
            return CDtAutoExecutionFolderHandler.GetFileCreationTimeoutMinutes();
        }
    }
}
