/*
 * Defines an error response that carries an exception in ErrorInfo beside the Error kind.
 */
using System;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、非同期アクション実行中に発見したエラーを通知するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfError : CDtAsynchronousResponseData
    {
        /// <summary>
        /// エラー情報。
        /// </summary>
        public Exception ErrorInfo { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfError()
        {
            Kind      = DtAsynchronousResponseKind.Error;
            // ErrorInfo starts null until the sender assigns it, and ToString prints an empty
            // field while it is null.
            ErrorInfo = null;
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} ErrorInfo: {1}", base.ToString(), ErrorInfo);
        }
    }
}
