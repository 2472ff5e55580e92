using System;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.DMImageTK
{
    /// <summary>
    /// DM画像ファイル (.iwe) を読み出すクラス
    /// </summary>
    /// <remarks>
    /// A DM image file is a package (ZIP, System.IO.Packaging) holding these parts:
    /// <list type="bullet">
    /// <item><c>/Image.xml</c>: page information, an <c>Image</c> element (attribute <c>Annotation</c>) with one
    /// <c>Page</c> element per page (attributes <c>Rotation</c> and, where recorded, <c>biXPelsPerMeter</c>,
    /// <c>biYPelsPerMeter</c>, <c>DpiX</c>).</item>
    /// <item><c>/Annotation.xml</c>: annotations, one <c>Page</c> element per page holding <c>Annotation</c> elements.</item>
    /// <item><c>/Pages/{n}.{ext}</c>: the image file of page n (from 1).</item>
    /// <item><c>/Pages/{n}/Stamps/{m}.{ext}</c>: the m-th bitmap stamp (from 1) of page n.</item>
    /// </list>
    /// Failures are thrown as <see cref="CIwException"/> of module "DMI"; running out of memory has return code 6.
    /// </remarks>
    public class CDtDMImage : IDisposable
    {
        #region 定数

        /// <summary>
        /// モジュールID
        /// </summary>
        private const string MODULE_ID = "DMI";

        /// <summary>
        /// メモリ不足のリターンコード
        /// </summary>
        private const int ERROR_MEMORY_ALLOCATION_FAILED = 6;

        /// <summary>
        /// ページ情報のパート
        /// </summary>
        private const string IMAGE_XML_PART = "/Image.xml";

        /// <summary>
        /// アノテーション情報のパート
        /// </summary>
        private const string ANNOTATION_XML_PART = "/Annotation.xml";

        /// <summary>
        /// ページ画像のパート (拡張子なし)
        /// </summary>
        private const string PAGE_PART_FORMAT = "/Pages/{0}";

        /// <summary>
        /// スタンプ画像のパート (拡張子なし)
        /// </summary>
        private const string STAMP_PART_FORMAT = "/Pages/{0}/Stamps/{1}";

        #endregion

        #region フィールド

        /// <summary>
        /// 開いているファイル
        /// </summary>
        private Package m_package;

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="i_filePath">DM画像ファイルのパス</param>
        public void Open(string i_filePath)
        {
            this.Close();
            try
            {
                m_package = Package.Open(i_filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception ex)
            {
                throw wrapException("The DM image file cannot be opened: " + i_filePath, ex);
            }
        }

        /// <summary>
        /// ページ情報XMLを取り出す
        /// </summary>
        /// <returns>ページ情報XMLドキュメント</returns>
        public XmlDocument ExtractXmlImage()
        {
            return this.extractXml(IMAGE_XML_PART);
        }

        /// <summary>
        /// アノテーション情報XMLを取り出す
        /// </summary>
        /// <returns>アノテーション情報XMLドキュメント</returns>
        public XmlDocument ExtractXmlAnnotation()
        {
            return this.extractXml(ANNOTATION_XML_PART);
        }

        /// <summary>
        /// ページの画像をファイルに取り出す
        /// </summary>
        /// <param name="i_pageNum">ページ番号 (1から)</param>
        /// <param name="i_folderPath">出力先フォルダ</param>
        /// <returns>出力した画像ファイルのパス (拡張子は格納時のもの)</returns>
        public string ExtractPageImageToFile(int i_pageNum, string i_folderPath)
        {
            PackagePart part = this.findPart(string.Format(System.Globalization.CultureInfo.InvariantCulture, PAGE_PART_FORMAT, i_pageNum));
            string filePath = Path.Combine(i_folderPath, Guid.NewGuid().ToString("N") + Path.GetExtension(part.Uri.OriginalString));
            try
            {
                using (Stream source = part.GetStream(FileMode.Open, FileAccess.Read))
                using (FileStream destination = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write))
                {
                    source.CopyTo(destination);
                }
            }
            catch (Exception ex)
            {
                throw wrapException("The image of page " + i_pageNum + " cannot be extracted to " + i_folderPath, ex);
            }

            return filePath;
        }

        /// <summary>
        /// ページのスタンプ画像を取り出す
        /// </summary>
        /// <param name="i_pageNum">ページ番号 (1から)</param>
        /// <param name="i_stampNum">ページ内のスタンプ番号 (1から)</param>
        /// <returns>スタンプ画像 (先頭位置)</returns>
        public MemoryStream ExtractPageStamp(int i_pageNum, int i_stampNum)
        {
            PackagePart part = this.findPart(string.Format(System.Globalization.CultureInfo.InvariantCulture, STAMP_PART_FORMAT, i_pageNum, i_stampNum));
            try
            {
                MemoryStream result = new MemoryStream();
                using (Stream source = part.GetStream(FileMode.Open, FileAccess.Read))
                {
                    source.CopyTo(result);
                }

                result.Position = 0;
                return result;
            }
            catch (Exception ex)
            {
                throw wrapException("Stamp " + i_stampNum + " of page " + i_pageNum + " cannot be read.", ex);
            }
        }

        /// <summary>
        /// ファイルを閉じる
        /// </summary>
        public void Close()
        {
            if (m_package != null)
            {
                m_package.Close();
                m_package = null;
            }
        }

        /// <summary>
        /// オブジェクト破棄
        /// </summary>
        public void Dispose()
        {
            this.Close();
            GC.SuppressFinalize(this);
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// XMLのパートを読み出す
        /// </summary>
        /// <param name="i_partName">パート名</param>
        /// <returns>XMLドキュメント</returns>
        private XmlDocument extractXml(string i_partName)
        {
            PackagePart part = this.findPart(i_partName);
            try
            {
                XmlDocument document = new XmlDocument();
                using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                {
                    document.Load(stream);
                }

                return document;
            }
            catch (Exception ex)
            {
                throw wrapException("The part " + i_partName + " cannot be read.", ex);
            }
        }

        /// <summary>
        /// パートを探す (拡張子は問わない)
        /// </summary>
        /// <param name="i_partName">パート名 (拡張子を含めても含めなくてもよい)</param>
        /// <returns>パート</returns>
        private PackagePart findPart(string i_partName)
        {
            if (m_package == null)
            {
                throw new CIwException("The DM image file is not open.", MODULE_ID);
            }

            foreach (PackagePart part in m_package.GetParts())
            {
                string name = part.Uri.OriginalString;
                if (string.Equals(name, i_partName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name.Substring(0, name.Length - Path.GetExtension(name).Length), i_partName, StringComparison.OrdinalIgnoreCase))
                {
                    return part;
                }
            }

            throw new CIwException("The DM image file has no part " + i_partName + ".", MODULE_ID);
        }

        /// <summary>
        /// 例外をCIwExceptionに包む (メモリ不足はリターンコード6)
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_exception">元の例外</param>
        /// <returns>CIwException</returns>
        private static CIwException wrapException(string i_message, Exception i_exception)
        {
            CIwException iwException = i_exception as CIwException;
            if (iwException != null)
            {
                return iwException;
            }

            if (i_exception is OutOfMemoryException)
            {
                return new CIwException(i_message, i_exception, MODULE_ID, ERROR_MEMORY_ALLOCATION_FAILED);
            }

            return new CIwException(i_message, i_exception, MODULE_ID);
        }

        #endregion
    }
}
