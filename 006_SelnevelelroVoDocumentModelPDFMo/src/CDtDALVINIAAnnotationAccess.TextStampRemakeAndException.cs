/*
 * Rebuilds the drawn appearance of a text stamp annotation and collects line-drawing parameters
 * from annotation info; a nested exception type for invalid analyzed data is also declared.
 * remakeTextStamp opens an appearance edit with WillUpdateAppearance, and its finally block closes
 * the edit with either UpdateAppearance or CancelAppearance. Inside the edit it reads a resize
 * rectangle from the current border, moves the annotation, clears its content objects, draws the
 * frame shape, writes the contents and applies transparency. getLineInfo overwrites only the ref
 * values that the annotation's type supplies.
 */
#region includes

using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Windows;

#endregion includes

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// アノテーションアクセスクラス
    /// </summary>
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        #region methods(private)
        #region その他

        /// <summary>
        ///  テキストスタンプの再作成
        /// </summary>
        /// <param name="i_stampAnnotationInfo">テキストスタンプアノテーション情報</param>
        /// <returns>成功/失敗</returns>
        private bool remakeTextStamp(CDtStampAnnotationInfo i_stampAnnotationInfo)
        {
            // Starts true, so an exception thrown inside the try still makes the finally block
            // commit with UpdateAppearance before the exception propagates. Only a false result
            // from CreateContentsInStampAnnotation leads to CancelAppearance.
            bool l_isSuccess = true;

            // Argument checks run before WillUpdateAppearance, so a rejected call leaves no
            // appearance edit open.
            if (null == i_stampAnnotationInfo)
            {
                throw new ArgumentNullException("i_stampAnnotationInfo");
            }

            // TextStampV310 and TextStamp are the only types this method
            // accepts.
            if (i_stampAnnotationInfo.AppAnnotationType != AnnotationTypes.TextStampV310
                && i_stampAnnotationInfo.AppAnnotationType != AnnotationTypes.TextStamp)
            {
                // Every annotation type other than TextStampV310 and TextStamp is rejected here,
                // before any appearance state changes.
                throw new ArgumentException("i_stampAnnotationInfo.AppAnnotationType != TextStamp");
            }

            // Read once so that the same type is used to open, edit through GetContentsEditor, and
            // then commit or cancel the appearance.
            IwAnnotationType l_annotationType = this.GetAnnotationType();
            try
            {
                // Must be paired with the UpdateAppearance or CancelAppearance call in the finally
                // block below.
                WillUpdateAppearance(l_annotationType);

                // 更新前のアノテーションからリサイズ用の矩形を取得する
                CIwDALVINIAFixedRect l_adjustResizeRect = null;
                //  枠情報が空の場合は更新を行わない(そのまま描画する)
                if (false == i_stampAnnotationInfo.PDFTextStampInfo.BorderRect.IsEmpty)
                {
                    // Computed before SetAnnotationRect moves the annotation, so the rectangle
                    // reflects the stamp's border before the update, converted with m_pageSize.
                    // When BorderRect is empty, the value stays null and null is what the Create*
                    // calls below receive.
                    l_adjustResizeRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(
                        GetStampBorderRect(i_stampAnnotationInfo), this.m_pageSize);
                }

                // 位置変更
                SetAnnotationRect(i_stampAnnotationInfo.ExternalRect);

                // 既存のコンテンツを削除する
                removeAllContentsEditorObject();

                // スタンプの枠を描画する
                switch (i_stampAnnotationInfo.CircumFigureType)
                {
                    // Round and Oval share this case and are both drawn as an ellipse.
                    case StampBoxTypes.Round:
                    case StampBoxTypes.Oval:
                        // Each frame shape is clipped to ExternalRect, the rectangle just applied
                        // to the annotation, so drawing outside the new bounds is cut off.
                        GetContentsEditor(l_annotationType).CreateEditEllipse(l_adjustResizeRect,
                            i_stampAnnotationInfo.BorderlineStyle, i_stampAnnotationInfo.BorderlineWidth,
                            i_stampAnnotationInfo.StrokeColor24Bit, i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke, i_stampAnnotationInfo.TransFill).SetClipArea(i_stampAnnotationInfo.ExternalRect, this.m_pageSize);
                        break;

                    // Square is drawn as a plain rectangle with the same stroke, fill and
                    // transparency arguments as the ellipse.
                    case StampBoxTypes.Square:
                        GetContentsEditor(l_annotationType).CreateEditRect(l_adjustResizeRect,
                            i_stampAnnotationInfo.BorderlineStyle, i_stampAnnotationInfo.BorderlineWidth,
                            i_stampAnnotationInfo.StrokeColor24Bit, i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke, i_stampAnnotationInfo.TransFill).SetClipArea(i_stampAnnotationInfo.ExternalRect, this.m_pageSize);
                        break;

                    // RoundSquare passes one extra value, SquareRadius from PDFTextStampInfo, for
                    // the corner rounding.
                    case StampBoxTypes.RoundSquare:
                        GetContentsEditor(l_annotationType).CreateEditRoundRect(l_adjustResizeRect,
                            i_stampAnnotationInfo.BorderlineStyle, i_stampAnnotationInfo.BorderlineWidth,
                            i_stampAnnotationInfo.StrokeColor24Bit, i_stampAnnotationInfo.FillColor24Bit,
                            i_stampAnnotationInfo.TransStroke, i_stampAnnotationInfo.TransFill,
                            i_stampAnnotationInfo.PDFTextStampInfo.SquareRadius).SetClipArea(i_stampAnnotationInfo.ExternalRect, this.m_pageSize);
                        // A CircumFigureType not listed in this switch draws no frame, but the
                        // contents are still written after it.
                        break;
                }

                // Contentsを書き込む
                l_isSuccess = this.CreateContentsInStampAnnotation(
                    i_stampAnnotationInfo, i_stampAnnotationInfo.ExternalRect);

                // 透過情報を書き込む
                if (l_isSuccess)
                {
                    // Transparency is applied only after the contents were written successfully.
                    SetTextStampV310Transparency(i_stampAnnotationInfo);
                }
            }
            finally
            {
                if (l_isSuccess)
                {
                    UpdateAppearance(l_annotationType);
                    // The path state is set after the appearance is committed, and only on the
                    // success branch.
                    SetTextStampV310PathState(i_stampAnnotationInfo);
                }
                else
                {
                    // Discards the edits made since WillUpdateAppearance when writing the contents
                    // reported failure.
                    CancelAppearance(l_annotationType);
                }
            }

            // True if the appearance was committed, false if it was cancelled.
            return l_isSuccess;
        }

        #endregion その他

        #endregion methods(private)

        /// <summary>
        /// アノテーションの編集イメージ情報を取得する
        /// </summary>
        /// <param name="i_abstractAnnotationInfo">アノテーション情報</param>
        /// <param name="io_adjustResizeRect">リサイズ用矩形</param>
        /// <param name="io_lineStartStyle">始点線種</param>
        /// <param name="io_lineEndStyle">終点線種</param>
        /// <param name="io_lineWidth">線幅</param>
        private static void getLineInfo(CDtAbstractAnnotationInfo i_abstractAnnotationInfo,
            ref Rect io_adjustResizeRect, ref IwEndPointStyle io_lineStartStyle, ref IwEndPointStyle io_lineEndStyle, ref double io_lineWidth)
        {
            // Because the parameters are ref, any value a case does not assign keeps what the
            // caller passed in. For example, FreeText changes only the rectangle and leaves both
            // line styles and the width untouched.
            switch (i_abstractAnnotationInfo.AppAnnotationType)
            {
                // Line sets both end styles and the width but leaves the resize rectangle
                // unchanged.
                case AnnotationTypes.Line:   // 直線
                    // 線情報を取得
                    CDtLineAnnotationInfo l_lineAnnotationInfo =
                        i_abstractAnnotationInfo as CDtLineAnnotationInfo;

                    // 始点線種を取得
                    io_lineStartStyle = CDtDALVINIAAccessCommon.
                        ConvertToCPDFLLineEndType(l_lineAnnotationInfo.LineStartPointStyle);

                    // 終点線種を取得
                    io_lineEndStyle = CDtDALVINIAAccessCommon.
                        ConvertToCPDFLLineEndType(l_lineAnnotationInfo.LineEndPointStyle);

                    // 線幅を取得
                    io_lineWidth = l_lineAnnotationInfo.LineWidth;
                    break;

                // Polyline fills the same three values as Line, taken from its own info class.
                case AnnotationTypes.Polyline:
                    // ポリライン情報を取得
                    CDtPolylineAnnotationInfo l_polylineAnnotationInfo =
                        i_abstractAnnotationInfo as CDtPolylineAnnotationInfo;

                    // 始点線種を取得
                    io_lineStartStyle = CDtDALVINIAAccessCommon.
                        ConvertToCPDFLLineEndType(l_polylineAnnotationInfo.LineStartPointStyle);

                    // 終点線種を取得
                    io_lineEndStyle = CDtDALVINIAAccessCommon.
                        ConvertToCPDFLLineEndType(l_polylineAnnotationInfo.LineEndPointStyle);

                    // 線幅を取得
                    io_lineWidth = l_polylineAnnotationInfo.LineWidth;
                    break;

                // These three types are all read as CDtFreeTextAnnotationInfo, and only the
                // rectangle is taken from it.
                case AnnotationTypes.FreeText:
                case AnnotationTypes.RectangleDecision:
                case AnnotationTypes.EllipseDecision:
                    // フリーテキスト情報を取得
                    CDtFreeTextAnnotationInfo l_freeTextAnnotationInfo
                        = i_abstractAnnotationInfo as CDtFreeTextAnnotationInfo;

                    // 編集イメージ情報が扱う矩形のサイズはフリーテキストの外接矩形と同じ
                    io_adjustResizeRect = l_freeTextAnnotationInfo.ExternalRect;
                    break;

                // Callout sets the rectangle, the start style and the width; io_lineEndStyle keeps
                // the caller's value.
                case AnnotationTypes.Callout:
                    CDtCalloutAnnotationInfo l_calloutAnnotationInfo =
                        i_abstractAnnotationInfo as CDtCalloutAnnotationInfo;

                    // 編集イメージ情報が扱う矩形のサイズはテキスト情報の外接矩形と同じ
                    io_adjustResizeRect = l_calloutAnnotationInfo.RichTextData.AnnotationRect;

                    // 線種を取得
                    io_lineStartStyle = CDtDALVINIAAccessCommon.
                        ConvertToCPDFLLineEndType(l_calloutAnnotationInfo.LineStartPointStyle);

                    // 線幅を取得
                    io_lineWidth = l_calloutAnnotationInfo.LineWidth;
                    break;

                // Any other type leaves all four ref values exactly as the caller supplied them.
                default:
                    // その他の線は存在しない
                    break;
            }
        }

        #region nested class

        #region type definition

        /// <summary>
        ///     アノテーション解析時に解析データ不正となった場合の例外クラス
        /// </summary>
        [Serializable]
        public class CDtAnalyzedInvalidDataException : ApplicationException
        {
            #region methods

            /// <summary>
            ///     コンストラクタ
            /// </summary>
            private CDtAnalyzedInvalidDataException()
            {
            }

            /// <summary>
            ///     コンストラクタ
            /// </summary>
            /// <param name="i_message">メッセージ</param>
            public CDtAnalyzedInvalidDataException(string i_message)
                : base( i_message )
            {
            }

            #endregion methods
        }

        #endregion type definition

        #endregion nested class
    }
}
