/*
 * Keeps a recycle bin for one cabinet in a "$Recycler.DT" folder under the cabinet root. The
 * folder is created on first use and marked hidden. BinOff either hands a file or folder to a
 * type-specific operator, which moves it into the bin, or deletes it outright. Listing reads each
 * ".grb" XML info file in the bin and deserializes it into a CDtRecycleBinItemLocal, retrying on
 * locked files; the paged overload slices that full list. Clear and Restore pass each item to the
 * same lazily created operators. The bin directory info is cached and rebuilt under a lock on this
 * instance whenever it is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Linq.Expressions;
using System.Globalization;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS.Local
{
    class CDtRecycleBin : CDtFileIoApi
    {
        /// <summary>
        /// Only files with exactly this extension (ordinal, case-sensitive) are read as entries.
        /// Removing the suffix gives the path of the stored item that sits beside the info file.
        /// </summary>
        public const string GARBAGE_INFO_FILE_SUFFIX = ".grb";
        /// <summary>
        /// Appended to the cabinet's absolute root path in initialize to form the bin directory.
        /// </summary>
        public const string RECYCLEBIN_NAME = "$Recycler.DT";
        public const string XML_INFO_FlLE_NAME = "Recycler.xml";

        /// <summary>
        /// Created on first request in GetRecycleBinItemOperatorTemplate and reused afterwards;
        /// this one serves every non-folder type.
        /// </summary>
        private IDtRecycleBinItemOperator m_fileOperator;
        private IDtRecycleBinItemOperator m_folderOperator;
        /// <summary>
        /// Cached; the RecycleBinDirectoryInfo getter rebuilds it when it is null or the directory
        /// no longer exists.
        /// </summary>
        private CDtDirectoryInfo m_recycleBinDirectoryInfo;

        /// <summary>
        /// A user operation moves the item into the bin through its operator. Any other operation
        /// kind deletes it from disk with no bin entry.
        /// </summary>
        public void BinOff(CDtItem source, bool i_bForce, DtRecycleBinOperation i_opreationKind)
        {
            CDtArgumentValidator.ValidateItemLocation(m_cabinetPath, source);
            // Gives a file item the size of the file on disk before the operator or delete sees
            // it.
            source = completeFileSize(source);


            if (DtRecycleBinOperation.User.Equals(i_opreationKind))
            {
                this.GetRecycleBinItemOperatorTemplate(source.FileType).MoveTo(source, i_bForce);
            }
            else
            {
                string removingAbsolutePath = CDtFileSystemUtility.GetAbsoluteFilePath(source.Location);
                if (source.FileType == DtItemType.FILE)
                {
                    this.FileDeleteWrap(removingAbsolutePath);

                    // A file's ".iwx" companion beside it is deleted too, but only when it exists.
                    string xmlInfoFilePath = removingAbsolutePath + ".iwx";
                    if (File.Exists(xmlInfoFilePath))
                    {
                        this.FileDeleteWrap(xmlInfoFilePath);
                    }
                }
                else
                {
                    // i_bForce is passed through to the directory delete.
                    this.DirectoryDeleteWrap(removingAbsolutePath, i_bForce);
                }
            }
        }

        /// <summary>
        /// ファイルの場合、実ファイルのサイズを設定する。
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        static CDtItem completeFileSize(CDtItem source)
        {
            // Folders are returned as is. For a file that is missing on disk, the size already on
            // the item is kept.
            if (DtItemType.FOLDER == source.FileType || source is CDtFolderItem)
            {
                return source;
            }
            else
            {
                string itemPath = CDtCommonItemOperation.LocationToPathFullName(source.Location);
                if (File.Exists(itemPath))
                {
                    source.FileSize = new FileInfo(itemPath).Length;
                }
            }
            return source;
        }

        /// <summary>
        /// Builds "&lt;absolute cabinet path&gt;/$Recycler.DT", adding the separator only when the
        /// path lacks a trailing "/". If the folder is missing, it is created and the info re-read
        /// so the Hidden flag is added to current attributes. An existing folder keeps its
        /// attributes.
        /// </summary>
        private void initialize()
        {
            string recycleBinPath = null;
            try
            {
                recycleBinPath = CDtFileSystemUtility.GetAbsoluteFilePath(m_cabinetPath);
                if (!recycleBinPath.EndsWith("/", StringComparison.OrdinalIgnoreCase)) { recycleBinPath += "/"; }
                recycleBinPath += CDtRecycleBin.RECYCLEBIN_NAME;
                this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(recycleBinPath);
                if (false == this.m_recycleBinDirectoryInfo.Exists)
                {
                    createDirectory(this.m_recycleBinDirectoryInfo);
                    this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(recycleBinPath);
                    this.m_recycleBinDirectoryInfo.Attributes = m_recycleBinDirectoryInfo.Attributes | FileAttributes.Hidden;
                }
            }
            catch (UriFormatException e)
            {
                throw CDtDMSNotFoundException.NewInstance("illegal argument cabinet root path:=" + m_cabinetPath, e);
            }
            catch (IOException e)
            {
                throw CDtDMSNotFoundException.NewInstance("couldnt create recyclebin directory:=" + recycleBinPath, e);
            }
        }
        /// <summary>
        /// With the existence check on, an info file is skipped when its item is gone. For example,
        /// ".../$Recycler.DT/abc.grb" is kept only if ".../$Recycler.DT/abc" still exists as a file
        /// or directory.
        /// </summary>
        private IList<CDtRecycleBinItem> loadGarbageInfoFiles(bool i_isGarbageFileExistCheck)
        {
            IList<CDtRecycleBinItem> recycleBinItems = new List<CDtRecycleBinItem>();
            IList<CDtFileInfo> a_garbageFileInfos = DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(RecycleBinDirectoryInfo.FullName)).Where(x => x.Extension.Equals(CDtRecycleBin.GARBAGE_INFO_FILE_SUFFIX)).ToList();
            foreach (var garbageFileInfo in a_garbageFileInfos)
            {
                if (i_isGarbageFileExistCheck)
                {
                    if (string.IsNullOrEmpty(garbageFileInfo.FullName)) { continue; }
                    string removedFullPath = PathGetDirectoryNameWrap(garbageFileInfo.FullName) + "/" + Path.GetFileNameWithoutExtension(garbageFileInfo.FullName);
                    if (false == CDtDotNetIoApiWrapper.FileExistsWrap(removedFullPath) && false == CDtDotNetIoApiWrapper.DirectoryExistsWrap(removedFullPath))
                    {
                        continue;
                    }
                }
                // Up to 11 attempts (i = 0..10), 500 ms apart, so a locked file is waited on for
                // about five seconds. Access-denied errors and sharing violations are retried,
                // then logged and rethrown on the last attempt. A missing file just skips the
                // entry, and any other IOException is rethrown at once.
                for (int i = 0; i <= 10; i++)
                {
                    try
                    {
                        CDtRecycleBinItem loadedResult = loadAGarbageInfoFile(garbageFileInfo.FullName);
                        // A null result means the XML could not be deserialized, so the entry is
                        // left out of the list without an error.
                        if (loadedResult != null) { recycleBinItems.Add(loadedResult); }
                        break;
                    }
                    catch (FileNotFoundException)
                    {
                        break;
                    }
                    catch (System.UnauthorizedAccessException e)
                    {
                        if (i >= 10)
                        {
                            CDtDotNetIoApiWrapper.s_logger.LogErrorException(e);
                            throw;
                        }
                        Thread.Sleep(500);
                    }
                    catch (IOException e)
                    {
                        if (System.Runtime.InteropServices.Marshal.GetHRForException(e) == -2147024864)/* sharing violation */ 
                        {
                            if (i >= 10)
                            {
                                CDtDotNetIoApiWrapper.s_logger.LogErrorException(e);
                                throw;
                            }
                            Thread.Sleep(500);
                        }
                        else
                        {
                            throw;
                        }
                    }

                }

            }
            return recycleBinItems;
        }
        /// <summary>
        /// The stored OriginalLocation is joined to the cabinet path with exactly one "/". For
        /// example, cabinet "/cab/" and stored "/docs" give "/cab/docs". XmlSerializer reports bad
        /// content as InvalidOperationException, which turns into a null return.
        /// </summary>
        private CDtRecycleBinItem loadAGarbageInfoFile(string filePath)
        {
            CDtRecycleBinItem result = null;
            XmlSerializer deserializer = new XmlSerializer(typeof(CDtRecycleBinItemLocal));
            using (FileStream reader = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                try
                {
                    result = (CDtRecycleBinItemLocal)deserializer.Deserialize(reader);
                    reader.Close();
                    result.OriginalLocation = m_cabinetPath.TrimEnd('/') + "/" + result.OriginalLocation.TrimStart('/');
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
                return result;
            }

        }
        /// <summary>
        /// Only access-denied failures are converted here; IOException reaches initialize, which
        /// wraps it.
        /// </summary>
        private static void createDirectory(CDtDirectoryInfo i_directoryInfo)
        {
            try
            {
                Directory.CreateDirectory(i_directoryInfo.FullName);
            }
            catch (UnauthorizedAccessException e)
            {
                throw CDtUnauthorizedAccessException.NewInstance("failed due to the problem of access authority. i_Path=" + i_directoryInfo.FullName, e);
            }
        }

        /// <summary>
        /// Clear items of destinated
        /// </summary>
        public void Clear()
        {
            // Loads entries without the existence check, so entries whose stored item has vanished
            // are cleared as well. The getter's lock on the same instance does not block here
            // because C# locks are reentrant.
            lock (this)
            {
                Clear(loadGarbageInfoFiles(false));
            }
        }
        /// <summary>
        /// Clear items of destinated
        /// </summary>
        public void Clear(IList<CDtRecycleBinItem> items)
        {
            // A null list is ignored, and each item goes to the operator for its ItemType.
            if (items == null) { return; }
            foreach (CDtRecycleBinItem item in items)
            {
                GetRecycleBinItemOperatorTemplate(item.ItemType).Clear(item);
            }
        }
        public IList<CDtRecycleBinItem> GetRecycleBinItems()
        {
            // Returns only entries whose stored item still exists in the bin.
            return loadGarbageInfoFiles(true);
        }
        /// <summary>
        /// 削除済みアイテム一覧機能を呼び出す。（ただし、引数に対するチェックは行わない）
        /// </summary>
        /// <param name="i_maxCount">
        /// 一度に返す収集アイテムの最大値。
        /// </param>
        /// <param name="io_pagingKey">
        /// ページングのために機能が内部で利用する文字列。
        /// 初回呼び出し時は null を指定する。
        /// 2回目以降の呼び出し時は、前回呼び出し時の返却値を指定する。
        /// 戻り値が null の場合は、ページングする必要はない。
        /// 例１）初回呼び出しで返却された io_pagingKey の値が、
        /// null の場合は、ページングの必要なし。
        /// （１回で処理できた。）
        /// 例２）i_maxCount = 300 に対して、
        /// 削除アイテムが５００件存在していた場合。
        /// 初回呼び出しで戻り値には300件。
        /// 返却された io_pagingKey の値が 300
        /// 次の呼び出し時は引数に 300を指示。
        /// 戻り値は 200件が返却される。
        /// 結果は、ページすべき項目がなくなったので
        /// 返却された io_pagingKey の値は null。
        /// </param>
        /// <returns>ごみ箱アイテム</returns>
        /// <exception cref="CDtArgumentException">
        /// 引数の指定が不正な場合
        /// </exception>
        public IList<CDtRecycleBinItem> GetRecycleBinItems(int i_maxCount, ref string io_pagingKey)
        {
            if (i_maxCount < 0) { throw CDtArgumentException.NewInstance("Argument i_maxCount expected positive number, but given [" + i_maxCount + "]"); }
            // A zero count returns before the bin is read and leaves io_pagingKey unchanged.
            if (i_maxCount == 0) { return new List<CDtRecycleBinItem>(); } // 要求ゼロのときは、各リポジトリへのアクセスするのを抑止する。
            int startIndex = getStartIndex(io_pagingKey);
            // The full list is reread on every page call, so pages can shift if the bin changes
            // between calls. The cast relies on loadGarbageInfoFiles building a List.
            List<CDtRecycleBinItem> allResult = (List<CDtRecycleBinItem>)GetRecycleBinItems();
            IList<CDtRecycleBinItem> result = null;
            // With 500 items and i_maxCount 300: the first call returns items 0-299 with key
            // "300", and the second call returns 200 items with key null. A key beyond the item
            // count gives an empty final page.
            if (startIndex > allResult.Count) { startIndex = allResult.Count; }
            // After the clamp, allResult.Count - startIndex is never negative, so this GetRange
            // cannot be given a negative count.
            if (allResult.Count <= startIndex + i_maxCount)/* last */
            {
                result = allResult.GetRange(startIndex, allResult.Count - startIndex);
                io_pagingKey = null;
            }
            else
            {
                result = allResult.GetRange(startIndex, i_maxCount);
                // The key is formatted with a default NumberFormatInfo, which getStartIndex also
                // uses to parse it, so the key does not depend on the current culture.
                io_pagingKey = (startIndex + result.Count).ToString(new NumberFormatInfo());
            }
            return result;
        }
        /// <summary>
        /// A null key means start at 0. A non-numeric key, or one outside the int range, becomes
        /// CDtArgumentException.
        /// </summary>
        private static int getStartIndex(string pagingKey)
        {
            int startIndex = 0;
            if (pagingKey != null)
            {
                try
                {
                    startIndex = int.Parse(pagingKey, new NumberFormatInfo());
                }
                catch (ArgumentNullException e)
                {
                    throw CDtArgumentException.NewInstance(e.Message, e);
                }
                catch (FormatException e)
                {
                    throw CDtArgumentException.NewInstance(e.Message, e);
                }
                catch (OverflowException e)
                {
                    throw CDtArgumentException.NewInstance(e.Message, e);
                }
            }
            return startIndex;
        }
        public void Restore(IList<CDtRecycleBinItem> items)
        {
            // Same as the four-argument Restore with the read-only flag off, no progress and no
            // cancellation.
            Restore(items, false);
        }
        public void Restore(IList<CDtRecycleBinItem> items, Boolean i_isReadOnlyOperation)
        {
            if (items == null) { return; }
            foreach (CDtRecycleBinItem item in items)
            {
                // Each restore gets a null progress reporter and a default token that never
                // signals cancellation.
                GetRecycleBinItemOperatorTemplate(item.ItemType).RestoreFrom(item, i_isReadOnlyOperation, null, new CancellationToken());
            }
        }
        public void Restore(IList<CDtRecycleBinItem> items, Boolean i_isReadOnlyOperation, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            if (items == null) { return; }
            foreach (CDtRecycleBinItem item in items)
            {
                // Cancellation is checked only between items, so items restored before it stay
                // restored. The exception is tagged CancelAfterDone.
                if (i_cancellationToken.IsCancellationRequested)
                {
                    throw new CDtOperationCanceledException("CancellationRequested!", (int)CDtOperationCanceledException.CancelType.CancelAfterDone);
                }
                GetRecycleBinItemOperatorTemplate(item.ItemType).RestoreFrom(item, i_isReadOnlyOperation, i_progress, i_cancellationToken);
            }
        }

        /// <summary>
        /// Only the base class is set up here; the bin folder is not touched until
        /// RecycleBinDirectoryInfo is first read.
        /// </summary>
        public CDtRecycleBin(string i_cabinetPath, bool i_isABox)
            : base(i_cabinetPath, i_isABox)
        {
        }
        public CDtRecycleBin(string i_cabinetPath, bool i_isABox, int i_maxLocationLength)
            : base(i_cabinetPath, i_isABox, i_maxLocationLength)
        {
        }
        /// <summary>
        /// Item type depended IDtRecycleBinItemOperator
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private IDtRecycleBinItemOperator GetRecycleBinItemOperatorTemplate(DtItemType type)
        {
            // FOLDER gets the folder operator; every other DtItemType value, not only FILE, gets
            // the file operator. Reading RecycleBinDirectoryInfo here may create the bin folder.
            if (DtItemType.FOLDER.Equals(type))
            {
                if (this.m_folderOperator == null)
                {
                    this.m_folderOperator = new CDtRecycleBinFolderOperator(this.RecycleBinDirectoryInfo, this.m_cabinetPath, this.m_isABox, this.m_maxLocationLength);
                }
                return this.m_folderOperator;
            }
            else
            {
                if (this.m_fileOperator == null)
                {
                    this.m_fileOperator = new CDtRecycleBinFileOperator(this.RecycleBinDirectoryInfo, this.m_cabinetPath, this.m_isABox, this.m_maxLocationLength);
                }
                return this.m_fileOperator;
            }
        }
        private CDtDirectoryInfo RecycleBinDirectoryInfo
        {
            get
            {
                // The lock makes concurrent first access run initialize one caller at a time.
                lock (this)
                { 
                    if (this.m_recycleBinDirectoryInfo == null || (this.m_recycleBinDirectoryInfo != null && !this.m_recycleBinDirectoryInfo.Exists))//外部より削除された場合、本インスタンスは以前のキャッシュが残るので、存在チェック入れる
                    {
                        this.initialize();
                    }
                    return this.m_recycleBinDirectoryInfo;
                }
            }
        }

    }
    /// <summary>
    /// The type read from and written to ".grb" info files.
    /// </summary>
    [Serializable]
    public class CDtRecycleBinItemLocal : CDtRecycleBinItem
    {
        /// <summary>
        /// DeleteTime is the local time at creation. OriginalLocation and FileLeafName are the
        /// directory and file-name parts of the item's Location, as CDtFileSystemUtility returns
        /// them. Size, author and type are copied from the item.
        /// </summary>
        internal static CDtRecycleBinItem NewInstance(CDtItem item, string newId)
        {
            return new CDtRecycleBinItemLocal()
            {
                DeleteTime = DateTime.Now,
                FileSize = item.FileSize,
                OriginalLocation = CDtFileSystemUtility.GetDirectoryName(item.Location),
                Author = item.Author,
                FileLeafName = CDtFileSystemUtility.GetFileName(item.Location),
                ID = newId,
                ItemType = item.FileType

            }; ;
        }
    }
}
