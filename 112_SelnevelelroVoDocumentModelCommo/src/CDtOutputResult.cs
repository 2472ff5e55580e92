/*
 * Records the outcome of an output operation as a result code, a module ID and an integer return
 * code, all with public setters. The constructors either derive the return code from the result
 * enum, take both values from the caller, or copy them from a CDtOutputEventArgs. The single-ID
 * constructor defaults to an error result.
 */
using System;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// OutputResult
    /// </summary>
    public class CDtOutputResult
    {
        #region プロパティ

        /// <summary>
        /// 結果
        /// </summary>
        public DtOutputResultCode Result { get; set; }

        /// <summary>
        /// モジュールID
        /// </summary>
        public string ModuleId { get; set; }

        /// <summary>
        /// リターンコード
        /// </summary>
        public int ReturnCode { get; set; }

        #endregion

        #region 実装

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        protected CDtOutputResult()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtOutputResult(string i_moduleId)
        {
            // Only a module ID is given, so the result is Error and the return code is fixed at 1.
            Result = DtOutputResultCode.Error;
            ModuleId = i_moduleId;
            ReturnCode = 1;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        public CDtOutputResult(string i_moduleId, DtOutputResultCode i_result)
        {
            Result = i_result;
            ModuleId = i_moduleId;
            // The return code is the enum's numeric value, so the two properties agree unless one
            // is later reassigned.
            ReturnCode = (int)i_result;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        /// <param name="i_returnCode">リターンコード</param>
        public CDtOutputResult(string i_moduleId, DtOutputResultCode i_result, int i_returnCode)
        {
            Result = i_result;
            ModuleId = i_moduleId;
            // The result and the return code are taken independently here, so they can differ.
            ReturnCode = i_returnCode;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="i_outputEventArgs">出力イベントArgs</param>
        public CDtOutputResult(CDtOutputEventArgs i_outputEventArgs)
        {
            // パラメータチェック
            if (i_outputEventArgs == null)
            {
                // A null argument is rejected before any property is set.
                throw new ArgumentNullException("i_outputEventArgs");
            }

            // Only Result, ModuleId and ReturnCode are copied; the event args' PdfAErrorInfo is
            // not carried over.
            Result = i_outputEventArgs.Result;
            ModuleId = i_outputEventArgs.ModuleId;
            ReturnCode = i_outputEventArgs.ReturnCode;
        }

        /// <summary>
        /// メンバ情報文字列取得
        /// </summary>
        /// <returns>情報</returns>
        public override string ToString()
        {
            StringBuilder strBuild = new StringBuilder();

            // base.ToString supplies the type name, followed by the three properties in
            // declaration order.
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Result: {0}", Result);
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ModuleId: {0}", ModuleId);
            strBuild.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", ReturnCode: {0}", ReturnCode);

            return strBuild.ToString();
        }
        #endregion
    } // End Of Class CDtOutputResult
}
