namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 原稿編集が表示するメッセージのID (ms_elrovo_integrate_editor.xml の MessageData の x:Uid)
    /// </summary>
    internal static class CDtConstMessageID
    {
        /// <summary>MG_ITE_0008</summary>
        internal const string MG_ITE_0008 = "MG_ITE_0008";

        /// <summary>MG_ITE_0025</summary>
        internal const string MG_ITE_0025 = "MG_ITE_0025";

        /// <summary>MG_ITE_0051</summary>
        internal const string MG_ITE_0051 = "MG_ITE_0051";

        /// <summary>MG_ITE_0068</summary>
        internal const string MG_ITE_0068 = "MG_ITE_0068";

        /// <summary>MG_ITE_0069</summary>
        internal const string MG_ITE_0069 = "MG_ITE_0069";

        /// <summary>MG_ITE_0070</summary>
        internal const string MG_ITE_0070 = "MG_ITE_0070";

        /// <summary>MG_ITE_0071</summary>
        internal const string MG_ITE_0071 = "MG_ITE_0071";

        /// <summary>MG_ITE_0072</summary>
        internal const string MG_ITE_0072 = "MG_ITE_0072";

        /// <summary>MG_ITE_0103</summary>
        internal const string MG_ITE_0103 = "MG_ITE_0103";

        /// <summary>MG_ITE_0123</summary>
        internal const string MG_ITE_0123 = "MG_ITE_0123";

        /// <summary>MG_ITE_0130</summary>
        internal const string MG_ITE_0130 = "MG_ITE_0130";

        /// <summary>MG_ITE_0131</summary>
        internal const string MG_ITE_0131 = "MG_ITE_0131";

        /// <summary>MG_ITE_0132</summary>
        internal const string MG_ITE_0132 = "MG_ITE_0132";

        /// <summary>MG_ITE_0159</summary>
        internal const string MG_ITE_0159 = "MG_ITE_0159";

        /// <summary>MG_ITE_0161</summary>
        internal const string MG_ITE_0161 = "MG_ITE_0161";
    }
}
