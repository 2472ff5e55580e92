/*
 * Repositions annotations pasted onto a page so that they land inside the printable area, and
 * builds the editor objects that make up image and text stamps. pasteAnnotationAjustPosition
 * gathers the index, bounding rectangle and type of each pasted annotation. When ink or sticky
 * notes are among them, it asks mesureStickyNotePastePosition to widen the group rectangle and the
 * allowed area. It then moves the whole group at once and, if the group had to change size to fit,
 * clamps each annotation one by one. The nested CDtSubroutine methods create image objects, or
 * border shapes plus text objects, in a contents editor, and apply rotation and clipping to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwDALVINIAAnnotation = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAAnnotation;
    /// <summary>Page情報取得クラス</summary>
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        /// <summary>アノテーション複数ペースト時の位置調整</summary>
        /// <param name="i_pageSize">ページサイズ</param>
        /// <param name="i_cropBoxSize">CropBoxサイズ</param>
        /// <param name="i_pasteAnnotations">ペーストアノテーション配列</param>
        /// <param name="i_dislocate">二回目以降のペースト時にずらす距離</param>
        /// <param name="i_dislocationFactor">ずらし係数</param>
        /// <param name="i_requestResultData">返却情報取得要求</param>
        /// <returns>ペーストアノテーションリスト</returns>
        /// <remarks>編集してないペーストデータの情報は返却しない。</remarks>
        private IList<CDtDALVINIAAnnotationAccess> pasteAnnotationAjustPosition(
            Size i_pageSize,
            Size i_cropBoxSize,
            CIwDALVINIAAnnotation[] i_pasteAnnotations,
            Point i_dislocate,
            int i_dislocationFactor,
            bool i_requestResultData)
        {
            // Stays empty unless i_requestResultData is true, so callers that ask for no data get
            // an empty list, not null.
            IList<CDtDALVINIAAnnotationAccess> result = new List<CDtDALVINIAAnnotationAccess>();
            // indexList, rectList and annNoteList are parallel lists: the same position in each
            // describes the same annotation. Only annotations that pass both skip checks below are
            // added, so skipped entries are never moved.
            IList<uint> indexList = new List<uint>();
            IList<Rect> rectList = new List<Rect>();
            IList<AnnotationTypes> annNoteList = new List<AnnotationTypes>();

            // 実際のペースト範囲
            Rect cropBoxRect = new Rect(
                REVISE_PASTE_PAGE_AREA,
                REVISE_PASTE_PAGE_AREA,
                i_cropBoxSize.Width - (REVISE_PASTE_PAGE_AREA * 2),
                i_cropBoxSize.Height - (REVISE_PASTE_PAGE_AREA * 2));

            // cropBoxRect keeps the plain inset area for the per-annotation clamping further down.
            // Only this copy is replaced when ink or sticky notes widen the allowed area.
            Rect ajustedCropBoxRect = cropBoxRect;

            // Starts as Rect.Empty so the first Union simply takes the first rectangle. It stays
            // empty when every pasted annotation is ink or a sticky note.
            Rect wholeRect = Rect.Empty;
            // Size.Empty reports IsEmpty, which marks that no size has been recorded yet.
            Size maxAnnotationSize = Size.Empty;
            for (int loopCount = 0; loopCount < i_pasteAnnotations.Length; loopCount++)
            {
                CIwDALVINIAAnnotation item = i_pasteAnnotations[loopCount];
                if (item == null)
                {
                    continue;
                }

                CDtDALVINIAAnnotationAccess cnplannotation = new CDtDALVINIAAnnotationAccess(item, this._pageID, i_pageSize, this);
                CDtAbstractAnnotationInfo annotationInfo = cnplannotation.AnalyzeAnnotationInfo(DtDataExclusion.None);
                if (annotationInfo == null)
                {
                    continue;
                }

                uint index = cnplannotation.GetIndexDALVINIAAnnotationAccess();
                indexList.Add(index);

                Rect actRect = getAnnotationActualRect(annotationInfo);
                rectList.Add(actRect);

                annNoteList.Add(annotationInfo.AppAnnotationType);
                // Ink and sticky notes are left out of the group rectangle and the maximum size
                // here. mesureStickyNotePastePosition accounts for them after the loop.
                if (annotationInfo.AppAnnotationType != AnnotationTypes.Ink &&
                    annotationInfo.AppAnnotationType != AnnotationTypes.StickyNote)
                {
                    wholeRect.Union(actRect);
                    if (maxAnnotationSize.IsEmpty)
                    {
                        maxAnnotationSize = actRect.Size;
                    }
                    else
                    {
                        // Width and height are maximised separately, so the result can mix two
                        // annotations. For example, 50x10 and 20x40 give 50x40.
                        if (maxAnnotationSize.Width < actRect.Width)
                        {
                            maxAnnotationSize.Width = actRect.Width;
                        }

                        if (maxAnnotationSize.Height < actRect.Height)
                        {
                            maxAnnotationSize.Height = actRect.Height;
                        }
                    }
                }
            }

            // 付箋の貼り付け処理
            if (annNoteList.Contains(AnnotationTypes.Ink) || annNoteList.Contains(AnnotationTypes.StickyNote))
            {
                Rect measuredWholeRect;
                Rect measuredCropBoxRect;
                // Needs at least one ink or sticky entry in annNoteList, which the enclosing
                // condition guarantees.
                mesureStickyNotePastePosition(annNoteList, rectList, wholeRect, cropBoxRect, out measuredWholeRect, out measuredCropBoxRect);
                wholeRect = measuredWholeRect;
                ajustedCropBoxRect = measuredCropBoxRect;
                // Once notes are present, the whole widened group counts as the largest element.
                maxAnnotationSize = wholeRect.Size;
            }

            // With no valid annotations nothing is moved and the returned list is empty.
            if (0 < indexList.Count)
            {
                // getMeasuredRect gives the place and size the whole group should have inside the
                // allowed area, with the dislocation for repeated pastes applied.
                Rect measuredRect = getMeasuredRect(wholeRect, ajustedCropBoxRect, maxAnnotationSize, i_dislocate, i_dislocationFactor, true, true);
                // Vector from where the group sits now to where it should sit. It is used both for
                // the group move and to shift the stored rectangles later.
                Vector aftBwBeforeRect = Point.Subtract(measuredRect.Location, wholeRect.Location);

                // 要素全体を枠内に収める。
                if ((0.0d < aftBwBeforeRect.Length))
                {
                    uint[] indexes = new uint[indexList.Count];
                    indexList.CopyTo(indexes, 0);
                    // The offsets are converted from device pixels to points. The Y offset is
                    // negated when passed because the page's Y axis runs opposite to the screen
                    // rectangle's.
                    IW_DALVINIA_FIXED offsetX = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(aftBwBeforeRect.X);
                    IW_DALVINIA_FIXED offsetY = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(aftBwBeforeRect.Y);
                    // A single call moves every valid annotation by the same offset, so their
                    // layout relative to each other is kept.
                    m_dalviniaPage.MoveAnnotation(indexes, offsetX, (IW_DALVINIA_FIXED)(-(int)offsetY));
                }

                // ペーストアノテーションのアノテーションサイズがペーストできる範囲を超えているか確認
                bool isOver = false;
                // A changed size means the group could not fit as a whole, so each annotation is
                // then clamped into the area on its own.
                if (wholeRect.Width != measuredRect.Width || wholeRect.Height != measuredRect.Height)
                {
                    isOver = true;
                }

                // 要素を枠内に収める
                for (int loopIndex = 0; loopIndex < indexList.Count; loopIndex++)
                {
                    uint pasteindex = indexList[loopIndex];
                    if (isOver)
                    {
                        // rectList still holds positions from before the group move, so they are
                        // shifted by the same vector to match where the annotation now is.
                        Rect pasteRect = Rect.Offset(rectList[loopIndex], aftBwBeforeRect);

                        // 付箋の場合は、枠外に出たとしても移動範囲を付箋のサイズ分狭めて移動させるようにする
                        Rect cropRect = Rect.Empty;
                        if (annNoteList[loopIndex] == AnnotationTypes.Ink || annNoteList[loopIndex] == AnnotationTypes.StickyNote)
                        {
                            cropRect = cropBoxRect;
                            // Inflate by a Size grows every side by that width and height. For
                            // example, an area at (10,10) of 500x700 with a 20x30 note becomes
                            // (-10,-20) of 540x760, so a note may hang partly outside the page
                            // area.
                            cropRect.Inflate(rectList[loopIndex].Size);
                        }
                        else
                        {
                            // Other annotations are kept within the measured group area, trimmed
                            // where it runs past the right or bottom of the plain area.
                            cropRect = measuredRect;

                            // ペーストアノテーションの右端or下端のみが枠に収まらない場合
                            if (cropBoxRect.Right < measuredRect.Right)
                            {
                                // For example, a cropBoxRect.Right of 500 and a measuredRect.Right
                                // of 530 take 30 off the width.
                                cropRect.Width = cropRect.Width - (measuredRect.Right - cropBoxRect.Right);
                            }

                            if (cropBoxRect.Bottom < measuredRect.Bottom)
                            {
                                cropRect.Height = cropRect.Height - (measuredRect.Bottom - cropBoxRect.Bottom);
                            }
                        }

                        // No dislocation here: the call only pulls the single rectangle inside
                        // cropRect.
                        Rect replaceRect = getMeasuredRect(pasteRect, cropRect, pasteRect.Size, new Point(0.0d, 0.0d), 0, false, true);
                        Vector offsetvect = Point.Subtract(replaceRect.Location, pasteRect.Location);

                        if (0.0d < offsetvect.Length)
                        {
                            uint[] indexes = new[] { pasteindex };
                            // The target is converted from a pixel top-left into the library's
                            // page point using the crop box size. The move places the annotation's
                            // top-left corner there, rather than shifting it by an offset.
                            CIwDALVINIAFixedPoint addPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(replaceRect.Location, i_cropBoxSize);
                            m_dalviniaPage.MoveAnnotation(indexes, addPoint, IwCorner.CornerTopLeft);
                        }
                    }

                    if (i_requestResultData)
                    {
                        // The annotation is fetched again by index after all moves, so the
                        // returned access object reflects the final position.
                        CDtDALVINIAAnnotationAccess pasteAnnotationAccess = new CDtDALVINIAAnnotationAccess(m_dalviniaPage.GetAnnotation(pasteindex), this._pageID, i_pageSize, this);
                        result.Add(pasteAnnotationAccess);
                    }
                }
            }

            return result;
        }

        /// <summary>貼り付け時の付箋の位置を計算する。</summary>
        /// <param name="i_annotationTypes">貼り付けるアノテーション種類一覧</param>
        /// <param name="i_annotationRectList">貼り付けるアノテーションの外接矩形一覧</param>
        /// <param name="i_wholeRect">既存データの外接矩形</param>
        /// <param name="i_cropBoxRect">貼り付け可能範囲</param>
        /// <param name="o_resultWholeRect">計算後の結果要素全体の矩形</param>
        /// <param name="o_resultcropBoxRect">計算延の貼り付け可能矩形</param>
        private static void mesureStickyNotePastePosition(
            IList<AnnotationTypes> i_annotationTypes,
            IList<Rect> i_annotationRectList,
            Rect i_wholeRect,
            Rect i_cropBoxRect,
            out Rect o_resultWholeRect,
            out Rect o_resultcropBoxRect)
        {
            // 一番x軸の大きさが小さいものを探す。
            double left = double.MaxValue;
            // Each index stays -1 until an ink or sticky entry is seen. The caller only calls this
            // method when at least one exists; otherwise the indexing below would fail.
            int mostLeftIndex = -1;

            // 一番Y軸の大きさが小さいものを探す。
            double top = double.MaxValue;
            int mostTopIndex = -1;

            // 一番x軸が大きいものを探す。
            double right = double.MinValue;
            int mostRightIndex = -1;

            // 一番Y軸が大きいものを探す。
            double bottom = double.MinValue;
            int mostBottomIndex = -1;

            Rect annotationSumRect = Rect.Empty;
            for (int loopcount = 0; loopcount < i_annotationTypes.Count; loopcount++)
            {
                // 付箋以外のデータは考慮しない
                if (i_annotationTypes[loopcount] != AnnotationTypes.Ink && i_annotationTypes[loopcount] != AnnotationTypes.StickyNote)
                {
                    continue;
                }

                // The search for the leftmost note compares right edges, so it picks the note
                // whose right edge is smallest. The other three searches likewise use the opposite
                // edge.
                if (i_annotationRectList[loopcount].Right < left)
                {
                    left = i_annotationRectList[loopcount].Right;
                    mostLeftIndex = loopcount;
                }

                if (i_annotationRectList[loopcount].Bottom < top)
                {
                    top = i_annotationRectList[loopcount].Bottom;
                    mostTopIndex = loopcount;
                }

                if (right < i_annotationRectList[loopcount].Left)
                {
                    right = i_annotationRectList[loopcount].Left;
                    mostRightIndex = loopcount;
                }

                if (bottom < i_annotationRectList[loopcount].Top)
                {
                    bottom = i_annotationRectList[loopcount].Top;
                    mostBottomIndex = loopcount;
                }

                // annotationSumRect covers only the ink and sticky notes, not the other pasted
                // annotations.
                annotationSumRect.Union(i_annotationRectList[loopcount]);
            }

            // Rect built from two points orders the corners itself. For example, notes A
            // (10,10,20x20) and B (100,50,20x20) give A as leftmost and topmost and B as rightmost
            // and bottommost, so the result runs from (10,10) to (120,70).
            Rect calculatedWholeRect = new Rect(new Point(i_annotationRectList[mostLeftIndex].Left, i_annotationRectList[mostTopIndex].Top), new Point(i_annotationRectList[mostRightIndex].Right, i_annotationRectList[mostBottomIndex].Bottom));

            // WholeBoxを更新する。
            if (i_wholeRect.IsEmpty)
            {
                // With no other annotations, the area is widened by whole note sizes plus any
                // extra overhang. In the A/B example the vectors are zero, so the area grows by 20
                // on each side.
                Vector topLeftVector = Point.Subtract(annotationSumRect.TopLeft, calculatedWholeRect.TopLeft);
                double stickyminiWidth = i_annotationRectList[mostLeftIndex].Width;

                if (topLeftVector.X < 0.0d)
                {
                    stickyminiWidth = stickyminiWidth + (-topLeftVector.X);
                }

                double stickyminiHeight = i_annotationRectList[mostTopIndex].Height;
                if (topLeftVector.Y < 0.0d)
                {
                    stickyminiHeight = stickyminiHeight + (-topLeftVector.Y);
                }

                Vector bottomRightVector = Point.Subtract(annotationSumRect.BottomRight, calculatedWholeRect.BottomRight);
                double stickymaxWidth = i_annotationRectList[mostRightIndex].Width;
                if (0.0d < bottomRightVector.X)
                {
                    stickymaxWidth = stickymaxWidth + bottomRightVector.X;
                }

                double stickymaxHeight = i_annotationRectList[mostBottomIndex].Height;
                if (0.0d < bottomRightVector.Y)
                {
                    stickymaxHeight = stickymaxHeight + bottomRightVector.Y;
                }

                // Moving X back and adding the same amount to Width keeps the right edge fixed
                // while extending the left. The same holds for Y and the top edge.
                i_cropBoxRect.X = i_cropBoxRect.X - stickyminiWidth;
                i_cropBoxRect.Y = i_cropBoxRect.Y - stickyminiHeight;
                i_cropBoxRect.Width = i_cropBoxRect.Width + stickyminiWidth;
                i_cropBoxRect.Height = i_cropBoxRect.Height + stickyminiHeight;

                // Extends the right and bottom edges so a note may reach beyond them by its own
                // size.
                i_cropBoxRect.Width = i_cropBoxRect.Width + stickymaxWidth;
                i_cropBoxRect.Height = i_cropBoxRect.Height + stickymaxHeight;

                // The group becomes the plain union of the notes.
                i_wholeRect = annotationSumRect;
            }
            else
            {
                // Here only the part of the notes that reaches past the existing group widens the
                // area, and Math.Min caps it at one note's size. For example, a 50 overhang with a
                // 20-wide note adds 20.
                Vector topLeftVector = Point.Subtract(calculatedWholeRect.TopLeft, i_wholeRect.TopLeft);
                double widthMinuOffset = 0.0d;
                if (topLeftVector.X < 0.0d)
                {
                    widthMinuOffset = Math.Min(i_annotationRectList[mostLeftIndex].Width, -topLeftVector.X);
                }

                double heightMinOffset = 0.0d;
                if (topLeftVector.Y < 0.0d)
                {
                    heightMinOffset = Math.Min(i_annotationRectList[mostTopIndex].Height, -topLeftVector.Y);
                }

                Vector bottomRightVector = Point.Subtract(calculatedWholeRect.BottomRight, i_wholeRect.BottomRight);
                double widthPlusOffset = 0.0d;
                if (0.0d < bottomRightVector.X)
                {
                    widthPlusOffset = Math.Min(i_annotationRectList[mostRightIndex].Width, bottomRightVector.X);
                }

                double heightPlusOffset = 0.0d;
                if (0.0d < bottomRightVector.Y)
                {
                    heightPlusOffset = Math.Min(i_annotationRectList[mostBottomIndex].Height, bottomRightVector.Y);
                }

                i_cropBoxRect.X = i_cropBoxRect.X - widthMinuOffset;
                i_cropBoxRect.Y = i_cropBoxRect.Y - heightMinOffset;
                i_cropBoxRect.Width = i_cropBoxRect.Width + widthMinuOffset;
                i_cropBoxRect.Height = i_cropBoxRect.Height + heightMinOffset;

                i_cropBoxRect.Width = i_cropBoxRect.Width + widthPlusOffset;
                i_cropBoxRect.Height = i_cropBoxRect.Height + heightPlusOffset;
                // The group rectangle is grown to also cover the notes.
                i_wholeRect.Union(calculatedWholeRect);
            }

            // Rect is a struct, so the parameters changed above were copies. Callers see the new
            // values only through these outputs.
            o_resultWholeRect = i_wholeRect;
            o_resultcropBoxRect = i_cropBoxRect;
            return;
        }

        /// <summary>通常スタンプのペースト処理の下請けクラス</summary>
        private static partial class CDtSubroutine
        {
            #region イメージスタンプ

            /// <summary>スタンプ用オブジェクトセット作成</summary>
            /// <param name="i_stampAnnotationInfo">アノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_annotationAccess">アノテーションアクセスクラス</param>
            /// <param name="i_contentsEditorAccess">コンテンツエディットアクセサ</param>
            /// <param name="i_drawingArea">スタンプ外接矩形</param>
            /// <param name="i_clipArea">外観ストリームのBBOX</param>
            /// <returns>処理結果</returns>
            /// <remarks>コンテンツエディタにオブジェクトが作成された事を前提とした処理になっている</remarks>
            /// <remarks>回転時はオブジェクトに直接回転がかかるため、外接矩形変更が必要である。</remarks>
            public static bool CreateRelationImageStampAnnotation(
                CDtStampAnnotationInfo i_stampAnnotationInfo,
                Size i_pageSize,
                CDtDALVINIAAnnotationAccess i_annotationAccess,
                CDtDALVINIAContentsEditorAccess i_contentsEditorAccess,
                CIwDALVINIAFixedRect i_drawingArea,
                Rect i_clipArea)
            {
                // True means failure: the method returns true only when no image object could be
                // created.
                bool isError = false;
                CDtDALVINIAEditObjectAccess newObject = null;
                // Without a file path, the image bytes are taken from the in-memory logo.
                if (string.IsNullOrEmpty(i_stampAnnotationInfo.LogoFilePath))
                {
                    byte[] logoMemory = new byte[i_stampAnnotationInfo.LogoMemory.Length];
                    logoMemory = i_stampAnnotationInfo.LogoMemory;
                    // The editor format comes from LogoKind. Any kind not listed keeps
                    // ImageINVALID.
                    IwImageFormat format = IwImageFormat.ImageINVALID;
                    if (DtLogoKinds.Tiff == i_stampAnnotationInfo.LogoKind)
                    {
                        format = IwImageFormat.ImageTiff;
                    }
                    else if (DtLogoKinds.Jpeg == i_stampAnnotationInfo.LogoKind)
                    {
                        format = IwImageFormat.ImageJpeg;
                    }
                    else if (DtLogoKinds.Bmp == i_stampAnnotationInfo.LogoKind)
                    {
                        format = IwImageFormat.ImageCcitt;
                    }

                    // Transparency and drawing angle are converted to the library's fixed-point
                    // type before the image is created.
                    newObject = i_contentsEditorAccess.CreateEditImage(i_drawingArea, (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransFill), (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.DrawRotateAngle), ref logoMemory, format);
                }
                else
                {
                    newObject = i_contentsEditorAccess.CreateEditImage(i_drawingArea, (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransFill), (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.DrawRotateAngle), i_stampAnnotationInfo.LogoFilePath);
                }

                // SRCQ950 チェックを行うPDASを限定する
                if (i_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.ImageStamp ||
                    i_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.ImageBPStamp)
                {
                    // The path state is set for these two stamp types even when image creation
                    // failed.
                    i_annotationAccess.SetImageStampPathState(i_stampAnnotationInfo);
                }

                if (newObject != null)
                {
                    // For a rotated stamp, the object is first shifted by the offset computed from
                    // RotatePoint and its pixel bounding box (Y negated as for page moves), then
                    // rotated.
                    if (i_stampAnnotationInfo.RotateAngle != 0)
                    {
                        CDtQuad edObjQuad = CDtPDFModelCommon.ConvertPixcelQuad(newObject.GetEditObjectBBox());
                        Point subtractPoint = CDtDALVINIAAccessCommon.CalculateErrcoordinate(i_stampAnnotationInfo.RotatePoint, edObjQuad, i_pageSize);
                        newObject.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(subtractPoint.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(subtractPoint.Y * -1));
                        newObject.SetRotate((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.RotateAngle));
                    }

                    // クリッピング設定
                    newObject.SetClipArea(i_clipArea, i_pageSize);
                }
                else
                {
                    // Clipping and rotation are skipped when the object is null.
                    isError = true;
                }

                return isError;
            }

            #endregion

            #region テキストスタンプ

            /// <summary>テキストスタンプの内容物の生成</summary>
            /// <param name="i_stampAnnotationInfo">アノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_annotationAccess">アノテーションアクセスクラス</param>
            /// <param name="i_contentsEditorAccess">エディタアクセサ</param>
            /// <param name="i_clipArea">外観ストリームのBBOX</param>
            /// <returns>処理結果</returns>
            /// <remarks>コンテンツエディタにオブジェクトが作成された事を前提とした処理になっている</remarks>
            public static bool CreateRelationTextStampAnnotation(
                CDtStampAnnotationInfo i_stampAnnotationInfo,
                Size i_pageSize,
                CDtDALVINIAAnnotationAccess i_annotationAccess,
                CDtDALVINIAContentsEditorAccess i_contentsEditorAccess,
                Rect i_clipArea)
            {
                // As with the image stamp, true means failure.
                bool isError = false;

                // 回転時のオブジェクト数取得
                int objectCount = 0;
                // The editor's object count is recorded before anything is added, so that the
                // objects created by this call can be grouped later. This is needed only when
                // rotating.
                if (i_stampAnnotationInfo.RotateAngle != 0.0d)
                {
                    objectCount = i_contentsEditorAccess.GetEditObjectNumber();
                }

                // 図形の描画矩形生成
                CIwDALVINIAFixedRect circumRect = null;
                // circumRect stays null when there is no border rectangle, and is passed to the
                // shape calls as it is.
                if (!i_stampAnnotationInfo.PDFTextStampInfo.BorderRect.IsEmpty)
                {
                    // スタンプ線書き出し用外接矩形を算出する
                    circumRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(CDtDALVINIAAnnotationAccess.GetStampBorderRect(i_stampAnnotationInfo), i_pageSize);
                }

                CDtDALVINIAEditObjectAccess circumFigureObj = null;
                // Each listed box type creates its own border shape. Any other type creates no
                // shape.
                switch (i_stampAnnotationInfo.CircumFigureType)
                {
                    case StampBoxTypes.Oval:
                    case StampBoxTypes.Round:
                        circumFigureObj = i_contentsEditorAccess.CreateEditEllipse(
                            circumRect,
                            i_stampAnnotationInfo.BorderlineStyle,
                            i_stampAnnotationInfo.BorderlineWidth,
                            i_stampAnnotationInfo.StrokeColor24Bit,
                            i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke,
                            i_stampAnnotationInfo.TransFill);

                        // Only an unrotated shape is clipped now. A rotated one is clipped later,
                        // together with the text, as part of the group.
                        if (i_stampAnnotationInfo.RotateAngle == 0)
                        {
                            circumFigureObj.SetClipArea(i_clipArea, i_pageSize);
                        }

                        break;

                    case StampBoxTypes.Square:
                        circumFigureObj = i_contentsEditorAccess.CreateEditRect(
                            circumRect,
                            i_stampAnnotationInfo.BorderlineStyle,
                            i_stampAnnotationInfo.BorderlineWidth,
                            i_stampAnnotationInfo.StrokeColor24Bit,
                            i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke,
                            i_stampAnnotationInfo.TransFill);

                        if (i_stampAnnotationInfo.RotateAngle == 0)
                        {
                            circumFigureObj.SetClipArea(i_clipArea, i_pageSize);
                        }

                        break;

                    case StampBoxTypes.RoundSquare:
                        circumFigureObj = i_contentsEditorAccess.CreateEditRoundRect(
                            circumRect,
                            i_stampAnnotationInfo.BorderlineStyle,
                            i_stampAnnotationInfo.BorderlineWidth,
                            i_stampAnnotationInfo.StrokeColor24Bit,
                            i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke,
                            i_stampAnnotationInfo.TransFill,
                            i_stampAnnotationInfo.PDFTextStampInfo.SquareRadius);

                        if (i_stampAnnotationInfo.RotateAngle == 0)
                        {
                            circumFigureObj.SetClipArea(i_clipArea, i_pageSize);
                        }

                        break;
                }

                // 用紙付と回転時はスタンプの外接矩形をクリッピング領域にする
                Rect clipingRect = Rect.Empty;
                // Rotated stamps clip their text to the original stamp rectangle. Unrotated ones
                // use the given clip area.
                if (i_stampAnnotationInfo.RotateAngle != 0)
                {
                    clipingRect = i_stampAnnotationInfo.OriginalRect;
                }
                else
                {
                    clipingRect = i_clipArea;
                }

                // 文字列オブジェクト作成
                if (i_annotationAccess.CreateContentsInStampAnnotation(i_stampAnnotationInfo, clipingRect) == false)
                {
                    // A failed text creation skips the rotation and grouping step.
                    isError = true;
                }
                else if (i_stampAnnotationInfo.RotateAngle != 0.0d)
                {
                    // Counts everything added since the snapshot: the border shape plus the text
                    // objects. For example, 3 before and 6 after give 3.
                    int appendObjCnt = i_contentsEditorAccess.GetEditObjectNumber() - objectCount;
                    if (0 < appendObjCnt)
                    {
                        // The indices are taken as consecutive from the old count, for example 3,
                        // 4 and 5, which relies on new objects being appended at the end of the
                        // editor's list.
                        int[] indexArray = new int[appendObjCnt];
                        int setIndex = objectCount;
                        for (int i = 0; i < appendObjCnt; i++)
                        {
                            indexArray[i] = setIndex;
                            setIndex++;
                        }

                        circumFigureObj = null;
                        // The group replaces the shape reference, so the shape and text move and
                        // rotate as one object.
                        circumFigureObj = i_contentsEditorAccess.CreateGroup(indexArray);

                        // 回転設定
                        CDtQuad quad = CDtPDFModelCommon.ConvertPixcelQuad(circumFigureObj.GetEditObjectBBox());
                        // The offset is derived from RotatePoint and the group's bounding box in
                        // pixels, in the same way as for image stamps.
                        Point subtractPoint = CDtDALVINIAAccessCommon.CalculateErrcoordinate(i_stampAnnotationInfo.RotatePoint, quad, i_pageSize);

                        // 回転時に重心変える
                        circumFigureObj.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(subtractPoint.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(subtractPoint.Y * -1));
                        circumFigureObj.SetRotate((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.RotateAngle));

                        // After rotating, a second shift from getRotateQuantity is applied. Its Y
                        // is passed without negation, unlike the first move.
                        Point shift = getRotateQuantity(i_stampAnnotationInfo.RotateAngle, subtractPoint);
                        circumFigureObj.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(shift.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(shift.Y));

                        // クリッピングは用紙付のみ
                        if (i_stampAnnotationInfo.ClipRect != Rect.Empty)
                        {
                            // A set ClipRect narrows the clip to its overlap with ExternalRect.
                            // Otherwise the incoming clip area is kept.
                            i_clipArea = Rect.Intersect(i_stampAnnotationInfo.ClipRect, i_stampAnnotationInfo.ExternalRect);
                        }

                        // The whole group is clipped after it has been rotated.
                        circumFigureObj.SetClipArea(i_clipArea, i_pageSize);
                    }
                }

                return isError;
            }

            #endregion

            #region 内容物生成

            /// <summary>イメージスタンプの内容物の生成</summary>
            /// <param name="i_stampAnnotationInfo">アノテーション情報</param>
            /// <param name="i_pageSize">ページサイズ</param>
            /// <param name="i_contentsEditorAccess">エディタ要求クラス</param>
            /// <param name="i_drawingArea">図形描画領域</param>
            /// <param name="i_clipArea">クリッピング用領域</param>
            public static void CreateImageStampContents(
                CDtStampAnnotationInfo i_stampAnnotationInfo,
                Size i_pageSize,
                CDtDALVINIAContentsEditorAccess i_contentsEditorAccess,
                CIwDALVINIAFixedRect i_drawingArea,
                Rect i_clipArea)
            {
                // Builds the image the same way as CreateRelationImageStampAnnotation, but sets no
                // path state and reports no result.
                CDtDALVINIAEditObjectAccess circumFigureObj = null;
                if (string.IsNullOrEmpty(i_stampAnnotationInfo.LogoFilePath))
                {
                    byte[] logoMemory = new byte[i_stampAnnotationInfo.LogoMemory.Length];
                    logoMemory = i_stampAnnotationInfo.LogoMemory;
                    IwImageFormat format = IwImageFormat.ImageINVALID;
                    if (DtLogoKinds.Tiff == i_stampAnnotationInfo.LogoKind)
                    {
                        format = IwImageFormat.ImageTiff;
                    }
                    else if (DtLogoKinds.Jpeg == i_stampAnnotationInfo.LogoKind)
                    {
                        format = IwImageFormat.ImageJpeg;
                    }
                    else if (DtLogoKinds.Bmp == i_stampAnnotationInfo.LogoKind)
                    {
                        format = IwImageFormat.ImageCcitt;
                    }

                    // The array allocated above is replaced by LogoMemory itself before it is
                    // passed by ref.
                    circumFigureObj = i_contentsEditorAccess.CreateEditImage(i_drawingArea, (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransFill), (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.DrawRotateAngle), ref logoMemory, format);
                }
                else
                {
                    circumFigureObj = i_contentsEditorAccess.CreateEditImage(i_drawingArea, (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransFill), (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.DrawRotateAngle), i_stampAnnotationInfo.LogoFilePath);
                }

                if (circumFigureObj == null)
                {
                    // A failed creation returns silently, leaving the caller nothing to check.
                    return;
                }

                // The same shift-then-rotate order as the other stamp methods, so the rotation
                // acts on the position taken from RotatePoint.
                if (i_stampAnnotationInfo.RotateAngle != 0)
                {
                    CDtQuad edObjQuad = CDtPDFModelCommon.ConvertPixcelQuad(circumFigureObj.GetEditObjectBBox());
                    Point subtractPoint = CDtDALVINIAAccessCommon.CalculateErrcoordinate(i_stampAnnotationInfo.RotatePoint, edObjQuad, i_pageSize);
                    circumFigureObj.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(subtractPoint.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(subtractPoint.Y * -1));
                    circumFigureObj.SetRotate((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.RotateAngle));
                }

                // Clipping is applied last, after any move and rotation.
                circumFigureObj.SetClipArea(i_clipArea, i_pageSize);
            }

            #endregion
        }
    }
}
