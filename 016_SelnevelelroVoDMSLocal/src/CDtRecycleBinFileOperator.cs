/*
 * Moves files into a recycle-bin directory and back, giving each binned item an eight-digit hex ID
 * from a shared counter file and writing its metadata to an "<ID>.grb" XML record beside it.
 * MoveTo writes the record first, then moves the item and its optional sidecar file (same path
 * plus "." and iwzExtension) into the bin, moving them back on failure. RestoreFrom reverses this
 * through restoreEngine and, on failure, returns a partly restored item to the bin under its ID.
 * Every move passes through staging paths in the bin's "g" subdirectory, and the existence, move,
 * restore and delete steps are virtual so a subclass can reuse the flow for folders.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System.Threading;
using System.Xml.Serialization;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Local
{
    internal class CDtRecycleBinFileOperator : CDtFileIoApi, IDtRecycleBinItemOperator
    {
        /// <summary>
        /// sequence() tries the counter file up to SEQUENCE_RETRY_COUNT times with
        /// SEQUENCE_RETRY_WAIT_MILLIS between attempts, so it sleeps about one second in total
        /// before giving up.
        /// </summary>
        private const int SEQUENCE_RETRY_COUNT = 100;
        private const int SEQUENCE_RETRY_WAIT_MILLIS = 10;
        /// <summary>
        /// Created on first use in createGarbageInfoFile for the runtime type of the first item
        /// serialized, then reused for later items.
        /// </summary>
        private XmlSerializer m_xs;

        /// <summary>
        /// ゴミ箱のパス
        /// </summary>
        protected CDtDirectoryInfo RecycleBinDirectoryInfo { get; set; }

        /// <summary>
        /// Extension of the sidecar file kept next to an item; the folder subclass replaces it with
        /// "iwn". In the bin the sidecar is stored as the ID with this extension appended without a
        /// dot.
        /// </summary>
        protected string iwzExtension = "iwx";
        /// <summary>
        /// Middle extension of the temporary sidecar copy, e.g. "a.txt" gives "a.txt.tmp.iwx".
        /// </summary>
        protected string tmpExtension = "tmp";

        /// <summary>
        /// Counter file in the bin directory holding the last issued ID as an 8-byte value.
        /// </summary>
        protected string idSequencefile = "id.seq";

        /// <summary>
        /// Constructor. 
        /// </summary>
        public CDtRecycleBinFileOperator(CDtDirectoryInfo recycleBinDirectory, string i_cabinetPath, bool i_isABox, int i_maxLocationLength)
            : base(i_cabinetPath, i_isABox, i_maxLocationLength)
        {
            this.RecycleBinDirectoryInfo = recycleBinDirectory;
        }

        /// <summary>
        /// Precondition checked before anything is moved: the source must exist according to
        /// existsEngine, otherwise item-not-found is thrown. bForce is not used here; the folder
        /// override uses it to allow non-empty folders.
        /// </summary>
        protected virtual void beginMoveTo(string sourceFilePath, bool bForce)
        {
            if (!existsEngine(sourceFilePath))
            {
                throw CDtItemNotFoundException.NewInstance(sourceFilePath);
            }
        }

        /// <summary>
        /// Draws counter values until one whose hex form names no existing file or directory in the
        /// bin; both kinds are checked because file and folder items share the bin. The attempt
        /// count is a UInt32, so it gives up only after UInt32.MaxValue collisions.
        /// </summary>
        private string createNewId()
        {
            string nextId = null;
            UInt32 i = 0;
            while (true)
            {
                // "{0:X8}" pads to eight uppercase hex digits, e.g. 26 becomes "0000001A".
                nextId = String.Format(CultureInfo.CurrentCulture, "{0:X8}", this.sequence());
                if (!existsDuplicatedId(nextId))
                {
                    break;
                }
                if (i == UInt32.MaxValue)
                {
                    throw CDtDMSException.NewInstance("ID loop max. cannot creat file or directory.");
                }
                i++;
            }
            return nextId;
        }

        /// <summary>
        /// Wraps nextSequenceNumber with retries: an IOException from opening, reading or writing
        /// id.seq is treated as the file being busy, so the call sleeps 10 ms and tries again.
        /// After 100 failed attempts it throws a DMS exception asking the caller to retry.
        /// </summary>
        private long sequence()
        {
            int i;
            for (i = 0; i < SEQUENCE_RETRY_COUNT; i++)
            {
                long nextId;
                try
                {
                    nextId = this.nextSequenceNumber();
                }
                catch (IOException e)
                {
                    // A failure of the sleep itself is converted, logged and ignored so the retry
                    // loop continues.
                    try
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(SEQUENCE_RETRY_WAIT_MILLIS);
                        }
                        catch (SystemException e2)
                        {
                            throw CDtDMSException.NewInstance("", e2);
                        }
                    }
                    catch (CDtDMSException e2)
                    {
                        CDtRecycleBinFileOperator.logIgnoreException(e2);
                    }
                    if (i < SEQUENCE_RETRY_COUNT)
                    {
                        continue;
                    }
                    throw CDtDMSException.NewInstance("Couldnt pay RecycleBinItem.ID. DMS has been busy cause other Recyclebin operations, anywhere. please retry.", e);
                }
                return nextId;
            }
            throw CDtDMSException.NewInstance("Couldnt pay RecycleBinItem.ID. DMS has been busy cause other Recyclebin operations, anywhere. please retry.");
        }

        /// <summary>
        /// Reads, increments and rewrites the counter under one handle opened with FileShare.None,
        /// so no other opener can get in between the read and the write. Example: a new, empty file
        /// reads as 0, the result becomes 1, and 8 bytes are written.
        /// </summary>
        private long nextSequenceNumber()
        {
            string seqPath = this.RecycleBinDirectoryInfo.FullName + "/" + this.idSequencefile;
            using (var stream = FileOpenWrap(seqPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                // The buffer is sized to the whole file and the value is taken from its first 8
                // bytes; an empty file leaves result at 0.
                byte[] buffer = new byte[stream.Length];
                int readSize = buffer.Length;
                long result = 0;

                while (stream.Read(buffer, 0, readSize) > 0)
                {
                    result = BitConverter.ToInt64(buffer, 0);
                }
                result++;
                // Values stay below UInt32.MaxValue so they fit in eight hex digits; reaching it
                // wraps the counter to 0.
                if (result >= UInt32.MaxValue)
                {
                    result = 0;
                }

                Array.Clear(buffer, 0, readSize);
                byte[] writeByte = BitConverter.GetBytes(result);
                // A file shorter than 8 bytes, e.g. one just created, gets the full 8-byte value;
                // otherwise the value is copied over the cleared buffer, so the file keeps its
                // length with every byte after the first 8 set to zero.
                if (writeByte.Length > readSize)
                {
                    buffer = writeByte;
                    readSize = buffer.Length;
                }
                else
                {
                    Array.Copy(writeByte, buffer, writeByte.Length);
                }

                // Rewinds so the new value overwrites the bytes just read instead of being
                // appended after them.
                stream.Seek(0, SeekOrigin.Begin);
                stream.Write(buffer, 0, readSize);
                return result;
            }
        }

        private bool existsDuplicatedId(string nextId)
        {
            return (File.Exists(this.RecycleBinDirectoryInfo.FullName + "/" + nextId)
            || Directory.Exists(this.RecycleBinDirectoryInfo.FullName + "/" + nextId));
        }

        /// <summary>
        /// Move to recycle bin</summary>
        /// <param name="activeItem">Source</param>
        /// <param name="bForce">If true, ignore exception that caused by defection DMS structure.</param>
        /// <returns>CDtRecycleBinItem.</returns>
        public CDtRecycleBinItem MoveTo(CDtItem activeItem, bool bForce)
        {
            // The ID is issued before anything is touched; the item goes to "<bin>/<ID>" and its
            // record to "<bin>/<ID>.grb".
            CDtRecycleBinItem rbi = CDtRecycleBinItemLocal.NewInstance(activeItem, createNewId());
            string dest = this.RecycleBinDirectoryInfo.FullName + "/" + rbi.ID;
            string iwxDestFile = dest + ".grb";

            FileStream fs = null;
            string srcFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(activeItem.Location);
            string srciwx = srcFilePath + "." + this.iwzExtension;
            // The sidecar is copied to a temporary name next to the source rather than moved, so
            // the original stays in place until the item itself has reached the bin.
            string tmpiwx = srcFilePath + "." + this.tmpExtension + "." + this.iwzExtension;

            bool rollback = false;

            try
            {
                // The record is written before the existence check and its stream stays open until
                // the finally block, which closes it on every path.
                fs = this.createGarbageInfoFile(rbi, iwxDestFile);

                this.beginMoveTo(srcFilePath, bForce);

                if (File.Exists(srciwx))
                {
                    FileCopyWrap(srciwx, tmpiwx, /*i_overWrite=*/true);
                }
                moveEngine(srcFilePath, dest);
                if (File.Exists(tmpiwx))
                {
                    // The sidecar lands at "<bin>/<ID>" plus the extension without a dot, e.g.
                    // "0000001Aiwx", the name restoreEngine and Clear look for. Deleting the
                    // original sidecar is best effort: a failure is logged and the wrapper
                    // exception swallowed.
                    moveEngine(tmpiwx, dest + iwzExtension);
                    try{this.fileDeleteIgnoreException(srciwx);}catch(CDtLocalIgnoreableException){}
                }
            }
            catch (System.Exception )
            {
                // Rollback returns the item to its source and the sidecar to its original name,
                // preferring the copy already in the bin and otherwise the temporary copy, then
                // rethrows.
                rollback = true;
                if (File.Exists(dest))
                {
                    moveEngine(dest, srcFilePath);
                }
                if (File.Exists(dest + iwzExtension))
                {
                    moveEngine(dest + iwzExtension, srciwx);
                }
                else if (File.Exists(tmpiwx))
                {
                    moveEngine(tmpiwx, srciwx);
                }
                throw;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                // The record is removed only after a rollback, and only once its stream has been
                // closed above; after a successful move it stays as the item's metadata.
                if (rollback && File.Exists(iwxDestFile))
                {
                    try{this.fileDeleteIgnoreException(iwxDestFile);}catch(CDtLocalIgnoreableException){}
                }
            }
            return rbi;
        }

        /// <summary>
        /// Logs any delete failure and rethrows it as CDtLocalIgnoreableException, which callers
        /// catch to treat the step as optional.
        /// </summary>
        private void fileDeleteIgnoreException(string target)
        {
            try
            {
                FileDeleteWrap(target);
            }
            catch (System.Exception e)
            {
                logIgnoreException(e);
                throw new CDtLocalIgnoreableException("", e);
            }
        }

        /// <summary>
        /// Move counterpart of fileDeleteIgnoreException, used by RestoreFrom's cleanup.
        /// </summary>
        private void moveEngineIgnoreException(string src, string dest)
        {
            try
            {
                moveEngine(src, dest);
            }
            catch (System.Exception e)
            {
                logIgnoreException(e);
                throw new CDtLocalIgnoreableException("", e);
            }
        }

        /// <summary>
        /// Existence-check counterpart; a failing check ends RestoreFrom's cleanup without
        /// replacing the original exception.
        /// </summary>
        private bool existsEngineIgnoreException(string src)
        {
            try
            {
                return existsEngine(src);
            }
            catch (System.Exception e)
            {
                logIgnoreException(e);
                throw new CDtLocalIgnoreableException("", e);
            }

        }

        /// <summary>
        /// Restore from rec.</summary>
        /// <param name="info">CDtRecycleBin.</param>
        /// <param name="i_isReadOnlyOperation">Indicates read only operation.</param>
        /// <param name="i_progress">Indicates progress.</param>
        /// <param name="i_cancellationToken">Indicates cancellation.</param>
        /// <returns>CDtItem.</returns>
        public CDtItem RestoreFrom(CDtRecycleBinItem info, bool i_isReadOnlyOperation, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Trailing '/' characters are trimmed so joining with '/' gives one separator, e.g.
            // "docs/" and "a.txt" give "docs/a.txt".
            string sorig = info.OriginalLocation.TrimEnd(System.IO.Path.AltDirectorySeparatorChar);
            string originalLocationAbsFilePath; 
            try
            {
                originalLocationAbsFilePath = CDtFileSystemUtility.GetAbsoluteFilePath(sorig + '/' + info.FileLeafName);

            }
            catch(System.UriFormatException e)
            {
                // An unparsable path is reported as a missing item, with the original exception
                // kept as inner.
                throw CDtItemNotFoundException.NewInstance("illegal restore target path:=" + sorig + '/' + info.FileLeafName, e);
            }
            // Read-only restores skip this check; otherwise an existing item at the target stops
            // the restore before the bin is touched.
            if(!i_isReadOnlyOperation && existsEngine(originalLocationAbsFilePath))
            {
                throw CDtLocalDuplicatedException.NewInstance("Already exists file:" + originalLocationAbsFilePath, originalLocationAbsFilePath);
            }

            CDtItem item = null;
            try
            {
                item = this.restoreEngine(info, originalLocationAbsFilePath, i_isReadOnlyOperation, i_progress, i_cancellationToken);
            }
            catch (CDtDuplicatedAndRenamedException )
            {
                // A rename-on-duplicate means the item was restored under another name, so it is
                // passed on without the cleanup below.
                throw;
            }
            catch
            {
                // For any other failure, whatever reached the original location is moved back into
                // the bin under its ID so the entry stays restorable; failures of this cleanup are
                // ignored and the original exception is rethrown.
                if (!i_isReadOnlyOperation)
                {
                    try
                    {
                        string garbagePath = this.RecycleBinDirectoryInfo.FullName + "/" + info.ID;
                        if (existsEngineIgnoreException(originalLocationAbsFilePath))
                        {
                            moveEngineIgnoreException(originalLocationAbsFilePath, garbagePath);
                        }
                    }
                    catch(CDtLocalIgnoreableException){}
                }
                throw;
            }
            return item;
        }

        /// <summary>
        /// Restores a file entry: exactly one file named by the ID must be in the bin, or
        /// item-not-found is thrown. It creates missing parent folders, moves the file home, moves
        /// the sidecar if present next to wherever the file ended up, then deletes the .grb record.
        /// </summary>
        protected virtual CDtItem restoreEngine(CDtRecycleBinItem info, string originalLocationAbsFilePath, bool i_isReadOnlyOperation, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            CDtFileInfo[] garbageInfo = this.FindGarbageInfo(info.ID);

            CDtFileInfo[] files = this.FindFile(info.ID);
            CDtFileInfo[] folders = this.FindFile(info.ID + this.iwzExtension);

            if (files.Length == 1)
            {
                if (i_progress != null)
                {
                    i_progress.Report(System.IO.Path.GetFileName(originalLocationAbsFilePath));
                }

                fillParentFolder(originalLocationAbsFilePath);

                CDtDuplicatedAndRenamedException duplicatedException = null;
                try
                {
                    // The last argument true sends the final step through the branch that forces
                    // the transfer; if the file is placed under another name, the
                    // CDtDuplicatedAndRenamedException carrying that location is held until
                    // cleanup has run.
                    FileMoveAndRenameAndMove(files[0].FullName, originalLocationAbsFilePath, false, true, null, true);
                }
                catch (CDtDuplicatedAndRenamedException caught)
                {
                    duplicatedException = caught;
                }

                string destiwx = string.Empty;
                if (duplicatedException == null)
                {
                    destiwx = originalLocationAbsFilePath + "." + this.iwzExtension;
                }
                else
                {
                    // The sidecar follows the renamed file, so it goes to the new location plus
                    // "." and the extension.
                    destiwx = duplicatedException.RenamedItemLocation + "." + this.iwzExtension;
                }

                // A sidecar already at the target is deleted first, and hit is then passed as the
                // force flag for the sidecar move.
                bool hit = File.Exists(destiwx);
                if (hit)
                {
                    try
                    {
                        this.fileDeleteIgnoreException(destiwx);
                    }
                    catch(CDtLocalIgnoreableException){}
                }
                if (folders.Length == 1)
                {
                    FileMoveAndRenameAndMove(folders[0].FullName, destiwx, hit, true);
                }

                // Removing the records is best effort: any exception is logged and does not fail
                // the restore.
                try
                {
                    foreach (CDtFileInfo fileInfo in garbageInfo)
                    {
                        FileDeleteIgnoreException(fileInfo.FullName);
                    }
                }
                catch (System.Exception e)
                {
                    logIgnoreException(e);
                }
                if (duplicatedException != null)
                {
                    // The held rename exception is rethrown only now, after the sidecar and record
                    // have been handled, so the caller learns the new name with nothing left in
                    // the bin.
                    throw duplicatedException;
                }
            }
            else
            {
                throw CDtItemNotFoundException.NewInstance("recyclebin item not found:" + info);
            }

            // The returned item names the original path; a renamed restore leaves through the
            // exception above instead.
            return new CDtItem(originalLocationAbsFilePath, DtItemType.FILE);
        }

        /// <summary>
        /// Ensures the directory that will hold path exists, creating missing ancestors. A file
        /// with the parent's name makes this fail with a duplicate error rather than a create
        /// error.
        /// </summary>
        protected void fillParentFolder(string path)
        {
            CDtFileInfo fileInfo = new CDtFileInfo(path);
            if (!fileInfo.Directory.Exists)
            {
                string fileName = fileInfo.Directory.FullName;
                if (File.Exists(fileName))
                {
                    throw CDtLocalDuplicatedException.NewInstance("It Exists same name file.", fileName);
                }
                fillParentFolder(fileInfo.Directory);
            }
        }

        /// <summary>
        /// Recurses up to the nearest existing ancestor, then creates directories on the way back
        /// down; e.g. with only "/a" present, "/a/b/c" creates "/a/b" and then "/a/b/c".
        /// </summary>
        protected void fillParentFolder(CDtDirectoryInfo fi)
        {
            if (!fi.Parent.Exists)
            {
                fillParentFolder(fi.Parent);
            }
            DirectoryCreateDirectoryWrap(fi.FullName);
        }

        /// <summary>
        /// Permanently removes an entry: the item named by the ID, the sidecar named by the ID plus
        /// extension, and every matching .grb record. Any delete failure propagates.
        /// </summary>
        public void Clear(CDtRecycleBinItem item)
        {
            this.deleteItem(item.ID);
            this.deleteItem(item.ID + iwzExtension);

            foreach (var fileInfo in this.FindGarbageInfo(item.ID))
            {
                FileDeleteWrap(fileInfo.FullName);
            }
        }

        /// <summary>
        /// For the given name, removes the exact match and the match with "." and the extension
        /// appended.
        /// </summary>
        protected virtual void deleteItem(string id)
        {
            foreach (CDtFileInfo info in this.FindFile(id))
            {
                FileDeleteWrap(info.FullName);
            }
            foreach (CDtFileInfo info in this.FindFile(id + "." + this.iwzExtension))
            {
                FileDeleteWrap(info.FullName);
            }
        }

        /// <summary>
        /// Writes the item's XML record to destFileName and returns the stream still open; the
        /// caller owns it and must close it. The stored location is made relative to the cabinet,
        /// matched case-insensitively: cabinet "C:/cab" and location "c:/cab/docs/a.txt" store
        /// "/docs/a.txt".
        /// </summary>
        protected FileStream createGarbageInfoFile(CDtRecycleBinItem item, string destFileName)
        {
            string orignalLocation = item.OriginalLocation;
            
            // Stays empty when the cabinet path does not occur in the location.
            string partLocation  = string.Empty;
            int startPos = item.OriginalLocation.IndexOf(this.m_cabinetPath, StringComparison.OrdinalIgnoreCase);
            if (startPos != -1)
            {
                partLocation = item.OriginalLocation.Substring(startPos + this.m_cabinetPath.Length);
            }
            else
            {
                CDtDMSException.NewInstance("Inner error occurred. (pos==-1)");
            }

            if (this.m_xs == null)
            {
                this.m_xs = new XmlSerializer(item.GetType());
            }

            FileStream result;
            try
            {
                // FileMode.Create truncates a leftover record of the same name.
                result = new FileStream(destFileName, FileMode.Create);
            }
            catch (UnauthorizedAccessException e)
            {
                throw CDtLocalUnauthorizedAccessException.NewInstance("File create failed. Path=" + destFileName, e, CDtDotNetIoApiWrapper.getDestItemCount(destFileName));
            }
            // The item is changed only while it is serialized; the finally restores its absolute
            // location even if serialization throws.
            item.OriginalLocation = partLocation;
            try
            {
                this.m_xs.Serialize(result, item);
            }
            finally
            {
                item.OriginalLocation = orignalLocation;
            }
            return result;
        }

        /// <summary>
        /// File items move through the three-step staging path with force on and the sidecar flag
        /// off.
        /// </summary>
        protected virtual void moveEngine(String srcPath, String destPath)
        {
            // ファイル移動
            this.FileMoveAndRenameAndMove(srcPath, destPath, true, false);
        }

        /// <summary>
        /// Checks files only; the folder subclass checks directories instead.
        /// </summary>
        protected virtual bool existsEngine(String path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Matches names of files in the bin directory exactly and case-sensitively, as
        /// string.Equals compares ordinally.
        /// </summary>
        protected CDtFileInfo[] FindFile(string id)
        {
            return DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(this.RecycleBinDirectoryInfo.FullName)).Where(x => x.Name.Equals(id)).ToArray();
        }

        /// <summary>
        /// Same lookup for the "&lt;ID&gt;.grb" record.
        /// </summary>
        protected CDtFileInfo[] FindGarbageInfo(string id)
        {
            return DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(this.RecycleBinDirectoryInfo.FullName)).Where(x => x.Name.Equals(id + ".grb")).ToArray();
        }

        /// <summary>
        /// Logs at level 2 with the exception's type and message; the method name logged is that of
        /// logIgnoreException itself.
        /// </summary>
        protected static void logIgnoreException(System.Exception ignore)
        {
            CDtDotNetIoApiWrapper.s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, ignore.GetType().Name, ignore.Message);
        }

        /// <summary>
        /// move and rename and move with step.
        /// </summary>
        /// <param name="source">string</param>
        /// <param name="dest">string</param>
        /// <param name="i_force">bool</param>
        protected void FileMoveAndRenameAndMove(string source, string dest, bool i_force, bool i_iwz)
        {
            this.FileMoveAndRenameAndMove(source, dest, i_force, i_iwz, null);
        }

        protected void FileMoveAndRenameAndMove(string source, string dest, bool i_force, bool i_iwz, string i_temporary)
        {
            this.FileMoveAndRenameAndMove(source, dest, i_force, i_iwz, i_temporary, false);
        }

        /// <summary>
        /// Moves in three steps through the bin's "g" staging folder: source to "g/&lt;source
        /// name&gt;", that to "g/&lt;dest name&gt;", then to dest. Example: source
        /// "&lt;bin&gt;/0000001A" and dest "C:/cab/a.txt" give temp "&lt;bin&gt;/g/0000001A" and
        /// renamedTemp "&lt;bin&gt;/g/a.txt". i_temporary replaces the first staging path, and the
        /// rename then happens in its directory.
        /// </summary>
        protected void FileMoveAndRenameAndMove(string source, string dest, bool i_force, bool i_iwz, string i_temporary, bool i_isReadOnlyOperation)
        {
            string gDir = this.RecycleBinDirectoryInfo.FullName + '/' + "g";
            string temp = i_temporary ?? gDir + '/' + PathGetFileNameWrap(source);
            string renamedTemp = PathGetDirectoryNameWrap(temp) + '/' + PathGetFileNameWrap(dest);
            try
            {
                // The staging folder is created on first use.
                if (!Directory.Exists(gDir))
                {
                    DirectoryCreateDirectoryWrap(gDir);
                }

                this.fileTransferTransaction(source, temp, i_force, i_iwz, false, false);
                this.fileTransferTransaction(temp, renamedTemp, i_force, i_iwz, false, false);
                if (!i_isReadOnlyOperation)
                {
                    this.fileTransferTransaction(renamedTemp, dest, i_force, i_iwz, false, false);
                }
                else
                {
                    // Read-only operation: the last step uses the extended overload with force set
                    // to true.
                    this.fileTransferTransaction(renamedTemp, dest, true, i_iwz, false, true, i_isReadOnlyOperation, false);
                }
            }
            catch (CDtDuplicatedAndRenamedException)
            {
                // A rename-on-duplicate counts as a completed move, so no rollback is done.
                throw;
            }
            catch
            {
                // Walks the steps backwards, from renamedTemp to temp to source. Rollback errors of type
                // CDtDMSException are only logged, and the original exception is rethrown.
                try
                {
                    if (CDtDotNetIoApiWrapper.FileExistsWrap(renamedTemp))
                    {
                        this.fileTransferTransaction(renamedTemp, temp, i_force, i_iwz, false, false);
                    }

                    if (CDtDotNetIoApiWrapper.FileExistsWrap(temp))
                    {
                        this.fileTransferTransaction(temp, source, i_force, i_iwz, false, false);
                    }
                }
                catch (CDtDMSException ec)
                {
                    CDtDotNetIoApiWrapper.s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, ec.GetType().Name, ec.Message);
                }

                throw;
            }
        }

        protected void DirectoryMoveAndRenameAndMove(string source, string dest, bool i_force)
        {
            DirectoryMoveAndRenameAndMove(source, dest, i_force, null);
        }

        protected void DirectoryMoveAndRenameAndMove(string source, string dest, bool i_force, string i_temporary)
        {
            this.DirectoryMoveAndRenameAndMove(source, dest, i_force, i_temporary, false);
        }

        /// <summary>
        /// Folder counterpart of FileMoveAndRenameAndMove with the same "g" staging folder, using
        /// Directory.Exists for the rollback checks; a rename-on-duplicate skips rollback and
        /// CDtDMSException errors during rollback are logged.
        /// </summary>
        protected void DirectoryMoveAndRenameAndMove(string source, string dest, bool i_force, string i_temporary, bool i_isReadOnlyOperation)
        {
            string gDir = RecycleBinDirectoryInfo.FullName + '/' + "g";
            string temp = i_temporary ?? gDir + '/' + PathGetFileNameWrap(source);
            string renamedTemp = PathGetDirectoryNameWrap(temp) + '/' + PathGetFileNameWrap(dest);
            try
            {
                if (!Directory.Exists(gDir))
                {
                    DirectoryCreateDirectoryWrap(gDir);
                }

                directoryTransferTransaction(source, temp, i_force, true, false);
                directoryTransferTransaction(temp, renamedTemp, i_force, true, false);
                if (!i_isReadOnlyOperation)
                {
                    directoryTransferTransaction(renamedTemp, dest, i_force, true, false);
                }
                else
                {
                    directoryTransferTransaction(renamedTemp, dest, true, true, false, true, i_isReadOnlyOperation);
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
                    if (Directory.Exists(renamedTemp))
                    {
                        directoryTransferTransaction(renamedTemp, temp, i_force, true, false);
                    }

                    if (Directory.Exists(temp))
                    {
                        directoryTransferTransaction(temp, source, i_force, true, false);
                    }
                }
                catch (CDtDMSException ec)
                {
                    CDtDotNetIoApiWrapper.s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, ec.GetType().Name, ec.Message);
                }

                throw;
            }
        }
    }
}
