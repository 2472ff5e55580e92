using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// 複合用 v3.3
    /// </summary>
    public interface IDtProtocolHandlerDMSV330 : IDtProtocolHandlerDMSV320
    {
        #region メソッド

        /// <summary>
        /// グループ検索
        /// </summary>
        /// <param name="i_searchCondition">ソフトウェアキット検索条件情報データ</param>
        /// <param name="i_item">検索対象アイテム</param>
        /// <param name="i_maxCount">取得数上限値</param>
        /// <returns></returns>
        IList<CDtGroupByItem> GroupBySearch(CDtSearchCondition i_searchCondition, CDtItem i_item, int i_maxCount);

        #endregion メソッド

    }
}
