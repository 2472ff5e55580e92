namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプファイルの操作。<br/>
    /// The stamp list of the user (implemented by CDtStampControl): a working copy of
    /// UserStamp.xml in the editor's temporary folder is edited, and MergeStampData folds the
    /// edits into the user file.
    /// </summary>
    public interface IDtStampControl
    {
        /// <summary>スタンプファイルを準備する。</summary>
        /// <param name="i_temporaryFolderPath">作業用フォルダ</param>
        void Initialize(string i_temporaryFolderPath);

        /// <summary>既定スタンプファイルのパス。</summary>
        /// <returns>パス</returns>
        string GetDefaultStampFile();

        /// <summary>ユーザースタンプファイルのパス。</summary>
        /// <returns>パス</returns>
        string GetUserStampFileName();

        /// <summary>作業用スタンプファイルのパス。</summary>
        /// <returns>パス</returns>
        string GetTemporaryStampFileName();

        /// <summary>初期化に失敗したファイル。</summary>
        /// <returns>ファイル</returns>
        InitialErrorFiles GetInitialErrorFile();

        /// <summary>スタンプの列挙を始める (捺印を除く)。</summary>
        void FindStampData();

        /// <summary>スタンプの列挙を始める。</summary>
        /// <param name="i_isIncludeImpression">捺印も列挙する</param>
        void FindStampData(bool i_isIncludeImpression);

        /// <summary>次のスタンプ (無ければ null)。</summary>
        /// <returns>スタンプ</returns>
        CDtStampData NextStampData();

        /// <summary>スタンプを登録する。</summary>
        /// <param name="stampData">スタンプ</param>
        /// <param name="stamp">種別</param>
        /// <returns>IDを振ったスタンプ</returns>
        CDtStampData RegisterStampData(CDtStampData stampData, Stamps stamp);

        /// <summary>スタンプを削除する。</summary>
        /// <param name="stampData">スタンプ</param>
        void UnRegisterStampData(CDtStampData stampData);

        /// <summary>スタンプの属性 (表示) を設定する。</summary>
        /// <param name="i_stampData">スタンプ</param>
        void SetStampAttributes(CDtStampData i_stampData);

        /// <summary>スタンプを一つ前に移動する。</summary>
        /// <param name="stampID">スタンプID</param>
        void MoveBefore(string stampID);

        /// <summary>スタンプを一つ後に移動する。</summary>
        /// <param name="stampID">スタンプID</param>
        void MoveAfter(string stampID);

        /// <summary>スタンプを置き換える。</summary>
        /// <param name="stampData">スタンプ</param>
        void ReplaceStampData(CDtStampData stampData);

        /// <summary>作業用ファイルの編集をユーザーファイルに反映する。</summary>
        /// <param name="i_mergeAffectedHandler">影響を受けたスタンプの通知先</param>
        void MergeStampData(StampDataMergeAffectedHandler i_mergeAffectedHandler);

        /// <summary>ユーザースタンプの重複IDを振り直す。</summary>
        /// <param name="i_temporaryFolderPath">作業用フォルダ</param>
        void RepetitionStampCheck(string i_temporaryFolderPath);
    }
}
