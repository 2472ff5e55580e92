/*
 * Holds a stamp preview image together with its scale; both are set only inside this assembly and
 * readable by anyone.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// スタンププレビュー画像情報クラスです。
    /// </summary>
    public class CDtStampPreviewImage
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtStampPreviewImage()
        {
            // A new instance has no image and a scale of 0, so a null image and a zero scale are
            // possible values for readers.
            PreviewImage = null;
            ImageScale = 0.0F;
        }

        /// <summary>
        /// オーバーライドされた ToString。
        /// </summary>
        /// <returns>オブジェクトを表す文字列。</returns>
        public override String ToString()
        {
            System.Text.StringBuilder execInfo = new System.Text.StringBuilder();
            execInfo.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            execInfo.AppendFormat(CultureInfo.CurrentCulture, ", PreviewImage: {0}", PreviewImage);
            // The value written after the DrawingWidth label is ImageScale; read that label in the
            // output as the scale.
            execInfo.AppendFormat(CultureInfo.CurrentCulture, ", DrawingWidth: {0}", ImageScale);

            return execInfo.ToString();
        }

		/// <summary>
		/// スタンププレビュー画像を取得します。
		/// </summary>
		public ImageSource PreviewImage { get; internal set; }

		/// <summary>
		/// スタンププレビュー画像の縮尺を取得します。
		/// </summary>
		public Double ImageScale { get; internal set; }
	}
}
