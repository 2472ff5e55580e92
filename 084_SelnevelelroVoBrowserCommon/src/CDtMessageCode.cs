namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザが表示するメッセージのIDを定義します。
    /// </summary>
    /// <remarks>
    /// CDtMessageBoxHelper.ShowMessageBoxにメッセージIDとして渡します。
    /// </remarks>
    public static class CDtMessageCode
    {
        /// <summary> メッセージID MG_BRW_0001 </summary>
        public const string MG_BRW_0001 = "MG_BRW_0001";

        /// <summary> メッセージID MG_FLV_0102 </summary>
        public const string MG_FLV_0102 = "MG_FLV_0102";

        /// <summary> メッセージID MG_FLV_0103 </summary>
        public const string MG_FLV_0103 = "MG_FLV_0103";

        /// <summary> メッセージID MG_FLV_0108 </summary>
        public const string MG_FLV_0108 = "MG_FLV_0108";

        /// <summary> メッセージID MG_HFM_0013 </summary>
        public const string MG_HFM_0013 = "MG_HFM_0013";

        /// <summary> メッセージID MG_HFM_0014 </summary>
        public const string MG_HFM_0014 = "MG_HFM_0014";

        /// <summary> メッセージID MG_HFM_0015 </summary>
        public const string MG_HFM_0015 = "MG_HFM_0015";
    }
}
