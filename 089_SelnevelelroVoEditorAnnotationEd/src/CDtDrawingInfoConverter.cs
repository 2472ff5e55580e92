/*
 * Turns annotation data from three sources into drawing-info objects for the annotation editor: a
 * single settings object, a favorite entry holding several child annotations, and a list of stored
 * annotation infos. The nested CDtSettingsConvertSupporter does the settings conversion. The
 * favorite path runs that same conversion for each child and then lays the child's saved geometry,
 * popup, text, stamp and ink data over the result. The list path converts each info and clamps
 * font sizes against bounds read lazily from application resources. When a group mode is given, it
 * also gives every grouped member the union bounds and combined operation restrictions of its
 * group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// 【クラス概要】
    /// 　AnnotationDrawingInfoの変換を行うUtilityクラス
    /// 【備考】
    /// 　無し
    /// </summary>
    internal static class CDtDrawingInfoConverter
    {
        #region private member variables

        /// <summary>FontSize の最小値（読み込んだテキストのフォントサイズ調整用）</summary>
        private static double _minAcceptableFontSize = double.NaN;
        /// <summary>FontSize の最大値（読み込んだテキストのフォントサイズ調整用）</summary>
        private static double _maxAcceptableFontSize = double.NaN;

        #endregion

        #region private const

        /// <summary>
        /// 処理種別
        /// </summary>
        private const string TYPE_NAME = "DrawingInfoConverter";

        #endregion

        #region internal properties

        /// <summary>
        /// FontSize の最大値
        /// </summary>
        internal static double MaxAcceptableFontSize
        {
            get
            {
                // NaN marks the value as not yet loaded, so the resource lookup runs on the first
                // read and later reads return the cached double. FindResource throws when no
                // resource with this key exists. The cast needs the resource to be a boxed double.
                // Application.Current must be set when this is first read.
                if (double.IsNaN(_maxAcceptableFontSize))
                {
#pragma warning disable 618    //注釈作成画面以外で使用しない為対処しない
                    _maxAcceptableFontSize = (double)Application.Current.FindResource("MaxAcceptableFontSize");
#pragma warning restore 618
                }
                return _maxAcceptableFontSize;
            }
        }

        /// <summary>
        /// FontSize の最小値
        /// </summary>
        internal static double MinAcceptableFontSize
        {
            get
            {
                // Same lazy load as MaxAcceptableFontSize: NaN means not yet read, and the first
                // read caches the application resource for all later calls, so changing the
                // resource afterwards has no effect here.
                if (double.IsNaN(_minAcceptableFontSize))
                {
#pragma warning disable 618    //注釈作成画面以外で使用しない為対処しない
                    _minAcceptableFontSize = (double)Application.Current.FindResource("MinAcceptableFontSize");
#pragma warning restore 618
                }
                return _minAcceptableFontSize;
            }
        }
        #endregion

        #region internal method

        /// <summary>
        /// AnnotationSettingsをAnnotationDrawingInfoに変換して返す
        /// </summary>
        /// <param name="i_annotationSettings">注釈設定情報</param>
        /// <returns>注釈描画情報</returns>
        internal static CDtAbstractAnnotationDrawingInfo ConvertSettingsToDrawingInfo(CDtAbstractAnnotationSettings i_annotationSettings)
        {
            // Stays null if the conversion throws, so in that case the finally block logs a null
            // return before the exception leaves the method.
            CDtAbstractAnnotationDrawingInfo annotationDrawingInfo = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_annotationSettings);

                // The nested supporter does the actual work; this wrapper adds only entry and exit
                // logging. The favorite path also converts each child through this method, so
                // every child conversion is logged here too.
                annotationDrawingInfo = CDtSettingsConvertSupporter.ConvertSettingsToDrawingInfo(i_annotationSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                    , annotationDrawingInfo);
            }
            return annotationDrawingInfo;
        }

        /// <summary>
        /// Favoriteデータを変換する
        /// </summary>
        /// <param name="i_favoriteData">注釈Favorite情報</param>
        /// <param name="i_authorName">注釈作成者</param>
        /// <returns>注釈描画情報リスト（nullは作成失敗）</returns>
        internal static IList<CDtAbstractAnnotationDrawingInfo> ConvertFavoriteToDrawingInfo(CDtFavoriteAnnotationData i_favoriteData, string i_authorName)
        {
            // Stays null if the supporter throws, which it does for null favorite data or data
            // without children.
            IList<CDtAbstractAnnotationDrawingInfo> drawingInList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1}", i_favoriteData, string.Empty);

                // Argument exceptions for null or childless favorite data come from the supporter
                // and pass through after the finally block logs. A null return means some child
                // could not be converted or reflected; nothing partial is returned.
                drawingInList = CDtFavoriteConvertSupporter.ConvertFavoriteToDrawingInfo(i_favoriteData, i_authorName);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", drawingInList);
            }

            return drawingInList;
        }

        /// <summary>
        /// 注釈情報リストを注釈描画情報のリストに変換する
        /// </summary>
        /// <param name="i_annotationInfoList">注釈情報リスト</param>
        /// <param name="i_annotationIDs">注釈IDリスト</param>
        /// <param name="i_groupDrawingMode">グループ注釈描画モード</param>
        /// <param name="io_annotationDrawingInfoList">注釈描画情報リスト</param>
        internal static void ConvertToAnnotationDrawingInfoList(IList<CDtAbstractAnnotationInfo> i_annotationInfoList, IList<uint> i_annotationIDs, DtGroupDrawingMode i_groupDrawingMode, IList<CDtAbstractAnnotationDrawingInfo> io_annotationDrawingInfoList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("DrawingInfoConverter.ConvertToAnnotationDrawingInfoList"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , i_annotationInfoList, i_annotationIDs, i_groupDrawingMode, io_annotationDrawingInfoList);

                // A null source list adds nothing and skips group handling, leaving the output
                // list exactly as the caller passed it.
                if (i_annotationInfoList != null)
                {
                    // The source infos are changed in place: defaults are replaced, and group
                    // selection may be set on them before each one is converted.
                    foreach (var annotationInfo in i_annotationInfoList)
                    {
                        //D3で使用していた常用表現にてデフォルト値を設定するように変更
                        CDtDefaultValueUtility.ReplaceDefaultSettingAnnotationInfo(annotationInfo);

                        // Selection is applied only in GroupInnerSelect mode and only to
                        // annotations that belong to a group. A null ID list selects every grouped
                        // annotation. Otherwise only annotations whose ID is listed are selected:
                        // IDs {3, 7} select the grouped infos with ID 3 or 7. A flag that is
                        // already true is never cleared here.
                        if (annotationInfo.GroupInfo != null && i_groupDrawingMode == DtGroupDrawingMode.GroupInnerSelect)
                        {
                            if (i_annotationIDs != null)
                            {
                                if (i_annotationIDs.Contains(annotationInfo.AnnotationID))
                                {
                                    // The flag is set on the source info's GroupInfo before
                                    // conversion, not on the drawing info.
                                    annotationInfo.GroupInfo.Selected = true;
                                }
                            }
                            else
                            {
                                annotationInfo.GroupInfo.Selected = true;
                            }
                        }

                        // A null result, for a type the converter does not handle, is dropped
                        // without error and the loop goes on with the next info.
                        var drawingInfo = CDtAnnotationInfoConverter.ConvertToAnnotationDrawingInfo(annotationInfo);
                        if (drawingInfo != null)
                        {
                            if(drawingInfo.TextSettings != null)
                            {
                                // Clamps the main text size; see
                                // getAdjustAcceptableRichTextFontSize for how a size outside the
                                // accepted range is pulled back in.
                                drawingInfo.TextSettings.FontSize = getAdjustAcceptableRichTextFontSize(drawingInfo.TextSettings.FontSize);
                            }
                            // Popup run sizes are clamped only for a text note, the kind that carries its text in a popup.
                            // Popups of other annotation types keep their run sizes.
                            if(drawingInfo.AnnotationType == AnnotationTypes.TextNote)
                            {
                                var popupInfo = drawingInfo.PopupInfo;
                                if (popupInfo != null && popupInfo.RichTextInfo != null)
                                {
                                    // Each run of each popup paragraph is clamped on its own, so
                                    // runs already inside the accepted range keep their sizes
                                    // while only the others change. RunList and FontSettings must
                                    // be non-null for every run.
                                    foreach (var paraInfo in popupInfo.RichTextInfo.ParagraphList)
                                    {
                                        foreach (var runInfo in paraInfo.RunList)
                                        {
                                            runInfo.FontSettings.FontSize = getAdjustAcceptableRichTextFontSize(runInfo.FontSettings.FontSize);
                                        }
                                    }
                                }
                            }
                            // Appended after any items the caller already put in the list, in the
                            // same order as the source list.
                            io_annotationDrawingInfoList.Add(drawingInfo);
                        }
                    }

                    //グループ化モードが空でない場合はグループ情報を最適化する
                    if (i_groupDrawingMode != DtGroupDrawingMode.None)
                    {
                        // Works over the whole output list, including entries present before this
                        // call, so their group bounds, mode and flags are recomputed together with
                        // the new ones.
                        updateGroupInfo(i_groupDrawingMode, io_annotationDrawingInfoList);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("DrawingInfoConverter.ConvertToAnnotationDrawingInfoList"
                    , "Result1 = {0}"
                    , io_annotationDrawingInfoList);
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// Keeps a size that lies within MinAcceptableFontSize to MaxAcceptableFontSize. Any other
        /// size is clamped to CDtAdjustValueUtility.MinFontSize to MaxFontSize instead. The two
        /// ranges are separate, so the replacement value is bounded by the adjust limits, not by
        /// the accepted ones.
        /// </summary>
        private static double getAdjustAcceptableRichTextFontSize(double i_fontSizeSettingValue)
        {
            double ret = i_fontSizeSettingValue;
            // The test clamps the value to the accepted range and compares the result with the
            // original. A value below the minimum clamps to that minimum, differs from itself, and
            // takes the second clamp. A NaN size passes through unchanged, because Math.Max and
            // Math.Min return NaN and Double.Equals treats NaN as equal to itself.
            if (!Equals(Math.Min(Math.Max(i_fontSizeSettingValue, MinAcceptableFontSize), MaxAcceptableFontSize), i_fontSizeSettingValue))
            {
                // A size within the accepted range never reaches this line, so the adjust bounds
                // affect only sizes the resources reject.
                ret = Math.Min(Math.Max(i_fontSizeSettingValue, CDtAdjustValueUtility.MinFontSize), CDtAdjustValueUtility.MaxFontSize);
            }

            return ret;
        }

        /// <summary>
        /// 注釈描画情報にグループ情報を反映する
        /// </summary>
        /// <param name="i_groupDrawingMode">グループ注釈描画モード</param>
        /// <param name="io_annotationDrawingInfoList">注釈描画情報リスト</param>
        private static void updateGroupInfo(DtGroupDrawingMode i_groupDrawingMode, IList<CDtAbstractAnnotationDrawingInfo> io_annotationDrawingInfoList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_groupDrawingMode, io_annotationDrawingInfoList);

                // Both maps are keyed by group ID, so every member sharing an ID contributes to
                // one entry, whichever order the members appear in.
                IDictionary<uint, Rect> groupRectDictionary = new Dictionary<uint, Rect>();
                IDictionary<uint, DtRestrictOperationFlags> groupRestrictOperationSumDictionary = new Dictionary<uint, DtRestrictOperationFlags>();

                //グループを囲むRectと各種制限操作情報を取得する
                foreach (var drawingInfo in io_annotationDrawingInfoList)
                {
                    // Annotations without GroupInfo are skipped in both passes and keep all their
                    // values.
                    if (drawingInfo.GroupInfo != null)
                    {
                        // WPF's Rect constructor throws ArgumentException for a negative width or
                        // height, so every grouped member must have non-negative size here.
                        var drawingInfoRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
                        var groupRect = Rect.Empty;

                        if (groupRectDictionary.TryGetValue(drawingInfo.GroupInfo.ID, out groupRect))
                        {
                            // Rect is a struct: TryGetValue yields a copy and Union changes only
                            // that copy, so the entry is removed and re-added to store the result.
                            // For example, stored (0,0,10,10) joined with member (20,5,10,10)
                            // becomes (0,0,30,15).
                            groupRect.Union(drawingInfoRect);

                            groupRectDictionary.Remove(drawingInfo.GroupInfo.ID);
                        }
                        else
                        {
                            groupRect = drawingInfoRect;
                        }
                        groupRectDictionary.Add(drawingInfo.GroupInfo.ID, groupRect);

                        var restrictOperationSum = DtRestrictOperationFlags.None;

                        if (groupRestrictOperationSumDictionary.TryGetValue(drawingInfo.GroupInfo.ID, out restrictOperationSum))
                        {
                            // Flags are OR-combined, so the group forbids any operation that at
                            // least one member forbids. A member that cannot move and another that
                            // cannot be copied give the whole group Move | Copy.
                            restrictOperationSum |= getRestrictOperation(drawingInfo);

                            groupRestrictOperationSumDictionary.Remove(drawingInfo.GroupInfo.ID);
                        }
                        else
                        {
                            // The first member seen for an ID starts the sum with its own flags; a
                            // member that restricts nothing contributes None.
                            restrictOperationSum = getRestrictOperation(drawingInfo);
                        }
                        groupRestrictOperationSumDictionary.Add(drawingInfo.GroupInfo.ID, restrictOperationSum);
                    }
                }

                //個々の注釈描画情報に対してグループを囲む矩形と各種制限操作情報を反映する
                foreach (var drawingInfo in io_annotationDrawingInfoList)
                {
                    if (drawingInfo.GroupInfo != null)
                    {
                        var groupRect = Rect.Empty;
                        // Every ID met here was added in the first pass, so the lookup finds it as
                        // long as the list is not changed between the passes.
                        if (groupRectDictionary.TryGetValue(drawingInfo.GroupInfo.ID, out groupRect))
                        {
                            drawingInfo.GroupInfo.X = groupRect.X;
                            drawingInfo.GroupInfo.Y = groupRect.Y;
                            drawingInfo.GroupInfo.Width = groupRect.Width;
                            drawingInfo.GroupInfo.Height = groupRect.Height;
                        }
                        // The mode is written to every grouped member, whatever its selection
                        // state.
                        drawingInfo.GroupInfo.DrawingMode = i_groupDrawingMode;

                        var restrictOperationSum = DtRestrictOperationFlags.None;
                        if (groupRestrictOperationSumDictionary.TryGetValue(drawingInfo.GroupInfo.ID, out restrictOperationSum))
                        {
                            // Each member receives the group's combined flags, not only the ones
                            // derived from its own permissions.
                            drawingInfo.GroupInfo.SetRestrictFlag(restrictOperationSum);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_annotationDrawingInfoList);
            }
        }

        /// <summary>
        /// 注釈描画情報から制限操作の情報を取得する
        /// </summary>
        /// <param name="i_drawingInfo">注釈描画情報</param>
        /// <returns>制限操作の情報</returns>
        private static DtRestrictOperationFlags getRestrictOperation(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Types without a case below, such as Signature, leave None, so they add no
            // restriction to their group's sum.
            var returnValue = DtRestrictOperationFlags.None;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_drawingInfo);

                if (i_drawingInfo != null)
                {
                    // Each case casts with as and relies on the drawing info being the class that
                    // matches its AnnotationType. The seven permission queries are then mapped to
                    // flags by the bool overload.
                    switch (i_drawingInfo.AnnotationType)
                    {
                        case AnnotationTypes.MaskRectAngle:
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.MaskEllipse:
                        case AnnotationTypes.Polygon:
                            // The six shape types, masks and marker included, share the shape
                            // drawing class and its permission queries.
                            var shapeInfo = i_drawingInfo as CDtShapeAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                shapeInfo.IsMovable()
                                , shapeInfo.IsResizable()
                                , shapeInfo.CanCopy()
                                , shapeInfo.CanRemove()
                                , shapeInfo.CanChangeZindex()
                                , shapeInfo.CanGroup()
                                , shapeInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.Line:
                        case AnnotationTypes.Polyline:
                            // Line and Polyline share the line drawing class.
                            var lineInfo = i_drawingInfo as CDtLineAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                lineInfo.IsMovable()
                                , lineInfo.IsResizable()
                                , lineInfo.CanCopy()
                                , lineInfo.CanRemove()
                                , lineInfo.CanChangeZindex()
                                , lineInfo.CanGroup()
                                , lineInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteM:
                        case AnnotationTypes.Text:
                        case AnnotationTypes.StickyNoteL:
                            var textInfo = i_drawingInfo as CDtTextAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                textInfo.IsMovable()
                                , textInfo.IsResizable()
                                , textInfo.CanCopy()
                                , textInfo.CanRemove()
                                , textInfo.CanChangeZindex()
                                , textInfo.CanGroup()
                                , textInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.TextMemo:
                            var textMemoInfo = i_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                textMemoInfo.IsMovable()
                                , textMemoInfo.IsResizable()
                                , textMemoInfo.CanCopy()
                                , textMemoInfo.CanRemove()
                                , textMemoInfo.CanChangeZindex()
                                , textMemoInfo.CanGroup()
                                , textMemoInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.Image:
                        case AnnotationTypes.ImageStamp:
                            // Image and ImageStamp share the image drawing class.
                            var imageInfo = i_drawingInfo as CDtImageAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                imageInfo.IsMovable()
                                , imageInfo.IsResizable()
                                , imageInfo.CanCopy()
                                , imageInfo.CanRemove()
                                , imageInfo.CanChangeZindex()
                                , imageInfo.CanGroup()
                                , imageInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.VerticalTextStampV410:
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.DateStamp:
                            // Both text stamp kinds and DateStamp share the stamp drawing class.
                            var stampInfo = i_drawingInfo as CDtStampAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                stampInfo.IsMovable()
                                , stampInfo.IsResizable()
                                , stampInfo.CanCopy()
                                , stampInfo.CanRemove()
                                , stampInfo.CanChangeZindex()
                                , stampInfo.CanGroup()
                                , stampInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.ESeal:
                            var eSealInfo = i_drawingInfo as CDtESealAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                eSealInfo.IsMovable()
                                , eSealInfo.IsResizable()
                                , eSealInfo.CanCopy()
                                , eSealInfo.CanRemove()
                                , eSealInfo.CanChangeZindex()
                                , eSealInfo.CanGroup()
                                , eSealInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.Unknown:
                            var unknownInfo = i_drawingInfo as CDtUnknownAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                unknownInfo.IsMovable()
                                , unknownInfo.IsResizable()
                                , unknownInfo.CanCopy()
                                , unknownInfo.CanRemove()
                                , unknownInfo.CanChangeZindex()
                                , unknownInfo.CanGroup()
                                , unknownInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.Highlight:
                        case AnnotationTypes.Underline:
                        case AnnotationTypes.Strikethrough:
                        case AnnotationTypes.TextNote:
                            // Highlight, Underline, Strikethrough and TextNote share the
                            // manuscript-text drawing class.
                            var manuscriptInfo = i_drawingInfo as CDtManuscriptTextAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                manuscriptInfo.IsMovable()
                                , manuscriptInfo.IsResizable()
                                , manuscriptInfo.CanCopy()
                                , manuscriptInfo.CanRemove()
                                , manuscriptInfo.CanChangeZindex()
                                , manuscriptInfo.CanGroup()
                                , manuscriptInfo.CanGroupCancel()
                                );
                            break;
                        case AnnotationTypes.Ink:
                            var inkInfo = i_drawingInfo as CDtInkAnnotationDrawingInfo;

                            returnValue = getRestrictOperation(
                                inkInfo.IsMovable()
                                , inkInfo.IsResizable()
                                , inkInfo.CanCopy()
                                , inkInfo.CanRemove()
                                , inkInfo.CanChangeZindex()
                                , inkInfo.CanGroup()
                                , inkInfo.CanGroupCancel()
                                );
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 制限操作の情報を取得する
        /// </summary>
        /// <param name="i_canMove">移動可否情報</param>
        /// <param name="i_canResize">リサイズ可否情報</param>
        /// <param name="i_canCopy">複製可否情報</param>
        /// <param name="i_canRemove">削除可否情報</param>
        /// <param name="i_canChangeZindex">重なり順変更可否情報</param>
        /// <param name="i_canGroup">グループ化可否情報</param>
        /// <param name="i_canGroupCancel">グループ解除可否情報</param>
        /// <returns>制限操作の情報</returns>
        private static DtRestrictOperationFlags getRestrictOperation(bool i_canMove, bool i_canResize, bool i_canCopy, bool i_canRemove, bool i_canChangeZindex, bool i_canGroup, bool i_canGroupCancel)
        {
            // Each permission that is false adds its flag, and each true one adds the literal 0,
            // which converts implicitly to the enum and sets no bit. For example, only i_canMove
            // and i_canGroupCancel false gives Move | GroupCancel; all true gives None.
            return (DtRestrictOperationFlags.None
                    | (i_canMove ? 0 : DtRestrictOperationFlags.Move)
                    | (i_canResize ? 0 : DtRestrictOperationFlags.Resize)
                    | (i_canCopy ? 0 : DtRestrictOperationFlags.Copy)
                    | (i_canRemove ? 0 : DtRestrictOperationFlags.Remove)
                    | (i_canChangeZindex ? 0 : DtRestrictOperationFlags.ChangeZindex)
                    | (i_canGroup ? 0 : DtRestrictOperationFlags.Group)
                    | (i_canGroupCancel ? 0 : DtRestrictOperationFlags.GroupCancel)
                );
        }

        #endregion

        /// <summary>
        /// お気に入りから注釈描画情報を作成するクラス
        /// </summary>
        private static class CDtFavoriteConvertSupporter
        {
            /// <summary>
            /// FavoriteDataを元に注釈描画情報リストを作成する
            /// </summary>
            /// <param name="i_favoriteData">注釈描画情報</param>
            /// <param name="i_authorName">注釈作成者</param>
            /// <returns>注釈描画情報リスト</returns>
            internal static IList<CDtAbstractAnnotationDrawingInfo> ConvertFavoriteToDrawingInfo(CDtFavoriteAnnotationData i_favoriteData, string i_authorName)
            {
                // Stays null when an exception is thrown and when any child fails.
                IList<CDtAbstractAnnotationDrawingInfo> drawingInList = null;

                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name
                        , "Argument1 = {0} : Argument2 = {1}", i_favoriteData, string.Empty);

                    // Null data and a missing or empty child list are both logged and thrown
                    // rather than returned as null. Callers therefore see an exception for bad
                    // input and null only for a failed conversion.
                    if (i_favoriteData == null)
                    {
                        var ex = new ArgumentNullException("i_favoriteData");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }

                    if (i_favoriteData.FavoriteAnnotationChildList == null || i_favoriteData.FavoriteAnnotationChildList.Count <= 0)
                    {
                        var ex = new ArgumentException("not include child data", "i_favoriteData");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }

                    //作成情報のリストを作成
                    var loopCount = i_favoriteData.FavoriteAnnotationChildList.Count;
                    // The capacity matches the child count, because each successful child adds
                    // exactly one entry.
                    drawingInList = new List<CDtAbstractAnnotationDrawingInfo>(loopCount);

                    var result = true;
                    var author = i_authorName;

                    // Children are processed in list order and the result keeps that order; the
                    // first failing child stops the loop at once.
                    for (var loop = 0; loop < loopCount; ++loop)
                    {
                        // Each child's AnnotationSettings must be non-null. The author is
                        // overwritten on the favorite's own settings, so the favorite data passed
                        // in is changed by this call, and a null i_authorName is stored as it is.
                        var child = i_favoriteData.FavoriteAnnotationChildList[loop];

                        //作成者情報を上書き
                        child.AnnotationSettings.Author = author;

                        // Only text stamp settings get the font check. It runs before conversion,
                        // so any change it makes to the settings reaches the drawing info.
                        var idt = child.AnnotationSettings as CDtTextStampAnnotationSettings;
                        if (idt != null)
                        {
                            //フォントの存在確認
                            CDtUserStampDataUtility.ReflectTextStampDefaultFontName(idt);
                        }

                        // Goes through the outer wrapper, so each child's conversion is logged
                        // separately. A null result means the settings type has no conversion, and
                        // the whole favorite then fails.
                        var drawing = CDtDrawingInfoConverter.ConvertSettingsToDrawingInfo(child.AnnotationSettings);
                        if (drawing == null)
                        {
                            result = false;
                            break;
                        }

                        // Lays the favorite's stored geometry and type-specific data over the
                        // freshly converted drawing. A false result means an image failed
                        // validation or an argument was null.
                        result = reflectFavoriteChildData(i_favoriteData.FavoriteAnnotationChildList[loop], drawing);
                        if (result == false)
                        {
                            break;
                        }

                        drawingInList.Add(drawing);
                    }

                    // All or nothing: if any child fails, drawings already built for earlier
                    // children are discarded and null is returned. The finally block still logs
                    // that null.
                    if (!result)
                    {
                        drawingInList = null;
                        return drawingInList;
                    }

                    // Null also stands for an empty result, so callers only need to check for
                    // null.
                    if (drawingInList.Count <= 0)
                    {
                        drawingInList = null;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", drawingInList);
                }

                return drawingInList;
            }

            /// <summary>
            /// 注釈情報を気付き一覧から選択した情報を反映させる
            /// </summary>
            /// <param name="i_childData">注釈Favoriteの子情報</param>
            /// <param name="io_annotationDrawing">注釈描画情報</param>
            /// <returns>反映結果（false：反映失敗）</returns>
            private static bool reflectFavoriteChildData(CDtFavoriteAnnotationChildData i_childData, CDtAbstractAnnotationDrawingInfo io_annotationDrawing)
            {
                // Starts false, so a null child or drawing reports failure without touching
                // anything.
                bool returnValue = false;

                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}"
                                            , i_childData, io_annotationDrawing);

                    if (i_childData != null && io_annotationDrawing != null)
                    {
                        // Counted as success from here on; among the cases below only the image
                        // case can turn it back to false.
                        returnValue = true;

                        //座標情報 ※画像情報以外はAnnotationSettingから情報取得することができない為
                        io_annotationDrawing.X = i_childData.X;
                        io_annotationDrawing.Y = i_childData.Y;
                        io_annotationDrawing.Width = i_childData.Width;
                        io_annotationDrawing.Height = i_childData.Height;
                        // The favorite's RotateRatio is used directly as the rotation angle in
                        // degrees, and later cases rely on the value being set here.
                        io_annotationDrawing.RotateAngle = i_childData.RotateRatio;

                        //付箋の情報がある場合はpopupの情報を作成
                        if (0 < i_childData.PopupWidth && 0 < i_childData.PopupHeight)
                        {
                            // A popup is built only when both popup width and height are positive.
                            // Otherwise the drawing keeps whatever PopupInfo the settings
                            // conversion gave it. The new RichTextInfo takes the saved paragraphs,
                            // replacing any popup text made from the settings.
                            io_annotationDrawing.PopupInfo = new CDtPopupInfo();
                            io_annotationDrawing.PopupInfo.X = i_childData.PopupX;
                            io_annotationDrawing.PopupInfo.Y = i_childData.PopupY;
                            io_annotationDrawing.PopupInfo.Width = i_childData.PopupWidth;
                            io_annotationDrawing.PopupInfo.Height = i_childData.PopupHeight;
                            io_annotationDrawing.PopupInfo.RichTextInfo = new CDtRichTextInfo();
                            io_annotationDrawing.PopupInfo.RichTextInfo.SetParagraphList(i_childData.PopupParagraphList);
                        }

                        //注釈種別
                        switch (io_annotationDrawing.AnnotationType)
                        {
                            // Types without a case here, such as Highlight, Marker or ESeal, get
                            // only the position, rotation and popup data set above.
                            case AnnotationTypes.Line:
                            case AnnotationTypes.Polyline:
                                var lineInfo = io_annotationDrawing as CDtLineAnnotationDrawingInfo;
                                if (lineInfo != null)
                                {
                                    // The vertex list must be non-null. With no vertices, the
                                    // saved line ends are offsets from the child's origin: X = 100
                                    // and LineStartX = 5 give a start X of 105. With vertices, the
                                    // first and last are taken as absolute points and the saved
                                    // line ends are ignored.
                                    var vertices = i_childData.AnnotationSettings.ShapeSettings.VerticesPositions;
                                    if (vertices.Count == 0)
                                    {
                                        lineInfo.StartLinePoint = new Point(i_childData.LineStartX + i_childData.X, i_childData.LineStartY + i_childData.Y);
                                        lineInfo.EndLinePoint = new Point(i_childData.LineEndX + i_childData.X, i_childData.LineEndY + i_childData.Y);
                                    }
                                    else
                                    {
                                        lineInfo.StartLinePoint = new Point(vertices.First().X,vertices.First().Y);
                                        lineInfo.EndLinePoint = new Point(vertices.Last().X, vertices.Last().Y);

                                    }
                                    // 描画アルゴリズム的に、Opacityを対象のプロパティへ逐一設定する必要がある（will-Project-1.3.0-017）
                                    var opacity = i_childData.AnnotationSettings.ColorOpacity;
                                    // The settings opacity is pushed into both the line and the
                                    // fill color, in addition to the drawing's overall Opacity set
                                    // during conversion.
                                    lineInfo.ShapeSettings.LineColor.Opacity = opacity;
                                    lineInfo.ShapeSettings.FillColor.Opacity = opacity;
                                }
                                break;
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.Polygon:
                            case AnnotationTypes.RectAngle:
                                var shapeInfo = io_annotationDrawing as CDtShapeAnnotationDrawingInfo;
                                if (shapeInfo != null)
                                {
                                    // 描画アルゴリズム的に、Opacityを対象のプロパティへ逐一設定する必要がある（will-Project-1.3.0-017）
                                    var opacity = i_childData.AnnotationSettings.ColorOpacity;
                                    shapeInfo.ShapeSettings.LineColor.Opacity = opacity;
                                    shapeInfo.ShapeSettings.FillColor.Opacity = opacity;
                                }
                                break;
                            case AnnotationTypes.Image:
                            case AnnotationTypes.ImageStamp:
                                //画像系は画像ファイルの取得／サイズの取得 失敗したら不可
                                var imageInfo = io_annotationDrawing as CDtImageAnnotationDrawingInfo;
                                if (imageInfo != null)
                                {
                                    //errorHandlerメソッド作成
                                    ErrorActionHandler errAction = errorActionForFavoriteCreate;

                                    // On a validation failure the helper calls
                                    // errorActionForFavoriteCreate, which shows a message. The
                                    // false result then makes the caller drop the whole favorite.
                                    returnValue = CDtAnnotationUIUtility.IsValidImage(imageInfo.ImageSourcePath, errAction);
                                    if (returnValue)
                                    {
                                        // Width and height come from the image source returned for
                                        // the path and replace any size set during settings
                                        // conversion.
                                        var imageSource = CDtImageDataUtility.GetImageSource(imageInfo.ImageSourcePath);

                                        imageInfo.ImageWidth = imageSource.Width;
                                        imageInfo.ImageHeight = imageSource.Height;
                                    }
                                }

                                break;
                            case AnnotationTypes.VerticalTextStampV410:
                            case AnnotationTypes.HorizontalTextStampV410:
                                // The helper is evaluated first and returns true on every path, so
                                // it always runs and the result stays as set above.
                                returnValue = reflectFavoriteChildDataForTextStamp(i_childData, io_annotationDrawing) && returnValue;
                                break;
                            case AnnotationTypes.DateStamp:
                                //テキストスタンプJudgementどおりだが、UIのサイズを取得する必要がある
                                var stampInfo = io_annotationDrawing as CDtStampAnnotationDrawingInfo;
                                if (stampInfo != null)
                                {
                                    var sampleData = i_childData.AnnotationSettings as CDtStampAnnotationSettings;
                                    if (sampleData != null)
                                    {
                                        // Date defaults are filled in before the stamp text is
                                        // built from them, and the pattern fields copied further
                                        // down read the filled-in values.
                                        CDtDefaultValueUtility.ReplaceDefaultDateDetailSettings(sampleData);

                                        // Without a stored flag the stamp counts as not fixed.
                                        var isFixedTime = false;
                                        if (sampleData.DateData.IsFixedTime.HasValue)
                                        {
                                            isFixedTime = sampleData.DateData.IsFixedTime.Value;
                                        }

                                        // The current time is only a fallback for building the
                                        // text. FixedTime further down reads
                                        // DateData.DateTime.Value directly, which throws
                                        // InvalidOperationException unless a date is present by
                                        // then.
                                        var dateTime = DateTime.Now;
                                        if (sampleData.DateData.DateTime.HasValue)
                                        {
                                            dateTime = sampleData.DateData.DateTime.Value;
                                        }

                                        // The first overload needs both a non-empty format and a
                                        // culture. If either is missing, the overload that takes
                                        // the format string is used, and that string may be null
                                        // or empty.
                                        if (!string.IsNullOrEmpty(sampleData.DateData.DateFormat)
                                            && sampleData.DateData.Culture != null)
                                        {
                                            // フォーマット情報がある場合はダイアログで日付を変更したイベントと同じ処理をして反映する
                                            CDtUserStampDataUtility.ReflectStampDateText(isFixedTime, dateTime, sampleData);
                                        }
                                        else
                                        {
                                            // フォーマット情報がない場合は以前の仕様に基づき生成する（後方互換対応）
                                            CDtUserStampDataUtility.ReflectStampDateText(sampleData.DateData.DateFormat, isFixedTime, dateTime, sampleData);
                                        }

                                        //ブロック情報を設定（改めて作成すると、コンストラクタ上に指定した初期値が設定されない値があるのでクリアするようにした。）
                                        createBlockInfoList(sampleData, stampInfo.BlockInfoList);

                                        //出力された注釈では日時の変更ボタンを表示させて欲しくないので、そういう形で固定化しているようだ・・・
                                        stampInfo.FixedTime = sampleData.DateData.DateTime.Value.ToString(CultureInfo.InvariantCulture);

                                        // The culture, calendar, format and AM/PM designators are
                                        // copied after the defaults were applied, so they match
                                        // the text just generated.
                                        stampInfo.DatePatternCulture = sampleData.DateData.Culture;
                                        stampInfo.DatePatternCalendarInfo = sampleData.DateData.CalendarName;
                                        stampInfo.DatePatternCalendarType = sampleData.DateData.CalendarType;
                                        stampInfo.DatePatternFormat = sampleData.DateData.DateFormat;
                                        stampInfo.AMDesignator = sampleData.DateData.AMDesignator;
                                        stampInfo.PMDesignator = sampleData.DateData.PMDesignator;
                                    }

                                    //UIからスタンプサイズを取得。回転情報も反映している。
                                    var stampUi = CDtAnnotationDrawer.GetDateStampAnnotationUIElement(stampInfo) as FrameworkElement;
                                    // The angle is floored to an int and tested mod 180: 0 or 180
                                    // keep the measured width and height, and 90 or 270 swap them.
                                    // Any angle that is not a multiple of 180 swaps, for example
                                    // 45. Negative angles behave the same, since -90 % 180 is -90.
                                    if ((int)Math.Floor(io_annotationDrawing.RotateAngle) % 180 == 0)
                                    {
                                        io_annotationDrawing.Width = stampUi.Width;
                                        io_annotationDrawing.Height = stampUi.Height;
                                    }
                                    else
                                    {
                                        io_annotationDrawing.Width = stampUi.Height;
                                        io_annotationDrawing.Height = stampUi.Width;
                                    }
                                }
                                break;
                            case AnnotationTypes.TextBox:
                            case AnnotationTypes.StickyNoteM:
                            case AnnotationTypes.Text:
                            case AnnotationTypes.StickyNoteL:
                                // textInfo is also used after this null check, so for these types
                                // the drawing must be a CDtTextAnnotationDrawingInfo.
                                var textInfo = io_annotationDrawing as CDtTextAnnotationDrawingInfo;
                                if (textInfo != null)
                                {
                                    textInfo.RichTextInfo.SetParagraphList(i_childData.TextParagraphList);
                                }

                                //回転角度に応じて元のサイズを設定
                                if (i_childData.RotateRatio == 0 || i_childData.RotateRatio == 180)
                                {
                                    // Width and Height here are the favorite's values set above.
                                    // At 90 or 270 degrees they are swapped for the original size,
                                    // so 200 x 50 becomes an original of 50 x 200. Any other
                                    // angle, such as 45, leaves the original size untouched.
                                    textInfo.OriginalWidth = textInfo.Width;
                                    textInfo.OriginalHeight = textInfo.Height;
                                }
                                else if (i_childData.RotateRatio == 90 || i_childData.RotateRatio == 270)
                                {
                                    textInfo.OriginalWidth = textInfo.Height;
                                    textInfo.OriginalHeight = textInfo.Width;
                                }
                                break;
                            case AnnotationTypes.TextMemo:
                                var textMemoDrawingInfo = io_annotationDrawing as CDtTextMemoAnnotationDrawingInfo;
                                if (textMemoDrawingInfo != null)
                                {
                                    // Box values are set as saved, and the box's original size is
                                    // set equal to its current size.
                                    textMemoDrawingInfo.BoxX = i_childData.TextMemoTextX;
                                    textMemoDrawingInfo.BoxY = i_childData.TextMemoTextY;
                                    textMemoDrawingInfo.BoxWidth = i_childData.TextMemoTextWidth;
                                    textMemoDrawingInfo.BoxHeight = i_childData.TextMemoTextHeight;
                                    textMemoDrawingInfo.BoxOriginalWidth = i_childData.TextMemoTextWidth;
                                    textMemoDrawingInfo.BoxOriginalHeight = i_childData.TextMemoTextHeight;
                                    textMemoDrawingInfo.LineX = i_childData.TextMemoLineX;
                                    textMemoDrawingInfo.LineY = i_childData.TextMemoLineY;
                                    textMemoDrawingInfo.LineWidth = i_childData.TextMemoLineWidth;
                                    textMemoDrawingInfo.LineHeight = i_childData.TextMemoLineHeight;
                                    // Line points are saved relative to the line's origin:
                                    // TextMemoLineX = 50 and LineStartX = 10 give an absolute
                                    // start X of 60. The end and refraction points use the same
                                    // offset.
                                    textMemoDrawingInfo.StartLinePoint = new Point(i_childData.LineStartX + i_childData.TextMemoLineX, i_childData.LineStartY + i_childData.TextMemoLineY);
                                    textMemoDrawingInfo.EndLinePoint = new Point(i_childData.LineEndX + i_childData.TextMemoLineX, i_childData.LineEndY + i_childData.TextMemoLineY);
                                    textMemoDrawingInfo.RefractionPoint = new Point(i_childData.LineRefractionX + i_childData.TextMemoLineX, i_childData.LineRefractionY + i_childData.TextMemoLineY);
                                    textMemoDrawingInfo.RichTextInfo.SetParagraphList(i_childData.TextParagraphList);
                                }
                                break;
                            case AnnotationTypes.Ink:
                                var inkInfo = io_annotationDrawing as CDtInkAnnotationDrawingInfo;
                                if (inkInfo != null)
                                {
                                    // 描画アルゴリズム的に、Opacityを対象のプロパティへ逐一設定する必要がある（will-Project-1.3.0-017）
                                    var opacity = i_childData.AnnotationSettings.ColorOpacity;
                                    inkInfo.ShapeSettings.LineColor.Opacity = opacity;
                                    inkInfo.ShapeSettings.FillColor.Opacity = opacity;

                                    // Strokes are appended to whatever InkStrokes already holds
                                    // rather than replacing it, and their order is kept.
                                    foreach (var stroke in i_childData.InkStrokeList)
                                    {
                                        inkInfo.InkStrokes.Add(stroke);
                                    }
                                }
                                break;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}, Result = {1}"
                        , returnValue, io_annotationDrawing);
                }

                return returnValue;
            }

            /// <summary>
            /// テキストスタンプの注釈情報を気付き一覧から選択した情報を反映させる
            /// </summary>
            /// <param name="i_childData">注釈Favoriteの子情報</param>
            /// <param name="io_annotationDrawing">注釈描画情報</param>
            /// <returns>反映結果（false：反映失敗）</returns>
            private static bool reflectFavoriteChildDataForTextStamp(CDtFavoriteAnnotationChildData i_childData, CDtAbstractAnnotationDrawingInfo io_annotationDrawing)
            {
                // If the drawing is not a text stamp drawing nothing is changed. The method
                // returns true on every path, so it never causes a favorite to fail.
                var drawingInfo = io_annotationDrawing as CDtTextStampAnnotationDrawingInfo;
                if (drawingInfo != null)
                {
                    // The date text, block list and patterns are rebuilt only for text stamp
                    // settings; the sizing choice and measuring below run either way.
                    var sampleData = i_childData.AnnotationSettings as CDtTextStampAnnotationSettings;

                    if (sampleData != null)
                    {
                        // Same date handling as the DateStamp case: the defaults come first, a
                        // missing flag means not fixed, and the current time is used only for the
                        // text. FixedTime below again reads DateData.DateTime.Value and needs a
                        // date to be present.
                        CDtDefaultValueUtility.ReplaceDefaultDateDetailSettings(sampleData);

                        var isFixedTime = false;
                        if (sampleData.DateData.IsFixedTime.HasValue)
                        {
                            isFixedTime = sampleData.DateData.IsFixedTime.Value;
                        }

                        var dateTime = DateTime.Now;
                        if (sampleData.DateData.DateTime.HasValue)
                        {
                            dateTime = sampleData.DateData.DateTime.Value;
                        }

                        if (!string.IsNullOrEmpty(sampleData.DateData.DateFormat)
                            && sampleData.DateData.Culture != null)
                        {
                            // フォーマット情報がある場合はダイアログで日付を変更したイベントと同じ処理をして反映する
                            CDtUserStampDataUtility.ReflectStampDateText(isFixedTime, dateTime, sampleData);
                        }
                        else
                        {
                            // フォーマット情報がない場合は以前の仕様に基づき生成する（後方互換対応）
                            CDtUserStampDataUtility.ReflectStampDateText(sampleData.DateData.DateFormat, isFixedTime, dateTime, sampleData);
                        }

                        //ブロック情報を設定（改めて作成すると、コンストラクタ上に指定した初期値が設定されない値があるのでクリアするようにした。）
                        createBlockInfoList(sampleData, drawingInfo.BlockInfoList);

                        //出力された注釈では日時の変更ボタンを表示させて欲しくないので、そういう形で固定化しているようだ・・・
                        drawingInfo.FixedTime = sampleData.DateData.DateTime.Value.ToString(CultureInfo.InvariantCulture);

                        // The pattern fields are copied after the defaults were applied.
                        drawingInfo.DatePatternCulture = sampleData.DateData.Culture;
                        drawingInfo.DatePatternCalendarInfo = sampleData.DateData.CalendarName;
                        drawingInfo.DatePatternCalendarType = sampleData.DateData.CalendarType;
                        drawingInfo.DatePatternFormat = sampleData.DateData.DateFormat;
                        drawingInfo.AMDesignator = sampleData.DateData.AMDesignator;
                        drawingInfo.PMDesignator = sampleData.DateData.PMDesignator;
                    }

                    //サイズ情報がフェイバリットに指定されているかどうか
                    var flagSizeSpecified = drawingInfo.BoxWidth > 0 && drawingInfo.BoxHeight > 0;

                    //テキストブロックで固定の日付が存在するかどうか
                    var flagFixedDateExist = true;
                    //ただしfixedTimeが有効化されている場合はテキストブロックの状態を見る必要がない
                    if (!drawingInfo.IsFixedTime)
                    {
                        // Skipped when the drawing is fixed-time. Otherwise any block that is in
                        // use and of type Normal clears the flag; unused blocks and other block
                        // types are ignored.
                        foreach (var blockInfo in drawingInfo.BlockInfoList)
                        {
                            if (blockInfo.IsUse == true && blockInfo.BlockType == DtBlockType.Normal)
                            {
                                flagFixedDateExist = false;
                                break;
                            }
                        }
                    }

                    //サイズ情報が与えられている　かつ　文が完全に固定された日付である　場合は外部指定扱いにする（文字数による増減を考慮しないようにする）
                    if (flagSizeSpecified && flagFixedDateExist)
                    {
                        // For example, box 120 x 40 with IsFixedTime true gives
                        // SpecifiedOuterSize. The same box with an in-use Normal block, or a box
                        // of zero width, gives SpecifiedFontSize.
                        drawingInfo.StampSizings = DtTextStampSizings.SpecifiedOuterSize;
                    }
                    else
                    {
                        drawingInfo.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                    }

                    //テキストスタンプのスタンプサイズ情報を計算
                    //計算の都合上CDtTextStampであることが前提
                    var angle = (int)Math.Floor(io_annotationDrawing.RotateAngle);

                    Size stampSize = Size.Empty;
                    // The draw arguments are built only after the sizing mode and block list are
                    // set.
                    var inTextStampArgs = CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(drawingInfo);

                    if (angle % 180 != 0)
                    {
                        // For a stamp whose angle is not a multiple of 180, the outer size is
                        // swapped before measuring: at 90 degrees, an outer size of 120 x 40 is
                        // measured as 40 x 120.
                        inTextStampArgs.OuterSize = new Size(inTextStampArgs.OuterSize.Height, inTextStampArgs.OuterSize.Width);
                    }

                    // Only StampSize is taken from the computed stamp information.
                    stampSize = CDtAnnotationDrawerUtility.GetTextStampInfo(inTextStampArgs).StampSize;

                    if (angle % 180 == 0)
                    {
                        io_annotationDrawing.Width = stampSize.Width;
                        io_annotationDrawing.Height = stampSize.Height;
                    }
                    else
                    {
                        // The measured size is swapped back into the drawing's Width and Height.
                        // The box size is swapped as well, so box 120 x 40 is stored as 40 x 120
                        // at 90 degrees.
                        io_annotationDrawing.Width = stampSize.Height;
                        io_annotationDrawing.Height = stampSize.Width;

                        //U145x-137
                        var tempSize = drawingInfo.BoxWidth;
                        drawingInfo.BoxWidth = drawingInfo.BoxHeight;
                        drawingInfo.BoxHeight = tempSize;
                    }
                }

                return true;
            }

            /// <summary>
            /// GUI状の情報をドキュメントモデルの情報に置き換える
            /// </summary>
            /// <param name="i_stampAnnotationSettings">スタンプ注釈設定情報</param>
            /// <param name="io_blockInfo">文字ブロック描画情報リスト</param>
            private static void createBlockInfoList(CDtStampAnnotationSettings i_stampAnnotationSettings
                , IList<CDtStampBlockDrawingInfo> io_blockInfo)
            {
                // The target list is cleared first, so it ends with exactly one entry per setting,
                // in settings order. An empty setting list leaves it empty.
                io_blockInfo.Clear();

                foreach (var setting in i_stampAnnotationSettings.BlockSettingList)
                {
                    //文字ブロック情報の作成
                    var blockInfo = new CDtStampBlockDrawingInfo();

                    blockInfo.BlockType = setting.BlockType;
                    blockInfo.IsUse = setting.IsUse;
                    blockInfo.LineSpacing = setting.LineSpacing;
                    blockInfo.Text = setting.Text;
                    blockInfo.TextAlignment = setting.TextAlignment;
                    blockInfo.TextProperty = setting.TextProperty.Clone();

                    io_blockInfo.Add(blockInfo);
                }
            }

            /// <summary>
            /// 読み込みエラー時のエラーハンドラ
            /// </summary>
            /// <param name="i_exception">例外情報</param>
            /// <param name="i_sourceFile">例外発生ファイル</param>
            /// <param name="i_errorMode">エラー発生時の処理モード</param>
            private static void errorActionForFavoriteCreate(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}"
                                            , i_exception, i_sourceFile, i_errorMode);

                    //messageIDは共通部分を与える
                    var msgId = "MG_ANO_0074";

                    // LogIdは"WANO302"+statusの2桁ゼロ埋め
                    var logTypeId = "WANO302";
                    // Convert.ToInt32 gives the enum's underlying value, which is formatted with
                    // at least two digits: 3 gives "WANO30203", 12 gives "WANO30212" and 123 gives
                    // "WANO302123".
                    var errorMode = Convert.ToInt32(i_errorMode, CultureInfo.InvariantCulture);
                    var logId = string.Format(CultureInfo.InvariantCulture, "{0}{1}", logTypeId, errorMode.ToString("D2", CultureInfo.InvariantCulture));

                    // The exception is logged only when one is given; the message box is shown
                    // either way, naming the file that failed.
                    if (i_exception != null)
                    {
                        CDtDefines.LOGGER.LogErrorException(i_exception);
                    }

                    //エラーハンドラ内でメッセージボックスの表示を行う
                    CDtShowMessageBox.ShowMessageBox(msgId, logId, i_sourceFile);
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, string.Empty, null);
                }
            }
        }

        /// <summary>
        /// AnnotationSettingをAnnotationDrawingInfoに変換するクラス
        /// </summary>
        private static class CDtSettingsConvertSupporter
        {
            /// <summary>
            /// AnnotationSettingをAnnotationDrawingInfoに変換する
            /// </summary>
            /// <param name="i_annotationSettings">注釈設定情報</param>
            /// <returns>注釈描画情報</returns>
            internal static CDtAbstractAnnotationDrawingInfo ConvertSettingsToDrawingInfo(CDtAbstractAnnotationSettings i_annotationSettings)
            {
                CDtAbstractAnnotationDrawingInfo ans = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_annotationSettings);

                    // i_annotationSettings must be non-null. The factory picks the drawing class
                    // from the annotation type, and a null result skips every step below so the
                    // method returns null.
                    ans = CDtAnnotationDataCreator.CreateAnnotationDrawingInfo(i_annotationSettings.AnnotationType);

                    // These casts are done up front for the text and text stamp cases below; each
                    // is null when the settings are of another class.
                    var manuscriptTextAnnotationDrawingInfo = ans as CDtTextAnnotationDrawingInfo;
                    var textAnnotationSettings = i_annotationSettings as CDtTextAnnotationSettings;
                    var textStampAnnotationSettings = i_annotationSettings as CDtTextStampAnnotationSettings;

                    if (ans != null)
                    {
                        ans.Author = i_annotationSettings.Author;

                        // Every listed type keeps its drawing. Any type with no case goes to
                        // default, which discards the drawing so the method returns null.
                        switch (i_annotationSettings.AnnotationType)
                        {
                            // These types need nothing type-specific here; they get only the
                            // shared shape, opacity and popup steps after the switch.
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.MaskRectAngle:
                            case AnnotationTypes.Polygon:
                            case AnnotationTypes.RectAngle:
                            case AnnotationTypes.Marker:
                            case AnnotationTypes.MaskEllipse:
                            case AnnotationTypes.Highlight:
                            case AnnotationTypes.Underline:
                            case AnnotationTypes.Strikethrough:
                            case AnnotationTypes.TextNote:
                            case AnnotationTypes.Ink:
                                //処理なし
                                break;
                            case AnnotationTypes.Line:
                            case AnnotationTypes.Polyline:
                                // Line and Polyline rely on matching settings and drawing classes;
                                // only the line-end types are copied here.
                                var lineAns = ans as CDtLineAnnotationDrawingInfo;
                                var lineAlSttins = i_annotationSettings as CDtLineAnnotationSettings;

                                lineAns.StartLineType = lineAlSttins.LineStartType;
                                lineAns.EndLineType = lineAlSttins.LineEndType;
                                break;
                            case AnnotationTypes.Image:
                            case AnnotationTypes.ImageStamp:
                                var imageSttins = i_annotationSettings as CDtImageAnnotationSettings;
                                var imageAns = ans as CDtImageAnnotationDrawingInfo;

                                // The path is always copied. The image size is read from the
                                // source file only when the settings carry an ImageSource;
                                // otherwise ImageWidth and ImageHeight keep the factory's values.
                                imageAns.ImageSourcePath = imageSttins.SourceFile;
                                if (imageSttins.ImageSource != null)
                                {
                                    var imageSz = CDtAnnotationUIUtility.GetImageSize(imageSttins.SourceFile);

                                    imageAns.ImageWidth = imageSz.Width;
                                    imageAns.ImageHeight = imageSz.Height;
                                }
                                imageAns.StampID = imageSttins.StampID;

                                break;
                            case AnnotationTypes.TextBox:
                            case AnnotationTypes.StickyNoteL:
                            case AnnotationTypes.StickyNoteM:
                            case AnnotationTypes.Text:
                                //結構共通部分があるようだ
                                var txtAns = manuscriptTextAnnotationDrawingInfo;
                                var txtStts = textAnnotationSettings;

                                // Font, line height and alignment come from the settings. A
                                // missing alignment keeps the drawing's current alignment, which
                                // the paragraph built below then uses too.
                                txtAns.RichTextInfo.FontSettings = convertTextPropertyToRichTextFontSettingsInfo(txtStts.TextProperty);
                                txtAns.RichTextInfo.LineHeight = txtStts.TextLineHeight;

                                if (txtStts.TextAlignment.HasValue)
                                {
                                    txtAns.RichTextInfo.TextAlignment = txtStts.TextAlignment.Value;
                                }

                                var textParagraphInfo = createRichTextParagraphInfo(txtStts.TextProperty, txtAns.RichTextInfo.LineHeight, txtAns.RichTextInfo.TextAlignment);

                                // One paragraph with one run, whose text is not set here, is added
                                // after any paragraphs the new drawing already holds.
                                txtAns.RichTextInfo.ParagraphList.Add(textParagraphInfo);
                                break;
                            case AnnotationTypes.VerticalTextStampV410:
                            case AnnotationTypes.HorizontalTextStampV410:
                                var textStampAns = ans as CDtTextStampAnnotationDrawingInfo;
                                //文字列系共通処理

                                if (textStampAnnotationSettings != null)
                                {
                                    // The line color is copied only when present, and the box,
                                    // padding, rounding and stamp-type fields only when the
                                    // settings are text stamp settings.
                                    if (textStampAnnotationSettings.ShapeSettings.LineColor != null)
                                    {
                                        textStampAns.ShapeSettings.LineColor = textStampAnnotationSettings.ShapeSettings.LineColor.CloneCurrentValue();
                                    }
                                    
                                    textStampAns.StampBoxType = textStampAnnotationSettings.StampBoxType;
                                    textStampAns.BoxWidth = textStampAnnotationSettings.BoxSize.Width;
                                    textStampAns.BoxHeight = textStampAnnotationSettings.BoxSize.Height;
                                    textStampAns.PaddingTopBottom = textStampAnnotationSettings.PaddingTopBottom;
                                    textStampAns.PaddingLeftRight = textStampAnnotationSettings.PaddingLeftRight;
                                    textStampAns.RoundRatio = textStampAnnotationSettings.RoundRatio;
                                    textStampAns.StampType = textStampAnnotationSettings.StampType;
                                }

                                // The block list, date patterns and stamp ID read
                                // textStampAnnotationSettings outside that null check, so it must
                                // be non-null for these types.
                                textStampAns.BlockInfoList.Clear();
                                foreach (var setting in textStampAnnotationSettings.BlockSettingList)
                                {
                                    //文字ブロック情報の作成
                                    var blockInfo = new CDtStampBlockDrawingInfo();

                                    blockInfo.BlockType = setting.BlockType;
                                    blockInfo.IsUse = setting.IsUse;
                                    blockInfo.LineSpacing = setting.LineSpacing;
                                    blockInfo.Text = setting.Text;
                                    blockInfo.TextAlignment = setting.TextAlignment;
                                    blockInfo.TextProperty = setting.TextProperty.Clone();

                                    textStampAns.BlockInfoList.Add(blockInfo);
                                }

                                textStampAns.DatePatternCulture = textStampAnnotationSettings.DateData.Culture;
                                textStampAns.DatePatternCalendarInfo = textStampAnnotationSettings.DateData.CalendarName;
                                textStampAns.DatePatternCalendarType = textStampAnnotationSettings.DateData.CalendarType;
                                textStampAns.DatePatternFormat = textStampAnnotationSettings.DateData.DateFormat;
                                textStampAns.AMDesignator = textStampAnnotationSettings.DateData.AMDesignator;
                                textStampAns.PMDesignator = textStampAnnotationSettings.DateData.PMDesignator;

                                //GUI情報の都合上なかなかここでは処理するのが難しいね
                                var tempDate = DateTime.MinValue;
                                // The first present value is used: DateTime, then Date, then Time.
                                // With none of them, DateTime.MinValue is used, which the
                                // invariant culture formats as "01/01/0001 00:00:00".
                                if (textStampAnnotationSettings.DateData.DateTime.HasValue)
                                {
                                    tempDate = textStampAnnotationSettings.DateData.DateTime.Value;
                                }
                                else if (textStampAnnotationSettings.DateData.Date.HasValue)
                                {
                                    tempDate = textStampAnnotationSettings.DateData.Date.Value;
                                }
                                else if (textStampAnnotationSettings.DateData.Time.HasValue)
                                {
                                    tempDate = textStampAnnotationSettings.DateData.Time.Value;
                                }
                                textStampAns.FixedTime = tempDate.ToString(CultureInfo.InvariantCulture);

                                // Without a stored flag IsFixedTime keeps the value the factory
                                // gave it.
                                if (textStampAnnotationSettings.DateData.IsFixedTime.HasValue)
                                {
                                    textStampAns.IsFixedTime = textStampAnnotationSettings.DateData.IsFixedTime.Value;
                                }

                                textStampAns.StampID = textStampAnnotationSettings.StampID;

                                break;
                            case AnnotationTypes.DateStamp:
                                var stampAns = ans as CDtStampAnnotationDrawingInfo;
                                var stampSttins = i_annotationSettings as CDtStampAnnotationSettings;

                                // Here the line color is cloned without a null check, so DateStamp
                                // settings must carry one.
                                stampAns.ShapeSettings.LineColor = stampSttins.ShapeSettings.LineColor.CloneCurrentValue();

                                //先頭が固定ブロックの場合のみブロック情報を作成
                                if (stampSttins.BlockSettingList.Count > 0 && stampSttins.BlockSettingList[0].BlockType == DtBlockType.Normal)
                                {
                                    // Blocks are copied only when the first setting block is
                                    // Normal. An empty list or a different first block type leaves
                                    // the factory's block list in place.
                                    stampAns.BlockInfoList.Clear();
                                    foreach (var stampSetting in stampSttins.BlockSettingList)
                                    {
                                        //文字ブロック情報の作成
                                        var stampBlockInfo = new CDtStampBlockDrawingInfo();

                                        stampBlockInfo.BlockType = stampSetting.BlockType;
                                        stampBlockInfo.IsUse = stampSetting.IsUse;
                                        stampBlockInfo.LineSpacing = stampSetting.LineSpacing;
                                        stampBlockInfo.Text = stampSetting.Text;
                                        stampBlockInfo.TextAlignment = stampSetting.TextAlignment;
                                        stampBlockInfo.TextProperty = stampSetting.TextProperty.Clone();

                                        stampAns.BlockInfoList.Add(stampBlockInfo);
                                    }
                                }

                                stampAns.DatePatternCulture = stampSttins.DateData.Culture;
                                stampAns.DatePatternCalendarInfo = stampSttins.DateData.CalendarName;
                                stampAns.DatePatternCalendarType = stampSttins.DateData.CalendarType;
                                stampAns.DatePatternFormat = stampSttins.DateData.DateFormat;
                                stampAns.AMDesignator = stampSttins.DateData.AMDesignator;
                                stampAns.PMDesignator = stampSttins.DateData.PMDesignator;

                                // FixedTime is set only when a full date-time exists; unlike the
                                // text stamp case there is no fallback to Date, Time or MinValue.
                                if (stampSttins.DateData.DateTime.HasValue)
                                {
                                    stampAns.FixedTime = stampSttins.DateData.DateTime.Value.ToString(CultureInfo.InvariantCulture);
                                }

                                if (stampSttins.DateData.IsFixedTime.HasValue)
                                {
                                    stampAns.IsFixedTime = stampSttins.DateData.IsFixedTime.Value;
                                }

                                // Always font-size driven here. The favorite path does not change
                                // this for DateStamp; it only measures the stamp's UI size.
                                stampAns.StampSizings = DtTextStampSizings.SpecifiedFontSize;
                                break;
                            case AnnotationTypes.TextMemo:
                                var txtMemoAns = ans as CDtTextMemoAnnotationDrawingInfo;
                                var txtMemoAl = i_annotationSettings as CDtTextMemoAnnotationSettings;

                                txtMemoAns.RichTextInfo.FontSettings = convertTextPropertyToRichTextFontSettingsInfo(txtMemoAl.TextProperty);
                                txtMemoAns.RichTextInfo.LineHeight = txtMemoAl.TextLineHeight;

                                if (txtMemoAl.TextAlignment.HasValue)
                                {
                                    txtMemoAns.RichTextInfo.TextAlignment = txtMemoAl.TextAlignment.Value;
                                }

                                var comParagraphInfo = createRichTextParagraphInfo(txtMemoAl.TextProperty, txtMemoAns.RichTextInfo.LineHeight, txtMemoAns.RichTextInfo.TextAlignment);

                                //ユーザー名表示文章の追加部分
                                txtMemoAns.Author = txtMemoAl.Author;
                                // The author line becomes the first run's text: author "abc" gives
                                // "abc:\n", and a null or empty author gives an empty string.
                                // RunList[0] exists because createRichTextParagraphInfo always
                                // adds one run.
                                var authorName = string.Empty;
                                if (!string.IsNullOrEmpty(txtMemoAl.Author))
                                {
                                    authorName = txtMemoAl.Author + ":\n";
                                }
                                comParagraphInfo.RunList[0].Text = authorName;

                                txtMemoAns.RichTextInfo.ParagraphList.Add(comParagraphInfo);

                                // Only the start line type is copied for a text memo.
                                txtMemoAns.StartLineType = txtMemoAl.LineStartType;
                                break;
                            case AnnotationTypes.ESeal:
                            case AnnotationTypes.Signature:
                                // ESeal and Signature both use CDtSignatureAnnotationSettings and
                                // CDtESealAnnotationDrawingInfo; only the image path and the
                                // IsWarrant flag are copied.
                                var sttins = i_annotationSettings as CDtSignatureAnnotationSettings;
                                var corAns = ans as CDtESealAnnotationDrawingInfo;

                                corAns.ImageSourcePath = sttins.ESealDataImagePath;
                                corAns.IsWarrant = sttins.IsWarrant;
                                break;

                            default:
                                ans = null;
                                break;
                        }
                    }

                    if (ans != null)
                    {
                        // Runs for every kept drawing after the type step, and the settings'
                        // ShapeSettings must be non-null. The whole ShapeSettings object is
                        // replaced, including the line color assigned in the text stamp and
                        // DateStamp cases.
                        ans.ShapeSettings = i_annotationSettings.ShapeSettings.Clone();
                        ans.Opacity = i_annotationSettings.ColorOpacity;

                        //ポップアップ情報の作成
                        if (ans.PopupInfo != null)
                        {
                            // Popup text is set only when the factory created a PopupInfo and the
                            // settings derive from CDtAbstractUsePopupAnnotationSettings.
                            // Otherwise any existing popup keeps its own text.
                            var usePopupInfo = i_annotationSettings as CDtAbstractUsePopupAnnotationSettings;
                            if (usePopupInfo != null)
                            {
                                //Popup用の設定を格納
                                var richTextInfo = new CDtRichTextInfo();
                                richTextInfo.FontSettings = convertTextPropertyToRichTextFontSettingsInfo(usePopupInfo.PopupTextProperty);
                                richTextInfo.LineHeight = usePopupInfo.PopupTextLineHeight;

                                if (usePopupInfo.PopupTextAlignment.HasValue)
                                {
                                    richTextInfo.TextAlignment = usePopupInfo.PopupTextAlignment.Value;
                                }

                                // The paragraph takes the popup line height straight from the
                                // settings, and the alignment as it stands after the optional
                                // override above.
                                var paraInfo = createRichTextParagraphInfo(usePopupInfo.PopupTextProperty, usePopupInfo.PopupTextLineHeight, richTextInfo.TextAlignment);
                                richTextInfo.ParagraphList.Add(paraInfo);

                                ans.PopupInfo.RichTextInfo = richTextInfo;
                            }
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ans);
                }

                return ans;
            }

            #region private method

            /// <summary>
            /// 注釈設定情報の文字情報の設定情報を注釈描画情報の情報に変換して返す
            /// </summary>
            /// <param name="i_propertySettings">文字装飾設定情報</param>
            /// <returns>文字装飾情報</returns>
            private static CDtRichTextFontSettingsInfo convertTextPropertyToRichTextFontSettingsInfo(CDtTextPropertySettings i_propertySettings)
            {
                // i_propertySettings must be non-null. A null FontColor leaves the new object's
                // default color in place, and a present one is passed through CloneCurrentValue.
                var ret = new CDtRichTextFontSettingsInfo();
                ret.FontName = i_propertySettings.FontName;
                ret.FontSize = i_propertySettings.FontSize;
                if (i_propertySettings.FontColor != null)
                {
                    ret.FontColor = i_propertySettings.FontColor.CloneCurrentValue();
                }
                ret.IsBold = i_propertySettings.IsBold;
                ret.IsItalic = i_propertySettings.IsItalic;
                ret.IsUnderline = i_propertySettings.IsUnderline;
                ret.IsStrikethrough = i_propertySettings.IsStrikethrough;
                return ret;
            }

            /// <summary>
            /// 注釈設定情報の文字装飾情報の設定情報を注釈描画情報の情報に変換して返す
            /// </summary>
            /// <param name="i_textProperty">文字装飾設定情報</param>
            /// <param name="i_lineHeight">行間</param>
            /// <param name="i_textAliginment">文字の方向</param>
            /// <returns>変換後の段落情報</returns>
            private static CDtRichTextParagraphInfo createRichTextParagraphInfo(CDtTextPropertySettings i_textProperty, double i_lineHeight, TextAlignment i_textAliginment)
            {
                // Builds a paragraph with exactly one run. Callers that need text in it, such as
                // the TextMemo case, set RunList[0].Text afterwards.
                var ret = new CDtRichTextParagraphInfo
                {
                    LineHeight = i_lineHeight,
                    TextAlignment = i_textAliginment
                };

                var runInfoList = new List<CDtRichTextRunInfo>();
                var runInfo = new CDtRichTextRunInfo();

                // Each call builds a new font settings object, so the run's settings are a
                // separate instance from the one the caller assigns to RichTextInfo.
                runInfo.FontSettings = convertTextPropertyToRichTextFontSettingsInfo(i_textProperty);

                runInfoList.Add(runInfo);

                ret.SetRunList(runInfoList);

                return ret;
            }

            #endregion
        }
    }
}
