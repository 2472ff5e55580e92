namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号を付けたファイルの出力先
    /// </summary>
    public enum DtBatesNumberOutputDestination
    {
        /// <summary>元のファイルと同じ場所</summary>
        Same,

        /// <summary>Windows フォルダー</summary>
        Windows,

        /// <summary>ライブラリ</summary>
        Library,
    }
}
