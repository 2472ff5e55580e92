using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットからのログ表示要求イベントの引数
    /// </summary>
    /// <remarks>
    /// Carries the gadget's printer and fax names; the log window shows them as its targets and marks the
    /// gadget's current printer and fax. A list is null when the gadget has none.
    /// </remarks>
    public class CDtOpenLogEventArgs : EventArgs
    {
        /// <summary>選択中のプリンタ名</summary>
        public string TargetPrinterName { get; set; }

        /// <summary>選択中のファクス名</summary>
        public string TargetFaxName { get; set; }

        /// <summary>ガジェットのプリンタ名一覧（なしは null）</summary>
        public IList<string> PrinterNameList { get; private set; }

        /// <summary>ガジェットのファクス名一覧（なしは null）</summary>
        public IList<string> FaxNameList { get; private set; }

        /// <summary>
        /// プリンタ名一覧を設定する
        /// </summary>
        /// <param name="i_printerNameList">プリンタ名一覧</param>
        public void SetPrinterNameList(IList<string> i_printerNameList)
        {
            PrinterNameList = i_printerNameList;
        }

        /// <summary>
        /// ファクス名一覧を設定する
        /// </summary>
        /// <param name="i_faxNameList">ファクス名一覧</param>
        public void SetFaxNameList(IList<string> i_faxNameList)
        {
            FaxNameList = i_faxNameList;
        }
    }
}
