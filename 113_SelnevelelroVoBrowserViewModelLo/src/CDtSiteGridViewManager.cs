/*
 * Configures the base grid view manager for sites by naming the XML files that hold the default
 * and the user-saved list-view column layouts; all other behavior is inherited.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// リストビューのカラム情報を管理するクラスです(SITE用)。
    /// </summary>
    public class CDtSiteGridViewManager : CDtGridViewManagerBase
    {
        #region Constructor

        /// <summary>
        /// CDtSiteGridViewManager処理です。
        /// </summary>
        public CDtSiteGridViewManager()
        {
            m_defaultColumnXmlFileName = "DefaultFileListViewSiteColumnInfo.xml";
            m_userColumnXmlFileName = "FileListViewSiteColumnInfo.xml";
        }

        #endregion     
    }
}
