using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// モニタ情報(CDtScreen)の取得に失敗したときの例外
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtScreenException : CIwException
    {
        /// <summary>
        /// 失敗したときの Win32 エラーコード (Marshal.GetLastWin32Error)
        /// </summary>
        public int LastWin32Error { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_lastWin32Error">Win32 エラーコード</param>
        public CDtScreenException(string i_message, int i_lastWin32Error)
            : base(i_message)
        {
            this.LastWin32Error = i_lastWin32Error;
        }
    }
}
