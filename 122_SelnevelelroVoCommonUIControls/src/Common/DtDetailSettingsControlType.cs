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

        /// <summary>None と同じ値（呼び出し元の別名）</summary>
        NoSettings = None,

        /// <summary>Pdf と同じ値（呼び出し元の別名）</summary>
        PDF = Pdf,

        /// <summary>Office と同じ値（呼び出し元の別名）</summary>
        OOXML = Office,

        /// <summary>Office と同じ値（呼び出し元の別名）</summary>
        OOXml = Office,

        /// <summary>Office と同じ値（呼び出し元の別名）</summary>
        OoXml = Office,

        /// <summary>Tiff と同じ値（呼び出し元の別名）</summary>
        TIFF = Tiff,

        /// <summary>Tiff と同じ値（呼び出し元の別名）</summary>
        TiffSettings = Tiff,

        /// <summary>Jpeg と同じ値（呼び出し元の別名）</summary>
        JPEG = Jpeg,

        /// <summary>Jpeg と同じ値（呼び出し元の別名）</summary>
        JpegSettings = Jpeg,
    }
}
