namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 印刷前の印刷設定値チェックの形式
    /// </summary>
    public enum DtOutputSettingCheckType
    {
        /// <summary>出力指示による印刷(デバイス能力に対するチェック)</summary>
        Output = 0,

        /// <summary>コマンドラインからの印刷(競合済み設定に対するチェック)</summary>
        CommandLine,
    }
}
