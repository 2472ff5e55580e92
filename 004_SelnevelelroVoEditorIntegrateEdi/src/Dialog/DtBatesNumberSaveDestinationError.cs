namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号の保存先設定の入力エラー
    /// </summary>
    public enum DtBatesNumberSaveDestinationError
    {
        /// <summary>エラーなし</summary>
        None,

        /// <summary>出力先が不正</summary>
        OutputDestination,

        /// <summary>ファイル名が不正</summary>
        FileName,

        /// <summary>ファイル名の接頭辞が不正</summary>
        FileNamePrefix,

        /// <summary>ファイル名の接尾辞が不正</summary>
        FileNameSuffix,
    }
}
