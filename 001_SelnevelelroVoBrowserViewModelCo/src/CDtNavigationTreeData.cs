/*
 * Holds the data behind the navigation tree: a lazily created root collection for virtual folders
 * and the current and previous selected nodes. Setting SelectedNode first moves the old value into
 * BeforeSelectedNode, so the pair always covers the last two assignments. The base is constructed
 * with the Tree navigation type.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtNavigationTreeData

    /// <summary>
    /// ナビゲーションコントロール
    /// ツリー用のDataContext
    /// </summary>
    public class CDtNavigationTreeData : CDtNavigationData
    {
        #region 仮想フォルダ用

        /// <summary>
        /// 仮想フォルダ用Observable
        /// </summary>
        private CDtNavigationObservableCollection m_rootNodes;

        /// <summary>
        /// 仮想フォルダ用Observable
        /// </summary>
        public CDtNavigationObservableCollection RootNodes
        {
            get
            {
                // Roots are created on first read, so RootNodes never returns null. This instance
                // uses the parameterless constructor, which has no view item list.
                if (null == m_rootNodes)
                {
                    m_rootNodes = new CDtNavigationObservableCollection();
                }
                return m_rootNodes;
            }
        }
        #endregion

        #region ツリーカーソル情報用保持

        /// <summary>ナビゲーションで選択されているキャビネット情報</summary> 
        private CDtTreeItemViewModel m_selectedNode;

        /// <summary>ナビゲーションで選択されているキャビネット情報</summary> 
        internal CDtTreeItemViewModel SelectedNode
        {
            get
            {
                return m_selectedNode;
            }
            set
            {
                // The previous value must be saved before the overwrite. Assigning A then B leaves
                // BeforeSelectedNode as A. Assigning B a second time makes both properties B,
                // because no equality check is made.
                m_beforeSelectedNode = m_selectedNode;
                m_selectedNode = value;
            }
        }

        /// <summary>ナビゲーションで選択されているキャビネット情報</summary> 
        private CDtTreeItemViewModel m_beforeSelectedNode;

        /// <summary>ナビゲーションで選択されているキャビネット情報</summary> 
        internal CDtTreeItemViewModel BeforeSelectedNode
        {
            get
            {
                return m_beforeSelectedNode;
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtNavigationTreeData() 
            : base(DtNavigationType.Tree)
        {

        }

    }
    #endregion
}
