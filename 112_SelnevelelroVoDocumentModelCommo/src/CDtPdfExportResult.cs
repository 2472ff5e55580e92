using System.Text;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     PDF出力結果を表します。
    /// </summary>
    public class CDtPdfExportResult : CDtOutputResult
    {
        /// <summary>
        ///     ログ出力に記述するクラス名を表します。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfExportResult";

        /// <summary>
        ///     IWXで変更しようとしたアノテーションの情報
        /// </summary>
        private CDtIwxUpdateAnnotationInfo _iwxUpdateAnnotationInfo;


        /// <summary>
        ///     IWXで変更しようとしたアノテーションの情報を取得します。
        /// </summary>
        public CDtIwxUpdateAnnotationInfo IwxUpdateAnnotationInfo
        {
            // Read-only from outside; the value is fixed at construction.
            get
            {
                return this._iwxUpdateAnnotationInfo;
            }
        }


        /// <summary>
        ///     PDF出力結果オブジェクトを初期化します。
        /// </summary>
        private CDtPdfExportResult()
        {
        }

        /// <summary>
        ///     指定した出力モジュールIDで、PDF出力結果オブジェクトを初期化します。
        /// </summary>
        /// 
        /// <param name="i_moduleId">
        ///     PDF出力を行ったモジュールのID
        /// </param>
        public CDtPdfExportResult(string i_moduleId)
            : base(i_moduleId)
        {
        }

        /// <summary>
        ///     指定した出力モジュールIDと出力結果の区分で、PDF出力結果オブジェクトを初期化します。
        /// </summary>
        /// 
        /// <param name="i_moduleId">
        ///     PDF出力を行ったモジュールのID
        /// </param>
        /// 
        /// <param name="i_result">
        ///     出力結果に関する区分
        /// </param>
        public CDtPdfExportResult(string i_moduleId, DtOutputResultCode i_result)
            : base(i_moduleId, i_result)
        {
        }

        /// <summary>
        ///     指定した出力モジュールIDと出力結果の区分、戻り値で、PDF出力結果オブジェクトを初期化します。
        /// </summary>
        /// 
        /// <param name="i_moduleId">
        ///     PDF出力を行ったモジュールのID
        /// </param>
        /// 
        /// <param name="i_result">
        ///     出力結果
        /// </param>
        /// 
        /// <param name="i_returnCode">
        ///     出力結果に関する区分
        /// </param>
        public CDtPdfExportResult(string i_moduleId, DtOutputResultCode i_result, int i_returnCode)
            : base(i_moduleId, i_result, i_returnCode)
        {
        }

        /// <summary>
        ///     State構造体を使用してPDF出力結果を初期化するコンストラクタ。
        /// </summary>
        /// 
        /// <param name="i_outputEventArgs">
        ///     PDF出力結果情報
        /// </param>
        /// 
        /// <param name="i_iwxUpdateAnnotationInfo">
        ///     IWXで変更しようとしたアノテーションの情報。
        /// </param>
        public CDtPdfExportResult(CDtOutputEventArgs i_outputEventArgs, CDtIwxUpdateAnnotationInfo i_iwxUpdateAnnotationInfo)
            : base(i_outputEventArgs)
        {
            // This is the only constructor that sets the annotation info; the others leave it
            // null.
            _iwxUpdateAnnotationInfo = i_iwxUpdateAnnotationInfo;
        }


        /// <summary>
        ///     自オブジェクトを表す文字列を返します。
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();

            s.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // A null annotation info is written as an empty string, because AppendFormat formats
            // null arguments that way.
            s.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IwxUpdateAnnotationInfo: {0}", IwxUpdateAnnotationInfo);

            return s.ToString();
        }
    }
}
