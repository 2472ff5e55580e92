using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// ページ毎の付箋情報クラス。
    /// </summary>
    /// <remarks>
    /// SetXmlCache / GetXmlCache クラスタイプが増加するのを避けるため、中で CDtStickyNoteAnnotationData リストを保持し
    /// 最上位にこのクラスを配置している。
    /// </remarks>
    public class CDtStickyNotePageData
    {
        #region - - - プロパティ - - -

        /// <summary>
        /// ページインデックスを設定/取得する。
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// ページサイズ
        /// </summary>
        public Size PageSize { get; set; }

        /// <summary>
        /// 付箋注釈イメージリスト
        /// </summary>
        public IList<CDtStickyNoteAnnotationData> StickyNoteList { get; internal set; }

        #endregion

        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        public CDtStickyNotePageData()
        {
        }
    }
}
