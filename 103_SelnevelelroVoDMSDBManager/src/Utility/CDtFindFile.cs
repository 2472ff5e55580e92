/*
 * Walks a directory tree breadth-first through the Win32 FindFirstFileEx and FindNextFile calls,
 * one entry per call, exposing the current entry through Data. Callers run Initialize, then Root,
 * then Next until it returns false; Root has to come before Next because nextSub reads the handle
 * Root leaves behind, and the handle field starts out null. Directories found along the way are
 * queued and searched later with the pattern from GetFilter, so entries come out level by level.
 * Subclasses steer the walk through GetFilter, IsFindDir, IsFindRetryWithDefaultFilter and
 * nextSub, and callers add exclusion predicates in the constructor.
 */
namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// 指定したディレクトリ配下のファイル名を探索するクラス
    /// </summary>
    /// <remarks>
    /// 必要に応じて下位ディレクトリ、フィルタ、除外条件をセットして使用する
    /// サブクラスでFindFirstFile()時のファイルパターンの変更（拡張子）、
    /// サブクラスで取得した文字列をどうキュへ返すか条件決めが可能
    /// </remarks>
    public class CDtFindFile : IDisposable
    {
        /// <summary>
        /// .NETログ
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// デフォルトのファイル検索パターン
        /// </summary>
        protected const string DEFAULT_FILTER = "*";

        /// <summary>
        /// 下位ディレクトリが見つからない場合に、親ディレクトリで使用したフィルタで検索を試行するか？
        /// (必要に応じて override し True を返す)
        /// </summary>
        protected virtual bool IsFindRetryWithDefaultFilter
        {
            get
            {
                // Off by default, so a directory whose filtered search finds nothing is simply
                // skipped.
                return false;
            }
        }

        /// <summary>
        /// Find関数で使用するキュー
        /// </summary>
        private Queue<string> m_que;

        /// <summary>
        /// Find関数で使用するハンドル
        /// </summary>
        private SafeFileHandle m_handle = null;

        /// <summary>
        /// ファイル列挙の全体のルートを格納したハンドル
        /// </summary>
        protected SafeFileHandle Handle
        {
            get
            {
                return m_handle;
            }
        }

        /// <summary>
        /// 現在のキューの探索中の中心になるParentディレクトリ
        /// </summary>
        private CDtFindData m_data;

        /// <summary>
        /// ユーザーから指定されたディレクトリ
        /// </summary>
        private string m_root;

        /// <summary>
        /// ユーザーから指定されたディレクトリ
        /// </summary>
        protected string RootPath
        {
            get
            {
                return m_root;
            }
        }

        /// <summary>
        /// 現在のキューの探索中の中心になるParentディレクトリ
        /// </summary>
        protected string Dir
        {
            get
            {
                return m_dir;
            }

            set
            {
                m_dir = value;
            }
        }

        /// <summary>
        /// 現在のキューの探索中の中心になるParentディレクトリ
        /// </summary>
        private string m_dir;

        /// <summary>
        /// Find関数内で使用するキューへの参照
        /// </summary>
        protected Queue<string> Que
        {
            get
            {
                return m_que;
            }
        }

        /// <summary>
        /// キューを格納する
        /// <para>スレッドでRootから--ファイルを探すときはスレッドセーフのためにこのメソッドでコピーすること</para>
        /// <para>Queueのインスタンスは確保しない、Init()が直前に確保する</para>
        /// </summary>
        /// <param name="que"> コピーするキュー</param>
        protected void SetQue(Queue<string> que)
        {
            // Only swaps the reference; Initialize assigns a fresh queue, so a queue set before
            // Initialize is replaced by it.
            m_que = que;
        }

        /// <summary>
        /// 無効なハンドルを初期値にする
        /// </summary>
        private SafeFileHandle m_invalidHandle = 
            new SafeFileHandle(new IntPtr(-1), false);

        /// <summary>
        /// 除外ファイルリスト。
        /// <para>既定では "." と ".." を除外する</para>
        /// <para>追加の除外条件はコンストラクタで Func 型の配列として指定する</para>
        /// </summary>
        private List<Func<CDtFindData, bool>> m_excludeFuncList = new List<Func<CDtFindData, bool>>(){
                f => f.FileName == ".",
                f => f.FileName == ".."
            };

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dir"> 検索を開始するルートディレクトリ</param>
        public CDtFindFile(string dir)
        {
            m_root = dir;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dir"> 検索を開始するルートのディレクトリ</param>
        /// <param name="exclude">Root配下から取り除く条件の配列</param>
        public CDtFindFile(string dir, Func<CDtFindData, bool>[] exclude)
            : this(dir)
        {
            // Caller predicates are appended after the "." and ".." rules and run after them;
            // passing null makes AddRange throw ArgumentNullException.
            this.m_excludeFuncList.AddRange(exclude);
        }

        /// <summary>
        /// キュー初期化
        /// <para>アルゴリズムの基本部分だけ実装</para>
        /// </summary>
        public virtual void Initialize()
        {
            // A new queue on every Initialize drops anything left over from an earlier walk.
            m_que = new Queue<string>();

            // Closes a search handle still open from a previous walk; on the very first call the
            // handle is null and FindClose does nothing.
            FindClose();

            m_data = new CDtFindData();

            // The root is the only seed; its children are found when nextSub later dequeues it.
            m_que.Enqueue(m_root);
        }

        /// <summary>
        /// Rootを見つける
        /// </summary>
        /// <returns>true：見つかった　false:見つからない。この時はハンドルをinvalidにセットする</returns>
        public virtual bool Root()
        {
            // ハンドルを返しfindData（ファイルパス＋ファイル名）をセット
            bool ret = FindFirstFileExForRoot(m_root);
            // Every path through Root that does not throw ends in true, because RootRetry also
            // returns true; a root that cannot be read shows up as an empty walk, since the search
            // on the dequeued root fails and Next then finds the queue empty.
            if (ret)
            {
                // findDataはROOTのフォルダ名＋ファイル名のセットを保持
                m_data.SetRoot(m_root);
            }
            else
            {
                FindClose();

                // root がネットワーク パス (ビルトイン フォルダ以下 )
                return RootRetry(m_root);
            }

            return ret;
        }

        /// <summary>
        /// root 取得のリトライ処理
        /// </summary>
        /// <param name="root">ルートフォルダー</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool RootRetry(string root)
        {
            s_log.LogWarning("root retry to DirectoryInfo. path={0}", root);

            DirectoryInfo rootinfo = null;

            // Only the expected I/O, argument, security and access exceptions are logged and
            // absorbed so the walk can still start; any other exception is logged and rethrown.
            try
            {
                rootinfo = new DirectoryInfo(root);
                m_data.SetRoot(rootinfo);

                s_log.LogWarning("DirectoryInfo ok. path={0}", root);
            }
            catch (IOException e)
            {
                s_log.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                s_log.LogErrorException(e);
            }
            catch (System.Security.SecurityException e)
            {
                s_log.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                s_log.LogErrorException(e);
            }
            catch (Exception e)
            {
                s_log.LogErrorException(e);
                throw;
            }

            // rootinfo stays null only when the DirectoryInfo constructor itself threw; the root
            // is then recorded by its path string alone.
            if (rootinfo == null)
            {
                m_data.SetRootPath(root);
                s_log.LogWarning("DirectoryInfo is null. path={0}", root);
            }
            
            return true;
        }

        /// <summary>
        /// 次を見つける
        /// </summary>
        /// <returns>true:あった　false:なかった</returns>
        public bool Next()
        {
            // nextSub が null を返した場合(除外したもの)は次を探す
            bool? ret = null;
            // nextSub returns null for an excluded entry or for a directory that yielded nothing,
            // so the loop keeps going until it gets a real entry (true) or the queue runs out
            // (false).
            do
            {
                ret = nextSub();
            } while (!ret.HasValue);

            return ret.Value;
        }

        /// <summary>
        /// 指定したディレクトリの下位ディレクトリのパターン
        /// </summary>
        /// <param name="dir"> 検索するディレクトリ</param>
        /// <returns> 指定したディレクトリの下位ディレクトリのパターン。</returns>
        /// <remarks>
        /// サブクラスでオーバーライドし、ファイルの拡張子に応じて編集した下位ディレクトリのパターンを返す。
        /// </remarks>
        protected virtual string GetFilter(string dir)
        {
            // "*" matches every entry, subfolders included; a narrower pattern from a subclass
            // also limits which subfolders are found and therefore queued.
            return DEFAULT_FILTER;
        }

        /// <summary>
        /// 指定したディレクトリを探索するか判断する
        /// </summary>
        /// <param name="dir">ディレクトリパス</param>
        /// <returns>true:探索する  false:探索しない</returns>
        /// <remarks>必要に応じてオーバーライドしてください</remarks>
        protected virtual bool IsFindDir(string dir)
        {
            // Returning false skips listing that directory entirely; because its children are
            // never found, none of its subfolders are queued either.
            return true;
        }

        /// <summary>
        /// 次を見つける
        /// </summary>
        /// <returns>true:あった　false:なかった null:除外した</returns>
        protected virtual bool? nextSub()
        {
            bool result = false;

            // The handle is invalid after Root fell back to attribute data, after any FindClose
            // and after a failed search, so the method goes straight to the queue in those cases.
            if (!m_handle.IsInvalid)
            {
                result = FindNextFile();
            }

            if (!result)
            {
                // The exhausted or failed handle is closed before the next directory is opened, so
                // at most one native search handle is open at a time.
                FindClose();

                // An empty queue with no further match is the only way the walk reports its end.
                if (m_que.Count == 0)
                {
                    return false;
                }

                // 次探すディレクトリ                                
                m_dir = m_que.Dequeue();

                // When the directory is skipped, result stays false and the method returns null,
                // so Next moves on to the next queued directory.
                if (IsFindDir(m_dir))
                {
                    // ブラウズファイル
                    result = FindFirstFileEx(Path.Combine(m_dir, GetFilter(m_dir)));

                    // root フォルダーがネットワークパスの場合の対応
                    if (!result && IsFindRetryWithDefaultFilter)
                    {
                        // ブラウズファイル
                        result = FindFirstFileEx(Path.Combine(m_dir, DEFAULT_FILTER));
                    }
                }
            }

            
            if (result)
            {
                // SetParent ties the entry just read to the root and the directory being searched
                // before the exclusion and folder checks read it.
                m_data.SetParent(m_root, m_dir);

                // Exclusion comes before queuing, so an excluded folder is neither returned nor
                // descended into; the default "." and ".." rules keep a directory from queuing
                // itself or its parent again.
                if (IsExclude(m_data))
                {
                    return null;
                }

                // FIFO order makes the walk breadth-first: for root R holding folders A and B, all
                // of R's entries come first, then A's, then B's, then the next level.
                if (m_data.IsFolder)
                {
                    // フォルダ
                    m_que.Enqueue(m_data.FullPath);
                }
            }

            // result is false here only when a dequeued directory gave no first entry; that is
            // reported as null, not false, so the walk continues.
            return result ? true : (bool?)null;
        }

        /// <summary>
        /// 指定したファイル、フォルダを除外するか判定する
        /// </summary>
        /// <remarks>
        /// 除外条件に該当した時点で true を返す。
        /// </remarks>
        protected bool IsExclude(CDtFindData data)
        {
            // Predicates run in list order and stop at the first match, so later predicates are
            // not called for an entry already excluded.
            foreach (Func<CDtFindData, bool> exc in m_excludeFuncList)
            {
                if (exc.Invoke(data))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// FindClose
        /// </summary>
        /// <returns>true:成功　false:失敗 ハンドルが無効です</returns>
        /// <remarks>
        /// 失敗時ログ出力
        /// </remarks>
        protected bool FindClose()
        {
            // The null test covers the state before Root and after Dispose; an already invalid or
            // closed handle is left alone and false is returned.
            if ((m_handle != null) && (!m_handle.IsInvalid) && (!m_handle.IsClosed))
            {
                int result = NativeMethods.FindClose(m_handle);
                if (result == 0)
                {
                    s_log.LogError("Native FindClose win32 error 0x{0:X8}", Marshal.GetLastWin32Error());
                }

                // SetHandleAsInvalid keeps the SafeFileHandle from releasing the handle a second
                // time after the native FindClose, and the shared placeholder lets later IsInvalid
                // checks run without a null test.
                m_handle.SetHandleAsInvalid();
                m_handle = m_invalidHandle;

                return result == 0 ? false : true;
            }

            return false;
        }

        /// <summary>
        /// FindFirstFileExWラッパ
        /// </summary>
        /// <param name="dir">ディレクトリ</param>
        /// <returns>見つからなかった場合は、ハンドルがinValidになり false を返す</returns>
        protected bool FindFirstFileEx(string dir)
        {
            // The first match is written straight into m_data.Data through the out parameter, so
            // callers read it from Data without a separate copy step.
            m_handle = NativeMethods.FindFirstFileEx(
                    dir,
                    NativeMethods.FindExInfoLevels.Standard,
                    out m_data.Data,
                    NativeMethods.FindExSearchOps.NameMatch,
                    new IntPtr(0),
                    NativeMethods.FindFirstEx.CaseSensitive);

            // Clearing the data on failure keeps the entry read from the previous directory from
            // lingering in Data.
            if (m_handle.IsInvalid)
            {
                int error = Marshal.GetLastWin32Error();
                m_data.SetNull();
                s_log.LogError("Native FindFirstFileEx win32 error 0x{0:X8}, dir={1}", error, dir);
            }

            return !m_handle.IsInvalid;
        }

        /// <summary>
        /// ルートの探索を実行
        /// </summary>
        /// <param name="dir">ルートのディレクトリ</param>
        /// <returns>ファイル情報がなくてもルートは見つかる。</returns>
        /// <remarks>
        /// FindFirstFileExW で見つからなかった場合は、ファイル属性からルートの情報を取得する。
        /// </remarks>
        protected bool FindFirstFileExForRoot(string dir)
        {
            // ハンドルを確保し戻す
            m_handle = NativeMethods.FindFirstFileEx(
                dir,
                NativeMethods.FindExInfoLevels.Standard,
                out m_data.Data,
                NativeMethods.FindExSearchOps.NameMatch,
                new IntPtr(0),
                NativeMethods.FindFirstEx.CaseSensitive);

            // When the root cannot be opened as a search, attribute data stands in for the find
            // data, and the handle ends up as the invalid placeholder whether that succeeds or
            // not.
            if (m_handle.IsInvalid)
            {
                return GetRootFindData(m_root);
            }

            // Reached only with a valid handle, so this is true; the handle stays open and the
            // first nextSub call continues from it with FindNextFile.
            return !m_handle.IsInvalid;
        }

        /// <summary>
        /// FindNextFileWラッパ
        /// </summary>
        /// <returns>true:見つかった　false:無かった</returns>
        /// <remarks>
        /// ERROR_NO_MORE_FILES:何もないときはdataがセット出来ないのでセットしない。
        /// エラーの場合はハンドルを切るのでNullをセットする。
        /// </remarks>
        protected bool FindNextFile()
        {
            int result = NativeMethods.FindNextFile(m_handle, out m_data.Data);

            // With no more files the handle stays valid and Data untouched, so nextSub closes it
            // normally; any other error clears Data and drops the handle to the placeholder at
            // once.
            if (result == 0)
            {
                int error = Marshal.GetLastWin32Error();

                // 18 : ERROR_NO_MORE_FILES
                if (error != 18)
                {
                    m_data.SetNull();
                    // The failed handle is marked invalid and replaced without a native FindClose
                    // call, so nextSub's later FindClose has nothing to close.
                    m_handle.SetHandleAsInvalid();
                    m_handle = m_invalidHandle;
                    s_log.LogError("Native FindNextFile win32 error 0x{0:X8}", error);
                }
            }

            return result == 0 ? false : true;
        }

        /// <summary>
        /// ディレクトリ情報の取得
        /// </summary>
        /// <param name="dir">ディレクトリ</param>
        /// <returns>成功True　失敗False</returns>
        protected bool GetRootFindData(string dir)
        {
            NativeMethods.WIN32_FILE_ATTRIBUTE_DATA attr;
            attr = new NativeMethods.WIN32_FILE_ATTRIBUTE_DATA();

            // GetFileAttributesEx is applied to the directory path itself, with no search pattern.
            if (!NativeMethods.GetFileAttributesEx(dir, NativeMethods.FindExInfoLevels.Standard, ref attr))
            {
                int error = Marshal.GetLastWin32Error();
                m_data.SetNull();
                s_log.LogError("Native FindFirstFileEx win32 error 0x{0:X8}, dir={1}", error, dir);
                m_handle = m_invalidHandle;
                return false;
            }

            // WIN32_FIND_DATAに同じ項目をコピーする
            m_data.Data = new NativeMethods.WIN32_FIND_DATA();
            // Only the fields both structures share are copied; the rest of the new
            // WIN32_FIND_DATA keeps its default values.
            m_data.Data.dwFileAttributes = attr.dwFileAttributes;
            m_data.Data.ftCreationTime = attr.ftCreationTime;
            m_data.Data.ftLastAccessTime = attr.ftLastAccessTime;
            m_data.Data.ftLastWriteTime = attr.ftLastWriteTime;
            m_data.Data.nFileSizeLow = attr.nFileSizeLow;
            m_data.Data.nFileSizeHigh = attr.nFileSizeHigh;
            // The entry name is the last path segment, e.g. C:\Docs\Plans gives Plans, while a
            // path ending in a separator gives an empty name.
            m_data.Data.cFileName = Path.GetFileName(dir);

            // No search handle exists on this path, so the placeholder sends the first nextSub
            // straight to the queue.
            m_handle = m_invalidHandle;
            return true;
        }

        /// <summary>
        /// ファイル情報データ
        /// </summary>
        public CDtFindData Data
        {
            get { return m_data; }
            // Replacing it changes the object that later searches write into and that SetParent
            // and IsExclude act on.
            set { m_data = value; }
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        public void Dispose()
        {
            // .NET FrameWork 4.0 リソースリーク対策
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        /// <param name="disposing">true:Dispose呼出  false:不使用</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // FindClose releases any open search through the native call first, so the handle
                // check below normally sees the placeholder.
                FindClose();

                m_que = null;

                // The placeholder is compared by reference so it is disposed only once, below; it
                // was created without handle ownership, so disposing it closes nothing native.
                if ((m_handle != null) && (m_handle != m_invalidHandle))
                {
                    m_handle.Dispose();
                }

                // Nulling the fields makes a second Dispose harmless: FindClose and both checks
                // treat null as nothing to do.
                m_handle = null;

                if (m_invalidHandle != null)
                {
                    m_invalidHandle.Dispose();
                }

                m_invalidHandle = null;
            }
        }
    }
}
