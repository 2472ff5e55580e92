/*
 * Lets custom tab data be read, changed, imported and exported by callers on several threads. All
 * three fields are static, so the edit session and both locks are shared by every instance in the
 * process. BeginCustomTabDataEdit stores the calling thread's managed ID as the single session
 * holder, and EndCustomTabDataEdit clears it only when called from that same thread. Add, edit,
 * delete and replica creation throw InvalidOperationException unless the current thread holds the
 * session. Those calls, the list, lookup and name reads, and import and export all run their
 * CDtCustomTabUtility call under s_editProcessLock. The limit, format, preset-shape and conversion
 * helpers take no lock and need no session.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element
{
    /// <summary>
    /// EyeLead Binder バインダーライブラリ用のカスタムデータベースオブジェクト.
    /// </summary>
    /// <remarks>
    ///     VersionUpで用いるすべての時分タブデータの操作を提供する.
    /// </remarks>
    public class CDtExtraTabDataAccessObject
    {
        //  排他処理を行うスレッドIDを示すNULL許可整数型変数
        private static Nullable<Int32> s_editThreadId = null;

        //  排他処理を行うスレッドIDの排他オブジェクト
        private static Object s_editThreadIdLock = new Object();

        //  カスタムタブ情報を更新する処理の排他オブジェクト
        private static Object s_editProcessLock = new Object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// なし
        /// </remarks>
        public CDtExtraTabDataAccessObject()
        {
        }



        #region パブリック静的関数群

        /// <summary>
        /// カスタムタブデータ内においての登録可能最大回数を取得します.
        /// </summary>
        public static int GetCustomDataGreatestRegistrationCount()
        {
            // Pure pass-through with no lock and no session check, like the other limit and preset
            // helpers up to ConvertPresetTabPaperFormat.
            return CDtCustomTabUtility.GetCustomDataGreatestRegistrationCount();
        }

        /// <summary>
        /// カスタムタブデータ名称の最大文字列数を取得します.
        /// </summary>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static int GetCustomDataNameGreatestLength()
        {
            return CDtCustomTabUtility.GetCustomDataNameGreatestLength();
        }

        /// <summary>
        /// 時分タブのデフォルトの紙形式を取得します.
        /// </summary>
        /// <returns>時分タブの紙形式</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static DtTabPaperFormat GetDefaultTabFormat()
        {
            return CDtCustomTabUtility.GetDefaultTabFormat();
        }

        /// <summary>
        /// カスタムデータがない状態の初期化済みカスタムタブ情報を生成します.
        /// </summary>
        /// <returns>カスタムタブ情報</returns>
        /// <remarks>
        /// 本関数は、カスタムデータの初期化でのみ使用します.
        /// それ以外では使用しないでください.
        /// </remarks>
        public static CDtTabCustomData CreateEmptyTabCustomData()
        {
            return CDtCustomTabUtility.CreateEmptyTabCustomData();
        }

        /// <summary>
        /// ソフトにおけるデフォルトの時分タブ形状を取得します.
        /// </summary>
        /// <returns>デフォルトの形状情報</returns>
        /// <remarks>
        /// 本関数はカスタムタブを使用する必要がある場合に使用してください.
        /// </remarks>
        public static CDtTabCustomData GetDefaultCustomTabData()
        {
            return CDtCustomTabUtility.GetDefaultCustomTabData();
        }

        /// <summary>
        /// EyeLead Binderの初期設定で用意されている時分タブの形状情報を取得します.
        /// </summary>
        /// <param name="i_paperId">時分タブペーパー形状種別ID</param>
        /// <param name="i_tabCount">時分タブの並列数</param>
        /// <returns>形状情報</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static CDtTabShape GetPresetTabShape(int i_paperId, int i_tabCount)
        {
            // No lock is taken, so this preset lookup never waits on an import or an edit in
            // another thread.
            return CDtCustomTabUtility.GetPresetTabShape(i_paperId, i_tabCount);
        }

        /// <summary>
        /// 並列数からペーパー形状種別IDを取得します 
        /// </summary>
        /// <param name="i_tabPaperFormat">時分タブペーパー形状種別</param>
        /// <returns>ペーパー形状種別ID</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static int ConvertPresetTabCount(DtTabPaperFormat i_tabPaperFormat)
        {
            return CDtCustomTabUtility.ConvertPresetTabCount(i_tabPaperFormat);
        }

        /// <summary>
        /// ペーパー形状種別IDから並列数を取得します
        /// </summary>
        /// <param name="i_tabCount">時分タブの並列数</param>
        /// <returns>ペーパー形状種別ID</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static DtTabPaperFormat ConvertPresetTabPaperFormat(int i_tabCount)
        {
            return CDtCustomTabUtility.ConvertPresetTabPaperFormat(i_tabCount);
        }

        /// <summary>
        /// カスタムタブデータリストを取得します.
        /// </summary>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static IList<CDtTabCustomData> GetCustomTabDataList()
        {
            IList<CDtTabCustomData> result = null;

            // The lock keeps this read from interleaving with an add, edit, delete, replica,
            // import or export on another thread; no edit session is needed to read. Only the
            // utility call is inside the lock, and the caller uses the returned list after the
            // lock is released.
            lock (s_editProcessLock)
            {
                result = CDtCustomTabUtility.GetCustomTabDataList();
            }

            return result;

        }

        /// <summary>
        /// カスタムタブデータを取得します.
        /// </summary>
        /// <param name="i_targetDataId">対象時分タブデータID</param>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static CDtTabCustomData GetCustomTabData(Guid i_targetDataId)
        {
            CDtTabCustomData result = null;

            lock (s_editProcessLock)
            {
                // Serialized with changes in the same way as the list read; only the call itself
                // is locked.
                result = CDtCustomTabUtility.GetCustomTabData(i_targetDataId);
            }

            return result;

        }

        /// <summary>
        /// 指定されたカスタムタブ名がユニークな名称であるか
        /// </summary>
        /// <param name="i_tabDataName">チェック対象カスタムタブ名</param>
        /// <returns>true:ユニークである false:存在する名称である</returns>
        /// <remarks>
        /// 本関数はプレビュー情報からIsUniqueDataName関数と重複するため、
        /// 名称入力時など、EditCustomTabData/AddCustomTabDataを呼ばない時に
        /// 使用してください.
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static bool IsUniqueCustomTabDataName(string i_tabDataName)
        {
            bool result = false;

            // The answer holds for the data at the moment of the call; a later add or edit is a
            // separate locked step.
            lock (s_editProcessLock)
            {
                result = CDtCustomTabUtility.IsUniqueCustomTabDataName(i_tabDataName);
            }

            return result;
         }

        /// <summary>
        /// 基準カスタムタブ名から、対象時分タブ情報群内でユニーク時分タブ名称を生成する.
        /// </summary>
        /// <param name="i_baseTabDataName">基準時分タブ名(最大文字数は考慮しない)</param>
        /// <returns>ユニーク時分タブ名称</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static string CreateUniqueDataName(string i_baseTabDataName)
        {
            string result = null;

            lock (s_editProcessLock)
            {
                // Locked so the name is built from data that no other thread is changing during
                // the call.
                result = CDtCustomTabUtility.CreateUniqueDataName(i_baseTabDataName);
            }

            return result;

        }

        #endregion

        #region パブリック関数群

        /// <summary>
        /// 時分タブ情報を編集行為を開始します.
        /// </summary>
        /// <returns>編集開始状態(同じスレッド内 : true false:別スレッドにより誰かが編集開始している)</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public Boolean BeginCustomTabDataEdit()
        {
            // Starts true and becomes false only when another holder is already recorded.
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The check and the set happen under one lock, so when two threads call at once
                // exactly one sees null and claims the session.
                lock (s_editThreadIdLock)
                {                
                    // Any existing holder makes this fail, the calling thread included. For
                    // example, thread 5 claims the session and gets true; a second Begin from
                    // thread 5 or a Begin from thread 7 gets false while 5 still holds it.
                    if (s_editThreadId == null)
                    {
                        // The managed thread ID is what isSameEditThread and EndCustomTabDataEdit
                        // later compare against.
                        s_editThreadId = Thread.CurrentThread.ManagedThreadId;
                    }
                    else
                    {
                        result = false;
                    }
                }
                // The return sits inside try, so the finally log records the final result.
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// 時分タブ情報を編集行為を終了します.
        /// </summary>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public void EndCustomTabDataEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Uses the same lock as Begin and isSameEditThread, so a release cannot interleave
                // with a claim or a check.
                lock (s_editThreadIdLock)
                {
                    // Ending with no session held is rejected instead of being ignored.
                    if (s_editThreadId == null)
                    {
                        throw new InvalidOperationException("カスタムタブの編集が開始されていない状態で終了要求がありました.");
                    }

                    // Null has already been ruled out, so this compares the stored ID with the
                    // current thread's ID. For example, with thread 5 holding the session, End
                    // from thread 7 throws and thread 5 keeps it.
                    if (s_editThreadId != Thread.CurrentThread.ManagedThreadId)
                    {
                        throw new InvalidOperationException("カスタムタブの編集を開始したスレッドと異なるスレッドから終了要求がありました.");
                    }

                    // Releases the session, so the next Begin from any thread succeeds.
                    s_editThreadId = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }            
        }

        /// <summary>
        /// カスタム時分タブデータを追加登録する.
        /// </summary>
        /// <param name="i_addTabData">追加するカスタム時分タブデータインスタンス</param>
        /// <returns>追加した時分タブデータのGUID</returns>
        /// <remarks>
        /// 指定した時分タブデータのカスタム情報の
        /// アプリケーション種別IDと時分タブペーパー形状種別IDに合致する
        /// 同一情報登録数がContantでも設定してある最大値を超えている場合 
        /// InvalidOperationException発生.
        /// </remarks>
        public Guid AddCustomTabData(CDtTabCustomData i_addTabData)
        {
            // Guid.Empty is what the end log shows if the check or the add throws.
            Guid result = Guid.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_addTabData);

                // Throws when no session exists or another thread holds it. Only the holder can
                // call End, so the session cannot be cleared between this check and the lock
                // below.
                if (!isSameEditThread())
                {
                    throw new InvalidOperationException("カスタムタブの編集を許可していないスレッドから実行されました.");
                }

                // Serializes the add with reads, import and export on other threads, which do not
                // need the session and so are not blocked by it.
                lock (s_editProcessLock)
                {
                    //  カスタムタブデータを追加する
                    result = CDtCustomTabUtility.AddCustomTabData(i_addTabData);

                    // Returning inside the lock releases it on exit, and the finally block still
                    // logs the result.
                    return result;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

        }

        /// <summary>
        /// 時分タブデータを編集する.
        /// </summary>
        /// <param name="i_targetTabDataId">対象時分タブデータID</param>
        /// <param name="i_newTabData">編集するカスタムタブデータのインスタンス</param>
        /// <returns>編集したカスタムタブデータのGUID</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新は行われません.
        /// </remarks>
        public Guid EditCustomTabData(Guid i_targetTabDataId, CDtTabCustomData i_newTabData)
        {
            Guid result = Guid.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_targetTabDataId, i_newTabData);

                // Same session gate as AddCustomTabData, checked before the process lock is taken.
                if (!isSameEditThread())
                {
                    throw new InvalidOperationException("カスタムタブの編集を許可していないスレッドから実行されました.");
                }

                lock (s_editProcessLock)
                {
                    //  カスタムタブデータを編集する
                    result = CDtCustomTabUtility.EditCustomTabData(i_targetTabDataId, i_newTabData);

                    // The GUID the utility reports for the edited data is returned unchanged.
                    return result;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// 時分タブデータを削除する.
        /// </summary>
        /// <param name="i_targetTabDataIds">削除対象カスタム時分タブデータのGUID一覧</param>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新は行われません.
        /// </remarks>
        public void DeleteCustomTabData(IList<Guid>i_targetTabDataIds)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_targetTabDataIds);

                // Same session gate; a rejected call deletes nothing.
                if (!isSameEditThread())
                {
                    throw new InvalidOperationException("カスタムタブの編集を許可していないスレッドから実行されました.");
                }

                lock (s_editProcessLock)
                {                    
                    // The whole ID list goes to the utility in one call under the lock, so other
                    // threads see either none or all of this delete.
                    CDtCustomTabUtility.DeleteCustomTabData(i_targetTabDataIds);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カスタムタブデータの複製を作成する.(ファイルエクスポートによる再読み込みではありません)
        /// </summary>
        /// <param name="i_originalCustomTabDataId">対象時分タブデータID</param>
        /// <returns>複製を作成したカスタムタブデータのGUID</returns>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新は行われません.
        /// </remarks>
        public Guid CreateReplicaCustomTabData(Guid i_originalCustomTabDataId)
        {
            Guid result = Guid.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_originalCustomTabDataId);

                // Same session gate as the other changing calls.
                if (!isSameEditThread())
                {
                    throw new InvalidOperationException("カスタムタブの編集を許可していないスレッドから実行されました.");
                }

                lock (s_editProcessLock)
                {
                    //  複製を作成する
                    result = CDtCustomTabUtility.CreateReplicaCustomTabData(i_originalCustomTabDataId);

                    return result;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }
        #endregion

        #region カスタムタブデータファイル インポート/エクスポート

        /// <summary>
        /// カスタム時分タブデータファイルを取り込む
        /// </summary>
        /// <param name="i_importFilePath">取り込むファイルのフルパス</param>
        /// <remarks>
        /// 本関数内でデータベースに情報追記される可能性あり.
        /// </remarks>
        /// <returns>読み込み結果情報</returns>
        public static CDtTabCustomDataImportResult ImportCustomTabDataFile(string i_importFilePath)
        {
            CDtTabCustomDataImportResult result = null;

            try
            {
                // Static methods have no instance for GetType(), so the class name is written as a
                // literal.
                CDtDefines.LOGGER.LogFunctionStart("CDtExtraTabDataAccessObject." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_importFilePath);

                // Import takes only the process lock and needs no edit session, so it can run
                // while another thread holds one; the two are still kept apart by this lock.
                lock (s_editProcessLock)
                {
                    result = CDtCustomTabUtility.ImportCustomTabDataFile(i_importFilePath);

                    return result;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtExtraTabDataAccessObject." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// カスタム時分タブデータファイルを出力する.
        /// </summary>
        /// <param name="i_exportFilePath">エクスポート対象となるファイルパス</param>
        /// <param name="i_exportTabDataIdList">エクスポート対象となるタブデータインスタンス</param>
        /// <remarks>
        /// 本関数呼び出しによるデータベース更新はありません.
        /// </remarks>
        public static void ExportCustomTabDataFile(string i_exportFilePath, IList<Guid> i_exportTabDataIdList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtExtraTabDataAccessObject." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_exportFilePath, i_exportTabDataIdList);

                // The export runs under the process lock, so changes from other threads cannot
                // interleave with the data being written.
                lock (s_editProcessLock)
                {
                    CDtCustomTabUtility.ExportCustomTabDataFile(i_exportFilePath, i_exportTabDataIdList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtExtraTabDataAccessObject." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// カスタムタブの編集を許可するスレッドかどうか
        /// </summary>
        /// <returns>同じスレッドである場合はtrue</returns>
        /// <remarks>
        /// なし
        /// </remarks>
        private Boolean isSameEditThread()
        {
            // Starts true and becomes false on either failing condition below.
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                lock (s_editThreadIdLock)
                {
                    // False when no session exists or when the holder differs. For example, with
                    // thread 5 holding the session the result is true on thread 5 and false on
                    // thread 7; with no holder it is false on every thread.
                    if (s_editThreadId == null || s_editThreadId != Thread.CurrentThread.ManagedThreadId)
                    {
                        result = false;
                    }
                }
                // The lock is released before returning, so callers act on the result outside
                // s_editThreadIdLock.
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }
    }
}
