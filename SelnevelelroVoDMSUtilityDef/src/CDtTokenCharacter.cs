namespace Selnevel.elroVo.DMS.Utility.Def
{
    /// <summary>
    /// SQL文の組み立てで使う区切り文字
    /// </summary>
    public static class CDtTokenCharacter
    {
        /// <summary>パラメータの接頭辞</summary>
        public const string PARAMETER = "@";

        /// <summary>列の区切り</summary>
        public const string COMMA = ",";

        /// <summary>等号</summary>
        public const string EQUAL = "=";

        /// <summary>開き括弧</summary>
        public const string BRACKET_BEGIN = "(";

        /// <summary>閉じ括弧</summary>
        public const string BRACKET_END = ")";

        /// <summary>空白</summary>
        public const string SPACE = " ";
    }
}
