/*
 * Carries one thumbnail request: the view item, the navigation tree item it belongs to, the file
 * list display type and a cancel flag. The acquire queue's ClearQ overloads read the view item to
 * match entries by location or search-result flag.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public class CDtThumbnailInfo
    {
        public CDtThumbnailInfo(IDtViewItemInfo i_viewItemInfo, CDtTreeItemViewModel i_directoryItem, DtFileListType i_fileListType)
        {
            m_viewItemInfo = i_viewItemInfo;
            NavigationTreeItem = i_directoryItem;
            FileListType = i_fileListType;
        }
        private IDtViewItemInfo m_viewItemInfo;
        /// <summary>
        /// Settable after construction, unlike the tree item and list type, which only the
        /// constructor assigns.
        /// </summary>
        public IDtViewItemInfo ViewItemInfo
        {
            get
            {
                return m_viewItemInfo;
            }
            set
            {
                m_viewItemInfo = value;
            }
        }
        /// <summary>
        /// A plain flag; nothing in this class reacts when it changes.
        /// </summary>
        private bool m_isCancel;
        public bool IsCancel
        {
            get
            {
                return m_isCancel;
            }
            set
            {
                m_isCancel = value;
            }
        }

        public CDtTreeItemViewModel NavigationTreeItem { get; private set; }

        /// <summary>
        /// ファイルリスト表示種別取得設定プロパティ
        /// </summary>
        public DtFileListType FileListType { get; private set; }

    }
}
