/*
 * Wires the fetch, setter and cancel callbacks into a CDtFaxLibraryViewMonitorAcquire whose two
 * queues both hold CDtViewMonitorAcquireData.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic {

    /// <summary>
    /// FAXライブラリビューの監視データ取得を管理するクラスです。
    /// </summary>
    public class CDtFaxLibraryViewMonitorAcqureManager : CDtViewMonitorAcquireManager {

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="i_logicViewModel">論理ビュー</param>
        public CDtFaxLibraryViewMonitorAcqureManager(CDtLogicViewModel i_logicViewModel) {
            // With a null logic view model, no monitor is created and ViewMonitorAquire is not
            // assigned here.
            if (i_logicViewModel != null) {
                this.ViewMonitorAquire = new CDtFaxLibraryViewMonitorAcquire<CDtViewMonitorAcquireData, CDtViewMonitorAcquireData>(
                    getItemData,
                    setUpdateData,
                    cancelUpdateItemAcquired,
                    i_logicViewModel);
            }
        }
    }
}
