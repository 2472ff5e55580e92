namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 文書変換エラーの種別
    /// (変換エラーダイアログ CDtConvertErrorDialog の IndividualData の先頭要素、
    /// および出力コマンドのコピーエラーダイアログに渡されます)
    /// </summary>
    public enum DtConvertErrorType
    {
        /// <summary>読み込み時エラー</summary>
        LOAD_ERROR,
        /// <summary>保存時エラー</summary>
        SAVE_ERROR,
        /// <summary>PDF注釈保存時エラー</summary>
        PDF_ANNOTAION_SAVE_ERROR,
        /// <summary>文書変換エラー</summary>
        ConvertError,
        /// <summary>Excel作成エラー</summary>
        ExcelMake,
    }
}
