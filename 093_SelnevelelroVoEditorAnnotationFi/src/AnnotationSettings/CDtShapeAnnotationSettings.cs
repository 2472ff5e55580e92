/*
 * Settings for shape annotations, with no fields beyond the inherited popup settings. Unlike the
 * other Clone methods, this one also copies the three default stroke values, because
 * RoundOffIllegalSettingValue reads them.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System.Globalization;
    using System.Windows;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;

    /// <summary>
    /// 注釈個別設定情報(Shape)
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtShapeAnnotationSettings : CDtAbstractUsePopupAnnotationSettings
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtShapeAnnotationSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">対象の注釈種別</param>
        public CDtShapeAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// 内容を複製したインスタンスを返します。
        /// </summary>
        /// <returns>クラスのインスタンス</returns>
        public CDtAbstractUsePopupAnnotationSettings Clone()
        {
            // The copy is returned as CDtAbstractUsePopupAnnotationSettings, so callers have to
            // cast it to reach anything specific to this class.
            CDtShapeAnnotationSettings result = new CDtShapeAnnotationSettings(this.AnnotationType);
            result.ColorOpacity = this.ColorOpacity;
            result.ColorTransparent = this.ColorTransparent;
            if (this.ShapeSettings != null)
            {
                CDtShapePropertySettings shapeSetting = this.ShapeSettings.Clone();
                result.ShapeSettings = shapeSetting;
            }
            result.PopupTextProperty = this.ClonePopup();
            result.PopupTextLineHeight = this.PopupTextLineHeight;
            result.PopupTextAlignment = this.PopupTextAlignment;

            result.UseLogonName = this.UseLogonName;
            result.Author = this.Author;

            // The default stroke values are copied after construction and overwrite the
            // constructor's 0, 0 and transparent brush. The brush is copied with
            // CloneCurrentValue, or stays null when the source brush is null.
            result.DefaultMinimumStrokeThickness = this.DefaultMinimumStrokeThickness;
            result.DefaultStrokeColor = this.DefaultStrokeColor != null ? this.DefaultStrokeColor.CloneCurrentValue() : null;
            result.DefaultStrokeThickness = this.DefaultStrokeThickness;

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
