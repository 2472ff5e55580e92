namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 原稿編集のソースコードエラーコード (CDtDefines.GetCommonErrorCode でインターフェースコードに変換する)
    /// </summary>
    public enum DtErrorCode
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>起動エラー</summary>
        LaunchError,

        /// <summary>開くエラー</summary>
        OpenError,

        /// <summary>新規作成エラー</summary>
        CreateError,

        /// <summary>保存エラー</summary>
        SaveError,

        /// <summary>出力エラー</summary>
        OutputError,

        /// <summary>元に戻すエラー</summary>
        UndoError,

        /// <summary>やり直しエラー</summary>
        RedoError,

        /// <summary>暗号化解除エラー</summary>
        RemoveEncryptionError,

        /// <summary>ベイツ番号: 出力先エラー</summary>
        BatesNumberOutputDestinationError,

        /// <summary>ベイツ番号: ファイル名の接頭辞・接尾辞エラー</summary>
        BatesNumberFileNamePrefixSuffixError,

        /// <summary>ベイツ番号: 桁数の警告</summary>
        BatesNumberOptionNumberFigureWarning,

        /// <summary>ベイツ番号: 開始番号が最大値を超える警告</summary>
        BatesNumberOptionStartNumberMaxWarning,
    }
}
