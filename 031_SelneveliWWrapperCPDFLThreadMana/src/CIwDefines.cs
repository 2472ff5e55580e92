using System;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// 定義クラス
    /// </summary>
    static class CIwDefines
    {
        #region Ascii
        #region 定数パック情報
        #region 文字列フォーマット定数パック
        #region TO_STRING_BASE_FORMAT
        /// <summary>
        /// TO_STRING_BASE_FORMAT
        /// </summary>
        public const String TO_STRING_BASE_FORMAT = "Base: {0}";
        #endregion TO_STRING_BASE_FORMAT
        #endregion 文字列フォーマット定数パック
        #endregion 定数パック情報

        #region 列挙型パック情報

        #region IwErrorCode(int) : エラーコード
        /// <summary>
        /// エラーコード
        /// </summary>
        public enum IwErrorCode : int
        {
            #region DalviniaError — CNPL固有エラー
            /// <summary>
            /// DalviniaError
            /// </summary>
            DalviniaError = 1,
            #endregion DalviniaError
            #region CannotSynchronizeError — 同期化不能エラー
            /// <summary>
            /// CannotSynchronizeError
            /// </summary>
            CannotSynchronizeError = 2,
            #endregion CannotSynchronizeError
        };
        #endregion IwErrorCode
        #endregion 列挙型パック情報
        #endregion Ascii

        #region ロガー
        /// <summary>
        /// モジュールロガー
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
        #endregion ロガー

        #region モジュール情報
        /// <summary>
        /// モジュールID
        /// </summary>
        public const string MODULE_ID = "PDT";
        #endregion モジュール情報

    }
}
