namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// リボン処理の例外に付けるエラー構造コード（メッセージの下２桁のエラー番号と同じ値）
    /// </summary>
    public enum StructureCode
    {
        /// <summary>キーチップの作成失敗</summary>
        KeytipCreateException = 4,
    }
}
