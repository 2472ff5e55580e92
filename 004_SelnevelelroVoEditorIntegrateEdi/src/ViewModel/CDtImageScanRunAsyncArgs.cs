/*
 * Holds the options for an image import run: the compression format, the quality factor, the
 * files, whether to import into the original image document as well, a default size and a chapter
 * name. Every property is a plain settable value except ScanFiles, which callers fill by adding to
 * the list.
 */
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 画像取込処理の引数
    /// </summary>
    internal class CDtImageScanRunAsyncArgs
    {
        private IList<string> _scanFiles;

        /// <summary>
        /// 取込画像圧縮形式
        /// </summary>
        public DtImportImageCompression ImportImageCompression { get; set; }

        /// <summary>
        /// 品質係数
        /// </summary>
        public int ImportImageQFactor { get; set; }

        /// <summary>
        /// 取り込む画像ファイルのパス
        /// </summary>
        public IList<string> ScanFiles
        {
            get
            {
                // The list is created on first read and never replaced, so callers add paths to
                // it; two Add calls give two entries. The property returns an empty list, never
                // null.
                if (this._scanFiles == null)
                {
                    this._scanFiles = new List<string>();
                }
                return this._scanFiles;
            }
        }

        /// <summary>
        /// 取り込んだ画像をオリジナル画像ドキュメントにも取り込むかどうか
        /// </summary>
        public bool IsImportOriginalDocument { get; set; }

        /// <summary>
        /// （×360dpi 計算式で算出されるサイズ）
        /// </summary>
        public System.Drawing.Size DefaultImageSize { get; set; }

        /// <summary>
        /// チャプタ名
        /// </summary>
        public string ChapterName { get; set; }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns>オブジェクトの状態を示す文字列</returns>
        public override string ToString()
        {
            // ScanFiles is read through its property, so formatting creates the empty list if none
            // existed yet.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                base.ToString(),
                "ImportImageCompression", this.ImportImageCompression,
                "ImportImageQFactor", this.ImportImageQFactor,
                "ScanFiles", this.ScanFiles,
                "IsImportOriginalDocument", this.IsImportOriginalDocument,
                "DefaultImageSize", this.DefaultImageSize,
                "ChapterName", this.ChapterName
                );
        }
    }
}
