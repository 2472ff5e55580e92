using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// 同じIPアドレスのプリンタをまとめた組（インストール済みプリンタ一覧の1要素）
    /// </summary>
    /// <remarks>
    /// CDtPrinterUtility.GetInstalledPrinterList builds one set per device address; printers with no address
    /// are gathered in one set whose IPAddress is empty.
    /// </remarks>
    public class CDtPrinterDataSet
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ipAddress">IPアドレス（なしは空）</param>
        public CDtPrinterDataSet(string i_ipAddress)
        {
            IPAddress = i_ipAddress;
            PrinterDataCollection = new List<CDtPrinterData>();
        }

        /// <summary>IPアドレス</summary>
        public string IPAddress { get; private set; }

        /// <summary>このアドレスのプリンタ</summary>
        public IList<CDtPrinterData> PrinterDataCollection { get; private set; }
    }
}
