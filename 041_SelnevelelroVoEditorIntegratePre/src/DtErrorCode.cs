namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// プレビューのエラーコード（CDtDefines.GetCommonErrorCode でモジュールIDと組み合わせる）
    /// </summary>
    public enum DtErrorCode
    {
        /// <summary>予期せぬエラー</summary>
        UnknownError = 1,

        /// <summary>旧形式の注釈（PieceInfo）の変換が必要</summary>
        IsNeedPieceInfoConversion = 2,
    }
}
