using Selnevel.elroVo.DocumentModel.Common.Import;
using System.Linq;

namespace Selnevel.elroVo.Editor.Integrate.DocumentImport
{
    /// <summary>
    /// Hold import file list and the result of get ImportFileList from LocationPath
    /// </summary>
    public class CDtImportFileListFromLocationPath
    {
        /// <summary>
        /// Starts as an empty read-only list so ImportFileList is never null before
        /// SetImportFileList is called.
        /// </summary>
        private CDtReadOnlyImportFileList m_importFileList = new CDtReadOnlyImportFileList(); //Hold the import information

        public CDtImportFileListFromLocationPath()
        {
        }

        /// <summary>
        /// Set the import file list, which is then held as a read only list.
        /// </summary>
        public void SetImportFileList(CDtImportFileList i_importFileList)
        {
            // Each call replaces the held list with a new read-only list built from the argument.
            m_importFileList = new CDtReadOnlyImportFileList(i_importFileList);
        }

        /// <summary>
        /// Result get ImportFileList from LocationPath
        /// </summary>
        public DtGetImportFileListFromLocationPathResult Result { get; set; }

        /// <summary>
        /// Read only ImportFileList
        /// </summary>
        public CDtReadOnlyImportFileList ImportFileList { get { return m_importFileList; } }
    }
}
