namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKのFAXカバーシートのテンプレート名の構造体(アンマネージの定義)。
    /// </summary>
    /// <remarks>
    /// CIwCCDSt_CDMFaxCPTemplateが変換に使う。終端を含め32バイトのAnsi文字列。
    /// </remarks>
    public unsafe struct tagCDMFaxCPTemplate
    {
        #region フィールド

        /// <summary>
        /// テンプレート名(Ansi、終端付き)。
        /// </summary>
        public fixed sbyte szTemplate[32];

        #endregion
    }
}
