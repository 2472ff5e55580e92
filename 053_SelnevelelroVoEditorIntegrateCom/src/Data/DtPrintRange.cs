namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Data
{
    /// <summary>
    /// 印刷ダイアログの印刷範囲（印刷範囲リストの項目 ID の値）
    /// </summary>
    public enum DtPrintRange
    {
        /// <summary>すべて</summary>
        All = 0,

        /// <summary>ページ指定</summary>
        PageRange = 1,

        /// <summary>章</summary>
        Chapter = 2,
    }
}
