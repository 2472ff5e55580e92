namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// BrowserStartUp.xml に格納されたプログラムデータのタグ識別ID。
    /// メンバー名はファイル名 (拡張子なし) と同じで、CDtXmlFileAccess.GetProgramData はこの名前のタグを
    /// BrowserStartUp.xml から読む。値は 2000 未満 (CDtXmlFileList.IsBrowserProgramDataXmlId)。
    /// </summary>
    public enum DtBrowserStartUpXmlTagId
    {
        /// <summary>
        /// プラグインデータセット (PlugInDataSet.xml)
        /// </summary>
        PlugInDataSet = 1,

        /// <summary>
        /// キャビネットプラグインのビジネスワーカ定義 (CabinetPlugInBusinessWorker.xml)
        /// </summary>
        CabinetPlugInBusinessWorker = 2,

        /// <summary>
        /// キャビネットプラグインのプロパティ (CabinetPlugInProperties.xml)
        /// </summary>
        CabinetPlugInProperties = 3
    }
}
