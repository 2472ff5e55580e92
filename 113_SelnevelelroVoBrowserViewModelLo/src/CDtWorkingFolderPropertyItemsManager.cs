namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 作業フォルダのプロパティ定義管理クラス
    /// </summary>
    public class CDtWorkingFolderPropertyItemsManager : CDtPropertyItemsManagerBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWorkingFolderPropertyItemsManager()
            : base(CDtCabinetPlugInConstants.DEFAULT_CABINET_WORKING_FOLDER_PROPERTYPANE_ITEM_XML_NAME)
        {
        }
    }
}
