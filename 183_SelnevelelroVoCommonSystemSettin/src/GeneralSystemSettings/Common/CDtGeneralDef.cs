/*
 * Holds default values for the general settings screens and a helper that decides whether an
 * exception came from a full disk. IsDiskFullError takes the exception's HRESULT, keeps its low 16
 * bits and compares them with the two Win32 disk-full codes defined above.
 */
namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    using System;
    using System.Runtime.InteropServices;
    using Selnevel.iW.Common.Library;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
    using Selnevel.elroVo.Common.PaperUtility;
    using Selnevel.elroVo.Common.SystemSettings.Common;
    using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

    /// <summary>
    /// 全般基本設定及び全般詳細設定サブシステムCDtGeneralDefクラス。
    /// </summary>
    internal static class CDtGeneralDef
    {
        /// <summary>
        /// 「印刷する時は常に印刷設定を表示する」の初期値。
        /// 表示しないに設定。
        /// </summary>
        public const bool DEFAULT_ALWAYS_SHOW_PRINT_DIALOG = false;

        /// <summary>
        /// fax番号誤り防止確認ON/OFFの初期値。
        /// ONに設定。
        /// </summary>
        public const bool DEFAULT_FAX_NUMBER_CONFIRM_ENABLED = true;

        /// <summary>
        /// 「登録用紙を使用するモード」の初期値。
        /// 用紙メモリを使用しない(Disable)に設定。
        /// </summary>
        public const DtCustomPaperMode DEFAULT_CUSTOM_PAPER_SETTING = DtCustomPaperMode.NotUse;

        /// <summary>
        /// 「設定イメージを他のPCで利用する」の初期値。
        /// 転送しないに設定。
        /// </summary>
        public const bool DEFAULT_TRANSFER_CUSTOM_PAPER_SETTING = false;

        /// <summary>
        /// Winodows Server 2003：容量不足
        /// </summary>
        public const long ERROR_DISK_FULL = 0x70L;

        /// <summary>
        /// Winodows Server 2003：容量不足（リモート デスクトップ接続時）
        /// </summary>
        public const long ERROR_HANDLE_DISK_FULL = 0x27L;

        /// <summary>
        /// 「ドキュメントへの挿入モード」の初期値。
        /// 文書フォルダに登録するに設定。
        /// </summary>
        public const DtWriterImportMode DEFAULT_WRITER_IMPORT_MODE = DtWriterImportMode.Binder;

        /// <summary>
        /// 「画像として印刷する」の初期値。
        /// 画像として印刷しないに設定。
        /// </summary>
        public const bool DEFAULT_PRINTING_AS_IMAGE = false;

        /// <summary>
        /// 画像として印刷する場合の初期値（解像度）
        /// </summary>
        public const int DEFAULT_RESOLUTION_OF_PRINTING_AS_IMAGE = 400;

        /// <summary>
        /// ディスクフルの時のエラーかチェックする。
        /// </summary>
        /// <param name="i_ex">例外</param>
        /// <returns>ディスクフルエラーの場合はtrue、上以外はfalse。</returns>
        [System.Security.SecurityCritical]
        public static bool IsDiskFullError(Exception i_ex)
        {
            // GetHRForException returns the HRESULT tied to the exception. A Win32 error wrapped
            // as an HRESULT keeps the Win32 code in its low word, so 0x80070070 carries 0x70.
            int code = Marshal.GetHRForException(i_ex);

            // Only the low 16 bits are compared, so the severity and facility bits play no part.
            // 0x80070070 masks to 0x70 and matches ERROR_DISK_FULL, and 0x80070027 masks to 0x27
            // and matches ERROR_HANDLE_DISK_FULL.
            if ((code & 0xffff) == ERROR_DISK_FULL || (code & 0xffff) == ERROR_HANDLE_DISK_FULL)
            {
                // ディスクの容量不足
                return true;
            }

            // Any other low word gives false. For example, a plain Exception's HRESULT 0x80131500
            // masks to 0x1500.
            return false;
        }
    }
}
