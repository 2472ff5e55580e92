/*
 * Loads one crawl of a shared-storage location into the Folder and Document tables of the database
 * given to the constructor. ExecuteInnerTran passes the connection to newCrawler, which runs a
 * root step and then a next step according to RunState. Because of this, a run that was
 * interrupted can resume at the step it had reached. The root step stores the starting folder. The
 * next step reads entries from Find.Next in batches of 1000 and writes each batch in its own
 * transaction through addTemp. findNext sets up the Find.Commit and Find.DestructionCommitData
 * callbacks, which share that method's local buffers to flush or roll back batches while Find is
 * running. Both insert commands are fields reused by every step and released in Dispose.
 */
#region Using

using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;

#endregion




namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// SMBデータベースのFolderテーブルとDocumentテーブルへ登録する。
    /// </summary>
    public class CDtDaoNewCrawler : CDtAbstractDaoCrawler
    {
        /// <summary>ログ</summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();


        #region Constructor

        /// <summary>
        /// 指定のSMBデータベースのFolderテーブルとDocumentテーブルへ登録する。
        /// </summary>
        /// <param name="dir">SMBデータベースのフルパス</param>
        public CDtDaoNewCrawler(String dir) : base(dir) { /* NOP */ }

        #endregion


        #region Abstract Method

        /// <summary>
        /// findRoot and addTemp reuse this command for the root folder and for every folder entry,
        /// and they assign Parameters before each execution.
        /// </summary>
        private CDtFindDataInsertFolder m_insFolder = new CDtFindDataInsertFolder();

        /// <summary>
        /// addTemp reuses this command for every file entry, setting HasExtended together with
        /// Parameters each time.
        /// </summary>
        private CDtFindDataInsertDoc m_insDoc = new CDtFindDataInsertDoc();


        /// <summary>
        /// コネクション（SMB（共有ストレージ））を取得してコマンドを実行する
        /// </summary>
        /// <param name="con">Connection</param>
        /// <returns>実行結果</returns>
        protected internal override int ExecuteInnerTran(DbConnection con)
        {
            // The null checks here only affect the log text; a null connection is still passed on
            // to newCrawler unchanged.
            s_log.LogPerformanceStart("CrawleDataCache : Library Key={0}", con != null ? con.DataSource : "null");
            s_log.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", GetType().Name, con != null ? con.ConnectionString : "null");
            try {
                return newCrawler(con);
            }
            finally
            {
                // The end entry is logged in finally, so it is written even when newCrawler
                // throws.
                s_log.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        #endregion


        #region private method

        /// <summary>
        /// Returns 0 when already stopped, and the root result when that result is below 1;
        /// otherwise it returns the root count plus the findNext count. Example: RunState is
        /// FindBefoer, the root insert returns 1 and findNext returns 250. findRoot moves RunState
        /// to FindStart, so the second check also passes and the result is 251. When RunState is
        /// already FindStart, only findNext runs.
        /// </summary>
        private int newCrawler(DbConnection con)
        {
            int r = 0;
            if (IsStop)
            {
                return r;
            }

            using (CDtStopWatch.StopWatch(DbName + ", Crawler New FindFirst"))
            {

                if (State.FindBefoer == RunState)
                {
                    r = findRoot(con);
                    // findRoot returns -1 when Find.Root fails. Any result below 1 stops here, so
                    // findNext never runs without a stored root.
                    if (r < 1)
                    {
                        return r;
                    }
                    // RunState is already FindStart at this point, so a later call to newCrawler
                    // on this object goes straight to findNext.
                    if (IsStop)
                    {
                        return r;
                    }
                }

                if (State.FindStart == RunState)
                {
                    r += findNext(con);
                }
            }
            return r;
        }

        /// <summary>
        /// SMB（共有ストレージ）のFindFirstを実行する内部メソッド
        /// </summary>
        /// <param name="con">SQLコネクション</param>
        /// <returns></returns>
        private int findRoot(DbConnection con)
        {
            // Stays -1 when Find.Root returns false; the transaction is then disposed without
            // Commit.
            int r = -1;

            using (DbTransaction t = con.BeginTransaction(IsolationLevel.ReadCommitted))
            using (InternalConnectedCmd(con, m_insFolder))
            {
                if (Find.Root())
                {
                    m_insFolder.Parameters = Find.DataSMB;
                    r = InternalExecuteParam(m_insFolder);

                    //キャンセルボタンを押下でFindNextを中断してコミットをせずに終了するために、着手
                    RunState = State.FindStart;

                    t.Commit();
                }
            }
            s_log.LogComment(2u, "{0}, {1} find root result={2}", DbName, GetType().Name, r);

            return r;
        }

        /// <summary>
        /// SMB（共有ストレージ）のFindNextを実行して結果をディレクトとテーブルに登録する内部メソッド
        /// </summary>
        /// <param name="con">SQLコネクション</param>
        /// <returns></returns>
        private int findNext(DbConnection con)
        {
            // Accumulates the counts returned by addTemp, including those written from inside the
            // Find.Commit callback.
            int ret = 0;

            // Full batches waiting to be written; each element is a 1000-entry list handed over
            // from dataList.
            var list = new List<IList<CDtFindDataSMB>>();

            //クローラフォルダから含まれているフォルダとファイル情報を取得してDBに登録。

            // 内部クラスでの値変更のための対処
            IList<CDtFindDataSMB> dataList = new List<CDtFindDataSMB>();
            // Number of entries in the current partial batch; it is reset to 0 each time a batch
            // is moved into list.
            int listCount = 0;
            IList<CDtFindDataSMB> backupDataList = new List<CDtFindDataSMB>();   //キャンセルボタンを押下で前回に戻す場合に使う。
            // The count that belongs to backupDataList; it is restored into listCount on rollback.
            int backupCount = 0;

            List<string> excludePathList = new List<string>();   //キャンセルボタン押下の前に登録されたフォルダを記録する。

            //取得したデータを保存する仕組みから記録する
            Find.Commit = () =>
            {
                //バックアップ
                if (listCount > 0)
                {
                    // Snapshots the partial batch that has not been written yet, so
                    // DestructionCommitData can return to this point. The snapshot is a new list,
                    // so later Adds to dataList do not change it.
                    backupDataList = new List<CDtFindDataSMB>(dataList);
                    backupCount = listCount;
                }
                else
                {
                    backupDataList = new List<CDtFindDataSMB>();
                    backupCount = 0;
                }

                //テーブルに登録
                foreach (var al in list)
                {
                    // Only full batches are written here. The partial dataList stays in memory and
                    // is written at the next Commit or after the loop.
                    ret += addTemp(con, al);
                }
                // Clearing prevents these batches from being written a second time after the loop.
                list.Clear();
            };

            //登録完了していないデータの保存を削除する
            Find.DestructionCommitData = (path, crawlState) =>
            {
                //削除
                listCount = backupCount;
                // Restores the partial batch and its count from the last Commit snapshot, and
                // drops every full batch gathered since then, so those entries are not written.
                dataList = new List<CDtFindDataSMB>(backupDataList);
                list.Clear();

                //フォルダ情報はキャンセルボタン押下の後に、クロール状態によっては再登録する
                excludePathList.Add(path);
            };

            //クロール状態をクリアする
            Find.TempFolderPath.Clear();

            // Entries are counted and batched only when DataSMB.Root is set. Example: 2500 usable
            // entries give two full batches of 1000, which are moved into list during the loop,
            // and a 500-entry remainder that is added afterwards. addTemp then runs three times,
            // unless Commit has already written some of the batches.
            while (Find.Next())
            {
                //パスの取得が失敗した場合はデータとして捨てる。
                if (Find.DataSMB.Root != null)
                {
                    var val = new CDtFindDataSMB(Find.DataSMB);
                    dataList.Add(val);
                    if (++listCount >= 1000)
                    {
                        //登録間隔になったらリストに保存する
                        list.Add(dataList);
                        listCount = 0;
                        // A new list is started instead of clearing the old one, because list
                        // still refers to the batch just handed over.
                        dataList = new List<CDtFindDataSMB>();
                    }

                    //キャンセルボタンを押下でFindNextを中断する
                    if (IsStop)
                    {
                        // Breaking here leaves RunState unchanged, but the entries already
                        // batched, including this one, are still written below.
                        break;
                    }
                }
            }

            //登録間隔に達していない場合があるため処理する
            if (listCount > 0)
            {
                list.Add(dataList);
            }

            //テーブルに登録
            foreach (var al in list)
            {
                // Writes whatever Commit has not written yet, one transaction per batch.
                ret += addTemp(con, al);
            }

            //キャンセルボタン押下の前に登録されたフォルダのクロール状態を更新する
            foreach (String excludePath in excludePathList)
            {
                CDtUpdateParentFolderCrawl update = null;
                try
                {
                    // Each path recorded by DestructionCommitData gets an update built by
                    // UpdateExcludeState. A null result skips the path, and the command is
                    // disposed in finally even when execution throws.
                    update = CDtDAOCmdUtility.UpdateExcludeState(excludePath, true);
                    if (null != update)
                    {
                        using (InternalConnectedCmd(con, update))
                        {
                            ret = InternalExecuteParam(update);
                        }
                    }
                }
                finally
                {
                    if (null != update) { update.Dispose(); }
                }
            }


            // A stopped crawl keeps RunState at FindStart, so a later call runs findNext again.
            if (!IsStop)
            {
                //終了
                RunState = State.Complete;
            }

            s_log.LogComment(2u, "{0}, {1} find next result={2}", DbName, GetType().Name, ret);

            return ret;
        }



        /// <summary>
        /// Writes one batch in a single transaction and returns a count. Folder entries add the
        /// value returned by the folder insert, while file entries add 1 each, whatever the
        /// document insert returns. Example: a batch of 3 folders and 997 files, where each folder
        /// insert returns 1, gives 1000. An exception before Commit leaves the whole batch
        /// uncommitted.
        /// </summary>
        private int addTemp(DbConnection con, IList<CDtFindDataSMB> list)
        {
            int ret = 0;

            s_log.LogComment(3u, "check findfirst performance");

            //クロール状態をFolderテーブルに登録する
            using (DbTransaction t = con.BeginTransaction(IsolationLevel.ReadCommitted))
            using (InternalConnectedCmd(con, m_insFolder))
            using (InternalConnectedCmd(con, m_insDoc))
            {
                foreach (var e in list)
                {
                    if (e.IsFolder)
                    {
                        m_insFolder.Parameters = e;
                        ret += InternalExecuteParam(m_insFolder);
                    }
                    else
                    {
                        //拡張属性に関する処理 
                        var hasExtended = CDtCrawler.NeedGetExtended(e);
                        m_insDoc.Parameters = e;
                        m_insDoc.HasExtended = hasExtended;
                        InternalExecuteParam(m_insDoc);
                        ret++;
                    }
                }
                t.Commit();
            }

            return ret;
        }

        #endregion

        #region Native Memory Release

        /// <summary>
        /// Disposes both insert commands and sets the fields to null before the base class
        /// disposes, so a repeated call skips them through the null checks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_insDoc) { m_insDoc.Dispose(); }
                m_insDoc = null;

                if (null != m_insFolder) { m_insFolder.Dispose(); }
                m_insFolder = null;

            }
            base.Dispose(disposing);
        }

        #endregion


    }

    /// <summary>
    /// Documentテーブルへ登録する。
    /// </summary>
    public class CDtFindDataInsertDoc : CDtAbstractInsertDoc<CDtFindData>
    {
        /// <summary>
        /// Documentテーブルの引数を渡さないコンストラクタ
        /// </summary>
        public CDtFindDataInsertDoc()
        {

        }

        /// <summary>
        /// Returns null; addTemp assigns Parameters before every execution of this command.
        /// </summary>
        protected override CDtFindData NewParameters()
        {
            return null;
        }

        /// <summary>
        /// 拡張属性取得通知用
        /// </summary>
        public bool HasExtended { get; set; }


        /// <summary>
        /// Values are written by position, so this order is what ties each value to a parameter.
        /// Both annotation-mask slots are always null. The crawl state is 1 when HasExtended is set
        /// and 4 otherwise. File name and extension are stored as they are, and again in the form
        /// returned by CIwString.ToSearchNormalize.
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtFindData parameters)
        {
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }
            int i = 0;
            dbParameters[i++].Value = parameters.Parent;                 // ParentFolder                    
            dbParameters[i++].Value = parameters.FileName;               // FileLeafName                        
            dbParameters[i++].Value = parameters.Name;                   // LocalizedFileName                       
            dbParameters[i++].Value = parameters.ExtensionWithoutDot;    // Extension                       
            dbParameters[i++].Value = parameters.FileAttributes;         // FileAttributes                      
            dbParameters[i++].Value = parameters.FileSize;               // FileSize                        
            dbParameters[i++].Value = parameters.CreationTime;           // CreationTime                    
            dbParameters[i++].Value = parameters.LastWriteTime;          // LastWriteTime                   
            dbParameters[i++].Value = null;                              // AnnotationIndexMask             
            dbParameters[i++].Value = null;                              // AnnotationMultiBitIndexMask     
            if (HasExtended){
                dbParameters[i++].Value = 1L;
            }else{
                dbParameters[i++].Value = 4L;
            }                                                            // Crawl State
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileName);     // SearchNormalizeFileName
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.ExtensionWithoutDot);    // SearchNormalizedExtention        
        }
    }

    /// <summary>
    /// Folderテーブルへ登録する。
    /// </summary>
    public class CDtFindDataInsertFolder : CDtAbstractInsertFolder<CDtFindDataSMB>
    {

        /// <summary>
        /// Returns null; findRoot and addTemp assign Parameters before each execution.
        /// </summary>
        protected override CDtFindDataSMB NewParameters()
        {
            return null;
        }

        /// <summary>
        /// Fills eight positional values from one entry. Unlike the document insert, it stores
        /// FullPath, and it takes the crawl state from the entry itself instead of using a fixed
        /// number.
        /// </summary>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtFindDataSMB parameters)
        {
            if (dbParameters == null) { throw new ArgumentNullException("dbParameters"); }
            if (parameters == null) { throw new ArgumentNullException("parameters"); }
            int i = 0;
            dbParameters[i++].Value = parameters.FileName;          // FileLeafName                     
            dbParameters[i++].Value = parameters.Name;              // LocalizedFileName                
            dbParameters[i++].Value = parameters.FullPath;          // RelativePathName                  
            dbParameters[i++].Value = parameters.FileAttributes;    // FileAttributes                   
            dbParameters[i++].Value = parameters.CreationTime;      // CreationTime                     
            dbParameters[i++].Value = parameters.LastWriteTime;     // LastWriteTime                    
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileName);      // SearchNormalizeFileName
            dbParameters[i++].Value = parameters.CrawlState;                                            // Crawl State

        }
    }


}
