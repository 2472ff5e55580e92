using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>ドキュメントツリーの更新データ</summary>
    internal enum DtDocumentTreeUpdateDataKind
    {
        /// <summary>すべての更新データ</summary>
        AllData,
        /// <summary>アイコンとフォントカラーを除く更新データ</summary>
        IconAndFontColor
    }

    /// <summary>バインダードキュメント情報を取得するクラスのインタフェース</summary>
    internal interface IDtBinderDocumentInformation
    {
        /// <summary>印刷モード取得</summary>
        DtPrintMode GetPrintMode();
        /// <summary>文書設定値取得</summary>
        object GetDocumentValue(DtAttribute i_attributeKey);
        /// <summary>製本モードの見開き情報を取得する</summary>
        bool TryGetBookOpening(out DtBookOpening o_bookOpening);
        /// <summary>対象の章に章単位設定のデータが存在するかを取得する</summary>
        bool IsExistChapterSettings(int i_chapterIndex);
        /// <summary>章設定値取得</summary>
        object GetChapterValue(int i_chapterIndex, DtAttribute i_attributeKey);
        /// <summary>章名取得</summary>
        string GetChapterName(int i_chapterIndex);
        /// <summary>対象の章に対する章IDを取得</summary>
        uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex);
        /// <summary>対象の章が目次項目の章かを判定する。</summary>
        bool IsContentsChapter(int i_chapterIndex);
        /// <summary>対象の印刷面に印刷頁単位設定のデータが存在するかを取得する</summary>
        bool IsExistPageSettings(int i_pageIndex);
        /// <summary>印刷頁設定値取得</summary>
        object GetPageValue(int i_pageIndex, DtAttribute i_attributeKey);
        /// <summary>対象の印刷面が目次項目の印刷面かを判定する。</summary>
        bool IsContentsPage(int i_pageIndex);
    }
}
