/*
 * Holds the folder a search is narrowed to and the root of the search target as two plain strings.
 * Both start empty, and the two-argument constructor stores its arguments unchanged, null
 * included.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// 検索履歴に関する場所情報を返却するクラス
    /// </summary>
    public class CDtSearchHistoryLocationData
    {
        /// <summary>
        /// 検索場所フォルダ情報の取得、セット処理
        /// </summary>
        public string Location
        {
            get
            {
                return m_location;
            }
            set
            {
                m_location = value;
            }
        }
        /// <summary>絞込検索対象フォルダ情報</summary>
        private string m_location = string.Empty;

        /// <summary>
        /// Set independently of Location and never derived from it.
        /// </summary>
        public string Root
        {
            get { return m_root; }
            set { m_root = value; }
        }
        /// <summary>検索対象場所ルート</summary>
        private string m_root = string.Empty;

        /// <summary>
        /// 検索履歴に関する場所情報を持たないデフォルトのコンストラクタ
        /// </summary>
        public CDtSearchHistoryLocationData()
        {
        }

        /// <summary>
        /// 検索履歴に関する場所情報をもつコンストラクタ
        /// </summary>
        /// <param name="i_location">絞込検索対象フォルダ情報</param>
        /// <param name="i_root">検索対象場所ルート</param>
        public CDtSearchHistoryLocationData(string i_location, string i_root)
        {
            m_location = i_location;
            m_root = i_root;
        }
    }
}
