/*
 * Extends the shared settings with popup text settings: a text property object, an optional
 * alignment and a line height. The class guarantees that the text property object exists after
 * either constructor, and its setter refuses null. It gives subclasses ClonePopup so their Clone
 * methods can copy the popup part. GetPropertyValue maps the popup keys to the plain text keys of
 * the popup object, returns the alignment directly, and passes every other key to the base class.
 * ToXml adds no popup data of its own.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

    /// <summary>
    /// 注釈個別設定情報(Popup使用注釈-基底クラス)
    /// </summary>
    [System.CLSCompliant(false)]
    public abstract class CDtAbstractUsePopupAnnotationSettings : CDtAbstractAnnotationSettings
    {
        /// <summary>
        /// Private, assigned in both constructors and guarded against null by the setter, so it is
        /// non-null once construction ends.
        /// </summary>
        private CDtTextPropertySettings _popupTextProperty;

        /// <summary>
        /// PopupTextProperty を取得または設定します。
        /// </summary>
        /// <value>PopupTextProperty</value>
        public CDtTextPropertySettings PopupTextProperty
        {
            get
            {
                return _popupTextProperty;
            }

            set
            {
                // Null is logged and then refused with an InvalidOperationException, and the field
                // is left unchanged.
                if (value == null)
                {
                    InvalidOperationException ex = new InvalidOperationException();
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                _popupTextProperty = value;
            }
        }

        /// <summary>
        /// Popupテキストの Alignment を取得または設定します。
        /// </summary>
        /// <value>Popupテキストの Alignment</value>
        public TextAlignment? PopupTextAlignment
        {
            // Nullable, and GetPropertyValue returns it as it is, so callers can receive null for
            // PopupTextAlignment.
            get;
            set;
        }

        /// <summary>
        /// Popupテキストの 行の高さ を取得または設定します。
        /// </summary>
        /// <value>Popupテキストの Size</value>
        public double PopupTextLineHeight
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtAbstractUsePopupAnnotationSettings()
        {
            // The value goes through the null-checking setter; each constructor needs this
            // assignment because the field has no initialiser.
            this.PopupTextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">対象の注釈種別</param>
        protected CDtAbstractUsePopupAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
            this.PopupTextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// 内容を複製したポップアップ情報インスタンスを返します。
        /// </summary>
        /// <returns>ポップアップ情報</returns>
        protected CDtTextPropertySettings ClonePopup()
        {
            // A fresh instance is the fallback, but the Clone result below replaces it whenever
            // PopupTextProperty is set.
            CDtTextPropertySettings retVal = new CDtTextPropertySettings();

            if (PopupTextProperty != null)
            {
                retVal = PopupTextProperty.Clone();
            }

            // The colour on the result is replaced with FontColor.CloneCurrentValue(), or set to
            // null when the source colour is null, whatever the Clone call above left there.
            if (PopupTextProperty.FontColor != null)
            {
                retVal.FontColor = PopupTextProperty.FontColor.CloneCurrentValue();
            }
            else
            {
                retVal.FontColor = null;
            }

            return retVal;
        }

        /// <summary>
        /// 文字列を出力する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} PopupTextProperty: {1}PopupTextAlignment: {2} PopupTextLineHeight: {3}",
                base.ToString(),
                PopupTextProperty,
                PopupTextAlignment,
                PopupTextLineHeight);

            return result;
        }

        /// <summary>
        /// XML形式の文字列へ変換する
        /// </summary>
        /// <returns>XML形式の文字列へ変換された文字列を含む CDtAbstractUsePopupAnnotationSettings クラスのインスタンス</returns>
        public override string ToXml()
        {
            string strXml = string.Empty;
            try
            {
                // Returns the base fragment followed by a newline; none of the popup values are
                // written to the XML.
                strXml += base.ToXml() + "\n";
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return strXml;
        }

        /// <summary>
        /// プロパティの値取得する
        /// </summary>
        /// <param name="i_property">設定値のプロパティ</param>
        /// <returns>プロパティ値</returns>
        public override object GetPropertyValue(AnnotationPropertyType i_property)
        {
            object result = null;
            // Each popup key is sent to PopupTextProperty under its matching non-popup key: for
            // example, PopupBold asks for Bold.
            switch (i_property)
            {
                case AnnotationPropertyType.PopupFontName:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.FontName);
                    break;
                case AnnotationPropertyType.PopupFontColor:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.FontColor);
                    break;
                case AnnotationPropertyType.PopupFontSize:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.FontSize);
                    break;
                case AnnotationPropertyType.PopupStrikethrough:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.Strikethrough);
                    break;
                case AnnotationPropertyType.PopupBold:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.Bold);
                    break;
                case AnnotationPropertyType.PopupItalic:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.Italic);
                    break;
                case AnnotationPropertyType.PopupUnderline:
                    result = this.PopupTextProperty.GetPropertyValue(AnnotationPropertyType.Underline);
                    break;
                case AnnotationPropertyType.PopupTextAlignment:
                    // Read from this class rather than from PopupTextProperty; the boxed result is
                    // null when no alignment is set.
                    result = this.PopupTextAlignment;
                    break;
                default:
                    // Transparent, the shape keys and any unknown keys are resolved by the base
                    // class, which returns null for keys it does not handle.
                    result = base.GetPropertyValue(i_property);
                    break;
            }

            return result;
        }
    }
}
