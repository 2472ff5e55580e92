namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザのエラーコードの下位部分を定義します。
    /// </summary>
    /// <remarks>
    /// CDtBrowserErrorCodeManager.GetPropertyに渡し、モジュールIDと呼出し元クラスの番号の後ろに付けられます。
    /// </remarks>
    public static class CDtBrowserErrorCode
    {
        /// <summary> エラーコード下位 001 </summary>
        public const string Code001 = "001";

        /// <summary> エラーコード下位 003 </summary>
        public const string CO_BRW_003_E = "003";

        /// <summary> エラーコード下位 004 </summary>
        public const string CO_BRW_004_E = "004";

        /// <summary> エラーコード下位 005 </summary>
        public const string CO_BRW_005_E = "005";

        /// <summary> エラーコード下位 006 </summary>
        public const string CO_BRW_006_E = "006";

        /// <summary> エラーコード下位 007 </summary>
        public const string CO_BRW_007_E = "007";

        /// <summary> エラーコード下位 008 </summary>
        public const string CO_BRW_008_E = "008";

        /// <summary> エラーコード下位 009 </summary>
        public const string CO_BRW_009_E = "009";

        /// <summary> エラーコード下位 011 </summary>
        public const string Code011 = "011";

        /// <summary> エラーコード下位 012 </summary>
        public const string CO_BRW_012_E = "012";

        /// <summary> エラーコード下位 013 </summary>
        public const string CO_BRW_013_E = "013";

        /// <summary> エラーコード下位 014 </summary>
        public const string CO_BRW_014_E = "014";

        /// <summary> エラーコード下位 015 </summary>
        public const string CO_BRW_015_E = "015";

        /// <summary> エラーコード下位 016 </summary>
        public const string CO_BRW_016_E = "016";

        /// <summary> エラーコード下位 017 </summary>
        public const string CO_BRW_017_E = "017";

        /// <summary> エラーコード下位 018 </summary>
        public const string CO_BRW_018_E = "018";

        /// <summary> エラーコード下位 019 </summary>
        public const string CO_BRW_019_E = "019";

        /// <summary> エラーコード下位 021 </summary>
        public const string Code021 = "021";

        /// <summary> エラーコード下位 022 </summary>
        public const string CO_BRW_022_E = "022";

        /// <summary> エラーコード下位 031 </summary>
        public const string Code031 = "031";

        /// <summary> エラーコード下位 032 </summary>
        public const string CO_BRW_032_E = "032";

        /// <summary> エラーコード下位 041 </summary>
        public const string Code041 = "041";

        /// <summary> エラーコード下位 042 </summary>
        public const string CO_BRW_042_E = "042";

        /// <summary> エラーコード下位 051 </summary>
        public const string Code051 = "051";

        /// <summary> エラーコード下位 061 </summary>
        public const string Code061 = "061";

        /// <summary> エラーコード下位 071 </summary>
        public const string Code071 = "071";

        /// <summary> エラーコード下位 081 </summary>
        public const string Code081 = "081";

        /// <summary> エラーコード下位 091 </summary>
        public const string Code091 = "091";

        /// <summary> エラーコード下位 101 </summary>
        public const string Code101 = "101";

        /// <summary> エラーコード下位 111 </summary>
        public const string Code111 = "111";

        /// <summary> エラーコード下位 121 </summary>
        public const string Code121 = "121";

        /// <summary> エラーコード下位 903 </summary>
        public const string CO_BRW_903_E = "903";

        /// <summary> エラーコード下位 907 </summary>
        public const string CO_BRW_907_E = "907";

        /// <summary> エラーコード下位 908 </summary>
        public const string CO_BRW_908_E = "908";

        /// <summary> エラーコード下位 909 </summary>
        public const string CO_BRW_909_E = "909";

        /// <summary> エラーコード下位 910 </summary>
        public const string CO_BRW_910_E = "910";

        /// <summary> エラーコード下位 911 </summary>
        public const string CO_BRW_911_E = "911";

        /// <summary> エラーコード下位 912 </summary>
        public const string CO_BRW_912_E = "912";
    }
}
