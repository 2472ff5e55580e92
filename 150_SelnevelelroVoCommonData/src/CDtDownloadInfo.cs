namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// <para>ダウンロード情報を表すクラスです。
    /// </para>
    /// </summary>
    public class CDtDownloadInfo
    {
        /// <summary>
        /// <para>ダウンロードファイルパス
        /// </para>
        /// </summary>
        public string DownloadFilePath { get; set; }

        /// <summary>
        /// <para>成果物概要
        /// </para>
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// <para>オリジナルファイル名
        /// </para>
        /// </summary>
        public string OriginalFileName { get; set; }

    }

}
