using System;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// elroVo give log output class
    /// </summary>
    public static class CDtLogFormat
    {
        #region ログメッセージのフォーマットパターン

        /// <summary>
        /// 引数の説明未定義
        /// </summary>
        public const String FORMAT_NONE = null;

        /// <summary>
        /// 関数の開始（引数数:１）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_1 = "Argument1 = {0}";

        /// <summary>
        /// 関数の開始（引数数:２）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_2 = "Argument1 = {0} : Argument2 = {1}";

        /// <summary>
        /// 関数の開始（引数数:３）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_3 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";

        /// <summary>
        /// 関数の開始（引数数:４）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_4 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";

        /// <summary>
        /// 関数の開始（引数数:５）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_5 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : "
                                                     + "Argument5 = {4}";

        /// <summary>
        /// 関数の開始（引数数:６）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_6 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : "
                                                    + "Argument5 = {4} : Argument6 = {5}";

        /// <summary>
        /// 関数の開始（引数数:７）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_7 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : "
                                                    + "Argument5 = {4} : Argument6 = {5} : Argument7 = {6}";

        /// <summary>
        /// 関数の開始（引数数:８）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_8 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : "
                                                    + "Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}";

        /// <summary>
        /// 関数の開始（引数数:９）
        /// </summary>
        public const String FUNCSTART_ARGUMENT_9 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : "
                                                    + "Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : "
                                                    + "Argument9 = {8}";

        /// <summary>
        /// 関数の終了（戻り値（１種類）のみ）
        /// </summary>
        public const String FUNCEND_RETURN = "Return = {0}";

        /// <summary>
        /// 関数の終了（戻り値と出力引数（戻り値１種類＋出力引数数１）のデータの組み合わせ）
        /// </summary>
        public const String FUNCEND_RETURN_AND_OUT_1 = "Return = {0} : Result1 = {1}";

        /// <summary>
        /// 関数の終了（戻り値と出力引数（戻り値１種類＋出力引数数２）のデータの組み合わせ）
        /// </summary>
        public const String FUNCEND_RETURN_AND_OUT_2 = "Return = {0} : Result1 = {1} : Result2 = {2}";

        /// <summary>
        /// 関数の終了（戻り値と出力引数（戻り値１種類＋出力引数数３）のデータの組み合わせ）
        /// </summary>
        public const String FUNCEND_RETURN_AND_OUT_3 = "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3}";

        /// <summary>
        /// 関数の終了（戻り値と出力引数（戻り値１種類＋出力引数数４）のデータの組み合わせ）
        /// </summary>
        public const String FUNCEND_RETURN_AND_OUT_4 = "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4}";

        /// <summary>
        /// 関数の終了（戻り値と出力引数（戻り値１種類＋出力引数数５）のデータの組み合わせ）
        /// </summary>
        public const String FUNCEND_RETURN_AND_OUT_5 = "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4} : "
                                                     + "Result5 = {5}";

        /// <summary>
        /// 関数の終了（出力引数１個のみ）
        /// </summary>
        public const String FUNCEND_OUT_1 = "Result1 = {0}";

        /// <summary>
        /// 関数の終了（出力引数２個のみ）
        /// </summary>
        public const String FUNCEND_OUT_2 = "Result1 = {0} : Result2 = {1}";

        /// <summary>
        /// 関数の終了（出力引数３個のみ）
        /// </summary>
        public const String FUNCEND_OUT_3 = "Result1 = {0} : Result2 = {1} : Result3 = {2}";

        /// <summary>
        /// 関数の終了（出力引数４個のみ）
        /// </summary>
        public const String FUNCEND_OUT_4 = "Result1 = {0} : Result2 = {1} : Result3 = {2} : Result4 = {3}";

        /// <summary>
        /// 関数の終了（出力引数５個のみ）
        /// </summary>
        public const String FUNCEND_OUT_5 = "Result1 = {0} : Result2 = {1} : Result3 = {2} : Result4 = {3} : Result5 = {4}";

        #endregion // ログメッセージのフォーマットパターン
    }

    /// <summary>
    /// elroVo give 設定ファイルの種類を、定義する
    /// </summary>
    public enum DtBinderSettingFileType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        None = 0,

        /// <summary>
        /// 個人ユーザー設定
        /// </summary>
        UserSystemSettings = 1,

        /// <summary>
        /// 個人バインダ設定
        /// </summary>
        UserBinderSettings = 2,
    }

    /// <summary>
    /// elroVo give インポートエクスポート処理名
    /// </summary>
    public enum DtImportExportProcType
    {
        /// <summary>
        /// その他
        /// </summary>
        None = 0,

        /// <summary>
        /// エクスポート
        /// </summary>
        Export = 1000,

        /// <summary>
        ///  インポート
        /// </summary>
        Import = 2000,
    }

    /// <summary>
    /// elroVo give 結果コード
    /// </summary>
    public enum DtImportExportResultCode
    {
        /// <summary>
        /// 正常終了
        /// </summary>
        Success = 0,

        /// <summary>
        /// 設定ファイルアクセスエラー
        /// </summary>
        SettingFileAccessError = 1,

        /// <summary>
        /// バインダ設定反映エラー
        /// </summary>
        reflectSettingFileError = 2,

        /// <summary>
        /// 異常終了
        /// </summary>
        UnknownError = 999
    }

    /// <summary>
    /// elroVo give プラグインの種別を、定義する
    /// </summary>
    public enum DtPluginType
    {
        /// <summary>
        /// 未設定
        /// </summary>
        None = 0,

        /// <summary>
        /// バインダ
        /// </summary>
        Binder = 100000,

        /// <summary>
        /// 追記
        /// </summary>
        Annotation = 200000
    }
}
