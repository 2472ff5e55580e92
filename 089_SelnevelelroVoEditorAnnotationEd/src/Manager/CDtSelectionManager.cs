/*
 * Holds the editor's annotation selection as two ID-keyed dictionaries: one of individually
 * selected annotation view models and one of selected group view models. getSelectionResult turns
 * click, rectangle, page-wide and programmatic requests into lists of CDtSelectionResult (Add,
 * Remove, Reset). select applies those lists through updateSelection and then raises
 * SelectedAnnotationChanged, and most public entry points finish by raising
 * AnnotationSelectionCompleted. Query methods can also look into the children of selected groups,
 * and several cache their answer in nullable fields that every dictionary change resets. In
 * reserve-only mode items are only marked as pending, and ExecuteSelectionReservation applies
 * those marks later.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Globalization;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    ///<summary>選択管理を行うクラス</summary>
    internal class CDtSelectionManager
    {
        #region メンバ変数

        ///<summary>PDFモデルファサード</summary>
        private CDtPDFModelFacade m_pdfModelFacade;

        ///<summary>選択状態アノテーション情報(キー：アノテーションID，値：ViewModel)</summary>
        private System.Collections.Generic.Dictionary<uint, CDtAbstractAnnotationViewModel> m_selectedAnnotationViewModels;

        ///<summary>選択状態アノテーショングループ情報(キー：アノテーションID，値：ViewModel)</summary>
        private System.Collections.Generic.Dictionary<uint, CDtAnnotationGroupViewModel> m_selectedGroupViewModels;

        ///<summary>情報アノテーション有無キャッシュ</summary>
        private bool? m_isAnnotationExpectESealSelected;

        ///<summary>同一タイプ有無キャッシュ</summary>
        private bool? m_isSameTypeSelected;

        ///<summary>自アプリ外で作成されたアノテーションが含まれているか</summary>
        private bool? m_isLastEditedAnotherApplicationSelected;

        ///<summary>線種がCDtLineStyles.Unknownか</summary>
        private bool? m_isUnknownLineStyleSelected;

        ///<summary>線端種(始点)がCDtLineEndTypes.Unknownか</summary>
        private bool? m_isUnknownLineEndTypeStartSelected;

        ///<summary>線端種(終点)がCDtLineEndTypes.Unknownか</summary>
        private bool? m_isUnknownLineEndTypeEndSelected;

        ///<summary>最後に選択したアノテーションのID</summary>
        private uint m_lastSelectedAnnotationID;

        #endregion

        #region 内部イベント

        ///<summary>選択状態変更イベント</summary>
        internal event EventHandler<CDtSelectedAnnotationChangedEventArgs> SelectedAnnotationChanged;

        ///<summary>領域情報最新化完了イベント</summary>
        internal event EventHandler<CDtAnnotationSelectionCompletedEventArgs> AnnotationSelectionCompleted;
        #endregion

        #region コンストラクタ / デストラクタ

        ///<summary>コンストラクタ</summary>
        private CDtSelectionManager()
        {
        }

        ///<summary>コンストラクタ</summary>
        ///<param name="i_pdfModelFacade">PDFモデルファサード</param>
        public CDtSelectionManager(CDtPDFModelFacade i_pdfModelFacade)
        {
            // Both selection dictionaries are created only here and are never reassigned
            // afterwards. Every other method dereferences them without a null check, so an
            // instance made through the parameterless private constructor would have no
            // dictionaries and would fail on first use.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}", i_pdfModelFacade);

                // 入力値チェック
                if (i_pdfModelFacade == null)
                {
                    CDtDefines.LOGGER.LogError("i_pdfModelFacadeにnullは渡せません", i_pdfModelFacade);
                    // A null facade is refused immediately because SelectRect and SelectAll call
                    // it to fetch drawing information. When this throw happens, the finally block
                    // still writes the function-end log entry before the exception leaves the
                    // constructor.
                    throw new ArgumentNullException("i_pdfModelFacade");
                }

                // 初期化
                m_selectedAnnotationViewModels = new System.Collections.Generic.Dictionary<uint, CDtAbstractAnnotationViewModel>();
                m_selectedGroupViewModels = new System.Collections.Generic.Dictionary<uint, CDtAnnotationGroupViewModel>();

                // 保存
                m_pdfModelFacade = i_pdfModelFacade;
            }
            finally
            {
                // Throughout the class, each method pairs a start log entry with an end log entry
                // placed in finally, so the end entry is written whether the method returns
                // normally or leaves through an exception. Changing a method's exit paths
                // therefore needs no extra logging.
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region パブリックメソッド
        ///<summary>文字列の取得</summary>
        ///<returns>文字列</returns>
        public override string ToString()
        {
            // Only the default object text is wrapped with a prefix. No selection state,
            // dictionary size or cached flag appears in the string, so it is of little use for
            // inspecting the current selection in logs.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>情報アノテーション選択有無の取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsAnnotationExpectESealSelected(bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // The cached value is always computed with i_includesGroup false, so it describes
                // only the individually selected annotations and stays valid whatever argument
                // later callers pass. Like the other caches, it is reset to null by
                // clearSelectedCache whenever either dictionary changes.
                if (!m_isAnnotationExpectESealSelected.HasValue)
                {
                    ret = isAnnotationTypeGroupSelected(DtAnnotationTypeGroup.Normal, false);
                    m_isAnnotationExpectESealSelected = ret;
                }
                else
                {
                    ret = m_isAnnotationExpectESealSelected.Value;
                }

                // Group children are examined only when the direct answer is false. Their result
                // is never stored in the cache, so a caller passing true repeats the group scan on
                // every call that finds no direct match.
                if (!ret && i_includesGroup)
                {
                    // Passing true rescans the direct annotations before the group children. The
                    // direct part is already known to be false at this point, so only a child
                    // drawing info of a selected group can turn the answer to true.
                    ret = isAnnotationTypeGroupSelected(DtAnnotationTypeGroup.Normal, i_includesGroup);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>同一タイプのアノテーションの選択有無の取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsSameTypeSelected(bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // checkAnnotationType stays Unknown when the cache supplies the answer. In that
                // case the group pass below takes its reference type from the first child of the
                // first selected group instead of from the direct selection.
                AnnotationTypes checkAnnotationType = AnnotationTypes.Unknown;

                if (!m_isSameTypeSelected.HasValue)
                {
                    // まず，アノテーションが選択されているかを確認
                    checkAnnotationType = AnnotationTypes.Unknown;
                    for (int i = 0; i < m_selectedAnnotationViewModels.Count; i++)
                    {
                        CDtAbstractAnnotationViewModel anno = m_selectedAnnotationViewModels.Values.ElementAt(i);

                        // Index 0 fixes the reference type and sets ret to true, and every later
                        // annotation only has to equal that type. Example: Line, Line, Ellipse
                        // ends with false at the third item. With an empty dictionary the loop
                        // never runs and ret stays false.
                        if (0 == i)
                        {
                            checkAnnotationType = anno.AnnotationType;
                            ret = true;
                        }
                        else
                        {
                            if (checkAnnotationType.Equals(anno.AnnotationType))
                            {
                                // 判定中のアノテーションで条件不一致なら中断
                            }
                            else
                            {
                                ret = false;
                                break;
                            }
                        }
                    }

                    // 文字スタンプは種類が違ったらfalse
                    if ((checkAnnotationType == AnnotationTypes.HorizontalTextStampV410) || (checkAnnotationType == AnnotationTypes.VerticalTextStampV410))
                    {
                        // For horizontal and vertical text stamps an equal AnnotationType is not enough; every
                        // selected item must also share one StampType. IsSameTextStampType returns
                        // false as soon as an item is not a CDtTextStampAnnotationViewModel.
                        if (ret)
                        {
                            ret = CDtSelectionManagerUtility.IsSameTextStampType(m_selectedAnnotationViewModels);
                        }
                    }

                    // 新規図形の場合でグループのアノテーションタイプか調べるときはアノテーションタイプなしの場合が考えられるので、アノテーションタイプなし同士は比較しない
                    if ((0 < GetSelectedGroupCount()) && (!IsGroupInnerSelect()))
                    {
                        // This branch runs when groups are selected and none has an individually
                        // selected child. It replaces the direct answer: true only if no direct
                        // annotation fixed a type (checkAnnotationType is still Unknown),
                        // otherwise false. A mix of loose annotations and whole groups is
                        // therefore never treated as a single type here.
                        if (AnnotationTypes.Unknown.Equals(checkAnnotationType))
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }

                    // The cached value is stored before any group children are looked at. For that
                    // reason the group pass below runs again on each call with i_includesGroup
                    // true instead of being served from the cache.
                    m_isSameTypeSelected = ret;
                }
                else
                {
                    ret = m_isSameTypeSelected.Value;
                }

                // グループの選択有無の確認
                if (ret & i_includesGroup)
                {
                    // Each selected group's child drawing infos are compared with the reference
                    // type. A mismatch sets ret to false and leaves only that group's loop. Later
                    // groups are still scanned, but ret returns to true only while no reference
                    // type exists, so once false it stays false.
                    foreach (CDtAnnotationGroupViewModel groupViewModel in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = groupViewModel.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            for (int i = 0; i < childInfoList.Count; i++)
                            {
                                if (0 == i)
                                {
                                    if (AnnotationTypes.Unknown.Equals(checkAnnotationType))
                                    {
                                        // Only the first child of a group can supply the reference
                                        // type, and only when nothing has fixed one yet. Example:
                                        // with no direct annotations and one group whose children
                                        // are Ink and Ink, the answer is true. With Ink and Line,
                                        // it is false.
                                        checkAnnotationType = childInfoList[i].AnnotationType;
                                        ret = true;
                                        continue;
                                    }
                                }

                                // 判定中のアノテーションで条件不一致なら中断
                                if (!checkAnnotationType.Equals(childInfoList[i].AnnotationType))
                                {
                                    ret = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>自アプリ外で編集されたアノテーションの選択有無の取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsLastEditedAnotherApplicationSelected(bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // 結果があれば保存して以降は高速化を図る
                if (!m_isLastEditedAnotherApplicationSelected.HasValue)
                {
                    // 対象リスト確認
                    foreach (CDtAbstractAnnotationViewModel anno in m_selectedAnnotationViewModels.Values)
                    {
                        // The answer becomes true as soon as one directly selected annotation
                        // fails IsLastEditedAnnotationEditor. An empty selection yields false.
                        // Either result is cached until the next dictionary change.
                        if (!CDtAnnotationUIUtility.IsLastEditedAnnotationEditor(anno))
                        {
                            ret = true;
                            break;
                        }
                    }

                    // 結果を保存
                    m_isLastEditedAnotherApplicationSelected = ret;
                }
                else
                {
                    ret = m_isLastEditedAnotherApplicationSelected.Value;
                }

                // グループの選択有無の確認
                if (!ret && i_includesGroup)
                {
                    // Group children are checked only when no direct annotation matched. The break
                    // leaves only the current group's loop, but later groups cannot undo the true
                    // result because nothing resets ret.
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            foreach (CDtAbstractAnnotationDrawingInfo childAnno in childInfoList)
                            {
                                if (!CDtAnnotationUIUtility.IsLastEditedAnnotationEditor(childAnno))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>線スタイル不明が選択されているかの取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsUnknownLineStyleSelected(bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // 結果があれば保存して以降は高速化を図る
                if (!m_isUnknownLineStyleSelected.HasValue)
                {
                    // This loop has no break, so every direct annotation is visited. The outcome
                    // is the same as stopping early: true when any LineType equals
                    // LineTypes.Unknown, false for an empty selection.
                    foreach (CDtAbstractAnnotationViewModel anno in m_selectedAnnotationViewModels.Values)
                    {
                        if (LineTypes.Unknown.Equals(anno.LineType))
                        {
                            ret = true;
                        }
                    }

                    m_isUnknownLineStyleSelected = ret;
                }
                else
                {
                    ret = m_isUnknownLineStyleSelected.Value;
                }

                // グループの選択有無の確認
                if (!ret && i_includesGroup)
                {
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            foreach (CDtAbstractAnnotationDrawingInfo anno in childInfoList)
                            {
                                // Children whose ShapeSettings is null are skipped and never count
                                // as having an unknown line style. Only the child's
                                // ShapeSettings.LineType is examined, not any property on the
                                // drawing info itself.
                                if (null != anno.ShapeSettings)
                                {
                                    if (LineTypes.Unknown.Equals(anno.ShapeSettings.LineType))
                                    {
                                        ret = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>線端種(いずれか)が不明な始点，終点含むグループが選択されているかの取得</summary>
        /// <param name="i_isIncludeLineStart">trueの場合，始点の線端種判定</param>
        /// <param name="i_isIncludeLineEnd">trueの場合，終点の線端種判定</param>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsUnknownLineEndTypeSelected(bool i_isIncludeLineStart, bool i_isIncludeLineEnd, bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}, {2}", i_isIncludeLineStart, i_isIncludeLineEnd, i_includesGroup);

                // 結果があれば保存して以降は高速化を図る
                if ((i_isIncludeLineStart && !m_isUnknownLineEndTypeStartSelected.HasValue) ||
                    (i_isIncludeLineEnd && !m_isUnknownLineEndTypeEndSelected.HasValue))
                {
                    // The scan runs when any requested end (start or end) has no cached answer
                    // yet. Each of the two caches is set to true only when an unknown end of that
                    // kind is actually seen. Both requested caches are written as false only when
                    // the whole scan found nothing.
                    foreach (CDtAbstractAnnotationViewModel anno in m_selectedAnnotationViewModels.Values)
                    {
                        switch (anno.AnnotationType)
                        {
                            case AnnotationTypes.Line:
                            case AnnotationTypes.Polyline:
                                CDtLineAnnotationViewModel lineViewModel = anno as CDtLineAnnotationViewModel;
                                if (null == lineViewModel)
                                {
                                    // A Line or Polyline that is not a CDtLineAnnotationViewModel
                                    // is skipped. The continue here moves on to the next
                                    // annotation of the foreach; it does not just leave the
                                    // switch.
                                    continue;
                                }

                                if (i_isIncludeLineStart)
                                {
                                    if (LineEndTypes.Unknown.Equals(lineViewModel.StartLineType))
                                    {
                                        ret = true;
                                        m_isUnknownLineEndTypeStartSelected = true;
                                        // When the start is unknown, the end check for the same
                                        // annotation is skipped. m_isUnknownLineEndTypeEndSelected
                                        // is therefore only set from annotations whose start end
                                        // did not already match.
                                        continue;
                                    }
                                }

                                if (i_isIncludeLineEnd)
                                {
                                    if (LineEndTypes.Unknown.Equals(lineViewModel.EndLineType))
                                    {
                                        ret = true;
                                        m_isUnknownLineEndTypeEndSelected = true;
                                    }
                                }
                                break;

                            // Text memos have only a start line end to inspect, so
                            // i_isIncludeLineEnd has no effect for them. A TextMemo view model
                            // that is not a CDtTextMemoAnnotationViewModel is ignored.
                            case AnnotationTypes.TextMemo:
                                if (i_isIncludeLineStart)
                                {
                                    CDtTextMemoAnnotationViewModel textMemoViewModel = anno as CDtTextMemoAnnotationViewModel;
                                    if (null != textMemoViewModel)
                                    {
                                        if (LineEndTypes.Unknown.Equals(textMemoViewModel.StartLineType))
                                        {
                                            ret = true;
                                            m_isUnknownLineEndTypeStartSelected = true;
                                        }
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                    }

                    // Caches are written as false only when nothing matched at all. If one kind of
                    // end matched, the cache for the other requested kind can still be null, and
                    // the next call asking for it scans again.
                    if (!ret)
                    {
                        if (i_isIncludeLineStart)
                        {
                            m_isUnknownLineEndTypeStartSelected = ret;
                        }

                        if (i_isIncludeLineEnd)
                        {
                            m_isUnknownLineEndTypeEndSelected = ret;
                        }
                    }
                }
                else
                {
                    // This branch is reached only when every requested end already has a cached
                    // value. The two HasValue checks then only filter out the end kinds that were
                    // not requested.
                    if (i_isIncludeLineStart && m_isUnknownLineEndTypeStartSelected.HasValue)
                    {
                        ret = m_isUnknownLineEndTypeStartSelected.Value;
                    }

                    if (i_isIncludeLineEnd && m_isUnknownLineEndTypeEndSelected.HasValue)
                    {
                        ret = m_isUnknownLineEndTypeEndSelected.Value;
                    }
                }

                // グループの選択有無の確認
                if (!ret && i_includesGroup)
                {
                    // Group children are checked through CDtLineAnnotationDrawingInfo and
                    // CDtTextMemoAnnotationDrawingInfo rather than through view models. Their
                    // result is never cached, so with i_includesGroup true this part repeats on
                    // each call that found nothing directly.
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            foreach (CDtAbstractAnnotationDrawingInfo anno in childInfoList)
                            {
                                switch (anno.AnnotationType)
                                {
                                    case AnnotationTypes.Line:
                                    case AnnotationTypes.Polyline:
                                        CDtLineAnnotationDrawingInfo lineAnno = anno as CDtLineAnnotationDrawingInfo;
                                        if (null == lineAnno)
                                        {
                                            // As in the direct scan, continue here moves on to the
                                            // next child drawing info. A Line or Polyline child of
                                            // another drawing-info type is simply ignored.
                                            continue;
                                        }

                                        if (i_isIncludeLineStart)
                                        {
                                            if (LineEndTypes.Unknown.Equals(lineAnno.StartLineType))
                                            {
                                                ret = true;
                                                continue;
                                            }
                                        }

                                        if (i_isIncludeLineEnd)
                                        {
                                            if (LineEndTypes.Unknown.Equals(lineAnno.EndLineType))
                                            {
                                                ret = true;
                                            }
                                        }
                                        break;


                                    case AnnotationTypes.TextMemo:
                                        if (i_isIncludeLineStart)
                                        {
                                            CDtTextMemoAnnotationDrawingInfo textMemoAnno = anno as CDtTextMemoAnnotationDrawingInfo;
                                            if (null != textMemoAnno)
                                            {
                                                if (LineEndTypes.Unknown.Equals(textMemoAnno.StartLineType))
                                                {
                                                    ret = true;
                                                }
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーションの選択有無の取得</summary>
        /// <param name="i_id">対象アノテーションの一意ID</param>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsAnnotationSelected(uint i_id, bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}", i_id, i_includesGroup);

                // A direct selection is found with one dictionary key lookup. The loop over
                // selected groups is only a fallback, for an ID that is selected as part of a
                // group rather than on its own.
                ret = m_selectedAnnotationViewModels.ContainsKey(i_id);

                // グループの選択有無の確認
                if (!ret && i_includesGroup)
                {
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<uint> idList = group.GetChildIDList();
                        // Each group's child ID list is searched with IndexOf, so the fallback
                        // grows with the number of grouped children. A group that returns a null
                        // ID list is treated as not containing the ID.
                        if ((null != idList) && (0 <= idList.IndexOf(i_id)))
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>グループの選択有無の取得</summary>
        /// <param name="i_id">対象アノテーションのグループ一意ID</param>
        /// <returns>選択有無</returns>
        internal bool IsGroupSelected(uint i_id)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_id);

                // Only the group dictionary is consulted. Selecting an annotation that lies inside
                // a group never adds the group here, because addSelectedDictionary only sets that
                // group's IsChildSelected if the group is already present.
                ret = m_selectedGroupViewModels.ContainsKey(i_id);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>グループ内の選択有無の取得</summary>
        /// <returns>選択有無</returns>
        internal bool IsGroupInnerSelect()
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The answer is true when any selected group has IsChildSelected set. That flag is
                // kept in step with the annotation dictionary by addSelectedDictionary,
                // removeSelectedAnnotationDictionary and clearSelectedAnnotationDictionary.
                foreach (CDtAnnotationGroupViewModel group in m_selectedGroupViewModels.Values)
                {
                    if (group.IsChildSelected)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>仮置き電子印鑑の選択有無の取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        internal bool IsTemporaryESealSelected(bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // GetSelectedAnnotations(false) copies the dictionary values into a new list. The
                // check below therefore works on a snapshot and would not be disturbed by
                // selection changes made during the Any call.
                IList<CDtAbstractAnnotationViewModel> currentAnnotations = GetSelectedAnnotations(false);
                if (null != currentAnnotations)
                {
                    // Direct selections are tested with
                    // CDtAnnotationStatusViewModel.IsTemporarySignatureAnnotation. Grouped
                    // children below are tested through CDtESealAnnotationDrawingInfo.IsTemporary
                    // instead, because the groups hold drawing infos rather than view models.
                    ret = currentAnnotations.Any(a => CDtAnnotationStatusViewModel.IsTemporarySignatureAnnotation(a));
                    if (1 < currentAnnotations.Count)
                    {
                        CDtDefines.LOGGER.LogWarning("仮置き電子印鑑が複数({0}個)の選択に含まれています.", currentAnnotations.Count);
                    }
                }

                if (!ret && i_includesGroup)
                {
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            foreach (CDtAbstractAnnotationDrawingInfo anno in childInfoList)
                            {
                                // Children that are not CDtESealAnnotationDrawingInfo are skipped.
                                // The first temporary one found ends that group's loop, and ret
                                // stays true for all remaining groups.
                                CDtESealAnnotationDrawingInfo eSealAnno = anno as CDtESealAnnotationDrawingInfo;
                                if (null != eSealAnno)
                                {
                                    if (eSealAnno.IsTemporary)
                                    {
                                        ret = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }
        /// <summary>お気に入りの登録できる状態かどうか</summary>
        /// <returns>登録できるかどうか</returns>
        /// <remarks>被覆線画像が選択中かの判定を実装していないため、被覆線画像選択中の場合お気に入りに登録できてしまう</remarks>
        internal bool CanRegisterFavorite()
        {
            // canRegister starts as true, so with no selected annotations, or a null list,
            // registration is allowed. The first annotation that fails a check sets it to false
            // and ends the loop.
            bool canRegister = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // 1つでもお気に入り登録できないアノテーションがあったらお気に入り登録できない様に調査
                IList<CDtAbstractAnnotationViewModel> annotations = GetSelectedAnnotations(true);
                if (null != annotations)
                {
                    // The list is built with i_includesGroup true. Group children arrive as new
                    // view models built from their drawing infos, so grouped annotations are
                    // judged by the same rotation and type rules as loose ones.
                    foreach (CDtAbstractAnnotationViewModel viewModel in annotations)
                    {
                        // Only whole multiples of 90 degrees count as unrotated. Example:
                        // RotateRatio 180 leaves remainder 0 and goes on to the type check, while
                        // 45 leaves 45 and blocks registration. The floating-point comparison is
                        // exact, so a value like 90.0001 counts as rotated.
                        if (0d == viewModel.RotateRatio % 90d)
                        {
                            //回転なしの場合は現行のお気に入り登録可能なアノテーションタイプ判定行う
                            canRegister = canRegisterFavoriteAnnotationType(viewModel);
                        }
                        else
                        {
                            //回転スタンプは非対応とする
                            canRegister = false;
                        }

                        //お気に入り登録不可能なアノテーションが見つかっていたら抜ける
                        if (!canRegister)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", canRegister);
            }

            return canRegister;
        }

        /// <summary>日付入りデフォルトの配置済み日付印の選択有無を取得</summary>
        /// <returns>選択有無</returns>
        internal bool HasDateDetailDefaultAnnotation()
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                foreach (CDtAbstractAnnotationViewModel anno in GetSelectedAnnotations(false))
                {
                    // Only DateStamp and the two text stamp types are examined, and only among
                    // directly selected annotations. Grouped children are not looked at. The first
                    // stamp whose HasDateDetailDefault is true ends the search.
                    if (anno.AnnotationType == AnnotationTypes.DateStamp || anno.AnnotationType == AnnotationTypes.HorizontalTextStampV410 || anno.AnnotationType == AnnotationTypes.VerticalTextStampV410)
                    {
                        CDtStampAnnotationViewModel stampVM = anno as CDtStampAnnotationViewModel;
                        if (stampVM.HasDateDetailDefault == true)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択アノテーション数の取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションを含める</param>
        /// <returns>アノテーション数</returns>
        /// <remarks>グループを考慮しない場合はDictionaryの数を数えるだけだが、
        /// グループを考慮する場合はグループ内にある個別選択状態のアノテーションを数取る必要がある。
        /// その場合はDictionary登録個別選択のアノテーションとグループ内選択済みのアノテーション数（グループ表示しているので）が一致していない可能性があるので、
        /// ダブリのない数え方にしている</remarks>
        internal int GetSelectedAnnotationCount(bool i_includesGroup)
        {
            int ret = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                ret = m_selectedAnnotationViewModels.Count;

                // グループの選択有無の取得
                if (i_includesGroup)
                {
                    // Group children already in the annotation dictionary are skipped so no
                    // annotation is counted twice. Example: two direct annotations, one of them
                    // inside selected group G, plus G with three children gives 2 + 2 = 4.
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<uint> childIDList = group.GetChildIDList();
                        foreach (uint annoID in childIDList)
                        {
                            if (!IsAnnotationSelected(annoID, false))
                            {
                                ret++;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択グループ数の取得</summary>
        /// <returns>グループ数</returns>
        internal int GetSelectedGroupCount()
        {
            int ret = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                ret = m_selectedGroupViewModels.Count;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択アノテーションID情報の取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>アノテーションID情報</returns>
        internal IList<uint> GetSelectedAnnotationIDList(bool i_includesGroup)
        {
            IList<uint> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // ToList produces a new list, so appending group child IDs below never touches the
                // dictionary. Directly selected IDs come first, followed by each selected group's
                // children that are not selected on their own.
                ret = m_selectedAnnotationViewModels.Keys.ToList<uint>();

                // グループの選択有無の取得
                if (i_includesGroup)
                {
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<uint> childIDList = group.GetChildIDList();
                        foreach (uint annoID in childIDList)
                        {
                            if (!IsAnnotationSelected(annoID, false))
                            {
                                ret.Add(annoID);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーションViewModelの取得</summary>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>ViewModelリスト</returns>
        internal IList<CDtAbstractAnnotationViewModel> GetSelectedAnnotations(bool i_includesGroup)
        {
            IList<CDtAbstractAnnotationViewModel> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_includesGroup);

                // The returned list mixes the view models stored in the dictionary with view
                // models freshly built from group children by CDtAnnotationDataCreator. The new
                // ones are not in the dictionary, so changing them does not change the selection.
                ret = m_selectedAnnotationViewModels.Values.ToList<CDtAbstractAnnotationViewModel>();

                // グループの選択有無の取得
                if (i_includesGroup)
                {
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            foreach (CDtAbstractAnnotationDrawingInfo anno in childInfoList)
                            {
                                if (!IsAnnotationSelected(anno.ID, false))
                                {
                                    // A child for which the creator returns null is left out. The
                                    // list can therefore hold fewer items than
                                    // GetSelectedAnnotationCount(true) reports for the same
                                    // selection.
                                    CDtAbstractAnnotationViewModel viewModel = CDtAnnotationDataCreator.CreateAnnotationViewModel(anno);
                                    if (null != viewModel)
                                    {
                                        ret.Add(viewModel);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>グループViewModelの取得</summary>
        /// <param name="i_exceptInnerSelect">trueの場合，グループ内の選択中アノテーションを含めないアノテーションの情報を含める</param>
        /// <returns>ViewModelリスト</returns>
        internal IList<CDtAnnotationGroupViewModel> GetSelectedGroups(bool i_exceptInnerSelect)
        {
            IList<CDtAnnotationGroupViewModel> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_exceptInnerSelect);

                // With i_exceptInnerSelect true, groups whose IsChildSelected flag is set are
                // dropped. Within this class only updateSelection's reservation path passes true;
                // every other caller here passes false and gets a copy of all selected groups.
                if (!i_exceptInnerSelect)
                {
                    ret = m_selectedGroupViewModels.Values.ToList<CDtAnnotationGroupViewModel>();
                }
                else
                {
                    ret = new System.Collections.Generic.List<CDtAnnotationGroupViewModel>();

                    foreach (CDtAnnotationGroupViewModel group in m_selectedGroupViewModels.Values)
                    {
                        if (!group.IsChildSelected)
                        {
                            ret.Add(group);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーションViewModel取得(IDからViewModelの実体を検索型)</summary>
        /// <param name="i_annotationID">アノテーションの一意ID</param>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションを含める</param>
        /// <returns>ViewModel</returns>
        internal CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModel(uint i_annotationID, bool i_includesGroup)
        {
            CDtAbstractAnnotationViewModel ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}", i_annotationID, i_includesGroup);

                ret = GetSelectedAnnotationViewModelFromID(i_annotationID);

                // When the ID is not selected directly, the lookup falls back to the drawing info
                // of a selected group's child. A new view model is built from it on each call, so
                // two calls for the same grouped ID return different instances.
                if ((null == ret) && i_includesGroup)
                {
                    CDtAbstractAnnotationDrawingInfo info = GetDrawingInfoInSelectedGroupViewModel(i_annotationID);
                    if (null != info)
                    {
                        ret = CDtAnnotationDataCreator.CreateAnnotationViewModel(info);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーションViewModel取得(IDからViewModelの実体を検索型)</summary>
        /// <param name="i_annotationID">アノテーションの一意ID</param>
        /// <returns>ViewModel</returns>
        internal CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModelFromID(uint i_annotationID)
        {
            CDtAbstractAnnotationViewModel ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_annotationID);

                // An ID that is not selected returns null instead of raising KeyNotFoundException.
                // Callers such as GetAnnotationSettings rely on this when the last selected ID is
                // no longer selected.
                if (m_selectedAnnotationViewModels.ContainsKey(i_annotationID))
                {
                    ret = m_selectedAnnotationViewModels[i_annotationID];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーショングループViewModel取得(グループIDからViewModelの実体を検索型)</summary>
        /// <param name="i_groupID">アノテーショングループの一意ID</param>
        /// <returns>ViewModel</returns>
        internal CDtAnnotationGroupViewModel GetSelectedGroupViewModelFromID(uint i_groupID)
        {
            CDtAnnotationGroupViewModel ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_groupID);

                if (m_selectedGroupViewModels.ContainsKey(i_groupID))
                {
                    ret = m_selectedGroupViewModels[i_groupID];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーショングループViewModel取得</summary>
        /// <param name="i_childID">アノテーションの一意ID(グループ内)</param>
        /// <returns>ViewModel</returns>
        internal CDtAnnotationGroupViewModel GetSelectedGroupViewModelFromChildID(uint i_childID)
        {
            CDtAnnotationGroupViewModel ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_childID);

                // The child is first found among the selected groups' drawing infos, and its
                // GroupInfo.ID then maps back to the group dictionary. An unknown child, or one
                // without GroupInfo, yields null.
                CDtAbstractAnnotationDrawingInfo info = GetDrawingInfoInSelectedGroupViewModel(i_childID);
                if ((null != info) && (null != info.GroupInfo))
                {
                    ret = GetSelectedGroupViewModelFromID(info.GroupInfo.ID);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択された描画情報リストに存在する情報の検索</summary>
        /// <param name="i_annotationID">アノテーションの一意ID</param>
        /// <returns>対象描画情報</returns>
        internal CDtAbstractAnnotationDrawingInfo GetDrawingInfoInSelectedGroupViewModel(uint i_annotationID)
        {
            CDtAbstractAnnotationDrawingInfo ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_annotationID);

                foreach (CDtAnnotationGroupViewModel group in m_selectedGroupViewModels.Values)
                {
                    IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                    if (null != childInfoList)
                    {
                        // The break ends only the current group's loop, and the outer loop goes on
                        // through the remaining groups. An ID that is not a child of any selected
                        // group returns null.
                        foreach (CDtAbstractAnnotationDrawingInfo info in childInfoList)
                        {
                            if (i_annotationID.Equals(info.ID))
                            {
                                ret = info;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーションViewModel取得(登録順が確定された以降はIDからの検索より高速になるはず)</summary>
        /// <param name="i_index">0起算の登録順</param>
        /// <returns>ViewModel</returns>
        internal CDtAbstractAnnotationViewModel GetSelectedAnnotationViewModelFromIndex(int i_index)
        {
            CDtAbstractAnnotationViewModel ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_index);

                // ElementAt throws ArgumentOutOfRangeException for an index outside 0 to Count -
                // 1. The position follows the dictionary's enumeration order, which Dictionary
                // does not promise to match insertion order once entries have been removed.
                ret = m_selectedAnnotationViewModels.Values.ElementAt(i_index);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーションの選択されたリストの取得</summary>
        /// <returns>アノテーションの選択されたリスト</returns>
        internal IEnumerator<CDtAbstractAnnotationViewModel> GetAnnotationEnumerator()
        {
            IEnumerator<CDtAbstractAnnotationViewModel> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The enumerator reads the live dictionary rather than a copy. If the selection
                // changes while it is being used, its next MoveNext throws
                // InvalidOperationException, as any Dictionary value enumerator does.
                ret = m_selectedAnnotationViewModels.Values.GetEnumerator();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>PDF表示画面上ドローイング時の結果の取得</summary>
        /// <param name="i_drawingInfo">PDF操作によって変更する予定の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <returns>変更結果リスト</returns>
        internal IList<CDtSelectionResult> GetSelectionResult(CDtAbstractAnnotationDrawingInfo i_drawingInfo, DtGroupDrawingMode i_groupMode)
        {
            // The change list for one drawing info is built with the Adding rules, which never
            // deselect the target itself. The results are only computed here; neither dictionary
            // changes until a caller passes them to select.
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_drawingInfo);

                // 入力値チェック
                if (null == i_drawingInfo)
                {
                    ArgumentNullException ex = new System.ArgumentNullException("i_drawingInfo");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 描画情報に対して選択処理を行う
                ret = getSelectionResult(i_drawingInfo, i_groupMode, DtSelectionType.Adding, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択結果の取得</summary>
        /// <param name="i_drawingInfoList">描画情報のリスト</param>
        /// <param name="i_targetIndex">操作対象オブジェクトのindex</param>
        /// <param name="i_isDirectSelection">直接選択ツールを使用したかどうか</param>
        /// <param name="i_modifierKeys">修飾キーの状態フラグ</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果リスト</returns>
        internal IList<CDtSelectionResult> GetSelectionResult(IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, int i_targetIndex, bool i_isDirectSelection, ModifierKeys i_modifierKeys, bool i_isReserveOnly)
        {
            IList<CDtSelectionResult> ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument = {0}, {1}, {2}, {3}, {4}", i_drawingInfoList, i_targetIndex, i_isDirectSelection, i_modifierKeys, i_isReserveOnly);

                // 入力値チェック
                if (null == i_drawingInfoList)
                {
                    ArgumentNullException ex = new System.ArgumentNullException("i_drawingInfoList");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // An empty list is rejected separately from null, so the index check below always
                // has a valid range. Example: with Count 3 the accepted indexes are 0 to 2, and 3
                // or -1 raise ArgumentOutOfRangeException.
                if (0 >= i_drawingInfoList.Count)
                {
                    ArgumentException ex = new ArgumentException("i_drawingInfoListの長さが0です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                if (0 > i_targetIndex || i_drawingInfoList.Count <= i_targetIndex)
                {
                    ArgumentOutOfRangeException ex = new ArgumentOutOfRangeException("i_targetIndex");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                ret = new System.Collections.Generic.List<CDtSelectionResult>();

                CDtAbstractAnnotationDrawingInfo targetDrawingInfo = i_drawingInfoList[i_targetIndex];

                // A null entry at the target index gives an empty result list rather than an
                // exception. Callers such as SelectWithMouseClick then skip building view models
                // and raise no change event.
                if (null != targetDrawingInfo)
                {
                    // 選択対象となっている描画情報に対して選択処理を行う
                    bool isSingleSelectionRequest = i_isDirectSelection;
                    DtSelectionType selectionType = DtSelectionType.Single;

                    // 修飾キーの状態による処理分岐(Ctrlキーが優先)
                    if (ModifierKeys.Control.Equals(i_modifierKeys & ModifierKeys.Control))
                    {
                        // Control is tested before Shift, so holding both keys selects with the
                        // Reverse rules (toggle) rather than with the Adding rules. With neither
                        // key, the Single rules are used.
                        selectionType = DtSelectionType.Reverse;
                    }
                    else if (ModifierKeys.Shift.Equals(i_modifierKeys & ModifierKeys.Shift))
                    {
                        selectionType = DtSelectionType.Adding;
                    }
                    else
                    {
                        if (!isSingleSelectionRequest)
                        {
                            IDtTextEditableAnnotationDrawingInfo textEditableInfo = targetDrawingInfo as IDtTextEditableAnnotationDrawingInfo;
                            if ((null != textEditableInfo) && (true == textEditableInfo.IsHitTextEditArea))
                            {
                                isSingleSelectionRequest = true;
                            }
                        }

                        selectionType = DtSelectionType.Single;
                    }

                    // 直接選択以外の場合はグループ解除をする判定を行う
                    DtGroupDrawingMode groupMode = DtGroupDrawingMode.Group;
                    // The direct-selection tool works on the annotation itself with group mode
                    // None. Any other tool uses Group mode, where clicking a grouped annotation
                    // whose group is not yet selected selects only the enclosing group.
                    if (i_isDirectSelection)
                    {
                        groupMode = DtGroupDrawingMode.None;
                    }

                    ret = getSelectionResult(targetDrawingInfo, groupMode, selectionType, i_isReserveOnly);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>PDF表示画面上ドローイング時の結果の取得(グループ内選択無視版)</summary>
        /// <param name="i_drawingInfo">PDF操作によって変更する予定の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <returns>変更結果リスト</returns>
        internal IList<CDtSelectionResult> GetSelectionResultWithoutGroupInnerSelect(CDtAbstractAnnotationDrawingInfo i_drawingInfo, DtGroupDrawingMode i_groupMode)
        {
            // The AddingGroup rules are used here. They call the Adding rules with None mapped to
            // UI and add a Remove for a grouped target that is already directly selected.
            // selectList uses this overload for rectangle and page-wide selection.
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_drawingInfo);

                // 入力値チェック
                if (null == i_drawingInfo)
                {
                    ArgumentNullException ex = new System.ArgumentNullException("i_drawingInfo");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 描画情報に対して選択処理を行う
                ret = getSelectionResult(i_drawingInfo, i_groupMode, DtSelectionType.AddingGroup, false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }


        /// <summary>アノテーションの選択状態解除</summary>
        /// <param name="i_id">対象アノテーションの一意ID</param>
        internal void UnSelectAnnotation
            (uint i_id)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_id);

                // アノテーションの選択状態解除
                CDtSelectionResult unSelectResult = UnSelectAnnotationWithoutEvent(i_id);

                // The change event fires only when something was actually removed, but the
                // completion event below is raised on every call. That includes calls for an ID
                // that was not selected directly.
                if (null != unSelectResult)
                {
                    // イベントを発行
                    List<CDtSelectionResult> unSelectResults = new System.Collections.Generic.List<CDtSelectionResult>() { unSelectResult };
                    CDtSelectedAnnotationChangedEventArgs eventArgs =
                        new CDtSelectedAnnotationChangedEventArgs(unSelectResults, null, null, false, false);

                    this.OnSelectedAnnotationChanged(eventArgs);
                }

                // 領域情報更新イベントを呼び出し
                CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();
                // DtChangeSelectedEventCallRequest.None is always passed here. UnSelectAll, by
                // contrast, can request SynchronousForThumb when it actually cleared something and
                // its caller asked for it.
                completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null);

                this.OnAnnotationSelectionCompleted(completedEventArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>アノテーションの選択状態解除(イベント発行なし)</summary>
        /// <param name="i_id">対象アノテーションの一意ID</param>
        /// <returns>変更結果</returns>
        internal CDtSelectionResult UnSelectAnnotationWithoutEvent(uint i_id)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_id);

                // Only direct selections are considered. An ID that is selected solely through its
                // group is not removed, and null is returned.
                if (IsAnnotationSelected(i_id, false))
                {
                    // アノテーションの選択状態解除
                    ret = removeSelectedAnnotationDictionary(i_id, false);
                    if (null == ret)
                    {
                        // The key was just confirmed, so a null result means the stored view model
                        // is null or its ID differs from its key. Either case is raised as
                        // InvalidOperationException after being logged.
                        InvalidOperationException ex = new InvalidOperationException("選択解除失敗");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>グループ単位での選択状態の解除</summary>
        /// <param name="i_id">対象アノテーショングループの一意ID</param>
        internal void UnSelectGroup(uint i_id)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                                                   System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_id);

                // グループ単位での選択状態の解除
                CDtSelectionResult unSelectResult = UnSelectGroupWithoutEvent(i_id, false);

                if (null != unSelectResult)
                {
                    // イベントを発行
                    List<CDtSelectionResult> unSelectResults = new System.Collections.Generic.List<CDtSelectionResult>() { unSelectResult };
                    // true is passed in the position where select passes i_isAnnotationActive.
                    // UnSelectAnnotation and UnSelectAll pass false in the same position.
                    CDtSelectedAnnotationChangedEventArgs eventArgs =
                        new CDtSelectedAnnotationChangedEventArgs(unSelectResults, null, null, true, false);

                    this.OnSelectedAnnotationChanged(eventArgs);
                }

                // 領域情報更新イベントを呼び出し
                CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();
                completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null);

                this.OnAnnotationSelectionCompleted(completedEventArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                                                 System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>グループ単位での選択状態の解除(イベント発行なし)</summary>
        /// <param name="i_id">対象アノテーショングループの一意ID</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果</returns>
        internal CDtSelectionResult UnSelectGroupWithoutEvent(uint i_id, bool i_isReserveOnly)
        {
            // Child annotations of the group that are individually selected stay in the annotation
            // dictionary. Only the group entry is removed, or marked IsUnSelectReserved when
            // i_isReserveOnly is true.
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}", i_id, i_isReserveOnly);

                // アノテーションの選択状態解除
                ret = removeSelectedGroupDictionary(i_id, i_isReserveOnly);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>すべてのアノテーションの選択状態の解除</summary>
        /// <returns>変更結果</returns>
        internal CDtSelectionResult UnSelectAllAnnotation()
        {
            // A Reset result for annotations is returned even when nothing was selected, and no
            // event is raised. Every selected group's IsChildSelected flag is cleared as part of
            // the same call.
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // アノテーションの選択状態解除
                ret = clearSelectedAnnotationDictionary(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>すべてのグループの選択状態の解除</summary>
        /// <returns>変更結果</returns>
        internal CDtSelectionResult UnSelectAllGroup()
        {
            // Only the group dictionary is emptied and no event is raised. Directly selected
            // annotations stay selected, including ones that lie inside the removed groups.
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // グループの選択状態解除
                ret = clearSelectedGroupDictionary(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>すべての選択状態の解除</summary>
        /// <param name="i_isCallRequest">他の領域の全解除呼び出し要求有無</param>
        internal void UnSelectAll(bool i_isCallRequest)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}", i_isCallRequest);

                bool isCallRequest = i_isCallRequest;

                // 解除対象のアノテーション～ViewModelが無い時は処理終了
                if ((0 == this.GetSelectedAnnotationCount(false)) && (0 == this.GetSelectedGroupCount()))
                {
                    // With nothing selected, no change event is raised and the caller's request
                    // flag is dropped. Listeners then receive a completion event carrying None.
                    isCallRequest = false;
                }
                else
                {
                    // すべての選択状態解除
                    CDtSelectionResult unSelectResult = clearSelectedDictionary(false);

                    // イベントを発行
                    List<CDtSelectionResult> unSelectResults = new System.Collections.Generic.List<CDtSelectionResult>() { unSelectResult };
                    CDtSelectedAnnotationChangedEventArgs eventArgs =
                        new CDtSelectedAnnotationChangedEventArgs(unSelectResults, null, null, false, false);

                    this.OnSelectedAnnotationChanged(eventArgs);
                }

                // 領域情報更新イベントを呼び出し
                CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();

                if (isCallRequest)
                {
                    // SynchronousForThumb with the value true is sent only when both conditions
                    // hold: something was actually cleared, and the caller set i_isCallRequest.
                    completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.SynchronousForThumb, true);
                }
                else
                {
                    completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null);
                }

                this.OnAnnotationSelectionCompleted(completedEventArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>選択予約を現時点の状態に反映する</summary>
        /// <param name="i_isAnnotationActive">trueの場合，アノテーションのアクティブ状態に変更</param>
        /// <param name="i_raisePageListUpdateEvent">trueの場合、領域更新イベントを発火する</param>
        /// <returns>選択状態が変更された場合はtrue、変更がなかった場合はfalse</returns>
        internal bool ExecuteSelectionReservation(bool i_isAnnotationActive, bool i_raisePageListUpdateEvent)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1}", i_isAnnotationActive, i_raisePageListUpdateEvent);

                // アノテーションの選択状態解除
                IList<CDtAbstractAnnotationViewModel> currentAnns = GetSelectedAnnotations(false);
                // currentAnns is a copy, so UnSelectAnnotation can remove entries from the
                // dictionary while this loop runs. Each such removal raises its own change event
                // and completion event.
                foreach (CDtAbstractAnnotationViewModel currentAnn in currentAnns)
                {
                    if (currentAnn.IsUnSelectReserved)
                    {
                        UnSelectAnnotation(currentAnn.ID);
                        ret = true;
                    }
                }

                // 選択予約をしていない
                bool hasReservation = false;

                // グループ解除
                IList<CDtAnnotationGroupViewModel> currentGroups = GetSelectedGroups(false);
                // Groups marked for removal are processed after the annotations, again over a
                // copied list. UnSelectGroup raises its own events for each group it removes.
                foreach (CDtAnnotationGroupViewModel curGroup in currentGroups)
                {
                    if (curGroup.IsUnSelectReserved)
                    {
                        UnSelectGroup(curGroup.ID);
                        ret = true;
                    }
                }

                // 選択が解除されている全領域に対して、個別に選択予約状態のアノテーションについて選択してイベント発行する
                uint currentAnnotationID = 0;
                // The remaining selected groups are asked for child IDs that updateSelection
                // recorded through ReserveSelection. Each child still found is selected with group
                // mode None, that is as an individual annotation inside a group that stays
                // selected.
                foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                {
                    IList<uint> reservationIDList = group.GetSelectionReservationIDList();
                    if (0 < reservationIDList.Count)
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = group.GetChildDrawingInfoList();

                        foreach (uint reservationID in reservationIDList)
                        {
                            // A reserved ID that is no longer a child of the group yields null
                            // here and is skipped without error.
                            CDtAbstractAnnotationDrawingInfo foundInfo = group.GetChildDrawingInfo(reservationID);

                            if (null != foundInfo)
                            {
                                IList<CDtSelectionResult> selectionResultList = GetSelectionResult(foundInfo, DtGroupDrawingMode.None);

                                IList<CDtAbstractAnnotationViewModel> annotationViewModelList = null;
                                IList<CDtAnnotationGroupViewModel> groupViewModelList = null;
                                if ((null != selectionResultList) && (0 < selectionResultList.Count))
                                {
                                    annotationViewModelList = createAnnotationViewModel(selectionResultList, drawingInfoList);
                                    // currentAnnotationID ends up as the first ID of the first
                                    // result produced for the last reserved child processed. It is
                                    // passed to the single completion event raised after the loop.
                                    currentAnnotationID = selectionResultList.FirstOrDefault<CDtSelectionResult>().IDList.FirstOrDefault<uint>();
                                }

                                // groupViewModelList stays null here, so any Add result aimed at a
                                // group registers nothing in updateSelection. Only annotation view
                                // models are added.
                                this.select(selectionResultList, annotationViewModelList, groupViewModelList, i_isAnnotationActive, null);

                                ret = true;
                                hasReservation = true;
                            }
                        }

                        // Reservations are cleared group by group once processed, so a second call
                        // does not select the same children again.
                        group.ClearSelectionReservation();
                    }
                }

                // 領域情報更新イベントを呼び出し（選択状態が変更されている時だけイベント発火）
                if (hasReservation)
                {
                    // Only selection driven by reservations raises this completion event. The
                    // removals above have already raised their own completion events through
                    // UnSelectAnnotation and UnSelectGroup.
                    CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();
                    completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null, i_isAnnotationActive, null, currentAnnotationID);

                    this.OnAnnotationSelectionCompleted(completedEventArgs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択されたアノテーション情報リスト内から，クリックされた位置にあるアノテーションの選択状態にする</summary>
        /// <param name="i_drawingInfoList">描画情報のリスト</param>
        /// <param name="i_modifierKeys">修飾キーの状態フラグ</param>
        /// <param name="i_isDirectSelection">直接選択ツールを使用したかどうか</param>
        /// <param name="i_isImmediately">即座に選択状態に確定する場合：true / 選択されている領域のみ選択状態に変更したり、マウスクリック時にグループ全体を選択領域にする場合：false</param>
        /// <returns>生成したSelectionResultリスト</returns>
        internal IList<CDtSelectionResult> SelectWithMouseClick(IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, ModifierKeys i_modifierKeys, bool i_isDirectSelection, bool i_isImmediately)
        {
            IList<CDtSelectionResult> ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}, {2}, {3}", i_drawingInfoList, i_modifierKeys, i_isDirectSelection, i_isImmediately);

                // 入力値チェック
                if (null == i_drawingInfoList)
                {
                    ArgumentNullException ex = new System.ArgumentNullException("i_drawingInfoList");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 優先度の高い領域(グループに入っていない領域)を検索
                int highestOrderIndex = 0;
                // The first entry that is either outside any group or in a group whose
                // GroupInfo.Selected is set wins. If none qualifies, the index stays 0. Example:
                // [grouped and unselected, loose] gives 1, while [grouped and unselected] alone
                // gives 0.
                for (int i = 0; i < i_drawingInfoList.Count; i++)
                {
                    CDtAbstractAnnotationDrawingInfo drawingInfo = i_drawingInfoList[i];
                    if (null != drawingInfo.GroupInfo)
                    {
                        if (drawingInfo.GroupInfo.Selected)
                        {
                            highestOrderIndex = i;
                            break;
                        }
                    }
                    else
                    {
                        highestOrderIndex = i;
                        break;
                    }
                }

                // 選択処理
                if (0 <= highestOrderIndex)
                {
                    // !i_isImmediately becomes the reserve-only flag, so a non-immediate click
                    // only marks changes as pending wherever the rule methods allow it. An empty
                    // list leaves the index at 0, and GetSelectionResult then throws
                    // ArgumentException.
                    ret = GetSelectionResult(i_drawingInfoList, highestOrderIndex, i_isDirectSelection, i_modifierKeys, !i_isImmediately);
                }

                // SelectionResultを元に生成したViewModelのリストを選択状態にする(各領域と、領域に紐づくアノテーションのViewModel)
                IList<CDtAbstractAnnotationViewModel> annotationViewModelList = null;
                IList<CDtAnnotationGroupViewModel> groupViewModelList = null;
                if ((null != ret) && (0 < ret.Count))
                {
                    annotationViewModelList = createAnnotationViewModel(ret, i_drawingInfoList);
                    groupViewModelList = createGroupViewModel(ret, i_drawingInfoList);
                }

                // select runs only when both lists were built, which happens when at least one
                // result exists. An empty result list means no dictionary change and no event.
                if ((null != annotationViewModelList) && (null != groupViewModelList))
                {
                    select(ret, annotationViewModelList, groupViewModelList, true, null);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>描画情報リストのアノテーションを選択状態にする</summary>
        /// <param name="i_drawingInfoList">描画情報のリスト</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <param name="i_isIndividualSelectStateInGroupInfoValid">assetしているスタンプか</param>
        /// <param name="i_raiseCompletedEvent">trueの場合，イベントを発行する</param>
        /// <param name="i_isAnnotationActive">trueの場合，アノテーションのアクティブ状態に変更</param>
        /// <param name="i_isPopupActive">trueの場合，ポップアップメニューを開いており、領域情報更新イベント通知元の「領域全更新メソッド呼び出し有無フラグ取得」にfalseを返却する。nullの場合はポップアップメニューかどうかを判定しない。</param>
        /// <param name="i_targetAnnotationID">選択したアノテーションのアノテーションID nullの場合、アノテーションIDは更新しない。</param>
        /// <param name="i_isSelectedChangeCallRequest">trueの場合，領域情報最新化処理の完了後にページ領域情報最新化メソッドの呼び出し要求をする</param>
        /// <returns>選択処理が成功した場合：true / 選択処理が失敗した場合：false</returns>
        internal bool Select(IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, DtGroupDrawingMode i_groupMode,
                             bool i_isIndividualSelectStateInGroupInfoValid, bool i_raiseCompletedEvent, bool i_isAnnotationActive,
                             bool? i_isPopupActive, uint? i_targetAnnotationID,
                             bool i_isSelectedChangeCallRequest)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                                                   i_drawingInfoList, i_groupMode, i_isIndividualSelectStateInGroupInfoValid, i_raiseCompletedEvent, i_isAnnotationActive, i_isPopupActive, i_isSelectedChangeCallRequest);

                // 入力値チェック
                if (null == i_drawingInfoList)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_drawingInfoList");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 選択されたアノテーションのリストの数だけ処理を行う
                foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in i_drawingInfoList)
                {
                    DtGroupDrawingMode annotationGroupMode = i_groupMode;
                    // With this flag set, each item's GroupInfo.Selected overrides the requested
                    // mode. Group or GroupInnerSelect becomes None for an individually selected
                    // child, and None becomes UI for a child that is not. An item without
                    // GroupInfo counts as not individually selected.
                    if (i_isIndividualSelectStateInGroupInfoValid)
                    {
                        bool isIndividualSelect = false;
                        if (null != drawingInfo.GroupInfo)
                        {
                            isIndividualSelect = drawingInfo.GroupInfo.Selected;
                        }

                        switch (annotationGroupMode)
                        {
                            case DtGroupDrawingMode.Group:
                            case DtGroupDrawingMode.GroupInnerSelect:
                                if (isIndividualSelect)
                                {
                                    annotationGroupMode = DtGroupDrawingMode.None;
                                }
                                break;
                            case DtGroupDrawingMode.None:
                                if (!isIndividualSelect)
                                {
                                    annotationGroupMode = DtGroupDrawingMode.UI;
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // 選択処理
                    IList<CDtSelectionResult> selectResults = this.GetSelectionResult(drawingInfo, annotationGroupMode);

                    // For a non-null item this call always returns a list, so ret becomes true
                    // after the first item even when its result list is empty.
                    if (null != selectResults)
                    {
                        // 選択結果のリストを展開(同じIDが含まれているときは選択状態にしない)
                        IList<CDtAbstractAnnotationViewModel> annotationViewModelList = null;
                        IList<CDtAnnotationGroupViewModel> groupViewModelList = null;
                        if ((null != selectResults) && 0 < selectResults.Count)
                        {
                            // View models are built from the whole input list, not just this item.
                            // A group's Add result needs the group's children, and those may be
                            // other entries of the same list.
                            annotationViewModelList = createAnnotationViewModel(selectResults, i_drawingInfoList);
                            groupViewModelList = createGroupViewModel(selectResults, i_drawingInfoList);
                        }

                        // イベント引数にして渡して差分更新
                        this.select(selectResults, annotationViewModelList, groupViewModelList, i_isAnnotationActive, i_isPopupActive);

                        ret = true;
                    }
                }

                // 領域情報更新イベントを呼び出し
                if (i_raiseCompletedEvent)
                {
                    CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();
                    if (i_isSelectedChangeCallRequest)
                    {
                        // SynchronousForThumb is sent with false here. UnSelectAll and SelectRect
                        // send it with true when the selection ended up cleared.
                        completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.SynchronousForThumb, false, i_isAnnotationActive, i_isPopupActive, i_targetAnnotationID);
                    }
                    else
                    {
                        completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null, i_isAnnotationActive, i_isPopupActive, i_targetAnnotationID);
                    }

                    this.OnAnnotationSelectionCompleted(completedEventArgs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>指定範囲内のアノテーションを選択状態にする</summary>
        /// <param name="i_rect">選択するアノテーションが存在する範囲</param>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_editableDocument">編集可能Document判定</param>
        /// <param name="i_canHitAnnotation">アノテーションに当たり判定取得可能か</param>
        internal void SelectRect(Rect i_rect, int i_pageNumber, bool i_editableDocument, bool i_canHitAnnotation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_rect, i_pageNumber, i_editableDocument, i_canHitAnnotation);

                // 検索範囲内に表示しているアノテーションの情報を取得
                IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = m_pdfModelFacade.GetAnnotation(i_pageNumber, i_rect, i_editableDocument, i_canHitAnnotation);

                // 見開き表示や部分表示でCropBoxが横長になったり、左右ページがマージンやannotationによって重なって検索対象になる心配がある。
                // 表示しているページの情報をすべて合わせた情報を求めて、描画情報の矩形と交差する領域があるかを判定して、すべて選択状態にする
                Rect visiblePageRect = m_pdfModelFacade.GetCropBoxAddedRotatePx(i_pageNumber);

                // Only annotations whose own box, or whose group's box, intersects the page's
                // visible crop box are kept. Example: an item at X = -50 with Width 40 lies
                // outside a page that starts at 0, and it is kept only if its group's box reaches
                // into the page.
                IList<CDtAbstractAnnotationDrawingInfo> selectTargets = new List<CDtAbstractAnnotationDrawingInfo>();

                foreach (CDtAbstractAnnotationDrawingInfo info in drawingInfoList)
                {
                    // 領域情報の確認
                    Rect drawingRect = new Rect(info.X, info.Y, info.Width, info.Height);
                    // Rect.Intersect returns Rect.Empty only when the rectangles do not meet.
                    // Boxes whose edges merely touch produce a zero-size rectangle, which is not
                    // Empty, so such an annotation is still selected.
                    if (Rect.Intersect(visiblePageRect, drawingRect) != Rect.Empty)
                    {
                        selectTargets.Add(info);
                        continue;
                    }

                    // アノテーションが収まっているグループ領域の確認
                    if (null != info.GroupInfo)
                    {
                        Rect groupRect = new Rect(info.GroupInfo.X, info.GroupInfo.Y, info.GroupInfo.Width, info.GroupInfo.Height);

                        if (Rect.Intersect(visiblePageRect, groupRect) != Rect.Empty)
                        {
                            // アノテーションが収まっているグループ領域もリストに追加
                            selectTargets.Add(info);
                        }
                    }
                }

                // 描画情報内の領域を選択状態にする
                bool isCompleted = false;
                // selectTargets is always a list at this point. The count check skips selectList
                // when nothing intersects, and the completion event then carries None.
                if ((null != selectTargets) && (0 < selectTargets.Count))
                {
                    isCompleted = selectList(selectTargets);
                }

                // 領域情報更新イベントを呼び出し
                CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();

                if (isCompleted)
                {
                    //選択状態にしたとき、他領域全解除呼び出し要求フラグを同時にONにするのは、
                    //全解除呼び出し要求フラグがOFFになっているときはすでに他領域全解除をしている時だけなので、
                    //領域情報最新化処理を行うかどうかを表しているIsCompletedEventがOFFの時は間接的に解除フラグを表している。
                    // 領域情報最新化処理の完了後の呼び出し要求無しだと、選択アノテーションが存在しない状態と解除後の状態が区別できない
                    if (GetSelectedAnnotationCount(false) == 0 && GetSelectedGroupCount() == 0)
                    {
                        // This branch runs when selectList processed items but the selection is
                        // now empty. Listeners get SynchronousForThumb with true; otherwise they
                        // get false together with the active flag set.
                        completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.SynchronousForThumb, true);
                    }
                    else
                    {
                        completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.SynchronousForThumb, false, true, false, null);
                    }
                }
                else
                {
                    completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null);
                }

                this.OnAnnotationSelectionCompleted(completedEventArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>指定したページに含まれるすべてアノテーションを選択状態にする</summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="i_isEditableDocument">編集可能Document判定</param>
        /// <param name="i_canHitAnnotation">アノテーションに当たり判定取得可能か</param>
        internal void SelectAll(int i_pageNumber, bool i_isEditableDocument, bool i_canHitAnnotation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber, i_isEditableDocument, i_canHitAnnotation);

                // アノテーション一覧を取得する
                IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = m_pdfModelFacade.GetAnnotation(i_pageNumber, i_isEditableDocument, i_canHitAnnotation);

                // アノテーションを選択状態にする
                bool isCompleted = false;
                // An empty page, or a null list from the facade, gives no change events and a
                // completion event carrying None.
                if ((null != drawingInfoList) && (0 < drawingInfoList.Count))
                {
                    isCompleted = selectList(drawingInfoList);
                }

                // 領域情報更新イベントを呼び出し
                CDtAnnotationSelectionCompletedEventArgs completedEventArgs = new CDtAnnotationSelectionCompletedEventArgs();
                if (isCompleted)
                {
                    // Unlike SelectRect, the whole page list is selected without the crop-box
                    // filter. The completion event uses Synchronous with AnnotationTypes.Unknown
                    // as its value.
                    completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.Synchronous, AnnotationTypes.Unknown, true, false, null);
                }
                else
                {
                    completedEventArgs.SetProperty(DtChangeSelectedEventCallRequest.None, null);
                }

                this.OnAnnotationSelectionCompleted(completedEventArgs);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>最後に選択したアノテーションIDの設定</summary>
        /// <param name="i_id">対象アノテーションの一意ID</param>
        internal void SetLastSelectedAnnotationID(uint i_id)
        {
            // The ID is only stored here. GetAnnotationSettings reads it to pick the view model
            // for AdjustPreviewSettings, and nothing in this class updates it during selection.
            m_lastSelectedAnnotationID = i_id;
        }

        /// <summary>最後に選択したアノテーションIDの取得</summary>
        /// <returns>対象アノテーションの一意ID</returns>
        internal uint GetLastSelectedAnnotationID()
        {
            return m_lastSelectedAnnotationID;
        }

        /// <summary>選択アノテーションの共通プロパティを取得</summary>
        /// <param name="i_type">対象とする注釈の種類</param>
        /// <returns>共通プロパティ</returns>
        internal CDtAbstractAnnotationSettings GetAnnotationSettings(AnnotationTypes i_type)
        {
            CDtAbstractAnnotationSettings ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_type);

                // IsHack stays true for a single selection and for types without a multi-selection
                // check. At the end it decides whether AdjustPreviewSettings or
                // UnsetPreviewSettings runs.
                bool IsHack = true;

                // 対象アノテーションタイプのアノテーション情報を抽出
                IList<CDtAbstractAnnotationViewModel> annotations = GetSelectedAnnotations(false);
                if (null != annotations)
                {
                    // settingsList is a deferred query. The merge call and each Count() call below
                    // enumerate it again, calling GetAnnotationSettings(true) on every matching
                    // view model each time.
                    IEnumerable<CDtAbstractAnnotationSettings> settingsList = annotations.Where(a => a.AnnotationType.Equals(i_type)).Select(a => a.GetAnnotationSettings(true));

                    switch (i_type)
                    {
                        case AnnotationTypes.Line:
                        case AnnotationTypes.Polyline:
                            ret = CDtAnnotationSettingsMerger.MergeLineSettingsList(settingsList);
                            break;
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.Polygon:
                        case AnnotationTypes.MaskRectAngle:
                            ret = CDtAnnotationSettingsMerger.MergeRectangleSettingsList(settingsList);
                            break;
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.MaskEllipse:
                            ret = CDtAnnotationSettingsMerger.MergeEllipseSettingsList(settingsList);
                            break;
                        case AnnotationTypes.Ink:
                            ret = CDtAnnotationSettingsMerger.MergeInkSettingsList(settingsList);
                            break;
                        case AnnotationTypes.Text:
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.StickyNoteL:
                            ret = CDtAnnotationSettingsMerger.MergeTextSettingsList(settingsList);
                            break;
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.VerticalTextStampV410:
                            ret = CDtAnnotationSettingsMerger.MergeTextStampSettingsList(settingsList);

                            // 単独選択でない場合はプレビュー設定を解除する
                            if (1 < annotations.Count)
                            {
                                // Text stamps compare against annotations.Count, which counts
                                // every directly selected annotation of any type. Example: one
                                // horizontal text stamp plus one Line gives 2, so the preview
                                // settings are unset.
                                IsHack = false;
                            }

                            break;
                        case AnnotationTypes.DateStamp:
                            ret = CDtAnnotationSettingsMerger.MergeDateStampSettingsList(settingsList);

                            // 単独選択でない場合はプレビュー設定を解除する
                            if (1 < annotations.Count)
                            {
                                IsHack = false;
                            }

                            break;
                        case AnnotationTypes.ImageStamp:
                        case AnnotationTypes.Image:
                            // Image types compare against settingsList.Count(), which counts only
                            // annotations of the requested type. Example: one Image plus one Line
                            // gives 1, so the preview settings are kept.
                            ret = CDtAnnotationSettingsMerger.MergeImageSettingsList(settingsList);
                            // 単独選択でない場合はプレビュー設定を解除する
                            if (1 < settingsList.Count())
                            {
                                IsHack = false;
                            }

                            break;
                        case AnnotationTypes.TextMemo:
                            ret = CDtAnnotationSettingsMerger.MergeTextMemoSettingsList(settingsList);
                            break;
                        case AnnotationTypes.Signature:
                            ret = CDtAnnotationSettingsMerger.MergeSignatureSettingsList(settingsList);
                            // 単独選択でない場合はプレビュー設定を解除する
                            if (1 < settingsList.Count())
                            {
                                IsHack = false;
                            }
                            break;
                        case AnnotationTypes.Highlight:
                        case AnnotationTypes.Underline:
                        case AnnotationTypes.TextNote:
                        case AnnotationTypes.Strikethrough:
                            ret = CDtAnnotationSettingsMerger.MergeManuscriptTextSettingsList(settingsList);
                            break;
                        default:
                            // Types not listed leave ret null. That null is still passed to
                            // AdjustPreviewSettings or UnsetPreviewSettings below.
                            break;
                    }

                    // 単独選択時のみプレビュー設定を適用
                    if (IsHack)
                    {
                        // If the last selected ID is not in the annotation dictionary,
                        // GetSelectedAnnotationViewModelFromID returns null and
                        // AdjustPreviewSettings receives a null view model.
                        CDtAnnotationSettingsMerger.AdjustPreviewSettings(this.GetSelectedAnnotationViewModelFromID(m_lastSelectedAnnotationID), ret);
                    }
                    else
                    {
                        CDtAnnotationSettingsMerger.UnsetPreviewSettings(ret);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーショングループの子供情報を削除する</summary>
        /// <param name="i_groupViewModel">対象アノテーショングループViewModel</param>
        internal void RemoveAnnotationGroupMovingViews(CDtAnnotationGroupViewModel i_groupViewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_groupViewModel);

                // The group's child view models are cleared, but neither selection dictionary
                // changes. Only listeners are told, through the event below, that the child IDs
                // were removed.
                i_groupViewModel.SetChildViewModelList(null);

                // アノテーションの選択状態解除
                CDtSelectionResult removeAnnotationResult = new CDtSelectionResult();
                // ToList copies the child IDs, so the event carries its own list. The group's
                // later changes to its ID list do not alter the event.
                removeAnnotationResult.SetProperty(DtTargetType.Annotation, DtAnnotationSelectionChangedAction.Remove, i_groupViewModel.GetChildIDList().ToList());

                //  イベントを発行
                List<CDtSelectionResult> unSelectResults = new System.Collections.Generic.List<CDtSelectionResult>() { removeAnnotationResult };
                CDtSelectedAnnotationChangedEventArgs eventArgs = new CDtSelectedAnnotationChangedEventArgs(unSelectResults, null, null, true, false);

                if (null != eventArgs)
                {
                    this.OnSelectedAnnotationChanged(eventArgs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プロテクテッドメソッド

        /// <summary>選択状態変更イベント発行</summary>
        /// <param name="i_args">イベント引数</param>
        protected void OnSelectedAnnotationChanged(CDtSelectedAnnotationChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_args);

                // 入力値チェック
                if (null == i_args)
                {
                    ArgumentNullException ex = new System.ArgumentNullException("i_args");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // イベント発行
                if (null != SelectedAnnotationChanged)
                {
                    // Handlers run synchronously on the calling thread before this method returns.
                    // The caller's dictionaries have already been updated, so handlers see the new
                    // selection.
                    SelectedAnnotationChanged(this, i_args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>領域情報最新化完了イベント発行</summary>
        /// <param name="i_args">イベント引数</param>
        protected void OnAnnotationSelectionCompleted(CDtAnnotationSelectionCompletedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument = {0}", i_args);

                // 入力値チェック
                if (null == i_args)
                {
                    ArgumentNullException ex = new System.ArgumentNullException("i_args");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // イベント発行
                if (null != this.AnnotationSelectionCompleted)
                {
                    // As with the change event, handlers run synchronously. Having no subscribers
                    // is not an error; the call simply does nothing beyond logging.
                    this.AnnotationSelectionCompleted(this, i_args);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>アノテーション種類のグループ内の選択有無取得実体</summary>
        /// <param name="i_targetGroup">対象の種類区分</param>
        /// <param name="i_includesGroup">trueの場合，グループ済みのアノテーションの情報を含める</param>
        /// <returns>選択有無</returns>
        private bool isAnnotationTypeGroupSelected(DtAnnotationTypeGroup i_targetGroup, bool i_includesGroup)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}", i_targetGroup, i_includesGroup);
                foreach (CDtAbstractAnnotationViewModel anno in m_selectedAnnotationViewModels.Values)
                {
                    // ret is overwritten for each annotation until one matches, so it ends true
                    // only if some annotation belongs to i_targetGroup. With an empty dictionary
                    // it stays false.
                    ret = CDtSelectionManagerUtility.IsAnnotationTypeGroup(anno, i_targetGroup);

                    if (ret)
                    {
                        break;
                    }
                }

                // グループの選択有無の確認
                if (!ret && i_includesGroup)
                {
                    // Group children are checked only when no direct annotation matched. The break
                    // leaves just the current group, and ret stays true for the rest because the
                    // outer loop never resets it.
                    foreach (CDtAnnotationGroupViewModel group in GetSelectedGroups(false))
                    {
                        IList<CDtAbstractAnnotationDrawingInfo> childInfoList = group.GetChildDrawingInfoList();
                        if (null != childInfoList)
                        {
                            foreach (CDtAbstractAnnotationDrawingInfo childAnno in childInfoList)
                            {
                                ret = CDtSelectionManagerUtility.IsAnnotationTypeGroup(childAnno, i_targetGroup);
                                if (ret)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>キャッシュをクリアする</summary>
        private void clearSelectedCache()
        {
            // Every dictionary mutation calls this from its finally block, so even a change that
            // throws forces the next query to recompute. m_lastSelectedAnnotationID is not
            // touched.
            m_isAnnotationExpectESealSelected = null;
            m_isSameTypeSelected = null;
            m_isLastEditedAnotherApplicationSelected = null;
            m_isUnknownLineStyleSelected = null;
            m_isUnknownLineEndTypeStartSelected = null;
            m_isUnknownLineEndTypeEndSelected = null;
        }

        #region 選択変更

        /// <summary>選択変更状態のリストの取得</summary>
        /// <param name="i_drawingInfo">PDF操作によって変更する予定の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <param name="i_selectionType">単体・追加系の選択指定</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果リスト</returns>
        private IList<CDtSelectionResult> getSelectionResult(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo,
            DtGroupDrawingMode i_groupMode, DtSelectionType i_selectionType, bool i_isReserveOnly)
        {
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}, {2}, {3}", i_drawingInfo, i_groupMode, i_selectionType, i_isReserveOnly);

                ret = new System.Collections.Generic.List<CDtSelectionResult>();

                // A null drawing info gives an empty list instead of an exception. The public
                // wrappers reject null before getting here, and the list overload skips a null
                // target entry itself.
                if (null != i_drawingInfo)
                {
                    switch (i_selectionType)
                    {
                        // 新規選択時
                        case DtSelectionType.Adding:
                            ret = this.getSelectionResultOfAdding(i_drawingInfo, i_groupMode, i_isReserveOnly);
                            break;
                        // 選択状態のアノテーションが子孫含め対象のときはアノテーションの選択解除，対象外の場合は選択処理
                        case DtSelectionType.Reverse:
                            ret = this.getSelectionResultOfReverse(i_drawingInfo, i_groupMode, i_isReserveOnly);
                            break;
                        // 選択状態のグループ内選択が存在するときはグループ解除等する場合も領域が選択される可能性がある
                        case DtSelectionType.AddingGroup:
                            ret = this.getSelectionResultOfAddingGroup(i_drawingInfo, i_groupMode, i_isReserveOnly);
                            break;
                        // Single also serves as the fallback for any DtSelectionType value not
                        // matched above.
                        case DtSelectionType.Single:
                        default:
                            ret = this.getSelectionResultOfSingle(i_drawingInfo, i_groupMode, i_isReserveOnly);
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択動作が単体動作の場合の選択変更状態のリストの取得</summary>
        /// <param name="i_targetDrawingInfo">選択対象の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード：trueの場合，選択状態にあるグループを解除した状態にする</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果リスト</returns>
        private IList<CDtSelectionResult> getSelectionResultOfSingle(
            CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo, DtGroupDrawingMode i_groupMode, bool i_isReserveOnly)
        {
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}, {2}", i_targetDrawingInfo, i_groupMode, i_isReserveOnly);

                ret = new System.Collections.Generic.List<CDtSelectionResult>();

                // 選択済みアノテーションに含まれていない場合
                if (!this.IsAnnotationSelected(i_targetDrawingInfo.ID, false))
                {
                    // For a target that is not yet directly selected there are three cases. In an
                    // unselected group, everything is reset and the group is added. In a selected
                    // group, other selections are removed and the target is added unless the mode
                    // is UI. A loose target resets everything and is added.
                    bool createAddAnnotationResult = false;    // アノテーションを選択しているかどうか
                    bool createAddGroupReserve = false;    // 選択するアノテーションがグループであり、グループが選択リストに含まれているかどうか

                    // 新規選択するアノテーションが属しているグループが選択リストに含まれていない場合
                    if (null != i_targetDrawingInfo.GroupInfo)
                    {
                        if (!IsGroupSelected(i_targetDrawingInfo.GroupInfo.ID)) //アノテーションがグループールの中でグループのアノテーションとして選択しているか
                        {
                            // 選択要求のあったアノテーションが属しているグループを選択状態にする
                            CDtSelectionResult resetResult = new CDtSelectionResult();
                            // Reset targets both annotations and groups, so updateSelection clears
                            // both dictionaries before the Add results that follow. The results
                            // are applied in list order.
                            resetResult.SetProperty(DtTargetType.Annotation | DtTargetType.Group, DtAnnotationSelectionChangedAction.Reset, null);
                            ret.Add(resetResult);

                            CDtSelectionResult addGroupResult = createAddResult(false, i_targetDrawingInfo.GroupInfo.ID);
                            ret.Add(addGroupResult);

                            DtGroupDrawingMode drawingMode = DtGroupDrawingMode.None;
                            // Example: Group mode gives false, so the click selects only the
                            // enclosing group. None gives true, so both the group and the clicked
                            // annotation become selected.
                            createAddAnnotationResult = drawingMode.Equals(i_groupMode);
                        }
                        else
                        {
                            // 同じグループに所属する選択済みアノテーションのリストを作る
                            bool hasOtherAnno = false;
                            CDtAnnotationGroupViewModel groupViewModel = this.GetSelectedGroupViewModelFromID(i_targetDrawingInfo.GroupInfo.ID);
                            if (null != groupViewModel)
                            {
                                // hasOtherAnno records whether the group already has an
                                // individually selected child. Only when it has none may the
                                // annotation removal below become reserve-only.
                                hasOtherAnno = groupViewModel.IsChildSelected;
                            }

                            // 同じグループに所属しているスタンプを一緒に選択解除する
                            CDtSelectionResult removeAnno = createRemoveAllResult(true, i_targetDrawingInfo.ID);
                            if (null != removeAnno)
                            {
                                if (!hasOtherAnno)
                                {
                                    removeAnno.IsReserveOnly = i_isReserveOnly;
                                }

                                ret.Add(removeAnno);
                            }

                            // グループ領域をグループ外で選択している場合
                            CDtSelectionResult removeGroup = null;
                            if (null != i_targetDrawingInfo.GroupInfo)
                            {
                                // Every selected group except the target's own is removed, so the
                                // clicked group stays selected.
                                removeGroup = createRemoveAllResult(false, i_targetDrawingInfo.GroupInfo.ID);
                                if (null != removeGroup)
                                {
                                    removeGroup.IsReserveOnly = i_isReserveOnly;
                                    ret.Add(removeGroup);
                                }
                            }

                            // 新規選択するアノテーションの領域選択状態が確定のとき
                            DtGroupDrawingMode drawingMode = DtGroupDrawingMode.UI;
                            if (!drawingMode.Equals(i_groupMode))
                            {
                                createAddAnnotationResult = true;

                                // The add becomes reserve-only only when the caller asked for
                                // reservation and the group has no individually selected child.
                                // updateSelection then records it through ReserveSelection instead
                                // of adding it.
                                if (i_isReserveOnly && !hasOtherAnno)
                                {
                                    createAddGroupReserve = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // 選択状態のアノテーションを含んでいる全てのグループについて、グループ以外で選択状態になっているものは解除する
                        CDtSelectionResult resetResult = new CDtSelectionResult();
                        resetResult.SetProperty(DtTargetType.Annotation | DtTargetType.Group, DtAnnotationSelectionChangedAction.Reset, null);
                        ret.Add(resetResult);

                        // A loose target always follows the Reset and is added directly. This
                        // holds whatever the group mode, since that mode only matters for grouped
                        // targets.
                        createAddAnnotationResult = true;
                    }

                    if (createAddAnnotationResult)
                    {
                        // 選択要求のあったアノテーションを選択状態にする
                        CDtSelectionResult addAnnoResult = createAddResult(true, i_targetDrawingInfo.ID);
                        if (createAddGroupReserve)
                        {
                            addAnnoResult.IsReserveOnly = i_isReserveOnly;
                        }

                        ret.Add(addAnnoResult);
                    }
                }
                else
                {
                    // 同じグループに所属しているスタンプを一緒に選択解除する
                    CDtSelectionResult removeAnno = createRemoveAllResult(true, i_targetDrawingInfo.ID);
                    if (null != removeAnno)
                    {
                        removeAnno.IsReserveOnly = i_isReserveOnly;
                        ret.Add(removeAnno);
                    }

                    // グループ領域をグループ外で選択している場合
                    uint expectGroupID = 0;
                    if (null != i_targetDrawingInfo.GroupInfo)
                    {
                        expectGroupID = i_targetDrawingInfo.GroupInfo.ID;
                    }

                    // Every selected group except the target's own is removed. With no GroupInfo,
                    // expectGroupID stays 0, and each selected group whose ID differs from 0 is
                    // removed.
                    CDtSelectionResult removeGroup = createRemoveAllResult(false, expectGroupID);
                    if (null != removeGroup)
                    {
                        removeGroup.IsReserveOnly = i_isReserveOnly;
                        ret.Add(removeGroup);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択動作が選択状態反転動作の場合の選択変更状態のリストの取得</summary>
        /// <param name="i_targetDrawingInfo">選択対象の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果リスト</returns>
        private IList<CDtSelectionResult> getSelectionResultOfReverse(CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo, DtGroupDrawingMode i_groupMode, bool i_isReserveOnly)
        {
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    "Argument = {0}, {1}, {2}", i_targetDrawingInfo, i_groupMode, i_isReserveOnly);

                ret = new System.Collections.Generic.List<CDtSelectionResult>();

                // 選択済みアノテーションに含まれていない場合
                if (!this.IsAnnotationSelected(i_targetDrawingInfo.ID, false))
                {
                    bool createAddAnnotationResult = false;    // アノテーションを選択しているかどうか
                    bool createAddGroupReserve = false;    // 選択するアノテーションがグループであり、グループが選択リストに含まれているかどうか

                    // 新規選択するアノテーションが属しているグループが選択リストに含まれていない場合
                    if (null != i_targetDrawingInfo.GroupInfo)
                    {
                        if (!IsGroupSelected(i_targetDrawingInfo.GroupInfo.ID))
                        {
                            // グループ外に存在するアノテーションの選択状態を解除する
                            CDtSelectionResult removeAnnotationNotBelongsToGroup = createRemoveResultOfAnnotationBelongsToGroup();
                            // The helper returns a Remove for every directly selected annotation
                            // whose BelongsToGroup is true, or null when there is none. Directly
                            // selected loose annotations stay selected.
                            if (null != removeAnnotationNotBelongsToGroup)
                            {
                                ret.Add(removeAnnotationNotBelongsToGroup);
                            }

                            // 選択要求のあったアノテーションが属しているグループを選択状態にする
                            CDtSelectionResult addGroupResult = createAddResult(false, i_targetDrawingInfo.GroupInfo.ID);
                            ret.Add(addGroupResult);

                            DtGroupDrawingMode drawingMode = DtGroupDrawingMode.None;
                            createAddAnnotationResult = drawingMode.Equals(i_groupMode);

                            // 選択グループが複数存在している場合はグループ選択は単体状況
                            if (0 < GetSelectedGroupCount())
                            {
                                // The annotation itself is added only in mode None, and only when
                                // no group was selected before this call. With any group already
                                // selected, a Ctrl-click on a grouped annotation adds just its
                                // group.
                                createAddAnnotationResult = false;
                            }
                        }
                        else
                        {
                            // グループが選択済みで、対象アノテーション1件のみ選択済みの場合(個別選択含む)
                            if ((1 == GetSelectedGroupCount())
                                && (0 == GetSelectedAnnotationCount(false) || IsGroupInnerSelect()))
                            {
                                // オプションからのグループ表示設定の場合は、イベント直前の動作がOptionAnnotation即時操作
                                // 追加選択している必要はない。選択状態が反転するときは追加する必要なし
                                // Group表示。Group未選択で１件選択済みの動作で、かつ選択対象がGroupに入ってないアノテーションのときは、
                                // ポップアップメニュー状態。右クリックのみ選択状態を変更しない
                                DtGroupDrawingMode drawingMode = DtGroupDrawingMode.UI;
                                // Reached when the target's group is the only selected group and
                                // either no annotation is directly selected or some selected group
                                // has a selected child. The target is then toggled on unless the
                                // mode is UI.
                                if (!drawingMode.Equals(i_groupMode))
                                {
                                    createAddAnnotationResult = true;

                                    // グループ内で選択予約状態のアノテーションがあれば、選択が解除された直後に選択予約状態になる
                                    if (i_isReserveOnly)
                                    {
                                        CDtAnnotationGroupViewModel group = GetSelectedGroupViewModelFromID(i_targetDrawingInfo.GroupInfo.ID);
                                        if ((null != group) && !group.IsChildSelected)
                                        {
                                            createAddGroupReserve = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // 同じグループに所属しているスタンプ選択解除をする
                                CDtSelectionResult removeAnnotation = createRemoveResult(false, i_targetDrawingInfo.GroupInfo.ID);
                                // Otherwise the target's group itself is toggled off, as a Remove
                                // aimed at the group rather than the annotation. It is marked
                                // reserve-only when the caller asked for reservation.
                                removeAnnotation.IsReserveOnly = i_isReserveOnly;
                                ret.Add(removeAnnotation);
                            }
                        }
                    }
                    else
                    {
                        // グループ外に存在するアノテーションの選択状態を解除する
                        CDtSelectionResult removeAnnotationNotBelongsToGroup = createRemoveResultOfAnnotationBelongsToGroup();
                        if (null != removeAnnotationNotBelongsToGroup)
                        {
                            ret.Add(removeAnnotationNotBelongsToGroup);
                        }

                        // A loose target is toggled on after grouped annotations are removed.
                        // Other loose selections are kept, unlike in the Single rules.
                        createAddAnnotationResult = true;
                    }

                    if (createAddAnnotationResult)
                    {
                        // 選択要求のあったアノテーションを選択状態にする
                        CDtSelectionResult addAnnoResult = createAddResult(true, i_targetDrawingInfo.ID);
                        if (createAddGroupReserve)
                        {
                            addAnnoResult.IsReserveOnly = i_isReserveOnly;
                        }

                        ret.Add(addAnnoResult);
                    }
                }
                else
                {
                    // 選択要求のあったアノテーションの選択状態を解除する
                    CDtSelectionResult removeAnno = createRemoveResult(true, i_targetDrawingInfo.ID);
                    // An already selected target is toggled off alone, optionally as a
                    // reservation. All other annotations and groups are left as they are.
                    removeAnno.IsReserveOnly = i_isReserveOnly;
                    ret.Add(removeAnno);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択動作が追加選択の場合の選択変更状態のリストの取得</summary>
        /// <param name="i_targetDrawingInfo">選択対象の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果リスト</returns>
        private IList<CDtSelectionResult> getSelectionResultOfAdding(CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo, DtGroupDrawingMode i_groupMode, bool i_isReserveOnly)
        {
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}, {2}", i_targetDrawingInfo, i_groupMode, i_isReserveOnly);

                // A target that is already directly selected gives an empty list, so a Shift-click
                // never deselects. Apart from that, unselected targets follow the same branches as
                // the Reverse rules.
                ret = new System.Collections.Generic.List<CDtSelectionResult>();

                // 選択済みアノテーションに含まれていない場合
                if (!this.IsAnnotationSelected(i_targetDrawingInfo.ID, false))
                {
                    // 書き込むフラグを初期化
                    bool createAnnoResult = false;    // 書き込みすることが確定かどうか
                    bool createAddGroupReserve = false;    // 選択するアノテーションがグループであり、グループが選択リストに含まれているかどうか

                    // 新規選択するアノテーションが属しているグループが選択リストに含まれていない場合
                    if (null != i_targetDrawingInfo.GroupInfo)
                    {
                        if (!IsGroupSelected(i_targetDrawingInfo.GroupInfo.ID))
                        {
                            // グループ外に存在するアノテーションの選択状態を解除する
                            CDtSelectionResult removeAnnotationNotBelongsToGroup = createRemoveResultOfAnnotationBelongsToGroup();
                            if (null != removeAnnotationNotBelongsToGroup)
                            {
                                ret.Add(removeAnnotationNotBelongsToGroup);
                            }

                            // 選択要求のあったアノテーションが属しているグループを選択状態にする
                            CDtSelectionResult addGroupResult = createAddResult(false, i_targetDrawingInfo.GroupInfo.ID);
                            ret.Add(addGroupResult);

                            DtGroupDrawingMode drawingMode = DtGroupDrawingMode.None;
                            createAnnoResult = drawingMode.Equals(i_groupMode);

                            // 選択グループが複数存在している場合はグループ選択は単体状況
                            if (0 < GetSelectedGroupCount())
                            {
                                createAnnoResult = false;
                            }
                        }
                        else
                        {
                            // グループが選択済みで、対象グループが1件選択済みの場合
                            if ((1 == GetSelectedGroupCount())
                            // 追加選択の場合は選択されているアノテーションが０でなければならない
                            && (0 == GetSelectedAnnotationCount(false) || IsGroupInnerSelect()))
                            {
                                // オプションからのグループ表示設定の場合は、イベント直前の動作がOptionAnnotation即時操作
                                // 追加選択している必要はない
                                DtGroupDrawingMode drawingMode = DtGroupDrawingMode.UI;
                                // Unlike the Reverse rules, nothing is removed when this
                                // single-group condition fails, so the list then holds no entry
                                // for the target. The target is added unless the mode is UI.
                                if (!drawingMode.Equals(i_groupMode))
                                {
                                    createAnnoResult = true;

                                    // グループ内で選択予約状態のアノテーションがあれば、選択が解除された直後に選択予約状態になる
                                    if (i_isReserveOnly)
                                    {
                                        CDtAnnotationGroupViewModel group = GetSelectedGroupViewModelFromID(i_targetDrawingInfo.GroupInfo.ID);
                                        if ((null != group) && !group.IsChildSelected)
                                        {
                                            createAddGroupReserve = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // グループ外に存在するアノテーションの選択状態を解除する
                        CDtSelectionResult removeAnnotationNotBelongsToGroup = createRemoveResultOfAnnotationBelongsToGroup();
                        if (null != removeAnnotationNotBelongsToGroup)
                        {
                            ret.Add(removeAnnotationNotBelongsToGroup);
                        }

                        createAnnoResult = true;
                    }

                    if (createAnnoResult)
                    {
                        // 選択要求のあったアノテーションを選択状態にする
                        CDtSelectionResult addAnnoResult = createAddResult(true, i_targetDrawingInfo.ID);
                        if (createAddGroupReserve)
                        {
                            addAnnoResult.IsReserveOnly = i_isReserveOnly;
                        }

                        ret.Add(addAnnoResult);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択動作が追加選択(グループ内選択無視版)の場合の選択変更状態のリストの取得</summary>
        /// <param name="i_targetDrawingInfo">選択対象の描画情報</param>
        /// <param name="i_groupMode">アノテーショングループ変更モード</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果リスト</returns>
        private IList<CDtSelectionResult> getSelectionResultOfAddingGroup(CDtAbstractAnnotationDrawingInfo i_targetDrawingInfo, DtGroupDrawingMode i_groupMode, bool i_isReserveOnly)
        {
            IList<CDtSelectionResult> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}, {2}", i_targetDrawingInfo, i_groupMode, i_isReserveOnly);

                DtGroupDrawingMode defGroupMode = i_groupMode;
                // None is mapped to UI so that the Adding rules never add a grouped target on its
                // own. Under UI, the already-selected-group branch skips the add, and the
                // unselected-group branch adds only the group. Group and GroupInnerSelect pass
                // through unchanged.
                if (DtGroupDrawingMode.None.Equals(defGroupMode))
                {
                    defGroupMode = DtGroupDrawingMode.UI;
                }

                ret = getSelectionResultOfAdding(i_targetDrawingInfo, defGroupMode, i_isReserveOnly);

                if (null == ret)
                {
                    ret = new System.Collections.Generic.List<CDtSelectionResult>();
                }

                // アノテーションが選択状態にある場合、選択状態を解除する(グループ内アノテーションのみ)
                if (IsAnnotationSelected(i_targetDrawingInfo.ID, false))
                {
                    if (null != i_targetDrawingInfo.GroupInfo)
                    {
                        // A grouped target that is directly selected gets a Remove after the
                        // Adding results. Rectangle and page selection thus turn individual child
                        // selections back into plain group membership. A selected loose target is
                        // left as is.
                        ret.Add(createRemoveResult(true, i_targetDrawingInfo.ID));
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #region 選択結果生成

        /// <summary>選択追加の結果の作成</summary>
        /// <param name="i_isAnnotation">アノテーションであればtrue，グループであればfalse</param>
        /// <param name="i_id">アノテーションID</param>
        /// <returns>生成結果</returns>
        private CDtSelectionResult createAddResult(bool i_isAnnotation, uint i_id)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}", i_isAnnotation, i_id);

                // Produces a one-ID Add result aimed at either the annotation dictionary or the
                // group dictionary. IsReserveOnly is left at its default, and callers set it when
                // needed.
                ret = new CDtSelectionResult();

                DtTargetType targetType = DtTargetType.None;

                if (i_isAnnotation)
                {
                    targetType = DtTargetType.Annotation;
                }
                else
                {
                    targetType = DtTargetType.Group;
                }

                ret.SetProperty(targetType, DtAnnotationSelectionChangedAction.Add, new List<uint>() { i_id });
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択解除の結果の作成</summary>
        /// <param name="i_isAnnotation">アノテーションであればtrue，グループであればfalse</param>
        /// <param name="i_id">アノテーションID</param>
        /// <returns>生成結果</returns>
        private CDtSelectionResult createRemoveResult(bool i_isAnnotation, uint i_id)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}", i_isAnnotation, i_id);

                // Produces a one-ID Remove result. Unlike the createRemoveAllResult overload, it
                // is returned even when the ID is not selected, so callers add it without a null
                // check.
                ret = new CDtSelectionResult();

                DtTargetType targetType = DtTargetType.None;

                if (i_isAnnotation)
                {
                    targetType = DtTargetType.Annotation;
                }
                else
                {
                    targetType = DtTargetType.Group;
                }

                ret.SetProperty(targetType, DtAnnotationSelectionChangedAction.Remove, new List<uint>() { i_id });
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>アノテーショングループに属するアノテーションの選択状態解除結果の作成</summary>
        /// <returns>生成結果</returns>
        private CDtSelectionResult createRemoveResultOfAnnotationBelongsToGroup()
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                List<uint> removeTargets = new List<uint>();
                foreach (CDtAbstractAnnotationViewModel anno in m_selectedAnnotationViewModels.Values)
                {
                    // Only directly selected annotations with BelongsToGroup set are listed; loose
                    // ones are not. Null comes back when none qualify, and every caller checks for
                    // that before adding.
                    if (anno.BelongsToGroup)
                    {
                        removeTargets.Add(anno.ID);
                    }
                }

                if (0 < removeTargets.Count)
                {
                    ret = new CDtSelectionResult();
                    ret.SetProperty(DtTargetType.Annotation, DtAnnotationSelectionChangedAction.Remove, removeTargets);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>全て選択解除の結果の作成</summary>
        /// <param name="i_targetType">対象</param>
        /// <returns>選択結果</returns>
        private CDtSelectionResult createRemoveAllResult(DtTargetType i_targetType)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}", i_targetType);

                ret = new CDtSelectionResult();

                // Reset carries a null ID list. updateSelection and the view-model builders act on
                // its Target flags and Action alone and never read IDList for it.
                ret.SetProperty(i_targetType, DtAnnotationSelectionChangedAction.Reset, null);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>一緒に選択している全てのIDの選択解除の結果の作成</summary>
        /// <param name="i_isAnnotation">アノテーションであればtrue，グループであればfalse</param>
        /// <param name="i_expectID">除外するID</param>
        /// <returns>生成結果</returns>
        private CDtSelectionResult createRemoveAllResult(bool i_isAnnotation, uint i_expectID)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument = {0}, {1}", i_isAnnotation, i_expectID);

                List<uint> removeTargets = new List<uint>();
                DtTargetType targetType = DtTargetType.None;

                if (i_isAnnotation)
                {
                    foreach (CDtAbstractAnnotationViewModel anno in m_selectedAnnotationViewModels.Values)
                    {
                        // Example: selected annotations 5, 7 and 9 with i_expectID 7 give Remove
                        // [5, 9]. With only 7 selected the list is empty and null is returned.
                        if (!i_expectID.Equals(anno.ID))
                        {
                            removeTargets.Add(anno.ID);
                        }
                    }

                    targetType = DtTargetType.Annotation;
                }
                else
                {
                    foreach (CDtAnnotationGroupViewModel group in m_selectedGroupViewModels.Values)
                    {
                        if (!i_expectID.Equals(group.ID))
                        {
                            removeTargets.Add(group.ID);
                        }
                    }

                    targetType = DtTargetType.Group;
                }

                if (0 < removeTargets.Count)
                {
                    ret = new CDtSelectionResult();
                    ret.SetProperty(targetType, DtAnnotationSelectionChangedAction.Remove, removeTargets);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #endregion
        #endregion

        #region 更新処理系

        /// <summary>選択状態の更新</summary>
        /// <param name="i_selectionResults">選択結果リスト</param>
        /// <param name="i_annotationList">アノテーションViewModel</param>
        /// <param name="i_groupList">アノテーショングループViewModel</param>
        private void updateSelection(IList<CDtSelectionResult> i_selectionResults, IList<CDtAbstractAnnotationViewModel> i_annotationList, IList<CDtAnnotationGroupViewModel> i_groupList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_selectionResults, i_annotationList, i_groupList);

                List<CDtAbstractAnnotationViewModel> annotationViewModels = null;
                if (null != i_annotationList)
                {
                    // Working copies are made so that matched view models can be removed from
                    // them. Each view model is then registered at most once, even if its ID
                    // appears in several results.
                    annotationViewModels = new List<CDtAbstractAnnotationViewModel>(i_annotationList);
                }

                List<CDtAnnotationGroupViewModel> groupViewModels = null;
                if (null != i_groupList)
                {
                    groupViewModels = new List<CDtAnnotationGroupViewModel>(i_groupList);
                }

                //選択状態の変更情報を選択中のViewModelのリストの内容と差分更新
                foreach (CDtSelectionResult selectResult in i_selectionResults)
                {
                    bool isTargetAnnotation;
                    bool isTargetGroup;
                    // A result can target both kinds at once, as the Annotation | Group Reset
                    // results do. The two flags are therefore derived separately and both can be
                    // true.
                    DtTargetType targetType = DtTargetType.Annotation;

                    // 対象が領域が受け付ける対象のスタンプ類であるか領域自身であるかの判定
                    isTargetAnnotation = targetType.Equals(selectResult.Target & DtTargetType.Annotation);

                    targetType = DtTargetType.Group;
                    isTargetGroup = targetType.Equals(selectResult.Target & DtTargetType.Group);

                    switch (selectResult.Action)
                    {
                        // 追加する
                        case DtAnnotationSelectionChangedAction.Add:
                            IList<CDtAbstractViewModel> duplicatedViewModelList = null;

                            // アノテーションと領域情報のViewModel登録
                            if (isTargetAnnotation && (null != annotationViewModels))
                            {
                                // If a result targets both kinds, the group list replaces the
                                // annotation list for matching. The Add results built in this
                                // class name only one kind each.
                                duplicatedViewModelList = annotationViewModels.ToList<CDtAbstractViewModel>();
                            }
                            if (isTargetGroup && (null != groupViewModels))
                            {
                                duplicatedViewModelList = groupViewModels.ToList<CDtAbstractViewModel>();
                            }

                            // 新規追加結果の判別
                            if (selectResult.IsReserveOnly)
                            {
                                // 選択解除と同時に選択予約されるもの
                                if (isTargetAnnotation)
                                {
                                    // グループ内で状態予約
                                    IList<CDtAnnotationGroupViewModel> selectedGroups = GetSelectedGroups(true);
                                    foreach (uint foundID in selectResult.IDList)
                                    {
                                        foreach (CDtAnnotationGroupViewModel selectedGroup in selectedGroups)
                                        {
                                            if (null != selectedGroup.GetChildDrawingInfo(foundID))
                                            {
                                                selectedGroup.ReserveSelection(foundID);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // グループは選択リストを更新させない
                                continue;
                            }

                            // リストに登録
                            if (null != duplicatedViewModelList)
                            {
                                // IDs with no matching view model in the list are ignored.
                                // Example: an Add for a group when no group view models were built
                                // registers nothing.
                                foreach (uint findID in selectResult.IDList)
                                {
                                    for (int i = 0; i < duplicatedViewModelList.Count; i++)
                                    {
                                        CDtAbstractViewModel viewModel = duplicatedViewModelList[i];

                                        if (null != viewModel)
                                        {
                                            if (viewModel.ID.Equals(findID))
                                            {
                                                addSelectedDictionary(viewModel);
                                                duplicatedViewModelList.RemoveAt(i);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        // 削除する
                        case DtAnnotationSelectionChangedAction.Remove:
                            // Each ID is removed or, for a reserve-only result, only marked
                            // IsUnSelectReserved. An ID not in the targeted dictionary is ignored.
                            foreach (uint findID in selectResult.IDList)
                            {
                                if (isTargetAnnotation)
                                {
                                    removeSelectedAnnotationDictionary(findID, selectResult.IsReserveOnly);
                                }

                                if (isTargetGroup)
                                {
                                    removeSelectedGroupDictionary(findID, selectResult.IsReserveOnly);
                                }
                            }
                            break;

                        // すべて削除する
                        case DtAnnotationSelectionChangedAction.Reset:
                            // Reset clears or marks every entry of the targeted dictionaries.
                            // Results later in the same list are applied on top of the cleared
                            // state, which is how Reset followed by Add replaces a selection.
                            if (isTargetAnnotation)
                            {
                                this.clearSelectedAnnotationDictionary(selectResult.IsReserveOnly);
                            }

                            if (isTargetGroup)
                            {
                                this.clearSelectedGroupDictionary(selectResult.IsReserveOnly);
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>選択中ViewModel辞書にViewModel追加</summary>
        /// <param name="i_viewModel">対象ViewModel</param>
        private void addSelectedDictionary(CDtAbstractViewModel i_viewModel)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_viewModel);
                {
                    // アノテーションタイプ別処理
                    CDtAbstractAnnotationViewModel annotationViewModel = i_viewModel as CDtAbstractAnnotationViewModel;
                    // Adding an annotation that lies inside a selected group sets that group's
                    // IsChildSelected. Adding a group sets the flag if any of its children is
                    // already directly selected. A second add of the same ID is ignored.
                    if (null != annotationViewModel)
                    {
                        // 重複登録を避ける
                        if (!m_selectedAnnotationViewModels.ContainsKey(annotationViewModel.ID))
                        {
                            // 選択状態へ追加
                            m_selectedAnnotationViewModels.Add(annotationViewModel.ID, annotationViewModel);

                            // グループ内に含まれる場合はグループの状態を更新する
                            if (annotationViewModel.BelongsToGroup)
                            {
                                uint expectGroupID = annotationViewModel.GetGroupID();

                                // If the group is not selected yet, nothing is flagged now. The
                                // flag is set later, when the group itself is added and its
                                // children are checked.
                                if (m_selectedGroupViewModels.ContainsKey(expectGroupID))
                                {
                                    m_selectedGroupViewModels[expectGroupID].IsChildSelected = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        CDtAnnotationGroupViewModel groupViewModel = i_viewModel as CDtAnnotationGroupViewModel;

                        if (null != groupViewModel)
                        {
                            // 重複登録を避ける
                            if (!m_selectedGroupViewModels.ContainsKey(groupViewModel.ID))
                            {
                                // 選択状態へ追加
                                m_selectedGroupViewModels.Add(groupViewModel.ID, groupViewModel);

                                // 含まれるアノテーションの選択状態であれば、グループ内個別選択の有無を更新する
                                IList<uint> childIDList = groupViewModel.GetChildIDList();
                                if (null != childIDList)
                                {
                                    foreach (uint expectAnnotationID in childIDList)
                                    {
                                        if (m_selectedAnnotationViewModels.ContainsKey(expectAnnotationID))
                                        {
                                            groupViewModel.IsChildSelected = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The cache reset runs even when nothing was added, for example for a duplicate ID
                // or a view model of neither expected type.
                this.clearSelectedCache();

                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>選択中ViewModel辞書からアノテーションエリアViewModel削除</summary>
        /// <param name="i_id">削除対象ViewModelのID</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果</returns>
        private CDtSelectionResult removeSelectedAnnotationDictionary(uint i_id, bool i_isReserveOnly)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}", i_id, i_isReserveOnly);

                if (m_selectedAnnotationViewModels.ContainsKey(i_id))
                {
                    CDtAbstractAnnotationViewModel removeViewModel = m_selectedAnnotationViewModels[i_id];
                    // The second ContainsKey uses the view model's own ID, which equals the key
                    // for every entry added by addSelectedDictionary.
                    if ((null != removeViewModel) && m_selectedAnnotationViewModels.ContainsKey(removeViewModel.ID))
                    {
                        // 選択状態を解除
                        if (!i_isReserveOnly)
                        {
                            m_selectedAnnotationViewModels.Remove(removeViewModel.ID);
                        }
                        else
                        {
                            // Reserve-only keeps the entry in the dictionary and only sets
                            // IsUnSelectReserved, leaving ExecuteSelectionReservation to remove it
                            // later. A Remove result is returned in both modes.
                            removeViewModel.IsUnSelectReserved = true;
                        }

                        //解除処理の結果を作成
                        ret = createRemoveResult(true, removeViewModel.ID);

                        // グループの選択状態を更新
                        if (!i_isReserveOnly && removeViewModel.BelongsToGroup)
                        {
                            uint expectGroupID = removeViewModel.GetGroupID();
                            CDtAnnotationGroupViewModel groupViewModel = null;
                            if (m_selectedGroupViewModels.ContainsKey(expectGroupID))
                            {
                                groupViewModel = m_selectedGroupViewModels[expectGroupID];
                            }

                            // アノテーションを解除して、このグループ内に個別選択状態のものが存在しないとき、グループ内アノテーション選択なしに切り替える
                            if ((null != groupViewModel) && (groupViewModel.IsChildSelected))
                            {
                                // After a real removal, a group still flagged IsChildSelected is
                                // rechecked. The flag is cleared only when none of its children
                                // remains directly selected. Example: with children 3 and 4
                                // selected, removing 3 keeps the flag, and removing 4 next clears
                                // it.
                                IList<uint> childIDList = groupViewModel.GetChildIDList();
                                if (null != childIDList)
                                {
                                    bool hasSelectedAnnotation = false;
                                    foreach (uint childID in childIDList)
                                    {
                                        if (m_selectedAnnotationViewModels.ContainsKey(childID))
                                        {
                                            hasSelectedAnnotation = true;
                                            break;
                                        }
                                    }

                                    if (!hasSelectedAnnotation)
                                    {
                                        groupViewModel.IsChildSelected = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                this.clearSelectedCache();

                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択中ViewModel辞書からアノテーショングループViewModel削除</summary>
        /// <param name="i_id">削除対象ViewModelのID</param>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果</returns>
        private CDtSelectionResult removeSelectedGroupDictionary(uint i_id, bool i_isReserveOnly)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}", i_id, i_isReserveOnly);

                if (m_selectedGroupViewModels.ContainsKey(i_id))
                {
                    //要素を削除するViewModelの情報を作成
                    CDtAnnotationGroupViewModel removeViewModel = m_selectedGroupViewModels[i_id];
                    if ((null != removeViewModel) && m_selectedGroupViewModels.ContainsKey(removeViewModel.ID))
                    {
                        // Removing a group leaves its children's individual selections in place
                        // and does not change any IsChildSelected flag. Reserve-only only sets
                        // IsUnSelectReserved on the group view model.
                        if (!i_isReserveOnly)
                        {
                            m_selectedGroupViewModels.Remove(removeViewModel.ID);
                        }
                        else
                        {
                            removeViewModel.IsUnSelectReserved = true;
                        }

                        //解除処理の結果を作成
                        ret = createRemoveResult(false, removeViewModel.ID);
                    }
                }
            }
            finally
            {
                this.clearSelectedCache();

                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択中ViewModel辞書からすべてのアノテーションViewModel削除</summary>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>変更結果</returns>
        private CDtSelectionResult clearSelectedAnnotationDictionary(bool i_isReserveOnly)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_isReserveOnly);

                if (!i_isReserveOnly)
                {
                    this.m_selectedAnnotationViewModels.Clear();

                    // すべてのグループからグループ内選択状態を解除する
                    foreach (CDtAnnotationGroupViewModel groupViewModel in this.m_selectedGroupViewModels.Values)
                    {
                        // After a real clear no selected group can have a directly selected child,
                        // so every selected group's IsChildSelected is reset. In reserve-only mode
                        // the flags stay as they are.
                        groupViewModel.IsChildSelected = false;
                    }
                }
                else
                {
                    // Reserve-only marks each view model IsUnSelectReserved and leaves the
                    // dictionary intact. The returned Reset result is the same in both modes.
                    foreach (CDtAbstractAnnotationViewModel viewModel in this.m_selectedAnnotationViewModels.Values)
                    {
                        viewModel.IsUnSelectReserved = true;
                    }
                }

                // 削除した結果を作成
                ret = createRemoveAllResult(DtTargetType.Annotation);
            }
            finally
            {
                this.clearSelectedCache();

                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択中ViewModel辞書からすべてのアノテーショングループViewModel削除</summary>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>削除した結果</returns>
        private CDtSelectionResult clearSelectedGroupDictionary(bool i_isReserveOnly)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_isReserveOnly);

                // Only groups are cleared. Annotation entries and the groups' IsChildSelected
                // flags are left unchanged.
                if (!i_isReserveOnly)
                {
                    //変更内容を保持
                    this.m_selectedGroupViewModels.Clear();
                }
                else
                {
                    foreach (CDtAnnotationGroupViewModel viewModel in this.m_selectedGroupViewModels.Values)
                    {
                        viewModel.IsUnSelectReserved = true;
                    }
                }

                //削除した結果を作成
                ret = createRemoveAllResult(DtTargetType.Group);
            }
            finally
            {
                this.clearSelectedCache();

                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>選択中ViewModel辞書からすべてのアノテーションViewModel、アノテーショングループViewModel削除</summary>
        /// <param name="i_isReserveOnly">選択変更状態になっていない場合にもアノテーションの選択状態を予約済み状態のみにする</param>
        /// <returns>削除した結果</returns>
        private CDtSelectionResult clearSelectedDictionary(bool i_isReserveOnly)
        {
            CDtSelectionResult ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_isReserveOnly);

                if (!i_isReserveOnly)
                {
                    // 変更内容を保持
                    this.m_selectedAnnotationViewModels.Clear();
                    // Both dictionaries are emptied together, so there is no selected group left
                    // whose IsChildSelected needs resetting. The group view model objects
                    // themselves keep whatever flag they had.
                    this.m_selectedGroupViewModels.Clear();
                }
                else
                {
                    foreach (CDtAbstractAnnotationViewModel viewModel in this.m_selectedAnnotationViewModels.Values)
                    {
                        viewModel.IsUnSelectReserved = true;
                    }

                    foreach (CDtAnnotationGroupViewModel viewModel in this.m_selectedGroupViewModels.Values)
                    {
                        viewModel.IsUnSelectReserved = true;
                    }
                }

                // 削除した結果を作成
                ret = createRemoveAllResult(DtTargetType.Annotation | DtTargetType.Group);
            }
            finally
            {
                this.clearSelectedCache();

                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }
        #endregion
        #region 選択状態変更

        /// <summary>指定した描画情報を元にアノテーションに対して選択処理を行う(選択するのが一つのパターン)</summary>
        /// <param name="i_selectionResults">選択結果</param>
        /// <param name="i_annotationViewModelList">選択状態のアノテーションViewModelリスト</param>
        /// <param name="i_groupViewModelList">選択状態のアノテーショングループViewModelリスト</param>
        /// <param name="i_isAnnotationActive">trueの場合，アノテーションのアクティブ状態に変更</param>
        /// <param name="i_isPopupActive">trueの場合，ポップアップメニューを開いており、領域情報更新イベント通知元の「領域全更新メソッド呼び出し有無フラグ取得」にfalseを返却する。nullの場合はポップアップメニューかどうかを判定しない。</param>
        private void select(IList<CDtSelectionResult> i_selectionResults,
                            IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
                            IList<CDtAnnotationGroupViewModel> i_groupViewModelList,
                            bool i_isAnnotationActive,
                            bool? i_isPopupActive)
        {
            CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_selectionResults,
                                                                                                                                              i_annotationViewModelList,
                                                                                                                                              i_groupViewModelList,
                                                                                                                                              i_isAnnotationActive,
                                                                                                                                              i_isPopupActive);
            try
            {
                // 選択結果がある場合は、内部保持情報の更新と、更新情報をイベント発行する
                if ((null != i_selectionResults) && (0 < i_selectionResults.Count))
                {
                    // 選択中ViewModel辞書の更新
                    this.updateSelection(i_selectionResults, i_annotationViewModelList, i_groupViewModelList);

                    //イベント発行
                    CDtSelectedAnnotationChangedEventArgs eventArgs =
                        new CDtSelectedAnnotationChangedEventArgs(i_selectionResults, i_annotationViewModelList, i_groupViewModelList, i_isAnnotationActive, i_isPopupActive);
                    // Listeners receive the original results and view-model lists after the
                    // dictionaries have been updated. Queries made from a handler therefore
                    // already see the new selection.
                    this.OnSelectedAnnotationChanged(eventArgs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>選択状態変更(複数指定)</summary>
        /// <param name="i_drawingInfoList">描画情報リスト</param>
        /// <returns>選択対象が存在した場合：true / 選択対象が存在しない場合：false</returns>
        private bool selectList(IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList)
        {
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_drawingInfoList);

                // 入力値チェック
                if ((null != i_drawingInfoList) && (0 < i_drawingInfoList.Count))
                {
                    // 選択されたアノテーションのリストの数だけ処理を行う
                    foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in i_drawingInfoList)
                    {
                        // 選択結果がグループであれば選択状態にあるグループ内アノテーションは対象外にする(設計上の仕様)
                        DtGroupDrawingMode drawingMode = DtGroupDrawingMode.GroupInnerSelect;
                        if (null != drawingInfo.GroupInfo)
                        {
                            // Grouped items use their group's DrawingMode, and loose items use
                            // GroupInnerSelect. The AddingGroup rules pass GroupInnerSelect to the
                            // Adding rules unchanged; only None is turned into UI.
                            drawingMode = drawingInfo.GroupInfo.DrawingMode;
                        }

                        // 選択処理
                        IList<CDtSelectionResult> selectResults = this.GetSelectionResultWithoutGroupInnerSelect(drawingInfo, drawingMode);

                        if (null != selectResults)
                        {
                            // ret is set for every processed item, since
                            // GetSelectionResultWithoutGroupInnerSelect returns a list for any
                            // non-null item. An empty result makes select do nothing.
                            ret = true;

                            // 選択結果のリストを展開(同じIDが含まれているときは選択状態にしない)
                            IList<CDtAbstractAnnotationViewModel> annotationViewModelList = null;
                            IList<CDtAnnotationGroupViewModel> groupViewModelList = null;
                            if ((null != selectResults) && 0 < selectResults.Count)
                            {
                                // The whole input list is searched so that Add results for groups
                                // can collect children that are other entries of the same list.
                                annotationViewModelList = createAnnotationViewModel(selectResults, i_drawingInfoList);
                                groupViewModelList = createGroupViewModel(selectResults, i_drawingInfoList);
                            }

                            // イベント引数にして渡して差分更新
                            this.select(selectResults, annotationViewModelList, groupViewModelList, true, null);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #region ViewModel生成

        /// <summary>指定した表示IDに存在する描画情報を元に選択情報リストを作成</summary>
        /// <param name="i_selectionResults">選択結果リスト</param>
        /// <param name="i_drawingInfoList">選択対象の描画情報リスト</param>
        /// <returns>生成した描画情報リスト</returns>
        private static IList<CDtAbstractAnnotationViewModel> createAnnotationViewModel(IList<CDtSelectionResult> i_selectionResults, IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList)
        {
            List<CDtAbstractAnnotationViewModel> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}", i_selectionResults, i_drawingInfoList);

                ret = new List<CDtAbstractAnnotationViewModel>();

                // 状態変化の結果を元にViewModelの作成数を決定して、登録する
                foreach (CDtSelectionResult selectionResult in i_selectionResults)
                {
                    // 対象の確認(アノテーション単独の場合はアノテーションと、すべての選択が解除された時にリセットであり、領域の場合は含まれているアノテーションすべてが対象オブジェクト)
                    DtTargetType targetType = selectionResult.Target;

                    if (DtTargetType.Annotation.Equals(targetType & DtTargetType.Annotation))
                    {
                        // アノテーション種類に対して状態確認
                        if (DtAnnotationSelectionChangedAction.Add.Equals(selectionResult.Action) && !selectionResult.IsReserveOnly)
                        {
                            foreach (uint findID in selectionResult.IDList)
                            {
                                foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in i_drawingInfoList)
                                {
                                    if (findID.Equals(drawingInfo.ID))
                                    {
                                        //いずれかのタイプが合致するViewModelを作成して、リストに追加して処理から抜ける
                                        CDtAbstractAnnotationViewModel viewModel = CDtAnnotationDataCreator.CreateAnnotationViewModel(drawingInfo);
                                        if (null == viewModel)
                                        {
                                            // Each ID is matched to the first drawing info with
                                            // that ID. If the creator returns null the ID is
                                            // skipped, and updateSelection then has nothing to
                                            // register for it.
                                            break;
                                        }

                                        ret.Add(viewModel);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>指定した表示IDに存在する描画情報を元に選択情報リストを作成</summary>
        /// <param name="i_selectionResults">選択結果リスト</param>
        /// <param name="i_drawingInfoList">選択対象の描画情報リスト</param>
        /// <returns>生成した描画情報リスト</returns>
        private static IList<CDtAnnotationGroupViewModel> createGroupViewModel(IList<CDtSelectionResult> i_selectionResults, IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList)
        {
            List<CDtAnnotationGroupViewModel> ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}", i_selectionResults, i_drawingInfoList);

                ret = new List<CDtAnnotationGroupViewModel>();

                // 状態変化の結果を元にViewModelの作成数を決定して、登録する
                foreach (CDtSelectionResult selectionResult in i_selectionResults)
                {
                    // 対象の確認(領域単独の場合は領域と、すべての選択が解除された時にリセットであり、アノテーションの場合は領域が対象オブジェクト)
                    DtTargetType targetType = selectionResult.Target;

                    if (DtTargetType.Group.Equals(targetType & DtTargetType.Group))
                    {
                        // Unlike the annotation builder, this one does not skip reserve-only adds.
                        // updateSelection drops those adds without registering them.
                        if (DtAnnotationSelectionChangedAction.Add.Equals(selectionResult.Action))
                        {
                            foreach (uint addAnnotationGroupID in selectionResult.IDList)
                            {
                                foreach (CDtAbstractAnnotationDrawingInfo drawingInfo in i_drawingInfoList)
                                {
                                    if (null != drawingInfo.GroupInfo)
                                    {
                                        if (addAnnotationGroupID.Equals(drawingInfo.GroupInfo.ID))
                                        {
                                            //いずれかのタイプが合致するViewModelを作成して、リストに追加して処理から抜ける
                                            CDtAnnotationGroupViewModel viewModel = new CDtAnnotationGroupViewModel(drawingInfo.GroupInfo);
                                            if (null == viewModel)
                                            {
                                                break;
                                            }

                                            // 配下のアノテーション情報を登録する。
                                            var foundAnnotations = from childID in drawingInfo.GroupInfo.IDList
                                                                   from info in i_drawingInfoList.Cast<CDtAbstractAnnotationDrawingInfo>()
                                                                   select new { childID = childID, info = info } into a
                                                                   where a.info.ID.Equals(a.childID)
                                                                   select a.info;

                                            // The query pairs the group's IDList with the input
                                            // list, so only children present in i_drawingInfoList
                                            // become the group's child drawing infos, in IDList
                                            // order. A group reached through a rectangle can
                                            // therefore hold fewer children than IDList names.
                                            if (null != foundAnnotations)
                                            {
                                                viewModel.SetChildDrawingInfoList(foundAnnotations.ToList());
                                            }

                                            ret.Add(viewModel);

                                            // The break stops at the first entry belonging to that
                                            // group, so one view model is built per group ID in
                                            // the result.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #endregion

        /// <summary>お気に入り登録不可能なアノテーションのタイプの場合はfalse</summary>
        /// <param name="i_viewModel">判定するアノテーションViewModel</param>
        /// <returns>お気に入り登録できるかどうか(現アノテーションタイプから判定)</returns>
        private static bool canRegisterFavoriteAnnotationType(CDtAbstractAnnotationViewModel i_viewModel)
        {
            bool canRegister = true;

            switch (i_viewModel.AnnotationType)
            {
                case AnnotationTypes.Text:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNoteM:
                case AnnotationTypes.StickyNoteL:
                    CDtTextAnnotationViewModel textAnnotation = i_viewModel as CDtTextAnnotationViewModel;
                    // A view model that is not a CDtTextAnnotationViewModel leaves canRegister
                    // true and falls out of the switch.
                    if (null == textAnnotation)
                    {
                        break;
                    }

                    // While editing the result is false. After editing it is true only when
                    // IsLastEditedAnnotationEditor holds for the view model.
                    if (textAnnotation.IsEditing)
                    {
                        //編集中の場合はお気に入り登録不可
                        canRegister = !textAnnotation.IsEditing;
                    }
                    else
                    {
                        //編集終了している場合は編集した注釈を閉じているかどうか判定
                        canRegister = CDtAnnotationUIUtility.IsLastEditedAnnotationEditor(textAnnotation);
                    }
                    break;
                case AnnotationTypes.TextMemo:
                    CDtTextMemoAnnotationViewModel textMemoAnnotation = i_viewModel as CDtTextMemoAnnotationViewModel;
                    if (null == textMemoAnnotation)
                    {
                        break;
                    }

                    if (textMemoAnnotation.IsEditing)
                    {
                        //編集中の場合はお気に入り登録不可
                        canRegister = !textMemoAnnotation.IsEditing;
                    }
                    else
                    {
                        //編集終了している場合は編集した注釈を閉じているかどうか判定
                        canRegister = CDtAnnotationUIUtility.IsLastEditedAnnotationEditor(textMemoAnnotation);
                    }
                    break;
                case AnnotationTypes.Ink:
                    // Ink with no strokes, or with any stroke whose points are null or empty, is
                    // refused before the line style is looked at.
                    if (CDtSelectionManagerUtility.IsNoStrokeInkAnnotation(i_viewModel as CDtInkAnnotationViewModel))
                    {
                        // 描画情報が何もないフリーハンド図形はお気に入り登録不可
                        canRegister = false;
                    }
                    else
                    {
                        // オプションから未登録の線スタイルを使えないようにする為、不明ならユーザーが選択していないと見なしてお気に入り登録不可
                        if (CDtSelectionManagerUtility.IsUnknownLineStyleSelected(i_viewModel))
                        {
                            canRegister = false;
                        }
                    }
                    break;
                case AnnotationTypes.ImageStamp:
                case AnnotationTypes.Image:
                    CDtImageAnnotationViewModel imageStampViewModel = i_viewModel as CDtImageAnnotationViewModel;
                    // Images and image stamps are allowed only while IsImageStampEditingPreview is set,
                    // or when the view model is not a CDtImageAnnotationViewModel.
                    if ((null == imageStampViewModel) || imageStampViewModel.IsImageStampEditingPreview)
                    {
                        break;
                    }

                    // 編集プレビュー中でない画像はお気に入り登録不可
                    canRegister = false;
                    break;
                default:
                    {
                        // オプションから未登録の線スタイルを使えないようにする為、不明ならユーザーが選択していないと見なしてお気に入り登録不可
                        bool isUnknownLineStyleSelected = CDtSelectionManagerUtility.IsUnknownLineStyleSelected(i_viewModel);
                        bool isUnknownLineEndTypeSelected = false;
                        if (!isUnknownLineStyleSelected)
                        {
                            isUnknownLineEndTypeSelected = CDtSelectionManagerUtility.IsUnknownLineEndTypeSelected(i_viewModel);
                        }

                        if (isUnknownLineStyleSelected || isUnknownLineEndTypeSelected)
                        {
                            canRegister = false;
                        }
                    }
                    break;
            }

            return canRegister;
        }
        #endregion

        #endregion

        #region private型

        /// <summary>選択判定補助用クラス</summary>
        private static class CDtSelectionManagerUtility
        {
            /// <summary>アノテーションが指定の種類区分に属するかの判定</summary>
            /// <param name="i_annotation">判定するアノテーション</param>
            /// <param name="i_targetGroup">対象の種類区分</param>
            /// <returns>指定の種類区分に属する場合はtrue</returns>
            internal static bool IsAnnotationTypeGroup(CDtAbstractAnnotationViewModel i_annotation, DtAnnotationTypeGroup i_targetGroup)
            {
                bool ret = false;

                // Every listed type counts as Normal, Unknown included, whatever its properties.
                // Signature counts only as Signature, and only when IsWarrant is set. Types not
                // listed, such as Ink or RectAngle, belong to no group, and no type maps to ESeal
                // here.
                switch (i_annotation.AnnotationType)
                {
                    case AnnotationTypes.Unknown:
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Square:
                    case AnnotationTypes.Circle:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Polyline:
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.Text:
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Image:
                    case AnnotationTypes.VerticalTextStampV410:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.TextMemo:
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.ManuscriptText:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.MaskRectAngle:
                        if (i_targetGroup.Equals(DtAnnotationTypeGroup.Normal))
                        {
                            ret = true;
                        }
                        break;
                    case AnnotationTypes.Signature:
                        CDtSignatureAnnotationViewModel wViewModel = i_annotation as CDtSignatureAnnotationViewModel;
                        if ((null != wViewModel)
                         && wViewModel.IsWarrant
                         && i_targetGroup.Equals(DtAnnotationTypeGroup.Signature))
                        {
                            ret = true;
                        }
                        break;
                    default:
                        break;
                }

                return ret;
            }

            /// <summary>アノテーションが指定の種類区分に属するかの判定</summary>
            /// <param name="i_annotation">判定するアノテーション</param>
            /// <param name="i_targetGroup">対象の種類区分</param>
            /// <returns>指定の種類区分に属する場合はtrue</returns>
            internal static bool IsAnnotationTypeGroup(CDtAbstractAnnotationDrawingInfo i_annotation, DtAnnotationTypeGroup i_targetGroup)
            {
                bool ret = false;

                // Mirrors the view-model overload for drawing infos, with Signature read from
                // CDtESealAnnotationDrawingInfo.IsWarrant. The two type lists are identical, so a
                // change to one changes behaviour only for that kind of input.
                switch (i_annotation.AnnotationType)
                {
                    case AnnotationTypes.Unknown:
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Square:
                    case AnnotationTypes.Circle:
                    case AnnotationTypes.Polygon:
                    case AnnotationTypes.Polyline:
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.Text:
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Image:
                    case AnnotationTypes.VerticalTextStampV410:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.TextMemo:
                    case AnnotationTypes.Marker:
                    case AnnotationTypes.ManuscriptText:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.TextNote:
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.MaskRectAngle:
                        if (i_targetGroup.Equals(DtAnnotationTypeGroup.Normal))
                        {
                            ret = true;
                        }
                        break;
                    case AnnotationTypes.Signature:
                        CDtESealAnnotationDrawingInfo wDrawingInfo = i_annotation as CDtESealAnnotationDrawingInfo;
                        if ((null != wDrawingInfo)
                         && wDrawingInfo.IsWarrant
                         && i_targetGroup.Equals(DtAnnotationTypeGroup.Signature))
                        {
                            ret = true;
                        }
                        break;
                    default:
                        break;
                }

                return ret;
            }

            /// <summary>線スタイル不明が選択されているかの取得</summary>
            /// <param name="i_viewModel">判定するアノテーションViewModel</param>
            /// <returns>選択有無</returns>
            internal static bool IsUnknownLineStyleSelected(CDtAbstractAnnotationViewModel i_viewModel)
            {
                bool ret = false;

                // Only LineType is read, so any view model whose line type is Unknown counts,
                // whatever its annotation type.
                if (LineTypes.Unknown.Equals(i_viewModel.LineType))
                {
                    ret = true;
                }

                return ret;
            }

            /// <summary>線端種(いずれか)が不明な始点，終点含むグループが選択されているかの取得</summary>
            /// <param name="i_viewModel">判定するアノテーションViewModel</param>
            /// <returns>選択有無</returns>
            internal static bool IsUnknownLineEndTypeSelected(CDtAbstractAnnotationViewModel i_viewModel)
            {
                bool ret = false;

                switch (i_viewModel.AnnotationType)
                {
                    case AnnotationTypes.Line:
                    case AnnotationTypes.Polyline:
                        CDtLineAnnotationViewModel lineViewModel = i_viewModel as CDtLineAnnotationViewModel;
                        if (null == lineViewModel)
                        {
                            break;
                        }

                        // Both ends of a line are checked on every call, with no caching; a
                        // TextMemo has only its start checked. Other types always return false.
                        if (LineEndTypes.Unknown.Equals(lineViewModel.StartLineType))
                        {
                            ret = true;
                        }

                        if (LineEndTypes.Unknown.Equals(lineViewModel.EndLineType))
                        {
                            ret = true;
                        }
                        break;

                    case AnnotationTypes.TextMemo:
                        CDtTextMemoAnnotationViewModel textMemoViewModel = i_viewModel as CDtTextMemoAnnotationViewModel;
                        if (null != textMemoViewModel)
                        {
                            if (LineEndTypes.Unknown.Equals(textMemoViewModel.StartLineType))
                            {
                                ret = true;
                            }
                        }
                        break;

                    default:
                        break;
                }

                return ret;
            }

            /// <summary>線スタイルや終端スタイルがUnknownではなく何も線がないインクアノテーションの判定</summary>
            /// <param name="i_inkAnnotationViewModel">判定するインクアノテーションViewModel</param>
            /// <returns>何も線がない状態かどうか</returns>
            internal static bool IsNoStrokeInkAnnotation(CDtInkAnnotationViewModel i_inkAnnotationViewModel)
            {
                bool ret = false;

                // Example: strokes with 3 points and 0 points give true at the second stroke, and
                // an empty stroke collection gives true. InkStrokes itself is read without a null
                // check.
                if (0 == i_inkAnnotationViewModel.InkStrokes.Count)
                {
                    ret = true;
                }
                else
                {
                    foreach (var inkStroke in i_inkAnnotationViewModel.InkStrokes)
                    {
                        if (null == inkStroke.InkPoints || 0 == inkStroke.InkPoints.Count)
                        {
                            ret = true;
                            break;
                        }
                    }
                }

                return ret;
            }

            /// <summary>1つ以上のテキストスタンプ(文字、画像)について、選択したいずれかのテキストスタンプが全て同じテキストスタンプタイプで選択されているかの判定</summary>
            /// <param name="i_checkedViewModelList">判定するアノテーションViewModelリスト</param>
            /// <returns>判定結果。trueは全て同じテキストスタンプスタイルを選択している、falseは他のテキストスタンプスタイルが含まれているか、テキストスタンプ以外も含む</returns>
            internal static bool IsSameTextStampType(IDictionary<uint, CDtAbstractAnnotationViewModel> i_checkedViewModelList)
            {
                bool ret = false;

                DtStampStyles checkedType = DtStampStyles.None;

                // 対象のテキストスタンプスタンプのタイプが一つになるか確認する
                for (int i = 0; i < i_checkedViewModelList.Count; i++)
                {
                    // The loop stops with false at the first view model that is not a text stamp.
                    // Otherwise ret is true only if every StampType equals the first one's, and an
                    // empty dictionary returns false.
                    CDtTextStampAnnotationViewModel checkedViewModel = i_checkedViewModelList.Values.ElementAt(i) as CDtTextStampAnnotationViewModel;
                    if (null == checkedViewModel)
                    {
                        // 文字列、画像タイプではないアノテーションも含まれていた場合は、アノテーションの種類は一種のみとはならないので処理終了する
                        ret = false;
                        break;
                    }

                    if (0 == i)
                    {
                        checkedType = checkedViewModel.StampType;
                        ret = true;
                    }
                    else
                    {
                        if (checkedType.Equals(checkedViewModel.StampType))
                        {
                            // 判定中のアノテーションで条件不一致なら中断
                        }
                        else
                        {
                            ret = false;
                            break;
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>アノテーションの種類の区分を表す列挙型</summary>
        private enum DtAnnotationTypeGroup
        {
            /// <summary>
            /// Normal and Signature are the values tested in IsAnnotationTypeGroup, and Normal is
            /// the only one passed by the callers in this class.
            /// </summary>
            Normal = 0,
            ESeal = 1,
            Signature = 2
        }

        /// <summary>選択する方法により区別するための列挙型</summary>
        private enum DtSelectionType
        {
            /// <summary>
            /// Single is the getSelectionResult fallback. AddingGroup is used only by
            /// GetSelectionResultWithoutGroupInnerSelect. Adding is used by the single-drawing-info
            /// GetSelectionResult and by Shift-clicks.
            /// </summary>
            Single = 0,
            Adding = 1,
            Reverse = 2,
            AddingGroup = 3
        }
        #endregion
    }
}
