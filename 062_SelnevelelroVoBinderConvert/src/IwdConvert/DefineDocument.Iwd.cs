using System;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert {
    /// <summary>
    /// ヘッダーフッターのアクセス種別列挙型
    /// </summary>
    internal enum DtAccessHeaderFooterType {
        /// <summary>
        /// Header文書ページ
        /// </summary>
        HeaderDocumentPage,

        /// <summary>
        /// Footer文書ページ
        /// </summary>
        FooterDocumentPage,

        /// <summary>
        /// Headerレイアウトページ
        /// </summary>
        HeaderLayoutedPage,

        /// <summary>
        /// Footerレイアウトページ
        /// </summary>
        FooterLayoutedPage
    }

    /// <summary>
    /// ヘッダーフッターの描画情報列挙型
    /// </summary>
    [Flags()]
    internal enum DtHeaderFooterDrawingItem {
        /// <summary>
        /// 指定なし
        /// </summary>
        Any = 0,

        /// <summary>
        /// ページ番号
        /// </summary>
        PageNumber = 1,

        /// <summary>
        /// チャプタページ番号
        /// </summary>
        ChapterPageNumber = 2,
    }
}
