using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 結合単一オブジェクト配置情報取得(余白詰め)を実行するデリゲート
    /// </summary>
    /// <param name="i_destTargetPageList">複製後の抜取り対象ページインデックスリスト</param>
    /// <param name="i_destSkipPageList">複製後の色モード割り当てを抜くページインデックスリスト</param>
    /// <returns>オブジェクト配置情報結果</returns>
    public delegate CDtMergeObjectLayoutResult ExecuteMergeLayoutCallback(IList<int> i_destTargetPageList, IList<int> i_destSkipPageList);
}
