namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// BrowserCommon.xml に格納された共通コンポーネントのプログラムデータのタグ識別ID。
    /// メンバー名はファイル名 (拡張子なし) と同じ。値は 2000 未満。
    /// </summary>
    public enum DtBrowserCommonXmlTagId
    {
        /// <summary>
        /// ファイル名の制限 (FileNameRestrict.xml)
        /// </summary>
        FileNameRestrict = 501,

        /// <summary>
        /// 名前の制限 (NameRestrict.xml)
        /// </summary>
        NameRestrict = 502,

        /// <summary>
        /// Windows の名前の制限 (WindowsNameRestrict.xml)
        /// </summary>
        WindowsNameRestrict = 503
    }
}
