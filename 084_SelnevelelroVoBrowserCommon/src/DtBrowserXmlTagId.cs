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
        ThumbnailDisplayLine = 701
    }
}
