using System.Collections;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// ファイルリストの項目を比較するインターフェース
    /// </summary>
    public interface IDtFileListComparer : IComparer
    {
        /// <summary>
        /// ソート可能かどうか
        /// </summary>
        bool CanSort { get; }

        /// <summary>
        /// ソートする方向
        /// </summary>
        /// <param name="i_asc">ソート方向</param>
        void SetAscSort(bool i_asc);

        /// <summary>
        /// ソートのカラムの切り替え
        /// </summary>
        /// <param name="i_sortKey">切り替えのカラム</param>
        void SetSortKey(string i_sortKey);

        /// <summary>
        /// 親階層の情報
        /// </summary>
        /// <param name="i_parent">親階層</param>
        void SetParent(IDtViewItemInfo i_parent);

        /// <summary>
        /// ナビゲーションペイン用のインスタンスの取得
        /// </summary>
        /// <returns>IDtFileListComparer</returns>
        IDtFileListComparer GetNavigationPaneComparer();
    }
}
