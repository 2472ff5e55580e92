namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// LOGGERに記述するメッセージを標準化するクラス
    /// フォーマットの統一が目的
    /// </summary>
    internal static class CIwLogFormat
    {
        /// <summary>
        /// 例外出力フォーマット
        /// </summary>
        public const string EXCEPTION_FORMAT = "{0}, InnerException : {1}";

        /// <summary>
        /// 例外吸収フォーマット
        /// </summary>
        public const string ABSORB_EXCEPTION_FORMAT = "{0}を吸収しました";

        /// <summary>
        /// ログ出力をしないフォーマット
        /// </summary>
        public const string FORMAT_NONE = null;

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_1 = "Argument1 = {0}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_2 = "Argument1 = {0} : Argument2 = {1}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_3 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_4 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_5 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_6 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_7 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_8 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_9 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_10 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9}";

        /// <summary>
        /// 引数ログ出力
        /// </summary>
        public const string FUNCSTART_ARGUMENT_11 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9} : Argument11 = {10}";

        /// <summary>
        /// 戻り値ログ出力
        /// </summary>
        public const string FUNCEND_RETURN = "Retrun = {0}";

        /// <summary>
        /// 戻り値 + 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_RETURN_AND_OUT_1 = "Retrun = {0} : Result1 = {1}";

        /// <summary>
        /// 戻り値 + 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_RETURN_AND_OUT_2 = "Retrun = {0} : Result1 = {1} : Result2 = {2}";

        /// <summary>
        /// 戻り値 + 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_RETURN_AND_OUT_3 = "Retrun = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3}";

        /// <summary>
        /// 戻り値 + 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_RETURN_AND_OUT_4 = "Retrun = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4}";

        /// <summary>
        /// 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_OUT_1 = "Result1 = {0}";

        /// <summary>
        /// 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_OUT_2 = "Result1 = {0} : Result2 = {1}";

        /// <summary>
        /// 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_OUT_3 = "Result1 = {0} : Result2 = {1} : Result3 = {2}";

        /// <summary>
        /// 出力パラメータ出力
        /// </summary>
        public const string FUNCEND_OUT_4 = "Result1 = {0} : Result2 = {1} : Result3 = {2} : Result4 = {3}";

    }
}
