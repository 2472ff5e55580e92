/*
 * Moves SMB folders into and out of a recycle-bin directory, where each binned folder is a
 * subdirectory named by its item ID, with garbage info files found by the same ID. Moving in and
 * restoring both choose a direct move (network recycle mode, or both paths in the same repository)
 * or otherwise a copy-then-delete transfer. Restore needs exactly one matching subdirectory,
 * brings it back, then clears the matching info files. Moving in refuses non-empty folders unless
 * forced, and a failed copy removes the partly built destination.
 */
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.SMB
{
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Utility;
    using System;
    using System.Linq;
    using System.Threading;

    internal class CDtRecycleBinFolderOperator : CDtRecycleBinFileOperator
    {
        public CDtRecycleBinFolderOperator(CDtDirectoryInfo recycleBinDirectory, string i_cabinetPath, bool i_isABox) : base(recycleBinDirectory, i_cabinetPath, i_isABox)
        {
        }

        protected override CDtItem restoreEngine(CDtRecycleBinItem info, string originalLocationAbsFilePath, bool i_isReadOnlyOperation, int i_recycleBinUsed, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Both lookups use the item ID: info files through the base class, folders through
            // FindDirectory, which matches subdirectory names exactly.
            CDtFileInfo[] gabageObj = this.FindGarbageInfo(info.ID);
            CDtDirectoryInfo[] directories = this.FindDirectory(info.ID);
            // Zero or several folders with this ID are both treated as not found and reach the
            // throw below.
            if (directories.Length == 1)
            {
                this.fillParentFolder(originalLocationAbsFilePath);
                if (i_progress != null)
                {
                    i_progress.Report(System.IO.Path.GetFileName(originalLocationAbsFilePath));
                }
                bool useMove = false;
                bool isSameRepository = CDtCommonFunctions.IsSameReposForDirectReference(CDtCommonFunctions.ConvertFromLocalPathToCabinetId(directories[0].FullName), CDtCommonFunctions.ConvertFromLocalPathToCabinetId(originalLocationAbsFilePath));
                // The single | evaluates both sides, so a direct move is chosen when either holds;
                // for example, local mode across two repositories falls to the copy branch.
                if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode) i_recycleBinUsed) | isSameRepository)
                {
                    useMove = true;
                }
                if (useMove)
                {
                    // A duplicate-and-renamed outcome is held back so the info files are still
                    // deleted, then rethrown so the caller learns the folder came back under
                    // another name.
                    CDtDuplicatedAndRenamedException renenamedException = null;
                    try
                    {
                        if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode) i_recycleBinUsed))
                        {
                            // The last argument is true only in network recycle mode; moveEngine
                            // passes its lock flag in this position.
                            base.DirectoryMoveAndRenameAndMove(directories[0].FullName, originalLocationAbsFilePath, false, null, true);
                        }
                        else
                        {
                            base.DirectoryMoveAndRenameAndMove(directories[0].FullName, originalLocationAbsFilePath, false, null, false);
                        }
                    }
                    catch (CDtDuplicatedAndRenamedException ex)
                    {
                        renenamedException = ex;
                    }
                    try
                    {
                        foreach (CDtFileInfo garbageFile in gabageObj)
                        {
                            base.FileDeleteIgnoreException(garbageFile.FullName);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        CDtRecycleBinFileOperator.logIgnoreException(ex);
                    }
                    if (renenamedException != null)
                    {
                        throw renenamedException;
                    }
                }
                else
                {
                    try
                    {
                        base.directoryTransferTransaction(directories[0].FullName, originalLocationAbsFilePath, false, CDtFileIoApi.DtTransferOperation.CopyDelete, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, false, true, i_progress, i_cancellationToken);
                    }
                    catch (System.UnauthorizedAccessException ex)
                    {
                        throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. i_destItem.Location=" + originalLocationAbsFilePath + ", i_sourcePath=" + directories[0].FullName, ex);
                    }
                    // Polls until the source folder is gone: up to 11 checks, with an error log
                    // and a 10 ms pause after each of the first 10, so at most about 100 ms of
                    // waiting; the loop itself never throws.
                    for (int i = 0; i <= 10; i++)
                    {
                        if (!CDtFileSystemEventFilter.DirectoryExists(directories[0].FullName))
                        {
                            break;
                        }
                        if (i < 10)
                        {
                            CDtDotNetIoApiWrapper.s_logger.LogError("DirectoryExists failed. retry-count={0} : method={1}", new object[] { i, System.Reflection.MethodBase.GetCurrentMethod().Name });
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                    try
                    {
                        // Info files are removed only once the source folder is gone, so a folder
                        // still left in the bin keeps its record.
                        if (!CDtFileSystemEventFilter.DirectoryExists(directories[0].FullName))
                        {
                            foreach (CDtFileInfo garbageFile in gabageObj)
                            {
                                base.FileDeleteIgnoreException(garbageFile.FullName);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        CDtRecycleBinFileOperator.logIgnoreException(ex);
                    }
                }
            }
            else
            {
                throw CDtItemNotFoundException.NewInstance("recyclebin item not found:" + info);
            }
            // A renamed restore never reaches here, because the held exception is thrown above
            // instead.
            return new CDtItem(originalLocationAbsFilePath, DtItemType.FOLDER);
        }

        protected override void beginMoveTo(string sourceFilePath, bool bForce)
        {
            // The base check runs first, so its own refusals take precedence over the children
            // check.
            base.beginMoveTo(sourceFilePath, bForce);
            if (this.hasChildren(sourceFilePath) && !bForce)
            {
                throw CDtAccessDeniedException.NewInstance(sourceFilePath + " has children.");
            }
        }

        private bool hasChildren(string sourceFilePath)
        {
            string[] files = base.DirectoryGetFilesWrap(sourceFilePath);
            string[] subDirectories = base.DirectoryGetDirectoriesWrap(sourceFilePath);
            // Counts only direct entries; a folder holding just one empty subfolder still counts
            // as having children.
            return ((files.Length + subDirectories.Length) > 0);
        }

        protected override void moveEngine(string srcPath, string destPath, int i_recycleBinUsed, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            bool useMove = false;
            bool isSameRepository = CDtCommonFunctions.IsSameReposForDirectReference(CDtCommonFunctions.ConvertFromLocalPathToCabinetId(srcPath), CDtCommonFunctions.ConvertFromLocalPathToCabinetId(destPath));
            if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode) i_recycleBinUsed) | isSameRepository)
            {
                useMove = true;
            }
            if (useMove)
            {
                // The caller's lock flag is passed straight through here, whereas restore derives
                // it from the recycle mode.
                this.DirectoryMoveAndRenameAndMove(srcPath, destPath, false, null, i_isLock);
            }
            else
            {
                bool failed = false;
                if (i_progress != null)
                {
                    i_progress.Report(System.IO.Path.GetFileName(srcPath));
                }
                try
                {
                    this.directoryTransferTransaction(srcPath, destPath, false, CDtFileIoApi.DtTransferOperation.CopyDelete, CDtFileIoApi.DtHiddenItemOperation.Normal, true, true, i_isLock, true, i_progress, i_cancellationToken);
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    // failed is set before throwing so the finally block can clean up; both catch
                    // clauses rethrow, so the method never returns normally after a failed
                    // transfer.
                    failed = true;
                    throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. i_destItem.Location=" + destPath + ", i_sourcePath=" + srcPath, ex);
                }
                catch (System.Exception)
                {
                    failed = true;
                    throw;
                }
                finally
                {
                    // Cleanup runs only when the destination exists; any error from deleting it is
                    // swallowed so the transfer's own exception is the one that propagates.
                    if (failed && System.IO.Directory.Exists(destPath))
                    {
                        try
                        {
                            base.DirectoryDeleteWrap(destPath, false);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
        }

        protected override bool existsEngine(string path)
        {
            return System.IO.Directory.Exists(path);
        }

        protected override void deleteItem(string id)
        {
            // Every subdirectory whose name equals the ID is deleted, so duplicates are all
            // removed and no match means nothing happens.
            foreach (CDtDirectoryInfo info in this.FindDirectory(id))
            {
                base.DirectoryDeleteWrap(info.FullName, true);
            }
        }

        protected CDtDirectoryInfo[] FindDirectory(string id)
        {
            // Lists only the immediate subdirectories of the recycle bin and compares names with
            // string.Equals, which is ordinal and case-sensitive.
            return (from x in base.DirectoryInfoGetDirectoriesWrap(new CDtDirectoryInfo(base.RecycleBinDirectoryInfo.FullName)) 
                where x.Name.Equals(id) 
                select x).ToArray<CDtDirectoryInfo>();
        }
    }
}
