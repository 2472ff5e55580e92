namespace Selnevel.elroVo.Utility
{
    /// <summary>
    /// Return codes of the Win32 WNet functions (WNetGetConnection).
    /// </summary>
    public enum WNETERRORCODE
    {
        /// <summary>成功</summary>
        NO_ERROR = 0,

        /// <summary>バッファ不足</summary>
        ERROR_MORE_DATA = 234,

        /// <summary>ローカル名がリダイレクトされたデバイスでない</summary>
        ERROR_BAD_DEVICE = 1200,

        /// <summary>接続が記憶されているが現在接続されていない</summary>
        ERROR_CONNECTION_UNAVAIL = 1201,

        /// <summary>ネットワーク固有のエラー</summary>
        ERROR_EXTENDED_ERROR = 1208,

        /// <summary>ネットワークがない</summary>
        ERROR_NO_NETWORK = 1222,

        /// <summary>ネットワーク接続ではない</summary>
        ERROR_NOT_CONNECTED = 2250,
    }
}
