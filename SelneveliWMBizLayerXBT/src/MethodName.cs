namespace Selnevel.iWM.BizLayer.XBT
{
    /// <summary>
    /// WebDAV の要求で使う HTTP メソッド名。
    /// </summary>
    public static class MethodName
    {
        /// <summary>取得</summary>
        public const string GET = "GET";

        /// <summary>送信(アップロード)</summary>
        public const string PUT = "PUT";
    }
}
