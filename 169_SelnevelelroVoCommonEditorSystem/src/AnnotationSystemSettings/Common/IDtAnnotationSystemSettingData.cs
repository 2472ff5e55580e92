namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    /// <summary>
    /// アノテーション系システム設定情報操作インターフェース<br/>
    /// システム設定のUSERプロファイル情報からの取得・情報の書き込みなどを担当する<br/>
    ///
    /// 利用先：文書ブラウザー、設定値文書ファイル→設定値取得、アノテーション編集画面、他ツール→設定画面
    /// </summary>
    public interface IDtAnnotationSystemSettingData
    {
        /// <summary>
        /// タグで指定された情報を読み込み要求された値を返す
        /// </summary>
        /// <param name="tagInquiry">取得したいデータを区別するタグ</param>
        /// <returns>要求された値を文字列で返す</returns>
        string Read(SettingDatas tagInquiry);

        /// <summary>
        /// システム設定情報を書き込む
        /// </summary>
        /// <param name="tagInquiry">書き込みたい情報を区別するタグ</param>
        /// <param name="writeData">書き込むデータ</param>
        void Write(SettingDatas tagInquiry, string writeData);

        /// <summary>
        /// 解放処理を行う
        /// </summary>
        void Dispose();

        /// <summary>
        /// アノテーションシステム設定ファイルのパスを取得する
        /// </summary>
        /// <param name="i_folderControls">読み込むものの区分</param>
        /// <returns>アノテーションシステム設定ファイルのパス</returns>
        string GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls i_folderControls);
    }

    /// <summary>
    /// システム設定の読み書きに関するキー情報
    /// </summary>
    public enum SettingDatas
    {
        /// <summary>画像化解像度での参照タグ</summary>
        OP_ResolutionOfSnippedPageImage,

        /// <summary>作成者での参照タグ</summary>
        AuthorMode,

        /// <summary>作成者名での参照タグ</summary>
        AuthorName,

        /// <summary>封印サイズ 固定/固定解除での参照タグ</summary>
        FixedSealSize,
    }
}
