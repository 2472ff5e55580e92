namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    ///  編集対象が画像ファイルのときの編集機能導出
    /// </summary>
    public interface IDtImageDocumentCore
    {
        /// <summary>
        /// 画像ページかどうかを取得する。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>画像ページかどうか</returns>
        bool IsImagePage(int i_pageIndex);

        /// <summary>
        /// 画像保存形式を設定する。
        /// </summary>
        /// <param name="i_format">画像保存形式</param>
        void SetImageCompressionFormat(DtImageCompressionFormat i_format);

        /// <summary>
        /// 画像補正インスタンスを取得する。
        /// </summary>
        /// <returns>画像補正インスタンス</returns>
        IDtImageCorrectIF ImageCorrect
        {
            // The returned object starts a correction with BeginImageCorrect, which hands back an
            // executor. That same executor is what EndImageCorrect takes to finish it.
            get;
        }

        /// <summary>
        /// 画像編集をアンドゥーする
        /// </summary>
        void Undo();

        /// <summary>
        /// 画像編集をリドゥーする
        /// </summary>
        void Redo();
    }
}
