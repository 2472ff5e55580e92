namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 名前を付けて保存で選択できるファイル形式
    /// </summary>
    public enum DtSelectableSaveAsFileFormat
    {
        /// <summary>すべて (iwb・pdf)</summary>
        All,

        /// <summary>iwbのみ</summary>
        IWB,

        /// <summary>pdfのみ</summary>
        PDF,
    }
}
