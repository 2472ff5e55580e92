using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// プリンタプロパティUIを操作するアダプタのインターフェース。
    /// </summary>
    public interface IDtPrinterPropertyAdaptor
    {
        /// <summary>
        /// UIが表示中かどうかを取得します。
        /// </summary>
        bool IsShow { get; }

        /// <summary>
        /// プリンタプロパティUIのオーナウィンドウハンドルを取得・設定します。
        /// </summary>
        IntPtr OwnerWindowHandle { get; set; }

        /// <summary>
        /// プリンタプロパティUIでの部数を取得・設定します。
        /// </summary>
        short Copies { get; set; }

        /// <summary>
        /// ダイアログ終了時のダイアログ結果。
        /// nullはまだダイアログ結果を得られていないことを表します。
        /// </summary>
        bool? DialogResult { get; }

        /// <summary>
        /// ダイアログ終了時の例外。
        /// </summary>
        Exception Exception { get; }

        /// <summary>
        /// プリンタプロパティ UIが閉じられたとき発行されます。
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// ダイアログの処理を開始します。
        /// </summary>
        void StartProcess();

        /// <summary>
        /// ダイアログの処理を終了します。
        /// </summary>
        void EndProcess();

        /// <summary>
        /// プリンタプロパティダイアログを表示します。
        /// 非同期処理となります。
        /// </summary>
        void ShowDialogAsync();

        /// <summary>
        /// 表示中のダイアログを閉じます。
        /// </summary>
        void CloseDialog();
    }
}
