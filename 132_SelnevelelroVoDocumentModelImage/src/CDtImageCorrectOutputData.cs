/*
 * Wraps a correction result and, optionally, an image held in unmanaged memory as a pointer with
 * its length and rotation angle. HasImage depends only on the pointer being non-zero, not on
 * ImageLength. The class has no finalizer or Dispose, so the unmanaged image is released only when
 * ClearImage passes it to CDtCorrectImageData.DeleteUnmanagedImage and then zeroes the pointer.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageEdit;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像保持しているデータクラス
    /// </summary>
    public class CDtImageCorrectOutputData
    {
        /// <summary>
        /// 画像(アンマネージド領域)
        /// </summary>
        internal IntPtr ImageSource { get; private set; } = IntPtr.Zero;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_result">実行結果</param>
        public CDtImageCorrectOutputData(DtCorrectImageResult i_result)
        {
            this.Result = i_result;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_result">実行結果</param>
        /// <param name="i_imageSource">画像(アンマネージド領域)</param>
        /// <param name="i_imageLength">画像長</param>
        /// <param name="i_rotateAngle">回転角度(0:回転なし、90:時計回りに90度回転、180:時計回りに180度回転、270:時計回りに270度回転)</param>
        public CDtImageCorrectOutputData(DtCorrectImageResult i_result, IntPtr i_imageSource, int i_imageLength, int i_rotateAngle) : this(i_result)
        {
            // The pointer is stored as given; from here on this object releases it through
            // ClearImage.
            this.ImageSource = i_imageSource;
            this.ImageLength = i_imageLength;
            this.RotateAngle = i_rotateAngle;
        }

        /// <summary>
        /// 実行結果
        /// </summary>
        public DtCorrectImageResult Result { get; set; }

        /// <summary>
        /// 回転角度(0:回転なし、90:時計回りに90度回転、180:時計回りに180度回転、270:時計回りに270度回転)
        /// </summary>
        public int RotateAngle { get; private set; }

        /// <summary>
        /// 画像を保持しているかどうか
        /// </summary>
        public bool HasImage { get { return this.ImageSource != IntPtr.Zero; } }

        /// <summary>
        /// 画像長
        /// </summary>
        internal int ImageLength { get; private set; }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // ImageSource is written as the pointer value, not the image contents.
            string toReturn = CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Result", this.Result,
                "ImageSource", this.ImageSource,
                "ImageLength", this.ImageLength,
                "RotateAngle", this.RotateAngle,
                "HasImage", HasImage);
            return toReturn;
        }

        /// <summary>
        /// 画像保持領域を削除する
        /// </summary>
        public void ClearImage()
        {
            // The zero check, together with the reset below, makes repeated calls harmless: a
            // second call finds Zero and does nothing.
            if (this.ImageSource != IntPtr.Zero)
            {
                CDtCorrectImageData.DeleteUnmanagedImage(this.ImageSource);
                // Resetting after the delete turns HasImage false and keeps the same memory from
                // being passed to DeleteUnmanagedImage twice.
                this.ImageSource = IntPtr.Zero;
            }
        }
    }
}
