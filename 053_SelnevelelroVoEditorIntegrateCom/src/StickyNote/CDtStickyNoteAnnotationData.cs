using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋注釈データクラス。
    /// </summary>
    public class CDtStickyNoteAnnotationData
    {
        #region - - - - - - プロパティ - - - - - -

        /// <summary>
        /// 付箋注釈アノテーションID。
        /// </summary>
        [System.CLSCompliant(false)]
        public uint AnnotationID { get; private set; }

        /// <summary>
        /// ZOrder。
        /// </summary>
        [System.CLSCompliant(false)]
        public uint ZOrder { get; set; }

        /// <summary>
        /// ページインデックス
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// 付箋注釈位置座標
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// 付箋注釈の表示サイズ
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// 付箋注釈位置基準
        /// </summary>
        public DtStickyNotePointOfContact PointOfContact { get; set; }

        /// <summary>
        /// 付箋注釈イメージ
        /// </summary>
        public BitmapImage Image { get; set; }

        /// <summary>
        /// 付箋注釈イメージ倍率
        /// 倍率によって複数の付箋注釈イメージを作成するため設定と保持を行う。
        /// </summary>
        public int ImageScale { get; set; }

        #endregion

        #region - - - - - - コンストラクタ - - - - - -

        /// <summary>
        /// 付箋コンストラクタ。
        /// </summary>
        private CDtStickyNoteAnnotationData()
        {
        }

        /// <summary>
        /// 付箋コンストラクタ。
        /// </summary>
        /// <param name="i_annotationID">付箋注釈アノテーションID。</param>
        [System.CLSCompliant(false)]
        public CDtStickyNoteAnnotationData(uint i_annotationID)
            : this()
        {
            // AnnotationID has a private setter and the parameterless constructor is private, so
            // every instance gets exactly one ID at creation. Everything else starts at its
            // default: Image is null and ImageScale is 0 until they are set.
            this.AnnotationID = i_annotationID;
        }

        #endregion
    }
}
