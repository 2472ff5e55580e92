using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// プリンタ確認の結果を表す列挙型(フラグ)
    /// </summary>
    [Flags]
    public enum DtPrinterConfirmResult
    {
        /// <summary>変更不要（確認OK）</summary>
        OK = 0,

        /// <summary>未確認</summary>
        Unknown = 1,

        /// <summary>プリンタの状態取得エラー</summary>
        Error = 2,

        /// <summary>プリンタキューなし</summary>
        PrinterQueueNone = 4,

        /// <summary>プリンタドライバが変更された</summary>
        ChangeDriver = 8,

        /// <summary>変更前プリンタのDEVMODEを読めない</summary>
        DevModeSandboxError = 16,

        /// <summary>ドライバ → ドライバ（プリンタ名が異なる）</summary>
        DifferenceName = 32,

        /// <summary>ドライバ → シグマ</summary>
        ToSigma = 64,

        /// <summary>シグマ → ドライバ</summary>
        ToSpooler = 128,
    }
}
