/*
 * Holds the preview image of a sticky-note page together with its page size, bounds, scale and
 * warning. It also keeps the rectangles of notes that lie outside the page. The constructor
 * creates the outside-bounds list and its setter is private, so callers add rectangles to that one
 * list rather than replacing it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///    アノテーションページ画像エリア情報を表します。
    /// </summary>
    public class CDtStickyNotePagePreviewImageData
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public CDtStickyNotePagePreviewImageData()
        {
            // The list starts empty and, since only this constructor sets it, it is never null.
            OutsideStickyNoteBoundsList = new List<Rect>();
        }

        /// <summary>
        ///     スティッキーノートが存在するかどうか
        /// </summary>
        public bool ExistOutsideStickyNote
        {
            // Defaults to true, so it reads true until a caller sets it to false.
            get;
            set;
        } = true;

        /// <summary>
        ///     スティッキーノートページサイズ (物理ページサイズ)
        /// </summary>
        public Size StickyNotePageSize
        {
            // Size.Empty, like Rect.Empty below, differs from a zero size, so an unset value can
            // be told apart from a real one.
            get;
            set;
        } = Size.Empty;

        /// <summary>
        ///     StickyNoteページ全体の画像データ
        /// </summary>
        public Rect OriginalPageBounds
        {
            get;
            set;
        } = Rect.Empty;

        /// <summary>
        ///     StickyNoteページのスティッキーノート周辺四角情報の一覧
        /// </summary>
        public Rect StickyNotePageImageBounds
         {
            get;
            set;
        } = Rect.Empty;

        /// <summary>
        ///     StickyNoteページプレビュー画像のページサイズ外に出たスティッキーノート四角情報
        /// </summary>
        public IList<Rect> OutsideStickyNoteBoundsList
        {
            get; private set;
        }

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

        /// <summary>
        ///     画像の警告情報
        /// </summary>
        public DtPageImageWarning ImageWaring
        {
            get;
            set;
        }

        public override string ToString()
        {
            // The list and the bitmap are formatted with their own ToString, which gives type
            // names rather than contents.
            return CIwToStringFormatter.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ExistOutsideStickyNote", this.ExistOutsideStickyNote,
                "Image", this.Image,
                "StickyNotePageSize", this.StickyNotePageSize,
                "OriginalPageBounds", this.OriginalPageBounds,
                "OutsideStickyNoteBoundsList", this.OutsideStickyNoteBoundsList,
                "ImageWaring", this.ImageWaring
                );
        }
    }
}
