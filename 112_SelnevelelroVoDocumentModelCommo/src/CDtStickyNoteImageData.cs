/*
 * Plain data holder for one sticky-note annotation's image: its ID, z-order, page index, bounds,
 * scale and bitmap, all freely settable.
 */
using System.Windows;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     アノテーション画像エリア情報を表します。
    /// </summary>
    public class CDtStickyNoteImageData
    {
        /// <summary>
        ///     アノテーションID
        /// </summary>
        [System.CLSCompliant(false)]
        public uint AnnotationID
        {
            get;
            set;
        }

        /// <summary>
        ///     ZIndex情報
        /// </summary>
        [System.CLSCompliant(false)]
        public uint ZIndex
        {
            get;
            set;
        }

        /// <summary>
        ///     アノテーションスティッキーノートを含むページのページIndex
        /// </summary>
        public int PageIndex
        {
            get;
            set;
        }

        /// <summary>
        ///     アノテーション四角情報
        /// </summary>
        public Rect AnnotationBounds
        {
            // Starts as Rect.Empty rather than a zero-size rectangle at the origin, so unset
            // bounds can be told apart from real ones.
            get;
            set;
        } = Rect.Empty;

        /// <summary>
        ///     画像のスケール
        /// </summary>
        public double Scale
        {
            get;
            set;
        }

        /// <summary>
        ///     画像情報
        /// </summary>
        public BitmapImage Image
        {
            get;
            set;
        }

        public override string ToString()
        {
            // The bitmap is written as the fixed text "Image", so the image itself never appears
            // in the resulting string.
            return CIwToStringFormatter.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "AnnotationID", this.AnnotationID,
                "ZIndex", this.ZIndex,
                "PageIndex", this.PageIndex,
                "AnnotationBounds", this.AnnotationBounds,
                "Scale", this.Scale,
                "Image", "Image"
                );
        }
    }
}
