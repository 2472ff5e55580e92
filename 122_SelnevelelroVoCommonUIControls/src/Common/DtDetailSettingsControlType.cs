namespace Selnevel.elroVo.CommonUI.Controls.Common
{
    /// <summary>
    /// 詳細設定コントロール（<see cref="CDtDetailSettingsControl"/>）が対象とする出力ファイルの種類。
    /// </summary>
    public enum DtDetailSettingsControlType
    {
        /// <summary>詳細設定なし</summary>
        None,

        /// <summary>PDF</summary>
        Pdf,

        /// <summary>Office（OOXML：docx / xlsx）</summary>
        Office,

        /// <summary>TIFF</summary>
        Tiff,

        /// <summary>JPEG</summary>
        Jpeg,
    }
}
