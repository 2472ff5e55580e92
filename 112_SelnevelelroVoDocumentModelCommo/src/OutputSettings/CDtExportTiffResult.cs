namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Export-Tiff処理の実行結果を返すクラス
    /// </summary>
    public class CDtExportTiffResult : CDtOutputResult
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtExportTiffResult() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtExportTiffResult(string i_moduleId)
            : base(i_moduleId)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        public CDtExportTiffResult(string i_moduleId, DtOutputResultCode i_result)
            : base(i_moduleId, i_result)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        /// <param name="i_returnCode">エラーの戻り値</param>
        public CDtExportTiffResult(string i_moduleId, DtOutputResultCode i_result, int i_returnCode)
            : base(i_moduleId, i_result, i_returnCode)
        {
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // This class adds no fields. The private parameterless constructor means every
            // instance is built through a constructor that takes a module id, so the text is the
            // base output unchanged.
            return base.ToString();
        }
    }
}
