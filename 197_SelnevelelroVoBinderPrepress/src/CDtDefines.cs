using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// 印刷用原稿生成で使用する用語の定義群を含むクラス
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "BPP";

        /// <summary>
        /// ロガー
        /// </summary> 
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// コード分析の抑制で使用するカテゴリ
        /// </summary>
        internal static class SuppressMessageCategories
        {
            /// <summary>
            /// CA1506 のカテゴリ
            /// </summary>
            public const string CA1506 = "Microsoft.Maintainability";
        }

        /// <summary>
        /// コード分析の抑制で使用するチェックID
        /// </summary>
        internal static class SuppressMessageCheckIds
        {
            /// <summary>
            /// クラス結合の過多
            /// </summary>
            public const string CA1506 = "CA1506:AvoidExcessiveClassCoupling";
        }

        /// <summary>
        /// 印刷用原稿エラー番号定義
        /// </summary>
        /// <remarks>内部で発行しているエラー番号。エラーを見た使用者には具体的には理解できない。</remarks>
        public enum DtErrorCode : int
        {
            /// <summary>
            /// DocumentPrinterの作成時のエラー
            /// 詳細は旧エンジンの[TPP_MSG010E]プリンタの作成に失敗しました。
            /// </summary>
            PrepressCreateError = 1,
            
            /// <summary>
            /// PrinphOptionの印刷範囲指定ミス
            /// </summary>
            PrintRangeError,

            /// <summary>
            /// PrinphOptionの印刷範囲文字列修正エラー
            /// </summary>
            PrintRangeCharacterError,

            /// <summary>
            /// レイアウト作成エラー
            /// </summary>
            LayoutCreateError,

        }
    }
}   // end namespace
