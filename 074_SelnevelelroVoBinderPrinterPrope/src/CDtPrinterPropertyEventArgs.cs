using System;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// プリンタープロパティーダイアログが閉じられたときのイベントデータ
    /// </summary>
    public class CDtPrinterPropertyEventArgs : EventArgs
    {
        /// <summary>
        /// ShowDialog に渡された任意のデータ
        /// </summary>
        public object State { get; set; }

        /// <summary>
        /// ダイアログが設定を返したか（OK で閉じられたか）
        /// </summary>
        public bool DialogResult { get; set; }

        /// <summary>
        /// ダイアログが返した DEVMODE のハンドル。受け取った側が所有する。
        /// </summary>
        public CDtDevModeHandle DevMode { get; set; }

        /// <summary>
        /// ダイアログで指定された部数
        /// </summary>
        public Int16 Copies { get; set; }

        /// <summary>
        /// ダイアログ表示中に発生した例外。発生しなかった場合は null。
        /// </summary>
        public Exception Exception { get; set; }
    }
}
