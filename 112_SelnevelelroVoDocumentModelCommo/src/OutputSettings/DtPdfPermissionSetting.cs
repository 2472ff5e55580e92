using System;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDFのアクセス許可設定。値は暗号化ラッパーの許可フラグ(IwPermissionFlag)と同じビットです。
    /// </summary>
    [Flags]
    public enum DtPdfPermissionSetting
    {
        /// <summary>40bit暗号化(既定の許可)</summary>
        Level40Permission = 0x00000001,

        /// <summary>40bit暗号化:印刷禁止</summary>
        Level40DenyPrint = 0x00000002,

        /// <summary>40bit暗号化:編集禁止</summary>
        Level40DenyEditAll = 0x00000004,

        /// <summary>40bit暗号化:内容のコピー禁止</summary>
        Level40DenyCopy = 0x00000008,

        /// <summary>128bit暗号化(既定の許可)</summary>
        Level128Permission = 0x00000020,

        /// <summary>128bit暗号化:内容のコピー禁止</summary>
        Level128DenyCopy = 0x00000080,

        /// <summary>128bit暗号化:編集禁止</summary>
        Level128DenyEdit = 0x00000100,

        /// <summary>128bit暗号化:編集許可</summary>
        Level128Edit = 0x00001000,

        /// <summary>128bit暗号化:印刷禁止</summary>
        Level128DenyPrint = 0x00002000,

        /// <summary>128bit暗号化:印刷許可</summary>
        Level128Print = 0x00008000,
    }
}
