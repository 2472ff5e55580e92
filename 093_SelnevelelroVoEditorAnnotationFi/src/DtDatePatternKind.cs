namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 日付書式の種類。<br/>
    /// Where a date pattern of the date stamp comes from.
    /// </summary>
    public enum DtDatePatternKind
    {
        /// <summary>システム定義 (カルチャの書式)</summary>
        System,

        /// <summary>既定の書式</summary>
        PreDefined,

        /// <summary>任意の書式 (CustomDateSettings.xml)</summary>
        Free,

        /// <summary>履歴 (DatePatternHistory.xml)</summary>
        History,

        /// <summary>区切り</summary>
        Seperator,
    }
}
