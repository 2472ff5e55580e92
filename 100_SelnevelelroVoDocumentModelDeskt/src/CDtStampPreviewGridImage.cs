/*
 * Holds a stamp preview grid image together with the width and height it is drawn at; the values
 * are set only inside this assembly and read by others.
 */
using System;
using System.Windows.Media;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// A new instance has no image and zero size, so readers must allow for a null GridImage and
    /// zero dimensions.
    /// </summary>
    public class CDtStampPreviewGridImage
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtStampPreviewGridImage()
        {
            GridImage = null;
            // The float literals are widened to the Double properties, giving exactly 0.
            DrawingWidth = 0.0F;
            DrawingHeight = 0.0F;
        }

        /// <summary>
        /// オーバーライドされた ToString。
        /// </summary>
        /// <returns>オブジェクトを表す文字列。</returns>
        public override String ToString()
        {
            System.Text.StringBuilder execInfo = new System.Text.StringBuilder();
            execInfo.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            execInfo.AppendFormat(CultureInfo.CurrentCulture, ", GridImage: {0}", GridImage);
            execInfo.AppendFormat(CultureInfo.CurrentCulture, ", DrawingWidth: {0}", DrawingWidth);
            execInfo.AppendFormat(CultureInfo.CurrentCulture, ", DrawingHeight: {0}", DrawingHeight);

            // Appends the base text, the image and both sizes, each formatted with the current
            // culture.
            return execInfo.ToString();
        }

		/// <summary>
		/// スタンププレビューグリッド画像を取得します。
		/// </summary>
		public ImageSource GridImage { get; internal set; }

		/// <summary>
		/// 画像の横幅を取得します。
		/// </summary>
		public Double DrawingWidth { get; internal set;}

		/// <summary>
		/// 画像の高さを取得します。
		/// </summary>
		public Double DrawingHeight { get; internal set;}
	}	
}
