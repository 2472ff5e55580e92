/*
 * Serializes text from the page's content edit objects and edits the page's annotations: moving,
 * removing, reordering (also inside groups), copying, cutting and pasting them. The annotation
 * methods resolve IDs or indices into access objects with LoadAnnotation or LoadAnnotationIndex,
 * filter them by edit permission and type, turn them into current page indices and pass those as a
 * uint array to one call on m_dalviniaPage. A CIwAPIException goes to SupportCPDFLAPIException,
 * while other exceptions are logged and rethrown. Group reordering runs in three steps:
 * getAdjustIndexList picks the indices to shift, changeAnnotationOrderInGroup sends them, and
 * changeOrderInTargetID moves the targets one step at a time when only part of the range could be
 * shifted. Remove and cut also track groups broken by the removal and can regroup the members left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Globalization;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// CDtDALVINIAPageアクセス
    /// </summary>
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        #region メソッド

        #region 公開メソッド

        /// <summary>
        /// 原稿修正機能の復帰時のシリアライズ
        /// </summary>
        /// <param name="i_textInfoList">原稿修正機能の情報リスト</param>
        /// <returns>シリアライズされたテキストコンテンツ情報</returns>
        internal string GetSerializedContentsText(IList<CDtManuscriptTextInfo> i_textInfoList)
        {
            // Stays empty when the info list has no entries, so an empty list serializes to an
            // empty string; a null list throws at Count.
            var serializedContentsText = string.Empty;
            if (i_textInfoList.Count > 0)
            {
                // cpArr runs parallel to i_textInfoList, so slot k is meant to receive the edit
                // text matched for info k, and cpLen counts the slots filled so far.
                List<CDtSerializeContentTextInfo> cpList = new List<CDtSerializeContentTextInfo>();
                CIwDALVINIAEditText[] cpArr = new CIwDALVINIAEditText[i_textInfoList.Count];
                IList<CDtDALVINIAEditObjectAccess> editObjects
                    = getDALVINIAContentsEditorAccess().GetEditObjects();
                // totalCharCount and cpLen are passed by ref and never reset here, so each edit
                // object's call starts from the values the previous call left behind.
                int totalCharCount = 0;
                int cpLen = 0;
                foreach (CDtDALVINIAEditObjectAccess editObject in editObjects)
                {
                    editObject.GetDALVINIAEditTextList(
                        IwPatternMatchingOption.PattarnMatching_SameLineTextObject,
                        ref totalCharCount,
                        i_textInfoList,
                        cpArr,
                        ref cpLen);
                    // Stops scanning edit objects once every info entry has a match, so later
                    // objects are not visited.
                    if (cpLen >= i_textInfoList.Count)
                    {
                        break; // 全部見つかれば終了
                    }
                }

                {
                    // Consecutive entries with the same Index are merged into one serialized item
                    // spanning their widest range: Index 3 with chars 5–8 followed by Index 3 with
                    // 2–6 gives one item 2–8. Only adjacent entries merge, so the same Index after
                    // a different one opens a new item. Starting at -1 makes the first entry open
                    // an item unless its Index is -1.
                    int prevIndex = -1;
                    for (int index = 0; index < i_textInfoList.Count; index++)
                    {
                        if (i_textInfoList[index].Index != prevIndex)
                        {
                            // The edit text for the whole run is taken from the slot of the run's
                            // first entry.
                            var serializeInfo = new CDtSerializeContentTextInfo(cpArr[index]);
                            serializeInfo.StartChar = i_textInfoList[index].StartCharIndex;
                            serializeInfo.EndChar = i_textInfoList[index].EndCharIndex;
                            cpList.Add(serializeInfo);
                            prevIndex = i_textInfoList[index].Index;
                        }
                        else
                        {
                            // Later entries of the same run only widen the last item's range:
                            // StartChar takes the minimum and EndChar the maximum.
                            cpList[cpList.Count - 1].StartChar
                                = Math.Min(
                                    cpList[cpList.Count - 1].StartChar,
                                    i_textInfoList[index].StartCharIndex);
                            cpList[cpList.Count - 1].EndChar
                                = Math.Max(
                                    cpList[cpList.Count - 1].EndChar,
                                    i_textInfoList[index].EndCharIndex);
                        }
                    }
                    
                    // The merged items are serialized in the order of i_textInfoList.
                    serializedContentsText
                        = CDtSerializedContentsText.Serialize(cpList);
                }
            }
            return serializedContentsText;
        }

        /// <summary>
        /// すべてのオブジェクトのシリアライズ処理
        /// </summary>
        /// <param name="i_elementIndexList">targetオブジェクト一覧</param>
        /// <returns>シリアライズ情報</returns>
        internal string GetSerializedContentsText(IList<int> i_elementIndexList)
        {
            var serializedText = string.Empty;
            if (i_elementIndexList.Count > 0)
            {
                // ソート(昇順)
                List<int> sortedIndexList = new List<int>(i_elementIndexList);
                // Sorting a copy leaves the caller's list untouched and serializes elements in
                // ascending index order. Duplicates are kept, so a repeated index serializes its
                // texts twice.
                sortedIndexList.Sort();
                List<CIwDALVINIAEditText> editTextList = new List<CIwDALVINIAEditText>();

                // 指定したeditObjectのみ処理を行う
                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_SameLineTextObject;
                // This uses a freshly created contents editor and not the one from
                // getDALVINIAContentsEditorAccess.
                var editorAccess = new CDtDALVINIAContentsEditorAccess(m_dalviniaPage.GetContentsEditor(ref option), this);
                // This starting value is replaced on every pass of the loop below.
                List<CIwDALVINIAEditText> textList = new List<CIwDALVINIAEditText>();
                foreach (int index in sortedIndexList)
                {
                    // The texts of each edit object are appended in sorted element order, so the
                    // output groups texts by element.
                    textList = editorAccess.GetEditObject(index).GetDALVINIAEditTextList() as List<CIwDALVINIAEditText>;
                    editTextList.AddRange(textList.ToArray());
                }

                // Unlike the other overload, each edit text is wrapped as it is, without setting a
                // character range.
                var infoList = new List<CDtSerializeContentTextInfo>();
                foreach (CIwDALVINIAEditText editText in editTextList)
                {
                    var info = new CDtSerializeContentTextInfo(editText);
                    infoList.Add(info);
                }

                serializedText = CDtSerializedContentsText.Serialize(infoList);
            }
            return serializedText;
        }

        /// <summary>
        /// 指定した(コンテンツオブジェクト)エディットオブジェクトの回転角度を取得します。
        /// </summary>
        /// <param name="i_elementIndex">コンテンツオブジェクトのindex</param>
        /// <returns>エディットオブジェクトのRotate</returns>
        internal double GetEditObjectRotate(int i_elementIndex)
        {
            // Uses the editor from getDALVINIAContentsEditorAccess, not a newly created one as the
            // index-list serialization does.
            return getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetRotate();
        }

        /// <summary>
        /// アノテーションオブジェクトの移動
        /// </summary>
        /// <param name="i_annotationIndexList">アノテーションオブジェクト（移動オブジェクト）一覧</param>
        /// <param name="i_ptPosition">アノテーションオブジェクトのX,Y位置</param>
        internal void MoveAnnotation(IList<uint> i_annotationIndexList, Point i_ptPosition)
        {
            try
            {
                // The page API takes an array, so the list is copied into one of the same length.
                var indexArray = new uint[i_annotationIndexList.Count];
                i_annotationIndexList.CopyTo(indexArray, 0);
                // Both coordinates go through the shared fixed-value converter before they reach
                // the page API.
                IW_DALVINIA_FIXED x = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_ptPosition.X);
                IW_DALVINIA_FIXED y = CDtPDFModelCommon.ConvertToCPDFLFixedValue(i_ptPosition.Y);
                // X is passed as converted, but Y is negated by casting the fixed value to int,
                // flipping its sign and casting it back.
                m_dalviniaPage.MoveAnnotation(indexArray, x, (IW_DALVINIA_FIXED)(-(int)y));
            }
            catch (CIwAPIException ie)
            {
                // API errors are handed to SupportCPDFLAPIException instead of being rethrown
                // here; whether they reach the caller depends on that method.
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and rethrown with its stack trace intact.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// アノテーションオブジェクトの削除
        /// </summary>
        /// <param name="i_annotationIDs">アノテーションオブジェクト（削除アノテーションオブジェクト）一覧</param>
        /// <returns>削除しないアノテーションオブジェクトの一覧</returns>
        internal IList<uint> RemoveAnnotation(IList<uint> i_annotationIDs)
        {
            // Collects the IDs that stay on the page: inputs that may not be removed, plus members
            // of touched groups that were not removed.
            IList<uint> remainIDs = new List<uint>();
            try
            {
                IList<uint> removeIndexList = new List<uint>();
                IList<uint> groupHeadIDs = new List<uint>();
                IList<uint> groupMemberIDs = new List<uint>();
                foreach (uint ai in i_annotationIDs)
                {
                    #region Cpdflでは編集不能なオブジェクトは削除しない。
                    // CanEditUnknownAnnotation consults the annotation's own permission only for
                    // Unknown types, so every recognised type is treated as removable.
                    CDtDALVINIAAnnotationAccess access = LoadAnnotation(ai);
                    if (!CanEditUnknownAnnotation(access, IwEditAnnotationCommand.Remove))
                    {
                        remainIDs.Add(ai);
                        continue;
                    }
                    #endregion

                    #region このアノテーションオブジェクトをCpdflから削除
                    // Page indices are gathered before anything is removed, because all removals
                    // happen in one batch call after the loop.
                    uint removeIndex = access.GetIndexDALVINIAAnnotationAccess();
                    removeIndexList.Add(removeIndex);
                    #endregion

                    #region この削除によって選択にかかわらず解除されるグループを削除
                    // The group lookup is skipped when this ID was already recorded as a member of
                    // a group found earlier. Otherwise the group's first ID is recorded as its
                    // head and all its IDs as members.
                    if (!groupMemberIDs.Contains(ai))
                    {
                        #region これがグループ化しているグループをグループごと削除
                        IList<uint> array = GetGroupIDList(access);
                        if (array != null && array.Count > 0)
                        {
                            groupHeadIDs.Add(array[0]);
                            foreach (uint ag in array)
                            {
                                groupMemberIDs.Add(ag);
                            }
                        }
                        #endregion
                    }
                    ////削除IDリストから削除対象を除外する
                    groupMemberIDs.Remove(ai);
                    // Removing the ID from both lists means that after the loop the lists hold
                    // only the heads and members that survive. Example: for group [10, 11, 12],
                    // removing 11 leaves heads [10] and members [10, 12], while removing 10 leaves
                    // heads [] and members [11, 12].
                    groupHeadIDs.Remove(ai);
                    #endregion
                }

                // The page is called only when at least one annotation passed the permission
                // check.
                if (0 < removeIndexList.Count)
                {
                    #region このアノテーションオブジェクトをCpdflから削除
                    var list = new uint[removeIndexList.Count];
                    removeIndexList.CopyTo(list, 0);
                    m_dalviniaPage.RemoveAnnotation(list);
                    #endregion
                }

                #region グループも削除
                // Surviving group members are reported as remaining, without adding an ID twice.
                foreach (uint ad in groupMemberIDs)
                {
                    if (!remainIDs.Contains(ad))
                    {
                        remainIDs.Add(ad);
                    }
                }

                // Regrouping happens only when no recorded head survived and at least two members
                // remain. Removing head 10 from [10, 11, 12] regroups [11, 12]; removing 11 leaves
                // head 10, so no group is created.
                if (groupMemberIDs.Count > 1 && groupHeadIDs.Count == 0)
                {
                    CreateAnnotationGroup(groupMemberIDs);
                }
                #endregion
            }
            catch (CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            // After a handled API exception this returns whatever was collected before the
            // failure.
            return remainIDs;
        }

        /// <summary>
        /// アノテーションオブジェクトアノテーションオブジェクト順序の変更
        /// </summary>
        /// <param name="i_annotationIndexList">アノテーションオブジェクト（変換したアノテーションオブジェクト）一覧</param>
        /// <param name="i_orderType">オーダータイプ</param>
        /// <returns><c>uint</c> のコレクション。</returns>
        internal IList<uint> ChangeAnnotationOrder(IList<uint> i_annotationIndexList, OrderType i_orderType)
        {
            // Stays empty when no input may change order, because new indices are read only after
            // a reorder is sent.
            IList<uint> resultIndexList = new List<uint>();
            try
            {
                IList<uint> changeIndexList = new List<uint>();
                IList<CDtDALVINIAAnnotationAccess> accessList = new List<CDtDALVINIAAnnotationAccess>();
                foreach (uint index in i_annotationIndexList)
                {
                    // The inputs are treated as page indices and resolved with
                    // LoadAnnotationIndex, not as annotation IDs.
                    CDtDALVINIAAnnotationAccess access = LoadAnnotationIndex(index);
                    // Every access is kept, including those skipped below, so the result reports a
                    // new index for each input, in input order.
                    accessList.Add(access);
                    #region Cpdflでは編集不能なオブジェクトの順序は変更しない
                    if (!CanEditUnknownAnnotation(access, IwEditAnnotationCommand.ChangeOrder))
                    {
                        continue;
                    }
                    #endregion

                    // Only annotations allowed to change order are sent to the page.
                    changeIndexList.Add(index);
                }

                if (changeIndexList.Count > 0)
                {
                    // The caller's OrderType is turned into the page API's overlap order by the
                    // shared helper.
                    IwOverlapOrder order = CDtDALVINIAAccessCommon.ConvertToCPDFLOverlapOrder(i_orderType);
                    uint[] array = new uint[changeIndexList.Count];
                    changeIndexList.CopyTo(array, 0);
                    m_dalviniaPage.ChangeAnnotationOrder(array, order);

                    // 指定されたオブジェクトの変更後のインデックスリストを返却する。
                    foreach (CDtDALVINIAAnnotationAccess access in accessList)
                    {
                        // Each index is read again after the reorder, because the move changes the
                        // positions of the annotations.
                        uint newIndex = access.GetIndexDALVINIAAnnotationAccess();
                        resultIndexList.Add(newIndex);
                    }
                }
            }
            catch (CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return resultIndexList;
        }

        /// <summary>
        /// アノテーションオブジェクトアノテーションオブジェクト順序の変更
        /// </summary>
        /// <param name="i_targetIDs">アノテーションオブジェクト（変更アノテーションオブジェクト）一覧</param>
        /// <param name="i_groupIDs">アノテーションオブジェクト（変換したアノテーションオブジェクト）一覧</param>
        /// <param name="i_orderType">オーダータイプ</param>
        /// <returns><c>uint</c> のコレクション。</returns>
        internal IList<uint> ChangeAnnotationOrderInGroup(IList<uint> i_targetIDs, IList<uint> i_groupIDs, OrderType i_orderType)
        {
            IList<uint> resultIndexList = new List<uint>();
            try
            {
                // Performs the reorder, then maps each target ID to its new index. Only Exception
                // is caught here, so a CIwAPIException raised outside the helper, for example by
                // LoadAnnotation, is logged and rethrown rather than passed to
                // SupportCPDFLAPIException.
                changeAnnotationOrderInGroup(i_targetIDs, i_groupIDs, i_orderType);

                #region 変更後のインデックスを取得
                foreach (uint targetID in i_targetIDs)
                {
                    // Indices are read after the move and returned in the order of i_targetIDs.
                    uint newIndex = LoadAnnotation(targetID).GetIndexDALVINIAAnnotationAccess();
                    resultIndexList.Add(newIndex);
                }
                #endregion
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return resultIndexList;
        }


        #endregion

        #region 非公開メソッド

        /// <summary>
        /// アノテーションオブジェクト順序の変更(グループを指定して変更する用)
        /// </summary>
        /// <param name="i_targetIDs">変更対象のアノテーションオブジェクトIDリスト</param>
        /// <param name="i_groupIDs">変更対象を変更するアノテーションオブジェクトのグループのIDリスト</param>
        /// <param name="i_orderType">オーダータイプ</param>
        private void changeAnnotationOrderInGroup(IList<uint> i_targetIDs, IList<uint> i_groupIDs, OrderType i_orderType)
        {
            try
            {
                List<uint> sortedList = null;

                #region 引数として渡されたグループリストの最背面・最前面アノテーションを探す
                // Receives the indices of the non-target annotations between the targets and the
                // far end of the range, or null when nothing needs to move.
                sortedList = getAdjustIndexList(i_targetIDs, i_groupIDs, i_orderType);
                #endregion


                #region 重なりオーダーを指定する
                IwOverlapOrder overlapOrder = IwOverlapOrder.OverlapOrderOverlapToTop; //CPDFLに渡すオーダー

                // Front orders map to OverlapOrderOverlapToTop and back orders to OverlapOrderOverlapToBottom. Any other
                // OrderType keeps the OverlapOrderOverlapToTop default.
                switch (i_orderType)
                {
                    case OrderType.MostFront:
                    case OrderType.Front:
                        overlapOrder = IwOverlapOrder.OverlapOrderOverlapToTop;
                        break;
                    case OrderType.MostBack:
                    case OrderType.Back:
                        overlapOrder = IwOverlapOrder.OverlapOrderOverlapToBottom;
                        break;
                }

                #endregion

                #region オブジェクト間を移動する手法で入れ替え
                // A null list means no reorder is sent and no adjustment is made.
                if (sortedList != null)
                {
                    #region 入れ替えたい数を移動した位置から計算して決める
                    // アノテーション移動処理結果を返却するリスト
                    List<uint> sortedListTemp = new List<uint>();

                    // 順序変更が可能なものだけを対象にする
                    foreach (uint index in sortedList)
                    {
                        // Keeps only the leading run of entries that may change order; the first
                        // entry that may not ends the run, and later entries are dropped even if
                        // they are editable. CanEdit is used directly here, so recognised types
                        // are checked as well.
                        if (LoadAnnotationIndex(index).CanEdit(IwEditAnnotationCommand.ChangeOrder))
                        {
                            sortedListTemp.Add(index);
                        }
                        else
                        {
                            // 変更不可
                            break;
                        }
                    }
                    #endregion

                    #region 入れ替えたい数を指定から求める

                    // オブジェクトIDリストで重なり順に一番背面になるもの
                    List<uint> allListSorted = new List<uint>();

                    // Target IDs are turned into current page indices and sorted ascending, so the
                    // first and last entries are the lowest and highest target positions.
                    foreach (uint tind in i_targetIDs)
                    {
                        //アノテーションIDと無関係に、絶対位置で最大数を求める
                        uint aind = LoadAnnotation(tind).GetIndexDALVINIAAnnotationAccess();
                        allListSorted.Add(aind);
                    }

                    allListSorted.Sort();

                    List<CDtDALVINIAAnnotationAccess> annotationListSorted = new List<CDtDALVINIAAnnotationAccess>();

                    // The access objects are captured in ascending index order before anything
                    // moves, so changeOrderInTargetID can read their updated indices after each
                    // step.
                    foreach (uint x in allListSorted)
                    {
                        CDtDALVINIAAnnotationAccess aa = LoadAnnotationIndex(x);
                        annotationListSorted.Add(aa);

                    }

                    // 入れ替え対象の調整のために条件分岐
                    if (sortedListTemp.Count > 0 && sortedList.Count != sortedListTemp.Count)
                    {
                        if (overlapOrder == IwOverlapOrder.OverlapOrderOverlapToTop)
                        {
                            // 前面に
                            if (sortedListTemp[sortedListTemp.Count - 1] < allListSorted[0])
                            {
                                sortedListTemp.Clear();
                            }

                        }
                        else if (overlapOrder == IwOverlapOrder.OverlapOrderOverlapToBottom)
                        {
                            // 背面に
                            if (sortedListTemp[sortedListTemp.Count - 1] > allListSorted[allListSorted.Count - 1])
                            {
                                sortedListTemp.Clear();
                            }
                        }
                    }

                    #endregion

                    // The remaining run is shifted in a single call using the overlap order chosen
                    // above.
                    if (sortedListTemp.Count > 0)
                    {
                        uint[] array = new uint[sortedListTemp.Count];
                        sortedListTemp.CopyTo(array, 0);
                        m_dalviniaPage.ChangeAnnotationOrder(array, overlapOrder);
                    }

                    // 最終的なリストを決める
                    int lastIndex = -1;

                    // A shortened or cleared run means the single call did not place the targets,
                    // so they are walked toward the last index of the full run.
                    if (sortedList.Count != sortedListTemp.Count)
                    {
                        // 得られたIDリストの最終アノテーション（通常変更できる一番背面に相当するもの）
                        lastIndex = (int)sortedList[sortedList.Count-1];

                        // Cpdflへの指示で正確な移動が出来ず、
                        // オブジェクトが入れ替わってしまっているので、
                        // オブジェクトIDが指す位置を入れ替え前の状態にする必要があります。
                        changeOrderInTargetID(lastIndex, overlapOrder, annotationListSorted);
                    }
                }
                #endregion
            }
            catch (CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// アノテーションオブジェクトアノテーションオブジェクト順序の変更
        /// </summary>
        /// <param name="i_targetIDs">変更対象のアノテーションオブジェクトIDリスト</param>
        /// <param name="i_groupIDs">変更対象を変更するアノテーションオブジェクトのグループのIDリスト</param>
        /// <param name="i_orderType">オーダータイプ</param>
        /// <returns>並び換え用 リストに格納しているインデックス</returns>
        private List<uint> getAdjustIndexList(IList<uint> i_targetIDs, IList<uint> i_groupIDs, OrderType i_orderType)
        {
            List<uint> sortedList = null;
            #region 引数チェック
            // Both lists must be non-null and non-empty, because the code below reads their first
            // and last elements.
            if (i_targetIDs == null)
            {
                throw new ArgumentNullException("i_targetIDs");
            }
            if (i_targetIDs.Count == 0)
            {
                throw new ArgumentException("i_targetIDs.Count");
            }
            if (i_groupIDs == null)
            {
                throw new ArgumentNullException("i_groupIDs");
            }
            if (i_groupIDs.Count == 0)
            {
                throw new ArgumentException("i_groupIDs.Count");
            }
            #endregion

            #region グループIDリストでで重なり順に一番背面になるもの、および一番前面になるものを開始・終了候補にする
            List<Int32> groupListSorted = new List<Int32>();

            // Group IDs become sorted page indices; the lowest and highest are the candidate
            // bounds of the range.
            foreach (uint gind in i_groupIDs)
            {
                //アノテーションIDと無関係に、絶対位置で最大数を求める
                uint agind = LoadAnnotation(gind).GetIndexDALVINIAAnnotationAccess();
                groupListSorted.Add((int)agind);
            }

            groupListSorted.Sort();
            #endregion

            #region オブジェクトIDリストで重なり順に一番背面になるもの、および一番前面になるものを開始・終了候補にしない
            List<Int32> allListSorted = new List<Int32>();

            // Target IDs become sorted page indices; they set the bounds for Front and Back and
            // are removed from the final list.
            foreach (uint tind in i_targetIDs)
            {
                //アノテーションIDと無関係に、絶対位置で最大数を求める
                uint aind = LoadAnnotation(tind).GetIndexDALVINIAAnnotationAccess();
                allListSorted.Add((int)aind);
            }

            allListSorted.Sort();
            #endregion


            List<Int32> newGroupIDPos = new List<Int32>();
            int start = 0;
            int end = 0;
            // The page's annotation count sets the last index, count minus one, used as the end
            // for the back orders.
            int annotationlength = (int)GetAnnotationObjectNumber();

            #region 開始位置を処理内容に従い決定
            switch (i_orderType)
            {
                // MostFront spans index 0 to the group's highest index, so annotations outside the
                // group that fall in that span are included too.
                case OrderType.MostFront:
                    start = 0;
                    end = groupListSorted[groupListSorted.Count - 1];
                    break;
                // MostBack spans the group's lowest index to the last annotation on the page.
                case OrderType.MostBack:
                    start = groupListSorted[0];
                    end = annotationlength - 1;
                    break;
                // Front ends at the group entry just after the highest target. If the target is
                // the group's last entry, the end is that entry itself. If the target is not in
                // the group, IndexOf returns -1 and the end becomes the group's first entry.
                // Example: group [1, 3, 4] and target 3 give end 4.
                case OrderType.Front:
                    start = 0;
                    Int32 highestTargetPos = allListSorted[allListSorted.Count - 1];
                    Int32 endIndex = groupListSorted.IndexOf(highestTargetPos) + 1;
                    if(endIndex < groupListSorted.Count)
                    {
                        end = groupListSorted[endIndex];
                    }
                    else
                    {
                        end=groupListSorted[endIndex-1];
                    }
                    break;
                // Back starts at the group entry just before the lowest target, falling back to
                // the group's first entry when there is none or the target is not in the group,
                // and ends at the last page index. Any OrderType not handled here leaves start and
                // end at 0.
                case OrderType.Back:
                    Int32 lowestTargetPos = allListSorted[0];
                    Int32 startIndex = groupListSorted.IndexOf(lowestTargetPos)-1;
                    if (startIndex >= 0)
                    {
                        start = groupListSorted[startIndex];
                    }
                    else
                    {
                        start = groupListSorted[0];
                    }
                    end = annotationlength - 1;
                    break;
            }
            #endregion


            #region 変更対象のアノテーションオブジェクトに隣接アノテーションがあれば、入れ替えるために入れ替えるオブジェクトを

            // The front orders list the range in ascending order. A single target already sitting
            // at the end gives null, because there is nothing to swap: with group [1, 3, 4], Front
            // and target 4 yield null.
            if (i_orderType == OrderType.MostFront || i_orderType == OrderType.Front)
            {
                if (!(allListSorted.Count == 1 && end == allListSorted[allListSorted.Count - 1]))
                {
                    // 前面にするとき終了が選択アノテーションなら入れ替えない。
                    sortedList = new List<uint>();
                    for (int i = start; i <= end; i++)
                    {
                        sortedList.Add((uint)i);
                    }
                }

            }
            else
            {
                // The other orders list the range in descending order, from end down to start. A
                // single target already at the start gives null.
                if (!(allListSorted.Count == 1 && start == allListSorted[0]))
                {
                    // 背面にするとき開始が選択アノテーションなら入れ替えない。
                    sortedList = new List<uint>();
                    for (int i = end; i >= start; i--)
                    {
                        sortedList.Add((uint)i);
                    }
                }

            }
            #endregion


            #region 処理対象になっているアノテーションが変更対象に含まれていないか。
            if (sortedList != null)
            {

                // The targets themselves are removed, so the list names only the annotations to
                // move past them. For example, MostFront with group [1, 3, 4] and target 3 gives
                // [0, 1, 2, 4].
                foreach (int ai in allListSorted)
                {
                    sortedList.Remove((uint)ai);
                }
            }
            #endregion

            return sortedList;
        }

        /// <summary>
        /// 選択オブジェクト順序カスタムターゲット変更
        /// </summary>
        /// <param name="i_lastIndex">移動した最終のインデックス</param>
        /// <param name="i_overlapOrder">オーダータイプ</param>
        /// <param name="i_sortedAnnotationAccessList">並び換えたアノテーションアクセスList</param>
        private void changeOrderInTargetID(int i_lastIndex,IwOverlapOrder i_overlapOrder, IList<CDtDALVINIAAnnotationAccess> i_sortedAnnotationAccessList)
        {
            try
            {
                // -1 skips the adjustment entirely.
                if (i_lastIndex != -1)
                {

                    #region 選択オブジェクトを並び替えが合っていなかったので、入れ替える。
                    List<uint> sortedList = new List<uint>();
                    // アノテーション移動処理結果を返却するリスト
                    foreach (CDtDALVINIAAnnotationAccess access in i_sortedAnnotationAccessList)
                    {
                        // Holds the targets' current indices, ordered by their index before any
                        // move.
                        uint index = access.GetIndexDALVINIAAnnotationAccess();
                        sortedList.Add(index);
                    }
                    // startIndex is the position the current target must reach. It starts at the
                    // last index of the run and then steps one past each target that has been
                    // placed.
                    int startIndex = i_lastIndex;

                    if (i_overlapOrder == IwOverlapOrder.OverlapOrderOverlapToTop)
                    {
                        // 上に移動させる

                        for (int i = sortedList.Count - 1; i >= 0; i--)
                        {

                            uint[] array = new uint[sortedList.Count];
                            // While this target is still below startIndex, every remaining target
                            // is sent one step up together, and their indices are read again from
                            // the accessors 0 to i, because the move changed them.
                            while (sortedList[i] < startIndex)
                            {
                                sortedList.CopyTo(array, 0);
                                // 一個上に移動
                                m_dalviniaPage.ChangeAnnotationOrder(array, IwOverlapOrder.OverlapOrderOverlapToUp);
                                // リストも作り直す
                                sortedList.Clear();
                                for (int s = 0; s <= i; s++)
                                {
                                    uint index = i_sortedAnnotationAccessList[s].GetIndexDALVINIAAnnotationAccess();
                                    sortedList.Add(index);
                                }
                            }
                            // The next lower target is then expected to stop directly beneath this
                            // one, and the placed target is dropped from the list.
                            startIndex = (Int32)sortedList[i] - 1;
                            sortedList.Remove(sortedList[i]); // 今移動したのは、後から入った。
                        }

                    }
                    else
                    {
                        // 残り全部最背面アノテーションにする
                        int loopCount = sortedList.Count;
                        // Mirrors the upward case, starting from the lowest target. loopCount is
                        // fixed before the list shrinks, so the rebuild reads accessors i to
                        // loopCount − 1.
                        for (int i = 0; i < loopCount; i++)
                        {
                            // 今回並び替える数だけ初期化する必要がある
                            uint[] array = new uint[sortedList.Count];
                            // While the lowest remaining target sits above startIndex, all
                            // remaining targets are sent one step down together and their indices
                            // are read again.
                            while (sortedList[0] > startIndex)
                            {
                                sortedList.CopyTo(array, 0);
                                // 一個下に移動
                                m_dalviniaPage.ChangeAnnotationOrder(array, IwOverlapOrder.OverlapOrderOverlapToDown);
                                // リストも作り直す
                                sortedList.Clear();
                                for (int s = i; s < loopCount; s++)
                                {
                                    uint index = i_sortedAnnotationAccessList[s].GetIndexDALVINIAAnnotationAccess();
                                    sortedList.Add(index);
                                }
                            }
                            if (sortedList.Count > 0)
                            {
                                // The next target is then expected directly above the one just
                                // placed, which is removed from the list.
                                startIndex = (Int32)sortedList[0] + 1;
                                sortedList.Remove(sortedList[0]); // 今移動したのは、後から入った。
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// アノテーションオブジェクトアノテーションオブジェクト順序の変更
        /// </summary>
        /// <param name="i_annotationIDs">アノテーションオブジェクト（変換したアノテーションオブジェクト）一覧</param>
        /// <param name="i_groupInfoList">アノテーションオブジェクト（変更アノテーションオブジェクト）一覧</param>
        /// <param name="i_value">オーダータイプ</param>
        /// <returns><c>uint</c> のコレクション。</returns>
        internal IList<uint> ChangeAnnotationOrderGroupList(IList<uint> i_annotationIDs, 
            IList<CDtPDFGroupInfo> i_groupInfoList, 
            OrderType i_value)
        {
            var annotationIDs = new List<uint>();
            var l_out = new List<uint>();

            #region 引数のコピー
            if (i_annotationIDs != null)
            {
                // Copying keeps the caller's list untouched; a null list leaves an empty one, so
                // only group members are reported.
                annotationIDs = new List<uint>(i_annotationIDs);
            }
            #endregion

            #region 各アノテーションの並び順の変更
            // With no group list nothing is reordered, and the method only returns the current
            // indices of i_annotationIDs.
            if (i_groupInfoList != null)
            {
                var mergedGroupList = new List<CDtPDFGroupInfo>();

                #region 引数チェック
                foreach (CDtPDFGroupInfo groupInfo in i_groupInfoList)
                {
                    foreach (uint id in groupInfo.IDList)
                    {
                        // Every member is also appended to the IDs reported at the end, so an ID
                        // given both directly and in a group appears twice in the result.
                        annotationIDs.Add(id);
                    }
                   
                    // すでにリストに格納されている場合は、
                    // 対象を同じ親子関係のIDへ追加する

                    CDtPDFGroupInfo mergedGroup = null;
                    // Groups that share an ID are merged: members of a later group are added to
                    // the earlier one unless already present.
                    foreach (CDtPDFGroupInfo existingGroup in mergedGroupList)
                    {
                        if (existingGroup.ID == groupInfo.ID)
                        {
                            mergedGroup = existingGroup;
                            foreach (uint memberID in groupInfo.IDList)
                            {
                                if (!mergedGroup.IDList.Contains(memberID))
                                {
                                    mergedGroup.IDList.Add(memberID);
                                }
                            }
                            break;
                        }
                    }

                    // 存在しない場合は、新規に追加する。
                    if (mergedGroup == null)
                    {
                        mergedGroup = new CDtPDFGroupInfo(groupInfo.ID, groupInfo.IDList);
                        mergedGroupList.Add(mergedGroup);
                    }
                }                
                #endregion
                OrderType orderType = i_value;

                #region 全アノテーションオブジェクト用オーダータイプ変更
                // Inside a group, Front and Back are widened to MostFront and MostBack.
                if (orderType == OrderType.Front)
                {
                    orderType = OrderType.MostFront;
                }
                else if (orderType == OrderType.Back)
                {
                    orderType = OrderType.MostBack;
                }
                #endregion

                #region 親子ごとに変更を実行します。
                foreach (CDtPDFGroupInfo group in mergedGroupList)
                {
                    // 変換したオーダータイプを渡す。
                    changeAnnotationOrderInGroup(group.IDList, group.IDList, orderType);
                }
                #endregion
            }
            #endregion

            #region インデックスの取得処理
            foreach (uint annotationID in annotationIDs)
            {
                // Indices are read after all groups have been reordered and are returned in the
                // order of annotationIDs, inputs first and then group members.
                uint newIndex = LoadAnnotation(annotationID).GetIndexDALVINIAAnnotationAccess();
                l_out.Add(newIndex);
            }
            #endregion

            return l_out;
        }
        
        /// <summary>
        /// アノテーションオブジェクトのコピー
        /// </summary>
        /// <param name="i_annotationIDs">アノテーションオブジェクト（コピーアノテーションオブジェクト）一覧</param>
        public void CopyAnnotation(IList<uint> i_annotationIDs)
        {
            try
            {
                IList<uint> sortedList = new List<uint>();

                foreach (uint i in i_annotationIDs)
                {
                    CDtDALVINIAAnnotationAccess access = LoadAnnotation(i);

                    // CanEdit is checked for every type here, not only for Unknown annotations as
                    // in removal.
                    if (access.CanEdit(IwEditAnnotationCommand.Copy))
                    {
                        AnnotationTypes type = AnalyzeAllAnnotationTypes(access);

                        // Form fields and file attachments are never copied, even when editable.
                        if (type != AnnotationTypes.FormField && type != AnnotationTypes.FileAttachment)
                        {
                            // Page indices are collected in input order; despite its name,
                            // sortedList is not sorted.
                            uint index = access.GetIndexDALVINIAAnnotationAccess();
                            sortedList.Add(index);
                        }
                    }
                }

                if (sortedList.Count > 0)
                {
                    uint[] array = new uint[sortedList.Count];
                    sortedList.CopyTo(array, 0);
                    // Skipped annotations are not reported to the caller, and no page call is made
                    // when nothing qualifies.
                    m_dalviniaPage.CopyAnnotation(array);
                }
            }
            catch (CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// アノテーションオブジェクトのカット
        /// </summary>
        /// <param name="i_annotationIDs">アノテーションオブジェクト（カットアノテーションオブジェクト）一覧</param>
        /// <returns>カットしないアノテーションオブジェクトの一覧</returns>
        public IList<uint> CutAnnotation(IList<uint> i_annotationIDs)
        {
            IList<uint> l_out = new List<uint>();
            try
            {
                IList<uint> cutIndexList = new List<uint>();
                IList<uint> groupHeadIDs = new List<uint>();
                IList<uint> groupMemberIDs = new List<uint>();

                foreach (uint i in i_annotationIDs)
                {
                    #region カットができないオブジェクトは削除しない。
                    CDtDALVINIAAnnotationAccess access = LoadAnnotation(i);
                    // Unlike removal, the Copy permission is checked for every annotation type,
                    // and annotations failing it are returned as kept.
                    if (!access.CanEdit(IwEditAnnotationCommand.Copy))
                    {
                        l_out.Add(i);
                        continue;
                    }
                    #endregion

                    #region フォームフィールド・添付ファイルはカットしない。
                    AnnotationTypes type = AnalyzeAllAnnotationTypes(access);
                    // Form fields and file attachments are reported as kept, just like annotations
                    // without permission.
                    if (type == AnnotationTypes.FormField || type == AnnotationTypes.FileAttachment)
                    {
                        l_out.Add(i);
                        continue;
                    }
                    else
                    {
                        #region このアノテーションオブジェクトをCpdflから削除
                        uint cutIndex = access.GetIndexDALVINIAAnnotationAccess();
                        cutIndexList.Add(cutIndex);
                        #endregion
                    }
                    #endregion

                    #region この削除によって選択にかかわらず解除されるグループを削除
                    // The same group bookkeeping as in RemoveAnnotation runs, only for annotations
                    // actually cut, so later regrouping follows the same head rule.
                    if (!groupMemberIDs.Contains(i))
                    {
                        #region これがグループ化しているグループをグループごと削除
                        IList<uint> groupIDList = GetGroupIDList(access);
                        if (groupIDList != null && groupIDList.Count > 0)
                        {
                            groupHeadIDs.Add(groupIDList[0]);
                            foreach (uint p in groupIDList)
                            {
                                groupMemberIDs.Add(p);
                            }
                        }
                        #endregion
                    }
                    ////削除IDリストから削除対象を除外する
                    groupMemberIDs.Remove(i);
                    groupHeadIDs.Remove(i);
                    #endregion
                }

                if (0 < cutIndexList.Count)
                {
                    #region このアノテーションオブジェクトをCpdflから削除
                    var cutArray = new uint[cutIndexList.Count];
                    cutIndexList.CopyTo(cutArray, 0);
                    // All qualifying annotations are cut in one page call, made only when at least
                    // one qualifies.
                    m_dalviniaPage.CutAnnotation(cutArray);
                    #endregion
                }  

                #region グループも削除
                foreach (uint memberID in groupMemberIDs)
                {
                    if (!l_out.Contains(memberID))
                    {
                        l_out.Add(memberID);
                    }
                }

                // The leftover members are regrouped only when no recorded head survived the cut
                // and at least two members remain.
                if (groupMemberIDs.Count > 1 && groupHeadIDs.Count == 0)
                {
                    CreateAnnotationGroup(groupMemberIDs);
                }
                #endregion
            }
            catch (CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return l_out;
        }

        /// <summary>
        /// アノテーションコピーの貼り付け
        /// </summary>
        /// <param name="i_copyPageHeight">ページの高さ</param>
        /// <param name="i_dislocate">ずらす量</param>
        /// <param name="i_dislocationFactor">矢印キーによるずらす量のファクタ</param>
        /// <param name="i_adjustInPage">ページ内に調整するかフラグ</param>
        /// <param name="i_requestResultData">再描画情報取得要求フラグ</param>
        /// <param name="i_sourceDalviniaDocument">貼り付け・差し込みを行うアノテーションのドキュメント</param>
        /// <returns><c>CDtDALVINIAAnnotationAccess</c> のコレクション。</returns>
        internal IList<CDtDALVINIAAnnotationAccess> PasteAnnotation(double i_copyPageHeight, Point i_dislocate, int i_dislocationFactor, bool i_adjustInPage, bool i_requestResultData, CIwDALVINIADocument i_sourceDalviniaDocument)
        {
            IList<CDtDALVINIAAnnotationAccess> accessList = new List<CDtDALVINIAAnnotationAccess>();

            try
            {
                // The page size is given to each new access object, while the crop box height
                // feeds the vertical correction below.
                Size pageSize = GetPageSize();
                Size cropBoxSize = getCropBoxSize();

                // The offset is scaled by the factor: an offset of (3, 4) with factor 2 gives (6,
                // 8).
                double factor = Convert.ToDouble(i_dislocationFactor, CultureInfo.InvariantCulture);
                Point dislocation = new Point(
                                i_dislocate.X * factor,
                                i_dislocate.Y * factor);

                // The height difference between the copied page and this crop box is added to Y:
                // copying from a page 800 high to a crop box 600 high adds 200.
                double heightDiff = i_copyPageHeight - cropBoxSize.Height;
                IW_DALVINIA_FIXED l_x = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(dislocation.X);
                // Both offsets are converted from device pixels to points and then cast directly
                // to the fixed type, not passed through ConvertToCPDFLFixedValue as in
                // MoveAnnotation.
                IW_DALVINIA_FIXED l_y = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(dislocation.Y + heightDiff);
                
                // Y is negated before the paste, as in MoveAnnotation.
                CIwDALVINIAAnnotation[] annotations = m_dalviniaPage.PasteAnnotation(l_x, (IW_DALVINIA_FIXED)(-(int)l_y), i_sourceDalviniaDocument);

                // Without page adjustment, access objects are built only when result data is
                // requested; otherwise the paste still happens, but an empty list is returned.
                if (!i_adjustInPage)
                {
                    if (i_requestResultData)
                    {
                        for (int i = 0; i < annotations.Length; i++)
                        {
                            CIwDALVINIAAnnotation annotation = annotations[i];
                            // Null entries in the pasted array are skipped.
                            if (annotation != null)
                            {
                                var access = new CDtDALVINIAAnnotationAccess(annotation, _pageID, pageSize, this);
                                if (access != null)
                                {
                                    accessList.Add(access);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The adjusting path receives the raw offset and factor, not the scaled offset
                    // computed above, and decides for itself what it returns.
                    accessList = pasteAnnotationAjustPosition(pageSize, cropBoxSize, annotations, i_dislocate, i_dislocationFactor, i_requestResultData); 
                }
             }
            catch(CIwAPIException ie)
            {
                SupportCPDFLAPIException(ie);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return accessList;
        }

        /// <summary>
        /// 必要なアノテーションタイプかどうかを返却する
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションアクセス</param>
        /// <param name="i_requiredAnnotationList">必須アノテーションタイプのリスト</param>
        /// <returns>要求されたアノなのときはTrue</returns>
        internal bool IsMatchRequiredAnnotation(CDtDALVINIAAnnotationAccess i_annotationAccess, IList<AnnotationTypes> i_requiredAnnotationList)
        {
            bool required = false;
            // An empty list of required types matches every annotation; otherwise the annotation's
            // analysed type must be in the list.
            if (i_requiredAnnotationList.Count == 0)
            {
                required = true;
            }
            else
            {
                AnnotationTypes type = AnalyzeAllAnnotationTypes(i_annotationAccess);
                required = i_requiredAnnotationList.Contains(type);
            }
            return required;
        }

        /// <summary>
        /// 変更対象に含まれる全アノテーションの種別を再調査
        /// 未対応時はTrue 
        /// 未対応アノのとき、変更が可能かを判定してBoolの値を返す。
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションのアクセス</param>
        /// <param name="i_iwEditAnnotationCommand">アノテーション編集用コマンド</param>
        /// <returns>変更可能であるときはTrue</returns>
        internal bool CanEditUnknownAnnotation(CDtDALVINIAAnnotationAccess i_annotationAccess, IwEditAnnotationCommand i_iwEditAnnotationCommand)
        {
            bool canEdit = false;

            CDtDALVINIAAnnotationAccess l_dalviniaAnnotationAccess = i_annotationAccess;
            // Recognised types return true without consulting the annotation; only Unknown types
            // are asked whether the given command is allowed.
            AnnotationTypes st = AnalyzeAllAnnotationTypes(l_dalviniaAnnotationAccess);
            if (st == AnnotationTypes.Unknown)
            {
                canEdit = l_dalviniaAnnotationAccess.CanEdit(i_iwEditAnnotationCommand);
            }
            else
            {
                canEdit = true;
            }

            return canEdit;
        }

        #endregion
    }
}
