/*
 * Settings for the annotation kind handled here, with no fields beyond the inherited popup
 * settings. Clone copies the type, opacity, shape, popup and author values into a new instance,
 * and ToString only wraps the inherited text.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System.Globalization;
    using System.Windows;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>
    /// 注釈個別設定情報(TextMarkup用)
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtManuscriptTextAnnotationSettings : CDtAbstractUsePopupAnnotationSettings
    {
        /// <summary>
        /// 本文照線のデフォルト Transparent
        /// </summary>
        private const double DEFAULT_OPACITY = 0.5;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtManuscriptTextAnnotationSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">コメントの種別</param>
        public CDtManuscriptTextAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// 内容を複製したインスタンスを返します。
        /// </summary>
        /// <returns>クラスのインスタンス</returns>
        public CDtManuscriptTextAnnotationSettings Clone()
        {
            // The type constructor supplies the default stroke values, which are not copied.
            // Opacity ends as the value rounded through ColorTransparent, so 0.555 becomes 0.56.
            CDtManuscriptTextAnnotationSettings result = new CDtManuscriptTextAnnotationSettings(this.AnnotationType); 

            result.ColorOpacity = this.ColorOpacity;
            result.ColorTransparent = this.ColorTransparent;
            if (this.ShapeSettings != null)
            {
                result.ShapeSettings = this.ShapeSettings.Clone();
            }
            result.PopupTextProperty = this.ClonePopup();
            result.PopupTextLineHeight = this.PopupTextLineHeight;
            result.PopupTextAlignment = this.PopupTextAlignment;

            result.UseLogonName = this.UseLogonName;
            result.Author = this.Author;

            return result;
        }

        /// <summary>
        /// 文字列を出力する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());

            return result;
        }
    }
}
