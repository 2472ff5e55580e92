/*
 * Defines the exception raised when a page operation is given an out-of-range value. Each of the
 * three constructors passes "DPM" as the last base-constructor argument, and the parameterless one
 * passes an empty message.
 */
using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// 範囲外の値を指定されたページ操作例外
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtOperateOutOfPageException : CIwException
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOperateOutOfPageException()
            : base("", "DPM")
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtOperateOutOfPageException(string i_message)
            : base(i_message, null, "DPM")
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">インナーエラー</param>
        public CDtOperateOutOfPageException(
            string i_message,
            Exception i_innerException)
            : base(i_message, i_innerException, "DPM")
        {
        }

        #endregion

        #region メソッド

        /// <summary>ToString</summary>
        /// <returns>インスタンスの情報を示した文字列</returns>
        public override string ToString()
        {
            // Puts the full text of the base class behind a "Base : " label, which adds nothing
            // from this class.
            return String.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base : {0}",
                base.ToString()
            );
        }

        #endregion
    }
}
