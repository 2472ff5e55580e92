namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// OutputInitializeクラス
    /// </summary>
    public class CDtOutputInitializeResult
    {
        /// <summary>
        /// モジュールID
        /// </summary>
        public string ModuleId { get; set; }

        /// <summary>
        /// 処理結果
        /// </summary>
        public DtOutputInitializeResult Result { get; set; }

        /// <summary>
        /// 可変情報ＤＢファイルパス
        /// </summary>
        public string VariableDBFilePath { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ（非公開）
        /// </summary>
        private CDtOutputInitializeResult()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">処理結果</param>
        public CDtOutputInitializeResult(string i_moduleId, DtOutputInitializeResult i_result)
        {
            // The private parameterless constructor means every instance receives its ModuleId and
            // Result through a constructor, although all setters stay public.
            ModuleId = i_moduleId;
            Result = i_result;
            // Without a path, VariableDBFilePath starts as an empty string rather than null.
            VariableDBFilePath = string.Empty;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">処理結果</param>
        /// <param name="i_variableDBFilePath">可変情報DBファイルパス名</param>
        public CDtOutputInitializeResult(string i_moduleId, DtOutputInitializeResult i_result, string i_variableDBFilePath)
        {
            ModuleId = i_moduleId;
            Result = i_result;
            // The path is stored as given, so a null argument is not replaced with an empty
            // string.
            VariableDBFilePath = i_variableDBFilePath;
        }
    }
}
