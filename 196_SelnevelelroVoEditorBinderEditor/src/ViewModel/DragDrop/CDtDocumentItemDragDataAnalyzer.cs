using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop
{
    /// <summary>
    /// 文書アイテムのドラッグデータ分析者
    /// </summary>
    internal static class CDtDocumentItemDragDataAnalyzer
    {
        #region 定数

        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtDocumentItemDragDataAnalyzer";

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// 文章アイテムのドラッグデータかどうかのチェック
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>判定結果</returns>
        public static bool IsDocumentItemDragData(IDataObject i_dragData)
        {
            // result starts false and is what the finally block logs, so an exception thrown by a
            // lookup below leaves false in the log while the exception itself still propagates to
            // the caller.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData", "Argument1 = {0}", i_dragData);

                //文章のドラッグデータかどうかをSourceDataのsourceItemIndexListをIListとして取得できているか、的なチェック。

                if (i_dragData != null)
                {
                    IList<int> itemList = null;
                    // The binder format is tested before the page model, so data offering both is
                    // treated as binder data and its index list comes from the binder source
                    // object.
                    if ((result == false) && (isBinderDragData(i_dragData)))
                    {
                        // getDocumentItemsSourceData can return null when the format is present
                        // but the stored object is of another type; itemList then stays null and
                        // the check further down turns result back to false.
                        CDtDocumentItemsSourceData sourceData = getDocumentItemsSourceData(i_dragData);
                        if (sourceData != null)
                        {
                            itemList = sourceData.SourceItemIndexList;
                        }
                        // Setting true here only records that a known shape was found; it is
                        // provisional until the index list has been checked below.
                        result = true;
                    }
                    else if ((result == false) && (isSerializablePageModel(i_dragData)))
                    {
                        // Page-model data is read through CDtDragDropPageExcutor; a null model
                        // likewise leaves itemList null and ends in false.
                        CDtSerializablePageModel sourceData = getSerializablePageModel(i_dragData);
                        if (sourceData != null)
                        {
                            itemList = sourceData.SourcePageIndexList;
                        }
                        result = true;
                    }

                    // Recognised data with no indices does not count as document-item data: a null
                    // or empty index list gives false, so the accessors below that call this
                    // method first never act on an empty selection.
                    if (result == true)
                    {
                        if ((itemList == null) || (itemList.Count == 0))
                        {
                            result = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.IsDocumentItemDragData", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ドロップエフェクトの取得
        /// </summary>
        /// <param name="i_dragEventArgs">ドラッグ操作機能引数データ</param>
        /// <param name="i_utility">ユーティリティ</param>
        /// <returns>ドロップエフェクト</returns>
        public static DragDropEffects GetDropEffects(DragEventArgs i_dragEventArgs, CDtUtility i_utility)
        {
            // None is returned when either argument is null; otherwise the effect comes entirely
            // from CDtDragDropPageExcutor.GetDragDropEffects and this method adds no rules of its
            // own.
            DragDropEffects dropEffects = DragDropEffects.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.GetDragDropEffects", "Argument1 = {0} : Argument2 = {1}", i_dragEventArgs, i_utility);

                if ((i_dragEventArgs != null) && (i_utility != null))
                {
                    dropEffects = CDtDragDropPageExcutor.GetDragDropEffects(i_dragEventArgs, i_utility);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.GetDragDropEffects", "Return = {0}", dropEffects);
            }

            return dropEffects;
        }

        /// <summary>
        /// 自分のドラッグデータかどうかの取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <param name="i_utility">ユーティリティ</param>
        /// <returns>自分のドラッグデータなら true 他のドラッグデータなら false</returns>
        public static bool IsOwnDragData(IDataObject i_dragData, CDtUtility i_utility)
        {
            // Null data or a null utility gives false without asking the executor, so with no
            // utility the data is treated as not this editor's own and CanDrop would take the
            // outside branches.
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.IsOwnDragData", "Argument1 = {0} : Argument2 = {1}", i_dragData, i_utility);

                if ((i_dragData != null) && (i_utility != null))
                {
                    ret = CDtDragDropPageExcutor.IsOwnDragData(i_dragData, i_utility);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.IsOwnDragData", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ソースアイテムの種類の取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>ソースアイテムの種類</returns>
        public static DtItemType GetSourceItemType(IDataObject i_dragData)
        {
            // None is kept when the data is not document-item data; CanDrop then refuses the drop
            // through its final else branch.
            DtItemType type = DtItemType.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.GetSourceItemType", "Argument1 = {0}", i_dragData);

                if (IsDocumentItemDragData(i_dragData) == true)
                {
                    // Binder data carries its own item type, so it may report Document, Chapter or
                    // another value, whereas any page-model drag is reported as Page.
                    if (isBinderDragData(i_dragData) == true)
                    {
                        // This dereference relies on IsDocumentItemDragData having just confirmed,
                        // for binder data, a non-null source object with a non-empty index list.
                        type = getDocumentItemsSourceData(i_dragData).SourceItemType;
                    }
                    else
                    {
                        type = DtItemType.Page;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.GetSourceItemType", "Return = {0}", type);
            }

            return type;
        }

        /// <summary>
        /// ソースアイテムインデックスリストの取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>ソースアイテムインデックスリスト</returns>
        public static IList<int> GetSourceItemIndexList(IDataObject i_dragData)
        {
            // Starts null and is replaced below by an empty list when nothing was found, so the
            // method never returns null.
            IList<int> sourceItemIndexList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.GetSourceItemIndexList", "Argument1 = {0}", i_dragData);

                if (IsDocumentItemDragData(i_dragData) == true)
                {
                    // The same binder-first order as IsDocumentItemDragData picks the shape, so
                    // both methods agree on which list is the source selection.
                    if (isBinderDragData(i_dragData) == true)
                    {
                        sourceItemIndexList = getDocumentItemsSourceData(i_dragData).SourceItemIndexList;
                    }
                    else
                    {
                        sourceItemIndexList = getSerializablePageModel(i_dragData).SourcePageIndexList;
                    }
                }

                // Non-document data or a missing list becomes a new empty List<int>, so callers
                // such as the chapter and page checks can iterate and read Count without testing
                // for null.
                if (sourceItemIndexList == null)
                {
                    sourceItemIndexList = new List<int>();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.GetSourceItemIndexList", "Return = {0}", sourceItemIndexList);
            }

            return sourceItemIndexList;
        }

        /// <summary>
        /// ドラッグデータのIDを取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>ドラッグデータID</returns>
        public static Guid GetDataID(IDataObject i_dragData)
        {
            // Guid.Empty is returned when the data is not document-item data; otherwise the ID is
            // read from the page model that CDtDragDropPageExcutor extracts from the drag data.
            Guid dataID = Guid.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.GetDataID", "Argument1 = {0}", i_dragData);

                if (IsDocumentItemDragData(i_dragData) == true)
                {
                    dataID = getSerializablePageModel(i_dragData).DataID;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.GetDataID", "Return = {0}", dataID);
            }

            return dataID;
        }

        /// <summary>
        /// エディタのIDを取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>エディタID</returns>
        public static string GetEditorID(IDataObject i_dragData)
        {
            // string.Empty is returned when the data is not document-item data; otherwise the
            // editor ID is read from the extracted page model.
            string editorID = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.GetEditorID", "Argument1 = {0}", i_dragData);

                if (IsDocumentItemDragData(i_dragData) == true)
                {
                    editorID = getSerializablePageModel(i_dragData).EditorID;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.GetEditorID", "Return = {0}", editorID);
            }

            return editorID;
        }

        /// <summary>
        /// 送信元Viewタイプを取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>送信元ViewType</returns>
        public static Type GetSenderViewType(IDataObject i_dragData)
        {
            // null is returned when the data is not document-item data; otherwise the sender's
            // view type is read from the extracted page model.
            Type senderViewType = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.GetSenderViewType", "Argument1 = {0}", i_dragData);

                if (IsDocumentItemDragData(i_dragData) == true)
                {
                    senderViewType = getSerializablePageModel(i_dragData).SenderViewType;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.GetSenderViewType", "Return = {0}", senderViewType);
            }

            return senderViewType;
        }

        /// <summary>
        /// ドロップ可能かどうか
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_dragInformation">ドロップ情報</param>
        /// <param name="i_allowsUnchangedDrop">不変ドロップを容認するかどうか</param>
        /// <returns>判定結果</returns>
        public static bool CanDrop(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dragInformation, bool i_allowsUnchangedDrop)
        {
            // result stays false on every refusal path, including the early returns below, and the
            // finally block logs that value before the method exits.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentItemDragDataAnalyzer.CanDrop", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);

                // Null arguments throw ArgumentNullException rather than returning false, unlike
                // the public accessors above; the finally block still logs false on the way out.
                if (i_binderStatusViewModel == null)
                {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }
                if (i_dragInformation == null)
                {
                    throw new ArgumentNullException("i_dragInformation");
                }

                //読込、編集中
                bool isImporting = i_binderStatusViewModel.CommonStatusViewModel.ImportProcessor.IsImporting;
                bool isEditing = i_binderStatusViewModel.CommonStatusViewModel.IsEditing;
                // The drop is refused when an import is running or editing is on. Either one alone
                // blocks it.
                if (isImporting || isEditing)
                {
                    result = false;
                    return result;
                }

                //モーダルダイアログを開いている
                WindowInteropHelper helper = new WindowInteropHelper(CDtUIUtility.GetCurrentThreadWindow());
                // GetTopModalWindowHandle is asked about the current thread's window and its
                // answer is compared with that window's own handle from WindowInteropHelper;
                // whenever the two differ the drop is refused before any drag data is inspected.
                if (CDtCommonUIControlsUtility.GetTopModalWindowHandle(CDtUIUtility.GetCurrentThreadWindow()) != helper.Handle)
                {
                    result = false;
                    return result;
                }

                //ソースアイテムの種類の取得
                DtItemType sourceType = GetSourceItemType(i_dragInformation.DragData);

                //自身の文書アイテムのドラッグデータかどうか
                bool isOwnDragData = CDtDocumentItemDragDataAnalyzer.IsOwnDragData(i_dragInformation.DragData, i_binderStatusViewModel.Utility);

                // Document and Chapter sources share the chapter checks and Page sources use the
                // page checks; isOwnDragData then picks the inside or outside variant, so for
                // example a page dragged from data that is not this editor's own goes to
                // canDropPageItemsOutside.
                if (sourceType == DtItemType.Document || sourceType == DtItemType.Chapter)
                {
                    if (isOwnDragData == true)
                    {
                        result = canDropChapterItemsInside(i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);
                    }
                    else
                    {
                        result = canDropChapterItemsOutside(i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);
                    }
                }
                else if (sourceType == DtItemType.Page)
                {
                    if (isOwnDragData == true)
                    {
                        result = canDropPageItemsInside(i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);
                    }
                    else
                    {
                        result = canDropPageItemsOutside(i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);
                    }
                }
                else
                {
                    // Any other source type, including None for data that is not document-item
                    // data at all, refuses the drop.
                    result = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentItemDragDataAnalyzer.CanDrop", "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region プライベート メソッド(Private method)

        /// <summary>
        /// ドラッグデータがシリアライザブルファイルかどうか
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>判定結果</returns>
        private static bool isSerializablePageModel(IDataObject i_dragData)
        {
            // Only asks CDtDragDropPageExcutor.IsPageItemDragData; null data gives false without
            // calling it.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.isSerializablePageModel", "Argument1 = {0}", i_dragData);

                if (i_dragData != null)
                {
                    result = CDtDragDropPageExcutor.IsPageItemDragData(i_dragData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.isSerializablePageModel", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ドラッグデータがバインダー文書からかどうか
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>判定結果</returns>
        private static bool isBinderDragData(IDataObject i_dragData)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.isBinderDragData", "Argument1 = {0}", i_dragData);

                if (i_dragData != null)
                {
                    // Presence of this named format alone decides that the data is binder data;
                    // the stored object is not read or type-checked here, which is why callers
                    // still test the object fetched later for null.
                    result = i_dragData.GetDataPresent("Selnevel-elroVo-Document-Items-Source-Data");

                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.isBinderDragData", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ドラッグデータからシリアライザブルページモデルの取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>シリアライザブルページモデル</returns>
        private static CDtSerializablePageModel getSerializablePageModel(IDataObject i_dragData)
        {
            // Stays null when the data is null or when the executor returns no model, so callers
            // that receive it have to handle null.
            CDtSerializablePageModel sourceData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.getSerializablePageModel", "Argument1 = {0}", i_dragData);

                if (i_dragData != null)
                {
                    sourceData = CDtDragDropPageExcutor.GetDragDropPageModel(i_dragData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.getSerializablePageModel", "Return = {0}", sourceData);
            }

            return sourceData;
        }

        /// <summary>
        /// 文章アイテムソースデータの取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns>文章アイテムソースデータ</returns>
        private static CDtDocumentItemsSourceData getDocumentItemsSourceData(IDataObject i_dragData)
        {
            CDtDocumentItemsSourceData sourceData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.getDocumentItemsSourceData", "Argument1 = {0}", i_dragData);

                if (i_dragData != null)
                {
                    // The as-cast yields null instead of throwing when the object stored under the
                    // format is not a CDtDocumentItemsSourceData.
                    sourceData = i_dragData.GetData("Selnevel-elroVo-Document-Items-Source-Data") as CDtDocumentItemsSourceData;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.getDocumentItemsSourceData", "Return = {0}", sourceData);
            }

            return sourceData;
        }

        #region 章ドロップに関する判定

        /// <summary>
        /// 内部の章アイテムをドロップ可能かどうか
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_dragInformation">ドロップ情報</param>
        /// <param name="i_allowsUnchangedDrop">不変ドロップを容認するかどうか</param>
        /// <returns>判定結果</returns>
        private static bool canDropChapterItemsInside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dragInformation, bool i_allowsUnchangedDrop)
        {
            // Chapters dragged within their own binder can only land on another chapter item;
            // root, document and page targets, and any type not listed in the switch, leave result
            // false.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.canDropChapterItemsInside", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);

                //ドラッグ対象のソースアイテムの移動と複製可能判定
                DtPossibleMoveAndClone possibleMoveAndClone = getPossibleMoveAndClone(i_dragInformation.DragData);
                switch (i_dragInformation.TargetItemType)
                {
                    #region ルート文書音あたりへドロップ

                    case DtItemType.None:
                        //ルートは動かせない
                        break;

                    #endregion

                    #region 文書上へドロップ

                    case DtItemType.Document:
                        //バインダー文書に対する内部アイテムの移動と複製はサポートしない
                        break;

                    #endregion

                    #region 章アイテムへドロップ

                    case DtItemType.Chapter:
                        // A Move needs the MoveInside flag and a Copy needs CloneInside; any other
                        // requested effect, such as None or Link, matches neither branch and
                        // leaves false.
                        if (i_dragInformation.TargetDropEffects == DragDropEffects.Move)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveInside) == DtPossibleMoveAndClone.MoveInside)
                            {
                                // When unchanged drops are allowed the position check is skipped
                                // entirely, so dropping chapters back onto their own place is
                                // accepted as long as moving inside is permitted.
                                if (i_allowsUnchangedDrop == true)
                                {
                                    //不変ドロップを容認する
                                    result = true;
                                }
                                else
                                {
                                    //ドロップ先の章アイテムインデックス
                                    int toChapterIndex = i_dragInformation.TargetItemIndex;
                                    // Dropping after the target means inserting at the next index;
                                    // for example target chapter 4 with an after-drop gives an
                                    // insertion index of 5, while a before-drop keeps 4.
                                    if (i_dragInformation.IsDropToAfterTarget == true)
                                    {
                                        //ターゲットの後にドロップ
                                        toChapterIndex++;
                                    }

                                    //移動する章アイテムインデックスリスト
                                    IList<int> moveChapterIndexList = GetSourceItemIndexList(i_dragInformation.DragData);

                                    // The source index list comes from GetSourceItemIndexList,
                                    // which is never null, and canMoveChaptersInside decides
                                    // whether that insertion index actually changes the order.
                                    result = canMoveChaptersInside(toChapterIndex, moveChapterIndexList);
                                }
                            }
                        }
                        else if (i_dragInformation.TargetDropEffects == DragDropEffects.Copy)
                        {
                            // A copy needs only the CloneInside flag; the target position is not
                            // checked, so copying onto the current place is accepted.
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.CloneInside) == DtPossibleMoveAndClone.CloneInside)
                            {
                                result = true;
                            }
                        }
                        break;

                    #endregion

                    #region ページアイテムへドロップ

                    case DtItemType.Page:
                        //バインダー文書に対する内部アイテムの移動と複製はサポートしない
                        break;

                    #endregion
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.canDropChapterItemsInside", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 章をドロップ先の章インデックス上へ移動可能かどうか
        /// </summary>
        /// <param name="i_toChapterIndex">ドロップ先の章インデックス</param>
        /// <param name="i_moveChapterIndexList">ドラッグする章インデックスリスト</param>
        /// <returns>判定結果</returns>
        private static bool canMoveChaptersInside(int i_toChapterIndex, IList<int> i_moveChapterIndexList)
        {
            // Works on a sorted copy of the index list, so the list read from the drag data is not
            // reordered by the Sort below.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.canMoveChaptersInside", "Argument1 = {0} : Argument2 = {1}", i_toChapterIndex, i_moveChapterIndexList);

                //移動する章アイテムインデックスリストのコピー
                List<int> copyList = null;
                // Items are copied one by one in their original order; sorting happens only after
                // the copy.
                if (0 < i_moveChapterIndexList.Count)
                {
                    copyList = new List<int>();
                    foreach (int chapterIndex in i_moveChapterIndexList)
                    {
                        copyList.Add(chapterIndex);
                    }
                }

                //章の移動可能判定
                if (0 < copyList.Count)
                {
                    //連続ドラッグか判定
                    bool isContinuousDrag = true;

                    //インデックスの昇順に並び変え
                    copyList.Sort();

                    //連続して章が選択されているかどうかの判定
                    int expectedRegisterIndex = copyList[0];
                    // Walks the sorted indices expecting each to be one more than the previous;
                    // {2,3,4} passes, {2,4} stops at 4 and is non-contiguous, and a duplicate such
                    // as {2,2} also fails because the second 2 is compared with an expected 3.
                    foreach (int chapterIndex in copyList)
                    {
                        if (expectedRegisterIndex != chapterIndex)
                        {
                            isContinuousDrag = false;
                            break;
                        }
                        expectedRegisterIndex++;
                    }

                    //移動判定
                    if (isContinuousDrag == true)
                    {
                        // For a contiguous block the insertion index must lie outside the block;
                        // moving {2,3,4} to index 3 is refused because the chapters would land
                        // among themselves.
                        if (copyList.Contains(i_toChapterIndex) == false)
                        {
                            result = true;
                        }

                        if (result == true)
                        {
                            //不変の移動は不可
                            if (i_toChapterIndex == copyList[copyList.Count - 1] + 1)
                            {
                                // Inserting right after the block's last index leaves the order
                                // unchanged, so {2,3,4} to 5 is refused too; with that block only
                                // indices below 2 or above 5 are accepted, for example 1 or 6.
                                result = false;
                            }
                        }
                    }
                    else
                    {
                        // A non-contiguous selection is accepted without looking at the insertion
                        // index at all.
                        result = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.canMoveChaptersInside", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 外部の章アイテムをドロップ可能かどうか
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_dragInformation">ドロップ情報</param>
        /// <param name="i_allowsUnchangedDrop">不変ドロップを容認するかどうか</param>
        /// <returns>判定結果</returns>
        private static bool canDropChapterItemsOutside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dragInformation, bool i_allowsUnchangedDrop)
        {
            // Handles chapters that are not this editor's own, so only the Outside flags are
            // consulted and no index comparison is made.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.canDropChapterItemsOutside", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);

                //ドラッグ対象のソースアイテムの移動と複製可能判定
                DtPossibleMoveAndClone possibleMoveAndClone = getPossibleMoveAndClone(i_dragInformation.DragData);
                //ターゲットアイテムの種類
                DtItemType targetItemType = i_dragInformation.TargetItemType;

                switch (targetItemType)
                {
                    #region ルート文書音あたりへドロップ

                    case DtItemType.None:
                        // At the root (a None target) either MoveOutside or CloneOutside is enough
                        // and the requested effect is not consulted, so a source that only allows
                        // cloning still passes when a Move is requested.
                        if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveOutside) == DtPossibleMoveAndClone.MoveOutside ||
                            (possibleMoveAndClone & DtPossibleMoveAndClone.CloneOutside) == DtPossibleMoveAndClone.CloneOutside)
                        {
                            result = true;
                        }
                        break;

                    #endregion

                    #region 文書上へドロップ

                    case DtItemType.Document:
                        //バインダー文書に対する内部アイテムの移動と複製はサポートしない
                        break;

                    #endregion

                    #region 章アイテムへドロップ

                    case DtItemType.Chapter:
                        if (i_dragInformation.TargetDropEffects == DragDropEffects.Move)
                        {
                            // On a chapter target a Move needs MoveOutside; without it the early
                            // break leaves result false.
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveOutside) != DtPossibleMoveAndClone.MoveOutside)
                            {
                                break;
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        else if (i_dragInformation.TargetDropEffects == DragDropEffects.Copy)
                        {
                            // A Copy needs CloneOutside; effects other than Move and Copy skip
                            // both branches and leave false.
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.CloneOutside) != DtPossibleMoveAndClone.CloneOutside)
                            {
                                break;
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        break;

                    #endregion

                    #region ページアイテムへドロップ

                    // Page targets, like document targets, never accept chapters that are not this
                    // editor's own.
                    case DtItemType.Page:
                        //バインダー文書に対する内部アイテムの移動と複製はサポートしない
                        break;

                        #endregion
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.canDropChapterItemsOutside", "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region ページドロップに関する判定

        /// <summary>
        /// 内部のページアイテムをドロップ可能かどうか
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_dragInformation">ドロップ情報</param>
        /// <param name="i_allowsUnchangedDrop">不変ドロップを容認するかどうか</param>
        /// <returns>判定結果</returns>
        private static bool canDropPageItemsInside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dragInformation, bool i_allowsUnchangedDrop)
        {
            // Pages dragged within their own binder may land on a chapter item or a page item;
            // root and document targets are refused.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.canDropPageItemsInside", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);

                //キャッシュデータマネージャー
                CDtBinderCacheDataManager cacheDataManager = i_binderStatusViewModel.GetCacheDataManager();

                //ドラッグ対象のソースアイテムの移動と複製可能判定
                DtPossibleMoveAndClone possibleMoveAndClone = getPossibleMoveAndClone(i_dragInformation.DragData);

                switch (i_dragInformation.TargetItemType)
                {
                    #region ルート文書音あたりへドロップ

                    // A root target refuses own pages; unlike the outside case there is no
                    // exception for an empty binder.
                    case DtItemType.None:
                        //バインダー文書に対する内部アイテムの移動と複製はサポートしない
                        break;

                    #endregion

                    #region 文書上へドロップ

                    case DtItemType.Document:
                        //バインダー文書に対する内部アイテムの移動と複製はサポートしない
                        break;

                    #endregion

                    #region 章アイテムへドロップ

                    // A chapter target accepts pages only when it has no pages yet; the check
                    // below combines the drag flags with the chapter's own Insert permission.
                    case DtItemType.Chapter:
                        //ターゲットの子に要素がない場合のみページの挿入が可能
                        //ページ追加可能判定
                        bool canInsertPage = false;

                        //ターゲット章を展開する
                        CDtTreeViewChapterItemData targetTreeViewItemData = i_dragInformation.TargetTreeViewItemData as CDtTreeViewChapterItemData;
                        // Sets IsExpanded on the target's tree data even when the drop is then
                        // refused, so this check changes view state as a side effect; the as-cast
                        // assumes a chapter target carries CDtTreeViewChapterItemData.
                        if (targetTreeViewItemData.IsExpanded == false)
                        {
                            targetTreeViewItemData.IsExpanded = true;
                        }

                        //ターゲットの子に要素がない場合のみページの挿入が可能
                        if (i_dragInformation.TargetDropEffects == DragDropEffects.Move)
                        {
                            // A Move needs MoveInside and a Copy needs CloneInside before the
                            // chapter itself is examined.
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveInside) == DtPossibleMoveAndClone.MoveInside)
                            {
                                canInsertPage = true;
                            }
                        }
                        else if (i_dragInformation.TargetDropEffects == DragDropEffects.Copy)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.CloneInside) == DtPossibleMoveAndClone.CloneInside)
                            {
                                canInsertPage = true;
                            }
                        }
                        if (canInsertPage == true)
                        {
                            // Pages go into a chapter target only when the chapter has zero pages,
                            // only for an after-target drop and only when the chapter permits
                            // Insert; an empty chapter with a before-target drop is therefore
                            // refused.
                            if (cacheDataManager.GetChapterPageCount(i_dragInformation.TargetItemIndex) == 0)
                            {
                                if (i_dragInformation.IsDropToAfterTarget == true)
                                {
                                    DtChapterPossibleEdit possibleEdit = cacheDataManager.GetChapterPossibleEdit(i_dragInformation.TargetItemIndex);
                                    if ((possibleEdit & DtChapterPossibleEdit.Insert) == DtChapterPossibleEdit.Insert)
                                    {
                                        result = true;
                                    }
                                }
                            }
                        }
                        break;

                    #endregion

                    #region ページアイテムへドロップ

                    // A page target lets own pages be moved or copied in front of or behind that
                    // page; canMovePage gathers the flag and position checks before the target's
                    // own permissions are tested.
                    case DtItemType.Page:
                        bool canMovePage = false;
                        if (i_dragInformation.TargetDropEffects == DragDropEffects.Move)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveInside) == DtPossibleMoveAndClone.MoveInside)
                            {
                                // When unchanged drops are allowed the position check is skipped,
                                // just as for chapters.
                                if (i_allowsUnchangedDrop == true)
                                {
                                    //不変ドロップを容認する
                                    canMovePage = true;
                                }
                                else
                                {
                                    //ターゲットページの位置
                                    CDtCompositionPlace toPagePosition = cacheDataManager.GetPositionFromPageIndex(i_dragInformation.TargetItemIndex);
                                    // An after-target drop increments PageIndex on the position
                                    // object returned by the cache manager; for example a target
                                    // at chapter 1, page 2 becomes chapter 1, page 3.
                                    if (i_dragInformation.IsDropToAfterTarget == true)
                                    {
                                        //ターゲットページの後にドロップ
                                        toPagePosition.PageIndex++;
                                    }

                                    //移動するページインデックスリスト
                                    IList<int> movePageIndexList = GetSourceItemIndexList(i_dragInformation.DragData);

                                    // The position, which keeps a chapter index and a page index
                                    // within that chapter, and the source page list go to
                                    // canMovePagesInside, which decides whether the move changes
                                    // anything.
                                    canMovePage = canMovePagesInside(i_binderStatusViewModel, toPagePosition, movePageIndexList);
                                }
                            }
                        }
                        else if (i_dragInformation.TargetDropEffects == DragDropEffects.Copy)
                        {
                            // A copy needs only CloneInside and is not checked against the current
                            // position.
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.CloneInside) == DtPossibleMoveAndClone.CloneInside)
                            {
                                canMovePage = true;
                            }
                        }

                        // Final gate for both Move and Copy: the target page must permit Move and
                        // the chapter holding it must permit Insert, otherwise result stays false.
                        if (canMovePage == true)
                        {
                            DtPagePossibleEdit pagePossibleEdit = cacheDataManager.GetPagePossibleEdit(i_dragInformation.TargetItemIndex);
                            if ((pagePossibleEdit & DtPagePossibleEdit.Move) == DtPagePossibleEdit.Move)
                            {
                                //章の移動可能判定
                                CDtCompositionPlace toPagePosition = cacheDataManager.GetPositionFromPageIndex(i_dragInformation.TargetItemIndex);
                                DtChapterPossibleEdit chapterPossibleEdit = cacheDataManager.GetChapterPossibleEdit(toPagePosition.ChapterIndex);
                                if ((chapterPossibleEdit & DtChapterPossibleEdit.Insert) == DtChapterPossibleEdit.Insert)
                                {
                                    result = true;
                                }
                            }
                        }
                        break;

                    #endregion
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.canDropPageItemsInside", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページの移動可能判定
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_toPagePosition">ドロップ先に対するページの論理位置</param>
        /// <param name="i_movePageIndexList">移動するページインデックスリスト</param>
        /// <returns>判定結果</returns>
        private static bool canMovePagesInside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtCompositionPlace i_toPagePosition, IList<int> i_movePageIndexList)
        {
            // Decides whether moving own pages to the given chapter-relative position changes
            // anything; result is computed in two stages, first by chapter and then by index
            // order.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.canMovePagesInside", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_toPagePosition, i_movePageIndexList);

                //キャッシュデータマネージャー
                CDtBinderCacheDataManager cacheDataManager = i_binderStatusViewModel.GetCacheDataManager();

                //ドラッグページが同じ章のページかどうか
                foreach (int movePageIndex in i_movePageIndexList)
                {
                    // result ends true only when every dragged page sits in a chapter other than
                    // the target's; the first page found in the target chapter sets false and
                    // stops the loop, so for example target chapter 2 with pages from chapters 0
                    // and 1 is accepted without any index check.
                    if (cacheDataManager.GetPositionFromPageIndex(movePageIndex).ChapterIndex != i_toPagePosition.ChapterIndex)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }

                //ページの移動可能判定
                if (result == false)
                {
                    //移動する章アイテムインデックスリストのコピー
                    List<int> copyList = null;
                    // Reached only when at least one dragged page lies in the target chapter; the
                    // indices are copied so the Sort below does not reorder the caller's list.
                    if (0 < i_movePageIndexList.Count)
                    {
                        copyList = new List<int>();
                        foreach (int chapterIndex in i_movePageIndexList)
                        {
                            copyList.Add(chapterIndex);
                        }
                    }

                    if (0 < copyList.Count)
                    {
                        //連続ドラッグか判定
                        bool isContinuousDrag = true;

                        //インデックスの昇順に並び変え
                        copyList.Sort();

                        //連続してページが選択されているかどうかの判定
                        int expectedRegisterIndex = copyList[0];
                        // Same contiguity walk as for chapters, applied to binder-wide page
                        // indices: {5,6,7} passes, {5,7} does not.
                        foreach (int chapterIndex in copyList)
                        {
                            if (expectedRegisterIndex != chapterIndex)
                            {
                                isContinuousDrag = false;
                                break;
                            }
                            expectedRegisterIndex++;
                        }

                        //移動判定
                        if (isContinuousDrag == true)
                        {
                            //ドロップ先のページインデックス
                            int toPageIndex = cacheDataManager.GetFirstPageIndexInChapter(i_toPagePosition.ChapterIndex) + i_toPagePosition.PageIndex;
                            // The target is turned into a binder-wide page index by adding the
                            // in-chapter PageIndex to the chapter's first page index; for a
                            // chapter starting at 10 with PageIndex 3 that gives 13, and dragging
                            // {12,13} there is refused because 13 is inside the block.
                            if (copyList.Contains(toPageIndex) == false)
                            {
                                result = true;
                            }

                            if (result == true)
                            {
                                //不変の移動は不可
                                if (toPageIndex == copyList[copyList.Count - 1] + 1)
                                {
                                    // Inserting right after the block leaves the order unchanged:
                                    // dragging {11,12} to index 13 is refused.
                                    result = false;
                                }
                            }
                        }
                        else
                        {
                            // A non-contiguous page selection is accepted without comparing it
                            // with the target index.
                            result = true;
                        }
                    }
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.canMovePagesInside", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 外部のページアイテムをドロップ可能かどうか
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータスビューモデル</param>
        /// <param name="i_dragInformation">ドロップ情報</param>
        /// <param name="i_allowsUnchangedDrop">不変ドロップを容認するかどうか</param>
        /// <returns>判定結果</returns>
        private static bool canDropPageItemsOutside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dragInformation, bool i_allowsUnchangedDrop)
        {
            // Pages that are not this editor's own are checked only against the Outside flags and
            // the target's permissions; their indices are never compared with this binder's pages.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.canDropPageItemsInside", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_dragInformation, i_allowsUnchangedDrop);

                //キャッシュデータマネージャー
                CDtBinderCacheDataManager cacheDataManager = i_binderStatusViewModel.GetCacheDataManager();

                //ドラッグ対象のソースアイテムの移動と複製可能判定
                DtPossibleMoveAndClone possibleMoveAndClone = getPossibleMoveAndClone(i_dragInformation.DragData);

                switch (i_dragInformation.TargetItemType)
                {
                    #region ルート文書音あたりへドロップ

                    // The root accepts pages that are not this editor's own only while the binder
                    // holds no pages at all, and then either MoveOutside or CloneOutside is enough
                    // whatever effect is requested.
                    case DtItemType.None:
                        //１ページも無い場合のみ
                        if (cacheDataManager.GetPageCount() == 0)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveOutside) == DtPossibleMoveAndClone.MoveOutside ||
                                (possibleMoveAndClone & DtPossibleMoveAndClone.CloneOutside) == DtPossibleMoveAndClone.CloneOutside)
                            {
                                result = true;
                            }
                        }
                        break;

                    #endregion

                    #region 文書上へドロップ

                    case DtItemType.Document:
                        //バインダー文書に対する外部アイテムの移動と複製はサポートしない
                        break;

                    #endregion

                    #region 章アイテムへドロップ

                    case DtItemType.Chapter:
                        //ターゲットの子に要素がない場合のみページの挿入が可能
                        //ページ追加可能判定
                        bool canInsertPage = false;

                        //ターゲット章を展開する
                        CDtTreeViewChapterItemData targetTreeViewItemData = i_dragInformation.TargetTreeViewItemData as CDtTreeViewChapterItemData;
                        // As in the inside check, the target chapter's tree data is expanded even
                        // if the drop is then refused.
                        if (targetTreeViewItemData.IsExpanded == false)
                        {
                            targetTreeViewItemData.IsExpanded = true;
                        }

                        //ターゲットの子に要素がない場合のみページの挿入が可能
                        if (i_dragInformation.TargetDropEffects == DragDropEffects.Move)
                        {
                            // A Move needs MoveOutside and a Copy needs CloneOutside before the
                            // chapter itself is examined.
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveOutside) == DtPossibleMoveAndClone.MoveOutside)
                            {
                                canInsertPage = true;
                            }
                        }
                        else if (i_dragInformation.TargetDropEffects == DragDropEffects.Copy)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.CloneOutside) == DtPossibleMoveAndClone.CloneOutside)
                            {
                                canInsertPage = true;
                            }
                        }
                        if (canInsertPage == true)
                        {
                            // The same empty-chapter, after-target and Insert-permission rules as
                            // for own pages apply here.
                            if (cacheDataManager.GetChapterPageCount(i_dragInformation.TargetItemIndex) == 0)
                            {
                                if (i_dragInformation.IsDropToAfterTarget == true)
                                {
                                    DtChapterPossibleEdit possibleEdit = cacheDataManager.GetChapterPossibleEdit(i_dragInformation.TargetItemIndex);
                                    if ((possibleEdit & DtChapterPossibleEdit.Insert) == DtChapterPossibleEdit.Insert)
                                    {
                                        result = true;
                                    }
                                }
                            }
                        }
                        break;

                    #endregion

                    #region ページアイテムへドロップ

                    // A page target accepts these pages with no position check: only the Outside
                    // flag, the target page's Move permission and its chapter's Insert permission
                    // are tested.
                    case DtItemType.Page:
                        bool insertable = false;
                        if (i_dragInformation.TargetDropEffects == DragDropEffects.Move)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.MoveOutside) == DtPossibleMoveAndClone.MoveOutside)
                            {
                                insertable = true;
                            }
                        }
                        else if (i_dragInformation.TargetDropEffects == DragDropEffects.Copy)
                        {
                            if ((possibleMoveAndClone & DtPossibleMoveAndClone.CloneOutside) == DtPossibleMoveAndClone.CloneOutside)
                            {
                                insertable = true;
                            }
                        }
                        if (insertable == true)
                        {
                            // Move permission of the target page is required for copies as well as
                            // moves.
                            DtPagePossibleEdit pagePossibleEdit = cacheDataManager.GetPagePossibleEdit(i_dragInformation.TargetItemIndex);
                            if ((pagePossibleEdit & DtPagePossibleEdit.Move) == DtPagePossibleEdit.Move)
                            {
                                CDtCompositionPlace toPagePosition = cacheDataManager.GetPositionFromPageIndex(i_dragInformation.TargetItemIndex);
                                DtChapterPossibleEdit chapterPossibleEdit = cacheDataManager.GetChapterPossibleEdit(toPagePosition.ChapterIndex);
                                if ((chapterPossibleEdit & DtChapterPossibleEdit.Insert) == DtChapterPossibleEdit.Insert)
                                {
                                    result = true;
                                }
                            }
                        }
                        break;

                        #endregion
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.canDropPageItemsInside", "Return = {0}", result);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 移動と複製可能判定の取得
        /// </summary>
        /// <param name="i_dragData">IDataObject</param>
        /// <returns></returns>
        private static DtPossibleMoveAndClone getPossibleMoveAndClone(IDataObject i_dragData)
        {
            // None is returned for null data or a missing source object, and every drop check
            // above then refuses the drop.
            DtPossibleMoveAndClone possibleMoveAndClone = DtPossibleMoveAndClone.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDataAnalyzer.getPossibleMoveAndClone", "Argument1 = {0}", i_dragData);

                if (i_dragData != null)
                {
                    // Binder data carries the move and clone flags directly in its source object.
                    if (isBinderDragData(i_dragData) == true)
                    {
                        //バインダーからのドラッグデータ

                        //バインダー文書アイテムソースデータを取得
                        CDtDocumentItemsSourceData sourceData = getDocumentItemsSourceData(i_dragData);
                        if (sourceData != null)
                        {
                            //移動と複製可能判定
                            possibleMoveAndClone = sourceData.SourceItemPossibleMoveAndClone;
                        }
                    }
                    else
                    {
                        //シリアライザブルファイルからのドラッグデータ

                        //シリアライザブルページモデルを取得
                        CDtSerializablePageModel sourceData = getSerializablePageModel(i_dragData);

                        //可能編集判定から移動と複製の判定
                        if (sourceData != null)
                        {
                            // A page model's Move permission turns on both MoveInside and
                            // MoveOutside, and Clone turns on both CloneInside and CloneOutside;
                            // for example a page that only permits Move yields MoveInside |
                            // MoveOutside and no clone flags.
                            if ((sourceData.PossibleEdit & DtPagePossibleEdit.Move) == DtPagePossibleEdit.Move)
                            {
                                possibleMoveAndClone |= DtPossibleMoveAndClone.MoveInside;
                            }
                            if ((sourceData.PossibleEdit & DtPagePossibleEdit.Move) == DtPagePossibleEdit.Move)
                            {
                                possibleMoveAndClone |= DtPossibleMoveAndClone.MoveOutside;
                            }
                            if ((sourceData.PossibleEdit & DtPagePossibleEdit.Clone) == DtPagePossibleEdit.Clone)
                            {
                                possibleMoveAndClone |= DtPossibleMoveAndClone.CloneInside;
                            }
                            if ((sourceData.PossibleEdit & DtPagePossibleEdit.Clone) == DtPagePossibleEdit.Clone)
                            {
                                possibleMoveAndClone |= DtPossibleMoveAndClone.CloneOutside;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDataAnalyzer.getPossibleMoveAndClone", "Return = {0}", possibleMoveAndClone);
            }

            // The flags are combined with |=, so a page model permitting both Move and Clone
            // yields all four flags.
            return possibleMoveAndClone;
        }

        #endregion
    }
}
