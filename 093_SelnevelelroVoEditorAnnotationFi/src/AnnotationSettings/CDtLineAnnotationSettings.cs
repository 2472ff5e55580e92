/*
 * Settings for line annotations, adding a start and an end line-end type to the popup settings.
 * Clone copies these together with the inherited values. ToXml appends both end types after the
 * inherited fragment. GetPropertyValue answers the two line-end keys itself and passes all others
 * down the base-class chain.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

    /// <summary>
    /// 注釈個別設定情報(Line注釈)
    /// </summary>
    [System.CLSCompliant(false)]
    public sealed class CDtLineAnnotationSettings : CDtAbstractUsePopupAnnotationSettings
    {
        /// <summary>
        /// Both end types are plain enum fields with no validation, so their initial value is the
        /// enum's default until they are set.
        /// </summary>
        private LineEndTypes _lineStartType;
        private LineEndTypes _lineEndType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtLineAnnotationSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">対象の注釈種別</param>
        public CDtLineAnnotationSettings(AnnotationTypes i_type)
            : base(i_type)
        {
        }

        /// <summary>
        /// LineStartType を取得または設定します。
        /// </summary>
        /// <value>LineStartType</value>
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

        /// <summary>
        /// LineEndType を取得または設定します。
        /// </summary>
        /// <value>LineEndType</value>
        public LineEndTypes LineEndType
        {
            get
            {
                return _lineEndType;
            }

            set
            {
                _lineEndType = value;
            }
        }

        /// <summary>
        /// 内容を複製したインスタンスを返します。
        /// </summary>
        /// <returns>クラスのインスタンス</returns>
        public CDtLineAnnotationSettings Clone()
        {
            // Built through the type constructor, so the default stroke values come from that
            // constructor and are not copied.
            CDtLineAnnotationSettings result = new CDtLineAnnotationSettings(this.AnnotationType); 

            result.ColorOpacity = this.ColorOpacity;
            // Set after ColorOpacity, so the copy's opacity is the rounded value derived from the
            // percentage: 0.555 becomes 0.56.
            result.ColorTransparent = this.ColorTransparent;
            result.LineEndType = this.LineEndType;
            result.LineStartType = this.LineStartType;

            // When the copy is made, a separate copy of the shape settings replaces the fresh
            // instance the new object started with.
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
                "Base: {0} LineStartType: {1} LineEndType: {2}",
                base.ToString(),
                LineStartType,
                LineEndType);

            return result;
        }

        /// <summary>
        /// XML形式の文字列へ変換する
        /// </summary>
        /// <returns>XML形式の文字列へ変換された文字列を含む CDtLineAnnotationSettings クラスのインスタンス</returns>
        public override string ToXml()
        {
            string strXml = string.Empty;
            try
            {
                // The inherited fragment and its trailing newline come first, followed by the two
                // line-end elements written by a second writer.
                strXml += base.ToXml() + "\n";

                StringBuilder strXmlBuilder = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;

                using (XmlWriter writer = XmlWriter.Create(strXmlBuilder, settings))
                {
                  // LineEndType is written before LineStartType, which is the reverse of the
                  // property order.
                  CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineEndType.ToString(), this.LineEndType.ToString());
                  CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineStartType.ToString(), this.LineStartType.ToString());
                }

                strXml += strXmlBuilder.ToString();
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
            // Both keys return the enum value boxed; every other key is resolved by the popup and
            // base implementations.
            switch (i_property)
            {
                case AnnotationPropertyType.LineStartType:
                    result = this.LineStartType;
                    break;
                case AnnotationPropertyType.LineEndType:
                    result = this.LineEndType;
                    break;
                default:
                    result = base.GetPropertyValue(i_property);
                    break;
            }

            return result;
        }
    }
}
