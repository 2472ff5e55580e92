namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号オプション設定の入力エラー
    /// </summary>
    public enum DtBatesNumberOptionError
    {
        /// <summary>エラーなし</summary>
        None,

        /// <summary>開始番号が不正</summary>
        StartNumber,

        /// <summary>開始番号が桁数を超えている</summary>
        OverStartNumber,
    }
}
