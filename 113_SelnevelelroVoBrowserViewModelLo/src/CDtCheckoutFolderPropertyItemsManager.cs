namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// [CDtCheckoutFolderPropertyItemsManager] 
    /// - このクラスは、チェックアウトフォルダプロパティ項目マネージャクラスです。
    /// </summary>
    public class CDtCheckoutFolderPropertyItemsManager : CDtPropertyItemsManagerBase
    {
        #region コンストラクタ

        /// <summary>
        /// [CDtCheckoutFolderPropertyItemsManager] 
        ///  - コンストラクタです。
        /// [備考]
        ///  - なし
        /// </summary>
        /// <remarks>
        /// @date 2013/07/23
        /// </remarks>
        public CDtCheckoutFolderPropertyItemsManager()
            : base("DefaultCheckoutFolderPropertyPaneItemInfo.xml")
        {

        }
        #endregion
    }
}
