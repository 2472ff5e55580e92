namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 日付書式の PatternID 属性。現在のカルチャの書式に置き換える。<br/>
    /// The PatternID attribute of a DateFormat element: the stamp or e-seal then takes that pattern
    /// of the current culture instead of the element's text.
    /// </summary>
    public enum DtDatePattern
    {
        /// <summary>長い日付</summary>
        LongDatePattern,

        /// <summary>短い日付</summary>
        ShortDatePattern,

        /// <summary>長い時刻</summary>
        LongTimePattern,

        /// <summary>短い時刻</summary>
        ShortTimePattern,
    }
}
