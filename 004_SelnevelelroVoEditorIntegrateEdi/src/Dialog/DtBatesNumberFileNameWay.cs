namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号を付けたファイルの名前の付け方
    /// </summary>
    public enum DtBatesNumberFileNameWay
    {
        /// <summary>元のファイル名のまま</summary>
        Keep,

        /// <summary>接頭辞・接尾辞を付ける</summary>
        Supplement,

        /// <summary>番号を使う</summary>
        UseNumber,
    }
}
