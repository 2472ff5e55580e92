/*
 * Holds the outcome of one editor run, built by CDtEditor.TryEdit. On success it carries the
 * undo/redo command and the change event arguments, with IsSuccess true and a null exception. On
 * failure the command and arguments are null, IsSuccess is false, and the caught exception is
 * kept. All four values are set once in the public constructor and are read-only afterwards. The
 * parameterless constructor is private, so no empty result can be created from outside.
 */
using System;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// CDtEditorの編集結果格納クラス
    /// </summary>
    public class CDtEditResult
    {
        #region メンバ変数
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtEditResult";
        #endregion

        #region プロパティ
        /// <summary>
        /// 編集に対する変更コマンド．
        /// </summary>
        public IDtEditUndoRedoCommand EditCommnad { get; private set; }
        /// <summary>
        /// 変更通知イベント引数.
        /// </summary>
        public CDtChangeEventArgs ChangeEventArgs { get; private set; }
        /// <summary>
        /// 編集処理が成功したか
        /// </summary>
        public bool IsSuccess { get; private set; }
        /// <summary>
        /// 編集処理の結果になった例外
        /// </summary>
        public Exception EditException { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private CDtEditResult()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editCommnad">編集に対する変更コマンド</param>
        /// <param name="i_changeEventArgs">変更通知イベント引数</param>
        /// <param name="i_isSuccess">編集処理が成功したか</param>
        /// <param name="i_editException">編集処理の結果になった例外</param>
        public CDtEditResult(IDtEditUndoRedoCommand i_editCommnad, CDtChangeEventArgs i_changeEventArgs, bool i_isSuccess, Exception i_editException)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditResult.CDtEditResult",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_editCommnad, i_changeEventArgs, i_isSuccess, i_editException);
                // The values are stored exactly as given, with no null checks, so a failure result
                // with a null command and null event arguments is valid here.
                this.EditCommnad = i_editCommnad;
                this.ChangeEventArgs = i_changeEventArgs;
                this.IsSuccess = i_isSuccess;
                this.EditException = i_editException;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtEditResult.CDtEditResult");
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// オブジェクトの内容を文字列で返す.
        /// </summary>
        /// <returns>オブジェクトの内容を表す文字列</returns>
        public override string ToString()
        {
            string result = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();
                // Each value is appended with a leading ", " separator, so the returned text
                // starts with a comma. With a null format provider, AppendFormat writes a null
                // value such as a missing command or exception as empty text.
                sb.AppendFormat(null, ", EditCommnad: {0}", this.EditCommnad);
                sb.AppendFormat(null, ", ChangeEventArgs: {0}", this.ChangeEventArgs);
                sb.AppendFormat(null, ", IsSuccess: {0}", this.IsSuccess);
                sb.AppendFormat(null, ", EditException: {0}", this.EditException);
                result = sb.ToString();
            }
            catch (Exception)
            {
                result = string.Empty;
                throw;
            }
            return result;
        }
        #endregion
    }
}
