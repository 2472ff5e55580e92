/*
 * Holds the per-annotation default settings that every annotation kind shares: its type, its
 * opacity, its shape and line settings, the default stroke values and the author options. The
 * class also serialises the common part to an XML fragment that subclasses extend. ColorOpacity is
 * the only stored colour value, and ColorTransparent is an integer percentage computed from it in
 * both directions. GetPropertyValue lets callers read a setting by an AnnotationPropertyType key,
 * and subclasses fall back to this version for keys they do not handle.
 * RoundOffIllegalSettingValue uses the default stroke values held here to correct line settings
 * that are passed in.
 */
namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.DataConvert;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.FileControl.CDtDefines;

    /// <summary>
    /// 注釈個別設定情報(基底クラス)
    /// </summary>
    [System.CLSCompliant(false)]
    public abstract class CDtAbstractAnnotationSettings : DependencyObject
    {
        /// <summary>
        /// 無効時デフォルト線幅
        /// </summary>
        public const double DISABLED_DEFAULT_THICKNESS = 0;

        private AnnotationTypes _type;
        /// <summary>
        /// Starts as a fresh instance, and the setter refuses null, so this private field is never
        /// null; subclass Clone methods only ever replace it with a copy.
        /// </summary>
        private CDtShapePropertySettings _shapeSettings = new CDtShapePropertySettings();
        /// <summary>
        /// Opacity as a fraction where 1 is fully opaque; ColorTransparent reads and writes this
        /// same field rather than keeping a value of its own.
        /// </summary>
        private double _colorOpacity = 1;

        /// <summary>
        /// AnnotationType を取得または設定します。
        /// </summary>
        /// <value>AnnotationType</value>
        public AnnotationTypes AnnotationType
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// ShapeSettings を取得または設定します。
        /// </summary>
        /// <value>ShapeSettings</value>
        public CDtShapePropertySettings ShapeSettings
        {
            get
            {
                return _shapeSettings;
            }

            set
            {
                // Null is rejected with an InvalidOperationException, which is logged and then
                // thrown, so the previous settings stay in place.
                if (value == null)
                {
                    InvalidOperationException ex = new InvalidOperationException();
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                _shapeSettings = value;
            }
        }

        /// <summary>
        /// ColorOpacity を取得または設定します。
        /// </summary>
        /// <value>ColorOpacity</value>
        public double ColorOpacity
        {
            get
            {
                return _colorOpacity;
            }

            set
            {
                _colorOpacity = value;
            }
        }

        /// <summary>
        /// ColorTransparent を取得または設定します。
        /// </summary>
        /// <value>ColorTransparent</value>
        public int ColorTransparent
        {
            get
            {
                // Calculated in decimal and rounded by Convert.ToInt32, which rounds to nearest
                // with ties to even: opacity 0.25 gives 75, and opacity 0.555 gives 44.5, which
                // becomes 44. A NaN or infinite opacity makes the decimal cast throw
                // OverflowException.
                return Convert.ToInt32((decimal)100 - (decimal)_colorOpacity * (decimal)100);
            }

            set
            {
                // There is no range check: 30 gives opacity 0.7, 150 gives -0.5 and -20 gives 1.2,
                // all stored as they are.
                decimal opacity = ((decimal)100 - (decimal)value) / (decimal)100;
                _colorOpacity = Convert.ToDouble(opacity);
            }
        }

        /// <summary>
        /// Gets or sets the default stroke thickness.
        /// </summary>
        public double DefaultStrokeThickness
        {
            // Width that RoundOffIllegalSettingValue puts in place when a line is thinner than
            // DefaultMinimumStrokeThickness.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default minimum stroke thickness.
        /// </summary>
        public double DefaultMinimumStrokeThickness
        {
            // Threshold for RoundOffIllegalSettingValue; a width strictly below it is replaced, so
            // with the constructor default of 0 only negative widths are replaced.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default stroke color.
        /// </summary>
        public SolidColorBrush DefaultStrokeColor
        {
            // Colour that RoundOffIllegalSettingValue assigns when a line is turned off or had no
            // width.
            get;
            set;
        }
        
        /// <summary>
        /// 起票者名の使用する？
        /// </summary>
        public bool UseLogonName
        {
            get;
            set;
        }

        /// <summary>
        /// 作成者の名前
        /// </summary>
        public string Author
        {
            get;
            set;
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtAbstractAnnotationSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_type">対象の注釈種別</param>
        protected CDtAbstractAnnotationSettings(AnnotationTypes i_type)
        {
            try
            {
                // The start and end log entries are paired through the finally block, so the end
                // entry is written even if an assignment throws.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_type);

                this._type = i_type;

                // Only this constructor sets these defaults; the parameterless one leaves
                // DefaultStrokeColor and Author null instead of a transparent brush and an empty
                // string.
                this.DefaultStrokeThickness = DISABLED_DEFAULT_THICKNESS;
                this.DefaultMinimumStrokeThickness = DISABLED_DEFAULT_THICKNESS;
                this.DefaultStrokeColor = new SolidColorBrush(Colors.Transparent);
                this.UseLogonName = false;
                this.Author = string.Empty;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字列を出力する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Formatted with the current culture, so numbers may use a locale-specific decimal
            // separator, unlike ToXml.
            string result = string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} ColorOpacity: {1} ColorTransparent: {2} ShapeSettings: {3} Type: {4} DefaultStrokeThickness:{5} DefaultMinimumStrokeThickness:{6} DefaultStrokeColor:{7}UseLogonName:{8}, Author:{9}",
                base.ToString(),
                ColorOpacity,
                ColorTransparent,
                ShapeSettings,
                AnnotationType,
                DefaultStrokeThickness,
                DefaultMinimumStrokeThickness,
                DefaultStrokeColor,
                UseLogonName,
                Author);

            return result;
        }

        /// <summary>
        /// XML形式の文字列へ変換する
        /// </summary>
        /// <returns>XML形式の文字列へ変換された文字列を含む CDtAbstractAnnotationSettings クラスのインスタンス</returns>
        public virtual string ToXml()
        {
            string strXml = string.Empty;
            try
            {
                StringBuilder strXmlBuilder = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Auto conformance lets several top-level elements be written with no root, so the
                // result is a fragment that subclass ToXml methods can join to their own
                // fragments.
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;

                // The builder is read only after the using block disposes the writer, because
                // buffered output is flushed only then.
                using (XmlWriter writer = XmlWriter.Create(strXmlBuilder, settings))
                {
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.AnnotationType.ToString(), this.AnnotationType.ToString());
                    // Numbers are written with the invariant culture, so the text always uses '.'
                    // whatever the current locale is.
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.ColorOpacity.ToString(), this.ColorOpacity.ToString(CultureInfo.InvariantCulture));
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.ColorTransparent.ToString(), this.ColorTransparent.ToString(CultureInfo.InvariantCulture));

                    // The shape values are nested inside one ShapeSettings element, while the type
                    // and colour values above are written as siblings at the top level.
                    writer.WriteStartElement(FavoriteAnnotationSettingTags.ShapeSettings.ToString());
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.FillColor.ToString(), this.ShapeSettings.FillColor.ToString());
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineColor.ToString(), this.ShapeSettings.LineColor.ToString());
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LinePattern.ToString(), this.ShapeSettings.LinePattern.ToString());
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineThickness.ToString(), this.ShapeSettings.LineThickness.ToString(CultureInfo.InvariantCulture));
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.LineType.ToString(), this.ShapeSettings.LineType.ToString());
                    // The vertex list is wrapped in a PointCollection so that all points are
                    // formatted as a single string with the invariant culture.
                    CDtFileControlCommon.WriteXmlString(writer, FavoriteAnnotationSettingTags.VerticesPositions.ToString(), new PointCollection(this.ShapeSettings.VerticesPositions).ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }

                strXml = strXmlBuilder.ToString();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Logged and then rethrown with its original stack, so callers still see the
                // failure.
                throw;
            }

            return strXml;
        }

        /// <summary>
        /// 指定したプロパティの値取得する
        /// </summary>
        /// <param name="i_property">プロパティ</param>
        /// <returns>プロパティ値</returns>
        public virtual object GetPropertyValue(AnnotationPropertyType i_property)
        {
            object result = null;
            // Only Transparent is answered here, as the boxed int percentage; the four shape keys
            // are passed on to ShapeSettings under the same key.
            switch (i_property)
            {
                case AnnotationPropertyType.Transparent:
                    result = this.ColorTransparent;
                    break;
                case AnnotationPropertyType.FillColor:
                case AnnotationPropertyType.LineColor:
                case AnnotationPropertyType.LineStyle:
                case AnnotationPropertyType.LineWidth:
                    if (this.ShapeSettings != null)
                    {
                        result = this.ShapeSettings.GetPropertyValue(i_property);
                    }

                    break;
                // Any other key gives null; subclasses call this method for keys they do not
                // handle themselves.
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Round off setting value
        /// </summary>
        /// <param name="io_shapePropertySettings">ShapePropertySettings</param>
        /// <exception cref="ArgumentNullException">io_shapePropertySettings が null。</exception>
        public void RoundOffIllegalSettingValue(CDtShapePropertySettings io_shapePropertySettings)
        {
            // The start entry is written before the null check, so a null argument throws with no
            // matching end entry.
            CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", io_shapePropertySettings);

            if (io_shapePropertySettings == null)
            {
                throw new ArgumentNullException("io_shapePropertySettings");
            }

            // For None (no line), any width of 0 or more is forced to 0 and the colour is reset to
            // DefaultStrokeColor. A negative width is left as it is.
            if (io_shapePropertySettings.LineType == LineTypes.None)
            {
                if (DISABLED_DEFAULT_THICKNESS <= io_shapePropertySettings.LineThickness)
                {
                    io_shapePropertySettings.LineThickness = DISABLED_DEFAULT_THICKNESS;
                    io_shapePropertySettings.LineColor = this.DefaultStrokeColor;
                }
            }
            else
            {
                // Line以外で太さがデフォルトよりも小さい場合にはデフォルト太さ
                if (io_shapePropertySettings.LineThickness < this.DefaultMinimumStrokeThickness)
                {
                    // The original width has to be kept, because it is overwritten on the next
                    // line but is still needed for the colour decision below. Example: with a
                    // minimum of 1 and a default of 2, a Square annotation with width 0.5 becomes
                    // 2 and keeps its colour, while width 0 becomes 2 and takes
                    // DefaultStrokeColor.
                    double srouceStrokeThickness = io_shapePropertySettings.LineThickness;
                    io_shapePropertySettings.LineThickness = this.DefaultStrokeThickness;

                    // Line, ManuscriptLine, Arrow以外のAnnotationでは、Line太さが0であったのなら色も各個別設定項目へ戻す(Placementでの処理と同様の形に)
                    if (AnnotationTypes.Line != this.AnnotationType &&
                        AnnotationTypes.Ink != this.AnnotationType &&
                        AnnotationTypes.Arrow != this.AnnotationType &&
                        srouceStrokeThickness <= DISABLED_DEFAULT_THICKNESS)
                    {
                        io_shapePropertySettings.LineColor = this.DefaultStrokeColor;
                    }
                }
            }

            // Changes are made to the object passed in, not to this instance's ShapeSettings,
            // unless the caller passes that same object.
            CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_shapePropertySettings);
        }
    }
}
