namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影ファイルの操作。<br/>
    /// The e-seal list of the user (implemented by CDtESealControl): a working copy of
    /// UserESeal.xml in the editor's temporary folder is edited, and MergeESealData folds the
    /// edits into the user file.
    /// </summary>
    public interface IDtESealControl
    {
        /// <summary>印影ファイルを準備する。</summary>
        /// <param name="i_temporaryFolderPath">作業用フォルダ</param>
        void Initialize(string i_temporaryFolderPath);

        /// <summary>既定印影ファイルのパス。</summary>
        /// <returns>パス</returns>
        string GetDefaultESealFile();

        /// <summary>ユーザー印影ファイルのパス。</summary>
        /// <returns>パス</returns>
        string GetUserESealFileName();

        /// <summary>作業用印影ファイルのパス。</summary>
        /// <returns>パス</returns>
        string GetTemporaryESealFileName();

        /// <summary>初期化に失敗したファイル。</summary>
        /// <returns>ファイル</returns>
        InitialErrorFiles GetInitialErrorFile();

        /// <summary>印影の列挙を始める (捺印を除く)。</summary>
        void FindESealData();

        /// <summary>印影の列挙を始める。</summary>
        /// <param name="i_isIncludeImpression">捺印も列挙する</param>
        void FindESealData(bool i_isIncludeImpression);

        /// <summary>次の印影 (無ければ null)。</summary>
        /// <returns>印影</returns>
        CDtESealData NextESealData();

        /// <summary>印影を登録する。</summary>
        /// <param name="esealData">印影</param>
        /// <param name="eseal">種別</param>
        /// <returns>IDを振った印影</returns>
        CDtESealData RegisterESealData(CDtESealData esealData, ESeals eseal);

        /// <summary>印影を削除する。</summary>
        /// <param name="esealData">印影</param>
        void UnRegisterESealData(CDtESealData esealData);

        /// <summary>印影の属性 (表示) を設定する。</summary>
        /// <param name="i_eSealData">印影</param>
        void SetESealAttributes(CDtESealData i_eSealData);

        /// <summary>印影を一つ前に移動する。</summary>
        /// <param name="esealID">印影ID</param>
        void MoveBefore(string esealID);

        /// <summary>印影を一つ後に移動する。</summary>
        /// <param name="esealID">印影ID</param>
        void MoveAfter(string esealID);

        /// <summary>印影を置き換える。</summary>
        /// <param name="esealData">印影</param>
        void ReplaceESealData(CDtESealData esealData);

        /// <summary>作業用ファイルの編集をユーザーファイルに反映する。</summary>
        /// <param name="i_mergeAffectedHandler">影響を受けた印影の通知先</param>
        void MergeESealData(ESealDataMergeAffectedHandler i_mergeAffectedHandler);

        /// <summary>ユーザー印影の重複IDを振り直す。</summary>
        /// <param name="i_temporaryFolderPath">作業用フォルダ</param>
        void RepetitionESealCheck(string i_temporaryFolderPath);
    }
}
