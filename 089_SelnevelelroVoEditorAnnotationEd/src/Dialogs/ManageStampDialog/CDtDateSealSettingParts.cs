namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// データ印の設定の部位。値は BlockSettingList の位置 (上段・日付・下段の順に保存される)。
    /// </summary>
    internal enum CDtDateSealSettingParts
    {
        /// <summary>上段</summary>
        BlockUpper = 0,

        /// <summary>日付 (中段)</summary>
        BlockDate = 1,

        /// <summary>下段</summary>
        BlockLower = 2,
    }
}
