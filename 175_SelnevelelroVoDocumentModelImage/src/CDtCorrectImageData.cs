/*
 * Wraps an encoded image byte array so other code can test it for content, read it, clear it, or
 * place it in unmanaged memory. The array is stored and returned by reference, not copied, so
 * later changes the caller makes to it show through. A null or empty array counts as no image.
 * CreateUnmanagedImage and DeleteUnmanagedImage form a pair around CDtBitmapUtility, and both
 * treat IntPtr.Zero as meaning no memory.
 */
namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using System;

    using Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged;

    /// <summary>
    ///     <para>修正画像インスタンスクラス。</para>
    /// </summary>
    public class CDtCorrectImageData
    {
        /// <summary>メンバ変数 - プロパティ ImageSource。</summary>
        private byte[] m_imageSource;

        /// <summary>
        ///     <para>プロパティ HasImage。</para>
        ///     <para>修正画像インスタンスが画像情報を持っているかどうかプロパティ。</para>
        /// </summary>
        public bool HasImage
        {
            get
            {
                // Both null and a zero-length array count as no image, so this check keeps
                // CreateUnmanagedImage from passing empty input on.
                return (null != this.m_imageSource) && (this.m_imageSource.Length > 0);
            }
        }

        /// <summary>
        ///     <para>標準コンストラクタ。</para>
        /// </summary>
        /// <param name="i_imageSource">
        ///     <para>画像データ。</para>
        /// </param>
        public CDtCorrectImageData(
            byte[] i_imageSource)
        {
            this.m_imageSource = i_imageSource;
        }

        /// <summary>
        ///     <para>メンバメソッド GetImage。</para>
        ///     <para>画像データを返す。</para>
        /// </summary>
        /// <returns>
        ///     <para>画像データ。</para>
        /// </returns>
        public byte[] GetImage()
        {
            return this.m_imageSource;
        }

        /// <summary>
        ///     <para>画像情報のメモリ長を返します。</para>
        /// </summary>
        /// <returns>
        ///     <para>画像情報のメモリ長。</para>
        /// </returns>
        public int GetImageLength()
        {
            // Returns 0 for a null array, so it is still valid after ClearImage.
            int length = 0;
            if (m_imageSource != null)
            {
                length = m_imageSource.Length;
            }

            return length;
        }

        /// <summary>
        ///     <para>画像情報をクリアします。</para>
        /// </summary>
        public void ClearImage()
        {
            // After this, HasImage is false and GetImageLength returns 0.
            this.m_imageSource = null;
        }

        /// <summary>
        /// 画像情報のメモリを作成します。
        /// </summary>
        /// <param name="i_imageData">
        /// <para>画像情報。</para>
        /// </param>
        /// <returns>
        /// <para>作成されたメモリへのポインタを返します。</para>
        /// </returns>
        public static IntPtr CreateUnmanagedImage(CDtCorrectImageData i_imageData)
        {
            IntPtr image = IntPtr.Zero;
            // A null instance, or one without bytes, yields IntPtr.Zero instead of a call into
            // CDtBitmapUtility.
            if (i_imageData != null && i_imageData.HasImage)
            {
                image = CDtBitmapUtility.CreateUnmanagedMemory(i_imageData, i_imageData.GetImageLength());
            }

            return image;
        }

        /// <summary>
        /// 作成済みメモリを解放します。
        /// </summary>
        /// <param name="i_image">
        /// <para>解放するメモリへのポインタを指定します。</para>
        /// </param>
        public static void DeleteUnmanagedImage(IntPtr i_image)
        {
            // Zero is skipped, so the result of CreateUnmanagedImage can be passed back here even
            // when nothing was created.
            if (i_image != IntPtr.Zero)
            {
                CDtBitmapUtility.DeleteUnmanagedMemory(i_image);
            }
        }
    }
}
