/*
 * Sets the checkout folder's default and user column XML file names on the base grid view
 * manager's fields.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using Selnevel.elroVo.Common.Data;

    public class CDtCheckoutFolderGridViewManager : CDtGridViewManagerBase
    {
        public CDtCheckoutFolderGridViewManager()
        {
            m_defaultColumnXmlFileName = "DefaultFileListViewCheckoutFolderColumnInfo.xml";
            m_userColumnXmlFileName = "FileListViewCheckoutFolderColumnInfo.xml";
        }
    }
}
