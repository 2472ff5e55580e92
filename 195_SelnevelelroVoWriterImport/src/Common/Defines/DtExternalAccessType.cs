namespace Selnevel.elroVo.Writer.Import.Common.Defines
{
    /// <summary>
    /// インポート先(外部アクセス)の種類
    /// </summary>
    /// <remarks>
    /// The destination that the import hands the file to: a document of a running (or new)
    /// binder editor, or a library of the Browser. The command line's /importbinder switch
    /// chooses the binder; otherwise the user chooses in the main view, and the choice is kept in
    /// the user configuration (CDtUserConfiguration.ExternalAccessType).
    /// </remarks>
    public enum DtExternalAccessType
    {
        /// <summary>
        /// Binderエディタのドキュメントへインポートする
        /// </summary>
        DocumentBinder = 0,

        /// <summary>
        /// Browserのライブラリへインポートする
        /// </summary>
        Browser = 1,
    }
}
