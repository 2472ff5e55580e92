namespace Selnevel.elroVo.DMS.SampleLibrary.IwzToolkit
{
    /// <summary>
    /// Read shares the file with other readers. Write and Create lock it exclusively.
    /// </summary>
    public enum DtIwzFileOpenMode
    {
        /// <summary>
        /// 読み込み専用モード
        /// </summary>
        Read,

        /// <summary>
        /// 読み書きモード
        /// </summary>
        Write,
        
        /// <summary>
        /// Create a new file, overwriting an existing one.
        /// </summary>
        Create
    }
}
