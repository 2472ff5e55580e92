namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// エラーコードのメッセージワード (CDtBrowserErrorCodeManager.GetProperty のキー) の定数です。
    /// </summary>
    public static class CDtBrowserErrorCodeMessageWordConstants
    {
        #region メッセージワード

        /// <summary>メッセージワード：002</summary>
        public const string MW_002 = "002";

        /// <summary>メッセージワード：003</summary>
        public const string MW_003 = "003";

        /// <summary>メッセージワード：016</summary>
        public const string MW_016 = "016";

        #endregion
    }
}
