/*
 * Carries the outcome of downloading a DMS file: the result data, the local path of the downloaded
 * file, and, for a T4 download, the connection to the checked-out document. A new instance starts
 * as result None with an empty path and no connection.
 */
using System.Globalization;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;

namespace Selnevel.elroVo.Editor.Integrate.Editor.DMS
{
    /// <summary>
    /// DMS ファイルのダウンロード結果
    /// </summary>
    internal class CDtDownloadResult
    {
        /// <summary>
        /// ダウンロード結果を生成する
        /// </summary>
        internal CDtDownloadResult()
        {
            // Starting with a None result and an empty path means a result that is never filled in
            // still reads as "nothing downloaded" rather than null.
            this.ResultData = new CDtResultData(DtResultType.None);
            this.DownloadFilePath = string.Empty;
        }

        /// <summary>処理結果</summary>
        internal CDtResultData ResultData { get; set; }

        /// <summary>ダウンロードしたファイルのパス (失敗・キャンセルの場合は空)</summary>
        internal string DownloadFilePath { get; set; }

        /// <summary>T4 からダウンロードした場合、チェックアウトした文書への接続 (それ以外は null)</summary>
        internal CDtT4FileProcessor ConnectInstance { get; set; }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // ResultData can be replaced with null through its setter, so it is checked before its
            // Result is read; in that case the result is shown as empty.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Result: {1} DownloadFilePath: {2}", base.ToString(), (this.ResultData != null) ? this.ResultData.Result.ToString() : string.Empty, this.DownloadFilePath);
        }
    }
}
