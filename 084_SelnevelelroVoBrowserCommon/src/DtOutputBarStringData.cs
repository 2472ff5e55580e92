namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputBar.xml の文字列データの種類 (<see cref="CDtOutputBarData.GetStringData"/>)。
    /// </summary>
    public enum DtOutputBarStringData
    {
        /// <summary>
        /// 改製編集起動時のパス
        /// </summary>
        BinderEditor,

        /// <summary>
        /// 改製編集 (印刷デバイスから起動) のオプション
        /// </summary>
        BinderEditorPrintOption,

        /// <summary>
        /// 改製編集 (FAX デバイスから起動) のオプション
        /// </summary>
        BinderEditorFaxOption,

        /// <summary>
        /// 改製編集 (フォルダから起動) のオプション
        /// </summary>
        BinderEditorBinderOption,

        /// <summary>
        /// RemoteUI の URL のヘッダ部分
        /// </summary>
        RemoteUIHeader,
        /// <summary>
        /// iwbファイルの出力プロセスのパス (インストールフォルダからの相対パス)
        /// </summary>
        IWBEditorOutputProcessPath,
    }
}
