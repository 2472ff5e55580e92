namespace Selnevel.elroVo.Common.OfficeInterop
{
    /// <summary>
    /// Officeアプリケーション種別: which Office program a file opens in, for the close watch.
    /// None (the default) is a program the watch does not support.
    /// </summary>
    public enum DtOfficeApplicationType
    {
        /// <summary>対象外</summary>
        None,
        /// <summary>Word</summary>
        Word,
        /// <summary>Excel</summary>
        Excel,
        /// <summary>アプリケーション起動不可</summary>
        ApplicationNG,
    }
}
