/*
 * Event arguments that carry an exception raised on another thread to the handlers of an event.
 * The exception is supplied through the one-argument constructor or, inside this assembly, the
 * internal setter.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 例外発生通知を行う為のEventArgsクラス
    /// 非同期で発生した例外を保持して返します
    /// </summary>
    public class CDtOccurredExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// 発生した例外オブジェクト
        /// </summary>
        public Exception Exception { get; internal set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtOccurredExceptionEventArgs() :
            base()
        {
            // 何もしない
        }

        /// <summary>
        /// C'tor
        /// 発生した例外を登録する
        /// </summary>
        /// <param name="i_exception"></param>
        public CDtOccurredExceptionEventArgs(Exception i_exception)
        {
            try
            {
                // Logs entry with the exception as its argument before storing it. The finally
                // block logs exit even if storing or logging throws.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_exception);

                this.Exception = i_exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>
        /// 基底クラスの文字列表現と例外情報を含む文字列
        /// </returns>
        public override string ToString()
        {
            // The parameterless constructor leaves Exception null, and the text then shows nothing
            // after "Exception:".
            return string.Format(
                        CultureInfo.CurrentCulture,
                        "Base: {0} Exception: {1}",
                        base.ToString(),
                        this.Exception);
        }
    }
}
