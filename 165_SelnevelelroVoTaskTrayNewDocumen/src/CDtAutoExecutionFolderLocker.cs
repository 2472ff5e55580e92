using System;
using System.IO;
using System.Text;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// <para>自動実行対象フォルダロッククラス。</para>
    /// <para>自動実行対象フォルダに情報用のファイルを配備し、アプリケーションのインスタンス間でフォルダの排他制御を行う。</para>
    /// <para>存在し続けると、別のユーザから自動実行フォルダとして設定できないため、ファイル解放時に存在するファイル内の情報が自分の端末、ログインしているユーザが作ったものだったら削除する。</para>
    /// <para>他のユーザが作ったフォルダの自動実行対象フォルダを設定する場合は、そのユーザがiW-DTを起動して自動実行フォルダを解除した時に、ファイル解放時の過程で削除される。</para>
    /// </summary>
    internal class CDtAutoExecutionFolderLocker : IDisposable
    {
        /// <summary>
        /// 情報ファイルのファイル名。
        /// </summary>
        private const string InfoFileName = ".elroVo.iwaefo";

        // 情報ファイルの区切り文字と現在マシンとユーザの情報。
        private static readonly CDtAutoExecutionFolderOwnerInfo myselfInfo = new CDtAutoExecutionFolderOwnerInfo(
            DtAutoExecutionFolderOwner.Myself, Environment.MachineName, Environment.UserDomainName + "\\" + Environment.UserName);
        /// <summary>
        /// A tab separates the machine and user names. A name that itself contains a tab would make
        /// the file unreadable by decodeOwnerInfo.
        /// </summary>
        private static readonly char OwnerInfoEncodeSeparator = '\t';

        /// <summary>
        /// アプリケーションが持つファイルストリーム。
        /// </summary>
        private FileStream m_fileStream = null;

        /// <summary>
        /// 監視対象フォルダのパス。
        /// </summary>
        public string FolderPath { get; private set; }

        /// <summary>
        /// 監視対象フォルダのパスのローカルパス。
        /// </summary>
        public string LocalFolderPath
        {
            get
            {
                // Every file-system access goes through this converted local path; FolderPath
                // itself is kept as given for matching and messages.
                return FolderPath.GetLocalPathString();
            }
        }

        /// <summary>
        /// ロックされているなら真、されていないなら偽。
        /// </summary>
        public bool IsLocked
        {
            // Holding the stream is the lock itself; there is no separate flag to keep in sync.
            get { return m_fileStream != null; }
        }

        /// <summary>
        /// ロック情報ファイルの格納先パス。
        /// </summary>
        private string InfoFilePath
        {
            // For example, with a local path of D:\Scan the info file is D:\Scan\.elroVo.iwaefo.
            get { return Path.Combine(LocalFolderPath, InfoFileName); }
        }

        /// <summary>
        /// 破棄済みフラグ。
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_folderPath">監視フォルダのパス。</param>
        public CDtAutoExecutionFolderLocker(string i_folderPath)
        {
            // The constructor only stores the path and touches no files, so creating a locker
            // never fails on inaccessible folders.
            FolderPath = i_folderPath;
        }

        /// <summary>
        /// 特定のフォルダのオーナー情報を取得する。
        /// </summary>
        /// <param name="i_folderPath">オーナー情報を取得する対象のフォルダのパス。</param>
        /// <returns>オーナー情報。</returns>
        public static CDtAutoExecutionFolderOwnerInfo GetOwnerInfo(string i_folderPath)
        {
            // These defaults are what the method returns when the folder has no info file or its
            // first line is empty: owner None with empty names.
            DtAutoExecutionFolderOwner owner = DtAutoExecutionFolderOwner.None;
            string machineName = string.Empty;
            string userName = string.Empty;

            try
            {
                // The path is converted to a local path before any existence checks.
                string localPath = i_folderPath.GetLocalPathString();

                // A missing folder is an error, while a missing info file inside an existing
                // folder is not.
                if (!Directory.Exists(localPath))
                {
                    // ディレクトリがない場合は例外
                    throw new DirectoryNotFoundException(i_folderPath);
                }

                // ファイルが無い場合はオーナー情報は無いので何もしない。
                string lockFilePath = Path.Combine(localPath, InfoFileName);
                if (File.Exists(lockFilePath))
                {
                    // The reader allows read and write sharing because the owning process keeps
                    // the file open with write access. A narrower share mode here would fail with
                    // a sharing violation while the folder is locked.
                    using (FileStream fileStream = new FileStream(lockFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(fileStream))
                    {
                        // Only the first line is used. A line that does not split into exactly two
                        // parts throws ArgumentException, which none of the catches below handles.
                        Tuple<string, string> decodedString = decodeOwnerInfo(reader.ReadLine());
                        if (decodedString != null)
                        {
                            machineName = decodedString.Item1;
                            userName = decodedString.Item2;

                            // きちんと情報が入っている場合はオーナーかそうでないかを判定する。
                            owner = IsOwnerMyself(machineName, userName) ? DtAutoExecutionFolderOwner.Myself : DtAutoExecutionFolderOwner.Others;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // The catch order matters. FileNotFoundException and DirectoryNotFoundException
                // both derive from IOException, so they must come before the general IOException
                // catch. A directory that is missing stays a DirectoryNotFoundException and is not
                // turned into the access exception.
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            catch (FileNotFoundException e)
            {
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            catch (DirectoryNotFoundException e)
            {
                // ディレクトリがない場合は例外
                throw new DirectoryNotFoundException(i_folderPath, e);
            }
            catch (IOException e)
            {
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            return new CDtAutoExecutionFolderOwnerInfo(owner, machineName, userName);
        }
        
        /// <summary>
        /// チェック対象が監視対象フォルダにできるかチェックする。
        /// </summary>
        /// <returns>監視対象フォルダにできるなら真、そうでないなら偽</returns>
        public static bool CanLock(string i_folderPath)
        {
            // Unlike GetOwnerInfo, the existence check here is on the parent of the folder, so a
            // folder that does not exist yet can still pass.
            bool canLock = false;
            try
            {
                string localPath = i_folderPath.GetLocalPathString();

                // For a drive root such as C:\, GetDirectoryName returns null and
                // Directory.Exists(null) is false, so this branch is taken and the call ends in
                // the access exception.
                if (!Directory.Exists(Path.GetDirectoryName(localPath)))
                {
                    // チェック対象フォルダの親フォルダがない場合は例外
                    throw new DirectoryNotFoundException(i_folderPath);
                }

                // For an existing info file, a read/write open that shares only reads tests whether
                // another handle blocks it, and the stream is closed at once. A folder without the
                // info file skips this and yields true.
                string lockFilePath = Path.Combine(localPath, InfoFileName);
                if (File.Exists(lockFilePath))
                {
                    // If another instance holds the lock, its handle has write access, which this
                    // FileShare.Read open refuses. The resulting sharing-violation IOException is
                    // rethrown as CDtAutoExecutionFolderAccessException instead of returning
                    // false.
                    using (FileStream fileStream = new FileStream(lockFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    {
                    }
                    canLock = true;
                }
                else
                {
                    canLock = true;
                }
            }

            catch (UnauthorizedAccessException)
            {
                // Being denied access is the only case that returns false.
                canLock = false;
            }
            catch (FileNotFoundException)
            {
                // The info file vanishing between File.Exists and the open means nothing blocks
                // the folder, so the answer is true.
                canLock = true;
            }
            catch (System.Security.SecurityException e)
            {
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            catch (DirectoryNotFoundException e)
            {
                // 存在しないディレクトリの場合は例外
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            catch (IOException e)
            {
                throw new CDtAutoExecutionFolderAccessException(i_folderPath, e);
            }
            return canLock;
        }

        /// <summary>
        /// 指定された値がこの端末とユーザの値かどうかを取得する。
        /// </summary>
        /// <param name="i_machineName">比較対象のマシン名。</param>
        /// <param name="i_userName">比較対象のユーザ名。</param>
        /// <returns>指定された値がこの端末とユーザの値なら真、そうでないなら偽。</returns>
        private static bool IsOwnerMyself(string i_machineName, string i_userName)
        {
            // Both comparisons are ordinal and case-sensitive, so a file naming "host1" is not
            // Myself on a machine reporting "HOST1".
            return i_machineName.Equals(myselfInfo.MachineName) && i_userName.Equals(myselfInfo.UserName);
        }

        /// <summary>
        /// ロックファイル内の文字列を編集する。
        /// </summary>
        /// <param name="i_machineName">ファイルに書き込むマシン名。</param>
        /// <param name="i_userName">ファイルに書き込むユーザ名。</param>
        /// <returns>編集した文字列。</returns>
        private static string encodeOwnerInfo(string i_machineName, string i_userName)
        {
            return i_machineName + OwnerInfoEncodeSeparator + i_userName;
        }

        /// <summary>
        /// ロックファイル内の文字列を解析する。
        /// </summary>
        /// <param name="i_encodedString">ロックファイルから読み込んだ文字列。</param>
        /// <returns>Item1がマシン名、Item2がユーザ名。ロックファイルから読み込んだものが解析できなかった場合はnull。</returns>
        private static Tuple<string, string> decodeOwnerInfo(string i_encodedString)
        {
            // An empty or missing first line is reported as no owner instead of as an error.
            if (string.IsNullOrEmpty(i_encodedString))
            {
                // nullやからの場合はチェックしない。
                return null;
            }

            string[] realStrings = i_encodedString.Split(OwnerInfoEncodeSeparator);
            // Any part count other than two throws ArgumentException, including a line with no tab
            // at all.
            if (realStrings.Length != 2)
            {
                throw new ArgumentException("invalid encodedString");
            }
            return new Tuple<string, string>(realStrings[0], realStrings[1]);
        }

        /// <summary>
        /// 監視対象フォルダを排他する。
        /// </summary>
        /// <exception cref="CDtAutoExecutionFolderAlreadyLockedException">既に監視対象フォルダが排他されている場合。</exception>
        public void Lock()
        {
            try
            {
                ThrowIfDisposed();

                // If a stream is already held, Lock does nothing; the manager is the one that
                // treats locking twice as an error.
                if (m_fileStream == null)
                {
                    // FileMode.Create truncates any existing info file, including one left by
                    // another owner, as long as no one holds it open. FileShare.Read lets other
                    // instances read the owner line but not open it for writing.
                    m_fileStream = CIwFile.CreateHiddenFile(InfoFilePath, FileAccess.ReadWrite, FileShare.Read, FileMode.Create);
                    // The writer is told to leave the stream open, so disposing it flushes the
                    // owner line without closing the handle that forms the lock.
                    using (StreamWriter writer = new StreamWriter(m_fileStream, Encoding.UTF8, 4096, true))
                    {
                        writer.WriteLine(encodeOwnerInfo(myselfInfo.MachineName, myselfInfo.UserName));
                    }
                }
            }
            catch (CIwHiddenFileCreateFailedException e)
            {
                // Unlock runs first so a failed attempt never leaves the instance reporting itself
                // locked.
                Unlock();

                // 共有違反、ロック違反の場合は既に排他されている。
                if (e.LastError == 32 || e.LastError == 33)
                {
                    throw new CDtAutoExecutionFolderAlreadyLockedException(FolderPath, e);
                }

                // Error 3 is surfaced as DirectoryNotFoundException and error 5 as
                // UnauthorizedAccessException, both wrapped in the access exception with the
                // info-file path.
                if (e.LastError == 3)
                {
                    DirectoryNotFoundException exception = new DirectoryNotFoundException("Failed CreateFile. path=" + InfoFilePath, e);
                    throw new CDtAutoExecutionFolderAccessException(InfoFilePath, exception);
                }

                if (e.LastError == 5)
                {
                    UnauthorizedAccessException exception = new UnauthorizedAccessException("Failed CreateFile. path=" + InfoFilePath, e);
                    throw new CDtAutoExecutionFolderAccessException(InfoFilePath, exception);
                }

                // Any other code is wrapped as a generic IOException that carries the raw
                // LastError value in its message.
                IOException ex = new IOException("Failed CreateFile. path=" + InfoFilePath + ", LastError=" + e.LastError);
                throw new CDtAutoExecutionFolderAccessException(InfoFilePath, ex);
            }
        }

        /// <summary>
        /// 監視対象フォルダの排他を解除する。
        /// </summary>
        public void Unlock()
        {
            ThrowIfDisposed();

            // Closing the handle lets other instances lock the folder again, but the info file and
            // its owner line stay on disk.
            if (m_fileStream != null)
            {
                m_fileStream.Dispose();
                m_fileStream = null;
            }
        }

        /// <summary>
        /// 自分が所有権を持っているロックを解除する。
        /// </summary>
        public void ReleaseOwner()
        {
            try
            {
                // The own handle is closed first so it does not block the ownership read and the
                // deletion that follow.
                Unlock();

                CDtAutoExecutionFolderOwnerInfo ownerInfo = GetOwnerInfo(FolderPath);
                // Files naming another machine or user are left alone, as are missing files
                // (None).
                if (ownerInfo.Owner == DtAutoExecutionFolderOwner.Myself)
                {
                    // Access, missing-folder and I/O failures from these steps are swallowed
                    // below; an ArgumentException from a malformed info file still propagates.
                    CIwFile.Delete(InfoFilePath, true);
                }
            }
            catch (CDtAutoExecutionFolderAccessException)
            {
                // 例外のエラーだったとしても、何もしない。
            }
            catch (DirectoryNotFoundException)
            {
                // 例外のエラーだったとしても、何もしない。
            }
            catch (System.IO.IOException)
            {
                // 例外のエラーだったとしても、何もしない。
            }
        }

        #region IDisposable メンバ

        /// <summary>
        /// 破棄処理。
        /// </summary>
        public void Dispose()
        {
            // After disposal, Lock, Unlock and ReleaseOwner throw ObjectDisposedException, because
            // ReleaseOwner calls Unlock.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄処理済みか判定し、もし破棄処理済みならObjectDisposedExceptionを投げる。
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (this._disposed)
            {
                throw new ObjectDisposedException(typeof(CDtAutoExecutionFolderLocker).ToString());
            }
        }

        /// <summary>
        /// 呼び出し側が明示的に解放処理を要求した場合のクラスの解放処理。
        /// </summary>
        /// <param name="i_disposing">解放処理か否か</param>
        private void Dispose(bool i_disposing)
        {
            if (!this._disposed)
            {
                if (i_disposing)
                {
                    // Unlock both closes the stream and clears the field; the info file itself is
                    // not deleted by disposal.
                    Unlock();

                    if (m_fileStream != null)
                    {
                        m_fileStream.Dispose();
                    }
                }
                // The flag is set even when i_disposing is false, so a later Dispose(true) would
                // no longer close the handle.
                this._disposed = true;
            }
        }

        #endregion
    }
}
