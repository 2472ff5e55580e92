/*
 * Carries one export candidate as plain settable data (an identifier, a display name and two
 * images) with no validation or change notification; the export dialog shows its Name and returns
 * the checked instances.
 */
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// エクスポート項目
    /// </summary>
    public class CDtExportSelectItem
    {
        #region Public Propertys
        public string ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public ImageSource Thumbnail
        {
            get;
            set;
        }

        public ImageSource PreviewImage
        {
            get;
            set;
        }
        #endregion
    }
}
