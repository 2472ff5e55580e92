namespace Selnevel.elroVo.Configuration.SystemSettingsCommon
{
    /// <summary>
    /// Holds pattern templates in which ReplaceSplitCharacter1/2/3, ReplaceName and OrMatch are
    /// literal tokens to be substituted before compiling. Separator 2 lands inside a character
    /// class, so a ], \, ^ or - there needs escaping. Example: with "=" and ";" substituted and
    /// OrMatch replaced by "$", the pattern reads (=(?&lt;ReplaceName&gt;[^;]+)$) and captures "1"
    /// from "a=1".
    /// </summary>
    public static class CDtRegularExpressionDefines
    {
        #region Public member variable

        /// <summary>
        ///     regular expression
        /// </summary>
        internal const string REGULAR_EXPRESSION =
            "(ReplaceSplitCharacter1(?<ReplaceName>[^ReplaceSplitCharacter2]+)OrMatch)";

        /// <summary>
        ///     Separator | of a regular expression
        /// </summary>
        internal const string OR_SPLIT_MATCH = "|ReplaceSplitCharacter3|";

        /// <summary>
        ///     Separator | of a regular expression
        /// </summary>
        internal const string OR_MATCH = "|";

        /// <summary>
        ///     replace name
        /// </summary>
        internal const string REPLACE_NAME = "ReplaceName";

        /// <summary>
        ///     Replacement character 1
        /// </summary>
        internal const string REPLACE_SPLIT_CHARACTER_1 = "ReplaceSplitCharacter1";

        /// <summary>
        ///     Replacement character 2
        /// </summary>
        internal const string REPLACE_SPLIT_CHARACTER_2 = "ReplaceSplitCharacter2";

        /// <summary>
        ///     Replacement character 3
        /// </summary>
        internal const string REPLACE_SPLIT_CHARACTER_3 = "ReplaceSplitCharacter3";

        /// <summary>
        ///     OR match name
        /// </summary>
        internal const string OR_MATCH_NAME = "OrMatch";

        /// <summary>
        ///     split name
        /// </summary>
        internal const string SPLIT_NAME = "splitName";

        /// <summary>
        ///     end match
        /// </summary>
        internal const string END_MATCH = "$";

        /// <summary>
        ///     maximum division number
        /// </summary>
        internal const int MAX_SPLIT_NUMBER = 3;

        #endregion
    }
}
