/*
 * Event data that carries an exception. The exception is set by the constructor or by code in the
 * same assembly, and the constructors do nothing beyond logging and storing it.
 */
using System;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// ファイルインポート処理の例外発生時の通知情報
    /// <remarks>
    /// ※本クラスはScriptEachPageImportProcessインスタンスの領域内からの利用を前提にしています。
    /// ※ScriptEachPageImportProcess以外のクラスからの利用は想定していません。
    /// ※注：本クラスはCA2237（シリアライズ属性非対応）に対し対応していません。
    /// </remarks>
    /// </summary>
    public class CDtImportOccurredExceptionEventArgs : EventArgs
    {
        ///<summary>
        /// 発生した例外
        ///</summary>
        public Exception Exception
        {
            // The setter is internal, so code outside the assembly can supply the exception only
            // through the constructor.
            get; internal set;
        }

        ///<summary>
        /// デフォルトコンストラクタ
        ///</summary>
        public CDtImportOccurredExceptionEventArgs()
        {
            // Leaves Exception null. Only the start and end of construction are logged.
            try
            {
                // GetType().Name gives the runtime type, so a derived class logs under its own
                // name. GetCurrentMethod().Name is ".ctor" for a constructor.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        ///<summary>
        /// コンストラクタ
        ///</summary>
        ///<param name="i_exception">例外情報</param>
        public CDtImportOccurredExceptionEventArgs(Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}",
                                                   i_exception);

                // The argument is stored as given, with no null check, so Exception may still be
                // null.
                Exception = i_exception;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        ///<summary>
        /// 情報文字列の作成
        ///</summary>
        ///<returns>情報文字列</returns>
        public override string ToString()
        {
            // A null Exception formats as empty text after "Exception:".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Exception: {1}", base.ToString(), Exception);
        }
    }
}
