using System;
using System.Collections.Generic;
using System.Security;
using System.IO;

using Selnevel.elroVo.DMS.DBManager.Utility;


namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// SMB用ディレクトリ検索
    /// </summary>
    public class CDtFindFileSMB : CDtFindFile
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        public CDtFindFileSMB(string dir)
            : base(dir)
        {
        }

        /// <summary>
        /// Marker file name to crawl state. A plain file with one of these names stops the scan
        /// below its folder. The default Dictionary comparer is case-sensitive, so "Exclude.iwu" is
        /// not a marker.
        /// </summary>
        private Dictionary<string, DtCrawlState> m_excludeFiles = new Dictionary<string, DtCrawlState>()       {
            { "exclude.iwu",    DtCrawlState.DT_CRAWL_EXCLUDE },
            { "dtFax.iwu",  DtCrawlState.DT_CRAWL_OTHER_FAX },
            { "dtConverter.iwu",    DtCrawlState.DT_CRAWL_OTHER_CONVERTER },
            { "dt.iwu",  DtCrawlState.DT_CRAWL_SMB_MAKEINFO },
        };

        /// <summary>
        /// 反映開始前の巡回処理を行います。
        /// 
        /// 具体的には一時テーブルに変更を行います。
        /// </summary>
        internal System.Action Commit;
        /// <summary>
        /// Receives the marker file's full path, not its folder's, and the crawl state as an int.
        /// </summary>
        internal System.Action<string, int> DestructionCommitData;
        /// <summary>
        /// Subfolders of the directory being listed. They are queued only when its listing ends, so
        /// a marker found later in the same directory can still drop them.
        /// </summary>
        internal IList<string> TempFolderPath = new List<string>();

        /// <summary>
        /// The open handle is closed before Data is replaced. The queue starts with only the root.
        /// </summary>
        public override void Initialize()
        {
            SetQue(new Queue<string>());
            FindClose();
            Data = new CDtFindDataSMB();
            Que.Enqueue(RootPath);
        }


        /// <summary>
        /// ルートディレクトリを検索。
        /// SMBはDirectoryInfoだとルート取得できないことがあるので対応。
        /// SMBを走査しているプロセス(__UDevDbm.exe)が起動ユーザでファイルアクセスを行うと、DirectoryInfoではアクセス拒否エラーになる。
        /// (Guestでもだめだった)
        /// 本処理では管理共有項目（ドライブ共有項目）に対してはGuestでもアクセスできるパスだった、他の項目に対しては共有項目に設定されたユーザでエラーが発生 
        /// なおexceptionが発生しなかったときにnullを抜けてくるケースがあったのでそのときもDirectoryInfoで取得するように変更
        /// </summary>
        /// <returns></returns>
        public override bool Root()
        {
            // RootRetry always returns true, so this only returns false if FindFirstFileExForRoot
            // itself does, and then the fallback runs.
            bool isRoot = FindFirstFileExForRoot(RootPath);

            if (isRoot) 
            {
                DataSMB.SetRoot(RootPath);
            }
            else
            {
                // Releases the handle from the failed attempt before falling back.
                FindClose();
                return RootRetry(RootPath);
            }
            return isRoot;
        }

    /// <summary>
    /// DirectoryInfoでディレクトリが存在するか
    /// </summary>
    /// <param name="root"></param>
    /// <returns></returns>
    private bool RootRetry(string root)
        {
            s_log.LogWarning("root retry to DirectoryInfo. path={0}", root);
            DirectoryInfo directoryInfo = null;
            try 
            {
                directoryInfo = new DirectoryInfo(root);
                DataSMB.SetRoot(directoryInfo);
                s_log.LogWarning("DirectoryInfo ok. path={0}", root);
            }
            catch (IOException ioe)
			{
                s_log.LogErrorException(ioe);
			}
            catch (ArgumentException ae)
	        {
                s_log.LogErrorException(ae);
	        }
            catch (SecurityException se)
            {
                s_log.LogErrorException(se);
	        }
            catch (UnauthorizedAccessException we)
	        {
                s_log.LogErrorException(we);
	        }
            catch (System.Exception e)
            {
                s_log.LogErrorException(e);
                throw;
            }            

            // Construction failed, so at least the path is kept and the scan can start from it.
            if (directoryInfo == null) {
                // ルートパスだけはセットする
                DataSMB.SetRootPath(root);
                s_log.LogWarning("DirectoryInfo is null. path={0}", root);
            }
            return true;
        }

        /// <summary>
        /// Returns false when the queue is empty and null when the current entry must be skipped
        /// or the dequeued directory could not be opened. It returns true otherwise.
        /// </summary>
        protected override bool? nextSub()
        {
            bool ret = false;
            if (!Handle.IsInvalid)
            {
                ret = FindNextFile();
            }
            if (!ret)
            {
                FindClose();

                // 処理を一度停止
                if (Commit != null)
                {
                    // Runs once per finished directory listing, before that directory's subfolders
                    // are queued.
                    Commit();
                }

                // Subfolders join the queue only after a whole listing, which makes the scan
                // breadth-first.
                foreach (var item in TempFolderPath)
                {
                    Que.Enqueue(item);
                }

                TempFolderPath.Clear();

                if (Que.Count == 0)
                {
                    return false;
                }

                Dir = Que.Dequeue();
                if (IsFindDir(Dir))
                {
                    ret = FindFirstFileEx(Path.Combine(Dir, GetFilter(Dir)));
                    if (!ret && IsFindRetryWithDefaultFilter)
                    {
                        ret = FindFirstFileEx(Path.Combine(Dir, "*"));
                    }
                }
            }
            if (ret)
            {
                DataSMB.SetParent(RootPath, Dir);

                if (isExcludeIWU(DataSMB))
                {
                    if (DestructionCommitData != null)
                    {
                        // The indexer cannot throw here: isExcludeIWU already checked the key.
                        int crawlState = (int)m_excludeFiles[DataSMB.FileName];
                        DestructionCommitData(DataSMB.FullPath, crawlState);
                    }
                    // このフォルダ以下の走査中止
                    TempFolderPath.Clear();
                    // Subfolders already seen in this directory are dropped, and the rest of the
                    // listing is not read.
                    FindClose();

                    return null;
                }

                if (IsExclude(Data))
                {
                    return null;
                }
                if (DataSMB.IsFolder)
                {
                    TempFolderPath.Add(DataSMB.FullPath);
                }
            }
            return ret ? true : (bool?)null;
        }

        /// <summary>
        /// IWUファイルによって除外するか
        /// </summary>
        /// <param name="findData"></param>
        /// <returns></returns>
        private bool isExcludeIWU(CDtFindDataSMB findData)
        {
            // A folder named like a marker is not a marker.
            if (!findData.IsFolder && m_excludeFiles.ContainsKey(findData.FileName))
            {
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// CDtFindDataインスタンスを取得。
        /// </summary>
        public CDtFindDataSMB DataSMB
        {
            get { return Data as CDtFindDataSMB; }
        }
    }
}
