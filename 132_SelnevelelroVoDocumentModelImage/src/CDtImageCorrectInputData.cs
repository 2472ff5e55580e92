/*
 * Carries one image correction result, optionally with an image held as a managed byte array plus
 * its format, resolutions and rotation angle. The one-argument constructor records only the
 * result, so HasImage is false. The full constructor chains to it and then stores the image data.
 * GetImage hands back the stored array itself. ClearImage drops that reference, so HasImage
 * becomes false while the other values stay as they were.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像補正入力データクラス<para/>
    /// 画像を保持している補正結果ごとのクラス
    /// </summary>
    public class CDtImageCorrectInputData
    {
        /// <summary>画像データ</summary>
        private byte[] m_imageSource;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_result">実行結果</param>
        public CDtImageCorrectInputData(DtCorrectImageResult i_result)
        {
            this.Result = i_result;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_result">実行結果</param>
        /// <param name="i_imageSource">画像(バイト配列)</param>
        /// <param name="i_imageFormat">画像フォーマット</param>
        /// <param name="i_resolutionX">解像度X</param>
        /// <param name="i_resolutionY">解像度Y</param>
        /// <param name="i_rotateAngle">回転角度(0:回転なし、90:時計回りに90度回転、180:時計回りに180度回転、270:時計回りに270度回転)</param>
        public CDtImageCorrectInputData(DtCorrectImageResult i_result, byte[] i_imageSource, DtImageFormat i_imageFormat, double i_resolutionX, double i_resolutionY, int i_rotateAngle)
            : this(i_result)
        {
            // The array reference is kept as passed, so changes the caller later makes to that
            // array show through GetImage.
            this.m_imageSource = i_imageSource;
            this.ImageFormat = i_imageFormat;
            this.ResolutionX = i_resolutionX;
            this.ResolutionY = i_resolutionY;
            this.RotateAngle = i_rotateAngle;
        }

        /// <summary>
        /// 実行結果
        /// </summary>
        public DtCorrectImageResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// 画像フォーマット
        /// </summary>
        public DtImageFormat ImageFormat
        {
            get;
            set;
        }

        /// <summary>
        /// 解像度X
        /// </summary>
        public double ResolutionX
        {
            get;
            private set;
        }

        /// <summary>
        /// 解像度Y
        /// </summary>
        public double ResolutionY
        {
            get;
            private set;
        }

        /// <summary>
        /// 回転角度(0:回転なし、90:時計回りに90度回転、180:時計回りに180度回転、270:時計回りに270度回転)
        /// </summary>
        public int RotateAngle
        {
            get;
            private set;
        }

        /// <summary>
        /// 画像を保持しているかどうか
        /// </summary>
        public bool HasImage
        {
            // An empty array counts as no image, just like null. For example, a zero-length array
            // gives false even though an array is held.
            get { return m_imageSource != null && 0 < m_imageSource.Length; }
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The image bytes, format and result are not written; only the resolutions, angle and
            // the HasImage flag appear.
            string toReturn = CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture,
                "ResolutionX", this.ResolutionX,
                "ResolutionY", this.ResolutionY,
                "RotateAngle", this.RotateAngle,
                "HasImage", HasImage);
            return toReturn;
        }

        /// <summary>
        /// 内部用データ取得
        /// </summary>
        /// <returns>内部用データ</returns>
        public byte[] GetImage()
        {
            // This returns null when the object was built with the one-argument constructor or
            // after ClearImage, so check HasImage first.
            return this.m_imageSource;
        }

        /// <summary>
        /// 画像保持領域を削除する
        /// </summary>
        public void ClearImage()
        {
            // Only the reference is released; ResolutionX, ResolutionY, RotateAngle and
            // ImageFormat keep their values.
            m_imageSource = null;
        }
    }
}
