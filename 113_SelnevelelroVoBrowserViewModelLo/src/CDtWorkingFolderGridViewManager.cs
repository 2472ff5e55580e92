namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    /// <summary>
    /// The Manager of the GridView.
    /// </summary>
    public class CDtWorkingFolderGridViewManager : CDtGridViewManagerBase {
        /// <summary>
        /// Initializes a new instance of the Selnevel.elroVo.Browser.ViewModel.Logic.CDtWorkingFolderGridViewManager class.
        /// </summary>
        /// <version>elroVo1.0</version>
        public CDtWorkingFolderGridViewManager() {
            // Column layout files for the working-folder file list: a default layout, and one
            // holding the user's own layout.
            this.m_defaultColumnXmlFileName = "DefaultFileListViewWorkingFolderColumnInfo.xml";
            this.m_userColumnXmlFileName = "FileListViewWorkingFolderColumnInfo.xml";
        }
    }
}
