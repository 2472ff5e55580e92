namespace Selnevel.elroVo.Browser.Common
{
    using System;

    /// <summary>
    /// シェルAPIに渡すファイル属性 (SHGetFileInfo の dwFileAttributes)。
    /// </summary>
    [Flags]
    public enum DtFileAttributes : uint
    {
        /// <summary>
        /// 属性なし
        /// </summary>
        None = 0,
    }
}
