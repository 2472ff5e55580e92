namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// アイテムID iwPrinterType で取得するプリンタ種別の範囲。
    /// </summary>
    /// <remarks>
    /// プリンタ種別はドライバIDの値(IW_DRIVERID)で返る。プリンタのドライバは FAXBASE 未満、
    /// ライタのドライバは EDOCBASE から CPSACCESS 未満であり、FAXのドライバはどちらの範囲にも入らない。
    /// </remarks>
    public enum IwPrinterType : uint
    {
        #region フィールド

        /// <summary>
        /// プリンタの範囲の先頭。
        /// </summary>
        IW_PT_BEGIN = IW_DRIVERID.LIPS4,

        /// <summary>
        /// プリンタの範囲の末尾。
        /// </summary>
        IW_PT_END = IW_DRIVERID.FAXBASE - 1,

        /// <summary>
        /// ライタ(Desktop)の範囲の先頭。
        /// </summary>
        IW_PT_DTX_BEGIN = IW_DRIVERID.EDOCBASE,

        /// <summary>
        /// ライタ(Desktop)の範囲の末尾。
        /// </summary>
        IW_PT_DTX_END = IW_DRIVERID.CPSACCESS - 1

        #endregion
    }
}
