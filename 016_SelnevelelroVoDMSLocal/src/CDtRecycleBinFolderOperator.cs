/*
 * Applies the recycle-bin flow to folders: existence checks and moves work on directories, the
 * sidecar extension becomes "iwn", and a folder holding any file or subfolder is refused unless
 * forced. Restoring looks up a directory named by the ID and moves it back through the directory
 * staging path.
 */
using System;
using System.Linq;

using Selnevel.elroVo.Common.Data;

using System.IO;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System.Threading;

namespace Selnevel.elroVo.DMS.Local
{
    internal class CDtRecycleBinFolderOperator : CDtRecycleBinFileOperator
    {
        public CDtRecycleBinFolderOperator(CDtDirectoryInfo recycleBinDirectory, string i_cabinetPath, bool i_isABox, int i_maxLocationLength)
            : base(recycleBinDirectory, i_cabinetPath, i_isABox, i_maxLocationLength)
        {
            // Replaces the inherited "iwx" before any operation, so folder sidecars are named
            // "<path>.iwn" and "<ID>iwn" in the bin.
            this.iwzExtension = "iwn";
        }

        /// <summary>
        /// The base existence check runs first, so a missing folder reports not-found before
        /// children are counted; with bForce true a non-empty folder is accepted.
        /// </summary>
        protected override void beginMoveTo(string sourceFilePath, bool bForce)
        {
            base.beginMoveTo(sourceFilePath, bForce);

            if (hasChildren(sourceFilePath) && !bForce)
            {
                throw CDtAccessDeniedException.NewInstance(sourceFilePath + " has children.");
            }
        }

        /// <summary>
        /// Counts only direct entries; a single file or subfolder is enough.
        /// </summary>
        private bool hasChildren(string sourceFilePath)
        {
            string[] fileList = DirectoryGetFilesWrap(sourceFilePath);
            string[] dirList = DirectoryGetDirectoriesWrap(sourceFilePath);

            return (fileList.Length + dirList.Length > 0);
        }

        /// <summary>
        /// Requires exactly one directory in the bin named by the ID. Unlike the file variant, the
        /// read-only flag is passed through to the move and no sidecar is handled; records are
        /// deleted best effort and a rename exception is rethrown afterwards.
        /// </summary>
        protected override Selnevel.elroVo.Common.Data.CDtItem restoreEngine(CDtRecycleBinItem info, string originalLocationAbsFilePath, bool i_isReadOnlyOperation, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            CDtFileInfo[] garbageInfo = this.FindGarbageInfo(info.ID);
            CDtDirectoryInfo[] folders = this.FindDirectory(info.ID);
                if (folders.Length == 1)
                {
                    // Creates only the target's parent directories; the folder itself arrives with
                    // the move.
                    fillParentFolder(originalLocationAbsFilePath);

                    if (i_progress != null)
                    {
                        i_progress.Report(System.IO.Path.GetFileName(originalLocationAbsFilePath));
                    }

                    CDtDuplicatedAndRenamedException duplicatedException = null; 
                    try
                    {
                        this.DirectoryMoveAndRenameAndMove(folders[0].FullName, originalLocationAbsFilePath, false, null,  i_isReadOnlyOperation);
                    }
                    catch (CDtDuplicatedAndRenamedException caught)
                    {
                        duplicatedException = caught;
                    }

                    try
                    {
                        foreach (CDtFileInfo fileInfo in garbageInfo)
                        {
                            FileDeleteIgnoreException(fileInfo.FullName);
                        }
                    }
                    catch (System.Exception e)
                    {
                        CDtRecycleBinFileOperator.logIgnoreException(e);
                    }
                    if (duplicatedException != null)
                    {
                        throw duplicatedException;
                    }
                }
                else
                {
                    throw CDtItemNotFoundException.NewInstance("recyclebin item not found:" + info);
                }

            return new CDtItem(originalLocationAbsFilePath, DtItemType.FOLDER);
        }

        protected override void moveEngine(String srcPath, String destPath)
        {
            this.DirectoryMoveAndRenameAndMove(srcPath, destPath, true);
        }

        protected override bool existsEngine(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Deletes every directory in the bin named exactly id, with all its contents; files of
        /// that name are not touched here.
        /// </summary>
        protected override void deleteItem(string id)
        {
            foreach (CDtDirectoryInfo info in this.FindDirectory(id))
        {
                // ディレクトリを削除
                DirectoryDeleteWrap(info.FullName, true);
            }
        }

        protected CDtDirectoryInfo[] FindDirectory(string id)
        {
            return DirectoryInfoGetDirectoriesWrap(new CDtDirectoryInfo(this.RecycleBinDirectoryInfo.FullName)).Where(x => x.Name.Equals(id)).ToArray();
        }
    }
}
