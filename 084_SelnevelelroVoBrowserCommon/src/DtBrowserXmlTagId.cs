namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browser.xml に格納されたコンポーネント定義のプログラムデータのタグ識別ID。
    /// メンバー名はタグ名と同じ。値は 2000 未満。
    /// </summary>
    public enum DtBrowserXmlTagId
    {
        /// <summary>
        /// サムネイル表示行数
        /// </summary>
        ThumbnailDisplayLine = 701,

        /// <summary>
        /// Browser のローカライズ文字列の用語集キー (BrowserLocalizeData.xml、CDtBrowserLocalizeData)
        /// </summary>
        BrowserLocalizeData = 702,

        /// <summary>
        /// 出力バーのローカライズ文字列の用語集キー (OutputBarLocalizeData.xml、CDtOutputBarLocalizeData)
        /// </summary>
        OutputBarLocalizeData = 703
    }
}
