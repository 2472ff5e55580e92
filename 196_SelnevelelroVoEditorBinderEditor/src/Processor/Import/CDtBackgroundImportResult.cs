/*
 * Carries the outcome of a background import: the stage that failed, as a
 * DtBackgroundImportProcess value, and the import file result. The default constructor starts with
 * no failure and no result. The two-argument constructor stores the value returned by DeepClone on
 * the given result, not the caller's reference.
 */
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// 取り込みバックグラウン処理結果クラス
    /// </summary>
    public class CDtBackgroundImportResult
    {
        /// <summary>
        /// 失敗した処理
        /// </summary>
        public DtBackgroundImportProcess ErrorProcess
        {
            get;
            set;
        }

        /// <summary>
        /// 取り込み処理結果
        /// </summary>
        public CDtImportFile ImportResult
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBackgroundImportResult()
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            try
            {
                // ImportResult is left null here, so this object reports no failed stage and
                // carries no import file.
                this.ErrorProcess = DtBackgroundImportProcess.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_errorProcess">失敗した処理</param>
        /// <param name="i_importResult">取り込み処理結果</param>
        public CDtBackgroundImportResult(DtBackgroundImportProcess i_errorProcess, CDtImportFile i_importResult)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_errorProcess, i_importResult);
            try
            {
                this.ErrorProcess = i_errorProcess;
                // A null result is not cloned and ImportResult stays null, which string.Format
                // prints as an empty field in ToString.
                if (i_importResult != null)
                {
                    this.ImportResult = i_importResult.DeepClone();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ToString関数
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Builds a one-line summary for logs. With the default constructor it gives
            // "ErrorProcess: None ImportResult: ", because a null argument formats as an empty
            // string.
            return string.Format(CultureInfo.CurrentCulture, "ErrorProcess: {0} ImportResult: {1}", this.ErrorProcess, this.ImportResult);
        }
    }
}
