using System;
using System.Globalization;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットが保持するプリンタ（ファクス）1台分の情報
    /// </summary>
    /// <remarks>
    /// Kept in a gadget's printer list and saved in the gadget settings file (PrinterData: PrinterName,
    /// IPAddress, PortName, DriverName, DriverType, IsCCD, IsShared). CDtPrinterUtility.CreatePrinterData
    /// fills one from an installed print queue.
    /// </remarks>
    public class CDtPrinterData
    {
        #region 定数

        /// <summary>DriverType の既定値</summary>
        public const DriverType DEFAULT_PRINTER_DATA_DRIVER_TYPE = DriverType.Printer;

        /// <summary>IsCCD の既定値</summary>
        public const bool DEFAULT_PRINTER_DATA_IS_CCD = false;

        /// <summary>IsShared の既定値</summary>
        public const bool DEFAULT_PRINTER_DATA_IS_SHARED = false;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（既定値で初期化）
        /// </summary>
        public CDtPrinterData()
        {
            DriverType = DEFAULT_PRINTER_DATA_DRIVER_TYPE;
            IsCCD = DEFAULT_PRINTER_DATA_IS_CCD;
            IsShared = DEFAULT_PRINTER_DATA_IS_SHARED;
        }

        #endregion

        #region プロパティ

        /// <summary>プリンタ名（印刷キューの完全名）</summary>
        public string PrinterName { get; set; }

        /// <summary>デバイスのIPアドレス（取得できない場合は空）</summary>
        public string IPAddress { get; set; }

        /// <summary>ポート名</summary>
        public string PortName { get; set; }

        /// <summary>ドライバー名</summary>
        public string DriverName { get; set; }

        /// <summary>ドライバー種別</summary>
        public DriverType DriverType { get; set; }

        /// <summary>デバイスSDKで制御できるデバイスか</summary>
        public bool IsCCD { get; set; }

        /// <summary>共有（接続）プリンタか</summary>
        public bool IsShared { get; set; }

        /// <summary>ジョブの状態（監視中に設定され、保存しない）</summary>
        public DtJobState JobStatus { get; set; }

        /// <summary>ジョブ実行中のデバイス状態（監視中に設定され、保存しない）</summary>
        public DtDeviceStatus DeviceStatusOnExecuting { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>同じ値を持つ新しいインスタンス</returns>
        public CDtPrinterData Clone()
        {
            return (CDtPrinterData)MemberwiseClone();
        }

        /// <summary>
        /// ログ出力用の文字列
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "PrinterName=[{0}], IPAddress=[{1}], PortName=[{2}], DriverName=[{3}], DriverType=[{4}], IsCCD=[{5}], IsShared=[{6}]",
                PrinterName, IPAddress, PortName, DriverName, DriverType, IsCCD, IsShared);
        }

        #endregion
    }
}
