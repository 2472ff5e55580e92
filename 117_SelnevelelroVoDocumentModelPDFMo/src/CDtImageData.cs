/*
 * Holds an image to place in a document, given either by file path or as an in-memory byte buffer,
 * together with how the image was produced and its opacity. The buffer is kept by reference
 * through SetImageMemory and GetImageMemory.
 */
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// 画像情報クラス
    /// </summary>
    public class CDtImageData
    {
        #region private members
     
        /// <summary>
        /// イメージバッファ
        /// </summary>
        private byte[] _ImageMemory;
        #endregion

        #region public methods

        /// <summary>
        /// 画像ファイルパス
        /// </summary>
        public string ImageFilePath { get; set; }

        /// <summary>
        /// 画像イメージ作成方法
        /// </summary>
        public DtImageKind ImageKind { get; set; }

        /// <summary>
        /// Opacity
        /// </summary>
        public double ImageOpacity { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <remarks>デフォルト値を設定</remarks>
        public CDtImageData()
        {
            // The constructor sets the path and the buffer to null and the kind to None;
            // ImageOpacity is left at 0.0.
            ImageFilePath = null;

            // ローカルデータを参照するため注意
            SetImageMemory(null);
            ImageKind = DtImageKind.None;
        }

        /// <summary>
        /// Imageバッファー設定
        /// </summary>
        /// <param name="i_imageMemory">Image binary</param>
        public void SetImageMemory(byte[] i_imageMemory)
        {
            // Only the array reference is stored, so later writes to the caller's array show
            // through GetImageMemory.
            _ImageMemory = i_imageMemory;
        }

        /// <summary>
        /// Imageバッファー取得
        /// </summary>
        /// <returns>Imageバッファー</returns>
        public byte[] GetImageMemory()
        {
            return _ImageMemory;
        }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // The buffer is formatted as an object, so only its type name appears, not its bytes;
            // ImageOpacity is not included.
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "ImageFilePath:{0}, ImageMemory:{1}, ImageKind:{2}",
                    ImageFilePath, GetImageMemory(), ImageKind);
        }
        #endregion public methods
    }
}
