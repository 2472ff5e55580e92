namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Browser message ids. Each value is the key of the message in the browser's message data,
    /// the same string that callers also pass as a literal (e.g. "MG_FLV_0019").
    /// </summary>
    public static class CDtMessageId
    {
        #region Message Id
        /// <summary>MG_COF_0003</summary>
        public const string MG_COF_0003 = "MG_COF_0003";
        /// <summary>MG_COF_0009</summary>
        public const string MG_COF_0009 = "MG_COF_0009";
        /// <summary>MG_FHL_0027</summary>
        public const string MG_FHL_0027 = "MG_FHL_0027";
        /// <summary>MG_FHL_0029</summary>
        public const string MG_FHL_0029 = "MG_FHL_0029";
        /// <summary>MG_FLV_0004</summary>
        public const string MG_FLV_0004 = "MG_FLV_0004";
        /// <summary>MG_FLV_0010</summary>
        public const string MG_FLV_0010 = "MG_FLV_0010";
        /// <summary>MG_FLV_0011</summary>
        public const string MG_FLV_0011 = "MG_FLV_0011";
        /// <summary>MG_FLV_0012</summary>
        public const string MG_FLV_0012 = "MG_FLV_0012";
        /// <summary>MG_FLV_0015</summary>
        public const string MG_FLV_0015 = "MG_FLV_0015";
        /// <summary>MG_FLV_0016</summary>
        public const string MG_FLV_0016 = "MG_FLV_0016";
        /// <summary>MG_FLV_0018</summary>
        public const string MG_FLV_0018 = "MG_FLV_0018";
        /// <summary>MG_FLV_0019</summary>
        public const string MG_FLV_0019 = "MG_FLV_0019";
        /// <summary>MG_FLV_0020</summary>
        public const string MG_FLV_0020 = "MG_FLV_0020";
        /// <summary>MG_FLV_0040</summary>
        public const string MG_FLV_0040 = "MG_FLV_0040";
        /// <summary>MG_FLV_0041</summary>
        public const string MG_FLV_0041 = "MG_FLV_0041";
        /// <summary>MG_FLV_0042</summary>
        public const string MG_FLV_0042 = "MG_FLV_0042";
        /// <summary>MG_FLV_0043</summary>
        public const string MG_FLV_0043 = "MG_FLV_0043";
        /// <summary>MG_FLV_0045</summary>
        public const string MG_FLV_0045 = "MG_FLV_0045";
        /// <summary>MG_FLV_0046</summary>
        public const string MG_FLV_0046 = "MG_FLV_0046";
        /// <summary>MG_FLV_0047</summary>
        public const string MG_FLV_0047 = "MG_FLV_0047";
        /// <summary>MG_FLV_0048</summary>
        public const string MG_FLV_0048 = "MG_FLV_0048";
        /// <summary>MG_FLV_0049</summary>
        public const string MG_FLV_0049 = "MG_FLV_0049";
        /// <summary>MG_FLV_0062</summary>
        public const string MG_FLV_0062 = "MG_FLV_0062";
        /// <summary>MG_FLV_0063</summary>
        public const string MG_FLV_0063 = "MG_FLV_0063";
        /// <summary>MG_FLV_0064</summary>
        public const string MG_FLV_0064 = "MG_FLV_0064";
        /// <summary>MG_FLV_0065</summary>
        public const string MG_FLV_0065 = "MG_FLV_0065";
        /// <summary>MG_FLV_0091</summary>
        public const string MG_FLV_0091 = "MG_FLV_0091";
        /// <summary>MG_FLV_0094</summary>
        public const string MG_FLV_0094 = "MG_FLV_0094";
        /// <summary>MG_FLV_0095</summary>
        public const string MG_FLV_0095 = "MG_FLV_0095";
        /// <summary>MG_FLV_0096</summary>
        public const string MG_FLV_0096 = "MG_FLV_0096";
        /// <summary>MG_FLV_0099</summary>
        public const string MG_FLV_0099 = "MG_FLV_0099";
        /// <summary>MG_FLV_0108</summary>
        public const string MG_FLV_0108 = "MG_FLV_0108";
        /// <summary>MG_FLV_0113</summary>
        public const string MG_FLV_0113 = "MG_FLV_0113";
        /// <summary>MG_FLV_0115</summary>
        public const string MG_FLV_0115 = "MG_FLV_0115";
        /// <summary>MG_FLV_0118</summary>
        public const string MG_FLV_0118 = "MG_FLV_0118";
        /// <summary>MG_FLV_0123</summary>
        public const string MG_FLV_0123 = "MG_FLV_0123";
        /// <summary>MG_FLV_0134</summary>
        public const string MG_FLV_0134 = "MG_FLV_0134";
        /// <summary>MG_FLV_0166</summary>
        public const string MG_FLV_0166 = "MG_FLV_0166";
        /// <summary>MG_FLV_0180</summary>
        public const string MG_FLV_0180 = "MG_FLV_0180";
        /// <summary>MG_FLV_0183</summary>
        public const string MG_FLV_0183 = "MG_FLV_0183";
        /// <summary>MG_FLV_0185</summary>
        public const string MG_FLV_0185 = "MG_FLV_0185";
        /// <summary>MG_FLV_0223</summary>
        public const string MG_FLV_0223 = "MG_FLV_0223";
        /// <summary>MG_FLV_0226</summary>
        public const string MG_FLV_0226 = "MG_FLV_0226";
        /// <summary>MG_FLV_0227</summary>
        public const string MG_FLV_0227 = "MG_FLV_0227";
        /// <summary>MG_FLV_0230</summary>
        public const string MG_FLV_0230 = "MG_FLV_0230";
        /// <summary>MG_FLV_0232</summary>
        public const string MG_FLV_0232 = "MG_FLV_0232";
        /// <summary>MG_FLV_0236</summary>
        public const string MG_FLV_0236 = "MG_FLV_0236";
        /// <summary>MG_FLV_0248</summary>
        public const string MG_FLV_0248 = "MG_FLV_0248";
        /// <summary>MG_FLV_0249</summary>
        public const string MG_FLV_0249 = "MG_FLV_0249";
        /// <summary>MG_FLV_0254</summary>
        public const string MG_FLV_0254 = "MG_FLV_0254";
        /// <summary>MG_FLV_0351</summary>
        public const string MG_FLV_0351 = "MG_FLV_0351";
        /// <summary>MG_FLV_0352</summary>
        public const string MG_FLV_0352 = "MG_FLV_0352";
        /// <summary>MG_FLV_0386</summary>
        public const string MG_FLV_0386 = "MG_FLV_0386";
        /// <summary>MG_PRV_0011</summary>
        public const string MG_PRV_0011 = "MG_PRV_0011";
        /// <summary>MG_PRV_0012</summary>
        public const string MG_PRV_0012 = "MG_PRV_0012";
        /// <summary>MG_SEA_0006</summary>
        public const string MG_SEA_0006 = "MG_SEA_0006";
        /// <summary>MG_THR_0002</summary>
        public const string MG_THR_0002 = "MG_THR_0002";
        /// <summary>MG_THR_0005</summary>
        public const string MG_THR_0005 = "MG_THR_0005";
        /// <summary>MG_THR_0006</summary>
        public const string MG_THR_0006 = "MG_THR_0006";
        /// <summary>MG_THR_0007</summary>
        public const string MG_THR_0007 = "MG_THR_0007";
        /// <summary>MG_THR_0009</summary>
        public const string MG_THR_0009 = "MG_THR_0009";
        /// <summary>MG_THR_0010</summary>
        public const string MG_THR_0010 = "MG_THR_0010";
        #endregion
    }
}
