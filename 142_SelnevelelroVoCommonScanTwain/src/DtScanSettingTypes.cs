namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// スキャンパラメータの出力ファイル形式。スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtStorageFormatType
    {
    }

    /// <summary>
    /// スキャンパラメータのファイル名指定形式。スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtDocumentNameType
    {
    }

    /// <summary>
    /// スキャンパラメータの画像整列方法。スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtImageOrderType
    {
    }

    /// <summary>
    /// スキャンパラメータの保存オプション。スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtSaveOptionType
    {
    }

    /// <summary>
    /// スキャンパラメータの原稿送り方向の指定。スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtImageRotateType
    {
    }
}
