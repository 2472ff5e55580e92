/*
 * Holds one export target: a file path fixed at construction, a result object that can be
 * replaced, and an untyped payload that callers attach to the file.
 */
namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// エクスポートするファイルのデータを格納するクラスです。
    /// </summary>
    public class CDtExportFileData
    {
        #region *** プロパティ定義 ***
        /// <summary>
        /// [プロパティ]エクスポートするファイルのパスを取得または設定します。
        /// </summary>
        public string FilePath
        {
            get;
            // The private setter means only the constructor assigns the path, so it cannot change
            // once the object is built.
            private set;
        }

        /// <summary>
        /// [プロパティ]エクスポートを行った結果を取得または設定します。
        /// </summary>
        public DtExportFileResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// [プロパティ]エクスポートするファイルに格納する一時データを取得または設定します。
        /// </summary>
        public object TempData
        {
            get;
            // Typed as object, so a reader must cast it back to whatever type the writer stored.
            set;
        }
        #endregion

        #region *** コンストラクタ ***
        /// <summary>
        /// [コンストラクタ]CDtExportFileDataを初期化します。
        /// </summary>
        /// <param name="i_filePath">エクスポートするファイルのパス</param>
        /// <param name="i_exportFileResult">エクスポートを行った結果オブジェクト</param>
        public CDtExportFileData(string i_filePath, DtExportFileResult i_exportFileResult)
        {
            this.FilePath = i_filePath;
            this.Result = i_exportFileResult;
        }
        #endregion
    }
}
