/// <summary>
/// CDtTextMemoAnnotationSettings.cs
/// </summary>
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Xml;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    /// <summary>
    ///  テキストメモ注釈settingクラス
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtTextMemoAnnotationSettings : CDtAbstractAnnotationSettings
    {
        #region 変数

        /// <summary>
        /// テキストプロパティ
        /// </summary>
        private CDtTextPropertySettings _textProperty;

        /// <summary>
        /// 始点矢印の種類
        /// </summary>
        private LineEndTypes _lineStartType;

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

        /// <summary>
        /// 始点矢印の種類
        /// </summary>
        public LineEndTypes LineStartType
        {
            get
            {
                return _lineStartType;
            }

            set
            {
                _lineStartType = value;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtTextMemoAnnotationSettings()
        {
            // The value is assigned through the setter, so the non-null rule holds from
            // construction on.
            TextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">注釈タイプ</param>
        public CDtTextMemoAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
            TextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// 現在のインスタンスの複製
        /// </summary>
        /// <returns>現在のインスタンスの複製を返す</returns>
        public CDtTextMemoAnnotationSettings Clone()
        {
            // This works like the text annotation clone but also carries LineStartType; values are
            // copied onto an instance built with the same annotation type.
            CDtTextMemoAnnotationSettings textClone = new CDtTextMemoAnnotationSettings(this.AnnotationType);

            textClone.ColorOpacity = this.ColorOpacity;
            textClone.ColorTransparent = this.ColorTransparent;
            textClone.LineStartType = this.LineStartType;

            if (this.ShapeSettings != null)
            {
                textClone.ShapeSettings = this.ShapeSettings.Clone();
            }

            if (this.TextProperty != null)
            {
                textClone.TextProperty = this.TextProperty.Clone();
            }

            // The font color is copied with CloneCurrentValue, so the copy does not share a color
            // object with the source; a null color stays null.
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
        /// 文字列化する。。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} TextProperty: {1}LogonName: {2} LineStartType: {3}TextAlignment: {4} TextLineHeight: {5}",
                base.ToString(), this.TextProperty, string.Empty, this.LineStartType, this.TextAlignment, this.TextLineHeight);
        }

        /// <summary>
        /// 注釈情報をXML形式の文字列に変換する
        /// </summary>
        /// <returns>変換した文字列。変換に失敗した場合はnull。</returns>
        public override string ToXml()
        {
            // Produces the base class XML, then a newline, then a single LineStartType element
            // holding the enum name as plain text.
            string xml = string.Empty;
            try
            {
                xml += base.ToXml() + "\n";
                StringBuilder builder1 = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Auto conformance lets the writer emit this element as a fragment that is
                // appended after the base XML.
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;
                using (XmlWriter xw = XmlWriter.Create(builder1, settings))
                {
                        CDtFileControlCommon.WriteXmlString(xw, FavoriteAnnotationSettingTags.LineStartType.ToString(), this.LineStartType.ToString());
                }

                // The writer is disposed before the builder is read, so its buffered output is
                // included.
                xml += builder1.ToString();
            }
            catch (Exception e)
            {
                // The failure is logged and then rethrown with its original stack trace.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return xml;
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
                // A request for the line end type returns the start arrow type stored by this
                // class.
                case AnnotationPropertyType.LineEndType:
                    result = this.LineStartType;
                    break;

                case AnnotationPropertyType.FontName:
                case AnnotationPropertyType.FontSize:
                case AnnotationPropertyType.Strikethrough:
                case AnnotationPropertyType.FontColor:
                case AnnotationPropertyType.Bold:
                case AnnotationPropertyType.Underline:
                case AnnotationPropertyType.Italic:
                    // TextProperty is kept non-null by the setter, so font properties are normally
                    // answered here rather than left null.
                    if (this.TextProperty != null)
                    {
                        result = this.TextProperty.GetPropertyValue(i_property);
                    }

                    break;

                // The value is nullable and is returned as null when no alignment was set.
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
