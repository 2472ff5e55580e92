using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SystemSettings.Common
{
    /// <summary>
    /// CDtLoggerのログ出力フォーマットを定義した定数クラスです。
    /// </summary>
    public static class CDtLogFormat
    {
        // ------------------------------------------------------------------------
        // 定数

        /// <summary>フォーマットなし</summary>
        public const string FORMAT_NONE = null;

        /// <summary>関数開始時（引数1個）</summary>
        public const string FUNCSTART_ARGUMENT_1 = "Argument1 = {0}";
        /// <summary>関数開始時（引数2個）</summary>
        public const string FUNCSTART_ARGUMENT_2 = "Argument1 = {0} : Argument2 = {1}";
        /// <summary>関数開始時（引数3個）</summary>
        public const string FUNCSTART_ARGUMENT_3 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";
        /// <summary>関数開始時（引数4個）</summary>
        public const string FUNCSTART_ARGUMENT_4 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";
        /// <summary>関数開始時（引数5個）</summary>
        public const string FUNCSTART_ARGUMENT_5 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}";
        /// <summary>関数開始時（引数6個）</summary>
        public const string FUNCSTART_ARGUMENT_6 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}";
        /// <summary>関数開始時（引数7個）</summary>
        public const string FUNCSTART_ARGUMENT_7 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}";
        /// <summary>関数開始時（引数8個）</summary>
        public const string FUNCSTART_ARGUMENT_8 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}";
        /// <summary>関数開始時（引数9個）</summary>
        public const string FUNCSTART_ARGUMENT_9 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}";
        /// <summary>関数開始時（引数10個）</summary>
        public const string FUNCSTART_ARGUMENT_10 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9}";

        /// <summary>関数終了時（戻り値のみ）</summary>
        public const string FUNCEND_RETURN = "Return = {0}";
        /// <summary>関数終了時（戻り値、OUTパラメータ1個）</summary>
        public const string FUNCEND_RETURN_AND_OUT_1 = "Return = {0} : Result1 = {1}";
        /// <summary>関数終了時（戻り値、OUTパラメータ2個）</summary>
        public const string FUNCEND_RETURN_AND_OUT_2 = "Return = {0} : Result1 = {1} : Result2 = {2}";
        /// <summary>関数終了時（戻り値、OUTパラメータ3個）</summary>
        public const string FUNCEND_RETURN_AND_OUT_3 = "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3}";
        /// <summary>関数終了時（戻り値、OUTパラメータ4個）</summary>
        public const string FUNCEND_RETURN_AND_OUT_4 = "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4}";
        /// <summary>関数終了時（戻り値、OUTパラメータ5個）</summary>
        public const string FUNCEND_RETURN_AND_OUT_5 = "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4} : Result5 = {5}";

        /// <summary>関数終了時（OUTパラメータ1個）</summary>
        public const string FUNCEND_OUT_1 = "Result1 = {0}";
        /// <summary>関数終了時（OUTパラメータ2個）</summary>
        public const string FUNCEND_OUT_2 = "Result1 = {0} : Result2 = {1}";
        /// <summary>関数終了時（OUTパラメータ3個）</summary>
        public const string FUNCEND_OUT_3 = "Result1 = {0} : Result2 = {1} : Result3 = {2}";
        /// <summary>関数終了時（OUTパラメータ4個）</summary>
        public const string FUNCEND_OUT_4 = "Result1 = {0} : Result2 = {1} : Result3 = {2} : Result4 = {3}";
        /// <summary>関数終了時（OUTパラメータ5個）</summary>
        public const string FUNCEND_OUT_5 = "Result1 = {0} : Result2 = {1} : Result3 = {2} : Result4 = {3} : Result5 = {4}";
    }
}
