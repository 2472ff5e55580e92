/*
 * Holds one root item info object for the view. The only public constructor takes the info,
 * because the parameterless one is private. The RootItemInfo property then reads it or replaces it
 * at any time.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// ビューアイテム: ルートアイテム管理クラス
    /// </summary>
    public class CDtRootItem
    {
        /// <summary>
        /// ルートアイテム情報
        /// </summary>
        private IDtRootItemInfo m_rootItemInfo;

        /// <summary>
        /// プロパティ[ルートアイテム情報]値取得セットプロパティ
        /// </summary>
        [System.CLSCompliant(false)]
        public IDtRootItemInfo RootItemInfo
        {
            get
            {
                return m_rootItemInfo;
            }

            set
            {
                // Replacement is not checked, so any value, including null, can be stored.
                m_rootItemInfo = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtRootItem()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_rootItemInfo">ルートアイテム情報</param>
        [System.CLSCompliant(false)]
        public CDtRootItem(IDtRootItemInfo i_rootItemInfo)
        {
            // The info is stored as given, without a null check or a copy.
            this.m_rootItemInfo = i_rootItemInfo;
        }
    }
}
