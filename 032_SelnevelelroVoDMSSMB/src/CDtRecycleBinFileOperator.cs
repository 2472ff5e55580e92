/*
 * Keeps a recycle bin for cabinet items on a file share. MoveTo puts an item into the bin
 * directory under a fresh eight-digit hex ID, next to an XML info file named ID.grb; RestoreFrom
 * brings it back to its recorded place, and Clear deletes both. IDs come from a counter in the
 * bin's id.seq file, which is opened with FileShare.None and retried while it is busy. Each move
 * takes one of two routes: in network mode or within one repository the item is moved, through a
 * staging folder g inside the bin unless the bin is hidden; otherwise it is copied and the source
 * deleted afterwards. On failure, MoveTo, RestoreFrom and the staged moves try to put things back
 * before rethrowing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Paths are built as RecycleBinDirectoryInfo.FullName plus '/' plus a name, so the bin holds,
    /// side by side, the item named by its ID, ID.grb, the counter file id.seq and the staging
    /// folder g.
    /// </summary>
    internal class CDtRecycleBinFileOperator : CDtFileIoApi, IDtRecycleBinItemOperator
    {
        /// <summary>
        /// Number of attempts sequence() makes to read and bump the counter; with the 100 ms wait
        /// below, a caller gives up after roughly ten seconds of contention.
        /// </summary>
        private const int SEQUENCE_RETRY_COUNT = 100;
        /// <summary>
        /// Pause in milliseconds after each counter attempt that failed with IOException or
        /// CDtItemLockedException.
        /// </summary>
        private const int SEQUENCE_RETRY_WAIT_MILLIS = 100;
        /// <summary>
        /// Name of the counter file inside the bin directory; it is protected and not readonly, so
        /// a subclass can point the counter at another file.
        /// </summary>
        protected string idSequencefile = "id.seq";
        /// <summary> WindowsSerializerのインスタンス
        ///
        /// 初回のSerialize時のみ、.Netフレームワーク内部でILを生成し、その内部ILを使用して逆シリアル化する。
        /// 逆シリアル化へかかる時間は52ms、その後は1ms程度と劇的に短くなるらしい。(2017/07/12調査結果)
        /// 効率化的に、privateフィールドのようにクラス内でインスタンスを１度作り、使いまわす
        /// </summary>
        private XmlSerializer m_xs = null;

        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="recycleBinDirectory"></param>
        /// <param name="i_cabinetPath"></param>
        /// <param name="i_isABox"></param>
        public CDtRecycleBinFileOperator(CDtDirectoryInfo recycleBinDirectory, string i_cabinetPath, bool i_isABox)
            : base(i_cabinetPath, i_isABox)
        {
            // Every path this class builds starts from this directory's FullName, so a null here
            // would surface as a NullReferenceException on the first path the class builds.
            this.RecycleBinDirectoryInfo = recycleBinDirectory;
        }

        /// <summary>
        /// Precondition hook that MoveTo runs after the info file exists and before the item moves.
        /// When existsEngine reports the source missing it throws not-found, and MoveTo's finally
        /// block then deletes the fresh .grb.
        /// </summary>
        protected virtual void beginMoveTo(string sourceFilePath, bool bForce)
        {
            if (!existsEngine(sourceFilePath)) 
                throw CDtItemNotFoundException.NewInstance(sourceFilePath);
        }

        /// <summary>
        /// Draws counter values until one gives a name that is free as both file and directory in
        /// the bin. The uint counter only limits how many taken names are skipped in a row before
        /// IOException; for a counter that counts up from zero, the wrap in nextSequenceNumber
        /// keeps values at most 0xFFFFFFFE, which is eight hex digits.
        /// </summary>
        private string createNewId()
        {
            string nextId = null;
            uint idLoopCount = 0;
            while (true)
            {
                // '{0:X8}' pads to eight upper-case hex digits, so a counter value of 26 becomes
                // '0000001A'.
                nextId = string.Format(CultureInfo.CurrentCulture, "{0:X8}", sequence());

                // A name still taken after the counter wrapped back to 0 is skipped rather than
                // overwritten.
                if (!existsDuplicatedId(nextId)) break;
                if (idLoopCount == uint.MaxValue)
                {
                    throw new IOException("ID loop max. cannot creat file or direcory.");
                }
                idLoopCount++;
            }
            return nextId;
        }

        /// <summary>
        /// Calls nextSequenceNumber up to SEQUENCE_RETRY_COUNT times and returns the first value it
        /// yields. After each IOException or CDtItemLockedException it sleeps
        /// SEQUENCE_RETRY_WAIT_MILLIS, treating these as the counter file being busy. Other
        /// exception types propagate at once.
        /// </summary>
        private long sequence()
        {
            long sequenceNumber;
            
            for (int i = 0; i < SEQUENCE_RETRY_COUNT; i++)
            {
                try
                {
                    sequenceNumber = this.nextSequenceNumber();
                }
                catch (IOException e)
                {
                    try
                    {
                        // The wait gives the current holder of id.seq time to finish its read,
                        // increment and write.
                        Thread.Sleep(SEQUENCE_RETRY_WAIT_MILLIS);
                    }
                    catch (CDtDMSException ignore)
                    {
                        logIgnoreException(ignore);
                    }
                    
                    if (i >= SEQUENCE_RETRY_COUNT)
                    {
                        throw CDtDMSException.NewInstance("Couldnt pay RecycleBinItem.ID. DMS has been busy cause other Recyclebin operations, anywhere. please retry.", e);
                    }
                    continue;
                }
                catch (CDtItemLockedException ex)
                {
                    try
                    {
                        Thread.Sleep(SEQUENCE_RETRY_WAIT_MILLIS);
                    }
                    catch (CDtDMSException ignore)
                    {
                        logIgnoreException(ignore);
                    }

                    if (i >= SEQUENCE_RETRY_COUNT)
                    {
                        throw CDtDMSException.NewInstance("Couldnt pay RecycleBinItem.ID. DMS has been busy cause other Recyclebin operations, anywhere. please retry.", ex);
                    }
                    continue;
                }
                // Reached only when nextSequenceNumber returned without throwing.
                return sequenceNumber;
            }
            // All attempts failed. The message asks the caller to retry later and carries no inner
            // exception.
            throw CDtDMSException.NewInstance("Couldnt pay RecycleBinItem.ID. DMS has been busy cause other Recyclebin operations, anywhere. please retry.");
        }

        // IDのシーケンスをCDtRecycleBinプラグイン独自の排他方式に書き換え
        // idSeqファイルの.Netによる生成がなかなか抜けられないケースのみ発生するため、
        // プラグイン内で待機時間を50, 100, 200(交互に代わる代わる試したり、ランダムで決めたり、試行回数で長くしたりと色々試したが以下の数字で落ち着いた)
        // ※最後に100msとして、100回の試行でリトライし、抜けられなかった場合での失敗とする
        private long nextSequenceNumber()
        {
            // Reads the counter from id.seq as a 64-bit integer, adds one and writes it back in
            // place, all through one handle requested with FileShare.None, so no other opener
            // shares the file between the read and the write. A new or empty file yields 1.
            string path = RecycleBinDirectoryInfo.FullName + "/" + idSequencefile;
            // OpenOrCreate lets the first caller create an empty counter file instead of failing.
            using (var stream = FileOpenWrap(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                // The buffer spans the whole file. An 8-byte file holding 5 gives n = 5 here and 6
                // after the increment; a zero-length file skips the read loop, leaving n = 0.
                var buffer = new byte[stream.Length];
                var length = buffer.Length;
                long n = 0;
                while (stream.Read(buffer, 0, length) > 0) 
                {
                    // BitConverter decodes in the machine's byte order, and GetBytes below encodes
                    // the same way, so id.seq holds the value in that order.
                    n = BitConverter.ToInt64(buffer, 0);
                }
                n++;
                // 8L * 0xFFFFFFFF / 8 equals 4294967295. When the incremented value reaches or
                // passes it, 0 is stored and returned instead, and the next call returns 1.
                if (n >= 8L * 0xFFFFFFFF / 8) {
                    n = 0;
                }
                // Zeroing first means a file longer than eight bytes keeps only the new value
                // followed by zeros, because the whole old length is written back.
                Array.Clear(buffer, 0, length);
                var w = BitConverter.GetBytes(n);
                // For a new or empty file the buffer is empty, so the eight bytes of n replace it
                // and become the file's content.
                if (w.Length > length) {
                    buffer = w;
                    length = buffer.Length;
                } else {
                    Array.Copy(w, buffer, w.Length);
                }
                // Rewinding makes the new value overwrite the old one instead of being appended
                // after it.
                stream.Seek(0, SeekOrigin.Begin);
                stream.Write(buffer, 0, length);
                return n;
            }
        }
        
        /// <summary>
        /// A name counts as taken when a file or a directory of that name exists in the bin. Only
        /// the bare ID is checked, not ID.grb.
        /// </summary>
        private bool existsDuplicatedId(string nextId)
        {
            return File.Exists(RecycleBinDirectoryInfo.FullName + "/" + nextId) || 
                   Directory.Exists(RecycleBinDirectoryInfo.FullName + "/" + nextId);
        }

        /// <summary>
        /// ゴミ箱へ移動
        /// </summary>
        /// <param name="activeItem"></param>
        /// <param name="bForce"></param>
        /// <param name="i_isLock"></param>
        /// <param name="i_progress"></param>
        /// <param name="i_cancellationToken"></param>
        /// <returns></returns>
        public CDtRecycleBinItem MoveTo(CDtItem activeItem, bool bForce, int i_recycleBinUsed, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            //移動先の付近の情報を使用して、ゴミ箱情報を作る
            CDtRecycleBinItem info = CDtRecycleBinItemSMB.NewInstance(activeItem, createNewId());

            //移動先を生成
            string destFileName = RecycleBinDirectoryInfo.FullName + "/" + info.ID;
            // The info file sits beside the item as ID.grb; FindGarbageInfo finds it by this
            // suffix during restore and clear.
            string destGarbageFileName = destFileName + ".grb";

            // Holds the open stream returned by createGarbageInfoFile for the whole move, keeping
            // the .grb file open until the finally block closes it.
            FileStream fs = null;           //ゴミ箱情報ファイルロック
            //移動元ファイルがゴミ箱へあるか
            string sourceFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(activeItem.Location);
            // Order matters here: the .grb file exists before the source is checked or moved. Both
            // the catch and the finally below decide what to undo by looking at whether the ID
            // path exists afterwards.
            try
            {
                // ゴミ箱情報ファイル作成(ゲスト端末起点でのゴミ箱ファイルの形成を防ぐためにゴミ箱本体より前に作る)
                fs = createGarbageInfoFile(info, destGarbageFileName);

                // 移動元ファイルがゴミ箱へ存在するかをチェック
                beginMoveTo(sourceFilePath, bForce);
                // ゴミ箱へ移動
                moveEngine(sourceFilePath, destFileName, i_recycleBinUsed, i_isLock, i_progress, i_cancellationToken);
            }
            catch (System.Exception)
            {
                // 移動先ファイルが存在する場合のみ、ゴミ箱へ移動したファイルを元の場所に戻す
                if ((DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)i_recycleBinUsed)) | CDtCommonFunctions.IsSameReposForDirectReference(
                        CDtCommonFunctions.ConvertFromLocalPathToCabinetId(sourceFilePath),
                        CDtCommonFunctions.ConvertFromLocalPathToCabinetId(destFileName)))
                {
                    // Rollback runs only in network mode or when source and bin map to the same
                    // repository, and only for a file at the ID path. A directory there is left in
                    // the bin. The single | evaluates both operands, so the repository comparison
                    // runs even in network mode.
                    if (File.Exists(destFileName))
                    {
                        moveEngine(destFileName, sourceFilePath, i_recycleBinUsed, i_isLock, i_progress, i_cancellationToken);
                    }
                }

                // Rethrows the original failure, so the caller sees why the move stopped.
                throw;
            }
            finally
            {
                // ゴミ箱情報ファイルのロックを解除
                if (fs != null)
                {
                    // This runs on success too, so once MoveTo returns the info file is closed and
                    // no longer held.
                    fs.Close();
                    fs = null;
                }
                // ゴミ箱へ本体が移動されなかった場合はゴミ箱情報ファイルを削除する
                // ゴミ箱ファイルが消えていた場合は、ガベージファイルも消す
                if (!File.Exists(destFileName) && !Directory.Exists(destFileName))
                {
                    // The ID path is checked both as file and as directory. If nothing landed
                    // there, whether the move failed or never started, the .grb is removed so no
                    // info file points at a missing item. Deletion failures are logged and
                    // swallowed here.
                    try
                    {
                        fileDeleteIgnoreException(destGarbageFileName);
                    }
                    catch (CDtLocalIgnoreableException)
                    {
                        // メソッド「fileDeleteIgnoreException」によって追加された例外処理のため、処理なし
                    }
                }
            }
            // Returns the info built before the move; its ID names both the item and the .grb file
            // in the bin.
            return info;
        }

        /// <summary>
        /// 削除排他解除可能エラーを無視して削除を行うメソッド。
        /// </summary>
        /// <param name="target"></param>
        private void fileDeleteIgnoreException(string target)
        {
            // Turns any delete failure into a logged CDtLocalIgnoreableException, so MoveTo's
            // finally block can catch one type and carry on.
            try
            {
                FileDeleteIgnoreException(target);
            }
            catch (System.Exception ex)
            {
                logIgnoreException(ex);
                throw new CDtLocalIgnoreableException(string.Empty, ex);
            }
        }

        /// <summary>
        /// ファイル移動を「ゴミ箱情報ファイル作成, ゴミ箱への移動、元の場所へ移動」時のエラー情報を補填するためエラー情報を無視
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        /// <param name="i_recycleBinUsed"></param>
        /// <param name="i_isLock"></param>
        /// <param name="i_cancellationToken"></param>
        /// <param name="i_progress"></param>
        private void moveEngineIgnoreException(string src, string dest, int i_recycleBinUsed, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Same wrapping for a move: any failure is logged and rethrown as
            // CDtLocalIgnoreableException, which RestoreFrom's rollback catches and drops so that
            // the restore's own exception is what propagates.
            try
            {
                moveEngine(src, dest, i_recycleBinUsed, i_isLock, i_progress, i_cancellationToken);
            }
            catch (System.Exception ex)
            {
                logIgnoreException(ex);
                throw new CDtLocalIgnoreableException(string.Empty, ex);
            }
        }

        /// <summary>
        /// エラー情報を無視してファイルの存在確認を行う
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private bool existsEngineIgnoreException(string src)
        {
            // Existence check used in RestoreFrom's rollback. Failures become
            // CDtLocalIgnoreableException, like the wrappers above, instead of replacing the
            // restore error.
            try
            {
                return existsEngine(src);
            }
            catch (System.Exception ex)
            {
                logIgnoreException(ex);
                throw new CDtLocalIgnoreableException(string.Empty, ex);
            }
        }

        /// <summary>
        /// ゴミ箱から復元
        /// </summary>
        /// <param name="info"></param>
        /// <returns>復元されたアイテム</returns>
        public CDtItem RestoreFrom(CDtRecycleBinItem info, bool i_isReadOnlyOperation, int i_recycleBinUsed, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            //復元する場所、名前を求める
            string restoreLocation = info.OriginalLocation.TrimEnd(Path.AltDirectorySeparatorChar);
            // The trailing '/' is removed first, so a location of 'docs/' and a leaf of 'a.txt'
            // join as 'docs/a.txt' rather than 'docs//a.txt'.
            string overridePath;
            // A path that GetAbsoluteFilePath rejects with UriFormatException is reported as
            // not-found, with the rejected path in the message.
            try
            {
                overridePath = CDtFileSystemUtility.GetAbsoluteFilePath(restoreLocation + "/" + info.FileLeafName);
            }
            catch (UriFormatException e)
            {
                throw CDtItemNotFoundException.NewInstance("illegal restore target path:=" + restoreLocation + "/" + info.FileLeafName, e);
            }

            // Unless the operation is read-only, an existing file at the target stops the restore
            // before anything moves. The base existsEngine checks files only, so an existing
            // directory there does not stop it.
            if (!i_isReadOnlyOperation)
            {
                if (existsEngine(overridePath))
                {
                    // 復元しようとしたアイテム位置に、同名の削除前アイテムが存在していた場合
                    throw CDtLocalDuplicatedException.NewInstance("Already exists file:" + overridePath, overridePath);
                }
            }

            // 復元
            CDtItem restoredDestItem = null;
            // Any failure other than CDtDuplicatedAndRenamedException gets the rollback below when
            // the operation is not read-only.
            try
            {
                restoredDestItem = restoreEngine(info, overridePath, i_isReadOnlyOperation, i_recycleBinUsed, i_progress, i_cancellationToken);
            }
            catch (CDtDuplicatedAndRenamedException)
            {
                // A rename collision during restore is rethrown without the rollback below.
                throw;
            }
            catch
            {
                if (!i_isReadOnlyOperation)
                {
                    // 復元が失敗したら、ゴミ箱以外からの復元実行の可能性が残るため、一時退避させていたアイテムをゴミ箱に戻す
                    try
                    {
                        // The item's home in the bin; a file that partly reached the target is
                        // returned here, so the .grb entry still matches it.
                        string srcFileName = RecycleBinDirectoryInfo.FullName + "/" + info.ID;
                        bool isMove = false;
                        bool isWork = CDtCommonFunctions.IsSameReposForDirectReference(
                            CDtCommonFunctions.ConvertFromLocalPathToCabinetId(srcFileName),
                            CDtCommonFunctions.ConvertFromLocalPathToCabinetId(overridePath));

                        // Only the move route, chosen in network mode or when bin and target share
                        // a repository, moves anything back here.
                        if ((DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)i_recycleBinUsed)) || isWork)
                        {
                            isMove = true;
                        }

                        // The move back passes i_isLock false. Any failure in it is swallowed by
                        // the catch below, so the caller gets the restore error.
                        if (existsEngineIgnoreException(overridePath) && isMove)
                        {
                            moveEngineIgnoreException(overridePath, srcFileName, i_recycleBinUsed, false, i_progress, i_cancellationToken);
                        }
                    }
                    catch (CDtLocalIgnoreableException)
                    {
                        // メソッド「moveEngineIgnoreException」によって追加された例外処理のため、処理なし
                    }
                }

                // Rethrows the restore failure itself, not any rollback error.
                throw;
            }
            // Holds what restoreEngine built; the base version returns a FILE item at the restored
            // path.
            return restoredDestItem;
        }

        /// <summary>
        /// ゴミ箱から指定した場所へ移動
        /// </summary>
        /// <param name="info"></param>
        /// <param name="originalLocation"></param>
        /// <returns>復元されたアイテム</returns>
        protected virtual CDtItem restoreEngine(CDtRecycleBinItem info, string originalLocationAbsFilePath, bool i_isReadOnlyOperation, int i_recycleBinUsed, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // ゴミ箱情報ファイル
            CDtFileInfo[] recycleBinInfos = FindGarbageInfo(info.ID);

            // ゴミ箱内に存在しているかを調べるための一時ファイル
            CDtFileInfo[] recycleBinTemps = FindFile(info.ID);

            // Exactly one bin file named ID is required; otherwise the else branch throws
            // not-found. The .grb list is taken before the move so the info files can be deleted
            // once the item is back.
            if (recycleBinTemps.Length == 1)
            {
                // Missing parent folders of the target are created before the item moves; a file
                // standing where the immediate parent folder should be raises a duplicated error.
                string restoreFilePath = originalLocationAbsFilePath;
                //復元先まで有効なディレクトリの構造にする
                fillParentFolder(restoreFilePath);
                // Progress reports only the leaf name of the target, as moveEngine does for its
                // source.
                if (i_progress != null)
                {
                    i_progress.Report(Path.GetFileName(restoreFilePath));
                }

                // The move route is taken in network mode or when the bin file and the target
                // share a repository. Otherwise the file is copied out and the bin copy deleted
                // afterwards.
                bool isMove = false;
                // 復元対象が、ゴミ箱と同一のレポ配下に存在するかを調べる
                bool isWork = CDtCommonFunctions.IsSameReposForDirectReference(
                    CDtCommonFunctions.ConvertFromLocalPathToCabinetId(recycleBinTemps[0].FullName),
                    CDtCommonFunctions.ConvertFromLocalPathToCabinetId(originalLocationAbsFilePath));

                if ((DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)i_recycleBinUsed)) || isWork)
                {
                    isMove = true;
                }

                if (isMove)
                {
                    // A rename collision still counts as a restore: the exception is held so the
                    // .grb files are deleted first, then thrown last.
                    CDtDuplicatedAndRenamedException e = null;
                    // direct access to file
                    try
                    {
                        // Network mode passes i_isLock true to the staged move and the
                        // same-repository case passes false. No temporary path is given, so the
                        // default inside g is used.
                        if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)i_recycleBinUsed))
                        {
                            FileMoveAndRenameAndMove(recycleBinTemps[0].FullName, originalLocationAbsFilePath, false, null, true);
                        }
                        else
                        {
                            FileMoveAndRenameAndMove(recycleBinTemps[0].FullName, originalLocationAbsFilePath, false, null, false);
                        }
                    }
                    catch (CDtDuplicatedAndRenamedException e2)
                    {
                        // リネームエラーを保持して処理を続行
                        e = e2;
                    }

                    // ゴミ箱情報ファイル削除
                    try
                    {
                        // Removing info files is best effort: the first failure ends the loop and
                        // is only logged, and the restore still succeeds.
                        foreach (CDtFileInfo recycleBinInfo in recycleBinInfos)
                        {
                            FileDeleteIgnoreException(recycleBinInfo.FullName);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        logIgnoreException(ex);
                    }

                    // リネームエラーが存在していた場合は
                    // 一番最後の処理で一時待避ファイルの削除を行ったうえで、リネームエラーを送出する。
                    if (e != null)
                    {
                        // Thrown only after the .grb files are gone, so a renamed restore no
                        // longer has an info entry in the bin.
                        throw e;
                    }
                }
                else
                {
                    //ファイル・フォルダ情報を指定して移動実行
                    try
                    {
                        // Copy, not move: the bin file stays in place until the copy has been
                        // checked below, and a copy that throws leaves the bin entry untouched.
                        documentTransferTransaction(recycleBinTemps[0].FullName, restoreFilePath, 
                            false, CDtFileIoApi.DtTransferOperation.Copy, CDtFileIoApi.DtHiddenItemOperation.Normal, true, false);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        // Access denials during the copy are reported with both paths; the bin
                        // file has not been touched at this point.
                        throw CDtUnauthorizedAccessException.NewInstance(
                            "It failed in the filesystem operation due to the problem of the access authority. "
                            + "i_destItem.Location=" + restoreFilePath + ", i_sourcePath=" + recycleBinTemps[0].FullName, e);
                    }

                    // 正常にデータを復元できた場合は、復元対象ファイルを削除します。
                    try
                    {
                        // Makes up to eleven tries (i = 0..10) to remove the bin file, waiting 500
                        // ms after each CDtItemLockedException, about five seconds at most. The
                        // delete happens only when CheckDeleteAfterCopy approves the pair, and the
                        // loop ends after the first try that does not throw.
                        for (int i = 0; i <= 10; i++)
                        {
                            try
                            {
                                if (CheckDeleteAfterCopy(recycleBinTemps[0].FullName, restoreFilePath, DtItemType.FILE))
                                {
                                    FileDeleteIgnoreException(recycleBinTemps[0].FullName);
                                }
                                break;
                            }
                            catch (CDtItemLockedException ex)
                            {
                                if (i < 10)
                                {
                                    s_logger.LogErrorException(ex);
                                    System.Threading.Thread.Sleep(500);
                                    continue;
                                }
                                // On the eleventh lock failure the exception goes to the catch
                                // below, which undoes the restore.
                                throw;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // If the bin file could not be removed, the restored copy at the target is
                        // deleted instead when CheckDeleteAfterCopy agrees, with the same eleven
                        // tries, so the item is not left in two places.
                        for (int i = 0; i <= 10; i++)
                        {
                            try
                            {
                                if (CheckDeleteAfterCopy(recycleBinTemps[0].FullName, restoreFilePath, DtItemType.FILE))
                                {
                                    // originalLocationAbsFilePath is the same path as
                                    // restoreFilePath, so this removes the copy just made.
                                    FileDeleteIgnoreException(originalLocationAbsFilePath);
                                }
                                break;
                            }
                            catch (CDtItemLockedException exx)
                            {
                                if (i < 10)
                                {
                                    s_logger.LogErrorException(exx);
                                    System.Threading.Thread.Sleep(500);
                                    continue;
                                }
                                // Giving up on a target copy that stays locked is silent; the
                                // rethrow below still reports the first failure.
                                break;
                            }
                        }

                        // Rethrows the error from the bin-file deletion loop.
                        throw;
                    }

                    // ゴミ箱情報ファイル削除
                    try
                    {
                        // Same best-effort removal of the .grb files as on the move route.
                        foreach (CDtFileInfo recycleBinInfo in recycleBinInfos)
                        {
                            FileDeleteIgnoreException(recycleBinInfo.FullName);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        logIgnoreException(ex);
                    }
                }
            }
            else
            {
                throw CDtItemNotFoundException.NewInstance("recyclebin item not found:" + info);
            }

            // The result is typed FILE whatever was restored; only its path comes from the caller.
            return new CDtItem(originalLocationAbsFilePath, DtItemType.FILE);
        }

        /// <summary>
        /// Creates the missing folders above a file path by handing the missing parent to the
        /// directory overload, which builds the chain from the top down. For 'cab/a/b/c.txt' with
        /// only 'cab' present, it creates 'cab/a' and then 'cab/a/b'.
        /// </summary>
        protected void fillParentFolder(string path)
        {
            CDtFileInfo f = new CDtFileInfo(path);

            if (!f.Directory.Exists)
            {
                // 指定したディレクトリに同名のファイルが存在すれば、エラーとする
                string newDirecPath = f.Directory.FullName;
                if (File.Exists(newDirecPath))
                {
                    throw CDtLocalDuplicatedException.NewInstance("It Exists same name file.", newDirecPath);
                }
                fillParentFolder(f.Directory);
            }
        }

        /// <summary>
        /// 指定したフォルダを存在可能な状態にします。
        /// </summary>
        /// <param name="fi"></param>
        protected void fillParentFolder(CDtDirectoryInfo fi)
        {
            // キャビネットパスより小さいディレクトリにはならない
            string cabinetTestPath1 = m_cabinetPath.TrimEnd('/') + "/";
            // Both sides end in '/' before the comparison. The cabinet path is trimmed of trailing
            // '/' and given exactly one. The directory's cabinet id gets '/' appended unless it
            // already ends in a character that is both the primary and the alternate separator; on
            // Windows, where those are '\\' and '/', that never happens, so '/' is always appended
            // there.
            string cabinetTestPath2 = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(fi.FullName);
            if (!cabinetTestPath2.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                cabinetTestPath2 = cabinetTestPath2 + "/";
            }
            else if (!cabinetTestPath2.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                cabinetTestPath2 = cabinetTestPath2 + "/";
            }

            // Reaching the cabinet root while it is still missing ends the recursion with
            // IOException, so a missing cabinet root is never recreated. The comparison ignores
            // case.
            if (cabinetTestPath2.Equals(cabinetTestPath1, StringComparison.OrdinalIgnoreCase))
            {
                //ホントはIOException じゃないけど、フレームワークあわせ
                throw new IOException("fi.Parent is upper than Library.");
            }

            // Parents are made first by recursion, so DirectoryCreateDirectoryWrap below runs only
            // once the parent exists. An ArgumentNullException while walking parents surfaces as
            // IOException, the same type as the cabinet-root stop.
            try
            {
                if (!fi.Parent.Exists)
                {
                    fillParentFolder(fi.Parent);
                }
            }
            catch (ArgumentNullException)
            {
                //ホントはIOException じゃないけど、フレームワークあわせ
                throw new IOException("ArgumentNullException occured.");
            }

            DirectoryCreateDirectoryWrap(fi.FullName);
        }

        /// <summary>
        /// Deletes the item first and then its info files. Info files go through
        /// FileDeleteWrapWithRetry, while the item uses deleteItem's per-file delete.
        /// </summary>
        public void Clear(CDtRecycleBinItem item)
        {
            //削除
            deleteItem(item.ID);

            //パーシャルファイルを列挙
            CDtFileInfo[] recycleBinInfos = FindGarbageInfo(item.ID);

            //該当なし
            if (recycleBinInfos.Length == 0)
            {
                // Thrown after deleteItem has already run, so the caller sees not-found even
                // though any bin file named ID is already gone.
                throw CDtItemNotFoundException.NewInstance("recyclebin grb file not found:" + item.ID);
            }

            //削除
            foreach (CDtFileInfo recycleBinInfo in recycleBinInfos)
            {
                FileDeleteWrapWithRetry(recycleBinInfo.FullName);
            }
        }

        /// <summary>
        /// ゴミ箱内のIDからディレクトリまたはファイルを削除
        /// </summary>
        /// <param name="id">ごみ箱内のID</param>
        protected virtual void deleteItem(string id)
        {
            // Deletes every bin file whose name equals the ID under the exact, case-sensitive
            // match that FindFile uses.
            CDtFileInfo[] recycleBinTemps = FindFile(id);
            foreach (CDtFileInfo recycleBinTemp in recycleBinTemps)
            {
                FileDeleteIgnoreException(recycleBinTemp.FullName);
            }
        }

        /// <summary>
        /// ゴミ箱情報ファイルを生成する
        /// </summary>
        /// <param name="item"></param>
        /// <param name="destFileName"></param>
        /// <returns></returns>
        protected FileStream createGarbageInfoFile(CDtRecycleBinItem item, string destFileName)
        {
            // The caller's OriginalLocation is kept here and put back in the finally block below,
            // so the object MoveTo returns still carries the full path.
            string tmp = item.OriginalLocation;

            // Stays empty unless the cabinet path occurs in OriginalLocation.
            string tmpCabinetPath = string.Empty;
            // Searches for the cabinet path ignoring case and keeps the text after its first
            // occurrence; for example, 'root/cab/docs' with cabinet path 'root/cab' stores
            // '/docs'.
            int pos = item.OriginalLocation.IndexOf(m_cabinetPath, StringComparison.OrdinalIgnoreCase);
            if (pos != -1)
            {
                tmpCabinetPath = item.OriginalLocation.Substring(pos + m_cabinetPath.Length);
            }
            else
            {
                CDtDMSException.NewInstance("Inner error occurred. (pos==-1)");
            }

            // ゴミ箱復元させるためにはキャビネットパス情報を格納する必要がある
            // 「2.ViewDepot配下のファイルやフォルダ」に「4.ゴミ箱内のファイルやフォルダ」のデータを戻したい場合、
            // PJが異なるのでキャビネットパスが進入不可になってしまうため、キャビネットパスを保持する
            // （エクスプローラでの復元は、自分がドライブ割り当てしているのチェックするが、
            //  「2.ViewDepot配下のファイルやフォルダ」から「4.ゴミ箱内のファイルやフォルダ」にデータを戻すので、
            //  ホームストレージ内に「4.ゴミ箱内のファイルやフォルダ」が置かれる為、ドライブ割り当てできない。）
            if (m_xs == null) 
            {
                // The serializer is built once, for the runtime type of the first item seen, and
                // reused for every later call on this instance.
                m_xs = new XmlSerializer(item.GetType());
            }

            FileStream fs;
            try
            {
                // FileMode.Create overwrites an existing ID.grb. The two-argument FileStream
                // constructor opens for read and write with FileShare.Read, so while MoveTo holds
                // the file, others can read it but not write to it or delete it.
                fs = new FileStream(destFileName, FileMode.Create);
            }
            catch (UnauthorizedAccessException e)
            {
                throw CDtNetworkUnauthorizedAccessException.NewInstance("File create failed. Path=" + destFileName, e, CDtDotNetIoApiWrapper.getDestItemCount(destFileName));
            }

            // The stored location is the cabinet-relative part computed above, swapped in only for
            // the Serialize call.
            item.OriginalLocation = tmpCabinetPath;
            try 
            {
                m_xs.Serialize(fs, item);
            }
            finally 
            {
                // Runs even if Serialize throws, so the caller's item never keeps the relative
                // location.
                item.OriginalLocation = tmp;
            }

            // Returned still open and positioned after the XML. The caller owns the stream and
            // must close it, as MoveTo does in its finally block.
            return fs;
        }

        /// <summary>
        /// srcからdestへ移動できるかどうかをチェックし、移動する
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        /// <param name="i_recycleBinUsed"></param>
        /// <param name="i_isLock"></param>
        /// <param name="i_cancellationToken"></param>
        /// <param name="i_progress"></param>
        protected virtual void moveEngine(string srcPath, string destPath, int i_recycleBinUsed, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Chooses between a real move and copy-then-delete. Network mode, or
            // IsSameReposForDirectReference finding one repository for the cabinet ids of source
            // and target, selects the staged move. Anything else is copied, and the source is
            // deleted only once CheckDeleteAfterCopy agrees.
            bool isMove = false;
            // 削除元ファイル情報のキャビネットパスが等しければ同一ホームストレージとみなす
            bool isWork = CDtCommonFunctions.IsSameReposForDirectReference(
                CDtCommonFunctions.ConvertFromLocalPathToCabinetId(srcPath),
                CDtCommonFunctions.ConvertFromLocalPathToCabinetId(destPath));

            if ((DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)i_recycleBinUsed)) || isWork)
            {
                isMove = true;
            }

            if (isMove)
            {
                // The four-argument overload passes no temporary path, so a visible bin stages the
                // move through g/<source leaf>.
                FileMoveAndRenameAndMove(srcPath, destPath, false, i_isLock);
            }
            else
            {
                // Lock handle for the source, passed to ExecuteItemLock by ref. The finally block
                // unlocks and disposes it whenever it is non-null, whether or not a lock was
                // requested or the copy succeeded.
                CIwLockManagerImpl src = new CIwLockManagerImpl(srcPath);
                try
                {
                    if (i_progress != null)
                    {
                        i_progress.Report(Path.GetFileName(srcPath));
                    }

                    // The lock is taken only when the caller asks for it.
                    if (i_isLock)
                    {
                        ExecuteItemLock(ref src, srcPath, destPath, true);
                    }

                    // ファイルの存在確認、同じアイテムへのコピー、ファイル数のカウントを行う
                    try
                    {
                        documentTransferTransaction(srcPath, destPath, false, CDtFileIoApi.DtTransferOperation.Copy, CDtFileIoApi.DtHiddenItemOperation.Normal, true, false);
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        throw CDtUnauthorizedAccessException.NewInstance(
                            "It failed in the filesystem operation due to the problem of the access authority. "
                            + "i_destItem.Location=" + destPath + ", i_sourcePath=" + srcPath, e);
                    }

                    // Same eleven-try delete loop with 500 ms waits as in restoreEngine, but it
                    // returns from moveEngine on the first try that does not throw. The final lock
                    // failure propagates to MoveTo's rollback.
                    for (int i = 0; i <= 10; i++)
                    {
                        try
                        {
                            if (CheckDeleteAfterCopy(srcPath, destPath, DtItemType.FILE))
                            {
                                FileDeleteIgnoreException(srcPath);
                            }
                            return;
                        }
                        catch (CDtItemLockedException ex)
                        {
                            if (i < 10)
                            {
                                s_logger.LogErrorException(ex);
                                System.Threading.Thread.Sleep(500);
                                continue;
                            }

                            // リトライ回数を超えたから処理終了
                            throw;
                        }
                    }
                }
                finally
                {
                    // Cleanup for the copy route only; the move route above passes i_isLock on to
                    // its transfers instead.
                    if (src != null)
                    {
                        Unlock(src); // アイテムのアンロック
                        src.Dispose();
                        src = null;
                    }
                }
            }
        }

        /// <summary>
        /// ファイルの存在確認を行うメソッド
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected virtual bool existsEngine(string path)
        {
            // Checks files only: File.Exists gives false for a directory, so with this base
            // version a directory source fails beginMoveTo, and a directory at the restore target
            // does not block RestoreFrom.
            return File.Exists(path);
        }

        /// <summary>
        /// ゴミ箱内でのファイルの検索
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected CDtFileInfo[] FindFile(string id)
        {
            // Lists the bin's files and keeps those whose name equals id under ordinal,
            // case-sensitive comparison. An info file never matches here because its name carries
            // the .grb suffix.
            return DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(RecycleBinDirectoryInfo.FullName))
                .Where(x => x.Name.Equals(id)).ToArray();
        }

        /// <summary>
        /// Same listing, matching the exact name id + '.grb', for example '0000001A.grb'.
        /// </summary>
        protected CDtFileInfo[] FindGarbageInfo(string id)
        {
            return DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(RecycleBinDirectoryInfo.FullName))
                .Where(x => x.Name.Equals(id + ".grb")).ToArray();
        }

        /// <summary>
        /// Set by the constructor. FullName is read from it on each call, so a subclass that
        /// reassigns it moves every later path.
        /// </summary>
        protected CDtDirectoryInfo RecycleBinDirectoryInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Logs a swallowed exception at message level with its type and message. The method field
        /// names logIgnoreException itself, because GetCurrentMethod reports the method that is
        /// running.
        /// </summary>
        protected static void logIgnoreException(System.Exception ignore)
        {
            s_logger.LogComment((uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Ignore Exception : method={0} : ex={1} : message={2}"
            , MethodBase.GetCurrentMethod().Name, ignore.GetType().Name, ignore.Message);
        }

        /// <summary>
        /// Overload without a temporary path, so a staged move uses the default name inside g.
        /// </summary>
        protected void FileMoveAndRenameAndMove(string source, string dest, bool i_force, bool i_isLock)
        {
            FileMoveAndRenameAndMove(source, dest, i_force, null, i_isLock);
        }

        /// <summary>
        /// The route depends on the bin directory's Hidden attribute, read through a FileInfo on
        /// that directory's path. A visible bin sends the move through its g folder in three steps;
        /// a hidden bin moves straight to dest. The attribute checked is the bin's, not the item's.
        /// </summary>
        protected void FileMoveAndRenameAndMove(string source, string dest, bool i_force, string i_temporary, bool i_isLock)
        {
            FileSystemInfo info = new FileInfo(RecycleBinDirectoryInfo.FullName);

            // 通常かどうか
            // 通常時はgフォルダを経由して移動，隠し属性の場合は直接移動
            if (!(FileAttributes.Hidden.Equals(info.Attributes & FileAttributes.Hidden)))
            {
                moveFileTempFolerUse(source, dest, i_force, i_temporary, i_isLock);
            }
            else
            {
                // ファイル移動（一時退避ディレクトリを使わず直接移動）
                moveFileDirect(source, dest, i_force, i_isLock);
            }
        }

        /// <summary>
        /// Moves in three steps through bin/g: source to g/&lt;source leaf&gt;, then within g to
        /// the dest leaf, then out to dest. Restoring bin/0000001A to cab/docs/a.txt goes through
        /// g/0000001A and g/a.txt; a move into the bin runs the same names in reverse. Each step
        /// gets eleven tries with 500 ms waits on lock or duplicate errors.
        /// </summary>
        protected void moveFileTempFolerUse(string source, string dest, bool i_force, string i_temporary, bool i_isLock)
        {
            string RecyclePathSudo = RecycleBinDirectoryInfo.FullName + "/g";
            // A caller-supplied temporary path replaces the default. renamedTemporary is always a
            // sibling of it that carries the dest leaf.
            string temporary = i_temporary ?? RecyclePathSudo + "/" + PathGetFileNameWrap(source);
            string renamedTemporary = PathGetDirectoryNameWrap(temporary) + "/" + PathGetFileNameWrap(dest);
            try
            {
                // The g folder is created on demand and is left in place afterwards.
                if (!Directory.Exists(RecyclePathSudo))
                {
                    //g/フォルダが存在しなかったら作る
                    DirectoryCreateDirectoryWrap(RecyclePathSudo);
                }

                // 手順1: ゴミ箱 ⇒ ゴミ箱内のgフォルダに転送開始
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        fileTransferTransaction(source, temporary, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, i_isLock);
                        break;
                    }
                    catch (CDtItemLockedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveFileTempFolerUse CDtItemLockedException : method={0} : ex={1} : message={2} : source={3} : temporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, temporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        // After the eleventh failure a new exception of the same type is thrown,
                        // naming both paths and keeping the caught one as inner.
                        throw CDtItemLockedException.NewInstance("It failed in the fileTransferTransaction of the file because the temporary file locked. source=" + source + ", temporary=" + temporary, ex);
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveFileTempFolerUse CDtDuplicatedException : method={0} : ex={1} : message={2} : source={3} : temporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, temporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtDuplicatedException.NewInstance("It failed in the fileTransferTransaction of the file because the temporary file duplicated. source=" + source + ", temporary=" + temporary, ex);
                    }
                }

                //一時的に退避しているファイルを希望している名前に変更する。
                //名前変更に失敗した場合にエラーが送出される。
                // 手順2: ゴミ箱内のgフォルダで名前変更
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        // アプリケーションによる操作では、ファイルが隠し属性を持つことを期待していないので、i_hiddenItemOperation-> NormalModeで実行
                        fileTransferTransaction(temporary, renamedTemporary, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, i_isLock);
                        break;
                    }
                    catch (CDtItemLockedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveFileTempFolerUse CDtItemLockedException : method={0} : ex={1} : message={2} : temporary={3} : renamedTemporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, temporary, renamedTemporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtItemLockedException.NewInstance("It failed in the fileTransferTransaction of the file because the renamedTemporary file locked. temporary=" + temporary + ", renamedTemporary=" + renamedTemporary, ex);
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveFileTempFolerUse CDtDuplicatedException : method={0} : ex={1} : message={2} : temporary={3} : renamedTemporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, temporary, renamedTemporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtDuplicatedException.NewInstance("It failed in the fileTransferTransaction of the file because the renamedTemporary file duplicated. temporary=" + temporary + ", renamedTemporary=" + renamedTemporary, ex);
                    }
                }

                // 手順3: ゴミ箱内のgフォルダから実際の移動先のフォルダに移動して終了
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        // 移動操作は、移動先が隠し属性のままであることを期待していないので、i_hiddenItemOperation-> NormalModeで実行
                        fileTransferTransaction(renamedTemporary, dest, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, i_isLock);
                        break;
                    }
                    catch (CDtItemLockedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveFileTempFolerUse CDtItemLockedException : method={0} : ex={1} : message={2} : renamedTemporary={3} : dest={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, renamedTemporary, dest);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtItemLockedException.NewInstance("It failed in the fileTransferTransaction of the file because the dest file locked. renamedTemporary=" + renamedTemporary + ", dest=" + dest, ex);
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveFileTempFolerUse CDtDuplicatedException : method={0} : ex={1} : message={2} : renamedTemporary={3} : dest={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, renamedTemporary, dest);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtDuplicatedException.NewInstance("It failed in the fileTransferTransaction of the file because the dest file duplicated. renamedTemporary=" + renamedTemporary + ", dest=" + dest, ex);
                    }
                }
            }
            catch (CDtDuplicatedAndRenamedException)
            {
                // A duplicate that was resolved by renaming passes through untouched, with no
                // rollback.
                throw;
            }
            catch
            {
                // Any other failure walks the item back: renamedTemporary to temporary if it
                // exists, then temporary to source if it exists, always with locking on. A
                // CDtDMSException during this walk is only logged, so the caller still receives
                // the original error; other exception types from the walk are not caught here.
                try
                {
                    // renamedTemporaryが存在した場合は、
                    // 1.renamedTemporaryをtemporaryに戻す
                    // 2.temporary(本来のごみ箱にあったファイル)を元の場所に戻す

                    // renamedTemporaryが存在しなかった場合は、
                    // 1.temporaryを元の場所に戻す

                    if (FileExistsWrap(renamedTemporary))
                    {
                        fileTransferTransaction(renamedTemporary, temporary, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true);
                    }
                    if (FileExistsWrap(temporary))
                    {
                        fileTransferTransaction(temporary, source, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true);
                    }
                }
                catch (CDtDMSException ex)
                {
                    s_logger.LogComment(
                        (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                        "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                }
                // Rethrows the failure that stopped the move.
                throw;
            }
        }

        /// <summary>
        /// Single-step counterpart used when the bin is hidden: one Move, with the same eleven
        /// tries and 500 ms waits on lock or duplicate errors.
        /// </summary>
        protected void moveFileDirect(string source, string dest, bool i_force, bool i_isLock)
        {
            for (int i = 0; i <= 10; i++)
            {
                try
                {
                    fileTransferTransaction(source, dest, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, i_isLock);
                    break;
                }
                catch (CDtItemLockedException ex)
                {
                    s_logger.LogComment(
                        (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                        "moveFileDirect CDtItemLockedException : method={0} : ex={1} : message={2} : source={3} : dest={4} ",
                        MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, dest);
                    if (i < 10)
                    {
                        s_logger.LogErrorException(ex);
                        System.Threading.Thread.Sleep(500);
                        continue;
                    }
                    throw CDtItemLockedException.NewInstance("It failed in the fileTransferTransaction of the file because the temporary file locked. source=" + source + ", dest=" + dest, ex);
                }
                catch (CDtDuplicatedException ex)
                {
                    s_logger.LogComment(
                        (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                        "moveFileDirect CDtDuplicatedException : method={0} : ex={1} : message={2} : source={3} : dest={4} ",
                        MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, dest);
                    if (i < 10)
                    {
                        s_logger.LogErrorException(ex);
                        System.Threading.Thread.Sleep(500);
                        continue;
                    }
                    throw CDtDuplicatedException.NewInstance("It failed in the fileTransferTransaction of the file because the dest file duplicated. source=" + source + ", dest=" + dest, ex);
                }
                break;
            }
        }

        /// <summary>
        /// Directory counterpart of FileMoveAndRenameAndMove, with the same Hidden-attribute choice
        /// between staging through g and a direct move. Passing null as the temporary path selects
        /// the default inside g.
        /// </summary>
        protected void DirectoryMoveAndRenameAndMove(string source, string dest, bool i_force, string i_temporary, bool i_isLock)
        {
            // ゴミ箱ディレクトリ情報・属性情報
            FileSystemInfo info = new FileInfo(RecycleBinDirectoryInfo.FullName);

            // ゴミ箱フォルダが不可視属性でなければgフォルダを経由して移動
            if (!(FileAttributes.Hidden.Equals(info.Attributes & FileAttributes.Hidden)))
            {
                moveDirectoryTempFolerUse(source, dest, i_force, i_temporary, i_isLock);
            }
            else
            {
                // ディレクトリ移動（一時退避ディレクトリを使わず直接移動）
                moveDirectoryDirect(source, dest, i_force, i_isLock);
            }
        }

        /// <summary>
        /// Same three-step staging as moveFileTempFolerUse, but using directoryTransferTransaction.
        /// Each transfer gets a fresh default CancellationToken, which can never be cancelled, so
        /// these moves cannot be stopped through a token. Unlike the file version, the rollback
        /// below checks with Directory.Exists and passes the caller's i_isLock rather than forcing
        /// locks on.
        /// </summary>
        protected void moveDirectoryTempFolerUse(string source, string dest, bool i_force, string i_temporary, bool i_isLock)
        {
            string RecyclePathSudo = RecycleBinDirectoryInfo.FullName + "/g";
            string temporary = i_temporary ?? RecyclePathSudo + "/" + PathGetFileNameWrap(source);
            string renamedTemporary = PathGetDirectoryNameWrap(temporary) + "/" + PathGetFileNameWrap(dest);
            try
            {
                // g is shared with the file staging, so file and directory moves stage into the
                // same folder.
                if (!Directory.Exists(RecyclePathSudo))
                {
                    //g/フォルダが存在しなかったら作る
                    DirectoryCreateDirectoryWrap(RecyclePathSudo);
                }

                // 手順1: ゴミ箱 ⇒ ゴミ箱内のgフォルダに転送開始
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        directoryTransferTransaction(source, temporary, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, false, null, new CancellationToken());
                        break;
                    }
                    catch (CDtItemLockedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveDirectoryTempFolerUse CDtItemLockedException : method={0} : ex={1} : message={2} : source={3} : temporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, temporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtItemLockedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the temporary locked. source=" + source + ", temporary=" + temporary, ex);
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveDirectoryTempFolerUse CDtDuplicatedException : method={0} : ex={1} : message={2} : source={3} : temporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, temporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtDuplicatedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the temporary duplicated. source=" + source + ", temporary=" + temporary, ex);
                    }
                }

                //一時的に退避しているファイルを希望している名前に変更する。
                //名前変更に失敗した場合にエラーが送出される。
                // 手順2: ゴミ箱内のgフォルダで名前変更
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        // アプリケーションによる操作では、ファイルが隠し属性を持つことを期待していないので、i_hiddenItemOperation-> NormalModeで実行
                        directoryTransferTransaction(temporary, renamedTemporary, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, false, null, new CancellationToken());
                        break;
                    }
                    catch (CDtItemLockedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveDirectoryTempFolerUse CDtItemLockedException : method={0} : ex={1} : message={2} : temporary={3} : renamedTemporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, temporary, renamedTemporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtItemLockedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the renamedTemporary locked. temporary=" + temporary + ", renamedTemporary=" + renamedTemporary, ex);
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveDirectoryTempFolerUse CDtDuplicatedException : method={0} : ex={1} : message={2} : temporary={3} : renamedTemporary={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, temporary, renamedTemporary);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtDuplicatedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the renamedTemporary duplicated. temporary=" + temporary + ", renamedTemporary=" + renamedTemporary, ex);
                    }
                }

                // 手順3: ゴミ箱内のgフォルダから実際の移動先のフォルダに移動して終了
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        // 移動操作は、移動先が隠し属性のままであることを期待していないので、i_hiddenItemOperation-> NormalModeで実行
                        directoryTransferTransaction(renamedTemporary, dest, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, false, null, new CancellationToken());
                        break;
                    }
                    catch (CDtItemLockedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveDirectoryTempFolerUse CDtItemLockedException : method={0} : ex={1} : message={2} : renamedTemporary={3} : dest={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, renamedTemporary, dest);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtItemLockedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the dest locked. renamedTemporary=" + renamedTemporary + ", dest=" + dest, ex);
                    }
                    catch (CDtDuplicatedException ex)
                    {
                        s_logger.LogComment(
                            (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                            "moveDirectoryTempFolerUse CDtDuplicatedException : method={0} : ex={1} : message={2} : renamedTemporary={3} : dest={4} ",
                            MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, renamedTemporary, dest);
                        if (i < 10)
                        {
                            s_logger.LogErrorException(ex);
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                        throw CDtDuplicatedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the dest duplicated. renamedTemporary=" + renamedTemporary + ", dest=" + dest, ex);
                    }
                }
            }
            catch (CDtDuplicatedAndRenamedException)
            {
                throw;
            }
            catch
            {
                try
                {
                    // renamedTemporaryが存在した場合は、
                    // 1.renamedTemporaryをtemporaryに戻す
                    // 2.temporary(本来のごみ箱にあったファイル)を元の場所に戻す

                    // renamedTemporaryが存在しなかった場合は、
                    // 1.temporaryを元の場所に戻す

                    if (System.IO.Directory.Exists(renamedTemporary))
                    {
                        directoryTransferTransaction(renamedTemporary, temporary, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, false, null, new CancellationToken());
                    }
                    if (System.IO.Directory.Exists(temporary))
                    {
                        directoryTransferTransaction(temporary, source, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, false, null, new CancellationToken());
                    }
                }
                catch (CDtDMSException ex)
                {
                    s_logger.LogComment(
                        (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                        "Ignore Exception : method={0} : ex={1} : message={2}"
                    , MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                }
                throw;
            }
        }

        /// <summary>
        /// Direct directory move used when the bin is hidden. It is retried like moveFileDirect and
        /// likewise has no token that can cancel it.
        /// </summary>
        protected void moveDirectoryDirect(string source, string dest, bool i_force, bool i_isLock)
        {
            for (int i = 0; i <= 10; i++)
            {
                try
                {
                    directoryTransferTransaction(source, dest, i_force, CDtFileIoApi.DtTransferOperation.Move, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, false, null, new CancellationToken());
                    break;
                }
                catch (CDtItemLockedException ex)
                {
                    s_logger.LogComment(
                        (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                        "moveDirectoryDirect CDtItemLockedException : method={0} : ex={1} : message={2} : source={3} : dest={4} ",
                        MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, dest);
                    if (i < 10)
                    {
                        s_logger.LogErrorException(ex);
                        System.Threading.Thread.Sleep(500);
                        continue;
                    }
                    throw CDtItemLockedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the dest locked. source=" + source + ", dest=" + dest, ex);
                }
                catch (CDtDuplicatedException ex)
                {
                    s_logger.LogComment(
                        (uint)Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                        "moveDirectoryDirect CDtDuplicatedException : method={0} : ex={1} : message={2} : source={3} : dest={4} ",
                        MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, source, dest);
                    if (i < 10)
                    {
                        s_logger.LogErrorException(ex);
                        System.Threading.Thread.Sleep(500);
                        continue;
                    }
                    throw CDtDuplicatedException.NewInstance("It failed in the directoryTransferTransaction of the directory because the dest duplicated. source=" + source + ", dest=" + dest, ex);
                }
                break;
            }
        }
    }
}
