namespace Selnevel.elroVo.DMS.WNet
{
    /// <summary>
    /// WNetAddConnection の戻り値(Win32エラーコード)のうち、接続処理が見分けるもの
    /// </summary>
    internal enum WNetApiErrorInfo
    {
        /// <summary>成功(NO_ERROR)</summary>
        WN_SUCCESS = 0,

        /// <summary>ネットワークパスが見つからない</summary>
        ERROR_BAD_NETPATH = 53,

        /// <summary>ネットワーク名が見つからない(ERROR_BAD_NET_NAME)</summary>
        WN_BAD_NETNAME = 67,

        /// <summary>パス名が不正(ERROR_BAD_PATHNAME)</summary>
        WN_BAD_PATHNAME = 161,

        /// <summary>ユーザーが操作を取り消した</summary>
        ERROR_CANCELLED = 1223,
    }
}
