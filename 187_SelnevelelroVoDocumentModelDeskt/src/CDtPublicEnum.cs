namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// 保存モードを表す列挙型
    /// </summary>
    public enum DtSaveMode
    {
        /// <summary>
        /// 保存モードなし
        /// </summary>
        None,

        /// <summary>
        /// 通常保存モード
        /// </summary>
        Normal,

        /// <summary>
        /// 電子契約連携の署名実行モード
        /// </summary>
        ExcuteSigning
    };

    /// <summary>
    /// 保存ファイルの結果を表す列挙型
    /// </summary>
    public enum DtExportResult
    {
        /// <summary>
        /// Exportに成功
        /// </summary>
        Success,

        /// <summary>
        /// Exportに成功で、変換無し
        /// </summary>
        SuccessNoConvert,

        /// <summary>
        /// Members here have implicit values in declaration order: Success is 0, SuccessNoConvert
        /// 1, this member 2 and Failure 3. Inserting a member before Failure changes its number.
        /// </summary>
        SkippedForReaderExtension,

        /// <summary>
        /// Exportに失敗
        /// </summary>
        Failure
    };

    /// <summary>
    /// 権限を表す列挙型(フラグ)
    /// </summary>
    [System.Flags]
    public enum DtAuthorityState
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 編集者権限
        /// </summary>
        Edit = 1,

        /// <summary>
        /// 閲覧者権限
        /// </summary>
        View = 2,
    }

    /// <summary>
    /// パスワードの設定状態を表す列挙型(フラグ)
    /// </summary>
    [System.Flags]
    public enum DtPasswordSetting
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// ユーザーパスワード
        /// </summary>
        UserPassword = 1,

        /// <summary>
        /// オーナーパスワード
        /// </summary>
        OwnerPassword = 2,
    }

    /// <summary>
    /// 文書の種類を表す列挙型
    /// </summary>
    public enum DtDocumentType
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// strPDF文書
        /// </summary>
        Pdf = 1,

        /// <summary>
        /// iwb文書
        /// </summary>
        Iwb = 2,

        /// <summary>
        /// iwd文書
        /// </summary>
        Iwd = 3,

        /// <summary>
        /// 新規文書
        /// </summary>
        NewDocument = 4,

        /// <summary>
        /// TIFF文書
        /// </summary>
        Tif = 5,
    }

    /// <summary>
    /// 印刷テンプレート情報の取込結果を表す列挙型
    /// </summary>
    public enum DtImportPrintTemplateSettingResult
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// The values are implicit, so None is 0 and this member is 1. Reordering the members
        /// changes the numbers of every later member.
        /// </summary>
        NoProblem,

        /// <summary>
        /// 印刷テンプレート申請書/印刷テンプレート生成手順ファイルが見つからなかった
        /// </summary>
        NotFoundPrintTemplateFile,

        /// <summary>
        /// This member is implicitly 3. It follows NotFoundPrintTemplateFile, which is 2.
        /// </summary>
        ConflictPrintTemplate,
    }

    /// <summary>
    /// ファイルバージョンの状態を表す列挙型
    /// </summary>
    public enum DtFileVersionState
    {
        /// <summary>
        /// 現バージョン
        /// </summary>
        Current = 0,

        /// <summary>
        /// strPDFが上バージョン
        /// </summary>
        UpperPdf = 1,

        /// <summary>
        /// iwbが上バージョン
        /// </summary>
        UpperIwb = 2,

        /// <summary>
        /// iwbが下バージョン
        /// </summary>
        LowerIwb = 3
    }
}
