/*
 * Builds the root level of a two-level multi-select tree in which each root node groups one or
 * more file child nodes that are later turned into import data. The SetData overloads append roots
 * from file-system paths, from OutlookItem lists or from flat CDtItem lists, while InsertData and
 * the InsertItemData overloads place new roots at a given index and return them. All of them go
 * through the setRoot...Data and setFileData helpers, which create the nodes, attach
 * ItemPropertyChangedHandler and put a CDtImportData in each node's Tag. The chapter icon, the
 * optional checker, the temporary path list and the not-supported flag live in fields and are
 * shared across calls. FixData is meant to run last, flattening whatever roots exist into a
 * CDtImportDataList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// Documentオブジェクトのツリービューのアイテムリスト操作クラス
    /// </summary>
    internal class CDtDocumentTreeViewItemList : CDtMultiSelectTreeViewItemList
    {
        #region attribute

        /// <summary>
        /// 画像データ
        /// </summary>
        private BitmapSource m_chapterImage = null;

        /// <summary>
        /// チェッククラス
        /// </summary>
        private IDtDataImportChecker m_checker = null;

        /// <summary>
        /// サポートしない場合true。
        /// </summary>
        private bool m_isNotSupported = false;

        /// <summary>
        /// ファイル参照用
        /// </summary>
        private IList<string> m_tempFilePath = null;
        #endregion attribute

        #region Constructor

        /// <summary>
        /// コンストラクタです。 
        /// </summary>
        public CDtDocumentTreeViewItemList()
            : base() { }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_checker">チェッククラス</param>
        public CDtDocumentTreeViewItemList(IDtDataImportChecker i_checker)
            : this() { this.m_checker = i_checker; }

        #endregion Constructor

        #region public method

        /// <summary>
        /// ルートごとのアイテムリスト取得時の処理です。
        /// </summary>
        /// <param name="i_fileFolderPathes">ファイルまたはフォルダのパスリスト</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        public void SetData(IList<string> i_fileFolderPathes, bool i_isAddReplyNumber)
        {
            // Passing null as the resource means the chapter icon is left as it was, which is null
            // unless an earlier call loaded it.
            this.SetData(i_fileFolderPathes, null, i_isAddReplyNumber);
        }

        /// <summary>
        /// ルートごとのアイテムリスト取得時の処理です。
        /// </summary>
        /// <param name="i_fileFolderPathes">ファイルまたはフォルダのパスリスト</param>
        /// <param name="i_resource">リソース</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        public void SetData(IList<string> i_fileFolderPathes, ResourceDictionary i_resource, bool i_isAddReplyNumber)
        {
            // The null check comes before any sorting because OrderBy on a null list would throw a
            // less specific exception.
            if (i_fileFolderPathes == null)
            {
                throw new ArgumentNullException("i_fileFolderPathes");
            }

            if (i_resource != null)
            {
                // The icon is stored in a field so that every root created by this and later calls
                // shares it; the cast throws if the resource entry is not a BitmapSource.
                this.m_chapterImage = (BitmapSource)i_resource["IMG_TREE_CHAP"];
            }

            IList<OutlookItem> outlookItem = new List<OutlookItem>();
            // The paths are handed to CDtCooperationOutlook.getOutlookItem; a null or empty result
            // selects the file-name ordering below.
            outlookItem = CDtCooperationOutlook.getOutlookItem(i_fileFolderPathes);

            if (outlookItem != null && outlookItem.Count != 0)
            {
                CDtDateComparer comparer = new CDtDateComparer();
                // CDtDateComparer orders newest ReceivedTime first, so the most recently received
                // item becomes the first root.
                outlookItem = outlookItem.OrderBy(x => x, comparer).ToList();

                IList<string> newList = new List<string>();

                foreach (OutlookItem item in outlookItem)
                {
                    newList.Add(item.FileName);
                }

                // The path list is replaced by exactly the FileName values of the returned items,
                // so a path that produced no item is not shown at all.
                i_fileFolderPathes = newList;
            }
            else
            {
                CDtFileNameComparer comparer = new CDtFileNameComparer();
                // Only the last path segment is compared, ignoring case, so "D:\x\b.txt" sorts
                // after "C:\y\A.txt".
                i_fileFolderPathes = i_fileFolderPathes.OrderBy(x => x, comparer).ToList();
            }
            
            // Roots are appended in the sorted order, each at RootItems.Count, so the tree shows
            // the same order as the list.
            foreach (string itemPath in i_fileFolderPathes)
            {
                // Existing directories and files are tested first; the two extension tests that
                // follow handle paths that no longer exist on disk.
                if (Directory.Exists(itemPath))
                {
                    this.setRootFolderData(itemPath, i_isAddReplyNumber);
                }
                else if (File.Exists(itemPath))
                {
                    this.setRootFileData(itemPath, i_isAddReplyNumber);
                }
                else if (string.IsNullOrEmpty(Path.GetExtension(itemPath)))
                { //ディレクトリ名
                    // A missing path without an extension is treated as a folder;
                    // Directory.GetFiles then throws DirectoryNotFoundException, which derives
                    // from IOException, so setRootFolderData logs it and no root is added.
                    this.setRootFolderData(itemPath, i_isAddReplyNumber);
                }
                else if (!string.IsNullOrEmpty(Path.GetExtension(itemPath)))
                { //ファイル名
                    // A missing path with an extension still gets a root and one child, since
                    // isHiddenFileCheck returns false for a file that cannot be found.
                    this.setRootFileData(itemPath, i_isAddReplyNumber);
                }
                else
                { //対応しないファイル形式
                    try
                    {
                        // The flag makes setFileData record NotSupported instead of asking the
                        // checker; the finally block clears it even if node creation throws, so
                        // later files are checked normally.
                        this.m_isNotSupported = true;
                        this.setRootFileData(itemPath, i_isAddReplyNumber);
                    }
                    finally
                    {
                        this.m_isNotSupported = false;
                    }
                }
            }
        }

        /// <summary>
        /// ルートごとのアイテムリスト取得時の処理です。
        /// </summary>
        /// <param name="i_fileFolderPathes">ファイルまたはフォルダのパスリスト</param>
        /// <param name="i_resource">リソース</param>
        /// <param name="i_tempFilePath">ファイル参照用</param> 
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        public void SetData(IList<string> i_fileFolderPathes, ResourceDictionary i_resource, IList<string> i_tempFilePath, bool i_isAddReplyNumber)
        {
            // The list is copied so later changes by the caller do not affect folder lookups; a
            // null argument makes the List constructor throw before the path check. The copy stays
            // in the field and is used by later calls on this instance as well.
            this.m_tempFilePath = new List<string>(i_tempFilePath);

            if (i_fileFolderPathes == null)
            {
                throw new ArgumentNullException("i_fileFolderPathes");
            }

            if (i_resource != null)
            {
                this.m_chapterImage = (BitmapSource)i_resource["IMG_TREE_CHAP"];
            }

            // This overload never consults the Outlook item lookup and always orders by file name.
            CDtFileNameComparer comparer = new CDtFileNameComparer();
            i_fileFolderPathes = i_fileFolderPathes.OrderBy(x => x, comparer).ToList();

            foreach (string itemPath in i_fileFolderPathes)
            {
                if (Directory.Exists(itemPath))
                {
                    this.setRootFolderData(itemPath, i_isAddReplyNumber);
                }
                else if (File.Exists(itemPath))
                {
                    this.setRootFileData(itemPath, i_isAddReplyNumber);
                }
                else if (string.IsNullOrEmpty(Path.GetExtension(itemPath)))
                { //ディレクトリ名
                    this.setRootFolderData(itemPath, i_isAddReplyNumber);
                }
                else if (!string.IsNullOrEmpty(Path.GetExtension(itemPath)))
                { //ファイル名
                    this.setRootFileData(itemPath, i_isAddReplyNumber);
                }
                else
                { //対応しないファイル形式
                    try
                    {
                        this.m_isNotSupported = true;
                        this.setRootFileData(itemPath, i_isAddReplyNumber);
                    }
                    finally
                    {
                        this.m_isNotSupported = false;
                    }
                }
            }
        }

        /// <summary>
        /// ルートごとのアイテムリスト取得時の処理です。
        /// </summary>  
        /// <param name="i_fileFolderPathes">ファイルまたはフォルダのパスリスト</param>
        /// <param name="i_resource">リソース</param>
        /// <param name="i_outlookItem">メールアイテムリスト</param> 
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        public void SetData(IList<string> i_fileFolderPathes, ResourceDictionary i_resource, IList<OutlookItem> i_outlookItem, bool i_isAddReplyNumber)
        {
            if (i_fileFolderPathes == null)
            {
                throw new ArgumentNullException("i_fileFolderPathes");
            }

            if (i_resource != null)
            {
                this.m_chapterImage = (BitmapSource)i_resource["IMG_TREE_CHAP"];
            }

            CDtDateComparer comparer = new CDtDateComparer();
            // Items are ordered newest first; i_outlookItem must not be null, since OrderBy would
            // throw.
            i_outlookItem = i_outlookItem.OrderBy(x => x, comparer).ToList();

            foreach (OutlookItem item in i_outlookItem)
            {
                // Only items whose FileName is in the path list are shown, matched with the list's
                // default string equality; paths with no matching item are skipped.
                if (i_fileFolderPathes.Contains(item.FileName))
                {
                    if (Directory.Exists(item.FileName))
                    {
                        this.setRootFolderData(item.FileName, i_isAddReplyNumber);
                    }
                    else if (File.Exists(item.FileName))
                    {
                        // An existing file is named through the path overload, while the
                        // missing-file branch below names the root from the item's Subject.
                        this.setRootFileData(item.FileName, i_isAddReplyNumber);
                    }
                    else if (string.IsNullOrEmpty(Path.GetExtension(item.FileName)))
                    {
                        //ディレクトリ名
                        this.setRootFolderData(item.FileName, i_isAddReplyNumber);
                    }
                    else if (!string.IsNullOrEmpty(Path.GetExtension(item.FileName)))
                    {
                        //ファイル名
                        this.setRootFileData(item, this.RootItems.Count, i_isAddReplyNumber);
                    }
                    else
                    {
                        //対応しないファイル形式
                        try
                        {
                            this.m_isNotSupported = true;
                            this.setRootFileData(item.FileName, i_isAddReplyNumber);
                        }
                        finally
                        {
                            this.m_isNotSupported = false;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// ルートごとのアイテムリスト取得時の処理です。
        /// </summary>
        /// <param name="i_fileFolderItemList">ファイルまたはフォルダのリスト</param>
        /// <param name="i_library">ライブラリ</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        public void SetData(IList<CDtItem> i_fileFolderItemList, string i_library, bool i_isAddReplyNumber)
        {
            // Passing null as the resource keeps the current chapter icon; i_library ends up as
            // LibraryPath on every file node.
            this.SetData(i_fileFolderItemList, null, i_library, i_isAddReplyNumber);
        }

        /// <summary>
        /// ルートごとのアイテムリスト取得時の処理です。
        /// </summary>
        /// <param name="i_fileFolderItemList">ファイルまたはフォルダのリスト</param>
        /// <param name="i_resource">リソース</param>
        /// <param name="i_library">ライブラリ</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        public void SetData(IList<CDtItem> i_fileFolderItemList, ResourceDictionary i_resource, string i_library, bool i_isAddReplyNumber)
        {
            // The list is expected in flattened order, each FOLDER or MAIL entry followed directly
            // by the FILE entries stored under its Location.
            if (i_fileFolderItemList == null)
            {
                throw new ArgumentNullException("i_fileFolderItemList");
            }

            if (i_resource != null)
            {
                this.m_chapterImage = (BitmapSource)i_resource["IMG_TREE_CHAP"];
            }

            // Roots are collected here instead of being added at once so that sortTreeViewItemSort
            // can order them by name before inserting them.
            IList<CDtMultiSelectTreeViewItemData> tempList = new List<CDtMultiSelectTreeViewItemData>();

            for (int i = 0; i < i_fileFolderItemList.Count; ++i)
            {
                // A FILE entry found at this level has no folder in front of it, so it gets its
                // own root holding itself as the only child.
                if (i_fileFolderItemList[i].FileType == DtItemType.FILE)
                {
                    //ファイルアイテム登録
                    CDtMultiSelectTreeViewItemData rootData = this.setRootData(i_fileFolderItemList[i]);
                    this.setFileData(i_fileFolderItemList[i], rootData, i_library, i_isAddReplyNumber);

                    if (rootData != null && rootData.HasChildren == true)
                    {
                        tempList.Add(rootData);
                    }
                }
                else if (i_fileFolderItemList[i].FileType == DtItemType.FOLDER ||  //フォルダアイテム登録
                        i_fileFolderItemList[i].FileType == DtItemType.MAIL)       //メールフォルダアイテム登録
                {
                    CDtMultiSelectTreeViewItemData rootData = this.setRootData(i_fileFolderItemList[i]);
                    int j = 0;
                    // The inner loop takes the FILE entries following the folder whose Location
                    // starts with the folder's Location, ignoring case.
                    for (j = (i + 1); j < i_fileFolderItemList.Count; j++)
                    {
                        if (i_fileFolderItemList[j].FileType == DtItemType.FILE)
                        {
                            if (i_fileFolderItemList[j].Location.StartsWith(
                               i_fileFolderItemList[i].Location, StringComparison.OrdinalIgnoreCase))
                            {
                                // A .msg file ends the group and is not added here; after j-- and
                                // the outer ++i it is read again as a standalone FILE root.
                                if (CDtDataImportUtility.IsMsg(i_fileFolderItemList[j].Location))
                                {
                                    // Stepping back one slot lets the outer loop's ++i land on the
                                    // entry that stopped the group. Example: folder at 2, files at
                                    // 3 and 4, another folder at 5; j reaches 5, becomes 4, i is
                                    // set to 4, and the next pass starts at 5.
                                    j--;
                                    break;
                                }

                                //ファイルアイテム登録
                                this.setFileData(i_fileFolderItemList[j], rootData, i_library, i_isAddReplyNumber);
                                continue;
                            }
                            else
                            {
                                j--;
                                break;
                            }
                        }
                        else
                        {
                            j--;
                            break;
                        }
                    }

                    // If the inner loop ran to the end of the list, j equals Count and the outer
                    // loop stops.
                    i = j;

                    // A folder whose group turned out empty never gets a root.
                    if (rootData != null && rootData.HasChildren == true)
                    {
                        tempList.Add(rootData);
                    }
                }
            }

            // The sorted roots are appended after the roots that already exist.
            sortTreeViewItemSort(tempList, this.RootItems.Count); //ルートアイテムリストに格納
        }

        /// <summary>
        /// ツリービューアイテム挿入処理です。
        /// </summary>
        /// <param name="i_fileFolderPathes">ファイルまたはディレクトリのパス</param>
        /// <param name="i_insertIndex">挿入位置</param>
        /// <param name="i_isSort">ソートの可否</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        /// <returns>挿入したアイテム</returns>
        public IList<CDtMultiSelectTreeViewItemData> InsertData(IList<string> i_fileFolderPathes, int i_insertIndex, bool i_isSort, bool i_isAddReplyNumber)
        {
            // The returned collection holds only the roots actually inserted, in insertion order.
            IList<CDtMultiSelectTreeViewItemData> resultList = new Collection<CDtMultiSelectTreeViewItemData>();

            if (i_fileFolderPathes == null)
            {
                // A null path list inserts nothing and returns an empty list instead of throwing.
                return resultList;
            }

            // With i_isSort false the paths are inserted exactly in the caller's order.
            if (i_isSort == true)
            {
                IList<OutlookItem> outlookItem = new List<OutlookItem>();
                outlookItem = CDtCooperationOutlook.getOutlookItem(i_fileFolderPathes);

                if (outlookItem != null && outlookItem.Count != 0)
                {
                    CDtDateComparer comparer = new CDtDateComparer();
                    outlookItem = outlookItem.OrderBy(x => x, comparer).ToList();

                    IList<string> newList = new List<string>();

                    foreach (OutlookItem item in outlookItem)
                    {
                        newList.Add(item.FileName);
                    }

                    // As in SetData, paths without a matching item are dropped from the insertion.
                    i_fileFolderPathes = newList;
                }
                else
                {
                    CDtFileNameComparer comparer = new CDtFileNameComparer();
                    i_fileFolderPathes = i_fileFolderPathes.OrderBy(x => x, comparer).ToList();
                }
            }

            foreach (string itemPath in i_fileFolderPathes)
            {
                // Unlike SetData, a path that exists neither as a directory nor as a file always
                // becomes a NotSupported file root.
                if (Directory.Exists(itemPath))
                {
                    CDtMultiSelectTreeViewItemData newNode = this.setRootFolderData(itemPath, i_insertIndex, i_isAddReplyNumber);
                    // A null node means the folder was hidden, unreadable or had no eligible
                    // files; the index does not move, so the next node takes that slot.
                    if (newNode != null)
                    {
                        resultList.Add(newNode);
                        // Advancing the index keeps the new roots contiguous and in input order.
                        // Example: three paths inserted at 3 with the second one hidden end up at
                        // 3 and 4.
                        ++i_insertIndex;
                    }
                }
                else if (File.Exists(itemPath))
                {
                    CDtMultiSelectTreeViewItemData newNode = this.setRootFileData(itemPath, i_insertIndex, i_isAddReplyNumber);
                    {
                        if (newNode != null)
                        {
                            resultList.Add(newNode);
                            ++i_insertIndex;
                        }
                    }
                }
                else
                { //対応しないファイル形式
                    try
                    {
                        // The flag is cleared in finally so that a failure here cannot leave later
                        // files marked NotSupported.
                        this.m_isNotSupported = true;
                        CDtMultiSelectTreeViewItemData newNode = this.setRootFileData(itemPath, i_insertIndex, i_isAddReplyNumber);
                        if (newNode != null)
                        {
                            resultList.Add(newNode);
                            ++i_insertIndex;
                        }
                    }
                    finally
                    {
                        this.m_isNotSupported = false;
                    }
                }
            }

            // The returned list keeps input order even when fewer nodes than paths were created.
            return resultList;
        }

        /// <summary>
        /// ツリービューアイテム挿入処理です。
        /// </summary>
        /// <param name="i_fileFolderItems">ファイルまたはディレクトリのパス</param>
        /// <param name="i_insertIndex">挿入位置</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        /// <returns>挿入したアイテム</returns>
        public IList<CDtMultiSelectTreeViewItemData> InsertItemData(IList<CDtItem> i_fileFolderItems, int i_insertIndex, bool i_isAddReplyNumber)
        {
            // An empty result is returned for null input; the caller's list is changed in place by
            // the head removal below.
            IList<CDtMultiSelectTreeViewItemData> resultList = new Collection<CDtMultiSelectTreeViewItemData>();

            if (i_fileFolderItems == null)
            {
                return resultList;
            }

            // fullPath stays empty unless the list starts with a MAIL or FOLDERHIERARCHYEND entry;
            // it is passed to setFileData as the library value and stored as LibraryPath.
            string fullPath = string.Empty;
            if (i_fileFolderItems.Count > 0)
            {
                if (i_fileFolderItems[0].FileType == DtItemType.MAIL)
                {
                    fullPath = i_fileFolderItems[0].Location;
                    // The leading MAIL entry only supplies fullPath and is removed so it does not
                    // also become a root.
                    i_fileFolderItems.RemoveAt(0); //ルートの削除
                }
                else if (i_fileFolderItems[0].FileType == DtItemType.FOLDERHIERARCHYEND)
                {
                    // The FOLDERHIERARCHYEND entry is followed by a root entry, so two removals
                    // are needed; a list holding only the first one makes the second RemoveAt
                    // throw ArgumentOutOfRangeException.
                    fullPath = i_fileFolderItems[0].Location;
                    i_fileFolderItems.RemoveAt(0); //フォルダ階層終了の削除
                    i_fileFolderItems.RemoveAt(0); //ルートの削除
                }
            }

            // .msg files found inside a folder group are held here rather than ending the group as
            // they do in SetData.
            IList<CDtItem> msgIgnoreList = new List<CDtItem>();

            // Grouping works as in SetData: a folder entry takes the FILE entries that follow it
            // and whose Location starts with its own.
            for (int i = 0; i < i_fileFolderItems.Count; ++i)
            {
                if (i_fileFolderItems[i].FileType == DtItemType.FILE)
                {
                    //ファイルアイテム登録
                    CDtMultiSelectTreeViewItemData rootData = this.setRootData(i_fileFolderItems[i]);
                    // fullPath is used where SetData passes the library string.
                    this.setFileData(i_fileFolderItems[i], rootData, fullPath, i_isAddReplyNumber);

                    if (rootData != null && rootData.HasChildren == true)
                    {
                        resultList.Add(rootData);
                    }
                }
                else if (i_fileFolderItems[i].FileType == DtItemType.FOLDER ||  //フォルダアイテム登録
                         i_fileFolderItems[i].FileType == DtItemType.MAIL)      //メールフォルダアイテム登録
                {
                    CDtMultiSelectTreeViewItemData rootData = this.setRootData(i_fileFolderItems[i]);

                    int j = 0;
                    for (j = (i + 1); j < i_fileFolderItems.Count; j++)
                    {
                        if (i_fileFolderItems[j].FileType == DtItemType.FILE)
                        {
                            if (i_fileFolderItems[j].Location.StartsWith(
                               i_fileFolderItems[i].Location, StringComparison.OrdinalIgnoreCase))
                            {
                                // The .msg file is set aside and the loop goes on, so the files
                                // after it still join the current folder.
                                if (CDtDataImportUtility.IsMsg(i_fileFolderItems[j].Location))
                                {
                                    //メールファイル登録
                                    msgIgnoreList.Add(i_fileFolderItems[j]);
                                    continue;
                                }

                                //ファイルアイテム登録
                                this.setFileData(i_fileFolderItems[j], rootData, fullPath, i_isAddReplyNumber);
                                continue;
                            }
                            else
                            {
                                // Stepping back lets the outer ++i land on the first entry outside
                                // the group.
                                j--;
                                break;
                            }
                        }
                        else
                        {
                            j--;
                            break;
                        }
                    }

                    //アイテム追加済みのため移動させる。
                    i = j;

                    // A folder whose group turned out empty never gets a root.
                    if (rootData != null && rootData.HasChildren == true)
                    {
                        resultList.Add(rootData);
                    }
                }
            }

            //メールファイルを最後に登録する
            for (int i = 0; i < msgIgnoreList.Count; ++i)
            {
                // Each deferred .msg file gets its own root holding itself as the only child.
                if (msgIgnoreList[i].FileType == DtItemType.FILE)
                {
                    CDtMultiSelectTreeViewItemData rootData = this.setRootData(msgIgnoreList[i]);
                    this.setFileData(msgIgnoreList[i], rootData, fullPath, i_isAddReplyNumber);

                    if (rootData != null && rootData.HasChildren == true)
                    {
                        resultList.Add(rootData);
                    }
                }
            }

            // The roots go in at i_insertIndex ordered by name, so deferred .msg roots take their
            // place by name rather than at the end; reassigning the parameter inside the sort
            // leaves resultList in its pre-sort order.
            sortTreeViewItemSort(resultList, i_insertIndex); //ルートアイテムリストに格納

            return resultList;
        }

        /// <summary>
        /// ツリービューアイテム挿入処理です。
        /// </summary>
        /// <param name="i_fileFolderItems">ファイルまたはディレクトリのパス</param>
        /// <param name="i_insertIndex">挿入位置</param>
        /// <returns>挿入したアイテム</returns>
        public IList<CDtMultiSelectTreeViewItemData> InsertItemData(IList<CDtMultiSelectTreeViewItemData> i_fileFolderItems, int i_insertIndex)
        {
            // Each given node keeps its own data and is wrapped in a newly created root.
            IList<CDtMultiSelectTreeViewItemData> resultList = new Collection<CDtMultiSelectTreeViewItemData>();


            if (i_fileFolderItems == null)
            {
                return resultList;
            }

            foreach (CDtMultiSelectTreeViewItemData itemData in i_fileFolderItems)
            {
                // The root is named after the node's name without its extension, cut to 128
                // characters; a name of 200 characters keeps only the first 128.
                string fileName = Path.GetFileNameWithoutExtension(itemData.Name);
                CDtMultiSelectTreeViewItemData newData = new CDtMultiSelectTreeViewItemData();
                if (fileName.Length > 128)
                {
                    fileName = fileName.Substring(0, 128);
                }

                newData.Name = fileName;
                newData.IconSource = this.m_chapterImage;
                newData.Tag = new CDtImportData(fileName);
                newData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

                // Setting Parent as well keeps the node's back reference in line with its new
                // position under the wrapper.
                newData.Children.Add(itemData);
                itemData.Parent = newData;

                // Inserting at a rising index keeps the wrappers in input order starting at
                // i_insertIndex.
                this.RootItems.Insert(i_insertIndex, newData);
                ++i_insertIndex;

                resultList.Add(newData);
            }

            return resultList;
        }

        /// <summary>
        /// データ整形処理です。
        /// </summary>
        public CDtImportDataList FixData()
        {
            CDtImportDataList result = new CDtImportDataList();

            // FixData expects every root and child Tag to be a CDtImportData, which the builders
            // in this class assign; any other Tag leaves the as-cast null and the next line
            // throws.
            foreach (CDtMultiSelectTreeViewItemData rootData in this.RootItems)
            {
                CDtImportData rootLevelData = rootData.Tag as CDtImportData;
                // The root's current display name is copied into Value, so a rename made in the
                // tree after creation is carried into the result.
                rootLevelData.Value = rootData.Name;
                // The flat list holds each root followed directly by its children, while each
                // child is also linked under its root's Children.
                result.InnerList.Add(rootLevelData);

                foreach (CDtMultiSelectTreeViewItemData fileData in rootData.Children)
                {
                    CDtImportData fileLevelData = fileData.Tag as CDtImportData;
                    rootLevelData.Children.Add(fileLevelData);
                    result.InnerList.Add(fileLevelData);
                }
            }

            return result;
        }
        #endregion public method

        #region private method

        #region Set...Data()
        /// <summary>
        /// 文書ファイルまたはフォルダ情報をセットします。(フォルダ配下の文書ファイル情報含む。)
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        /// <returns>設定したルートユーザーデータ</returns>
        private CDtMultiSelectTreeViewItemData setRootFileData(string i_filePath, bool i_isAddReplyNumber)
        {
            // Appending at RootItems.Count adds the root at the end.
            return this.setRootFileData(i_filePath, this.RootItems.Count, i_isAddReplyNumber);
        }

        /// <summary>
        /// 文書ファイルまたはフォルダ情報をセットします。(フォルダ配下の文書ファイル情報含む。)
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_index">挿入位置</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        /// <returns>設定したルートユーザーデータ</returns>
        private CDtMultiSelectTreeViewItemData setRootFileData(string i_filePath, int i_index, bool i_isAddReplyNumber)
        {
            // Hidden, system or inaccessible paths produce no node and a null return.
            if (isHiddenFileCheck(i_filePath))
            {
                return null;
            }

            // The root's display name is the value returned by CDtCooperationOutlook.subject for
            // the path, cut to 128 characters.
            string fileName = CDtCooperationOutlook.subject(i_filePath);
            CDtMultiSelectTreeViewItemData rootData = new CDtMultiSelectTreeViewItemData();
            if (fileName.Length > 128)
            {
                fileName = fileName.Substring(0, 128);
            }

            rootData.Name = fileName;
            rootData.IconSource = this.m_chapterImage;
            rootData.Tag = new CDtImportData(fileName);
            rootData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

            // The root gets exactly one child, the file itself, created before the root is
            // inserted into the tree.
            this.setFileData(i_filePath, rootData, i_isAddReplyNumber);

            this.RootItems.Insert(i_index, rootData);

            return rootData;
        }

        /// <summary>
        /// 文書ファイルまたはフォルダ情報をセットします。(フォルダ配下の文書ファイル情報含む。)
        /// </summary>
        /// <param name="i_outlookItem">メールアイテム</param>
        /// <param name="i_index">挿入位置</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        /// <returns>設定したルートユーザーデータ</returns>
        private CDtMultiSelectTreeViewItemData setRootFileData(OutlookItem i_outlookItem, int i_index, bool i_isAddReplyNumber)
        {
            if (isHiddenFileCheck(i_outlookItem.FileName))
            {
                return null;
            }

            // This overload names the root from the item's Subject but builds the child from its
            // FileName.
            string fileName = i_outlookItem.Subject;
            CDtMultiSelectTreeViewItemData rootData = new CDtMultiSelectTreeViewItemData();
            if (fileName.Length > 128)
            {
                fileName = fileName.Substring(0, 128);
            }

            rootData.Name = fileName;
            rootData.IconSource = this.m_chapterImage;
            rootData.Tag = new CDtImportData(fileName);
            rootData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

            this.setFileData(i_outlookItem.FileName, rootData, i_isAddReplyNumber);

            // Unlike setRootFolderData, a file root is inserted even when the check reports a
            // problem; only hidden paths are skipped.
            this.RootItems.Insert(i_index, rootData);

            return rootData;
        }
        /// <summary>
        /// 文書フォルダ情報をセットします。(フォルダ配下の文書ファイル情報含む。)
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        /// <returns>設定したルートユーザーフォルダデータ</returns>
        private CDtMultiSelectTreeViewItemData setRootFolderData(string i_folderPath, bool i_isAddReplyNumber)
        {
            // Appending at RootItems.Count adds the root at the end.
            return this.setRootFolderData(i_folderPath, this.RootItems.Count, i_isAddReplyNumber);
        }

        /// <summary>
        /// 文書フォルダ情報をセットします。(フォルダ配下の文書ファイル情報含む。)
        /// </summary>                     
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_index">挿入位置</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        private CDtMultiSelectTreeViewItemData setRootFolderData(string i_folderPath, int i_index, bool i_isAddReplyNumber)
        {
            if (isHiddenFileCheck(i_folderPath))
            {
                return null; //非表示ファイルの場合
            }

            // For a path ending in a separator, Path.GetFileName returns an empty string and the
            // root gets an empty name.
            string folderName = Path.GetFileName(i_folderPath);

            CDtMultiSelectTreeViewItemData rootData = new CDtMultiSelectTreeViewItemData();
            if (folderName.Length > 128)
            {
                folderName = folderName.Substring(0, 128);
            }

            rootData.Name = folderName;
            rootData.IconSource = this.m_chapterImage;
            rootData.Tag = new CDtImportData(folderName);
            rootData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

            string[] filesPath = null;
            try
            {
                // Directory.GetFiles lists only the files directly in the folder, not those in
                // subfolders.
                filesPath = Directory.GetFiles(i_folderPath);

                // An empty folder falls back to the temporary path list if one was set; the
                // directory filter below keeps only entries located directly in this folder.
                if (filesPath.Length == 0 && m_tempFilePath != null)
                {
                    filesPath = m_tempFilePath.ToArray();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Both exceptions are logged at the same detail level and result in no root, so
                // one unreadable folder does not stop the other paths from loading.
                CDtDialogConstants.Logger.LogWarning("UnauthorizedAccessException");
                CDtDialogConstants.Logger.LogComment(15u, "Directory.GetFiles({0})", i_folderPath);
                return null;
            }
            catch (IOException)
            {
                CDtDialogConstants.Logger.LogWarning("IOException");
                CDtDialogConstants.Logger.LogComment(15u, "Directory.GetFiles({0})", i_folderPath);
                return null;
            }

            CDtFileNameComparer comparer = new CDtFileNameComparer();
            // Children are added in file-name order, ignoring case.
            filesPath = filesPath.OrderBy(x => x, comparer).ToArray();

            foreach (string filePath in filesPath)
            {
                // A file is skipped when it is hidden, when it is a .msg file, or when its
                // directory differs from the folder's full path.
                if (!isHiddenFileCheck(filePath) && !CDtDataImportUtility.IsMsg(filePath) &&
                    Path.GetDirectoryName(filePath).Equals(Path.GetFullPath(i_folderPath), StringComparison.OrdinalIgnoreCase))
                {
                    this.setFileData(filePath, rootData, i_isAddReplyNumber);
                }
            }

            // A folder left with no eligible files is neither inserted nor returned.
            if (rootData.HasChildren == false)
            {
                return null;
            }

            this.RootItems.Insert(i_index, rootData);

            return rootData;
        }

        /// <summary>
        /// 配下のアイテムルートオブジェクト情報をセットします。
        /// </summary>
        /// <param name="i_fileItem">アイテムオブジェクト情報</param>
        /// <returns>設定したルートデータ</returns>
        private CDtMultiSelectTreeViewItemData setRootData(CDtItem i_fileItem)
        {
            // The name is not cut here; sortTreeViewItemSort strips and truncates it later.
            string fileName = i_fileItem.FileLeafName;
            CDtMultiSelectTreeViewItemData rootData = new CDtMultiSelectTreeViewItemData();

            rootData.Name = fileName;
            rootData.IconSource = m_chapterImage;
            // ID keeps the item's FileType as an int, and sortTreeViewItemSort reads it to decide
            // whether to strip an extension.
            rootData.ID = (int)i_fileItem.FileType;

            CDtImportData importData = new CDtImportData(fileName);
            rootData.Tag = importData;

            // The root is returned without being inserted into the tree; the caller adds children
            // and inserts it through sortTreeViewItemSort.
            rootData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

            return rootData;
        }

        /// <summary>
        /// ファイル情報をセットします。
        /// </summary>
        /// <param name="i_fileItem">ファイルオブジェクト情報</param>
        /// <param name="i_parentItemData">親アイテムオブジェクト情報</param>
        /// <param name="i_library">ライブラリ</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        private void setFileData(CDtItem i_fileItem, CDtMultiSelectTreeViewItemData i_parentItemData, string i_library, bool i_isAddReplyNumber)
        {
            // The child gets its parent through the constructor and is also added to the parent's
            // Children at the end.
            CDtMultiSelectTreeViewItemData fileData = new CDtMultiSelectTreeViewItemData(i_parentItemData);
            fileData.Name = i_fileItem.FileLeafName;
            // The icon comes from the leaf name, since Location may not be a readable local path.
            fileData.IconSource = CDtFileIconManager.Instance.GetSmallIconFromFileType(i_fileItem.FileLeafName);

            if (m_checker != null)
            {
                // The checker receives only the leaf name, and m_isNotSupported is not read in
                // this overload.
                DtImportCheckResult checkResult = m_checker.CheckFile(i_fileItem.FileLeafName);

                CDtImportData importData = new CDtImportData(i_fileItem.FileLeafName, checkResult);
                importData.Location = i_fileItem.Location;
                importData.LibraryPath = i_library;
                importData.Tag = i_fileItem;
                // bool.ToString stores "True" or "False" as the attribute value.
                importData.Attributes.Add("HasReplyNumber", i_isAddReplyNumber.ToString());
                fileData.Tag = importData;
            }
            else
            {
                // Without a checker the import data is created without a check result.
                CDtImportData importData = new CDtImportData(i_fileItem.FileLeafName);
                importData.Location = i_fileItem.Location;
                importData.LibraryPath = i_library;
                importData.Tag = i_fileItem;
                importData.Attributes.Add("HasReplyNumber", i_isAddReplyNumber.ToString());
                fileData.Tag = importData;
            }

            fileData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

            // Adding the child last means the parent's HasChildren only becomes true once the node
            // is fully set up.
            i_parentItemData.Children.Add(fileData);
        }

        /// <summary>
        /// ファイル情報をセットします。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_parentItemData">親アイテムオブジェクト情報</param>
        /// <param name="i_isAddReplyNumber">返還番号付加有無</param>
        private void setFileData(string i_filePath, CDtMultiSelectTreeViewItemData i_parentItemData, bool i_isAddReplyNumber)
        {
            string fileName = Path.GetFileName(i_filePath);
            // The parent passed to the constructor must be the same node the child is added to at
            // the end.
            CDtMultiSelectTreeViewItemData fileData = new CDtMultiSelectTreeViewItemData(i_parentItemData);

            fileData.Name = fileName;
            fileData.IconSource = CDtFileIconManager.Instance.GetSmallIconFromFilePath(i_filePath);

            if (this.m_checker != null)
            {
                // None is only a placeholder; one of the two branches below always replaces it.
                DtImportCheckResult checkResult = DtImportCheckResult.None;

                // While the flag is set, the checker is not called and the file is recorded as
                // NotSupported.
                if (m_isNotSupported)
                {
                    checkResult = DtImportCheckResult.NotSupported;
                }
                else
                {
                    // The checker receives the full path here, unlike the CDtItem overload, which
                    // passes only the leaf name.
                    checkResult = m_checker.CheckFile(i_filePath);
                }

                CDtImportData importData = new CDtImportData(i_filePath, checkResult);
                importData.Attributes.Add("HasReplyNumber", i_isAddReplyNumber.ToString());
                fileData.Tag = importData;
            }
            else
            {
                // Without a checker, m_isNotSupported has no effect and no result is recorded.
                CDtImportData importData = new CDtImportData(i_filePath);
                importData.Attributes.Add("HasReplyNumber", i_isAddReplyNumber.ToString());
                fileData.Tag = importData;
            }

            fileData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ItemPropertyChangedHandler);

            // Adding the child last means the parent's HasChildren only becomes true once the node
            // is fully set up.
            i_parentItemData.Children.Add(fileData);
        }

        #endregion Set...Data()

        #region パス系メソッド
        /// <summary>
        /// 隠しファイルか判定します。
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>
        /// 表示OFFの場合はtrue
        /// </returns>
        private static bool isHiddenFileCheck(string i_path)
        {
            try
            {
                // Attributes are read first, so a missing path throws before the extension or name
                // tests run.
                FileAttributes att = File.GetAttributes(i_path);
                string extension = Path.GetExtension(i_path);
                string fileName = Path.GetFileName(i_path);

                if ((att & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    return true;
                }

                if ((att & FileAttributes.System) == FileAttributes.System)
                {
                    return true;
                }

                // Files with the extension ".iwr" are always treated as hidden, whatever their
                // attributes.
                if (string.Equals(".iwr", extension, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                // This one file name is matched ignoring case and is always treated as hidden.
                if (string.Equals("SeitonFAX.iwsf", fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                return false;
            }
            catch (FileNotFoundException)
            {
                // A missing path counts as visible, so it is still handed to the node-building
                // code.
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                // An access error counts as hidden, so the entry is left out of the tree instead
                // of failing later.
                CDtDialogConstants.Logger.LogWarning("UnauthorizedAccessException");
                CDtDialogConstants.Logger.LogComment(15u, "File.GetAttributes({0})", i_path);
                return true;
            }
            catch (PathTooLongException)
            {
                // PathTooLongException is caught before IOException, its base class, so that an
                // over-long path is treated as hidden.
                CDtDialogConstants.Logger.LogWarning("PathTooLongException");
                CDtDialogConstants.Logger.LogComment(15u, "File.GetAttributes({0})", i_path);
                return true;
            }
            catch (IOException)
            {
                // This catch comes last because FileNotFoundException, DirectoryNotFoundException
                // and PathTooLongException derive from IOException and would otherwise be caught
                // here; any other I/O error counts as visible.
                CDtDialogConstants.Logger.LogWarning("IOException");
                CDtDialogConstants.Logger.LogComment(15u, "File.GetAttributes({0})", i_path);
                return false;
            }
        }
        #endregion パス系メソッド

        #region ツリービューソート処理
        /// <summary>
        /// ツリービューアイテムをソート処理です。
        /// </summary>
        /// <param name="i_originalList">ソートするアイテムリスト</param>
        /// <param name="i_index">挿入位置</param>
        private void sortTreeViewItemSort(IList<CDtMultiSelectTreeViewItemData> i_originalList, int i_index)
        {
            CDtFileNameComparer comparer = new CDtFileNameComparer();
            // Reassigning the parameter leaves the caller's list in its original order; only the
            // tree gets the sorted order.
            i_originalList = i_originalList.OrderBy(x => x.Name, comparer).ToList();

            foreach (CDtMultiSelectTreeViewItemData item in i_originalList)
            {
                // ID holds the cast FileType set by setRootData; for ID 0 the extension is removed
                // before truncation, so "report.docx" becomes "report".
                if (item.ID == 0)
                {
                    item.Name = Path.GetFileNameWithoutExtension(item.Name);
                }

                // Cutting to 128 characters matches the limit used by the other root builders.
                if (item.Name.Length > 128)
                {
                    item.Name = item.Name.Substring(0, 128);
                }

                // Children are sorted by name as well, and the list is copied before Clear so it
                // is not read from a collection that is being emptied.
                List<CDtMultiSelectTreeViewItemData> tempItemList = item.Children.OrderBy(x => x.Name, comparer).ToList();

                item.Children.Clear(); //子要素はクリアし再挿入する。

                foreach (var children in tempItemList)
                {
                    item.Children.Add(children);
                }

                // The roots are inserted one after another starting at i_index, so they keep their
                // sorted order.
                this.RootItems.Insert(i_index, item);
                ++i_index;
            }
        }

        #endregion ツリービューソート処理

        #region class

        /// <summary>
        /// Compares the last path segment of each value's ToString, ignoring case under the current
        /// culture, so it sorts both path strings and node names.
        /// </summary>
        private class CDtFileNameComparer : System.Collections.Generic.IComparer<object>
        {
            public int Compare(object stringA, object stringB)
            {
                // Null values are ordered before any non-null value.
                if (stringA == null)
                {
                    return -1;
                }

                if (stringB == null)
                {
                    return 1;
                }

                int result = 0;

                try
                {
                    string fileNameA = Path.GetFileName(stringA.ToString());
                    string fileNameB = Path.GetFileName(stringB.ToString());

                    // An empty file name, as for a path ending in a separator, sorts before any
                    // non-empty name.
                    if (string.IsNullOrEmpty(fileNameA))
                    {
                        if (string.IsNullOrEmpty(fileNameB))
                        {
                            return 0;
                        }

                        return -1;
                    }

                    if (string.IsNullOrEmpty(fileNameB))
                    {
                        return 1;
                    }

                    // Example: "C:\b\a.txt" and "C:\a\B.txt" compare "a.txt" with "B.txt" and give
                    // a negative result.
                    result = string.Compare(fileNameA, fileNameB, StringComparison.CurrentCultureIgnoreCase);
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (NullReferenceException)
                {
                }
                catch (IOException)
                {
                }

                // An exception while reading a name leaves the result at 0, so the two values
                // count as equal and the stable OrderBy keeps them in input order.
                return result;
            }
        }

        /// <summary>
        /// Orders OutlookItem values by ReceivedTime with the newest first.
        /// </summary>
        private class CDtDateComparer : System.Collections.Generic.IComparer<OutlookItem>
        {
            public int Compare(OutlookItem stringA, OutlookItem stringB)
            {
                DateTime tempDateA = stringA.ReceivedTime;
                DateTime tempDateB = stringB.ReceivedTime;

                int result = 0;

                try
                {
                    DateTime dateA = stringA.ReceivedTime;
                    DateTime dateB = stringB.ReceivedTime;
                    // The arguments are swapped to get descending order: if A was received before
                    // B, Compare(B, A) is positive and A sorts after B.
                    result = DateTime.Compare(dateB, dateA);
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (NullReferenceException)
                {
                }
                catch (IOException)
                {
                }

                // Items with equal ReceivedTime give 0 and keep their input order under the stable
                // OrderBy.
                return result;
            }
        }

        #endregion class
        #endregion private method
    }
}
