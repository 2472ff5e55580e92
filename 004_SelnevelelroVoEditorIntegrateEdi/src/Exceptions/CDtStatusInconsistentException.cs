using System;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Exceptions
{
    /// <summary>
    /// エディタの状態が不整合になり、回復できない場合の例外 (エディタを終了させる)
    /// </summary>
    /// <remarks>
    /// NeedMessage tells the unhandled exception handler whether it still has to show a message; it is false
    /// only when the thrower has already shown one.
    /// </remarks>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtStatusInconsistentException : CIwException
    {
        /// <summary>
        /// 例外を生成する (メッセージ表示が必要)
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtStatusInconsistentException(string i_message)
            : base(i_message)
        {
            this.NeedMessage = true;
        }

        /// <summary>
        /// 例外を生成する (メッセージ表示が必要)
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">原因の例外</param>
        public CDtStatusInconsistentException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
            this.NeedMessage = true;
        }

        /// <summary>
        /// 例外を生成する (メッセージ表示が必要)
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">原因の例外</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_returnCode">エラー番号</param>
        public CDtStatusInconsistentException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
            this.NeedMessage = true;
        }

        /// <summary>
        /// 例外を生成する
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">原因の例外</param>
        /// <param name="i_needMessage">メッセージ表示が必要な場合 true (表示済みの場合 false)</param>
        public CDtStatusInconsistentException(string i_message, Exception i_innerException, bool i_needMessage)
            : base(i_message, i_innerException)
        {
            this.NeedMessage = i_needMessage;
        }

        /// <summary>
        /// メッセージ表示が必要かどうか
        /// </summary>
        public bool NeedMessage { get; private set; }

    }
}
