using System;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// フォルダのクロール状態(Folder.CrawlState のビット)。
    /// フォルダに置かれた設定ファイル(*.iwu)ごとに1ビット。
    /// </summary>
    [Flags]
    public enum DtCrawlState
    {
        /// <summary>除外設定(exclude.iwu)</summary>
        DT_CRAWL_EXCLUDE = 1,
        /// <summary>SMBの情報ファイル作成(dt.iwu)</summary>
        DT_CRAWL_SMB_MAKEINFO = 2,
        /// <summary>FAXライブラリのフォルダ(dtFax.iwu)</summary>
        DT_CRAWL_OTHER_FAX = 4,
        /// <summary>DM-Convertライブラリのフォルダ(dtConverter.iwu)</summary>
        DT_CRAWL_OTHER_CONVERTER = 8,
    }
}
