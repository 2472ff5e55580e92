using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プリンタ情報クラス
    /// </summary>
    public class CDtOutputDevicePrinterInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputDevicePrinterInfo()
        {
        }

        /// <summary>
        /// プリンタ名
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// プリンタIPアドレス
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 出力モデル番号
        /// </summary>
        public DtDeviceModel DeviceModel { get; set; }

        /// <summary>
        /// ジョブ完了モード
        /// </summary>
        public int CompleteMode { get; set; }

        /// <summary>
        /// コミュニティ名
        /// </summary>
        public string CommunityName { get; set; }

        /// <summary>
        /// インデックス番号
        /// </summary>
        public int DeviceIndex { get; set; }
    }
}
