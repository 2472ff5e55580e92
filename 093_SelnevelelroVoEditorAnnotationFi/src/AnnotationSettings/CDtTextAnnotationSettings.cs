/// <summary>
/// CDtTextAnnotationSettings.cs
/// </summary>
using System;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    /// <summary>
    ///  テキスト注釈settingクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtTextAnnotationSettings : CDtAbstractAnnotationSettings
    {
        #region 変数

        /// <summary>
        /// テキストプロパティ
        /// </summary>
        private CDtTextPropertySettings _textProperty;

        #endregion

        #region プロパティ

        /// <summary>
        /// テキストプロパティ
        /// </summary>
        public CDtTextPropertySettings TextProperty
        {
            get
            {
                return _textProperty;
            }

            set
            {
                // Null is refused with a logged InvalidOperationException; because both
                // constructors assign a new object, TextProperty stays non-null for the life of
                // the instance.
                if (value == null)
                {
                    InvalidOperationException ioex = new InvalidOperationException();
                    CDtDefines.LOGGER.LogError("{0}", ioex.Message);
                    throw ioex;
                }

                _textProperty = value;
            }
        }

        /// <summary>
        /// テキストの整列。
        /// </summary>
        public TextAlignment? TextAlignment { get; set; }

        /// <summary>
        /// テキストの行の高さ。
        /// </summary>
        public double TextLineHeight { get; set; }

        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtTextAnnotationSettings()
        {
            // The value is assigned through the setter, so the non-null rule holds from
            // construction on.
            TextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">注釈タイプ</param>
        public CDtTextAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
            TextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// 現在のインスタンスの複製
        /// </summary>
        /// <returns>現在のインスタンスの複製を返す</returns>
        public CDtTextAnnotationSettings Clone()
        {
            // The copy is built with the typed constructor, so it already has its own default
            // TextProperty before the source's is copied over it.
            CDtTextAnnotationSettings textClone = new CDtTextAnnotationSettings(this.AnnotationType);

            textClone.ColorOpacity = this.ColorOpacity;
            textClone.ColorTransparent = this.ColorTransparent;
            if (this.ShapeSettings != null)
            {
                CDtShapePropertySettings settings = this.ShapeSettings.Clone();
                textClone.ShapeSettings = settings;
            }

            if (this.TextProperty != null)
            {
                textClone.TextProperty = this.TextProperty.Clone();
            }

            // The font color is copied again with CloneCurrentValue, so the copy holds its own
            // color object instead of a reference shared with the source; a null color stays null.
            if (this.TextProperty.FontColor != null)
            {
                textClone.TextProperty.FontColor = this.TextProperty.FontColor.CloneCurrentValue();
            }
            else
            {
                textClone.TextProperty.FontColor = null;
            }

            textClone.UseLogonName = this.UseLogonName;
            textClone.Author = this.Author;
            textClone.DefaultMinimumStrokeThickness = this.DefaultMinimumStrokeThickness;
            // The default stroke color is copied the same way, so changing it on one instance does
            // not affect the other.
            textClone.DefaultStrokeColor = this.DefaultStrokeColor.CloneCurrentValue();
            textClone.DefaultStrokeThickness = this.DefaultStrokeThickness;
            textClone.TextAlignment = this.TextAlignment;
            textClone.TextLineHeight = this.TextLineHeight;

            return textClone;
        }

        /// <summary>
        /// 文字列化する。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} TextProperty: {1}TextAlignment: {2} TextLineHeight: {3}", base.ToString(), this.TextProperty, this.TextAlignment, this.TextLineHeight);
        }

        /// <summary>
        /// 注釈設定データから指定のプロパティを取得する
        /// </summary>
        /// <param name="i_property">取得対象となるプロパティ属性</param>
        /// <returns>注釈設定データから取得した値</returns>
        public override object GetPropertyValue(AnnotationPropertyType i_property)
        {
            object result = null;

            switch (i_property)
            {
                // Font properties are read from TextProperty; TextAlignment comes from this class
                // and can be null when unset; any other property is answered by the base class.
                case AnnotationPropertyType.FontName:
                case AnnotationPropertyType.FontSize:
                case AnnotationPropertyType.Strikethrough:
                case AnnotationPropertyType.FontColor:
                case AnnotationPropertyType.Bold:
                case AnnotationPropertyType.Underline:
                case AnnotationPropertyType.Italic:
                    if (this.TextProperty != null)
                    {
                        result = this.TextProperty.GetPropertyValue(i_property);
                    }

                    break;

                case AnnotationPropertyType.TextAlignment:
                    result = this.TextAlignment;
                    break;

                default:
                    result = base.GetPropertyValue(i_property);
                    break;
            }

            return result;
        }
        #endregion
    }
}
